/*
 * Keeps mutable static values shared across the reader, starting as null, an empty GUID and false.
 */
using System;
using TORTEZA.SysMessagingItems;

namespace SelriVel.WindowsLiveMailReader.Common
{
    static class CONSTANT_HOLDER
    {
        public static Mailbox m_MailBoxId = null ;
        public static Guid m_ContacctsMailBoxIdCommon = Guid.Empty; 
        public static bool m_IsScannedEml = false;
    }
}

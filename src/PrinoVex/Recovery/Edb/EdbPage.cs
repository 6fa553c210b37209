/*
 * Holds one database page in memory: a header with the page number, previous and next page links,
 * a last-modified value, space counters and flags, plus a raw byte body whose size the caller
 * chooses.
 */
using System;

namespace PrinoVex.Recovery.Edb
{
    internal struct EdbPage
    {
        #region "Public Structure"

        internal struct Header
        {
            internal Int32 CheckSumPriority;
            internal Int32 PageNumber;
            internal Int64 LastModified;
            internal Int32 PreviousPageNumber;
            internal Int32 NextPageNumber;
            internal Int32 FDPno;
            internal Int16 FreePageSpace;
            internal Int16 PageCommittedSpace;
            internal Int16 MicFree;
            internal Int16 TagMicFree;
            internal Int32 Flags;
        }

        #endregion

        #region "Public Variables"
        internal EdbPage.Header m_pgHead;

        internal Byte[] pageBody;

        #endregion
        #region "Constructor"
        /// <summary>
        /// A negative intBodySize makes the array allocation throw OverflowException. A page made
        /// with the default struct constructor instead has a null pageBody and a zeroed header.
        /// </summary>
        internal EdbPage(Int32 intBodySize)
        {
            pageBody = new Byte[intBodySize];
            m_pgHead = new EdbPage.Header();
        }

        #endregion

    }
}

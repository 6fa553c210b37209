/*
 * Defines an exception that carries a numeric error code alongside its message.
 */
using System;

namespace PrinoVex.Recovery.Edb
{
    internal class EdbException : Exception
    {
        internal uint m_uintErrorCode;
        internal string m_strErrorMsg;

        public EdbException(uint p_intErrorCode, string p_strErrorMsg) : base(p_strErrorMsg)
        {
            m_uintErrorCode = p_intErrorCode;
            // The message also reaches the base Exception's Message property through the base
            // constructor call.
            m_strErrorMsg = p_strErrorMsg;
        }
    }
}

/*
 * Holds a message's sender and subject text and whether it is partial, starting empty and false.
 */
using System;

namespace PrinoVex.Recovery.Edb
{
    [Serializable]
    internal class MsgParam
    {
        internal string strFrom;
        internal bool boolIsPartial;
        internal string strSubject;

        internal MsgParam()
        {
            strFrom = "";
            strSubject = "";
            boolIsPartial = false;
        }
    }
}

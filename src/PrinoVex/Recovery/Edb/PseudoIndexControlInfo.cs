/*
 * Holds one serializable view table name, which starts empty rather than null.
 */
using System;

namespace PrinoVex.Recovery.Edb
{
    [Serializable]
    public class PseudoIndexControlInfo
    {
        public string m_viewTableName;
        public PseudoIndexControlInfo()
        {
            m_viewTableName = string.Empty;
        }
    }
}

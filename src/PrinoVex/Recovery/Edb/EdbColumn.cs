/*
 * Holds the descriptive fields of one table column as a plain serializable record, with a
 * constructor that sets its numeric fields to zero and its flags to false.
 */
using System;

namespace PrinoVex.Recovery.Edb
{
    [Serializable]
    internal class EdbColumn
    {
        internal string m_strColName;
        internal string m_strColType;
        internal string m_strDefualt;
        internal int m_i32ColOrder;
        internal int m_i32RecordOffset;
        internal int m_i32Length;
        internal int m_i32Flag;
        internal bool m_blIsTagged;
        internal bool m_blIsVariable;
        internal int m_intTypeId;
        internal int m_intLocale;

        /// <summary>
        /// The string fields stay null and m_intTypeId is not set here, so it keeps its default of
        /// 0.
        /// </summary>
        internal EdbColumn()
        {
            m_i32ColOrder       = 0;
            m_i32RecordOffset   = 0;
            m_i32Length         = 0;
            m_i32Flag           = 0;
            m_intLocale         = 0;
            m_blIsTagged        = false;
            m_blIsVariable      = false;
        }
    }
}

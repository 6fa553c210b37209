/*
 * Holds one tagged column's tag ID, offset and flag data in internal fields that any code in the
 * assembly can read and write.
 */
using System;

namespace PrinoVex.Recovery.Edb
{
    internal class EdbTaggedColumn
    {
        internal UInt16 m_ui16TagID;

        internal UInt16 m_ui16Offset;

        internal bool m_blTagFlgPresent;
        
        internal int m_intTagFlagId;
        /// <summary>
        /// Every field starts at zero, and the present marker starts false.
        /// </summary>
        internal EdbTaggedColumn ()
        {
            m_ui16TagID = 0;
            m_ui16Offset = 0;
            m_intTagFlagId = 0;
            m_blTagFlgPresent = false;
        }
    }
}

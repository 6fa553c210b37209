/*
 * Parses a fragment pointer, given as a hex string, into a total size, a fragment count, a third
 * 64-bit value and an array of fragment size/offset pairs. Init converts the string to bytes and
 * calls GetFragments only when the result is non-empty, and GetFragments reads the three header
 * values followed by the entries. Any exception in either method is logged with its stack trace
 * and turns into a false return, which can leave some fields filled.
 */
using System;
using System.IO;

namespace PrinoVex.Recovery.Edb
{
    class F6659
    {
        internal ulong m_ui64TotalSize;
        /// <summary>
        /// Taken from the data as is, so it is bounded by the remaining buffer length before any
        /// allocation.
        /// </summary>
        internal ulong m_ui64FragmentCnt;
        internal ulong m_ui64Unknown;
        internal F6659Fragment[] strtFragment;
        private bool GetFragments(ref byte[] p_btFragmentData)
        {
            bool blnReturn = false;
            BinaryReader stobjBinRead = null;
            try
            {
                stobjBinRead = new BinaryReader(new MemoryStream(p_btFragmentData));
                m_ui64TotalSize = stobjBinRead.ReadUInt64();
                m_ui64FragmentCnt = stobjBinRead.ReadUInt64();
                m_ui64Unknown = stobjBinRead.ReadUInt64();
                long lRemaining = stobjBinRead.BaseStream.Length - stobjBinRead.BaseStream.Position;
                // An entry is 24 bytes, but the final one only has to supply the 16 bytes that are
                // read, hence the +8; for example, 64 remaining bytes allow (64 + 8) / 24 = 3
                // entries.
                if (m_ui64FragmentCnt > (ulong)((lRemaining + 8) / 24))
                {
                    throw new InvalidDataException("Fragment count exceeds the available fragment data.");
                }
                strtFragment = new F6659Fragment[m_ui64FragmentCnt];
                for (int nIndx = 0; nIndx < (int)m_ui64FragmentCnt; nIndx++)
                {
                    strtFragment[nIndx].ui64FragmentSize = stobjBinRead.ReadUInt64();
                    strtFragment[nIndx].ui64FragmentOffset = stobjBinRead.ReadUInt64();
                    // Moves past the 8 bytes at the end of each entry, which are not kept.
                    stobjBinRead.BaseStream.Seek(8, SeekOrigin.Current);

                }
                blnReturn = true;
            }
            catch (Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace.ToString());
            }
            finally
            {
                if (stobjBinRead != null)
                {
                    stobjBinRead.Close();
                    stobjBinRead = null;
                }
            }
            return blnReturn;
        }
        internal bool Init(string p_strFragmentPointer)
        {
            bool blnReturn = false;
            byte[] btFragmentData = null;
            try
            {
                btFragmentData = EdbHelper.HexStringToByteArray(p_strFragmentPointer);
                // An empty byte array skips parsing, so the method returns false with the fields
                // unchanged.
                if (btFragmentData.Length != 0)
                {
                    blnReturn = GetFragments(ref btFragmentData);
                }
            }
            catch (Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
            return blnReturn;
        }
    }


}

/*
 * Decodes a hex-string fragment pointer into a total size, a fragment count, a third 64-bit value
 * and an array of fragment size/offset pairs. Init turns the string into bytes and hands any
 * non-empty result to GetFragments, which reads the fields in stream order. Both methods catch any
 * exception, write its message and stack trace to the shared log file and return false, so the
 * fields may be partly set after a failed call.
 */
using System;
using System.IO;

namespace PrinoVex.Recovery.Edb
{
    class F3701
    {
        internal ulong m_ui64TotalSize;
        /// <summary>
        /// Read straight from the data, so it is checked against the bytes left before the array is
        /// sized.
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
                // Each entry takes 24 bytes, but the last one needs only its 16 read bytes, hence
                // the +8: 40 remaining bytes allow (40 + 8) / 24 = 2 entries.
                if (m_ui64FragmentCnt > (ulong)((lRemaining + 8) / 24))
                {
                    throw new InvalidDataException("Fragment count exceeds the available fragment data.");
                }
                strtFragment = new F6659Fragment[m_ui64FragmentCnt];
                for (int nIndx = 0; nIndx < (int)m_ui64FragmentCnt; nIndx++)
                {
                    strtFragment[nIndx].ui64FragmentSize = stobjBinRead.ReadUInt64();
                    strtFragment[nIndx].ui64FragmentOffset = stobjBinRead.ReadUInt64();
                    // Skips the trailing 8 bytes of each entry without storing them.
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
                // An empty decode returns false and leaves every field as it was.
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

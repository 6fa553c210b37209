using EdbEngine;
using log4net;
using System;
using System.IO;
namespace PrinoVex.Recovery.Edb
{
    class Stm
    {
        ApplicationVariables m_appVariables;
        internal static ILog m_objLogFile = LogManager.GetLogger("");
        internal Stm(ApplicationVariables p_appVariables)
        {
            m_appVariables = p_appVariables;
        }

        /// <summary>
        /// Rebuilds the EML body by appending each fragment read from the streaming file in order;
        /// returns false on the first failed or rejected fragment, and the partial data may still
        /// be set.
        /// </summary>
        internal static bool ExtractEml(ref F6659 p_objstring, out byte[] f_btEmlData, string p_strStmPath)
        {
            bool bRet = false;
            f_btEmlData = null;
            BinaryReader objreader = null;
            try
            {
                objreader = new BinaryReader(new FileStream(p_strStmPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                for (int i = 0; i < p_objstring.strtFragment.Length; i++)
                {
                    // Any fragment over 50 MB (52428800 bytes) stops extraction and the result is
                    // false.
                    if (p_objstring.strtFragment[i].ui64FragmentSize > 50 * 1024 * 1024)
                    {
                        m_objLogFile.Info("Fragment size tool large " + p_objstring.strtFragment[i].ui64FragmentSize.ToString());
                        bRet = false;
                        break;
                    }

                    // The first fragment is read with its size as stored.
                    if (i == 0)
                        bRet = GetFragmentData(p_objstring.strtFragment[i].ui64FragmentOffset, p_objstring.strtFragment[i].ui64FragmentSize, ref f_btEmlData, p_strStmPath);
                    else
                    {
                        // For later fragments the stored size is taken as a running total, so the
                        // bytes to read are the difference from the previous one: sizes 100 then
                        // 250 read 100 then 150 bytes. A total smaller than the previous one makes
                        // the unsigned difference wrap, so the cast to long catches it and fails.
                        if ((long)(p_objstring.strtFragment[i].ui64FragmentSize - p_objstring.strtFragment[i - 1].ui64FragmentSize) < 0)
                            bRet = false;
                        else
                            bRet = GetFragmentData(p_objstring.strtFragment[i].ui64FragmentOffset,
                            (p_objstring.strtFragment[i].ui64FragmentSize - p_objstring.strtFragment[i - 1].ui64FragmentSize), ref f_btEmlData, p_strStmPath);
                    }
                    if (!bRet)
                        break;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (objreader != null)
                {
                    objreader.Close();
                    objreader = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Unlike the EML path, each fragment size is read as stored, with no running-total
        /// difference and no size cap.
        /// </summary>
        internal static bool ExtractAttachment(ref F3701 p_objstring, out byte[] f_btAttachmentData, string p_strStmPath)
        {
            bool bRet = false;
            BinaryReader objreader = null;
            f_btAttachmentData = null;
            try
            {
                objreader = new BinaryReader(new FileStream(p_strStmPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                for (int i = 0; i < p_objstring.strtFragment.Length; i++)
                {
                    bRet = GetFragmentData(p_objstring.strtFragment[i].ui64FragmentOffset, p_objstring.strtFragment[i].ui64FragmentSize, ref f_btAttachmentData, p_strStmPath);
                    if (!bRet)
                        break;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (objreader != null)
                {
                    objreader.Close();
                    objreader = null;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Seeks to the offset and appends the bytes read to the array, creating it when null. Each
        /// call opens its own stream on the file.
        /// </summary>
        static private bool GetFragmentData(UInt64 p_ui64Offset, UInt64 p_ui64Size, ref byte[] p_btData, string p_strStmPath)
        {
            bool bRet = false;
            BinaryReader objreader = null;
            byte[] p_btDataTemp = null;
            try
            {

                objreader = new BinaryReader(new FileStream(p_strStmPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                objreader.BaseStream.Seek((long)p_ui64Offset, SeekOrigin.Begin);

                if (p_btData == null)
                    p_btData = objreader.ReadBytes((int)p_ui64Size);
                else
                {
                    int iLen = p_btData.Length;
                    // The array is grown by the full requested size, but only the bytes actually
                    // read are copied, so a short read leaves zero bytes at the end.
                    Array.Resize(ref p_btData, p_btData.Length + (int)p_ui64Size);
                    p_btDataTemp = objreader.ReadBytes((int)p_ui64Size);
                    Array.Copy(p_btDataTemp, 0, p_btData, iLen, p_btDataTemp.Length);
                }
                bRet = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                if (objreader != null)
                {
                    objreader.Close();
                    objreader = null;
                }
                p_btDataTemp = null;
            }
            return bRet;
        }
    }
}

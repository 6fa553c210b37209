/*
 * Reads a message sender from a compact blob: a name length byte at offset 4, the name bytes from
 * offset 5, then an address stored either with a one-byte length prefix or as zero-terminated
 * single-byte text. GetFromValue decodes the name as ASCII and drops errors silently, while
 * GetFromValueWithCodePage decodes with a code page chosen by the caller and logs its errors; the
 * address parsing is otherwise the same in both.
 */
using System;
using System.IO;
using System.Text;

namespace PrinoVex.Recovery.Edb
{
    //N67b6.cs - starts
    class N67b6
    {
        #region "From Details"
        internal static bool GetFromValue(byte[] p_btData, out EdbRecipient objFrom)
        {
            // Returns true once the whole layout has been walked. Any exception, including a read
            // past the end, is swallowed and returns false; objFrom stays null if the read at
            // offset 4 fails, and otherwise may hold only part of the sender.
            bool bSuccess = false;
            int lngNameSize = 0;
            objFrom = null;

            Stream stmPBMData = null;
            BinaryReader binReader = null;
            System.Text.ASCIIEncoding objAsciEncoding = null;
            try
            {
                stmPBMData = new MemoryStream(p_btData);
                binReader = new BinaryReader(stmPBMData);
                objAsciEncoding = new System.Text.ASCIIEncoding();
                // The name length is the byte at offset 4 and the name starts at offset 5,
                // matching intStartPos; a length of 6 puts the address lead byte at offset 11.
                stmPBMData.Position = 4;
                int intStartPos = 5;
                lngNameSize = binReader.ReadByte();
                objFrom = new EdbRecipient();
                if (lngNameSize > 0)
                {
                    // A name length of 0 leaves the name unset; the address is still read below.
                    objFrom.strName = objAsciEncoding.GetString(p_btData, intStartPos, lngNameSize);
                }
                binReader.BaseStream.Position = binReader.BaseStream.Position + lngNameSize;

                byte bt = binReader.ReadByte();
                int intLen = 0;

                // A lead byte below 0x41 is the address length, and the bytes that follow are kept
                // only if their text contains both '@' and '.'; a byte of 0x41 or more is instead
                // the first character of zero-terminated text.
                if (bt < 0x41)
                {
                    intLen = bt;
                    byte[] btEmail = binReader.ReadBytes(intLen);
                    string email = objAsciEncoding.GetString(btEmail);
                    if ((email.Contains("@")) && (email.Contains(".")))
                        objFrom.strEmail = email;
                }
                else
                {
                    StringBuilder sbEmailId = new StringBuilder();
                    {
                        // Stepping back one byte makes the lead byte the first character of the
                        // text.
                        binReader.BaseStream.Position -= 1;

                        string strEmail1 = "";
                        byte b = binReader.ReadByte();
                        while (b != 0x00 && stmPBMData.Position < stmPBMData.Length)
                        {
                            sbEmailId.Append(Char.ConvertFromUtf32(b));
                            b = binReader.ReadByte();
                        }

                        strEmail1 = sbEmailId.ToString();
                        if ((strEmail1.Contains("@")) && (strEmail1.Contains(".")))
                            objFrom.strEmail = strEmail1;

                        // A second zero-terminated string follows the first; if it contains '@' it
                        // replaces the first address, even without a '.', and it stays empty when
                        // the data ends at the first zero.
                        sbEmailId.Length = 0;
                        b = stmPBMData.Position < stmPBMData.Length ? binReader.ReadByte() : (byte)0;
                        while (b != 0x00 && stmPBMData.Position < stmPBMData.Length)
                        {
                            sbEmailId.Append(Char.ConvertFromUtf32(b));
                            b = binReader.ReadByte();
                        }

                        strEmail1 = sbEmailId.ToString();
                        if (strEmail1.Contains("@"))
                            objFrom.strEmail = strEmail1;
                    }
                }
                bSuccess = true;
            }
            catch (Exception) { }               
            finally
            {
                if (stmPBMData != null)
                {
                    stmPBMData.Close();
                    stmPBMData = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Same layout as GetFromValue, decoded with the code page in p_intInternetCodePageId, or
        /// ASCII when it is -1. An unknown code page makes GetEncoding throw, which is logged and
        /// returns false with objFrom still null.
        /// </summary>
        internal static bool GetFromValueWithCodePage(byte[] p_btData, out EdbRecipient objFrom, Int32 p_intInternetCodePageId)
        {
            bool bSuccess = false;
            int lngNameSize = 0;
            objFrom = null;

            Stream stmPBMData = null;
            BinaryReader binReader = null;
            System.Text.Encoding objEncoding = null;
            try
            {
                stmPBMData = new MemoryStream(p_btData);
                binReader = new BinaryReader(stmPBMData);

                if (p_intInternetCodePageId != -1)
                {
                    objEncoding = System.Text.Encoding.GetEncoding(p_intInternetCodePageId);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Internet code page id : " + p_intInternetCodePageId);
                }
                else
                {
                    objEncoding = new System.Text.ASCIIEncoding();
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Using ASCII by default");
                }

                stmPBMData.Position = 4;
                int intStartPos = 5;
                lngNameSize = binReader.ReadByte();
                objFrom = new EdbRecipient();
                if (lngNameSize > 0)
                {
                    // Only when the name is non-empty, an encoding whose name starts with
                    // "Unicode" is replaced by code page 28591, and the replacement also decodes
                    // the length-prefixed address below.
                    if (objEncoding.EncodingName.StartsWith("Unicode"))
                    {
                        objEncoding = System.Text.Encoding.GetEncoding(28591);
                    }

                    objFrom.strName = objEncoding.GetString(p_btData, intStartPos, lngNameSize);//b69f4
                }
                binReader.BaseStream.Position = binReader.BaseStream.Position + lngNameSize;

                byte bt = binReader.ReadByte();
                int intLen = 0;

                if (bt < 0x41) //b69f4
                {
                    intLen = bt;
                    byte[] btEmail = binReader.ReadBytes(intLen);
                    string email = objEncoding.GetString(btEmail);
                    if ((email.Contains("@")) && (email.Contains(".")))
                        objFrom.strEmail = email;
                }
                else
                {
                    StringBuilder sbEmailId = new StringBuilder();
                    {
                        binReader.BaseStream.Position -= 1;

                        string strEmail1 = "";
                        // The zero-terminated path maps each byte to the code point of the same
                        // value and ignores objEncoding, so the code page only affects the name
                        // and the length-prefixed address.
                        byte b = binReader.ReadByte();
                        while (b != 0x00 && stmPBMData.Position < stmPBMData.Length)
                        {
                            sbEmailId.Append(Char.ConvertFromUtf32(b));
                            b = binReader.ReadByte();
                        }

                        strEmail1 = sbEmailId.ToString();
                        if ((strEmail1.Contains("@")) && (strEmail1.Contains(".")))
                            objFrom.strEmail = strEmail1;

                        sbEmailId.Length = 0;
                        b = stmPBMData.Position < stmPBMData.Length ? binReader.ReadByte() : (byte)0;
                        while (b != 0x00 && stmPBMData.Position < stmPBMData.Length)
                        {
                            sbEmailId.Append(Char.ConvertFromUtf32(b));
                            b = binReader.ReadByte();
                        }

                        strEmail1 = sbEmailId.ToString();
                        if (strEmail1.Contains("@"))
                            objFrom.strEmail = strEmail1;
                    }
                }
                bSuccess = true;
            }
            catch (Exception exptn)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.StackTrace);
            }
            finally
            {
                if (stmPBMData != null)
                {
                    stmPBMData.Close();
                    stmPBMData = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }
            return bSuccess;
        }
        #endregion
    }
    //N67b6.cs - ends
}

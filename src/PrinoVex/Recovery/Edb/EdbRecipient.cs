/*
 * Turns a hex-encoded recipient blob into To, CC and BCC recipients in three shapes: arrays of
 * recipient objects, fields on a mail item, or semicolon-separated strings. Each overload converts
 * the hex text to bytes with EdbHelper, hands the bytes to an EdbDecoder routine, then tidies the
 * result. Any exception is caught, and its message and stack trace are written to the shared log
 * file rather than rethrown.
 */
using System;
using System.Collections;

namespace PrinoVex.Recovery.Edb
{
    public class EdbRecipient
    {

        #region "Public Variables and properties"

        private string m_strName;
        private string m_strEmail;

        public string strName
        {
            get
            {
                return m_strName;
            }

            internal set
            {
                m_strName = value;
            }
        }

        public string strEmail
        {
            get
            {
                return m_strEmail;
            }

            internal set
            {
                m_strEmail = value;
            }
        }

        #endregion

        #region "Constructors"

        /// <summary>
        /// Both strings start empty rather than null, so readers of a new recipient never get null
        /// from these properties.
        /// </summary>
        internal EdbRecipient()
        {
            strName = "";
            strEmail = "";
        }

        #endregion

        #region "Public Methods"

        internal static bool GetRecepients(string p_strBinData, ref EdbRecipient[] p_objTo, ref EdbRecipient[] p_objCC, ref EdbRecipient[] p_objBCC)
        {
            bool blnResult = false;

            // Outputs are cleared first, so after a null byte array or an early exception the
            // caller gets null for all three.
            p_objTo = null;
            p_objCC = null;
            p_objBCC = null;

            ArrayList alstTo = null;
            ArrayList alstCC = null;
            ArrayList alstBCC = null;

            try
            {
                byte[] data = EdbHelper.HexStringToByteArray(p_strBinData);
                if (data != null)
                {
                    EdbDecoder.ExtractRecipients(ref data, out alstTo, out alstCC, out alstBCC);
                    
                    // An empty or missing list leaves the output null, never a zero-length array,
                    // so callers must test for null. ToArray with the element type throws
                    // InvalidCastException if the list holds anything else, and the catch below
                    // logs that.
                    if (alstTo != null && alstTo.Count != 0)
                        p_objTo = (EdbRecipient[])alstTo.ToArray(typeof(EdbRecipient));
                    
                    if (alstCC != null && alstCC.Count != 0)
                        p_objCC = (EdbRecipient[])alstCC.ToArray(typeof(EdbRecipient));

                    if (alstBCC != null && alstBCC.Count != 0)
                        p_objBCC = (EdbRecipient[])alstBCC.ToArray(typeof(EdbRecipient));
                }
            }
            catch (Exception attachEx)
            {
                // Failures are only logged. Outputs assigned before the exception, such as To when
                // converting CC fails, stay set.
                EdbEngine.ObjectHolder.m_objLogFile.Error(attachEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(attachEx.StackTrace);
            }

            return blnResult;
        }

        internal static bool GetRecepients(string p_strBinData, ref TORTEZA.SysMessagingItems.Mail p_emailItem)
        {
            bool blnResult = false;

            try
            {
                byte[] data = EdbHelper.HexStringToByteArray(p_strBinData);
                if (data != null)
                {
                    EdbDecoder.ExtractRecipientsEmailItem(ref data, ref p_emailItem);
                    // TrimEnd removes every trailing semicolon, so "a;b;" becomes "a;b" and "a;;"
                    // becomes "a". Null or empty fields are left untouched.
                    if (!String.IsNullOrEmpty(p_emailItem.To))
                        p_emailItem.To = p_emailItem.To.TrimEnd(new Char[] { ';' });
                    if (!String.IsNullOrEmpty(p_emailItem.CC))
                        p_emailItem.CC = p_emailItem.CC.TrimEnd(new Char[] { ';' });
                    if (!String.IsNullOrEmpty(p_emailItem.BCC))
                        p_emailItem.BCC = p_emailItem.BCC.TrimEnd(new Char[] { ';' });
                }
            }
            catch (Exception attachEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(attachEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(attachEx.StackTrace);
            }

            return blnResult;
        }

        /// <summary>
        /// Unlike the array overload, the ref strings are not cleared first. After a null byte
        /// array or an exception, they keep whatever the caller passed in or the decoder had
        /// already written.
        /// </summary>
        internal static bool GetRecepients(string p_strBinData, ref string p_sTo, ref string p_sCC, ref string p_sBCC)
        {
            bool blnResult = false;

            try
            {
                byte[] data = EdbHelper.HexStringToByteArray(p_strBinData);
                if (data != null)
                {
                    // The decoder is chosen from the first two characters of the hex text,
                    // matching d1 in either letter case. Any other prefix goes to the general
                    // object decoder.
                    if (p_strBinData.StartsWith("d1") || p_strBinData.StartsWith("D1"))
                        EdbDecoder.ExtractRecepients2013(ref data, ref p_sTo, ref p_sCC, ref p_sBCC);
                    else 
                        EdbDecoder.ExtractRecipientsObject(ref data, ref p_sTo, ref p_sCC, ref p_sBCC);
                    
                    // The same trailing-semicolon trim as the mail-item overload, applied to the
                    // ref strings.
                    if (!String.IsNullOrEmpty(p_sTo))
                        p_sTo = p_sTo.TrimEnd(new Char[] { ';' });
                    if (!String.IsNullOrEmpty(p_sCC))
                        p_sCC = p_sCC.TrimEnd(new Char[] { ';' });
                    if (!String.IsNullOrEmpty(p_sBCC))
                        p_sBCC = p_sBCC.TrimEnd(new Char[] { ';' });
                }
            }
            catch (Exception attachEx)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(attachEx.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(attachEx.StackTrace);
            }

            return blnResult;
        }

        #endregion

    }
}

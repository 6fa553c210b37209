using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using PrinoVex.Recovery.Edb;

namespace SelriVel.ESEDBViewer
{
    /*this class is created for keeping hashtable for folder name and path*/
    public class FolderMapper
    {
        public string FolderName;
        public string FolderPath;
        /// <summary>
        /// Shared by all instances for the life of the process. It maps a cleaned folder path to
        /// its cleaned display name.
        /// </summary>
        public static Dictionary<string, string> FolderMappedDictionary;

        static FolderMapper()
        {
            FolderMappedDictionary = new Dictionary<string, string>();
        }

        /*it sets the required fields(folder name and path)*/
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal , string p_mailboxId)
        {
            bool blSuccess = false;

            try
            {
                // Only the first value of each column list is read. An empty list throws here; the
                // throw is caught and logged per column, so the remaining columns are still read.
                foreach (string strKey in p_dictColVal.Keys)
                {
                    ArrayList arrColVal = p_dictColVal[strKey];

                    try
                    {
                        if (arrColVal != null && arrColVal[0] != null)
                        {
                            string value = null;
                            // Binary values become uppercase hex without separators, e.g. bytes
                            // 0x0A, 0x1B give "0A1B".
                            if (arrColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                value = BitConverter.ToString((byte[])arrColVal[0]).Replace("-", "");
                            else
                                value = arrColVal[0].ToString();

                            switch (strKey)
                            {
                                case "FLDCOL_PATH":
                                    this.FolderPath = value;
                                    break;
                                case "FLDCOL_NAMEW":
                                    this.FolderName = value;
                                    break;
                            }
                        }
                    }
                    catch (System.Exception exp1)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exp1.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exp1.StackTrace.ToString());
                    }
                }

                // Both fields must be non-empty, otherwise nothing is mapped. The call still
                // reports success either way.
                if (!string.IsNullOrEmpty(FolderName) && !string.IsNullOrEmpty(FolderPath))
                {
                    try
                    {
                        // Control characters are removed and the result is trimmed, so paths
                        // differing only in those characters share one key.
                        string strkeyOfFolder = new string(FolderPath.Where(c => !char.IsControl(c)).ToArray()).Trim();
                        string strValueOfFolder = new string(FolderName.Where(c => !char.IsControl(c)).ToArray()).Trim();

                        // Add throws on a path already mapped; the empty catch keeps the name
                        // registered first.
                        FolderMappedDictionary.Add(strkeyOfFolder, strValueOfFolder);
                    }
                    catch
                    {
                    }         
                }
                blSuccess = true;
            }
            catch (PrinoVex.Recovery.Edb.EdbException exp)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(exp.m_uintErrorCode.ToString() + exp.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(exp.StackTrace.ToString());
            }
            catch (Exception exp1)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.StackTrace);
            }
            return blSuccess;
        }
    }
}

/*
 * Holds one mailbox's identity, display name, message count and contact name fields, plus a folder
 * table and a list of subfolder ids. The constructor starts every text field as an empty string
 * and the count at zero. SetFields then fills these fields from a column-to-value map. It also
 * registers the mailbox in the shared hshMailbox table, but only when an id was found and the name
 * does not look like a system mailbox. GetFormattedId is a static helper that turns a 16-character
 * hex id into a two-part dashed string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace PrinoVex.Recovery.Edb
{
    [Serializable]
    public class EdbMailbox
    {
        private string m_strMailBoxId;
        private string m_strMailBoxName;
        private string m_strUserFullName;
        private string m_strUserLastName;
        private string m_strUserFirstName1;
        private string m_strUserFirstName2;
        private int m_strNoOfMsgs;
        /// <summary>
        /// Shared with the caller. SetFields reads its isStopEventRaised flag and adds this mailbox
        /// to its hshMailbox table.
        /// </summary>
        public EdbEngine.ApplicationVariables m_appVariables;
        internal DataTable m_dtabItems;
        internal bool m_isViewTablePopulation;
        internal Hashtable m_extendedPropertyNameMapping;
        public ArrayList alistSubFolderIds;
        private Hashtable m_hshMailBoxFolder;
        /// <summary>
        /// Hashtable containing Mailbox Folders: Key as Folder Id, Value as EdbFolder Object
        /// </summary>
        /// 
        public Hashtable MailBoxFolders
        {
            get { return m_hshMailBoxFolder; }
            internal set { m_hshMailBoxFolder = value; }
        }
        /// <summary>
        /// Mailbox ID
        /// </summary>
        public string strMailBoxId
        {
            get { return m_strMailBoxId; }
            internal set { m_strMailBoxId = value; }
        }
        /// <summary>
        /// Mailbox Name
        /// </summary>
        public string strMailBoxName
        {
            get { return m_strMailBoxName; }
            internal set { m_strMailBoxName = value; }
        }
        /// <summary>
        /// Add Contact user's Full Name
        /// </summary>
        /// 
        public string strUserFullName
        {
            get { return m_strUserFullName; }
            internal set { m_strUserFullName = value; }
        }
        /// <summary>
        /// Add Contact user's Last Name
        /// </summary>
        public string strUserLastName
        {
            get { return m_strUserLastName; }
            internal set { m_strUserLastName = value; }
        }
        /// <summary>
        /// Add Contact user's First Name 1
        /// </summary>
        public string strUserFirstName1
        {
            get { return m_strUserFirstName1; }
            internal set { m_strUserFirstName1 = value; }
        }
        /// <summary>
        /// Add Contact user's First Name 2
        /// </summary>
        public string strUserFirstName2
        {
            get { return m_strUserFirstName2; }
            internal set { m_strUserFirstName2 = value; }
        }
        /// <summary>
        /// Mailbox Items Count
        /// </summary>
        public int intMessageCount
        {
            get { return m_strNoOfMsgs; }
            internal set { m_strNoOfMsgs = value; }
        }
        /// <summary>
        /// Mailbox Constructor to construct a mailbox node
        /// Recieves appvariables object from parent
        /// </summary>
        /// <param name="p_appVariables">ApplicationVariable Object</param>
        public EdbMailbox(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = null;
            this.m_isViewTablePopulation = false;
            this.m_extendedPropertyNameMapping = null;
            m_appVariables = p_appVariables;
            // The empty-string defaults matter because SetFields compares strMailBoxId with "" and
            // calls Contains and StartsWith on strMailBoxName. Any field with no matching column
            // keeps its default.
            strMailBoxName = "";
            strUserFullName = "";
            strUserLastName = "";
            strUserFirstName1 = "";
            strUserFirstName2 = "";
            strMailBoxId = "";
            intMessageCount = 0;
            alistSubFolderIds = new ArrayList();
            MailBoxFolders = new Hashtable();
        }
        /// <summary>
        /// Assign all column values to this object
        /// </summary>
        /// <param name="p_dictColVal">Key as Column Name, Value as Arraylist containing value and property id valsues</param>
        /// <returns>T/F</returns>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool boolRetVal = false;
            try
            {
                // When the stop flag is raised, the loop ends early, but the registration step
                // below still runs and the method still returns true with whatever fields were set
                // so far.
                foreach (var colName in p_dictColVal.Keys)
                {
                    if (m_appVariables.isStopEventRaised)
                        break;
                    ArrayList arrColValue = p_dictColVal[colName];
                    if (arrColValue != null)
                    {
                        // Only the first element of each ArrayList is read. An empty ArrayList
                        // makes this index throw, which the catch logs, and the method returns
                        // false.
                        if (arrColValue[0] != null)
                        {
                            // Each field can be set by either of two column keys. If both keys are
                            // present, the one met later in the key enumeration decides the value.
                            switch (colName)
                            {
                                case "DisplayName":
                                case "S3001":
                                    {
                                        strMailBoxName = arrColValue[0].ToString();
                                        // Strips trailing null characters left in the stored name,
                                        // so the prefix and substring checks below see the visible
                                        // text only.
                                        strMailBoxName = strMailBoxName.TrimEnd('\0');
                                        break;
                                    }
                                case "MessageCount":
                                case "L3602":
                                    // A value that Convert.ToInt32 cannot convert throws here, so
                                    // the method logs the error and returns false.
                                    intMessageCount = Convert.ToInt32(arrColValue[0]); break;
                                case "S6773":
                                    strUserFullName = Convert.ToString(arrColValue[0]); break;
                                case "S6775":
                                    strUserLastName = Convert.ToString(arrColValue[0]); break;
                                case "S6776":
                                    strUserFirstName1 = Convert.ToString(arrColValue[0]); break;
                                case "S6778":
                                    strUserFirstName2 = Convert.ToString(arrColValue[0]); break;
                                case "MailboxNumber":
                                case "Q6764":
                                    {
                                        strMailBoxId = Convert.ToString(arrColValue[0]);
                                        break;
                                    }
                            }
                        }
                    }
                }
                // A mailbox with no id is never registered, although the method still returns
                // true.
                if (strMailBoxId != "")
                {
                    // Names containing the system-attendant or system-mailbox markers, or starting
                    // with "SMTP" or "Mailbox - /o", are left out of hshMailbox.
                    if ((!strMailBoxName.Contains("Mailbox - System Attendant")) && (!strMailBoxName.Contains("Mailbox - SystemMailbox")) && (!strMailBoxName.StartsWith("SMTP"))
                        && (!strMailBoxName.StartsWith("Mailbox - /o")))
                        m_appVariables.hshMailbox.Add(strMailBoxId, this);
                }
                boolRetVal = true;
            }
            catch (Exception err)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(err.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(err.StackTrace);
            }
            return boolRetVal;
        }
        /// <summary>
        /// Format String from Hexa Id to Formatted Bytes
        /// </summary>
        /// <param name="p_strId">{1-70778} type Id</param>
        /// <returns>Formatted Id: 000b880f819bdb8d-38623b8b962e23d</returns>
        internal static string GetFormattedId(string p_strId)
        {
            string strFormattedId = "";
            string strTemp = "";
            string strTemp2 = "";
            string temp4 = "";
            try
            {
                // Only a 16-character id is accepted. Any other length throws an EdbException,
                // which the catch below logs, so the caller gets "". A non-hex character leads to
                // the same empty result through the FormatException from ulong.Parse.
                if (p_strId.Length == 16)
                {
                    strTemp = p_strId.Substring(0, 2);
                    temp4 = p_strId.Substring(2, 2);
                    // Swaps the first two byte pairs: for "1a2b00000001147a", strTemp becomes
                    // "2b1a".
                    strTemp = temp4 + strTemp;
                    // Takes the remaining 12 hex digits, "00000001147a" in the example.
                    strTemp2 = p_strId.Substring(4, p_strId.Length - 4);
                    ulong val = ulong.Parse(strTemp2, NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 1");
                    // Parsing and reprinting with "X" drops leading zeros and uppercases the
                    // digits, so "00000001147a" becomes "1147A".
                    strTemp2 = val.ToString("X");
                    val = ulong.Parse(strTemp, NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 2");
                    strTemp = val.ToString("X");
                    // Only the first part is lowercased. The example therefore yields
                    // "2b1a-1147A", with the second part left uppercase.
                    strTemp = strTemp.ToLower();
                    strFormattedId = strTemp + "-" + strTemp2;
                    
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Final "+strFormattedId);
                }
                else
                    throw new EdbException(0xE0000068u, "Folder ID string length size not 16.");
            }
            catch (Exception err)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(err.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(err.StackTrace);
            }
            // Returns "" on any failure. Callers cannot tell a bad length from a non-hex input
            // except through the log.
            return strFormattedId;
        }
    }
}

/*
 * Turns one message row, given as a map from column name to a list of values, into a JournalItem
 * held in m_oJournal, and then files a summary row for it in a per-folder DataTable. There are
 * three parsers for three column layouts: SetMessageTableFields, SetMessageTableFields_2010 and
 * SetMessageTableFields_2013, and the last of these also decodes packed property blobs through
 * SetProperties_2013. Each parser starts a new JournalItem, so the caller must set m_messageID
 * first, parse, and then call AddItemToGlobalHash. Attachment offsets are collected in
 * m_attachOffsetList along the way. Shared state lives in ApplicationVariables: the database page
 * size, the folder-to-table map and the mailbox map. Most failures are logged through
 * ObjectHolder.m_objLogFile and skipped one column at a time rather than aborting the whole item.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;

using EdbEngine;
using TORTEZA;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb {
    /// <summary>
    /// Parses one journal record. The public string and array properties mirror parts of the
    /// JournalItem for the folder summary table, and some of them are also working state that the
    /// parsers read back, such as strBody, EntryType and Categories.
    /// </summary>
    public class EdbJounal {
        private ApplicationVariables m_appVariables;

        internal EdbMessageOffset m_edbMessageOffset;
        /// <summary>
        /// Message id recorded in every AttachmentOffset built during parsing, and copied as the
        /// journal id by the 2013 parser. It is never assigned in this class, so the caller must
        /// set it before parsing or those records carry whatever value it held before.
        /// </summary>
        internal string m_messageID;

        /// <summary>
        /// Rebuilt as a new list whenever an attachment-id column yields ids. Each entry pairs the
        /// attachment table name, the attachment id, m_messageID and the file name, and only
        /// attachments whose lookup returned an object are added.
        /// </summary>
        internal System.Collections.ArrayList m_attachOffsetList;


        /// <summary>
        /// The item being built. Each SetMessageTableFields variant replaces it with a new
        /// JournalItem, so fields from a previous parse never carry over.
        /// SetPropertiesFromViewTable and SetProperties_2013 write into it and need one of the
        /// parsers to have run first.
        /// </summary>
        public JournalItem m_oJournal = null;
        internal static System.Collections.Hashtable m_hshJournalMap = new Hashtable();

        private int m_iDuration;
        /// <summary>
        /// This wrapper's own duration. The parsers write the duration columns to
        /// m_oJournal.Duration, not to this property.
        /// </summary>
        public int Duration { get { return m_iDuration;  } internal set { m_iDuration = value; } }

        private int m_iImportance = 1;
        /// <summary>
        /// Starts at 1 and is separate from m_oJournal.Importance, which the parsers set from the
        /// importance column plus one.
        /// </summary>
        public int Importance { get { return m_iImportance; } set { m_iImportance = value; } }
        
        private string m_mailBoxID;
        public string strMailBoxID { get { return m_mailBoxID; } internal set { m_mailBoxID = value; } }

        private string m_strFolderId;
        public string strFolderId { get { return m_strFolderId; } internal set { m_strFolderId = value; } }

        private string m_strJournalId;
        public string strJournalId { get { return m_strJournalId; } internal set { m_strJournalId = value; } }

        private string m_strFrom;
        public string strFrom { get { return m_strFrom; } internal set { m_strFrom = value; } }

        private string m_strSubject;
        public string strSubject { get { return m_strSubject; } internal set { m_strSubject = value; } }

        private string m_strMessageSize;
        public string strMessageSize { get { return m_strMessageSize; } internal set { m_strMessageSize = value; } }

        private bool m_boolHasAttachment = false;
        public bool boolHasAttachment { get { return m_boolHasAttachment; } internal set { m_boolHasAttachment = value; } }

        private DateTime m_StartTime;
        public DateTime StartTime { get { return m_StartTime;  } internal set { m_StartTime = value; } }

        private string m_strEndDate;
        public string strEndDate { get { return m_strEndDate; } internal set { m_strEndDate = value; } }

        private string m_strType;
        public string strType { get { return m_strType; } internal set { m_strType = value; } }

        private string m_strBody;
        /// <summary>
        /// Working text body. In the first two parsers a null or empty value after the column loop
        /// triggers the RTF fallback, so whichever cases assign it decide whether that fallback
        /// runs.
        /// </summary>
        public string strBody { get { return m_strBody; } internal set { m_strBody = value; } }

        private string m_strRTFBody;
        /// <summary>
        /// Set only by the RTF fallback of SetMessageTableFields, once the decoder reports success.
        /// </summary>
        public string strRTFBody { get { return m_strRTFBody; } internal set { m_strRTFBody = value; } }

        private EdbRecipient[] m_objTo;
        public EdbRecipient[] To { get { return m_objTo; } internal set { m_objTo = value; } }
        
        private EdbRecipient[] m_objCC;
        public EdbRecipient[] CC { get { return m_objCC; } internal set { m_objCC = value; } }

        private EdbRecipient[] m_objBCC;
        public EdbRecipient[] BCC { get { return m_objBCC; } internal set { m_objBCC = value; } }

        private string m_strEntryType;
        /// <summary>
        /// Set by the entry-type columns. After each usable column it is defaulted to Phone Call if
        /// still null, so a later entry-type column can still replace that default.
        /// </summary>
        public string EntryType { get { return m_strEntryType;  } internal set { m_strEntryType = value;  } }

        private string m_strCompanies;
        public string Companies { get { return m_strCompanies;} internal set { m_strCompanies = value;  } }

        private string m_strCategories;
        /// <summary>
        /// In SetMessageTableFields it is scratch space. Each categories case loads it, reformats
        /// it, copies it to m_oJournal.Categories and clears it again before the next column.
        /// </summary>
        public string Categories { get { return m_strCategories;  } internal set { m_strCategories = value; } }

        public EdbAttachment[] objJrnlAttachment;
        /// <summary>
        /// Keeps the shared application variables, whose page size, folder-table map and mailbox
        /// map the parsers and AddItemToGlobalHash read. The earlier null assignments are
        /// overwritten right away.
        /// </summary>
        internal EdbJounal(ApplicationVariables p_appVariables) { m_appVariables = null; m_oJournal = null; m_appVariables = p_appVariables; }
                
        /// <summary>
        /// Fills m_oJournal from one row's columns. Several columns are honoured only when the page
        /// size stored in the application variables matches a given value. It returns true once the
        /// loop and the RTF fallback finish, even if single columns failed and were logged. It
        /// returns false only if setup itself throws, for example when the dictionary is null.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool result = false;
            try
            {
                // The message class is set to IPM_RECALL before any column is read, and no column
                // in this method changes it.
                m_oJournal = new JournalItem();
                m_oJournal.m_objIPMClassType = IPMClassType.IPM_RECALL;
                System.Collections.ArrayList colVal;
                // Several keys write the same target: duration, subject, entry id, start time,
                // companies and categories. The value from the key enumerated last is kept, and
                // Dictionary does not promise an enumeration order.
                foreach (string colName in p_dictColVal.Keys)
                {
                    // This inner try means one bad column only logs an error and the loop goes on
                    // to the next key.
                    try
                    {
                        // A null list or a null first element skips the key entirely, so the
                        // default EntryType below is not applied for it. An empty list throws on
                        // colVal[0] and is logged by the inner catch.
                        if ((colVal = p_dictColVal[colName]) != null && colVal[0] != null)
                        {
                            switch (colName)
                            { 
                                case "L26":
                                    try
                                    {
                                        // The stored value is shifted up by one. For example, 0
                                        // becomes 1 and 2 becomes 3. If the value does not parse
                                        // as an integer, the exception is logged and Importance
                                        // keeps whatever JournalItem gave it.
                                        m_oJournal.Importance = int.Parse(colVal[0].ToString());
                                        m_oJournal.Importance++;
                                    }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
				                // Each of these duration columns is parsed as an int and stored
				                // the same way. Values that are not integers, or that fall outside
				                // the int range, are dropped silently by their empty catch.
				                case "L8227":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L8331":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L8346":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L8236":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L8238":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L8239":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L823b":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception)
                                    {
                                    }
                                    break;
                                // Copied as text with no trimming, so any trailing characters in
                                // the stored value stay in SenderEmailAddress.
                                case "S42":
                                    m_oJournal.SenderEmailAddress = colVal[0].ToString();
                                    break;
                                // Two subject columns write the same property, so the one
                                // enumerated last wins.
                                case "Se1d":
                                    m_oJournal.Subject = colVal[0].ToString();
                                     break;
                                case "S70":
                                    m_oJournal.Subject = colVal[0].ToString();
                                    break;
                                case "Q6748":
                                    this.strFolderId = colVal[0].ToString();
                                    break;
                                case "N67b0":
                                    this.strJournalId = colVal[0].ToString();
                                    break;
                                // Looks up the list by key again instead of using colVal; both
                                // refer to the same entry. Any exception in this block is
                                // swallowed without logging.
                                case "N67b3":
                                    System.Collections.ArrayList attachIdColVal = null;
                                    string[] strAttachids = null;
                                    Attachment objAttachment = null;
                                    try
                                    {
                                        attachIdColVal = p_dictColVal["N67b3"];
                                        if (attachIdColVal[0] != null)
                                        {
                                            string strAttachids1 = attachIdColVal[0].ToString();
                                            strAttachids = null;
                                            // The attachments are built only when
                                            // EdbAttachment.GetAttachmentIds returns true and also
                                            // gives back a non-null id array.
                                            if (EdbAttachment.GetAttachmentIds(strAttachids1, out strAttachids))
                                            {
                                                if (strAttachids != null)
                                                {
                                                    // Both lists are created fresh here, so attachments
                                                    // gathered before this point are replaced instead of
                                                    // merged.
                                                    m_oJournal.Attachments = new ArrayList();
                                                    this.m_attachOffsetList = new ArrayList();
                                                    for (int counter = 0; counter < strAttachids.Length; counter++)
                                                    {
                                                        objAttachment = null;
                                                        // Looks up each attachment in the table named by the
                                                        // caller. A null result is logged and skipped, so
                                                        // the item and offset lists can hold fewer entries
                                                        // than there are ids.
                                                        EdbAttachment.GetAttachment(strAttachids[counter], false, p_strTableName, out objAttachment, m_appVariables);
                                                        if (objAttachment != null)
                                                        {
                                                            // Only the last of the five AttachmentID arguments
                                                            // carries data, namely the attachment id. The other
                                                            // four are empty strings.
                                                            objAttachment.Attachment_ID = new AttachmentID("", "", "", "", strAttachids[counter]);
                                                            m_oJournal.Attachments.Add(objAttachment);
                                                            // The offset keeps the same table name and id used
                                                            // in the lookup, so the attachment can be found
                                                            // again later.
                                                            AttachmentOffset objAttachmentOffset = new AttachmentOffset(p_strTableName, strAttachids[counter], m_messageID, objAttachment.FileName);
                                                            m_attachOffsetList.Add(objAttachmentOffset);
                                                        }
                                                        else
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception) { }
                                    break; 
                                // This column and the next count only when the page size is 4096.
                                // The group below counts only at 8192. A page size outside these
                                // values leaves these keys without effect.
                                case "S829e":
                                    if (m_appVariables.m_intPageSize == 4096)
                                    {
                                        this.EntryType = colVal[0].ToString();
                                        this.m_oJournal.EntryID = colVal[0].ToString();
                                    }
                                    break;
                                case "S829f":
                                    if (m_appVariables.m_intPageSize == 4096)
                                    {
                                        this.EntryType = colVal[0].ToString();
                                        this.m_oJournal.EntryID = colVal[0].ToString();
                                    }
                                    break;
                                case "S801a":
                                    if (m_appVariables.m_intPageSize == 8192)
                                    {
                                        this.EntryType = colVal[0].ToString();
                                        this.m_oJournal.EntryID = colVal[0].ToString();
                                    }
                                    break;
                                case "S8231":
                                    if (m_appVariables.m_intPageSize == 8192)
                                    {
                                        this.EntryType = colVal[0].ToString();
                                        this.m_oJournal.EntryID = colVal[0].ToString();
                                    }
                                    break;
                                case "S8036":
                                    if (m_appVariables.m_intPageSize == 8192)
                                    {
                                        this.EntryType = colVal[0].ToString();
                                        this.m_oJournal.EntryID = colVal[0].ToString();
                                    }
                                    break;
                                case "S8236":
                                    if (m_appVariables.m_intPageSize == 8192)
                                    {
                                        this.EntryType = colVal[0].ToString();
                                        this.m_oJournal.EntryID = colVal[0].ToString();
                                    }
                                    break;
                                // These entry-type columns apply at any page size and write both
                                // EntryType and m_oJournal.EntryID from the same text.
                                case "S832b":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8221":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8341":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8340":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S832f":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8330":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8232":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8233":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                    
                                // This key sets Companies at any page size. The two after it apply
                                // only at 8192.
                                case "MS813a":
                                    this.m_oJournal.Companies = colVal[0].ToString();
                                    break;
                                case "MS8028":
                                    if (m_appVariables.m_intPageSize == 8192)
                                        this.m_oJournal.Companies = colVal[0].ToString();
                                    break;
                                case "MS800c":
                                    if (m_appVariables.m_intPageSize == 8192)
                                        this.m_oJournal.Companies = colVal[0].ToString();
                                    break;
                                // When the page size is not 8192, Categories is still null here
                                // because every categories case clears it. GetCommaSeperated then
                                // gets null, logs the resulting exception and returns an empty
                                // string, and that empty string is what the item receives.
                                case "MS8008":
                                    if (m_appVariables.m_intPageSize == 8192)
                                        this.Categories = colVal[0].ToString();
                                    // Reformats the raw value into a comma-separated list before
                                    // it is stored on the item.
                                    this.Categories = GetCommaSeperated(this.Categories);
                                    this.m_oJournal.Categories = this.Categories;
                                    // Clearing it keeps one categories column from feeding the
                                    // next when the page-size check skips the assignment.
                                    this.Categories = null;
                                    break;
                                case "MS8025":
                                    if (m_appVariables.m_intPageSize == 8192)
                                        this.Categories = colVal[0].ToString();
                                    this.Categories = GetCommaSeperated(this.Categories);
                                    this.m_oJournal.Categories = this.Categories;
                                    this.Categories = null;
                                    break;
                                case "MS80db":
                                    this.Categories = colVal[0].ToString();
                                    this.Categories = GetCommaSeperated(this.Categories);
                                    this.m_oJournal.Categories = this.Categories;
                                    this.Categories = null;
                                    break;
                                // The comparison is case-sensitive, so only the exact text true
                                // sets the flag. Any other text, including True, clears it.
                                case "Be1b":
                                    if (colVal[0].ToString() == "true")
                                        this.boolHasAttachment = true;
                                    else
                                        this.boolHasAttachment = false;
                                    break;
                                case "N1013":
                                    string strHexa = null;
                                    byte[] brr = null;
                                    System.Text.ASCIIEncoding ascEncoding = null;
                                    try
                                    {
                                        // The value can come as raw bytes or as text. A byte array
                                        // is used as it is, and any other value is turned into
                                        // bytes by EdbHelper.HexStringToByteArray.
                                        if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            brr = (byte[])colVal[0];
                                        }
                                        else
                                        {
                                            strHexa = colVal[0].ToString();
                                            brr = EdbHelper.HexStringToByteArray(strHexa);
                                        }
                                        // Decoded as ASCII, so each byte above 127 comes out as a
                                        // question mark, which is the default replacement of
                                        // ASCIIEncoding.
                                        ascEncoding = new System.Text.ASCIIEncoding();
                                        if (brr != null)
                                            this.strBody = ascEncoding.GetString(brr);

                                        // This runs even when no bytes came back, so the item then
                                        // receives whatever strBody already held.
                                        this.m_oJournal.Body = this.strBody;
                                    }
                                    catch (Exception exp)
                                    {
                                         ObjectHolder.m_objLogFile.Info(exp.Message);
                                         ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                // Same dual handling as the body column above, but with no hex
                                // conversion. A non-byte value is taken as its ToString text.
                                // Because this sets strBody, a non-empty value here stops the RTF
                                // fallback.
                                case "S1000":
                                    if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    {
                                        byte[] arr = (byte[])colVal[0];
                                        if (arr != null)
                                            this.strBody = System.Text.Encoding.ASCII.GetString(arr);
                                    }
                                    else
                                        this.strBody = colVal[0].ToString();
                                    this.m_oJournal.Body = this.strBody;
                                    break;
                                // Start times are stored as file times, and the column that counts
                                // depends on the page size: this one at 4096, the next two at
                                // 8192, and T8144 at 32768. A parse failure or a negative value is
                                // logged and Start is left as it was.
                                case "T8199":
                                    try
                                    {
                                        if (m_appVariables.m_intPageSize == 4096)
                                        {
                                            Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                            // FromFileTime counts 100-nanosecond ticks from the
                                            // file-time epoch and converts to local time. For
                                            // example, 864000000000 is exactly one day after the
                                            // epoch.
                                            this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                        }
                                    }
		                            catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                case "T81be":
			                        try{
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                            this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                        }
                                    }
		                            catch (Exception exp)
                                      {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                case "T81cd":
                                     try{
                                        if (m_appVariables.m_intPageSize == 8192)
                                        {
                                            Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                            this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                        }
                                      }
                                      catch (Exception exp)
                                       {
                                            ObjectHolder.m_objLogFile.Info(exp.Message);
                                            ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                       }
                                    break;
                                case "T8144":
                                     try{
                                           if (m_appVariables.m_intPageSize == 32768)
                                            {
                                                Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                                this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                            }
                                        }
                                    catch (Exception exp)
                                         {
                                             ObjectHolder.m_objLogFile.Info(exp.Message);
                                             ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                         }
                                    break;
                                // Applies at every page size and competes with the page-size
                                // specific start columns above.
                                case "T8225":
                                       try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                        }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                // The only column in this method that sets End.
                                case "T8226":
                                     try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.End = System.DateTime.FromFileTime(tempDate);
                                       }
                                    catch (Exception exp)
                                         {
                                             ObjectHolder.m_objLogFile.Info(exp.Message);
                                             ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                         }
                                    break;
                                // strType is what SetDatatableValues later filters on, after
                                // stripping NUL characters.
                                case "S1a":
                                    this.strType = colVal[0].ToString();
                                    this.m_oJournal.MessageClass = colVal[0].ToString();
                                    break;
                                case "N67b4":
                                    try
                                    {
                                        string To = null;
                                        string CC = null;
                                        string BCC = null;
                                        string strRecipeintId = colVal[0].ToString();
                                        // Empty ids and ids that begin with 0000 are not passed to
                                        // the recipient lookup.
                                        if (!strRecipeintId.StartsWith("0000") && strRecipeintId != "")
                                        {
                                            EdbRecipient.GetRecepients(strRecipeintId, ref To, ref CC, ref BCC);
                                            strRecipeintId = null;
                                            To = null;
                                            CC = null;
                                            BCC = null;
                                        }
                                    }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            
                            // Runs after every usable column, so the default appears as soon as
                            // the first such column has been processed.
                            if (this.EntryType == null)
                                this.EntryType = "Phone Call";
                        }
                    }
                    catch (Exception exp)
                    {
                        // Logged as an error, unlike the inner per-case catches, which log at info
                        // level or not at all.
                        ObjectHolder.m_objLogFile.Error(exp.Message);
                        ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                    }
                }              
                
                // Runs once after all columns. It uses N1009 only when no plain body was produced,
                // so a non-empty body from N1013 or S1000 takes precedence.
                if ((this.strBody == null || this.strBody == ""))
                {
                    colVal = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        colVal = p_dictColVal["N1009"];
                        if (colVal[0] != null)
                        {
                            try
                            {
                                byte[] brr = null;
                                if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    brr = (byte[])colVal[0];
                                }
                                else
                                    brr = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                string strRTF = null;
                                // The RTF text is stored only when bytes were obtained and
                                // EdbHelper.LzfuDecoderVersion2 reports success. Any exception
                                // here is dropped without logging.
                                if ((brr != null)
                                        && EdbHelper.LzfuDecoderVersion2(brr, out strRTF))
                                {
                                    this.strRTFBody = strRTF;
                                    m_oJournal.RTFBody = this.strRTFBody;
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
                // Reached even when individual columns failed, since those failures were caught
                // inside the loop.
                result = true;
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
              }
            return result;
        }

        /// <summary>
        /// Splits a packed categories value into a comma-separated string. Differences between
        /// successive bytes give the chunk sizes, then the bytes are read back in chunks of those
        /// sizes. Returns an empty string when the input is null or the bytes run out before the
        /// scan stops, because the catch then returns the string as built so far.
        /// </summary>
        string GetCommaSeperated(string p_strCategories) 
        {
            string m_strCategories = p_strCategories;
            // Encoded as UTF-8, so every character of code 128 or above takes more than one byte,
            // and the positions used below count bytes, not characters.
            byte[] m_bytCategories = System.Text.Encoding.UTF8.GetBytes(m_strCategories);
            string strCategories = "";
            byte x = 0;
            byte y = 0;
            int byteCount = 0;
            int Count = 0;
            ArrayList lstSize = null;
            int pos = 0;
            bool isNegative = false;
            byte[] Buffer = null;

            MemoryStream stream = null;
            BinaryReader reader = null;
            try
            {
                stream = new MemoryStream(m_bytCategories);
                reader = new BinaryReader(stream);
                lstSize = new ArrayList();
                int temp = 0;
                // The loop has no exit of its own. It ends either at the first odd difference or
                // when ReadByte passes the end of the stream and throws, and in that second case
                // nothing is appended.
                while (true)
                {
                    Count = Count + 1;
                    // The first pass reads two bytes and sets pos to 2. Later passes slide the
                    // window by one byte.
                    if (reader.BaseStream.Position == 0)
                    {
                        x = reader.ReadByte();
                        y = reader.ReadByte();
                        pos = pos+2;
                    }
                    else
                    {
                        x = y;
                        y = reader.ReadByte();
                        pos++;
                        // A byte of 194 or more is not used as the next value. The byte after it
                        // is read instead, and pos advances once more.
                        if (y >= 194)
                        {
                            y = reader.ReadByte();
                            pos++;
                        }
                    }
	                temp=y - x;
                    // An odd difference ends the scan. Each even difference adds half of itself as
                    // a chunk size. For example, bytes 4, 8, 12, 13 give differences 4 and 4, so
                    // sizes 2 and 2, and then the difference 1 stops the scan with pos at 4.
                    if ((temp) % 2 != 0)
                    {
                        break;
                    }
                    byteCount = (temp) / 2;
                    lstSize.Add(byteCount);
                }
                for (int counter1 = 0; counter1 < lstSize.Count; counter1++)
                    if (int.Parse(lstSize[counter1].ToString()) < 0)
                        isNegative = true;
                // Reading restarts one byte before pos, or two bytes before it when any size was
                // negative. In the example above it restarts at offset 3.
                if (isNegative)
                    reader.BaseStream.Position = pos-2;
                else
                    reader.BaseStream.Position = pos-1;
                // Each chunk is followed by a comma. In the example, bytes 3 to 4, a comma, bytes
                // 5 to 6 and another comma are emitted, and the bytes that are left are appended
                // without a trailing comma.
                for (int counter1 = 0; counter1 < lstSize.Count; counter1++)
                {
                    int size = 0;
                    size = int.Parse(lstSize[counter1].ToString());
                    Buffer = reader.ReadBytes(size);
		            // The chunks are decoded as UTF-7 even though the bytes were made with UTF-8.
		            // For ASCII letters and digits the two give the same text.
		            strCategories = strCategories + (System.Text.Encoding.UTF7.GetString(Buffer))+",";
                }
                // Everything after the last sized chunk becomes the final entry.
                Buffer = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
                strCategories += System.Text.Encoding.UTF7.GetString(Buffer);
            }
            catch (Exception exp)
            {
                // The partial result is kept, so a failure mid-way returns the chunks read so far.
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
            }
            finally
            {
                // The stream and reader are closed on every path, including after an exception.
                m_bytCategories = null;
                Buffer = null;
                if (stream != null)
                {
                    stream.Close();
                    stream = null;
                }
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
    	    return strCategories;
 	    }

        /// <summary>
        /// Appends one line per call to a CSV file named after the column in a fixed folder,
        /// creating the file first if needed. The line holds the column's first value formatted as
        /// a file time, then a comma and this object's strSubject.
        /// </summary>
        void addColValues(string colName, ref Dictionary<string, ArrayList> p_dictColVal)
        {
            System.Collections.ArrayList colVal = null;
            StreamWriter sw = null;
            // Creating and closing the file first lets the AppendText call below open an existing
            // file.
            if (!File.Exists(@"D:\Column  Information\" + colName + ".csv"))
            {
                sw = File.CreateText(@"D:\Column  Information\" + colName + ".csv");
                sw.Close();
            }

            using (sw = File.AppendText(@"D:\Column  Information\" + colName + ".csv"))
            {
                if (p_dictColVal.TryGetValue(colName, out colVal))
                {
                    if (colVal[0] != null)
                    {
                        sw.WriteLine("");
                        string val = colVal[0].ToString();
                        // Nothing catches errors here, so a value that does not parse as a long,
                        // or a negative file time, throws out to the caller.
                        DateTime date = DateTime.FromFileTime(long.Parse(val));
                        sw.WriteLine(date.ToString() + "," + this.strSubject);
                    }
                }
                sw.Close();
            }
        }

        /// <summary>
        /// Same flow as SetMessageTableFields, but for a different set of column keys, with no
        /// page-size checks at all. It also stores categories unchanged and keeps the recipient
        /// lists it reads. Returns true once the loop and the RTF fallback finish, and false only
        /// if the setup throws.
        /// </summary>
        internal bool SetMessageTableFields_2010(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool result = false;
            try
            {
                // A new item per call, with the same IPM_RECALL class as the other parsers.
                m_oJournal = new JournalItem();
                m_oJournal.m_objIPMClassType = IPMClassType.IPM_RECALL;
                System.Collections.ArrayList colVal;
                foreach (string colName in p_dictColVal.Keys)
                {
                    try
                    {
                        if ((colVal = p_dictColVal[colName]) != null && colVal[0] != null)
                        {
                            switch (colName)
                            { 
                                case "L26":
                                    try
                                    {
                                        m_oJournal.Importance = int.Parse(colVal[0].ToString());
                                        m_oJournal.Importance++;
                                    }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
				                // Four duration columns feed the same property, so the one
				                // enumerated last wins. Unparsable values are dropped silently.
				                case "L8210":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L8130":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                        temp = null;
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L811a":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                        temp = null;
                                    }
                                    catch (Exception) { }
                                    break;
                                case "L826a":
                                    try
                                    {
                                        string temp = System.Convert.ToString(colVal[0]);
                                        m_oJournal.Duration = int.Parse(temp);
                                        temp = null;
                                    }
                                    catch (Exception) { }
                                    break;
                                case "S42":
                                    m_oJournal.SenderEmailAddress = colVal[0].ToString();
                                    break;
                                case "Se1d":
                                    m_oJournal.Subject = colVal[0].ToString();
                                    break;
                                case "S70":
                                    m_oJournal.Subject = colVal[0].ToString();
                                    break;
                                case "Q6748":
                                    this.strFolderId = colVal[0].ToString();
                                    break;
                                case "N67b0":
                                    this.strJournalId = colVal[0].ToString();
                                    break;
                                // The attachment handling matches SetMessageTableFields: ids come
                                // from EdbAttachment.GetAttachmentIds, each found attachment goes
                                // to both lists, and errors are swallowed.
                                case "N67b3":
                                    System.Collections.ArrayList attachIdColVal = null;
                                    string[] strAttachids = null;
                                    Attachment objAttachment = null;
                                    try
                                    {
                                        attachIdColVal = p_dictColVal["N67b3"];
                                        if (attachIdColVal[0] != null)
                                        {
                                            string strAttachids1 = attachIdColVal[0].ToString();
                                            strAttachids = null;
                                            if (EdbAttachment.GetAttachmentIds(strAttachids1, out strAttachids))
                                            {
                                                if (strAttachids != null)
                                                {
                                                    m_oJournal.Attachments = new ArrayList();
                                                    this.m_attachOffsetList = new ArrayList();
                                                    for (int counter = 0; counter < strAttachids.Length; counter++)
                                                    {
                                                        objAttachment = null;
                                                        EdbAttachment.GetAttachment(strAttachids[counter], false, p_strTableName, out objAttachment, m_appVariables);
                                                        if (objAttachment != null)
                                                        {
                                                            objAttachment.Attachment_ID = new AttachmentID("", "", "", "", strAttachids[counter]);
                                                            m_oJournal.Attachments.Add(objAttachment);
                                                            AttachmentOffset objAttachmentOffset = new AttachmentOffset(p_strTableName, strAttachids[counter], m_messageID, objAttachment.FileName);
                                                            m_attachOffsetList.Add(objAttachmentOffset);
                                                        }
                                                        else
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception) { }
                                    break; 
                                // Any of these four columns sets both EntryType and EntryID from
                                // the same text.
                                case "S8015":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S8115":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S812d":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "S801e":
                                    this.EntryType = colVal[0].ToString();
                                    this.m_oJournal.EntryID = colVal[0].ToString();
                                    break;
                                case "MS8007":
                                    this.m_oJournal.Companies = colVal[0].ToString();
                                    break;
                                case "MS8010":
                                        this.m_oJournal.Companies = colVal[0].ToString();
                                    break;
                                // Categories are copied raw here, without the GetCommaSeperated
                                // step used by the first parser.
                                case "MS8003":
                                        this.m_oJournal.Categories = colVal[0].ToString();
                                    break;
                                case "MS800e":
                                        this.m_oJournal.Categories = colVal[0].ToString();
                                    break;
                                case "Be1b":
                                    if (colVal[0].ToString() == "true")
                                        this.boolHasAttachment = true;
                                    else
                                        this.boolHasAttachment = false;
                                    break;
                                // Sets strBody, and this is the only case in this method that
                                // does, so only this column can stop the RTF fallback below.
                                case "N1013":
                                    string strHexa = null;
                                    byte[] brr = null;
                                    System.Text.ASCIIEncoding ascEncoding = null;
                                    try
                                    {
                                        if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            brr = (byte[])colVal[0];
                                        }
                                        else
                                        {
                                            strHexa = colVal[0].ToString();
                                            brr = EdbHelper.HexStringToByteArray(strHexa);
                                        }
                                        ascEncoding = new System.Text.ASCIIEncoding();
                                        this.strBody = ascEncoding.GetString(brr);
                                        this.m_oJournal.Body = this.strBody;
                                    }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                // Writes straight to m_oJournal.Body and leaves strBody alone, so
                                // a body from this column does not stop the RTF fallback, which
                                // can then also fill RTFBody.
                                case "S1000":
                                    if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    {
                                        byte[] arr = (byte[])colVal[0];
                                        if (arr != null)
                                            this.m_oJournal.Body = System.Text.Encoding.ASCII.GetString(arr);
                                    }
                                    else
                                    {
                                        this.m_oJournal.Body = colVal[0].ToString();
                                    }
                                    break;
                                // All of these start columns apply at any page size and overwrite
                                // each other in enumeration order. Parse failures and negative
                                // values are logged.
                                case "T80a9":
                                    try
                                    {
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                    }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                case "T820e":
                                     try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                    }
		                            catch (Exception exp)
                                      {
                                         ObjectHolder.m_objLogFile.Info(exp.Message);
                                         ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                case "T8094":
                                     try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                     }
                                    catch (Exception exp)
                                       {
                                           ObjectHolder.m_objLogFile.Info(exp.Message);
                                           ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                       }
                                    break;
                                case "T8095":
                                     try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                       }
                                    catch (Exception exp)
                                         {
                                              ObjectHolder.m_objLogFile.Info(exp.Message);
                                              ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                         }
                                    break;
                                case "T8089":
                                     try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.Start = System.DateTime.FromFileTime(tempDate);
                                        }
                                    catch (Exception exp)
                                      {
                                         ObjectHolder.m_objLogFile.Info(exp.Message);
                                         ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                case "T8226":
                                     try{
                                        Int64 tempDate = System.Convert.ToInt64(colVal[0].ToString());
                                        this.m_oJournal.End = System.DateTime.FromFileTime(tempDate);
                                        }
                                    catch (Exception exp)
                                     {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                case "S1a":
                                    this.strType = colVal[0].ToString();
                                    this.m_oJournal.MessageClass = colVal[0].ToString();
                                    break;
                                // The id is not filtered here. The To, CC and BCC strings filled
                                // in by EdbRecipient.GetRecepients are copied onto the item before
                                // the locals are cleared.
                                case "N67b4":
                                    try
                                    {
                                        string To = null;
                                        string CC = null;
                                        string BCC = null;
                                        string strReceipientId = colVal[0].ToString();
                                        EdbRecipient.GetRecepients(strReceipientId, ref To, ref CC, ref BCC);
                                        m_oJournal.To = To;
                                        m_oJournal.CC = CC;
                                        m_oJournal.BCC = BCC;
                                        strReceipientId = null;
                                        To = null;
                                        CC = null;
                                        BCC = null;
                                    }
                                    catch (Exception exp)
                                    {
                                        ObjectHolder.m_objLogFile.Info(exp.Message);
                                        ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            // Same defaulting rule as in the first parser: Phone Call is used
                            // until an entry-type column supplies a value.
                            if (this.EntryType == null)
                                this.EntryType = "Phone Call";
                        }
                    }
                    catch (Exception exp)
                    {
                        ObjectHolder.m_objLogFile.Error(exp.Message);
                        ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                    }
                }

                // Uses N1009 only when N1013 produced no body text.
                if ((this.strBody == null || this.strBody == ""))
                {
                    colVal = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        colVal = p_dictColVal["N1009"];
                        if (colVal[0] != null)
                        {
                            try
                            {
                                byte[] brr = null;
                                if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    brr = (byte[])colVal[0];
                                }
                                else
                                    brr = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                string strRTF = null;
                                // The decoded text goes straight to m_oJournal.RTFBody, and
                                // strRTFBody is not set by this method. Exceptions, including
                                // those from missing bytes, are dropped without logging.
                                if (EdbHelper.LzfuDecoderVersion2(brr, out strRTF))
                                {
                                    m_oJournal.RTFBody = strRTF;
                                }
                                brr = null;
                                strRTF = null;
                            }
                            catch (Exception) { }
                        }
                    }
                }
                result = true;
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Adds the summary-table columns in a fixed order. The names must match the ones
        /// SetDatatableValues writes. Calling it on a table that already has any of these columns
        /// makes Columns.Add throw, and the method then returns false.
        /// </summary>
        bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            bool result = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("FolderID");
                p_dtabFolderItems.Columns.Add("Posted on");
                p_dtabFolderItems.Columns.Add("Start Time");
                result = true;
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Adds one summary row for the parsed item, but only for the three message classes tested
        /// below. Any other class returns true without adding a row. A null strType throws, is
        /// logged, and returns false.
        /// </summary>
        bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            bool result = false;
            try
            {
                // NUL characters are stripped first. For example, IPM.Journal followed by \0
                // becomes IPM.Journal and passes the test. This also changes strType itself.
                this.strType = this.strType.Replace("\0", "");
                if(strType == "IPM.Post" || strType == "IPM.Activity" || strType == "IPM.Journal")
                {
                    // The row is built from the table's own schema, so the table must already
                    // carry the columns created by InitializeDatatable.
                    DataRow dtRow = p_dtabFolderItems.NewRow();
                    dtRow["Id"] = this.strJournalId;
                    dtRow["From"] = this.m_oJournal.SenderEmailAddress;
                    dtRow["Subject"] = this.m_oJournal.Subject;
                    dtRow["Type"] = this.strType;
                    dtRow["FolderID"] = this.strFolderId;
                    // Stored as the text True or False rather than as a bool, since the columns
                    // were added without a type.
                    dtRow["Has Attachment"] = this.boolHasAttachment.ToString();
                    dtRow["Start Time"] = this.StartTime.ToString();
                    p_dtabFolderItems.Rows.Add(dtRow);
                }
                result = true;
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Files the parsed item under its folder id in the shared map in m_appVariables, which
        /// keeps one table per folder. strFolderId is set from the Q6748 column by the first two
        /// parsers. SetMessageTableFields_2013 records the folder in the journal id instead and
        /// does not set strFolderId.
        /// </summary>
        internal bool AddItemToGlobalHash() 
        {
            bool result = false;
            DataTable p_dtabFolderItems = null;
            try
            {
                // Known folder: the row is appended to that folder's existing table.
                if (m_appVariables.hshFidDatatableMap.Contains(this.strFolderId))
                {
                    p_dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[this.strFolderId];
                    result = this.SetDatatableValues(ref p_dtabFolderItems);
                    if (result)
                        m_appVariables.hshFidDatatableMap[this.strFolderId] = p_dtabFolderItems;
                }
                else
                {
                    // Unknown folder: a new table is created with the columns and this row, and it
                    // is stored only if both steps succeed. A failed first row therefore does not
                    // leave an empty table in the map.
                    p_dtabFolderItems = new DataTable();
                    result = this.InitializeDatatable(ref p_dtabFolderItems);
                    if (result)
                        result = this.SetDatatableValues(ref p_dtabFolderItems);
                    if (result)
                        m_appVariables.hshFidDatatableMap[this.strFolderId] = p_dtabFolderItems;
                }
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace.ToString());
            }
            return result;
        }

        /// <summary>
        /// Copies the subject from a view-table row onto m_oJournal, so a parser must have created
        /// the item first. A missing Subject column or a null item throws, and the empty catch
        /// ignores it.
        /// </summary>
        internal bool SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            bool result = false;
            try
            {
                m_oJournal.Subject = p_dtRow["Subject"].ToString();
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// Fills m_oJournal from the named-column layout. This covers dates, read state,
        /// importance, the body, attachments, recipients and size, and packed property blobs are
        /// handed to SetProperties_2013 for the mailbox given. Returns true after the loop, even if
        /// single columns were logged and skipped. Returns false if setup fails.
        /// </summary>
        internal bool SetMessageTableFields_2013(ref Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName, string p_strMailBoxID)
        {
            bool result = false;
            JournalID jid = new JournalID();
            FolderID fid = new FolderID();
            // Defaults used when the stored code page or body type does not convert to an int.
            int codePage = 1252;
            int bodyFormat = 3;//1 = Plain Text; 2 = RTF; 3 = HTML
            byte[] propBytes = null;
            try
            {
                m_oJournal = new JournalItem();
                m_oJournal.m_objIPMClassType = IPMClassType.IPM_RECALL;
                System.Collections.ArrayList colVal;
                // Both CodePage and BodyType are read before the loop, so the body and the blob
                // decoding see them whatever order the keys come in. The indexer throws
                // KeyNotFoundException if either key is missing, which aborts the whole parse with
                // false.
                if ((colVal = p_dictColVal["CodePage"]) != null)
                {
                    try
                    {
                        codePage = System.Convert.ToInt32(colVal[0].ToString());
                    }
                    catch (Exception) { codePage = 1252; }
                    // Set only when the list itself is non-null. The NativeBody and string-record
                    // decoding below use this code page.
                    m_oJournal.InternetCodepage = codePage;
                }

                if ((colVal = p_dictColVal["BodyType"]) != null)
                {
                    try
                    {
                        bodyFormat = System.Convert.ToInt32(colVal[0].ToString());
                    }
                    catch (Exception) { bodyFormat = 3; }
                    m_oJournal.BodyFormat = bodyFormat;
                }

                foreach (string colName in p_dictColVal.Keys)
                {
                    try
                    {
                        if ((colVal = p_dictColVal[colName]) != null && colVal[0] != null)
                        {
                            switch (colName)
                            {
                                case "DateSent":
                                    {
                                        // DateTime.Parse follows the current culture. Text it
                                        // cannot read throws, the per-column catch logs it, and
                                        // the date stays unset.
                                        m_oJournal.SentOn = DateTime.Parse(colVal[0].ToString());
                                        break;
                                    }

                                case "DateReceived":
                                    {
                                        m_oJournal.ReceivedTime = DateTime.Parse(colVal[0].ToString());
                                        break;
                                    }

                                case "IsRead":
                                    {
                                        // Case-insensitive here, so True and true both mark the
                                        // item as read. Any other text marks it unread.
                                        if (colVal[0].ToString().ToLower().Equals("true"))
                                            m_oJournal.UnRead = false;
                                        else
                                            m_oJournal.UnRead = true;
                                        break;
                                    }


                                case "Importance":
                                    {
                                        try
                                        {
                                            // Shifted up by one, as in the other parsers. For
                                            // example, a stored 1 becomes 2.
                                            m_oJournal.Importance = int.Parse(colVal[0].ToString());
                                            m_oJournal.Importance++;
                                        }
                                        catch (Exception exp)
                                        {
                                            ObjectHolder.m_objLogFile.Info(exp.Message);
                                            ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                        }

                                        break;
                                    }
                                // The blob is decoded only when a mailbox id was supplied, because
                                // SetProperties_2013 looks up that mailbox's property-name
                                // mapping.
                                case "PropertyBlob":
                                    propBytes = null;
                                    if (colVal[0] != null)
                                    {
                                        // The test is on the value's ToString. A byte array does
                                        // not override ToString, so it yields System.Byte[] and
                                        // takes the cast path. Any other value goes through
                                        // EdbHelper.HexStringToByteArray.
                                        if (colVal[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            propBytes = (byte[])colVal[0];
                                        else
                                        {
                                            propBytes = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                        }
                                    }
                                    if (propBytes != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                        this.SetProperties_2013(propBytes, p_strMailBoxID);
                                    break;
                                // Decoded exactly like PropertyBlob. Fields it sets overwrite
                                // those from PropertyBlob, or are overwritten by it, depending on
                                // key order.
                                case "OffPagePropertyBlob":
                                    propBytes = null;
                                    if (colVal[0] != null)
                                    {
                                        if (colVal[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            propBytes = (byte[])colVal[0];
                                        else
                                        {
                                            propBytes = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                        }
                                    }
                                    if (propBytes != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                        this.SetProperties_2013(propBytes, p_strMailBoxID);
                                    break;
                                // Picks a decoder by inspecting the bytes, then stores the text in
                                // the body field chosen by BodyFormat. The body field is assigned
                                // even when decoding yields nothing, in which case it gets an
                                // empty string.
                                case "NativeBody":
                                    {
                                        string strBody = "";
                                        propBytes = null;
                                        if (colVal[0] != null)
                                        {
                                            if (colVal[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                propBytes = (byte[])colVal[0];
                                            else
                                            {
                                                propBytes = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                            }
                                        }
                                        if (propBytes != null)
                                        {
                                            // Data recognised by
                                            // EdbHelper.isLzfuDecoderVersion2Data is decoded by
                                            // EdbHelper.LzfuDecoderVersion2. Data starting with
                                            // 0x18 goes to EdbHelper.DecompressWin2k3, and
                                            // anything else is decoded with the item's code page.
                                            if (EdbHelper.isLzfuDecoderVersion2Data(propBytes))
                                                EdbHelper.LzfuDecoderVersion2(propBytes, out strBody);
                                            else
                                            {
                                                if (propBytes[0] == 0x18)
                                                {
                                                    byte[] decompBuffer = null;
                                                    EdbHelper.DecompressWin2k3(ref propBytes, out decompBuffer);
                                                    if (decompBuffer != null)
                                                        strBody = BitConverter.ToString(decompBuffer).Replace("-", "");
                                                }
                                                else
                                                {
                                                    // Encoding.GetEncoding throws for a code page it
                                                    // does not know. The per-column catch then logs it,
                                                    // and no body field is set.
                                                    Encoding encoding = Encoding.GetEncoding(m_oJournal.InternetCodepage);
                                                    if (encoding != null)
                                                        strBody = encoding.GetString(propBytes);
                                                }
                                            }
                                        }
                                        // 1 stores plain text in Body, 2 stores RTFBody, and any
                                        // other value, including the default 3, stores HTMLBody.
                                        if (m_oJournal.BodyFormat == 1)
                                            m_oJournal.Body = strBody;
                                        else if (m_oJournal.BodyFormat == 2)
                                            m_oJournal.RTFBody = strBody;
                                        else
                                            m_oJournal.HTMLBody = strBody;
                                        break;
                                    }

                                case "MessageId":
                                    {
                                        // The column's own value is not read. The journal id comes
                                        // from m_messageID, which the caller sets.
                                        jid.strJournalID =this.m_messageID ;
                                        break;
                                    }

                                case "FolderId":
                                    {
                                        // The same FolderID object is attached to the journal id,
                                        // which is stored on the item after the loop.
                                        fid.m_strFolderID = colVal[0].ToString();
                                        jid.m_objFolderID = fid;
                                        break;
                                    }
                                case "SubobjectsBlob":
                                    {
                                        System.Collections.ArrayList attachIdColVal = null;
                                        string[] strAttachids = null;
                                        Attachment objAttachment = null;
                                        try
                                        {
                                            attachIdColVal = p_dictColVal["SubobjectsBlob"];
                                            if (attachIdColVal[0] != null)
                                            {
                                                string strAttachids1 = attachIdColVal[0].ToString();
                                                strAttachids = null;
                                                // The return value is not checked; a null id array
                                                // alone skips the attachment build.
                                                EdbAttachment.GetAttachmentIds_2013(strAttachids1, out strAttachids);
                                                if (strAttachids != null)
                                                {
                                                    m_oJournal.Attachments = new ArrayList();
                                                    this.m_attachOffsetList = new ArrayList();
                                                    for (int counter = 0; counter < strAttachids.Length; counter++)
                                                    {
                                                        objAttachment = null;
                                                        // Attachments are looked up in a per-mailbox table.
                                                        // For example, mailbox id 101 gives Attachment_101,
                                                        // and that same name is kept in each offset record.
                                                        string strTableName = "Attachment_" + p_strMailBoxID;
                                                        EdbAttachment.GetAttachment_2013(strAttachids[counter], p_strMailBoxID, false, strTableName, out objAttachment, m_appVariables);
                                                        if (objAttachment != null)
                                                        {
                                                            objAttachment.Attachment_ID = new AttachmentID("", "", "", "", strAttachids[counter]);

                                                            m_oJournal.Attachments.Add(objAttachment);
                                                            AttachmentOffset objAttachmentOffset = new AttachmentOffset(strTableName, strAttachids[counter], m_messageID, objAttachment.FileName);
                                                            m_attachOffsetList.Add(objAttachmentOffset);
                                                        }
                                                        else
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception exp)
                                        {
                                            ObjectHolder.m_objLogFile.Error(exp.Message);
                                            ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                                        }
                                        break;
                                    }
                                case "Size":
                                    {
                                        // Not wrapped in its own try, so a non-integer size is
                                        // logged by the per-column catch and the size stays unset.
                                        m_oJournal.Size = int.Parse(colVal[0].ToString());
                                        break;
                                    }

                                case "HasAttachments":
                                    {
                                        if (colVal[0].ToString() == "true")
                                            this.boolHasAttachment = true;
                                        else
                                            this.boolHasAttachment = false;
                                        break;
                                    }

                                case "MessageClass":
                                    {
                                        // strType is what SetDatatableValues tests on when
                                        // building the folder summary row.
                                        this.strType = colVal[0].ToString();
                                        this.m_oJournal.MessageClass = colVal[0].ToString();
                                        break;
                                    }

                                case "RecipientList":
                                    {
                                        try
                                        {
                                            string To = null;
                                            string CC = null;
                                            string BCC = null;
                                            string strRecipeintId = colVal[0].ToString();
                                            // The strings filled in by EdbRecipient.GetRecepients
                                            // are stored on the item with no filtering of the id.
                                            EdbRecipient.GetRecepients(strRecipeintId, ref To, ref CC, ref BCC);
                                            m_oJournal.To = To;
                                            m_oJournal.CC = CC;
                                            m_oJournal.BCC = BCC;
                                            strRecipeintId = null;
                                            To = null;
                                            CC = null;
                                            BCC = null;
                                        }
                                        catch (Exception exp)
                                        {
                                            ObjectHolder.m_objLogFile.Info(exp.Message);
                                            ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                        }
                                        break;
                                    }
                                case "Sensitivity":
                                    {
                                        try
                                        {
                                            // A non-integer value is logged at info level and
                                            // leaves Sensitivity unset.
                                            m_oJournal.Sensitivity = int.Parse(colVal[0].ToString());
                                        }
                                        catch (Exception exp)
                                        {
                                            ObjectHolder.m_objLogFile.Info(exp.Message);
                                            ObjectHolder.m_objLogFile.Info(exp.StackTrace);
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                            if (this.EntryType == null)
                                this.EntryType = "Phone Call";
                        }
                    }
                    catch (Exception exp)
                    {
                        ObjectHolder.m_objLogFile.Error(exp.Message);
                        ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                    }
                }

                // Assigned even if neither MessageId nor FolderId was present, in which case the
                // id holds only what the JournalID and FolderID constructors set.
                m_oJournal.Journal_ID =jid ;

                result = true;
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
            }
            return result;
        }

        /// <summary>
        /// Decodes a packed property blob into m_oJournal. It skips a header, reads a record count,
        /// and then walks 8-byte record headers, resolving each value by the record kind and
        /// applying it by property tag. Does nothing when the mailbox id is not in the mailbox map.
        /// It returns false on every path, so callers cannot use the result to detect success.
        /// </summary>
        internal bool SetProperties_2013(byte[] p_btData, string p_strMailboxId)
        {
            bool result = false;

            // BinaryReader reads little-endian, so the bytes 07 87 form the value 0x8707.
            MemoryStream ms = new MemoryStream(p_btData);
            BinaryReader br = new BinaryReader(ms);

            ushort numRecords = 0;
            uint dataLen = 0;
            ushort recordTag = 0;
            ushort tagType = 0;
            ulong _64BitVal;
            uint propTagVal = 0;
            DateTime dtVal = DateTime.Now;
            string strVal = "";
            ushort tempPosition = 0;
            double doubleVal = 0;
            
            try
            {
                // The mailbox supplies the mapping that turns stored tag numbers into the tags
                // handled in the switch below.
                EdbMailbox edbMailbox = m_appVariables.hshMailbox[p_strMailboxId] as EdbMailbox;
                if (edbMailbox != null)
                {
                    // The first 6 bytes are skipped, and the record count is the ushort right
                    // after them.
                    ms.Position = ms.Position + 6;

                    numRecords = br.ReadUInt16();
                    // The loop stops once the count is used up or fewer than 8 bytes remain, which
                    // is less than one full record header.
                    while (numRecords > 0 && br.BaseStream.Length - br.BaseStream.Position >= 8)
                    {
                        try
                        {
                            // Each header is a ushort record kind, a ushort property tag and a
                            // uint that holds either an inline value or an offset into the blob.
                            // For example, 08 08 07 87 1E 00 00 00 gives kind 0x0808, tag 0x8707
                            // and value 30, which the switch stores as Duration 30.
                            recordTag = br.ReadUInt16();
                            tagType = br.ReadUInt16();
                            dataLen = br.ReadUInt32();

                            // For these two kinds the value is inline, so dataLen itself is the
                            // number the boolean and duration cases read.
                            if (recordTag == 0x1818 || recordTag == 0x0808)
                            {
                                propTagVal = dataLen;
                            }
                            else if (recordTag == 0x3838)
                            {
                                // For a date, the reader jumps to the offset plus one, reads 8
                                // bytes, and returns to the saved position so that the next header
                                // is read in order.
                                tempPosition = (ushort)br.BaseStream.Position;
                                // Reset to the current time before each read, so an unreadable
                                // date gives the current time instead of an earlier record's date.
                                dtVal = DateTime.Now;
                                br.BaseStream.Position = dataLen + 1;
                                _64BitVal = br.ReadUInt64();
                                try
                                {
                                    // This check tests that 8 bytes were available at the
                                    // value's offset, so a date in the last 8 bytes is kept.
                                    if (!(br.BaseStream.Length - (dataLen + 1) < 8))
                                        dtVal = DateTime.FromFileTime((long)_64BitVal);
                                }
                                catch (Exception) { }
                                br.BaseStream.Position = tempPosition;
                            }
                            else if (recordTag == 0xC8C8)
                            {
                                // Both string kinds and the multi-valued kind leave their text in
                                // strVal. The helpers get the whole blob and the offset, and the
                                // single-valued ones also get the item's code page.
                                EdbHelper.ReadMultivaluedData_2013(p_btData, dataLen, out strVal);
                            }
                            else if (recordTag == 0x4848)
                            {
                                EdbHelper.ReadRecord(p_btData, dataLen, m_oJournal.InternetCodepage, out strVal);
                            }
                            else if (recordTag == 0x5050)
                            {
                                EdbHelper.ReadRecord(p_btData, dataLen, m_oJournal.InternetCodepage, out strVal);
                            }
                            else if (recordTag == 0x3030)
                            {
                                // Reads a double at the offset plus one and restores the position
                                // afterwards, the same way as the date kind. propTagVal is
                                // cleared, so boolean cases reached from this record read false.
                                tempPosition = (ushort)br.BaseStream.Position;
                                propTagVal = 0;
                                br.BaseStream.Position = dataLen + 1;
                                doubleVal = br.ReadDouble();
                                br.BaseStream.Position = tempPosition;
                            }
                            else
                            { }

                            // strVal, dtVal and propTagVal are not cleared between records, except
                            // where a kind resets them. A tag case that reads a value its own
                            // record kind did not set therefore gets what an earlier record left.
                            if (edbMailbox.m_extendedPropertyNameMapping != null && (edbMailbox.m_extendedPropertyNameMapping.ContainsKey(Convert.ToString(tagType))))
                            {
                                try
                                {
                                    // The mapping is keyed and valued by decimal text. For
                                    // example, if tag 32769 maps to 34566, which is 0x8706, the
                                    // record is handled as a start time.
                                    string str = edbMailbox.m_extendedPropertyNameMapping[tagType.ToString()] as string;
                                    if (!string.IsNullOrEmpty(str))
                                        tagType = System.Convert.ToUInt16(str);
                                }
                                catch (Exception) { }
                            }

                            switch (tagType)
                            {
                                case 0x8711:
                                    {
                                        // Only a value of exactly 1 counts as true, and any other
                                        // value stores false. The same rule holds for the next
                                        // three flags.
                                        if (propTagVal == 1)
                                            m_oJournal.DocPosted = true;
                                        else
                                            m_oJournal.DocPosted = false;
                                        break;
                                    }

                                case 0x870f:
                                    {
                                        if (propTagVal == 1)
                                            m_oJournal.DocSaved = true;
                                        else
                                            m_oJournal.DocSaved = false;
                                        break;
                                    }

                                case 0x8710:
                                    {
                                        if (propTagVal == 1)
                                            m_oJournal.DocRouted = true;
                                        else
                                            m_oJournal.DocRouted = false;
                                        break;
                                    }

                                case 0x870e:
                                    {
                                        if (propTagVal == 1)
                                            m_oJournal.DocPrinted = true;
                                        else
                                            m_oJournal.DocPrinted = false;
                                        break;
                                    }

                                // The string cases take strVal from the most recent string record.
                                case 0x0c1a:
                                    {
                                        m_oJournal.SenderName = strVal;
                                        break;
                                    }

                                // The date cases take dtVal from the most recent date record, or
                                // the current time if that read failed.
                                case 0x8706:
                                    {
                                        m_oJournal.Start = dtVal;
                                        break;
                                    }

                                case 0x8708:
                                    {
                                        m_oJournal.End = dtVal;
                                        break;
                                    }

                                case 0x8707:
                                    {
                                        // The uint is cast to int, so values above int.MaxValue
                                        // turn negative.
                                        m_oJournal.Duration = (int)propTagVal;
                                        break;
                                    }

                                case 0x0e1d:
                                    {
                                        m_oJournal.Subject = strVal;
                                        break;
                                    }

                                case 0x8002:
                                    {
                                        m_oJournal.Categories = strVal;
                                        break;
                                    }

                                case 0x8539:
                                    {
                                        m_oJournal.Companies = strVal;
                                        break;
                                    }

                                case 0x8516:
                                    {
                                        m_oJournal.CommonStart = dtVal;
                                        break;
                                    }

                                case 0x8517:
                                    {
                                        m_oJournal.CommonEnd = dtVal;
                                        break;
                                    }

                                case 0x8712:
                                    {
                                        m_oJournal.Type = strVal;
                                        break;
                                    }

                                default:
                                    break;
                            }
                            // The count drops only after a record is fully applied. A record that
                            // throws is logged below and does not use up the count.
                            --numRecords;
                        }
                        catch (Exception exp)
                        {
                            // The failure is logged and the loop goes on with the bytes that
                            // follow, reading them as the next record header.
                            ObjectHolder.m_objLogFile.Error("in loop");
                            ObjectHolder.m_objLogFile.Error(exp.Message);
                            ObjectHolder.m_objLogFile.Error(exp.StackTrace);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                ObjectHolder.m_objLogFile.Error(exp.Message);
                ObjectHolder.m_objLogFile.Error(exp.StackTrace);
            }
            return result;
        }
    }
}

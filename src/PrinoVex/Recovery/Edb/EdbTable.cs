using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds one table's catalog description (name, template, root pages, column maps) and decodes
    /// its leaf-page records into recovered mail objects. Instances are created and shared through
    /// m_appVariables.m_hshEDBTable, keyed by table id.
    /// </summary>
    [Serializable()]
    internal class EdbTable
    {
        //   Public  Member variable Definitions    //
        #region Public Member variables

        //Table Name
        internal string m_strTableName;

        //Template Table Name
        internal string m_strTemplateTabName;

        //Table Id
        internal int m_i32TableId;

        //Table column Count
        internal int m_intColCnt;

        //Table variable column Count
        internal int m_i32VarColCnt;

        //Table tagged column count
        internal int m_i32TagColCnt;

        //Root page number of tabel --> This should be in B-Plus tree
        internal int m_i32RootPgNo;

        //Overflow pages root
        internal int m_i32LongValueRoot;

        //Table columns
        internal ArrayList m_arlColumns;

        //Table variable columns
        internal ArrayList m_arlVarColumns;

        //Column Index orders for all columns
        internal ArrayList m_arlColIdx;

        //Column Index orders for variable length columns
        internal ArrayList m_arlVarColIdx;

        //for retrieving column based on column order index most of the columns in multi-store db
        internal Hashtable m_hshAllColumns;

        //for retrieving column based on column order index in multi-store db
        internal Hashtable m_hshVarColumns;

        //for retrieving column based on column order index in multi-store db
        internal Hashtable m_hshTaggedColumns;

        //all long value leaf pages for faster access
        internal Hashtable m_hshLongValLeafPages;

        //Collection of Leaf Pages
        internal ArrayList m_arlPages;

        /// <summary>
        /// Set by FindRecord only for the duration of a lookup and reset to null in its finally
        /// block. When it is set, CreatePublicObject copies sender and subject into new mail items.
        /// </summary>
        internal MsgParam m_objParam;

        #endregion Public Member variables

        //   Private  Member variable Definitions    //
        #region Private Member variables

        //Item/Body count for current message table
        private int m_intItemCount;

        //holds the current column flag id
        private int m_iColumnFlagId;

        /// <summary>
        /// When this is non-empty, GetTableRecord skips decoding variable and tagged columns, so
        /// only fixed columns and defaults reach CreatePublicObject.
        /// </summary>
        public string m_strMailboxIdFor2013;
        public string strMailboxIdFor2013
        {
            get
            {
                return this.m_strMailboxIdFor2013;
            }
            set
            {
                this.m_strMailboxIdFor2013 = value;
            }
        }

        public EdbEngine.ApplicationVariables m_appVariables;
        #endregion Private Member variables

        //   Public Functions   //
        #region Public Methods

        internal EdbTable(EdbEngine.ApplicationVariables p_appVariables)
        {
            // Tables start with the long-value page cache allocated, but with null column lists.
            // Only catalog parsing (GetMSysObjectRecord) allocates the column lists and maps, so a
            // table built any other way cannot be decoded by GetTableRecord.
            m_intItemCount = 0;
            m_appVariables = p_appVariables;
            #region Common Table Propeties
            //Initialize common table members to defaults
            //Will be over ridden in necessary cases
            m_strTableName = null;
            m_strTemplateTabName = null;
            m_i32TableId = 0;
            m_intColCnt = 0;
            m_i32VarColCnt = 0;
            m_i32TagColCnt = 0;
            m_arlColumns = null;
            m_arlVarColumns = null;
            m_hshLongValLeafPages = new Hashtable();
            m_arlPages = null;
            #endregion Common Table Properties

            //for log4net
            log4net.Config.XmlConfigurator.Configure();
        }

        //Assign leaf pages
        internal bool Init(ArrayList p_objLeafPgLst)
        {
            bool blRetVal = false;
            try
            {
                // The list is stored by reference. ReadTable clears and drops its own list in its
                // finally block, so m_arlPages ends up as an empty list after ReadTable, not as
                // null.
                m_arlPages = p_objLeafPgLst;
                blRetVal = true;
            }
            catch (Exception)
            {
            }
            return blRetVal;
        }

        /// <summary>
        /// To create Import Object
        /// </summary>
        /// <param name="p_objTable"></param>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_strType"></param>
        /// <returns></returns>
        private bool CreatePublicObject(
            ref EdbTable p_objTable,
            ref Dictionary<string, ArrayList> p_dictColVal,
            ref string p_strType, EdbEngine.EdbMessageOffset p_edbMessageOffset)
        {
            bool blIsObjCreated = false;
            EdbMailbox m_oEDBMailbox = null;
            EdbFolder m_oEdbMailboxFolder = null;
            SelriVel.ESEDBViewer.FolderMapper folderMapper = null;
            EdbMessage m_oEDBMessage = null;
            EdbAttachment m_oEdbAttachment = null;
            EdbContact m_oEdbContact = null;
            EdbCalendar m_oEdbCalendar = null;
            EdbJounal m_oEdbJournal = null;
            EdbNote m_oEdbNotes = null;
            EdbTask m_oEdbTask = null;
            TORTEZA.SysMessagingItems.Attachment m_oAttachment = null;
            SelriVel.ESEDBViewer.HashCodeCalculator objHashCodeCalc = null;

            EmailItemWorker _WorkerPoolObject = null;

            string strMessageID = "";
            string strIndirectMessageID = "";
            string strMailboxIdFor2013 = "";
            try
            {
                if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate 
                {
                    return false;
                }

                //Mailbox ID for Exchange 2013 
                if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                    strMailboxIdFor2013 = m_strTableName.Substring(m_strTableName.IndexOf('_') + 1);

                // if table name is body-xxxxxxxx then we need to ensure that link table folder id based on that is obtained.
                string key = p_objTable.m_strTableName;

                // The routing key starts as the table name. Only the prefixes below change it, so
                // any other table name, such as "Mailbox" or "00000015", is matched literally by
                // the switch further down.
                if (p_objTable.m_strTableName.StartsWith("Folder"))
                {
                    key = "Folders";
                }
                else if (p_objTable.m_strTableName.StartsWith("Body-"))
                {
                    // L3705 decides how a Body- row is routed. Value 1 on a 32 KB page database is
                    // a plain attachment, value 5 is an embedded message attachment, and anything
                    // else, or a missing column, is treated as a message.
                    if (p_dictColVal.ContainsKey("L3705"))
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 present");
                        ArrayList alAttachFlag = p_dictColVal["L3705"];
                        EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 Value " + alAttachFlag[0]);
                        if (alAttachFlag[0] != null && alAttachFlag[0].ToString() == "1" && m_appVariables.m_intPageSize == 32 * 1024) key = "2k10_Attach";
                        else if (alAttachFlag[0] != null && alAttachFlag[0].ToString() == "5") key = "2k10_Attach_Embedded";
                        else key = "Msg";
                        EdbEngine.ObjectHolder.m_objLogFile.Info("key " + key);
                    }
                    else
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 not present");
                        key = "Msg";
                    }
                }

                else if (p_objTable.m_strTableName.StartsWith("Message_"))
                {
                    // A Message_ table is routed by its own name only when its mailbox is flagged
                    // for view-table population. Otherwise it is handled as "Msg". When there is
                    // no 2013 mailbox id, the key stays the raw table name and falls through to
                    // the default branch.
                    if (!string.IsNullOrEmpty(strMailboxIdFor2013))
                    {
                        EdbMailbox objMailbox = m_appVariables.hshMailbox[strMailboxIdFor2013] as EdbMailbox;
                        if (objMailbox != null && objMailbox.m_isViewTablePopulation)
                        {
                            key = p_objTable.m_strTableName;
                        }
                        else key = "Msg";
                    }
                }
                else if (p_objTable.m_strTableName.StartsWith("Attachment_"))
                {
                    // Attachment_ rows are handled as classic attachments ("1-23") unless
                    // IsEmbeddedMessage reads "TRUE", in which case they are parsed as a message.
                    key = "1-23";
                    if (p_dictColVal.ContainsKey("IsEmbeddedMessage"))
                    {
                        ArrayList alstIsEmbededUnknown = p_dictColVal["IsEmbeddedMessage"];
                        if (alstIsEmbededUnknown != null && alstIsEmbededUnknown[0] != null && alstIsEmbededUnknown[0].ToString().ToUpper() == "TRUE")
                        {
                            // This is embaded message treat it as msg
                            key = "Msg";
                        }
                    }

                }
                else if (p_objTable.m_strTableName.StartsWith("ExtendedPropertyNameMapping_"))
                {
                    key = "ExtendedPropertyNameMapping";
                }
                else if (p_objTable.m_strTableName.StartsWith("SimpleContact"))
                {
                    // SimpleContact, Calendar and RecurItem tables fix the message class here. For
                    // 2013 databases the "Msg" branch can still overwrite it from the MessageClass
                    // column.
                    key = "Msg";
                    p_strType = "IPM.Contact";
                }
                else if (p_objTable.m_strTableName.StartsWith("Calendar"))
                {
                    key = "Msg";
                    p_strType = "IPM.Appointment";
                }
                else if (p_objTable.m_strTableName.Equals("RecurItem", StringComparison.CurrentCultureIgnoreCase))
                {
                    key = "Msg";
                    p_strType = "IPM.Appointment";
                }

                EdbEngine.ObjectHolder.m_objLogFile.Info("L3705 not present");
                EdbEngine.ObjectHolder.m_objLogFile.Info("key " + key);

                #region switch statement
                switch (key)
                {
                    case "Mailbox":
                        //Creating mailbox object
                        m_oEDBMailbox = new EdbMailbox(m_appVariables);
                        m_oEDBMailbox.SetFields(ref p_dictColVal);
                        break;

                    case "Folders":
                        //Creating edbMailboxFolder object
                        m_oEdbMailboxFolder = new EdbFolder(false, m_appVariables);
                        m_oEdbMailboxFolder.SetFields(ref p_dictColVal, strMailboxIdFor2013);
                        break;
                    case "00000015":
                        //Creating folder mapper object
                        folderMapper = new SelriVel.ESEDBViewer.FolderMapper();
                        folderMapper.SetFields(ref p_dictColVal, strMailboxIdFor2013);
                        break;
                    case "Msg":
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Inner key : " + p_strType);
                        // In 2013 databases the message class comes from the row itself. Trailing
                        // NUL characters are trimmed so the exact-match cases below can match. A
                        // row without a MessageClass column is treated as "IPM.Note".
                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                        {
                            if (p_dictColVal.ContainsKey("MessageClass"))
                            {
                                ArrayList alstMessageClass = p_dictColVal["MessageClass"];
                                if (alstMessageClass != null && alstMessageClass[0] != null)
                                {
                                    p_strType = alstMessageClass[0].ToString();
                                    p_strType = p_strType.TrimEnd(new[] { (char)0 });
                                }
                            }
                            else p_strType = "IPM.Note";
                        }
                        switch (p_strType)
                        {
                            case "IPM.Note":
                                //Creating EdbMessage object
                                #region To create Import Object for email items objects
                                {
                                    EmailItemWorker _WorkerPool = new EmailItemWorker(m_appVariables);
                                    _WorkerPool.m_oMail = new TORTEZA.SysMessagingItems.Mail();
                                    _WorkerPool.m_edbMessageOffset = p_edbMessageOffset;

                                    // Sender and subject come from the lookup parameters that
                                    // FindRecord set. NUL characters in the subject become spaces.
                                    if (m_objParam != null)
                                    {
                                        _WorkerPool.m_oMail.SenderEmailAddress = m_objParam.strFrom;
                                        _WorkerPool.m_oMail.Subject = m_objParam.strSubject.Replace('\0', ' ');
                                    }

                                    strIndirectMessageID = string.Empty;
                                    // Mail items are keyed by the N67b0 column, or by MessageId or
                                    // Inid on 2013 databases (see getItemID). An empty id drops
                                    // the row without storing anything.
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        _WorkerPool.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion != (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            _WorkerPool.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName, out strMessageID, ref _WorkerPool.m_oMail);
                                        else
                                        {
                                            _WorkerPool.strMailBoxID = strMailboxIdFor2013;
                                            _WorkerPool.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, out strMessageID, ref _WorkerPool.m_oMail, strMailboxIdFor2013);
                                        }
                                        int intIsExists = 0;
                                        // m_hshMessageMap is shared across threads, so every write
                                        // goes through lock_hshMessageMap. Ids already expected in
                                        // the message map replace their entry there; unknown ids
                                        // go to m_hshAlternateMap instead.
                                        lock (m_appVariables.lock_hshMessageMap)
                                        {
                                            try
                                            {
                                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                                {
                                                    if (m_appVariables.m_hshMessageMap.ContainsKey(strIndirectMessageID))
                                                        m_appVariables.m_hshMessageMap[strIndirectMessageID] = _WorkerPool;
                                                    else
                                                        m_appVariables.m_hshAlternateMap[strIndirectMessageID] = _WorkerPool;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }

                                    }
                                #endregion
                                }
                                break;
                            case "IPM.Contact" when p_objTable.m_strTableName.StartsWith("SimpleContact"):
                                m_oEdbContact = new EdbContact(m_appVariables);
                                m_oEdbContact.m_edbMessageOffset = p_edbMessageOffset;

                                strIndirectMessageID = string.Empty;
                                // Windows Live contacts (SimpleContact tables) are keyed by RowId;
                                // Exchange contacts take the default branch and its N67b0 key.
                                strIndirectMessageID = getItemID(ref p_dictColVal, "RowId", strMailboxIdFor2013);

                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                {
                                    m_oEdbContact.m_messageID = strIndirectMessageID;
                                    if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                        m_oEdbContact.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                    else if (m_appVariables.m_intPageSize == 32 * 1024)
                                        m_oEdbContact.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    else
                                        m_oEdbContact.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);

                                    #region Hash Value Logic
                                    string strContactHashValue = null;
                                    // Contacts are deduplicated by content hash. A second contact
                                    // with the same hash is never added to m_hshContactMap, even
                                    // when its item id differs.
                                    objHashCodeCalc = new SelriVel.ESEDBViewer.HashCodeCalculator();
                                    strContactHashValue = objHashCodeCalc.getContactHashCode(m_oEdbContact.m_oContact);

                                    if (!SelriVel.ESEDBViewer.ID_Maintainer.m_objHashValueStorerForArrayList.Contains(strContactHashValue))
                                    {
                                        try
                                        {
                                            SelriVel.ESEDBViewer.ID_Maintainer.m_objHashValueStorerForArrayList.Add(strContactHashValue);
                                            EdbContact.m_hshContactMap[strIndirectMessageID] = m_oEdbContact;
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    #endregion
                                }
                                break;

                            case "IPM.Appointment" when p_objTable.m_strTableName.StartsWith("Calendar") || p_objTable.m_strTableName.Equals("RecurItem", StringComparison.CurrentCultureIgnoreCase):
                                m_oEdbCalendar = new EdbCalendar(m_appVariables);
                                m_oEdbCalendar.m_edbMessageOffset = p_edbMessageOffset;

                                strIndirectMessageID = string.Empty;
                                // A CalendarItem row links a recurrence item (its Id) to the
                                // EntryID of the calendar that was already loaded under its
                                // CalendarId. This link is only made when that calendar row was
                                // processed earlier.
                                if (m_oEdbCalendar.m_edbMessageOffset.m_TableName.Equals("CalendarItem", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "CalendarId", strMailboxIdFor2013);
                                    string strReccurItemID = getItemID(ref p_dictColVal, "Id", strMailboxIdFor2013);
                                    //CalendarItem Values stored into Recurring Items
                                    if (EdbCalendar.m_hshCalendarMap.ContainsKey(strIndirectMessageID))
                                    {
                                        EdbCalendar objCalendar = (EdbCalendar)EdbCalendar.m_hshCalendarMap[strIndirectMessageID];
                                        EdbCalendar.m_hshCalenderItem_RecuMapper[strReccurItemID] = objCalendar.m_oCalendar.EntryID;
                                    }
                                }

                                if (m_oEdbCalendar.m_edbMessageOffset.m_TableName.Equals("Calendar"))
                                {
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "Id", strMailboxIdFor2013);
                                }
                                if (m_oEdbCalendar.m_edbMessageOffset.m_TableName.Equals("RecurItem", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "Id", strMailboxIdFor2013);
                                }
                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                {
                                    m_oEdbCalendar.m_messageID = strIndirectMessageID;
                                    if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                        m_oEdbCalendar.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                    else if (m_appVariables.m_intPageSize == 4 * 1024)
                                    {
                                        m_oEdbCalendar.SetMessageTableFields_2003(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else if (m_appVariables.m_intPageSize == 8 * 1024)
                                    {
                                        m_oEdbCalendar.SetMessageTableFields_2007(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }
                                    else
                                    {
                                        m_oEdbCalendar.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    }

                                    #region Hash Value Logic
                                    // Only Calendar and CalendarItem rows are hashed and stored.
                                    // RecurItem rows are decoded here but kept in no map by this
                                    // branch.
                                    if (m_oEdbCalendar.m_edbMessageOffset.m_TableName.Equals("Calendar", StringComparison.CurrentCultureIgnoreCase) || m_oEdbCalendar.m_edbMessageOffset.m_TableName.Equals("CalendarItem", StringComparison.CurrentCultureIgnoreCase))
                                    {
                                        string strCalenderHashValue = null;
                                        objHashCodeCalc = new SelriVel.ESEDBViewer.HashCodeCalculator();
                                        strCalenderHashValue = objHashCodeCalc.getCalenderHashCode(m_oEdbCalendar.m_oCalendar);

                                        if (!SelriVel.ESEDBViewer.ID_Maintainer.m_objHashValueStorerForCalender.Contains(strCalenderHashValue))
                                        {
                                            try
                                            {
                                                SelriVel.ESEDBViewer.ID_Maintainer.m_objHashValueStorerForCalender.Add(strCalenderHashValue);
                                                // The first appointment with a given calendar id is
                                                // stored in m_hshCalendarMap. Later ones with the
                                                // same calendar id go to the alternate map under
                                                // their item id.
                                                if (!(EdbCalendar.m_hshCalendarMap.ContainsKey(m_oEdbCalendar.m_oCalendar.Appointment_ID.strCalendarID)))
                                                {
                                                    EdbCalendar.m_hshCalendarMap[m_oEdbCalendar.m_oCalendar.Appointment_ID.strCalendarID] = m_oEdbCalendar;
                                                }
                                                else
                                                    m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbCalendar;
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                    #endregion

                                }
                                break;

                            case "IPM.Journal":
                                m_oEdbJournal = new EdbJounal(m_appVariables);
                                m_oEdbJournal.m_edbMessageOffset = p_edbMessageOffset;

                                strIndirectMessageID = string.Empty;
                                strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                {
                                    m_oEdbJournal.m_messageID = strIndirectMessageID;
                                    if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                        m_oEdbJournal.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                    else if (m_appVariables.m_intPageSize == 4 * 1024 || m_appVariables.m_intPageSize == 8 * 1024)
                                        m_oEdbJournal.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    else
                                        m_oEdbJournal.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);

                                    if (EdbJounal.m_hshJournalMap.ContainsKey(strIndirectMessageID))
                                        EdbJounal.m_hshJournalMap[strIndirectMessageID] = m_oEdbJournal;
                                    else m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbJournal;
                                }
                                break;

                            case "IPM.Task":
                                m_oEdbTask = new EdbTask(m_appVariables);
                                m_oEdbTask.m_edbMessageOffset = p_edbMessageOffset;

                                strIndirectMessageID = string.Empty;
                                strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                {
                                    m_oEdbTask.m_messageID = strIndirectMessageID;
                                    if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                        m_oEdbTask.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                    else if (m_appVariables.m_intPageSize == 32 * 1024)
                                        m_oEdbTask.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    else
                                        m_oEdbTask.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    if (EdbTask.m_hshTaskMap.ContainsKey(strIndirectMessageID))
                                        EdbTask.m_hshTaskMap[strIndirectMessageID] = m_oEdbTask;
                                    else
                                        m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbTask;
                                }
                                break;

                            case "IPM.StickyNote":
                                m_oEdbNotes = new EdbNote(m_appVariables);
                                m_oEdbNotes.m_edbMessageOffset = p_edbMessageOffset;

                                strIndirectMessageID = string.Empty;
                                strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                {
                                    m_oEdbNotes.m_messageID = strIndirectMessageID;
                                    if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                        m_oEdbNotes.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                    else if (m_appVariables.m_intPageSize == 4 * 1024 || m_appVariables.m_intPageSize == 8 * 1024)
                                        m_oEdbNotes.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                    else
                                        m_oEdbNotes.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);

                                    if (EdbNote.f_hshNoteMap.ContainsKey(strIndirectMessageID))
                                        EdbNote.f_hshNoteMap[strIndirectMessageID] = m_oEdbNotes;
                                    else
                                        m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbNotes;
                                }
                                break;

                            //Derived message classes are matched by their base type, as are Exchange contacts and appointments
                            default:
                                if (p_strType.Contains(".Note"))
                                {
                                    EmailItemWorker _WorkerPool = new EmailItemWorker(m_appVariables);
                                    _WorkerPool.m_oMail = new TORTEZA.SysMessagingItems.Mail();
                                    _WorkerPool.m_edbMessageOffset = p_edbMessageOffset;
                                    if (m_objParam != null)
                                    {
                                        _WorkerPool.m_oMail.SenderEmailAddress = m_objParam.strFrom;
                                        _WorkerPool.m_oMail.Subject = m_objParam.strSubject.Replace('\0', ' ');
                                    }

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        _WorkerPool.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion != (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            _WorkerPool.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName, out strMessageID, ref _WorkerPool.m_oMail);
                                        else
                                        {
                                            _WorkerPool.strMailBoxID = strMailboxIdFor2013;
                                            _WorkerPool.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, out strMessageID, ref _WorkerPool.m_oMail, strMailboxIdFor2013);
                                        }
                                        int intIsExists = 0;
                                        lock (m_appVariables.lock_hshMessageMap)
                                        {
                                            try
                                            {
                                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                                {
                                                    if (m_appVariables.m_hshMessageMap.ContainsKey(strIndirectMessageID))
                                                        m_appVariables.m_hshMessageMap[strIndirectMessageID] = _WorkerPool;
                                                    else
                                                        m_appVariables.m_hshAlternateMap[strIndirectMessageID] = _WorkerPool;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }

                                    }
                                }
                                else if (p_strType.Contains(".StickyNote"))
                                {
                                    m_oEdbNotes = new EdbNote(m_appVariables);
                                    m_oEdbNotes.m_edbMessageOffset = p_edbMessageOffset;

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        m_oEdbNotes.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            m_oEdbNotes.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                        else if (m_appVariables.m_intPageSize == 4 * 1024 || m_appVariables.m_intPageSize == 8 * 1024)
                                            m_oEdbNotes.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        else
                                            m_oEdbNotes.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);

                                        if (EdbNote.f_hshNoteMap.ContainsKey(strIndirectMessageID))
                                            EdbNote.f_hshNoteMap[strIndirectMessageID] = m_oEdbNotes;
                                        else
                                            m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbNotes;
                                    }
                                }
                                else if (p_strType.Contains(".Task"))
                                {
                                    m_oEdbTask = new EdbTask(m_appVariables);
                                    m_oEdbTask.m_edbMessageOffset = p_edbMessageOffset;

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        m_oEdbTask.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            m_oEdbTask.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                        else if (m_appVariables.m_intPageSize == 32 * 1024)
                                            m_oEdbTask.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        else
                                            m_oEdbTask.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        if (EdbTask.m_hshTaskMap.ContainsKey(strIndirectMessageID))
                                            EdbTask.m_hshTaskMap[strIndirectMessageID] = m_oEdbTask;
                                        else
                                            m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbTask;
                                    }
                                }
                                else if (p_strType.Contains(".Journal") || p_strType.Contains(".Activity"))
                                {
                                    m_oEdbJournal = new EdbJounal(m_appVariables);
                                    m_oEdbJournal.m_edbMessageOffset = p_edbMessageOffset;

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        m_oEdbJournal.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            m_oEdbJournal.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                        else if (m_appVariables.m_intPageSize == 4 * 1024 || m_appVariables.m_intPageSize == 8 * 1024)
                                            m_oEdbJournal.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        else
                                            m_oEdbJournal.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);

                                        if (EdbJounal.m_hshJournalMap.ContainsKey(strIndirectMessageID))
                                            EdbJounal.m_hshJournalMap[strIndirectMessageID] = m_oEdbJournal;
                                        else
                                            m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbJournal;
                                    }
                                }
                                else if (p_strType.Contains(".Appointment"))
                                {
                                    m_oEdbCalendar = new EdbCalendar(m_appVariables);
                                    m_oEdbCalendar.m_edbMessageOffset = p_edbMessageOffset;

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        m_oEdbCalendar.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            m_oEdbCalendar.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                        else if (m_appVariables.m_intPageSize == 4 * 1024)
                                        {
                                            m_oEdbCalendar.SetMessageTableFields_2003(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else if (m_appVariables.m_intPageSize == 8 * 1024)
                                        {
                                            m_oEdbCalendar.SetMessageTableFields_2007(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }
                                        else
                                        {
                                            m_oEdbCalendar.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        }

                                        if (EdbCalendar.m_hshCalendarMap.ContainsKey(strIndirectMessageID))
                                            EdbCalendar.m_hshCalendarMap[strIndirectMessageID] = m_oEdbCalendar;
                                        else
                                            m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbCalendar;
                                    }
                                }
                                else if (p_strType.Contains(".Contact"))
                                {
                                    m_oEdbContact = new EdbContact(m_appVariables);
                                    m_oEdbContact.m_edbMessageOffset = p_edbMessageOffset;

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        m_oEdbContact.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            m_oEdbContact.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, strMailboxIdFor2013);
                                        else if (m_appVariables.m_intPageSize == 32 * 1024)
                                            m_oEdbContact.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                        else
                                            m_oEdbContact.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName);

                                        if (EdbContact.m_hshContactMap.ContainsKey(strIndirectMessageID))
                                            EdbContact.m_hshContactMap[strIndirectMessageID] = m_oEdbContact;
                                        else
                                            m_appVariables.m_hshAlternateMap[strIndirectMessageID] = m_oEdbContact;
                                    }
                                }
                                else
                                {
                                    EmailItemWorker _WorkerPool = new EmailItemWorker(m_appVariables);
                                    _WorkerPool.m_oMail = new TORTEZA.SysMessagingItems.Mail();
                                    _WorkerPool.m_edbMessageOffset = p_edbMessageOffset;
                                    if (m_objParam != null)
                                    {
                                        _WorkerPool.m_oMail.SenderEmailAddress = m_objParam.strFrom;
                                        _WorkerPool.m_oMail.Subject = m_objParam.strSubject.Replace('\0', ' ');
                                    }

                                    strIndirectMessageID = string.Empty;
                                    strIndirectMessageID = getItemID(ref p_dictColVal, "N67b0", strMailboxIdFor2013);
                                    if (!string.IsNullOrEmpty(strIndirectMessageID))
                                    {
                                        _WorkerPool.m_messageID = strIndirectMessageID;
                                        if (m_appVariables.m_formatVersion != (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                            _WorkerPool.SetMessageTableFields(ref p_dictColVal, ref p_objTable.m_strTableName, out strMessageID, ref _WorkerPool.m_oMail);
                                        else
                                        {
                                            _WorkerPool.strMailBoxID = strMailboxIdFor2013;
                                            _WorkerPool.SetMessageTableFields_2013(ref p_dictColVal, ref p_objTable.m_strTableName, out strMessageID, ref _WorkerPool.m_oMail, strMailboxIdFor2013);
                                        }

                                        lock (m_appVariables.lock_hshMessageMap)
                                        {
                                            try
                                            {
                                                if (!string.IsNullOrEmpty(strIndirectMessageID))
                                                {
                                                    if (m_appVariables.m_hshMessageMap.ContainsKey(strIndirectMessageID))
                                                        m_appVariables.m_hshMessageMap[strIndirectMessageID] = _WorkerPool;
                                                    else
                                                        m_appVariables.m_hshAlternateMap[strIndirectMessageID] = _WorkerPool;
                                                }
                                            }
                                            catch (Exception)
                                            {
                                            }
                                        }
                                    }
                                }
                                break;
                        }
                        break;

                    case "1-23":
                        m_oEdbAttachment = new EdbAttachment(m_appVariables);

                        m_oAttachment = new TORTEZA.SysMessagingItems.Attachment();

                        #region To create Import Object for attachment items

                        strMessageID = string.Empty;
                        // Classic attachments are keyed by Q3f88, or by MessageId or Inid on 2013
                        // databases. The last attachment seen for an id replaces earlier ones in
                        // m_hshAttachmentMap.
                        strMessageID = getItemID(ref p_dictColVal, "Q3f88", strMailboxIdFor2013);

                        if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                            m_oEdbAttachment.SetFields_2013(ref p_dictColVal, strMailboxIdFor2013, out m_oAttachment);
                        else
                            m_oEdbAttachment.SetFields(ref p_dictColVal, out m_oAttachment);

                        if (!string.IsNullOrEmpty(strMessageID))
                        {
                            lock (m_appVariables.lock_hshAttachmentMap)
                            {
                                if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                                    m_appVariables.m_hshAttachmentMap[strMessageID] = m_oAttachment;
                                else
                                    m_appVariables.m_hshAttachmentMap[strMessageID] = m_oAttachment;
                            }
                        }
                        #endregion
                        break;

                    case "1-A":
                        m_oEdbAttachment = new EdbAttachment(m_appVariables);

                        m_oAttachment = new TORTEZA.SysMessagingItems.Attachment();
                        #region To create Import Object for attachment items

                        m_oEdbAttachment.SetFields(ref p_dictColVal, out m_oAttachment);

                        if (p_dictColVal.ContainsKey("Q3f88"))
                        {
                            ArrayList alMsgId = p_dictColVal["Q3f88"];
                            if (alMsgId != null && alMsgId[0] != null)
                            {
                                strMessageID = alMsgId[0].ToString();
                                if (!string.IsNullOrEmpty(strMessageID))
                                {
                                    lock (m_appVariables.lock_hshAttachmentMap)
                                    {
                                        m_appVariables.m_hshAttachmentMap[strMessageID] = m_oAttachment;
                                    }
                                }
                            }
                        }

                        #endregion
                        break;

                    case "2k10_Attach":
                        m_oEdbAttachment = new EdbAttachment(m_appVariables);

                        m_oAttachment = new TORTEZA.SysMessagingItems.Attachment();
                        #region To create Import Object for attachment items

                        m_oEdbAttachment.SetFields_2010(ref p_dictColVal, p_objTable, out m_oAttachment);

                        // In the 32 KB layout the owning message id is read from Q674a. A row
                        // without that column is decoded but never stored.
                        if (p_dictColVal.ContainsKey("Q674a"))
                        {
                            ArrayList alMsgId = p_dictColVal["Q674a"];
                            if (alMsgId != null && alMsgId[0] != null)
                            {
                                strMessageID = alMsgId[0].ToString();
                                if (strMessageID != "")
                                {
                                    lock (m_appVariables.lock_hshAttachmentMap)
                                    {
                                        m_appVariables.m_hshAttachmentMap[strMessageID] = m_oAttachment;
                                    }

                                    EdbEngine.ObjectHolder.m_objLogFile.Error("Attachment added " + m_oAttachment.FileName);
                                }
                                else EdbEngine.ObjectHolder.m_objLogFile.Error("Q674a is empty");
                            }
                        }
                        #endregion
                        break;

                    case "2k10_Attach_Embedded":
                        m_oEdbAttachment = new EdbAttachment(m_appVariables);
                        m_oAttachment = new TORTEZA.SysMessagingItems.Attachment();
                        // Embedded attachments are flagged before SetFields_2010 runs. They are
                        // not added to the attachment map here.
                        m_oAttachment.IsEmbeded = true;
                        m_oEdbAttachment.IsEmbedded = true;
                        m_oEdbAttachment.SetFields_2010(ref p_dictColVal, p_objTable, out m_oAttachment);
                        break;

                    case "1-24":
                        m_oEdbAttachment = new EdbAttachment(m_appVariables);

                        m_oAttachment = new TORTEZA.SysMessagingItems.Attachment();
                        #region To create Import Object for attachment items

                        m_oEdbAttachment.SetFields(ref p_dictColVal, out m_oAttachment);

                        if (p_dictColVal.ContainsKey("Q3f88"))
                        {
                            ArrayList alMsgId = p_dictColVal["Q3f88"];
                            if (alMsgId != null && alMsgId[0] != null)
                            {
                                strMessageID = alMsgId[0].ToString();
                                if (strMessageID != "")
                                {
                                    lock (m_appVariables.lock_hshAttachmentMap)
                                    {
                                        m_appVariables.m_hshAttachmentMap[strMessageID] = m_oAttachment;
                                    }
                                }
                            }
                        }

                        #endregion
                        break;

                    case "ExtendedPropertyNameMapping":
                        m_oEDBMessage = new EdbMessage(m_appVariables);
                        m_oEDBMessage.AddPropertyMappingToGlobalHash_2013(ref p_dictColVal, strMailboxIdFor2013);
                        break;

                    default:
                        EdbFolder oEdbFolder = null;
                        string componentIdentifierForFolder = null;
                        string mailboxIdFor2013 = "";
                        //Since table name is not present we need to get mailbox name and do something
                        if (p_dictColVal.ContainsKey("Q6748"))
                        {
                            if (p_dictColVal["Q6748"] != null)
                            {
                                ArrayList alstFolderID = p_dictColVal["Q6748"];
                                if (m_appVariables.FolderIdToMailboxMap.Contains(alstFolderID[0]))
                                    componentIdentifierForFolder = (string)alstFolderID[0];
                            }
                        }
                        if (!string.IsNullOrEmpty(componentIdentifierForFolder))
                        {
                            if (m_appVariables.isPublicFolderScan)
                            {
                                // For public folder scans the folder comes from the first public
                                // folder store. Otherwise it comes from the mailbox that owns the
                                // folder id.
                                EDBPublicFolder edbPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                                oEdbFolder = (EdbFolder)edbPublicFolder.PublicFolders[componentIdentifierForFolder];
                            }
                            else
                            {
                                object objMdbGUID = m_appVariables.FolderIdToMailboxMap[componentIdentifierForFolder];
                                EdbMailbox m_oTest = (EdbMailbox)m_appVariables.hshMailbox[objMdbGUID];
                                oEdbFolder = (EdbFolder)m_oTest.MailBoxFolders[componentIdentifierForFolder];
                            }
                        }
                        if (oEdbFolder != null)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("FolderName =" + oEdbFolder.strFolderName + ", count =" + oEdbFolder.logCount);
                            oEdbFolder.logCount++;
                            if (oEdbFolder.strContainerClass != null)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("Container class : " + oEdbFolder.strContainerClass);
                                // The folder's container class picks the item type. A null
                                // container class falls back to a plain EdbMessage.
                                switch (oEdbFolder.strContainerClass)
                                {
                                    case "IPF.Appointment":
                                        m_oEdbCalendar = new EdbCalendar(m_appVariables);
                                        ArrayList alPR_CONTENT_COUNT = null;
                                        string strTableKey = "L81e8";
                                        if (m_appVariables.m_intPageSize == 4 * 1024)
                                        {
                                            m_oEdbCalendar.SetMessageTableFields_2003(ref p_dictColVal, ref mailboxIdFor2013);
                                        }
                                        else
                                        {
                                            if (m_appVariables.m_intPageSize == 8 * 1024)
                                            {
                                                m_oEdbCalendar.SetMessageTableFields_2007(ref p_dictColVal, ref p_objTable.m_strTableName);
                                            }
                                            else
                                            {
                                                m_oEdbCalendar.SetMessageTableFields_2010(ref p_dictColVal, ref p_objTable.m_strTableName);
                                            }
                                        }

                                        m_oEdbCalendar.AddItemToGlobalHash();
                                        break;

                                    case "IPF.Contact":
                                        m_oEdbContact = new EdbContact(m_appVariables);

                                        if (EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() == m_appVariables.m_formatVersion)
                                        {
                                            m_oEDBMessage = new EdbMessage(m_appVariables);
                                            m_oEDBMessage.strFolderId = componentIdentifierForFolder;
                                            m_oEDBMessage.AddItemToGlobalHash();
                                        }
                                        else
                                        {
                                            if (EdbEngine.FormatVersion.EXCHANGE2010.GetHashCode() == m_appVariables.m_formatVersion)
                                            {
                                                m_oEdbContact.SetMessageTableFields_2010(ref p_dictColVal, ref mailboxIdFor2013);
                                            }
                                            else
                                            {
                                                m_oEdbContact.SetMessageTableFields(ref p_dictColVal, ref mailboxIdFor2013);
                                            }
                                        }
                                        m_oEdbContact.AddItemToGlobalHash();
                                        break;

                                    case "IPF.StickyNote":
                                        m_oEdbNotes = new EdbNote(m_appVariables);
                                        m_oEdbNotes.SetMessageTableFields(ref p_dictColVal, ref mailboxIdFor2013);
                                        m_oEdbNotes.AddItemToGlobalHash();
                                        break;

                                    case "IPF.Note":
                                        m_oEDBMessage = new EdbMessage(m_appVariables);
                                        m_oEDBMessage.strFolderId = componentIdentifierForFolder;
                                        m_oEDBMessage.SetFields(ref p_dictColVal);
                                        m_oEDBMessage.AddItemToGlobalHash();
                                        break;

                                    case "IPF.Journal":
                                        m_oEdbJournal = new EdbJounal(m_appVariables);
                                        m_oEdbJournal.SetMessageTableFields(ref p_dictColVal, ref mailboxIdFor2013);
                                        m_oEdbJournal.AddItemToGlobalHash();
                                        break;

                                    case "IPF.Task":
                                        m_oEdbTask = new EdbTask(m_appVariables);
                                        m_oEdbTask.SetMessageTableFields(ref p_dictColVal, ref mailboxIdFor2013);
                                        m_oEdbTask.AddItemToGlobalHash();
                                        break;

                                    default:
                                        m_oEDBMessage = new EdbMessage(m_appVariables);
                                        m_oEDBMessage.strFolderId = componentIdentifierForFolder;
                                        m_oEDBMessage.SetFields(ref p_dictColVal);
                                        m_oEDBMessage.AddItemToGlobalHash();
                                        break;
                                }
                            }
                            else
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("Container class found null..");

                                m_oEDBMessage = new EdbMessage(m_appVariables);
                                m_oEDBMessage.SetFields(ref p_dictColVal);
                                m_oEDBMessage.AddItemToGlobalHash();
                            }
                        }
                        else if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                        {
                            m_oEDBMessage = new EdbMessage(m_appVariables);
                            m_oEDBMessage.SetFields_2013(ref p_dictColVal);
                            m_oEDBMessage.AddItemToGlobalHash_2013(strMailboxIdFor2013);
                        }
                        break;

                        #endregion switch statement
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blIsObjCreated;
        }

        /// <summary>
        /// To get item ID given page read data
        /// </summary>
        /// <param name="p_dictColVal">Column Value Dictionary</param>
        /// <param name="p_keyToSearch">Key to be searched in the disctionary</param>
        /// <param name="f_strMailboxId"></param>
        /// <returns>Item ID</returns>
        private string getItemID(
            ref Dictionary<string, ArrayList> p_dictColVal,
            string p_keyToSearch, string f_strMailboxId)
        {
            string strRetVal = string.Empty;
            try
            {
                if (p_dictColVal != null)
                {
                    if (m_appVariables.m_formatVersion != (int)EdbEngine.FormatVersion.EXCHANGE2013)
                    {
                        ArrayList alMsgId = p_dictColVal[p_keyToSearch];
                        if (alMsgId != null)
                            strRetVal = alMsgId[0].ToString();
                    }
                    else
                    {
                        ArrayList alMsgId = null;
                        if (p_dictColVal.ContainsKey("MessageId"))
                        {
                            alMsgId = p_dictColVal["MessageId"];
                            if (alMsgId != null)
                                strRetVal = alMsgId[0].ToString();
                        }
                        else if (p_dictColVal.ContainsKey("Inid"))
                        {
                            alMsgId = p_dictColVal["Inid"];
                            if (alMsgId != null)
                            {
                                // 2013 ids are built from Inid: the decimal value is converted to
                                // hex, turned into a record index, and the mailbox id is appended.
                                // For example, Inid "255" becomes "FF" before the call.
                                strRetVal = EdbHelper.GetEdb2013RecordIndex(Convert.ToInt32(alMsgId[0].ToString()).ToString("X"), true) + f_strMailboxId;
                            }
                        }
                    }
                    return strRetVal;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return strRetVal;
        }

        /// <summary>
        /// Scans the page tag given the tag
        /// </summary>
        /// <param name="f_btTag">Page Tag</param>
        /// <param name="f_i16RecOff">Record offset</param>
        /// <param name="f_i16ValFlg">Flag</param>
        /// <param name="f_i16Size">Size</param>
        /// <returns>status</returns>
        internal static bool ScanPageTag(
                                ref byte[] f_btTag,
                                out short f_i16RecOff,
                                out short f_i16ValFlg,
                                out short f_i16Size, int p_intPageSize)
        {
            bool blRetVal = false;
            f_i16RecOff = 0;
            f_i16ValFlg = 0;
            f_i16Size = 0;
            try
            {
                if (p_intPageSize == 32 * 1024 || p_intPageSize == 16 * 1024)
                {
                    // Large page example: bytes 10 00 A4 01 give offset (0x01&0x7F)<<8|0xA4 =
                    // 0x1A4 and size (0x00&0x7F)<<8|0x10 = 0x10.
                    f_i16RecOff = (short)(f_btTag[3] & 0x7f);
                    f_i16RecOff = (short)(f_i16RecOff << 8);

                    f_i16RecOff = (short)(f_i16RecOff | f_btTag[2]);
                    f_i16Size = (short)(f_btTag[1] & 0x7f);
                    f_i16Size = (short)(f_i16Size << 8);

                    f_i16Size = (short)(f_i16Size | f_btTag[0]);
                    blRetVal = true;
                    return blRetVal;
                }

                // Small page example: bytes 10 00 A4 41 give offset (0x41&0x1F)<<8|0xA4 = 0x1A4,
                // flags (0x41&0xE0)>>5 = 2 and size 0x0010.
                f_i16RecOff = (short)(f_btTag[3] & 0x1F);
                f_i16RecOff = (short)(f_i16RecOff << 8);

                f_i16RecOff = (short)(f_i16RecOff | f_btTag[2]);
                f_i16ValFlg = (short)(f_btTag[3] & 0xE0);
                f_i16ValFlg = (short)(f_i16ValFlg >> 5);
                f_i16Size = f_btTag[1];
                f_i16Size = (short)(f_i16Size << 8);

                f_i16Size = (short)(f_i16Size | f_btTag[0]);
                blRetVal = true;
            }
            catch (Exception)
            {
            }
            return blRetVal;
        }

        /// <summary>
        /// Read all leaf pages for a table
        /// </summary>
        /// <param name="p_objLeafPgLst">List of Leaf page numbers</param>
        /// <returns>status</returns>
        internal bool ReadLeafPagesForTable(ref ArrayList p_objLeafPgLst)
        {
            bool blRetVal = false;

            string lastID = null;
            m_intItemCount = 0;

            try
            {
                foreach (object objPgNo in p_objLeafPgLst)
                {
                    Stream binStrRead = null;
                    BinaryReader objBinRead = null;
                    byte[] btTag = null;
                    byte[] btPgData = null;
                    EdbPage objEdbPg = default(EdbPage);
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    #region reading leaf page
                    try
                    {
                        int intPgNo = (int)objPgNo;
                        objEdbPg = EdbHelper.GetEdbPageInstance(intPgNo, m_appVariables);

                        //Skip pages whose tag count is not plausible
                        if (objEdbPg.m_pgHead.TagMicFree > 1000)
                        {
                            continue;
                        }

                        // Tags are stored from the end of the page body backwards, 4 bytes each.
                        // Starting at 8 with cnt 1 skips tag 0, which holds the page's common key
                        // rather than a row.
                        int intRecOffset = 8;//Header size
                        int cnt = 1;
                        short i16RecOff = 0;
                        short i16ValFlg = 0;
                        short i16Size = 0;
                        btTag = new byte[4];
                        btPgData = objEdbPg.pageBody;
                        binStrRead = new MemoryStream(btPgData);
                        objBinRead = new BinaryReader(binStrRead);
                        while (cnt < objEdbPg.m_pgHead.TagMicFree)
                        {
                            try
                            {
                                if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                                {
                                    break;
                                }
                                objBinRead.BaseStream.Seek(m_appVariables.m_intPgBodySize - intRecOffset, SeekOrigin.Begin);

                                btTag = objBinRead.ReadBytes(4);

                                if (ScanPageTag(ref btTag,
                                    out i16RecOff,
                                    out i16ValFlg,
                                    out i16Size, m_appVariables.m_intPageSize))
                                {
                                    // A record offset at or beyond the page size cannot be inside
                                    // this page, so the tag is ignored.
                                    if (i16RecOff < m_appVariables.m_intPageSize)
                                    {
                                        if ("MSysObjects" == m_strTableName)
                                        {
                                            //Catalog record
                                            GetMSysObjectRecord(ref objEdbPg,
                                                i16RecOff, i16Size, i16ValFlg);
                                        }
                                        else
                                        {
                                            GetTableRecord(ref objEdbPg,
                                                ref i16RecOff, ref i16ValFlg, ref i16Size, ref lastID, intPgNo);
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace.ToString());
                                EdbEngine.ObjectHolder.m_objLogFile.Info("REC_COUNT " + objEdbPg.m_pgHead.TagMicFree);
                                EdbEngine.ObjectHolder.m_objLogFile.Info("REC_NO " + intRecOffset);
                            }
                            // Advances to the next tag even when the record threw, so one bad
                            // record does not stop the page.
                            intRecOffset += 4; //Size of record tag
                            cnt++;
                        }
                    }
                    catch (Exception exc)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace.ToString());
                        continue;
                    }
                    finally
                    {
                        btTag = null;
                        btPgData = null;
                        if (binStrRead != null)
                        {
                            binStrRead.Close();
                            binStrRead = null;
                        }
                        if (objBinRead != null)
                        {
                            objBinRead.Close();
                            objBinRead = null;
                        }
                        // Drops the page body after use so large scans do not keep every page in
                        // memory.
                        objEdbPg.pageBody = null;
                    }
                    #endregion
                }
                blRetVal = true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// Get a message from a given offset
        /// </summary>
        /// <param name="p_edbMsgOffset">Message Offset</param>
        /// <returns>status</returns>
        internal bool getMessageFromOffset(EdbEngine.EdbMessageOffset p_edbMsgOffset)
        {
            bool blRetVal = false;
            try
            {
                EdbPage objEdbPg = EdbHelper.GetEdbPageInstance(p_edbMsgOffset.m_PageNo, m_appVariables);
                if (GetTableRecord(ref objEdbPg, ref p_edbMsgOffset.m_recOffset, ref p_edbMsgOffset.m_valFlag,
                            ref p_edbMsgOffset.m_recSize, ref p_edbMsgOffset.m_MessageType, p_edbMsgOffset.m_PageNo))
                    blRetVal = true;

                else blRetVal = false;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// To read a Table B-Tree
        /// </summary>
        /// <param name="p_blIsDeepRead">Whether to have a deep read</param>
        /// <returns>status</returns>
        internal bool ReadTable(bool p_blIsDeepRead)
        {
            bool blRetVal = false;
            B_PlusTree objBPlus = null;
            ArrayList objLeafPgLst = null;
            try
            {
                if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so it should retuen out of function
                {
                    return false;
                }

                objBPlus = new B_PlusTree(m_appVariables);

                m_intItemCount = 0;

                //These tables are not traversed
                if (m_strTableName != "Msg" && m_strTableName != "1-23" && m_strTableName != "1-24" && m_strTableName != "1-A" & !m_strTableName.StartsWith("Body-"))
                    objLeafPgLst = objBPlus.TraverseBTree(m_i32RootPgNo);

                this.Init(objLeafPgLst);

                if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so it should retuen out of function
                {
                    return false;
                }

                // Without a deep read only the page list is assigned. FindRecord relies on this to
                // read the table lazily.
                if (p_blIsDeepRead)
                    this.ReadLeafPagesForTable(ref objLeafPgLst);
                blRetVal = true;
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            finally
            {
                if (objLeafPgLst != null)
                {
                    objLeafPgLst.Clear();
                    objLeafPgLst = null;
                }
            }
            return blRetVal;
        }

        /// <summary>
        /// Gets the page flag
        /// </summary>
        /// <param name="p_ui16Tag">Tag Value</param>
        /// <returns>Flag</returns>
        internal static int GetPageTagFlag(ref UInt16 p_ui16Tag)
        {
            UInt16 iRetFld = 0;
            try
            {
                iRetFld = (UInt16)(p_ui16Tag & 0xE000);
                iRetFld = (UInt16)(((UInt16)iRetFld) >> 13);
            }
            catch (Exception)
            {
            }
            return iRetFld;
        }

        #endregion Public Methods

        //   Private Functions   //
        #region Private Methods

        /// <summary>
        /// To read a catalog table record
        /// </summary>
        /// <param name="p_strtPage">Page</param>
        /// <param name="p_intRecOffset">Rec Offset</param>
        /// <param name="p_intSize">Size</param>
        /// <param name="p_i16TagFlg">Tag flag</param>
        /// <returns>status</returns>
        private bool GetMSysObjectRecord(
            ref EdbPage p_strtPage,
            int p_intRecOffset,
            int p_intSize,
            short p_i16TagFlg)
        {
            bool blRetVal = false;
            EdbTable objEdbTab = null;
            EdbColumn objEdbCol = null;
            byte[] m_btPageData = p_strtPage.pageBody;
            byte[] btColVal = null;
            int i32Ddo = 0;
            short i16KeySize = 0;
            short i16Cols = 0;
            Stream objInputStrm = new MemoryStream(m_btPageData);
            BinaryReader objBinRead = new BinaryReader(objInputStrm);
            string strBuf = null;

            short i16TabIndicator = 0;
            short i16KeyLen = 0;
            byte[] _btColVal = null;

            byte bFixedVarColumns = 0;
            byte bVarCols = 0;
            string[] szVarCols = null;
            ushort[] i16VarLen = null;
            int i32TableId = 0;
            short i16RecordType = 0;
            int TestPgNo = 0;
            int iFdoLVRoot = 0;
            int i32ColLen = 0;
            int i32ColFlag = 0;
            int i32ColLocale = 0;
            byte b_ColCp = 0;
            short i16TmpCol8 = 0;
            int i32VarColSegId = 0;
            try
            {
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                if (m_appVariables.m_intPageSize == 32 * 1024
                    || m_appVariables.m_intPageSize == 16 * 1024)
                {
                    // On 16 KB and 32 KB pages the flags are the top bits of the record's first
                    // word. The stream is moved back so that word is read again as the key length.
                    UInt16 i16TagFlag = objBinRead.ReadUInt16();
                    p_i16TagFlg = (Int16)EdbTable.GetPageTagFlag(ref i16TagFlag);
                    objBinRead.BaseStream.Position -= 2;
                }
                //Check defunct flag
                if ((p_i16TagFlg & 0x02) == 2)
                {
                    objBinRead.Close();
                    return blRetVal;
                }
                // Flag 0x04 means a 2-byte common-key length comes first. Its 13 low bits count
                // bytes shared with the page's common key.
                if ((p_i16TagFlg & 0x04) == 0x04)
                    i16KeyLen = (short)(objBinRead.ReadInt16() & 0x1FFF);
                // Local key length, using 13 bits. The key bytes follow immediately and are
                // skipped.
                i16TabIndicator = objBinRead.ReadInt16();
                i16TabIndicator &= 0x1FFF;
                btColVal = objBinRead.ReadBytes(i16TabIndicator);
                // The next two bytes are the last fixed column id present and the last variable
                // column id present, then the offset of the variable data.
                bFixedVarColumns = objBinRead.ReadByte();
                bVarCols = objBinRead.ReadByte();
                // Variable ids start at 0x80, so last id + 1 - 0x80 is the count. For example,
                // 0x82 gives 3 and 0x7F gives 0.
                i16Cols = (short)((((int)bVarCols) + 1) - 0x80);
                i32Ddo = objBinRead.ReadInt16();

                // The record header covers the key length word(s) plus the key bytes. For example,
                // a 10-byte key with flag 0x04 gives 4 + 10 = 14. The variable offset table starts
                // at header + i32Ddo.
                if ((p_i16TagFlg & 0x04) == 0x04)
                    i16KeySize = (short)(4 + i16TabIndicator);
                else
                    i16KeySize = (short)(2 + i16TabIndicator);
                int cnt;
                // Catalog fixed columns are read strictly in id order 1 to 10, and only as far as
                // this row stores them. Each case reads the exact width of that column, so
                // reordering the cases shifts every later read.
                for (cnt = 1; cnt <= bFixedVarColumns; cnt++)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    switch (cnt)
                    {
                        case 0x01:
                            i32TableId = objBinRead.ReadInt32();
                            strBuf = i32TableId.ToString() + ",";
                            break;

                        case 0x02:
                            i16RecordType = objBinRead.ReadInt16();
                            strBuf += i16RecordType.ToString() + ",";
                            // A table row reuses an existing entry, which may be a placeholder
                            // created by an earlier column row, so columns already gathered are
                            // kept.
                            if (i16RecordType == 0x01)
                            {
                                //Table
                                if (!m_appVariables.m_hshEDBTable.Contains(i32TableId))
                                {
                                    objEdbTab = new EdbTable(m_appVariables);
                                    objEdbTab.m_i32TableId = i32TableId;
                                    objEdbTab.m_arlVarColIdx = new ArrayList();
                                    objEdbTab.m_arlColIdx = new ArrayList();
                                    objEdbTab.m_arlColumns = new ArrayList();
                                    objEdbTab.m_arlVarColumns = new ArrayList();
                                    objEdbTab.m_hshAllColumns = new Hashtable();
                                    objEdbTab.m_hshVarColumns = new Hashtable();
                                    objEdbTab.m_hshTaggedColumns = new Hashtable();

                                    m_appVariables.m_hshEDBTable.Add(objEdbTab.m_i32TableId, objEdbTab);
                                }
                                else
                                {
                                    objEdbTab = (EdbTable)m_appVariables.m_hshEDBTable[i32TableId];
                                    objEdbTab.m_i32TableId = i32TableId;
                                }

                            }
                            else if (i16RecordType == 0x02)
                            {
                                //Column
                                objEdbCol = new EdbColumn();
                            }
                            break;

                        case 0x03:
                            iFdoLVRoot = objBinRead.ReadInt32();
                            strBuf += iFdoLVRoot.ToString() + ",";
                            // For a column row, fixed column 3 is its column id. Other code tests
                            // this value against the range of the id, not its type.
                            if (i16RecordType == 0x02)
                                objEdbCol.m_i32ColOrder = iFdoLVRoot;
                            break;

                        case 0x04:
                            TestPgNo = objBinRead.ReadInt32();
                            strBuf += TestPgNo.ToString() + ",";
                            // Fixed column 4 is the root page for a table row, the type id for a
                            // column row, and the long-value root for a type 4 row.
                            if (i16RecordType == 0x01)
                            {
                                //Table
                                objEdbTab.m_i32RootPgNo = TestPgNo;
                            }
                            else if (i16RecordType == 0x02)
                            {
                                //Column
                                objEdbCol.m_strColType = GetDatatype(TestPgNo);
                                objEdbCol.m_intTypeId = TestPgNo;
                            }
                            break;

                        case 0x05:
                            i32ColLen = objBinRead.ReadInt32();
                            strBuf += i32ColLen.ToString() + ",";
                            if (i16RecordType == 0x02)
                                objEdbCol.m_i32Length = i32ColLen;
                            break;

                        case 0x06:
                            i32ColFlag = objBinRead.ReadInt32();
                            strBuf += i32ColFlag.ToString() + ",";
                            if (i16RecordType == 0x02)
                                objEdbCol.m_i32Flag = i32ColFlag;
                            break;

                        case 0x07:
                            i32ColLocale = objBinRead.ReadInt32();
                            strBuf += i32ColLocale.ToString() + ",";
                            if (i16RecordType == 0x02)
                                objEdbCol.m_intLocale = i32ColLocale;
                            break;

                        case 0x08:
                            b_ColCp = objBinRead.ReadByte();
                            strBuf += b_ColCp.ToString() + ",";
                            break;

                        case 0x09:
                            i16TmpCol8 = objBinRead.ReadInt16();
                            strBuf += i16TmpCol8.ToString() + ",";
                            break;

                        case 0x0A:
                            i32VarColSegId = objBinRead.ReadInt32();
                            strBuf += i32VarColSegId.ToString() + ",";
                            break;
                    }
                }
                // Pads the debug buffer to ten fixed fields so rows with fewer fixed columns line
                // up.
                while (cnt <= 10)
                {
                    strBuf += ",";
                    cnt++;
                }

                szVarCols = new string[i16Cols];
                i16VarLen = new ushort[i16Cols];
                objBinRead.BaseStream.Seek(p_intRecOffset + i16KeySize + i32Ddo, SeekOrigin.Begin);
                UInt16 i16Tmp1 = 0;
                UInt16 i16Tmp2 = 0;
                int cnt_ = 0;
                while (cnt_ < i16Cols)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    // Each entry is the cumulative end offset of one variable column. The length
                    // is the difference from the previous end. For example, 0x0006, 0x8006, 0x000A
                    // give lengths 6, 0 and 4. A set high bit marks an empty column and leaves the
                    // running end unchanged.
                    i16Tmp1 = objBinRead.ReadUInt16();
                    if ((i16Tmp1 & 0x8000) != 0x8000)
                    {
                        if (cnt_ != 0)
                            i16VarLen[cnt_] = (ushort)(i16Tmp1 - i16Tmp2);
                        else
                            i16VarLen[cnt_] = i16Tmp1;
                        i16Tmp2 = i16Tmp1;
                    }
                    cnt_++;
                }
                System.Text.ASCIIEncoding textHex = new System.Text.ASCIIEncoding();
                System.Text.UnicodeEncoding unicodeHex = new System.Text.UnicodeEncoding();
                for (int cntj = 0; cntj < i16Cols; cntj++)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }

                    _btColVal = objBinRead.ReadBytes(i16VarLen[cntj]);

                    // For column rows the fourth variable value (the default value) is decoded as
                    // UTF-16. Every other catalog string is decoded as ASCII.
                    if (i16RecordType == 0x02
                        && cntj == 3)
                        szVarCols[cntj] = unicodeHex.GetString(_btColVal);
                    else
                        szVarCols[cntj] = textHex.GetString(_btColVal);
                }
                strBuf += szVarCols[0];
                if (i16RecordType == 0x01)
                {
                    objEdbTab.m_strTableName = szVarCols[0];

                    // A third variable value, when present, names the template table whose column
                    // layout this table uses.
                    if (i16Cols >= 3)
                        objEdbTab.m_strTemplateTabName = szVarCols[2];
                    m_appVariables.m_hshTabNameMap[objEdbTab.m_strTableName] = objEdbTab.m_i32TableId;
                }
                else if (i16RecordType == 0x02)
                {
                    objEdbCol.m_strColName = szVarCols[0];
                    if (i16Cols >= 4)
                        objEdbCol.m_strDefualt = szVarCols[3];
                    // Column ids 0x100 to 0xFFFF are tagged and 0x80 to 0xFF are variable. Lower
                    // ids are fixed. GetTableRecord relies on this split.
                    if (iFdoLVRoot >= 0x100 && iFdoLVRoot <= 0xFFFF)
                        objEdbCol.m_blIsTagged = true;
                    else if (iFdoLVRoot >= 0x80 && iFdoLVRoot <= 0xFF)
                        objEdbCol.m_blIsVariable = true;
                    while (true)
                    {
                        if (m_appVariables.m_hshEDBTable.Contains(i32TableId))
                        {
                            EdbTable objEdbMTab = (EdbTable)m_appVariables.m_hshEDBTable[i32TableId];
                            // m_arlColIdx is kept sorted so that position i in GetTableRecord
                            // follows column id order, which is the order in which fixed values
                            // are laid out in a record.
                            if (!objEdbMTab.m_arlColIdx.Contains(iFdoLVRoot))
                            {
                                objEdbMTab.m_arlColIdx.Add(iFdoLVRoot);
                                objEdbMTab.m_arlColIdx.Sort();
                            }
                            objEdbMTab.m_arlColumns.Add(objEdbCol);
                            objEdbMTab.m_hshAllColumns[iFdoLVRoot] = objEdbCol;
                            if (objEdbCol.m_blIsVariable)
                            {
                                try
                                {
                                    objEdbMTab.m_arlVarColumns.Add(objEdbCol);
                                    objEdbMTab.m_hshVarColumns[iFdoLVRoot] = objEdbCol;
                                    if (!objEdbMTab.m_arlVarColIdx.Contains(iFdoLVRoot))
                                    {
                                        objEdbMTab.m_arlVarColIdx.Add(iFdoLVRoot);
                                        objEdbMTab.m_arlVarColIdx.Sort();
                                    }
                                    objEdbMTab.m_i32VarColCnt++;
                                }
                                catch (Exception ex)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                }
                            }
                            else if (objEdbCol.m_blIsTagged)
                            {
                                try
                                {
                                    // Adding the same tagged id twice throws, and that ends this
                                    // row without counting the column. The column has already been
                                    // added to m_arlColumns and m_hshAllColumns at that point.
                                    objEdbMTab.m_hshTaggedColumns.Add(iFdoLVRoot, objEdbCol);
                                }
                                catch
                                {
                                    return blRetVal;
                                }
                                objEdbMTab.m_i32TagColCnt++;
                            }
                            objEdbMTab.m_intColCnt++;
                            break;
                        }
                        else
                        {
                            // The column's table has not been seen yet. A placeholder is created
                            // and the loop retries, so the column is attached on the second pass.
                            objEdbTab = new EdbTable(m_appVariables);
                            objEdbTab.m_i32TableId = i32TableId;
                            objEdbTab.m_arlColumns = new ArrayList();
                            objEdbTab.m_arlVarColumns = new ArrayList();
                            objEdbTab.m_arlColIdx = new ArrayList();
                            objEdbTab.m_arlVarColIdx = new ArrayList();
                            objEdbTab.m_hshTaggedColumns = new Hashtable();
                            objEdbTab.m_hshAllColumns = new Hashtable();
                            objEdbTab.m_hshVarColumns = new Hashtable();
                            m_appVariables.m_hshEDBTable.Add(objEdbTab.m_i32TableId, objEdbTab);
                        }
                    } //While column id and table id not same
                }
                else if (i16RecordType == 0x04)
                {
                    while (true)
                    {
                        if (m_appVariables.m_hshEDBTable.Contains(i32TableId))
                        {
                            EdbTable objEdbMTab = (EdbTable)m_appVariables.m_hshEDBTable[i32TableId];
                            // Type 4 rows record where the table's long values are stored.
                            objEdbMTab.m_i32LongValueRoot = TestPgNo;
                            break;
                        }
                        else
                        {
                            objEdbTab = new EdbTable(m_appVariables);
                            objEdbTab.m_i32TableId = i32TableId;
                            objEdbTab.m_arlColumns = new ArrayList();
                            objEdbTab.m_arlVarColumns = new ArrayList();
                            objEdbTab.m_arlColIdx = new ArrayList();
                            objEdbTab.m_arlVarColIdx = new ArrayList();
                            objEdbTab.m_hshTaggedColumns = new Hashtable();
                            objEdbTab.m_hshAllColumns = new Hashtable();
                            objEdbTab.m_hshVarColumns = new Hashtable();
                            m_appVariables.m_hshEDBTable.Add(objEdbTab.m_i32TableId, objEdbTab);
                        }
                    }//While column id and table id not same
                }
                blRetVal = true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                m_btPageData = null;
                btColVal = null;
                _btColVal = null;
            }
            return blRetVal;
        }

        /// <summary>
        /// To get Datatype given type id
        /// </summary>
        /// <param name="p_i32TypeId">Type Id</param>
        /// <returns>Type</returns>
        private string GetDatatype(Int32 p_i32TypeId)
        {
            switch (p_i32TypeId)
            {
                case 0x00:
                    return "JET_coltypNil";

                case 0x01:
                    return "JET_coltypBit";

                case 0x02:
                    return "JET_coltypUnsignedByte";

                case 0x03:
                    return "JET_coltypShort";

                case 0x04:
                    return "JET_coltypLong";

                case 0x05:
                    return "JET_coltypCurrency";

                case 0x06:
                    return "JET_coltypIEEESingle";

                case 0x07:
                    return "JET_coltypIEEEDouble";

                case 0x08:
                    return "JET_coltypDateTime";

                case 0x09:
                    return "JET_coltypBinary";

                case 0x0A:
                    return "JET_coltypText";

                case 0x0B:
                    return "JET_coltypLongBinary";

                case 0x0C:
                    return "JET_coltypLongText";

                case 0x0D:
                    return "JET_coltypSLV";

                case 0x0E:
                    return "JET_coltypUnsignedLong";

                case 0x0F:
                    return "JET_coltypLongLong";

                case 0x10:
                    return "JET_coltypGUID";

                case 0x11:
                    return "JET_coltypUnsignedShort";

                default:
                    return "";
            }
        }

        /// <summary>
        /// To read table record
        /// </summary>
        /// <param name="objEdbPg">Page</param>
        /// <param name="p_intRecOffset">Rec Offset</param>
        /// <param name="p_i16TagFlg">Tag Flag</param>
        /// <param name="p_i16Size">Size</param>
        /// <returns>status</returns>
        private bool GetTableRecord(
            ref EdbPage objEdbPg,
            ref short p_intRecOffset,
            ref short p_i16TagFlg,
            ref short p_i16Size, ref string p_strType, int p_pgNo)
        {
            bool blRetVal = false;

            bool folderSearch = false;

            EdbColumn objEdbCol = null;

            byte[] m_btPageData = objEdbPg.pageBody;

            string[] keyColVal = null;
            byte[] btColVal = null;

            int i32KeySize = 0;

            int i32VarColLen = 0;

            ushort i16Cols = 0;

            Stream objInputStrm = new MemoryStream(objEdbPg.pageBody);
            Stream objInputStrmForTagged = null;

            BinaryReader objBinRead = new BinaryReader(objInputStrm);
            BinaryReader objBinReadForTagged = null;
            string strBuffer = null;

            short i16TabIndicator = 0;
            short i16KeyLen = 0;

            byte bFixedVarColumns = 0;
            byte bVarCols = 0;
            ushort i16VarOffset = 0;

            string[] arlstVarColVal = null;
            Hashtable hstTagColVal = null;
            Hashtable hstOriginalValue = null;
            ArrayList spamTag = new ArrayList();
            ArrayList spamNTag = new ArrayList();
            ArrayList spamKEY = new ArrayList();
            long nxtPos = 0;
            EdbTable objTable = null;
            EdbTable objTabTemp = null;
            EdbTable objTabTL2 = null;
            Dictionary<string, ArrayList> dictColVal =
                new Dictionary<string, ArrayList>();

            byte[] btFixedArea = null;
            try
            {
                objTable = objTabTemp = this;
                if (!string.IsNullOrEmpty(strMailboxIdFor2013))
                {
                    folderSearch = true;
                }

                // A table with a template takes its column layout from the template table.
                // hstOriginalValue then collects tagged values that GetTaggedColumnValues sets
                // aside, and these are added by the template section further down.
                if (null != m_strTemplateTabName)
                {
                    //The columns are described by the template table
                    if (!m_appVariables.m_hshTabNameMap.Contains(m_strTemplateTabName))
                        return blRetVal;
                    hstOriginalValue = new Hashtable();
                    int i32UTableId = (int)m_appVariables.m_hshTabNameMap[m_strTemplateTabName];
                    objTable = objTabTL2 = (EdbTable)m_appVariables.m_hshEDBTable[i32UTableId];
                }

                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                // The record is copied out of the page using the size from its tag, so all later
                // offsets are relative to the record start.
                btFixedArea = objBinRead.ReadBytes(p_i16Size);
                objInputStrmForTagged = new MemoryStream(btFixedArea);
                objBinReadForTagged = new BinaryReader(objInputStrmForTagged);

                #region Calculate Key Size

                if (m_appVariables.m_intPageSize == 32 * 1024
                    || m_appVariables.m_intPageSize == 16 * 1024)
                {
                    UInt16 i16TagFlag = objBinReadForTagged.ReadUInt16();
                    p_i16TagFlg = (Int16)EdbTable.GetPageTagFlag(ref i16TagFlag);
                    objBinReadForTagged.BaseStream.Position -= 2;
                }
                //Check defunct flag
                if ((p_i16TagFlg & 0x02) == 2)
                {
                    objBinReadForTagged.Close();
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Defunct record");
                    return blRetVal;
                }
                if ((p_i16TagFlg & 0x04) == 0x04)
                    i16KeyLen = (short)(objBinReadForTagged.ReadInt16() & 0x1FFF);
                i16TabIndicator = objBinReadForTagged.ReadInt16();
                i16TabIndicator &= 0x1FFF;

                // The value is masked to 13 bits, so it cannot be negative here.
                if (i16TabIndicator < 0)
                {
                    throw new EdbException(0xE0000004,
                        "Invalid key-size value in record");
                }

                btColVal = objBinReadForTagged.ReadBytes(i16TabIndicator);
                bFixedVarColumns = objBinReadForTagged.ReadByte();
                bVarCols = objBinReadForTagged.ReadByte();
                i16Cols = (ushort)((((int)bVarCols) + 1) - 0x80);
                i16VarOffset = objBinReadForTagged.ReadUInt16();

                if ((p_i16TagFlg & 0x04) == 0x04)
                    i32KeySize = 4 + i16TabIndicator;
                else
                    i32KeySize = 2 + i16TabIndicator;
                // Remembers where the fixed data starts. The variable and tagged readers move the
                // stream, and fixed decoding seeks back here.
                nxtPos = objBinReadForTagged.BaseStream.Position;
                #endregion Calculate Key Size

                if (!folderSearch)
                {
                    #region Retrieve Variable Columns present in the record
                    if (i16Cols > 0)
                    {
                        arlstVarColVal = GetVariableColumnValues(ref objBinReadForTagged,
                            ref objTable, ref i32KeySize, ref i16VarOffset, ref i16Cols);
                    }
                    #endregion Retrieve Variable Columns present in the record

                    #region Retrieve Tagged Columns present in the record
                    // With no variable columns the tagged area starts at the variable offset.
                    // Otherwise it starts where the variable reader stopped.
                    if (i16Cols == 0)
                    {
                        i32VarColLen = i32KeySize + i16VarOffset;
                        objBinReadForTagged.BaseStream.Position = i32VarColLen;
                    }
                    else
                    {
                        i32VarColLen = (int)objBinReadForTagged.BaseStream.Position;
                    }

                    // Tagged data exists only if there are bytes left in the record past the
                    // variable area.
                    if (i32VarColLen < p_i16Size)
                    {
                        hstTagColVal = GetTaggedColumnValues(ref objBinReadForTagged, ref objTable, ref hstOriginalValue, ref p_i16Size);
                    }
                    #endregion Retrieve Tagged Columns present in the record
                }

                #region process

                // The value array is sized by the column count of the table that supplies the
                // layout. Index i lines up with the sorted m_arlColIdx.
                keyColVal = new string[objTable.m_intColCnt];
                objBinReadForTagged.BaseStream.Seek(nxtPos, SeekOrigin.Begin);

                int cntVarCol = 0;

                // prepare dict for Column Name /Column val and All Columns, Variable length and tagged columns separately
                for (int i = 0; i < objTable.m_hshAllColumns.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    objEdbCol = (EdbColumn)(objTable.m_hshAllColumns)[objTable.m_arlColIdx[i]];
                    if (objEdbCol.m_blIsTagged)
                    {
                        if (null == hstTagColVal) keyColVal[i] = "Null";
                        else if (hstTagColVal.Contains(objEdbCol.m_i32ColOrder))
                        {
                            keyColVal[i] = hstTagColVal[objEdbCol.m_i32ColOrder].ToString();
                        }
                        else keyColVal[i] = objEdbCol.m_strDefualt;
                    }

                    else
                    {
                        // Fixed ids greater than the last fixed id stored in this record are
                        // absent and take their default value. No bytes are read for them, so the
                        // read position stays correct.
                        if ((objEdbCol.m_i32ColOrder >= 1) &&
                            (objEdbCol.m_i32ColOrder < 128) &&
                            (objEdbCol.m_i32ColOrder > bFixedVarColumns))
                        {
                            keyColVal[i] = objEdbCol.m_strDefualt;
                        }
                        else
                            switch (objEdbCol.m_strColType)
                            {
                                case "JET_coltypBit":
                                    Byte btBit1;
                                    btBit1 = objBinReadForTagged.ReadByte();
                                    if (btBit1 == 0)
                                        keyColVal[i] = "false";
                                    else
                                        keyColVal[i] = "true";
                                    break;

                                case "JET_coltypUnsignedByte":
                                    Byte btUByte1;
                                    btUByte1 = objBinReadForTagged.ReadByte();
                                    keyColVal[i] = btUByte1 + "";
                                    break;

                                case "JET_coltypShort":
                                    Int16 tbShort1;
                                    tbShort1 = objBinReadForTagged.ReadInt16();
                                    keyColVal[i] = tbShort1 + "";
                                    break;

                                case "JET_coltypLong":
                                    Int32 tbInt1;
                                    tbInt1 = objBinReadForTagged.ReadInt32();
                                    keyColVal[i] = tbInt1 + "";
                                    break;

                                case "JET_coltypCurrency":
                                    Int64 tbLongLong1;
                                    tbLongLong1 = objBinReadForTagged.ReadInt64();
                                    keyColVal[i] = tbLongLong1 + "";
                                    break;

                                case "JET_coltypIEEESingle":
                                    float tbFloat1;
                                    // The 4 raw bytes are read as an integer and converted
                                    // numerically, not reinterpreted as IEEE bits. For example,
                                    // bits 0x3F800000 give 1065353216, not 1.
                                    tbFloat1 = (float)objBinReadForTagged.ReadInt32();
                                    keyColVal[i] = tbFloat1 + "";
                                    break;

                                case "JET_coltypIEEEDouble":
                                    Double tbDouble1;
                                    tbDouble1 = (double)objBinReadForTagged.ReadInt64();
                                    keyColVal[i] = tbDouble1 + "";
                                    break;

                                case "JET_coltypDateTime":
                                    Int64 i64ColBuf;
                                    i64ColBuf = objBinReadForTagged.ReadInt64();

                                    try
                                    {
                                        // The conversion only validates the value as an OLE date.
                                        // The raw 64-bit integer is stored. If validation throws,
                                        // the value is left null, but the 8 bytes have already
                                        // been consumed.
                                        double d = BitConverter.Int64BitsToDouble(i64ColBuf);
                                        DateTime dt = DateTime.FromOADate(d);
                                        keyColVal[i] = i64ColBuf.ToString();
                                    }
                                    catch (Exception)
                                    {
                                        Console.Write("");
                                    }
                                    break;

                                case "JET_coltypUnsignedLong":
                                    UInt32 tbUint;
                                    tbUint = objBinReadForTagged.ReadUInt32();
                                    keyColVal[i] = tbUint + "";
                                    break;

                                case "JET_coltypLongLong":
                                    Int64 tbLongLong;
                                    tbLongLong = objBinReadForTagged.ReadInt64();
                                    keyColVal[i] = tbLongLong + "";
                                    break;

                                case "JET_coltypGUID":
                                    byte[] btGuid = objBinReadForTagged.ReadBytes(objEdbCol.m_i32Length);
                                    Guid tbGuid = new Guid(btGuid);
                                    keyColVal[i] = tbGuid + "";
                                    break;

                                case "JET_coltypUnsignedShort":
                                    UInt16 tbUshort;
                                    tbUshort = objBinReadForTagged.ReadUInt16();
                                    keyColVal[i] = tbUshort + "";
                                    break;

                                case "JET_coltypBinary":
                                case "JET_coltypText":
                                case "JET_coltypLongBinary":
                                case "JET_coltypLongText":
                                case "JET_coltypSLV":

                                    // Fixed-id binary columns take exactly m_i32Length bytes.
                                    // Fixed text columns are skipped over. Variable ids take the
                                    // next decoded variable value in order, or "Null" once those
                                    // run out or were not decoded (a folder search).
                                    if (objEdbCol.m_i32ColOrder < 128)
                                    {
                                        // Some fixed byte cols have flexible size
                                        if (objEdbCol.m_strColType == "JET_coltypLongBinary" ||
                                            objEdbCol.m_strColType == "JET_coltypBinary" ||
                                            objEdbCol.m_strColType == "JET_coltypSLV")
                                        {
                                            keyColVal[i] = BitConverter.ToString(objBinReadForTagged.ReadBytes(objEdbCol.m_i32Length)).Replace("-", "");
                                        }
                                        else
                                            objBinReadForTagged.BaseStream.Position = objBinReadForTagged.BaseStream.Position + objEdbCol.m_i32Length;
                                    }
                                    else
                                        if (arlstVarColVal != null && cntVarCol < i16Cols)
                                    {
                                        keyColVal[i] = arlstVarColVal[cntVarCol];
                                        cntVarCol++;
                                    }
                                    else keyColVal[i] = "Null";
                                    break;

                                default:
                                    break;
                            }
                    }

                    // Only the first value per column name is kept, so a name that repeats in the
                    // layout is decoded but not stored.
                    if (!dictColVal.ContainsKey(objEdbCol.m_strColName))
                    {
                        ArrayList aList = new ArrayList();
                        // Long binary tagged values are held as byte arrays, whose ToString is
                        // "System.Byte[]". In that case the array itself is stored instead of the
                        // text.
                        if (!string.IsNullOrEmpty(keyColVal[i]) && keyColVal[i].ToString().ToUpper() == "SYSTEM.BYTE[]")
                            aList.Add(hstTagColVal[objEdbCol.m_i32ColOrder]);
                        else
                            aList.Add(keyColVal[i]);
                        dictColVal.Add(objEdbCol.m_strColName, aList);
                    }
                }
                #endregion process

                #region Flush out extra columns -- template table
                // For template-based tables, this table's own columns are added as extra values.
                // Values set aside in hstOriginalValue are used first, then column defaults. A
                // name that already exists gets a second list entry.
                if (objTabTemp.m_strTemplateTabName != null)
                {
                    string strRowValue = "";
                    strBuffer += ",";
                    for (int i = 0; i < objTabTemp.m_hshAllColumns.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                        {
                            break;
                        }
                        objEdbCol = (EdbColumn)(objTabTemp.m_hshAllColumns)[objTabTemp.m_arlColIdx[i]];
                        if (hstOriginalValue.ContainsKey(objEdbCol.m_i32ColOrder)) strRowValue = hstOriginalValue[objEdbCol.m_i32ColOrder].ToString();
                        else strRowValue = objEdbCol.m_strDefualt;
                        strBuffer += strRowValue;
                        if (dictColVal.ContainsKey(objEdbCol.m_strColName))
                        {
                            ArrayList aList = dictColVal[objEdbCol.m_strColName];
                            aList.Add(strRowValue);
                            dictColVal[objEdbCol.m_strColName] = aList;
                        }
                        else
                        {
                            ArrayList aList = new ArrayList();
                            aList.Add(strRowValue);
                            dictColVal.Add(objEdbCol.m_strColName, aList);
                        }
                        if (i != objTabTemp.m_arlColumns.Count - 1)
                            strBuffer += ",";
                    }
                }
                #endregion

                #region Create Object
                // The record's location is kept so the object can be decoded again later through
                // getMessageFromOffset.
                EdbEngine.EdbMessageOffset objEdbMsgOff = new EdbEngine.EdbMessageOffset(p_pgNo, p_intRecOffset, p_i16TagFlg, p_i16Size, p_strType, m_strTableName);
                CreatePublicObject(ref objTabTemp, ref dictColVal, ref p_strType, objEdbMsgOff);
                #endregion

                blRetVal = true;
            }
            catch (EdbException exe)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exe.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exe.StackTrace.ToString());
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            finally
            {
                m_btPageData = null;
                btFixedArea = null;
                btColVal = null;

                if (objInputStrmForTagged != null)
                {
                    objInputStrmForTagged.Close();
                    objInputStrmForTagged = null;
                }

                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }

                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }

                if (objBinReadForTagged != null)
                {
                    objBinReadForTagged.Close();
                    objBinReadForTagged = null;
                }
            }
            return blRetVal;
        }


        /// <summary>
        /// Reads all the tagged columns
        /// </summary>
        /// <param name="p_objBinRead">Binary Reader</param>
        /// <param name="p_objTable">Table</param>
        /// <returns>Columns and their values</returns>
        private Hashtable GetTaggedColumnValues(
            ref BinaryReader p_objBinRead,
            ref EdbTable p_objTable,
            ref Hashtable p_hshOrgTable,
            ref short p_i16Size)
        {
            Hashtable hstRetVal = null;
            UInt16 UITagLen = 0;
            UInt16 UITagLen2 = 0;
            int i32RecBeg = 0;
            try
            {

                i32RecBeg = (int)p_objBinRead.BaseStream.Position;
                //Read the length of tagged columns
                UITagLen = p_objBinRead.ReadUInt16();
                //Read the length of tagged column in 2 bits
                UITagLen2 = p_objBinRead.ReadUInt16();

                hstRetVal = new Hashtable();
                // The second word's low 14 bits are the offset of the first value, which equals
                // the size of the directory. At 4 bytes per entry, 0x000C gives 3 entries.
                UITagLen2 &= 0x3FFF;
                int iNoOfCols = UITagLen2 / 4;
                // Moves back over the two words just read, because they are also the first
                // directory entry.
                p_objBinRead.BaseStream.Seek(p_objBinRead.BaseStream.Position - 4, SeekOrigin.Begin);
                EdbTaggedColumn[] arlstTagColList = new EdbTaggedColumn[iNoOfCols];
                for (int iCnt = 0; iCnt < iNoOfCols; iCnt++)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    arlstTagColList[iCnt] = new EdbTaggedColumn();
                    arlstTagColList[iCnt].m_ui16TagID = p_objBinRead.ReadUInt16();
                    arlstTagColList[iCnt].m_ui16Offset = p_objBinRead.ReadUInt16();
                    // Bit 0x4000 in an offset means the value begins with a flag byte. On pages
                    // smaller than 16 KB the high bits are removed so the offset can be used.
                    if ((arlstTagColList[iCnt].m_ui16Offset & 0x4000) == 0x4000)
                        arlstTagColList[iCnt].m_blTagFlgPresent = true;
                    if (m_appVariables.m_intPageSize != 16 * 1024
                        && m_appVariables.m_intPageSize != 32 * 1024)
                        arlstTagColList[iCnt].m_ui16Offset = (ushort)(arlstTagColList[iCnt].m_ui16Offset & 0x3FFF);
                }
                int iTabStt = (int)p_objBinRead.BaseStream.Position;

                int iTabLen = 0;
                string strValue = "";
                byte[] _btColVal = null;
                UInt16 iPrevTagID = 0;
                bool blIsTagSeq = false;

                for (int iCntLoop = 0; iCntLoop < iNoOfCols; iCntLoop++)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }

                    //Added for checking Tag ID sequence. When pages are manually checked found some anomalies regarding Tag ID sequence.
                    if (arlstTagColList[iCntLoop].m_ui16TagID > iPrevTagID)
                        iPrevTagID = arlstTagColList[iCntLoop].m_ui16TagID;
                    else if (arlstTagColList[iCntLoop].m_ui16TagID < iPrevTagID)
                        blIsTagSeq = true;

                    // A value runs to the next entry's offset, and the last one runs to the record
                    // end. A negative result, from a corrupt offset, makes the read take the rest
                    // of the stream.
                    if (iCntLoop != iNoOfCols - 1)
                        iTabLen = arlstTagColList[iCntLoop + 1].m_ui16Offset - arlstTagColList[iCntLoop].m_ui16Offset;
                    else
                        iTabLen = p_i16Size - (i32RecBeg + arlstTagColList[iCntLoop].m_ui16Offset);
                    if (iTabLen < 0)
                        iTabLen = (int)(p_objBinRead.BaseStream.Length - p_objBinRead.BaseStream.Position);
                    byte[] btColVal = p_objBinRead.ReadBytes(iTabLen);

                    int i32TagID = (int)arlstTagColList[iCntLoop].m_ui16TagID;
                    if (p_objTable.m_hshTaggedColumns.ContainsKey(i32TagID))
                    {
                        EdbColumn objCol = (EdbColumn)p_objTable.m_hshTaggedColumns[i32TagID];

                        //Check 0x4000
                        if (arlstTagColList[iCntLoop].m_blTagFlgPresent
                            || m_appVariables.m_intPageSize == 32 * 1024)
                        {
                            arlstTagColList[iCntLoop].m_intTagFlagId = btColVal[0];
                            byte[] ib = new byte[btColVal.Length - 1];
                            Array.Copy(btColVal, 1, ib, 0, btColVal.Length - 1);
                            bool blIsComressed = false;
                            this.m_iColumnFlagId = arlstTagColList[iCntLoop].m_intTagFlagId;

                            if ((arlstTagColList[iCntLoop].m_intTagFlagId & 0x2) == 0x2)
                            {
                                blIsComressed = true;
                            }

                            if ((arlstTagColList[iCntLoop].m_intTagFlagId & 0x4) == 0x4)
                            {
                                UInt64 i32PageId = BitConverter.ToUInt32(ib, 0);
                                // Binary long values are gathered as bytes and stored directly.
                                // strValue is set to "", which skips the text path below.
                                if (objCol.m_strColType == "JET_coltypLongBinary" || objCol.m_strColType == "JET_coltypBinary")
                                {
                                    strValue = "";
                                    byte[] tByteData = GatherLongValueDataArray(i32PageId, objCol.m_strColType, blIsComressed, objCol.m_strColName);
                                    hstRetVal.Add(i32TagID, tByteData);

                                }
                                else
                                {
                                    strValue = GatherLongValueData(i32PageId, objCol.m_strColType, blIsComressed, objCol.m_strColName);
                                }
                                if (strValue != "")
                                {
                                    try
                                    {
                                        if (blIsTagSeq)
                                        {
                                            try
                                            {
                                                EdbColumn ColData = (EdbColumn)m_hshAllColumns[i32TagID];
                                                p_hshOrgTable.Add(i32TagID, GetColumnValue(ib, ColData.m_strColType, blIsComressed));
                                            }
                                            catch (Exception ex)
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                            }
                                        }
                                        else
                                            hstRetVal.Add(i32TagID, strValue);
                                    }
                                    catch (Exception Exc)
                                    {
                                        // A duplicate tag id is detected by the Hashtable's
                                        // exception message text. The repeated value is then put
                                        // in p_hshOrgTable.
                                        if (Exc.Message.Contains("Item has already been added"))
                                        {
                                            if (p_objTable.m_hshAllColumns.ContainsKey(i32TagID))
                                            {
                                                try
                                                {
                                                    EdbColumn ColData = (EdbColumn)m_hshAllColumns[i32TagID];
                                                    p_hshOrgTable.Add(i32TagID, GetColumnValue(ib, ColData.m_strColType, blIsComressed));
                                                }
                                                catch (Exception ex)
                                                {
                                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(Exc.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(Exc.StackTrace.ToString());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                try
                                {
                                    strValue = GetColumnValue(ib, objCol.m_strColType, blIsComressed);
                                    if (blIsTagSeq)
                                    {
                                        try
                                        {
                                            EdbColumn ColData = (EdbColumn)m_hshAllColumns[i32TagID];
                                            p_hshOrgTable.Add(i32TagID, GetColumnValue(ib, ColData.m_strColType, blIsComressed));
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                        }
                                    }
                                    else
                                        hstRetVal.Add(i32TagID, strValue);
                                }
                                catch (Exception Exc)
                                {
                                    if (Exc.Message.Contains("Item has already been added"))
                                    {
                                        if (m_hshAllColumns.ContainsKey(i32TagID))
                                        {
                                            try
                                            {
                                                EdbColumn ColData = (EdbColumn)m_hshAllColumns[i32TagID];
                                                p_hshOrgTable.Add(i32TagID, GetColumnValue(ib, ColData.m_strColType, blIsComressed));
                                            }
                                            catch (Exception ex)
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            try
                            {
                                strValue = GetColumnValue(btColVal, objCol.m_strColType, false);
                                if (blIsTagSeq)
                                {
                                    try
                                    {
                                        EdbColumn ColData = (EdbColumn)m_hshAllColumns[i32TagID];
                                        p_hshOrgTable.Add(i32TagID, GetColumnValue(btColVal, ColData.m_strColType, false));
                                    }
                                    catch (Exception ex)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                    }
                                }
                                else
                                    hstRetVal.Add(i32TagID, strValue);
                            }
                            catch (Exception Exc)
                            {
                                if (Exc.Message.Contains("Item has already been added"))
                                {
                                    if (m_hshAllColumns.ContainsKey(i32TagID))
                                    {
                                        try
                                        {
                                            EdbColumn ColData = (EdbColumn)m_hshAllColumns[i32TagID];
                                            p_hshOrgTable.Add(i32TagID, GetColumnValue(btColVal, ColData.m_strColType, false));
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                }
                            }
                        }

                    }
                }

            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
            }
            return hstRetVal;
        }

        /// <summary>
        /// To read Variable columns in a record
        /// </summary>
        /// <param name="p_objBinRead">Binary Reader</param>
        /// <param name="p_objTable">Edb Table</param>
        /// <param name="p_i32DDHOff">DDH Offset</param>
        /// <param name="p_i16VarOff">Variable offset</param>
        /// <param name="p_i16NoOfVarCols">No of Variable columns</param>
        /// <returns>column values array</returns>
        private string[] GetVariableColumnValues(
            ref BinaryReader p_objBinRead, ref EdbTable p_objTable,
            ref int p_i32DDHOff, ref ushort p_i16VarOff, ref ushort p_i16NoOfVarCols)
        {
            string[] szRetVal = null;

            ushort[] iTabLen = null;

            try
            {
                szRetVal = new string[p_i16NoOfVarCols];
                iTabLen = new ushort[p_i16NoOfVarCols];
                //Because it is a two pass algorithm, 
                p_objBinRead.BaseStream.Seek(p_i32DDHOff + p_i16VarOff, SeekOrigin.Begin);
                UInt16 i16Tmp1 = 0;
                UInt16 i16Tmp2 = 0;
                int cnt = 0;
                while (cnt < p_i16NoOfVarCols)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    i16Tmp1 = p_objBinRead.ReadUInt16();
                    //Offsets with the high bit set carry no length
                    if ((i16Tmp1 & 0x8000) != 0x8000)
                    {
                        if (cnt != 0)
                            iTabLen[cnt] = (UInt16)(i16Tmp1 - i16Tmp2);
                        else
                            iTabLen[cnt] = i16Tmp1;
                        i16Tmp2 = i16Tmp1;
                    }
                    cnt++;
                }

                System.Text.UnicodeEncoding unicode = new System.Text.UnicodeEncoding();

                for (int cntCol = 0; cntCol < p_i16NoOfVarCols; cntCol++)
                {
                    if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                    {
                        break;
                    }
                    EdbColumn objEdbVar = (EdbColumn)p_objTable.m_hshVarColumns[p_objTable.m_arlVarColIdx[cntCol]];
                    if (objEdbVar.m_strColType == "JET_coltypText")
                    {
                        byte[] btVal = p_objBinRead.ReadBytes(iTabLen[cntCol]);
                        // Variable text columns are always decoded as UTF-16.
                        szRetVal[cntCol] = unicode.GetString(btVal);
                    }
                    else if (objEdbVar.m_strColType == "JET_coltypBinary")
                    {
                        byte[] btVal = p_objBinRead.ReadBytes(iTabLen[cntCol]);
                        szRetVal[cntCol] = BitConverter.ToString(btVal);
                        szRetVal[cntCol] = szRetVal[cntCol].Replace("-", "");
                    }
                    else if (objEdbVar.m_strColType == "JET_coltypLongBinary"
                        || objEdbVar.m_strColType == "JET_coltypLongText"
                        || objEdbVar.m_strColType == "JET_coltypSLV")
                    {
                        szRetVal[cntCol] = objEdbVar.m_strColType + " datain Variable length section";
                    }
                    else
                        szRetVal[cntCol] = "Unknown";
                }
            }
            catch (Exception)
            {
            }
            return szRetVal;
        }

        /// <summary>
        /// Get Column Value
        /// </summary>
        /// <param name="p_btColVal">Record Value</param>
        /// <param name="f_strType">Type of the column</param>
        /// <param name="f_blIsCompressed">Whether compressed</param>
        /// <returns>Value</returns>
        private string GetColumnValue(byte[] p_btColVal, string f_strType, bool f_blIsCompressed)
        {
            byte[] btVal = null;
            Int64 i64TmpLng;
            Guid gdColVal;
            switch (f_strType)
            {
                case "JET_coltypBit":
                    // Fixed-width types read from index 0 and throw if the array is shorter than
                    // the type, for example a 2-byte Long.
                    bool bValue = BitConverter.ToBoolean(p_btColVal, 0);
                    return bValue.ToString();

                case "JET_coltypUnsignedByte":
                    return p_btColVal[0].ToString();

                case "JET_coltypShort":
                    return BitConverter.ToInt16(p_btColVal, 0).ToString();

                case "JET_coltypLong":
                    return BitConverter.ToInt32(p_btColVal, 0).ToString();

                case "JET_coltypCurrency":
                    return BitConverter.ToInt64(p_btColVal, 0).ToString();

                case "JET_coltypIEEESingle":
                    return BitConverter.ToSingle(p_btColVal, 0).ToString();

                case "JET_coltypIEEEDouble":
                    return BitConverter.ToDouble(p_btColVal, 0).ToString();

                case "JET_coltypDateTime":
                    i64TmpLng = BitConverter.ToInt64(p_btColVal, 0);
                    return i64TmpLng.ToString();

                case "JET_coltypBinary":
                    if (f_blIsCompressed)
                    {
                        if (p_btColVal[0] != 0x18)
                        {
                            string strTmp = EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                            System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();
                            Byte[] btAsciiVal = asciiHex.GetBytes(strTmp);
                            return BitConverter.ToString(btAsciiVal).Replace("-", "");
                        }
                        else
                        {
                            EdbHelper.DecompressWin2k3(ref p_btColVal, out btVal);
                            return BitConverter.ToString(btVal).Replace("-", "");
                        }
                    }
                    else
                        return BitConverter.ToString(p_btColVal).Replace("-", "");

                case "JET_coltypText":
                    if (f_blIsCompressed)
                    {
                        return EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                    }
                    else
                    {
                        //Added to fix the issue with CRLF presence
                        if (m_appVariables.VerifyUnicode)
                        {
                            if (IsUnicode(ref p_btColVal))
                            {
                                System.Text.UnicodeEncoding uniHex = new System.Text.UnicodeEncoding();
                                return uniHex.GetString(p_btColVal);
                            }
                            else
                            {
                                System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();
                                return asciiHex.GetString(p_btColVal);
                            }
                        }
                        else
                        {
                            System.Text.UnicodeEncoding uniHex = new System.Text.UnicodeEncoding();
                            return uniHex.GetString(p_btColVal);
                        }
                    }

                case "JET_coltypLongBinary":
                    if (f_blIsCompressed)
                    {
                        if (p_btColVal[0] != 0x18)
                        {
                            string strTmp1 = EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                            System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();
                            Byte[] btVal1 = asciiHex.GetBytes(strTmp1);
                            return BitConverter.ToString(btVal1).Replace("-", "");
                        }
                        else
                        {
                            EdbHelper.DecompressWin2k3(ref p_btColVal, out btVal);
                            return BitConverter.ToString(btVal).Replace("-", "");
                        }
                    }
                    else
                    {
                        Int16 i16TnySegCmInfo = 0;
                        #region Compression3
                        try
                        {
                            // Bytes 1 and 2 of a 0x18 blob are taken as a size. A value shorter
                            // than 3 bytes leaves it at 0, which blocks the decompression attempt
                            // below.
                            i16TnySegCmInfo = BitConverter.ToInt16(p_btColVal, 1);
                        }
                        catch { };
                        // Only columns whose flag byte was exactly 5 are tried as compressed even
                        // when not flagged. Data that fails DecompressWin2k3 is returned as plain
                        // hex.
                        if (m_iColumnFlagId == 5)
                        {
                            if ((p_btColVal[0] == 0x18 && p_btColVal.Length <= i16TnySegCmInfo) && EdbHelper.DecompressWin2k3(ref p_btColVal, out btVal))
                            {
                                return BitConverter.ToString(btVal).Replace("-", "");
                            }

                            return BitConverter.ToString(p_btColVal).Replace("-", "");
                        }
                        else
                        {
                            return BitConverter.ToString(p_btColVal).Replace("-", "");
                        }
                        #endregion Compression3
                    }

                case "JET_coltypLongText":
                    if (f_blIsCompressed)
                    {
                        if (p_btColVal[0] != 0x18)
                        {
                            string strTmp2 = EdbHelper.AsciiDeCompressionAlgorithm(ref p_btColVal);
                            // The decompressed text is re-encoded as UTF-8 and then checked for
                            // UTF-16 layout.
                            byte[] tByteData = System.Text.Encoding.UTF8.GetBytes(strTmp2);
                            if (IsUnicode(ref tByteData))
                            {
                                System.Text.UnicodeEncoding uniHex = new System.Text.UnicodeEncoding();
                                return uniHex.GetString(tByteData);
                            }
                            else
                            {
                                System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();
                                return asciiHex.GetString(tByteData);
                            }

                        }
                        else
                        {
                            //Decompression for unicode
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Assuming Unicode Text DecompressWin2k3");
                            EdbHelper.DecompressWin2k3(ref p_btColVal, out btVal);
                            return System.Text.Encoding.Unicode.GetString(btVal);
                        }
                    }
                    else
                    {
                        //Added to fix the issue with CRLF presence
                        if (m_appVariables.VerifyUnicode)
                        {
                            if (IsUnicode(ref p_btColVal))
                            {
                                System.Text.UnicodeEncoding uniHex = new System.Text.UnicodeEncoding();
                                return uniHex.GetString(p_btColVal);
                            }
                            else
                            {
                                System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();
                                return asciiHex.GetString(p_btColVal);
                            }
                        }

                        else
                        {
                            System.Text.UnicodeEncoding uniHex = new System.Text.UnicodeEncoding();
                            return uniHex.GetString(p_btColVal);
                        }
                    }

                case "JET_coltypGUID":
                    gdColVal = new Guid(p_btColVal);
                    return gdColVal.ToString();

                case "JET_coltypUnsignedLong":
                    return BitConverter.ToUInt32(p_btColVal, 0).ToString();

                case "JET_coltypLongLong":
                    return BitConverter.ToInt64(p_btColVal, 0).ToString();

                case "JET_coltypUnsignedShort":
                    return BitConverter.ToUInt16(p_btColVal, 0).ToString();

                case "JET_coltypSLV":
                    return BitConverter.ToString(p_btColVal).Replace("-", "");

                default:
                    return "Empty";
            }
        }

        /// <summary>
        /// To check whether a given text is in unicode
        /// </summary>
        /// <param name="p_objData">Text</param>
        /// <returns>Whether its unicode</returns>
        private bool IsUnicode(ref byte[] p_objData)
        {
            bool blRetVal = true;

            if (p_objData.Length % 2 == 0)
            {
                int i32LoopIndex = 0;

                if (p_objData.Length > 15) i32LoopIndex = 15;
                else i32LoopIndex = p_objData.Length;

                for (int i = 1; i < i32LoopIndex; i += 2)
                {
                    if (p_objData[i] != 0x00) //Check if second byte is 0x00
                    {
                        blRetVal = false;
                        break;
                    }
                }
            }
            else
                blRetVal = false;

            return blRetVal;
        }

        /// <summary>
        /// To get long value given a key
        /// </summary>
        /// <param name="p_i64PageKey">Key</param>
        /// <returns>Value</returns>
        public string GatherLongValueData(UInt64 p_i64PageKey, string p_strColType, bool f_blIsCompressed, string p_strColName)
        {
            UInt64 i64PageKey = 0;
            int i32PreLVSize = 0;
            int p_intLongValSize = 0;
            System.Text.StringBuilder sbRetVal = new System.Text.StringBuilder();

            #region Initialise Variables
            i64PageKey = p_i64PageKey;
            Int16 i16TmpCol = 0;
            Int16 i16TmpVar = 0;
            Int16 i16Size = 0;
            #endregion Initialise Variables

            //[Pg.Off]+[Rec Offset](4)+[Interetion](4) = 01012010 FFFFFFFF
            string strPageKey = p_i64PageKey.ToString("X8");

            // For example, id 0x01012D20 becomes "01012D2000000000".
            strPageKey = strPageKey.PadRight(16, '0');
            B_PlusTree objTree = new B_PlusTree(m_appVariables);

            int intLfPgNo = objTree.SearchLeafPage(m_i32LongValueRoot, ref strPageKey);

            while (intLfPgNo != 0)
            {
                try
                {
                    //Get the Record from the leaf page given Idx Key
                    string dataValue = "";
                    int intLongValSize = 0;
                    int iTmpCol = 0;

                    if (!GetLongLeafPageRecGivenIdxKey(intLfPgNo, ref strPageKey, ref objTree,
                        ref p_strColType, ref  f_blIsCompressed, p_strColName, out intLongValSize, out dataValue))
                    {
                        intLongValSize = 0;
                        dataValue = "";
                    }
                    if (intLongValSize == 0)
                    {
                        break;
                    }
                    p_intLongValSize += intLongValSize;

                    if (!string.IsNullOrEmpty(dataValue)) sbRetVal.Append(dataValue);

                    //p_i64PageKey -> [Pg.Offset] + [size read so far]
                    p_i64PageKey = 0;
                    // For example, after 0x20EE bytes the next key is "01012D20000020EE". The size
                    // is the segment's decoded length, so segments must be contiguous for the keys
                    // to match.
                    p_i64PageKey = i64PageKey << 32; // 100000000 0000000
                    p_i64PageKey |= (UInt64)p_intLongValSize; // 01012D20 000020EE

                    strPageKey = p_i64PageKey.ToString("X16");

                    intLfPgNo = objTree.SearchLeafPage(m_i32LongValueRoot, ref strPageKey);
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace.ToString());
                    break;
                }
            }
            return sbRetVal.ToString();
        }

        /// <summary>
        /// To get long value given a key
        /// </summary>
        /// <param name="p_i64PageKey">Key</param>
        /// <returns>Value</returns>
        public byte[] GatherLongValueDataArray(UInt64 p_i64PageKey, string p_strColType, bool f_blIsCompressed, string p_strColName)
        {
            UInt64 i64PageKey = 0;
            int p_intLongValSize = 0;
            List<byte[]> sbRetVal = new List<byte[]>();
            byte[] data = null;
            string strData = "";

            #region Initialise Variables
            i64PageKey = p_i64PageKey;
            #endregion Initialise Variables

            //[Pg.Off]+[Rec Offset](4)+[Interetion](4) = 01012010 FFFFFFFF
            string strPageKey = p_i64PageKey.ToString("X8");

            strPageKey = strPageKey.PadRight(16, '0');
            B_PlusTree objTree = new B_PlusTree(m_appVariables);

            int intLfPgNo = objTree.SearchLeafPage(m_i32LongValueRoot, ref strPageKey);
            EdbPage f_objLeafPg = default(EdbPage);
            int pgNo = 0;
            while (intLfPgNo != 0)
            {
                try
                {
                    //Get the Record from the leaf page given Idx Key
                    int intLongValSize = 0;
                    string dataValue = "";
                    // Reloads the leaf page only when the search moves to a different page.
                    if (pgNo != intLfPgNo)
                        f_objLeafPg = EdbHelper.GetEdbPageInstance(intLfPgNo, m_appVariables);
                    pgNo = intLfPgNo;
                    if (!GetLongLeafPageRecGivenIdxKey(ref f_objLeafPg, intLfPgNo, ref strPageKey, ref objTree,
                        ref p_strColType, ref  f_blIsCompressed, p_strColName, out intLongValSize, out dataValue, out data))
                    {
                        intLongValSize = 0;
                        dataValue = "";
                        intLfPgNo = f_objLeafPg.m_pgHead.NextPageNumber;
                        f_objLeafPg = EdbHelper.GetEdbPageInstance(intLfPgNo, m_appVariables);
                        if (!GetLongLeafPageRecGivenIdxKey(ref f_objLeafPg, intLfPgNo, ref strPageKey, ref objTree,
                            ref p_strColType, ref  f_blIsCompressed, p_strColName, out intLongValSize, out dataValue, out data))
                        {
                            intLongValSize = 0;
                            dataValue = "";
                        }
                    }
                    if (intLongValSize == 0)
                    {
                        break;
                    }
                    p_intLongValSize += intLongValSize;

                    if (null != data) sbRetVal.Add(data);

                    //p_i64PageKey -> [Pg.Offset] + [size read so far]
                    p_i64PageKey = 0;
                    p_i64PageKey = i64PageKey << 32; // 100000000 0000000
                    p_i64PageKey |= (UInt64)p_intLongValSize; // 01012D20 000020EE

                    strPageKey = p_i64PageKey.ToString("X16");
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace.ToString());
                    break;
                }
            }
            try
            {
                data = null;
                int iLength = 0;
                // The total length is counted first so the joined array is allocated once.
                // Segments that are null are skipped in both passes.
                foreach (byte[] tData in sbRetVal)
                {
                    if ((null != tData))
                    {
                        iLength += tData.Length;
                    }
                }
                data = new byte[iLength];
                iLength = 0;
                foreach (byte[] tData in sbRetVal)
                {
                    if ((null != tData))
                    {
                        Buffer.BlockCopy(tData, 0, data, iLength, tData.Length);
                        iLength += tData.Length;
                    }
                }
                sbRetVal = null;
            }
            catch (Exception) { }


            return data;
        }

        /// <summary>
        /// Given a record from Leaf page return record value
        /// </summary>
        /// <param name="p_objEdbPg">Page</param>
        /// <param name="p_intRecOffset">Rec Offset</param>
        /// <param name="p_i16TagFlg">Tag Flag</param>
        /// <param name="p_i16Size">Size</param>
        /// <param name="p_strColtype">Type of column</param>
        /// <param name="p_intRecSize">Record Size</param>
        /// <param name="p_isCompressed">Whether compressed</param>
        /// <returns>Record value</returns>
        private string GetLongValueRecord(ref EdbPage p_objEdbPg,
            ref short p_intRecOffset,
            ref short p_i16TagFlg,
            ref short p_i16Size,
            ref string p_strColtype,
            ref int p_intRecSize,
            ref bool p_isCompressed, string p_strColName)
        {
            byte[] p_btPageData = null;
            byte[] p_btMullBytes = null;
            byte[] btColVal = null;

            Stream objInputStrm = null;
            BinaryReader objBinRead = null;

            Stream objInputStrmForColVal = null;
            BinaryReader objBinReadForColVal = null;

            string strVal = null;
            short i16KeyLen = 0;
            short i16TabIndicator = 0;
            try
            {
                p_btPageData = p_objEdbPg.pageBody;
                objInputStrm = new MemoryStream(p_btPageData);
                objBinRead = new BinaryReader(objInputStrm);
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                p_btMullBytes = objBinRead.ReadBytes(p_i16Size);
                objInputStrmForColVal = new MemoryStream(p_btMullBytes);
                objBinReadForColVal = new BinaryReader(objInputStrmForColVal);

                if (m_appVariables.m_intPageSize == 32 * 1024
                    || m_appVariables.m_intPageSize == 16 * 1024)
                {
                    UInt16 i16TagFlag = objBinReadForColVal.ReadUInt16();
                    p_i16TagFlg = (Int16)EdbTable.GetPageTagFlag(ref i16TagFlag);
                    objBinReadForColVal.BaseStream.Position -= 2;
                }
                // The common-key length word is skipped unmasked. Its value is not used.
                if ((p_i16TagFlg & 0x04) == 0x04)
                    i16KeyLen = objBinReadForColVal.ReadInt16();


                i16TabIndicator = objBinReadForColVal.ReadInt16();
                i16TabIndicator &= 0x1FFF;


                objBinReadForColVal.BaseStream.Position = objBinReadForColVal.BaseStream.Position + i16TabIndicator;
                // Data is whatever follows the key: the record size minus the key header and the
                // key bytes.
                if ((p_i16TagFlg & 0x04) == 0x04)
                    btColVal = objBinReadForColVal.ReadBytes(p_i16Size - 4 - i16TabIndicator);
                else
                    btColVal = objBinReadForColVal.ReadBytes(p_i16Size - 2 - i16TabIndicator);

                if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                {
                    // For 2013 databases these two columns are treated as compressed unless the
                    // blob starts with 0x18 or carries the bytes 4C 5A 46 75 at offset 8. The &&
                    // chain means any single matching byte is enough to keep the blob
                    // uncompressed.
                    if (p_strColName.ToUpper() == "SUBOBJECTSBLOB" || p_strColName.ToUpper() == "NATIVEBODY")
                    {
                        if (btColVal[0] != 0x18 && btColVal[8] != 0x4C && btColVal[9] != 0x5A && btColVal[10] != 0x46 && btColVal[11] != 0x75)
                        {
                            p_isCompressed = true;
                        }
                    }
                }

                if (p_strColtype == "JET_coltypLongBinary" ||
                    p_strColtype == "JET_coltypBinary")
                    strVal = GetColumnValue(btColVal, p_strColtype, p_isCompressed);
                else
                    if (p_strColtype == "JET_coltypLongText" ||
                        p_strColtype == "JET_coltypText")
                    strVal = GetColumnValue(btColVal, p_strColtype, p_isCompressed);
                else
                    strVal = "Unknown";
                // The next segment starts after this one's bytes: the hex string of a binary value
                // has two characters a byte, a decoded text does not.
                p_intRecSize = p_strColtype.EndsWith("Text") ? btColVal.Length : strVal.Length / 2;
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace.ToString());
            }
            finally
            {
                p_btPageData = null;
                p_btMullBytes = null;
                btColVal = null;

                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                if (objBinReadForColVal != null)
                {
                    objBinReadForColVal.Close();
                    objBinReadForColVal = null;
                }
                if (objInputStrmForColVal != null)
                {
                    objInputStrmForColVal.Close();
                    objInputStrmForColVal = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
            }

            return strVal;
        }

        /// <summary>
        /// Given a record from Leaf page return record value
        /// </summary>
        /// <param name="p_objEdbPg">Page</param>
        /// <param name="p_intRecOffset">Rec Offset</param>
        /// <param name="p_i16TagFlg">Tag Flag</param>
        /// <param name="p_i16Size">Size</param>
        /// <param name="p_strColtype">Type of column</param>
        /// <param name="p_intRecSize">Record Size</param>
        /// <param name="p_isCompressed">Whether compressed</param>
        /// <returns>Record value</returns>
        private string GetLongValueRecordInBytes(
            ref EdbPage p_objEdbPg,
            ref short p_intRecOffset,
            ref short p_i16TagFlg,
            ref short p_i16Size,
            ref string p_strColtype,
            ref int p_intRecSize,
            ref bool p_isCompressed, string p_strColName, out byte[] p_btLongData)
        {
            byte[] p_btPageData = null;
            byte[] p_btMullBytes = null;
            byte[] btColVal = null;
            p_btLongData = null;

            Stream objInputStrm = null;
            BinaryReader objBinRead = null;

            Stream objInputStrmForColVal = null;
            BinaryReader objBinReadForColVal = null;

            string strVal = null;
            short i16KeyLen = 0;
            short i16TabIndicator = 0;
            try
            {
                p_btPageData = p_objEdbPg.pageBody;
                objInputStrm = new MemoryStream(p_btPageData);
                objBinRead = new BinaryReader(objInputStrm);
                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);
                p_btMullBytes = objBinRead.ReadBytes(p_i16Size);
                objInputStrmForColVal = new MemoryStream(p_btMullBytes);
                objBinReadForColVal = new BinaryReader(objInputStrmForColVal);

                if (m_appVariables.m_intPageSize == 32 * 1024
                    || m_appVariables.m_intPageSize == 16 * 1024)
                {
                    UInt16 i16TagFlag = objBinReadForColVal.ReadUInt16();
                    p_i16TagFlg = (Int16)EdbTable.GetPageTagFlag(ref i16TagFlag);
                    objBinReadForColVal.BaseStream.Position -= 2;
                }
                if ((p_i16TagFlg & 0x04) == 0x04)
                    i16KeyLen = objBinReadForColVal.ReadInt16();


                i16TabIndicator = objBinReadForColVal.ReadInt16();
                i16TabIndicator &= 0x1FFF;


                objBinReadForColVal.BaseStream.Position = objBinReadForColVal.BaseStream.Position + i16TabIndicator;
                if ((p_i16TagFlg & 0x04) == 0x04)
                    btColVal = objBinReadForColVal.ReadBytes(p_i16Size - 4 - i16TabIndicator);
                else
                    btColVal = objBinReadForColVal.ReadBytes(p_i16Size - 2 - i16TabIndicator);

                if (m_appVariables.m_formatVersion == (int)EdbEngine.FormatVersion.EXCHANGE2013)
                {
                    if (p_strColName.ToUpper() == "SUBOBJECTSBLOB" || p_strColName.ToUpper() == "NATIVEBODY")
                    {
                        if (btColVal[0] != 0x18 && btColVal[8] != 0x4C && btColVal[9] != 0x5A && btColVal[10] != 0x46 && btColVal[11] != 0x75)
                        {
                            p_isCompressed = true;
                        }
                    }
                }


                if (p_strColtype == "JET_coltypBinary")
                {
                    if (p_isCompressed)
                    {
                        if (btColVal[0] != 0x18)
                        {
                            string strTmp1 = EdbHelper.AsciiDeCompressionAlgorithm(ref btColVal);
                            System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();
                            Byte[] btVal1 = asciiHex.GetBytes(strTmp1);
                            p_btLongData = btVal1;
                        }
                        else
                        {
                            EdbHelper.DecompressWin2k3(ref btColVal, out p_btLongData);
                        }
                    }
                    else
                    {
                        p_btLongData = btColVal;
                    }
                    if (p_btLongData != null)
                        p_intRecSize = p_btLongData.Length;
                    return "";
                }
                else if (p_strColtype == "JET_coltypLongBinary")
                {
                    if (p_isCompressed)
                    {
                        if (btColVal[0] != 0x18)
                        {
                            string strTmp1 = EdbHelper.AsciiDeCompressionAlgorithm(ref btColVal);
                            System.Text.ASCIIEncoding asciiHex = new System.Text.ASCIIEncoding();

                            Byte[] btVal1 = asciiHex.GetBytes(strTmp1);
                            p_btLongData = btVal1;
                        }
                        else
                        {
                            byte[] btVal;
                            EdbHelper.DecompressWin2k3(ref btColVal, out btVal);
                            p_btLongData = btVal;
                        }
                    }
                    else
                    {
                        byte[] btVal;
                        Int16 i16TnySegCmInfo = 0;
                        try
                        {
                            i16TnySegCmInfo = BitConverter.ToInt16(btColVal, 1);
                        }
                        catch { }
                        // Only a flag byte of exactly 5 allows a 0x18 blob to be decompressed
                        // here. Otherwise the bytes are passed through unchanged.
                        if (m_iColumnFlagId == 5 && btColVal[0] == 0x18 && btColVal.Length <= i16TnySegCmInfo && EdbHelper.DecompressWin2k3(ref btColVal, out btVal))
                        {
                            p_btLongData = btVal;
                        }

                        else
                        {
                            p_btLongData = btColVal;
                        }
                    }
                    if (p_btLongData != null)
                        p_intRecSize = p_btLongData.Length;
                    return "";
                }
                else
                    if (p_strColtype == "JET_coltypLongText" ||
                        p_strColtype == "JET_coltypText")
                    strVal = GetColumnValue(btColVal, p_strColtype, p_isCompressed);
                else
                    strVal = "Unknown";
                p_intRecSize = strVal.Length / 2;
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace.ToString());
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace.ToString());
            }
            finally
            {
                p_btPageData = null;
                p_btMullBytes = null;
                btColVal = null;

                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                if (objBinReadForColVal != null)
                {
                    objBinReadForColVal.Close();
                    objBinReadForColVal = null;
                }
                if (objInputStrmForColVal != null)
                {
                    objInputStrmForColVal.Close();
                    objInputStrmForColVal = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
            }

            return strVal;
        }
        #endregion Private Methods

        #region Find

        /// <summary>
        /// Finds a record given a table
        /// </summary>
        /// <param name="p_strTableName">Table Name</param>
        /// <param name="p_strRecordIndex">Record and the database index with a statement (1 or null) Index + MbxID</param>
        /// <param name="p_objParam">Message Item Type Current Item</param>
        /// <param name="p_strType">Value of the message</param>
        /// <returns>status</returns>

        internal static bool FindRecord(string p_strTableName,
            string p_strRecordIndex, ref MsgParam p_objParam, ref string p_strType, EdbEngine.ApplicationVariables p_appVariables)
        {
            bool blRetVal = false;
            string strPageKey = "";
            int iTabId = 0;
            EdbTable objEdbTab = null;
            int pgNo = 0;
            int pgNo2 = 0;
            B_PlusTree objB_PlusTree = null;
            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> objtabl = null;
            EdbEngine.ObjectHolder.m_objLogFile.Info("In Find Record");
            try
            {
                if (p_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so it should retuen out of function
                {
                    return false;
                }
                //Check page size and get any other record with same string and only change the key
                if (p_appVariables.m_formatVersion != (int)EdbEngine.FormatVersion.EXCHANGE2013)
                {
                    // Both comparisons test 32 KB, so 16 KB databases also get the "08" suffix.
                    if (p_appVariables.m_intPageSize == 32 * 1024 || p_appVariables.m_intPageSize == 32 * 1024)
                        strPageKey = "7F" + p_strRecordIndex;
                    else
                        strPageKey = "7F" + p_strRecordIndex + "08";
                }
                else strPageKey = p_strRecordIndex;

                EdbEngine.ObjectHolder.m_objLogFile.Info("Find!!!");
                EdbEngine.ObjectHolder.m_objLogFile.Info("Wrapper Test Statement");
                EdbEngine.ObjectHolder.m_objLogFile.Info("Wrapper " + strPageKey);
                if (!p_appVariables.m_hshTabNameMap.Contains(p_strTableName))
                    throw new EdbException(0xE0000097,
                                            "Could not find " + p_strTableName + " table");
                iTabId = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                objEdbTab = (EdbTable)p_appVariables.m_hshEDBTable[(int)iTabId];
                objB_PlusTree = new B_PlusTree(p_appVariables);
                // The parameters are attached only for this lookup, so CreatePublicObject can fill
                // sender and subject. The finally block removes them again.
                objEdbTab.m_objParam = p_objParam;
                if (p_appVariables.m_hshTabNameMap.Contains(p_strTableName))
                {
                    if (p_appVariables.m_bIsAdvanceScan)
                    {
                        if (p_strTableName == "Msg")
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Msg found!!!");
                        objtabl = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_appVariables.m_hshLeafPages[(int)iTabId];
                        objtabl.Search(Oyster.Math.IntX.Parse(strPageKey, 16), out pgNo, out pgNo2);
                    }
                    else
                    {
                        if (p_strTableName == "Msg")
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Msg found!!!");
                        // ReadTable(false) only gathers the page list. The record is then located
                        // by key search from the root page.
                        objEdbTab.ReadTable(false);
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Search root " + objEdbTab.m_i32RootPgNo);
                        pgNo = objB_PlusTree.SearchLeafPage(objEdbTab.m_i32RootPgNo, ref strPageKey);
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Rec found " + p_strTableName + " page " + pgNo);
                        if (pgNo == 0)
                            throw new EdbException(0xE0000009, "Could not find record with key " + p_strRecordIndex);
                    }
                    // On a normal scan pgNo2 is still 0 when the retry runs, so the retry reads
                    // page 0.
                    blRetVal = objEdbTab.ReadLeafPageGivenRecordKey(pgNo, ref strPageKey, ref objB_PlusTree, ref p_strType);
                    if (!blRetVal)
                    {
                        blRetVal = objEdbTab.ReadLeafPageGivenRecordKey(pgNo2, ref strPageKey, ref objB_PlusTree, ref p_strType);
                    }
                }
                else
                {
                    switch (p_strTableName)
                    {
                        case "Msg":
                            throw new EdbException(0xE0000097,
                                                        "Could not find " + p_strTableName + " table");
                        default:
                            throw new EdbException(0xE0000008,
                                                        "Could not find " + p_strTableName + " table");
                    }
                }
            }
            catch (EdbException eExe)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(eExe.m_uintErrorCode + " : " + eExe.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(eExe.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(eExe.StackTrace.ToString());
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
            }
            finally
            {
                if (objEdbTab != null)
                {
                    objEdbTab.m_objParam = null;
                }
            }
            return blRetVal;
        }

        /// <summary>
        /// Finds a record given a table
        /// </summary>
        /// <param name="p_strTableName">Table Name</param>
        /// <param name="p_strRecordIndex">Record and the database index with a statement (1 or null) Index + MbxID</param>
        /// <param name="p_strType">Type of the message, used by Mailbox search and Deleted item search</param>
        /// <returns>status</returns>
        internal static bool FindRecord(string p_strTableName, string p_strRecordIndex, ref string p_strType, EdbEngine.ApplicationVariables p_appVariables)
        {
            bool blRetVal = false;
            string strPageKey = "";
            int iTabId = 0;
            EdbTable objEdbTab = null;
            int pgNo = 0;
            int pgNo2 = 0;

            B_PlusTree objB_PlusTree = null;
            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> objtabl = null;
            try
            {
                //Check page size and get any other record with same string and only change the key
                if (p_appVariables.m_formatVersion != (int)EdbEngine.FormatVersion.EXCHANGE2013)
                {
                    if (p_appVariables.m_intPageSize == 32 * 1024 || p_appVariables.m_intPageSize == 32 * 1024)
                        strPageKey = "7F" + p_strRecordIndex;
                    else
                        strPageKey = "7F" + p_strRecordIndex + "08";
                }
                else strPageKey = p_strRecordIndex;
                iTabId = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                objEdbTab = (EdbTable)p_appVariables.m_hshEDBTable[(int)iTabId];
                if (p_strTableName == "Msg")
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Wrapper " + strPageKey);
                if (p_appVariables.m_hshTabNameMap.Contains(p_strTableName))
                {
                    objB_PlusTree = new B_PlusTree(p_appVariables);
                    if (p_appVariables.m_bIsAdvanceScan)
                    {
                        if (p_strTableName == "Msg")
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Msg found!!!");
                        iTabId = (int)p_appVariables.m_hshTabNameMap[p_strTableName];
                        objtabl = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_appVariables.m_hshLeafPages[(int)iTabId];
                        objtabl.Search(Oyster.Math.IntX.Parse(strPageKey, 16), out pgNo, out pgNo2);
                    }
                    else
                    {
                        if (p_strTableName == "Msg")
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Found!!!");
                        // The page list is read only on first use. Later lookups reuse the table
                        // object.
                        if (objEdbTab.m_arlPages == null)
                        {
                            objEdbTab.ReadTable(false);
                        }
                        if (p_strTableName == "Msg")
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Root " + objEdbTab.m_i32RootPgNo);
                        pgNo = objB_PlusTree.SearchLeafPage(objEdbTab.m_i32RootPgNo, ref strPageKey);

                        if (pgNo == 0)
                            throw new EdbException(0xE0000009, "Could not find record with key " + p_strRecordIndex);
                    }
                    //Read record
                    blRetVal = objEdbTab.ReadLeafPageGivenRecordKey(pgNo, ref strPageKey, ref objB_PlusTree, ref p_strType);
                    if (!blRetVal)
                    {
                        blRetVal = objEdbTab.ReadLeafPageGivenRecordKey(pgNo2, ref strPageKey, ref objB_PlusTree, ref p_strType);
                        if (!blRetVal)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Record not found in second page also...");
                        }
                    }
                }

                else
                {
                    switch (p_strTableName)
                    {
                        case "Msg":
                            throw new EdbException(0xE0000097,
                                                        "Could not find " + p_strTableName + " table");
                        default:
                            throw new EdbException(0xE0000008,
                                                        "Could not find " + p_strTableName + " table");
                    }//Switch
                }//Else - Table search
            }//Try
            catch (EdbException ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.m_uintErrorCode + " : " + ex.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace.ToString());
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
            }
            return blRetVal;
        }

        /// <summary>
        /// To read Leaf page given reecord key
        /// </summary>
        /// <param name="f_intPageNo">Page Number</param>
        /// <param name="f_strSearchKey">Key to be searched</param>
        /// <param name="p_objTree">BTRee</param>
        /// <param name="f_strType">Type of the message</param>
        /// <returns>status</returns>
        private bool ReadLeafPageGivenRecordKey(
                                        int f_intPageNo,
                                        ref string f_strSearchKey,
                                        ref B_PlusTree p_objTree,
                                        ref string f_strType)
        {
            bool blRetVal = false;

            EdbPage objEdbPg = EdbHelper.GetEdbPageInstance(f_intPageNo, m_appVariables);
            // Unlike the full page walk, this starts at tag 0, because the common key is needed to
            // rebuild each record key.
            int i32RecOffset = 4;
            int cnt = 0;
            short i16RecOff = 0;
            short i16ValFlg = 0;
            short i16Size = 0;

            Stream objInputStrm = null;
            BinaryReader objBinRead = null;
            byte[] btTag = new byte[4];
            byte[] btPgData = objEdbPg.pageBody;
            String strLocalKey = "";
            String strJoinedLocalKey = "";
            string strFullKey = "";
            try
            {
                objInputStrm = new MemoryStream(btPgData);
                objBinRead = new BinaryReader(objInputStrm);

                while (cnt < objEdbPg.m_pgHead.TagMicFree)
                {
                    try
                    {
                        if (m_appVariables.isStopEventRaised) //To check if thread is pausing or stopping, If so stop iterate
                        {
                            break;
                        }
                        objBinRead.BaseStream.Seek(m_appVariables.m_intPgBodySize - i32RecOffset, SeekOrigin.Begin);
                        btTag = objBinRead.ReadBytes(4);
                        if (ScanPageTag(ref btTag,
                                                     out i16RecOff,
                                                     out i16ValFlg,
                                                     out i16Size, m_appVariables.m_intPageSize))
                        {
                            if (i16RecOff < m_appVariables.m_intPageSize)
                            {
                                BranchRecord objBr = null;
                                if (cnt == 0)
                                    strFullKey = p_objTree.GetCommonPageKey(ref btPgData, i16RecOff, i16ValFlg, i16Size);
                                else
                                {
                                    strLocalKey = this.GetLocalPageKey(ref objEdbPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref strFullKey);
                                    strJoinedLocalKey = strLocalKey;

                                    //The stored key may lack the trailing indicator byte
                                    if (f_strSearchKey.Length == strLocalKey.Length + 2)
                                    {
                                        strJoinedLocalKey += "08";
                                    }
                                    if (f_strSearchKey == strJoinedLocalKey)
                                    {
                                        blRetVal = this.GetTableRecord(ref objEdbPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref f_strType, f_intPageNo);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                    }
                    i32RecOffset += 4; //Size of record tag
                    cnt++;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            finally
            {
                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                btTag = null;
                btPgData = null;
            }

            return blRetVal;
        }

        /// <summary>
        /// to get Local page key
        /// </summary>
        /// <param name="objEdbPg">Page</param>
        /// <param name="p_intRecOffset">Rec Offset</param>
        /// <param name="p_i16TagFlg">Tag Flag</param>
        /// <param name="p_i16Size">Size</param>
        /// <param name="m_strCommonKey">Key</param>
        /// <returns>Key</returns>
        public String GetLocalPageKey(ref EdbPage objEdbPg, ref Int16 p_intRecOffset, ref Int16 p_i16TagFlg, ref Int16 p_i16Size, ref string m_strCommonKey)
        {
            short i16KeyLen = 0;
            short i16TabIndicator = 0;
            byte[] btTmp = null;
            byte[] m_btPageData = null;
            String strLocalKey = "";
            String strFullKey = "";

            Stream objInputStrm = null;
            Stream objInputStrm1 = null;
            BinaryReader objBinRead = null;
            BinaryReader objBinRead1 = null;
            try
            {
                objInputStrm = new MemoryStream(objEdbPg.pageBody);
                objBinRead = new BinaryReader(objInputStrm);

                objBinRead.BaseStream.Seek(p_intRecOffset, SeekOrigin.Begin);

                m_btPageData = objBinRead.ReadBytes(p_i16Size);
                if (m_btPageData.Length != 0)
                {
                    objInputStrm1 = new MemoryStream(m_btPageData);
                    objBinRead1 = new BinaryReader(objInputStrm1);

                    if (m_appVariables.m_intPageSize == 32 * 1024
                        || m_appVariables.m_intPageSize == 16 * 1024)
                    {
                        UInt16 i16TagFlag = objBinRead1.ReadUInt16();
                        p_i16TagFlg = (Int16)EdbTable.GetPageTagFlag(ref i16TagFlag);
                        objBinRead1.BaseStream.Position -= 2;
                    }

                    if ((p_i16TagFlg & 0x04) == 0x04)
                        i16KeyLen = (short)(objBinRead1.ReadInt16() & 0x1FFF);

                    i16TabIndicator = (short)(objBinRead1.ReadInt16() & 0x1FFF);

                    if (i16TabIndicator < 0)
                        throw new EdbException(0xE0000004,
                                                    "Invalid key-size value in record");

                    if (i16TabIndicator != 0)
                    {
                        btTmp = objBinRead1.ReadBytes(i16TabIndicator);
                        strLocalKey = System.BitConverter.ToString(btTmp);
                        strLocalKey = strLocalKey.Replace("-", "");
                    }
                    if (i16KeyLen != 0)
                        strFullKey = m_strCommonKey.Substring(0, i16KeyLen * 2);

                    strFullKey += strLocalKey;
                }
            }
            catch (EdbException eExe)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info("Error :" + eExe.m_uintErrorCode + " " + eExe.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Info(eExe.StackTrace.ToString());
            }
            catch (Exception exc)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exc.StackTrace);
            }
            finally
            {
                btTmp = null;
                m_btPageData = null;

                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                if (objBinRead1 != null)
                {
                    objBinRead1.Close();
                    objBinRead1 = null;
                }
                if (objInputStrm1 != null)
                {
                    objInputStrm1.Close();
                    objInputStrm1 = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
            }
            return (strFullKey);
        }

        /// <summary>
        /// To get leaf page record given Index Key
        /// </summary>
        /// <param name="p_intPageNo">Page Number</param>
        /// <param name="p_strSearchKey">Key to be searched</param>
        /// <param name="p_objTree">B Tree</param>
        /// <param name="p_strColType">Type of the column</param>
        /// <param name="p_blIsCompressed">whether compressed</param>
        /// <param name="p_intLongValSize">Long value size</param>
        /// <param name="p_strData">Data</param>
        /// <returns>status</returns>
        private bool GetLongLeafPageRecGivenIdxKey(int p_intPageNo,
                                                        ref string p_strSearchKey,
                                                        ref B_PlusTree p_objTree,
                                                        ref string p_strColType,
                                                        ref bool p_blIsCompressed, string p_strColName,
                                                        out int p_intLongValSize, out string p_strData)
        {
            bool blRetVal = false;
            p_strData = "";
            p_intLongValSize = 0;

            Stream objInputStrm = null;
            BinaryReader objBinRead = null;
            byte[] btTag = null;
            byte[] btPgData = null;
            try
            {

                EdbPage objEdbPg = EdbHelper.GetEdbPageInstance(p_intPageNo, m_appVariables);

                int i32RecOffset = 4;
                int cnt = 0;
                short i16RecOff = 0;
                short i16ValFlg = 0;
                short i16Size = 0;
                btTag = new byte[4];
                btPgData = objEdbPg.pageBody;
                String strLocalKey = "";
                String strFullKey = "";

                objInputStrm = new MemoryStream(btPgData);
                objBinRead = new BinaryReader(objInputStrm);

                while (cnt < objEdbPg.m_pgHead.TagMicFree)
                {
                    try
                    {
                        objBinRead.BaseStream.Seek(m_appVariables.m_intPgBodySize - i32RecOffset, SeekOrigin.Begin);
                        btTag = objBinRead.ReadBytes(4);
                        if (ScanPageTag(ref btTag,
                                                     out i16RecOff,
                                                     out i16ValFlg,
                                                     out i16Size, m_appVariables.m_intPageSize))
                        {
                            if (i16RecOff < m_appVariables.m_intPageSize)
                            {
                                if (cnt == 0)
                                    strFullKey = p_objTree.GetCommonPageKey(ref btPgData, i16RecOff, i16ValFlg, i16Size);
                                else
                                {
                                    strLocalKey = this.GetLocalPageKey(ref objEdbPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref strFullKey);
                                    if (m_strTableName == "1-23")
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Full Key ->" + strLocalKey);
                                    }

                                    // Keys are compared as hex strings of equal length, so a
                                    // shorter local key is left-padded with zeros. For example,
                                    // "2D2000000000" becomes "00002D2000000000" to match a
                                    // 16-digit search key.
                                    if (strLocalKey.Length < p_strSearchKey.Length)
                                    {
                                        for (;strLocalKey.Length != p_strSearchKey.Length; strLocalKey = "0" + strLocalKey)
                                        {

                                        }
                                    }
                                    if (p_strSearchKey == strLocalKey)
                                    {
                                        p_strData = this.GetLongValueRecord(ref objEdbPg, ref i16RecOff, ref i16ValFlg,
                                                                            ref i16Size, ref p_strColType,
                                                                            ref p_intLongValSize, ref p_blIsCompressed, p_strColName);
                                        blRetVal = true;
                                        break;
                                    }
                                }
                            }
                        }
                        i32RecOffset += 4; //Size of record tag
                        cnt++;
                    }
                    catch (Exception exc)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            finally
            {
                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                btTag = null;
                btPgData = null;
            }
            return blRetVal;
        }
        /// <summary>
        /// Overload for an already loaded page. Binary types go through GetLongValueRecordInBytes
        /// and return bytes in p_longData; other types return text. p_longData is set in the
        /// finally block, so it is assigned even when decoding throws.
        /// </summary>
        private bool GetLongLeafPageRecGivenIdxKey(
            ref EdbPage f_objLeafPg,
            int p_intPageNo,
            ref string p_strSearchKey,
                                                        ref B_PlusTree p_objTree,
                                                        ref string p_strColType,
                                                        ref bool p_blIsCompressed,
                                                        string p_strColName,
                                                        out int p_intLongValSize,
                                                        out string p_strData,
                                                        out byte[] p_longData)
        {
            bool blRetVal = false;
            p_strData = "";
            p_intLongValSize = 0;

            Stream objInputStrm = null;
            BinaryReader objBinRead = null;
            byte[] btTag = null;
            byte[] btPgData = null;
            byte[] p_tdData = null;
            try
            {
                int i32RecOffset = 4;
                int cnt = 0;
                short i16RecOff = 0;
                short i16ValFlg = 0;
                short i16Size = 0;
                btTag = new byte[4];
                btPgData = f_objLeafPg.pageBody;
                String strLocalKey = "";
                String strFullKey = "";
                String strDisplayKey = "";

                objInputStrm = new MemoryStream(btPgData);
                objBinRead = new BinaryReader(objInputStrm);

                while (cnt < f_objLeafPg.m_pgHead.TagMicFree)
                {
                    try
                    {
                        objBinRead.BaseStream.Seek(m_appVariables.m_intPgBodySize - i32RecOffset, SeekOrigin.Begin);
                        btTag = objBinRead.ReadBytes(4);
                        if (ScanPageTag(ref btTag,
                                                     out i16RecOff,
                                                     out i16ValFlg,
                                                     out i16Size, m_appVariables.m_intPageSize))
                        {
                            if (i16RecOff < m_appVariables.m_intPageSize)
                            {
                                BranchRecord objBr = null;
                                if (cnt == 0)
                                    strFullKey = p_objTree.GetCommonPageKey(ref btPgData, i16RecOff, i16ValFlg, i16Size);
                                else
                                {
                                    strLocalKey = this.GetLocalPageKey(ref f_objLeafPg, ref i16RecOff, ref i16ValFlg, ref i16Size, ref strFullKey);
                                    if (m_strTableName == "1-23")
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Full Key ->" + strLocalKey);
                                    }
                                    if (strLocalKey.Length < p_strSearchKey.Length)
                                    {
                                        for (;strLocalKey.Length != p_strSearchKey.Length; strLocalKey = "0" + strLocalKey)
                                        {

                                        }
                                    }
                                    if (p_strSearchKey == strLocalKey)
                                    {
                                        if (p_strColType == "JET_coltypBinary" || p_strColType == "JET_coltypLongBinary")
                                        {
                                            p_strData = this.GetLongValueRecordInBytes(ref f_objLeafPg, ref i16RecOff, ref i16ValFlg,
                                                                           ref i16Size, ref p_strColType,
                                                                           ref p_intLongValSize, ref p_blIsCompressed, p_strColName, out p_tdData);
                                        }
                                        else
                                        {
                                            p_strData = this.GetLongValueRecord(ref f_objLeafPg, ref i16RecOff, ref i16ValFlg,
                                                                           ref i16Size, ref p_strColType,
                                                                           ref p_intLongValSize, ref p_blIsCompressed, p_strColName);
                                        }
                                        blRetVal = true;
                                        break;
                                    }
                                }
                            }
                        }
                        i32RecOffset += 4; //Size of record tag
                        cnt++;
                    }
                    catch (Exception exc)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(exc.StackTrace);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            finally
            {
                if (objInputStrm != null)
                {
                    objInputStrm.Close();
                    objInputStrm = null;
                }
                if (objBinRead != null)
                {
                    objBinRead.Close();
                    objBinRead = null;
                }
                btTag = null;
                btPgData = null;
                p_longData = p_tdData;
            }
            return blRetVal;
        }
        #endregion Find
    }
}

/*
 * Holds one mailbox folder or public folder found while scanning a database file, and turns its
 * items into recovered objects. SetFields fills the folder from one folder-table row, stores it in
 * its mailbox's or the public store's folder table, and links it under its parent; a placeholder
 * parent is created when the parent has not been read yet. GetFolderItems reads the folder's view
 * rows, which GetMessageAsEML and the property helpers then query for list data such as sender and
 * subject. Each Get method marks an item index in a shared map and calls EdbTable.FindRecord to
 * read the record. Most then take the stored object through GetGenericMessage, which also clears
 * the index from the maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Real folders get their identity from SetFields. Placeholder parents made by the
    /// AddChildFolder methods carry only the dummy flag, a name of "Dummy" plus the parent ID, and
    /// the IDs of the children seen so far.
    /// </summary>
    [Serializable()]
    public class EdbFolder
    {

        public delegate void PopulateFolderItems(int count);
        /// <summary>
        /// Raised only through f_objViewTable_PopulateItems, which checks for subscribers first, so
        /// raising it with none attached does nothing.
        /// </summary>
        public event PopulateFolderItems PopulateItemCount;

        int counter = 0;

        /// <summary>
        /// Shared state for the whole scan: format version, page size, public-folder and stop
        /// flags, the mailbox and public folder tables, the message maps and their lock. Nearly
        /// every method here reads it, so the constructor's argument must not be null for anything
        /// beyond the plain property accessors to work.
        /// </summary>
        public EdbEngine.ApplicationVariables m_appVariables = null;
        #region Private Data Members

        /// <summary>
        /// Per-instance GUID from the constructor; it does not come from the database, so
        /// placeholder folders get one too.
        /// </summary>
        private Guid m_guidInternalFolderId;
        private string m_strSpecialFolderNumber;
        private string m_strFolderPath;
        /// <summary>
        /// Cached view rows for this folder, assigned by GetFolderItems under formats other than
        /// EXCHANGE2013. GetMessageAsEML and the Set*Properties helpers select from it and skip
        /// their lookups while it is null.
        /// </summary>
        internal DataTable m_dtabItems;
        /// <summary>
        /// Folder table keyed by folder ID that only the two-argument AddChildFolder reads and
        /// writes. The other linking methods use the mailbox's MailBoxFolders or the public store's
        /// PublicFolders instead.
        /// </summary>
        private Hashtable m_hshAllFolderList;
        /// <summary>
        /// IDs of direct child folders, filled by the AddChildFolder variants on the parent. When
        /// SetFields replaces an earlier entry stored under the same ID, it copies that entry's IDs
        /// in here, so children read before their parent are kept.
        /// </summary>
        public ArrayList alistSubFolderIds;
        private Hashtable m_hshPsuedoIndexControl;
        private string m_strFolderName;
        /// <summary>
        /// Folder ID as set by SetFields, as hex text when the column held bytes. It is the key
        /// this folder is stored under and the value its children hold in strParentNodeId.
        /// </summary>
        private string m_strFolderID;
        /// <summary>
        /// Key into m_appVariables.hshMailbox; the strMailboxId property wraps this same field.
        /// </summary>
        public string m_strMailboxId;
        private int m_intFolderType;
        private string m_strContainerClass;
        private int m_intContentCount;
        private int m_intContentUnreadCount;
        private int m_intSubFolderCount;
        private int m_intDeletedMsgCnt;
        private int m_intDeletedFolderCount;
        /// <summary>
        /// ID of the parent folder. The three-argument AddChildFolder compares it with the
        /// mailbox's own ID to decide whether the folder is top level.
        /// </summary>
        private string m_strParentNodeId;
        private ulong m_i64RowVersion;
        private int m_intInternetArticleNumber;
        /// <summary>
        /// True for placeholder parents made by the AddChildFolder methods before the real parent
        /// row has been read.
        /// </summary>
        internal bool m_boolIsDummy;

        #endregion
        public int logCount = 1;

        #region Public Properties

        internal Guid InternalFolderId
        {
            get
            {
                return m_guidInternalFolderId;
            }
            set
            {
                m_guidInternalFolderId = value;
            }
        }

        /// <summary>
        /// Set only by the two-argument SetFields from its SpecialFolderNumber column, and passed
        /// on to AddChildFolder_2013.
        /// </summary>
        public string SpecialFolderNumber
        {
            get
            {
                return m_strSpecialFolderNumber;
            }
            set
            {
                m_strSpecialFolderNumber = value;
            }
        }

        public string FolderPath
        {
            get
            {
                return m_strFolderPath;
            }
            set
            {
                m_strFolderPath = value;
            }
        }

        /// <summary>
        /// Only the reference is read-only outside the assembly; the table itself stays mutable,
        /// and the two-argument AddChildFolder adds placeholders to it.
        /// </summary>
        public Hashtable hshAllFolderList
        {
            get
            {
                return m_hshAllFolderList;
            }
            internal set
            {
                m_hshAllFolderList = value;
            }
        }

        public Hashtable hshPsuedoIndexControl
        {
            get
            {
                return m_hshPsuedoIndexControl;
            }
            internal set
            {
                m_hshPsuedoIndexControl = value;
            }
        }

        public string strFolderName
        {
            get
            {
                return m_strFolderName;
            }
            set
            {
                m_strFolderName = value;
            }

        }

        public string strFolderID
        {
            get
            {
                return m_strFolderID;
            }
            set
            {
                m_strFolderID = value;
            }
        }

        /// <summary>
        /// Reads and writes the same field as the public m_strMailboxId.
        /// </summary>
        public string strMailboxId
        {
            get
            {
                return m_strMailboxId;
            }
            set
            {
                m_strMailboxId = value;
            }
        }

        /// <summary>
        /// Set by SetFields from the L3601 column through Convert.ToInt32. A non-numeric value
        /// throws there, and that column is logged and skipped.
        /// </summary>
        public int intFolderType
        {
            get
            {
                return m_intFolderType;
            }
            set
            {
                m_intFolderType = value;
            }
        }

        public string strContainerClass
        {
            get
            {
                return m_strContainerClass;
            }
            set
            {
                m_strContainerClass = value;
            }
        }

        public int ContentCount
        {
            get
            {
                return m_intContentCount;
            }
            set
            {
                m_intContentCount = value;
            }
        }

        public int ContentUnreadCount
        {
            get
            {
                return m_intContentUnreadCount;
            }
            set
            {
                m_intContentUnreadCount = value;
            }
        }

        public int SubFolderCount
        {
            get
            {
                return m_intSubFolderCount;
            }
            set
            {
                m_intSubFolderCount = value;
            }
        }

        public int DeletedMsgCount
        {
            get
            {
                return m_intDeletedMsgCnt;
            }
            set
            {
                m_intDeletedMsgCnt = value;
            }
        }

        public int DeletedFolderCount
        {
            get
            {
                return m_intDeletedFolderCount;
            }
            set
            {
                m_intDeletedFolderCount = value;
            }
        }

        public string strParentNodeId
        {
            get
            {
                return m_strParentNodeId;
            }
            set
            {
                m_strParentNodeId = value;
            }
        }

        public ulong RowVersion
        {
            get
            {
                return m_i64RowVersion;
            }
            set
            {
                m_i64RowVersion = value;
            }
        }

        public int InternetArticleNumber
        {
            get
            {
                return m_intInternetArticleNumber;
            }
            set
            {
                m_intInternetArticleNumber = value;
            }
        }

        #endregion

        #region Constructor


        /// <summary>
        /// Allocates the folder's own tables and child list so the linking methods can add to them
        /// at once, and stores the shared state and placeholder flag. It also gives the instance a
        /// fresh random GUID. Folder data stays empty until SetFields fills it.
        /// </summary>
        internal EdbFolder(bool p_boolIsDummy, EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = null;
            m_hshAllFolderList = new Hashtable();
            m_hshPsuedoIndexControl = new Hashtable();
            m_appVariables = p_appVariables;
            m_boolIsDummy = p_boolIsDummy;
            alistSubFolderIds = new ArrayList();
            InternalFolderId = new Guid();
            InternalFolderId = System.Guid.NewGuid();
        }

        #endregion


        #region Public Member Functions
        /// <summary>
        /// Recovers one item as an EML file and returns its path in p_strEmlPath. Before FindRecord
        /// runs, the index is entered in the shared message map with the RECOVER_AS_EML marker.
        /// After a successful lookup, the entry's value is read back as the path string, and the
        /// entry is then removed. An index already present in the map returns false with an empty
        /// path and no lookup.
        /// </summary>
        public bool GetMessageAsEML(string p_strMessageIndex, bool p_blIsPartial, out string p_strEmlPath)
        {
            bool boolRetVal = false;
            p_strEmlPath = "";
            // Starting message class handed to FindRecord by reference; whatever value comes back
            // is not used here.
            string p_strMessageClass = "IPM.Note";
            string tableName = "";

            try
            {
                if (!m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                {
                    MsgParam outParam = new MsgParam();
                    outParam.boolIsPartial = p_blIsPartial;

                    #region Populate Sender and Subject
                    // Sender and subject come from the first cached view row matching both this
                    // folder's ID and the index. Any failure here, including a missing cache,
                    // leaves them unset without stopping the recovery.
                    try
                    {
                        if (this.m_dtabItems != null)
                        {
                            // Filtering on FolderID as well as Id picks this folder's row even
                            // when the cached table holds rows of several folders.
                            DataRow[] rows = this.m_dtabItems.Select("FolderID = '" + this.strFolderID + "' and Id = '" + p_strMessageIndex + "'");

                            if (rows != null)
                            {
                                if (rows.Length > 0)
                                {
                                    DataRow row = rows[0];
                                    outParam.strFrom = row["From"].ToString();
                                    outParam.strSubject = row["Subject"].ToString();
                                }
                            }
                        }
                    }
                    catch (System.Exception)
                    {
                        //Eats the exception
                    }

                    #endregion
                    // Hashtable.Add throws when the key is already present, for instance when
                    // another thread added it after the check above. The outer catch then logs it
                    // and the method returns false.
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        m_appVariables.m_hshMessageMap.Add(p_strMessageIndex, enmMessageRecoveryAs.RECOVER_AS_EML);
                    }
                    // With 32768-byte pages, the body table is named per mailbox, or per folder
                    // during a public folder scan, from the ID formatted by
                    // EdbMailbox.GetFormattedId. Any other page size uses the single "Msg" table.
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                        {
                            tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                        }
                        else
                        {
                            tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                        }
                    }
                    else
                    {
                        tableName = "Msg";
                    }

                    // FindRecord searches the chosen table for the index and fills outParam; its
                    // result decides whether a path is read back below.
                    boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);
                    // The map value is read as a path only after a successful lookup. The entry is
                    // then removed whether or not the lookup succeeded, so a later call can
                    // recover the same index again.
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        if (boolRetVal == true)
                        {
                            if (m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                            {
                                p_strEmlPath = (string)m_appVariables.m_hshMessageMap[p_strMessageIndex];
                            }
                        }
                        m_appVariables.m_hshMessageMap.Remove(p_strMessageIndex);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                // Errors are logged with the index and the result stays false. On this path a map
                // entry added above is not removed, so later calls for the same index return false
                // at the first check.
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message + " MessageIndex : " + p_strMessageIndex);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }

            return boolRetVal;
        }

        /// <summary>
        /// Recovers one mail item as an in-memory message object, together with its record offset
        /// and attachment offsets. p_itemArray holds the item index at 0. Under the EXCHANGE2013
        /// format it also holds a link value at 1, which is used as the lookup key when present.
        /// The index is marked RECOVER_AS_EDB_MESSAGE_OBJ, FindRecord reads the record, and
        /// GetGenericMessage collects the result and clears the entry. The outputs stay null and
        /// the result false when the index is empty, already mapped, or not found.
        /// </summary>
        public bool GetMessageAsObject(object[] p_itemArray, bool p_blIsPartial, out TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, out EdbEngine.EdbMessageOffset p_edbMessageOffset,out ArrayList p_attachOffsetList)
        {
            bool boolRetVal = false;
            p_genericMessageItem = null;
            p_edbMessageOffset = null;
            p_attachOffsetList = null;
            string p_strMessageIndex = string.Empty;
            string p_strMessageLink = string.Empty;

            string p_strMessageClass = "IPM.Note";
            string tableName = "";

            try
            {
                if (p_itemArray[0]!=null)
                    p_strMessageIndex = p_itemArray[0].ToString();
                // Under EXCHANGE2013 the array needs at least two elements. A shorter one throws
                // here, and the catch logs it and returns false.
                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && p_itemArray[1] != null )
                    p_strMessageLink = p_itemArray[1].ToString();

                // A null or empty index ends the call with false and null outputs, without
                // touching the map.
                if (!string.IsNullOrEmpty(p_strMessageIndex))
                {
                    if (!m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                    {

                        MsgParam outParam = new MsgParam();
                        outParam.boolIsPartial = p_blIsPartial;

                        // The indexer is used instead of Add, so a key inserted by another thread
                        // after the check is overwritten rather than throwing.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }

                        // Under EXCHANGE2013, records live in a per-mailbox table named with the
                        // raw mailbox ID. Other formats follow the same page-size rule as
                        // GetMessageAsEML.
                        if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                        {
                            #region edb 2007
                            if (m_appVariables.m_intPageSize == 32768)
                            {
                                if (m_appVariables.isPublicFolderScan)
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                                }
                                else
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                                }
                            }
                            else
                            {
                                tableName = "Msg";
                            }
                            #endregion
                        }
                        else
                        {
                            #region edb 2013
                            tableName = "Message_" + strMailboxId;
                            #endregion
                        }



                        // The link is only the lookup key. The map entry stays keyed by the index,
                        // and that is the key GetGenericMessage looks up afterwards.
                        if(m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !string.IsNullOrEmpty(p_strMessageLink))
                        {
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageLink, ref outParam, ref p_strMessageClass, m_appVariables);
                        }
                        else
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);

                        // The result is collected only if the entry is still in the map after
                        // FindRecord. A failed lookup leaves the marker in place, because only
                        // GetGenericMessage removes it on this path.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            if (boolRetVal == true && m_appVariables.m_hshMessageMap.Contains(p_strMessageIndex))
                            {
                                GetGenericMessage(p_strMessageIndex, ref p_genericMessageItem, ref p_edbMessageOffset,ref p_attachOffsetList , ref outParam, ref m_appVariables.m_hshMessageMap, enmHashMap.MAIL);
                            }
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {
                // Any exception, including one from GetGenericMessage, forces false even after a
                // successful lookup. Outputs that were already assigned keep their values.
                boolRetVal = false;
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message + " MessageIndex : " + p_strMessageIndex);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Turns the object stored for an index into the caller's outputs. It first reads
        /// m_hshAlternateMap and casts the value to each of the six item types, so only the
        /// matching type is non-null. If the type named by p_hashMapValue is still missing, it
        /// looks for that one type in p_hashMap. Both maps lose the index at the end, so each
        /// result is handed out once.
        /// </summary>
        internal void GetGenericMessage(string p_strMessageIndex, ref TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, ref EdbEngine.EdbMessageOffset p_edbMessageOffset, ref ArrayList p_attachOffsetList, ref MsgParam objParam, ref Hashtable p_hashMap, enmHashMap p_hashMapValue)
        {
            EmailItemWorker p_objEdbEmail = m_appVariables.m_hshAlternateMap[p_strMessageIndex] as EmailItemWorker;
            EdbCalendar p_objEdbCalendar = m_appVariables.m_hshAlternateMap[p_strMessageIndex] as EdbCalendar;
            EdbJounal p_objEdbJournal = m_appVariables.m_hshAlternateMap[p_strMessageIndex] as EdbJounal;
            EdbTask p_objEdbTask = m_appVariables.m_hshAlternateMap[p_strMessageIndex] as EdbTask;
            EdbContact p_objEdbContact = m_appVariables.m_hshAlternateMap[p_strMessageIndex] as EdbContact;
            EdbNote p_objEdbNote = m_appVariables.m_hshAlternateMap[p_strMessageIndex] as EdbNote;

            // Only the kind named by p_hashMapValue is searched for in p_hashMap; a value of any
            // other type stored there is not picked up.
            switch (p_hashMapValue)
            {
                case enmHashMap.MAIL:
                    if (p_objEdbEmail == null)
                    {
                        p_objEdbEmail = p_hashMap[p_strMessageIndex] as EmailItemWorker;
                    }
                    break;
                case enmHashMap.CALENDAR:
                    if (p_objEdbCalendar == null)
                        p_objEdbCalendar = p_hashMap[p_strMessageIndex] as EdbCalendar;
                    break;
                case enmHashMap.JOURNAL:
                    if (p_objEdbJournal == null)
                        p_objEdbJournal = p_hashMap[p_strMessageIndex] as EdbJounal;
                    break;
                case enmHashMap.TASK:
                    if (p_objEdbTask == null)
                        p_objEdbTask = p_hashMap[p_strMessageIndex] as EdbTask;
                    break;
                case enmHashMap.CONTACT:
                    if (p_objEdbContact == null)
                        p_objEdbContact = p_hashMap[p_strMessageIndex] as EdbContact;
                    break;
                case enmHashMap.NOTE:
                    if (p_objEdbNote == null)
                        p_objEdbNote = p_hashMap[p_strMessageIndex] as EdbNote;
                    break;
            }

            // If more than one variable is set, email wins, then calendar, journal, task, contact
            // and note. Email, calendar, journal and task first copy list-view properties from the
            // cached rows; contact and note are returned as found. With no object found, the ref
            // outputs keep the values the caller passed in.
            if (p_objEdbEmail != null)
            {
                SetMailProperties(p_strMessageIndex, objParam, ref p_objEdbEmail);
                p_genericMessageItem = p_objEdbEmail.m_oMail;
                p_edbMessageOffset = p_objEdbEmail.m_edbMessageOffset;
                p_attachOffsetList = p_objEdbEmail.m_attachOffsetList;
            }
            else if (p_objEdbCalendar != null)
            {
                SetCalendarProperties(p_strMessageIndex, ref p_objEdbCalendar);
                p_genericMessageItem = p_objEdbCalendar.m_oCalendar;
                p_edbMessageOffset = p_objEdbCalendar.m_edbMessageOffset;
                p_attachOffsetList = p_objEdbCalendar.m_attachOffsetList;
            }
            else if (p_objEdbJournal != null)
            {
                this.SetJournalProperties(p_strMessageIndex, ref p_objEdbJournal);
                p_genericMessageItem = p_objEdbJournal.m_oJournal;
                p_edbMessageOffset = p_objEdbJournal.m_edbMessageOffset;
                p_attachOffsetList = p_objEdbJournal.m_attachOffsetList;
            }
            else if (p_objEdbTask != null)
            {
                SetTaskProperties(p_strMessageIndex, ref p_objEdbTask);
                p_genericMessageItem = p_objEdbTask.m_oTaskItem;
                p_edbMessageOffset = p_objEdbTask.m_edbMessageOffset;
                p_attachOffsetList = p_objEdbTask.m_attachOffsetList;
            }
            else if (p_objEdbContact != null)
            {
                p_genericMessageItem = p_objEdbContact.m_oContact;
                p_edbMessageOffset = p_objEdbContact.m_edbMessageOffset;
                p_attachOffsetList = p_objEdbContact.m_attachOffsetList;
            }
            else if (p_objEdbNote != null)
            {
                p_genericMessageItem = p_objEdbNote.m_oNoteItem;
                p_edbMessageOffset = p_objEdbNote.m_edbMessageOffset;
                p_attachOffsetList = p_objEdbNote.m_attachOffsetList;
            }


            // Both removals run whether or not an object was found, so the index leaves both maps
            // either way.
            if (m_appVariables.m_hshAlternateMap.ContainsKey(p_strMessageIndex))
                m_appVariables.m_hshAlternateMap.Remove(p_strMessageIndex);

            if (p_hashMap.ContainsKey(p_strMessageIndex))
                p_hashMap.Remove(p_strMessageIndex);
        }

        /// <summary>
        /// Copies list-view properties into a mail item from the cached row matching this folder
        /// and index, and overwrites objParam's sender and subject from that row. This runs only
        /// for formats other than EXCHANGE2013 and only while the cache exists. Errors are logged
        /// and swallowed, so the item is still returned.
        /// </summary>
        private void SetMailProperties(string p_strMessageIndex, MsgParam objParam, ref EmailItemWorker p_emailItemWorker)
        {
            try
            {
                DataRow[] rows = null;
                DataRow row = null;

                if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                {
                    if (this.m_dtabItems != null)
                    {
                        rows = this.m_dtabItems.Select("FolderID = '" + this.strFolderID + "' and Id = '" + p_strMessageIndex + "'");
                        if (rows != null)
                        {
                            if (rows.Length > 0)
                            {
                                row = rows[0];
                                objParam.strFrom = row["From"].ToString();
                                objParam.strSubject = row["Subject"].ToString();
                            }
                        }

                        // Called even when no row matched; row is then null, and
                        // SetPropertiesFromViewTable receives null.
                        p_emailItemWorker.SetPropertiesFromViewTable(row);
                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Same flow as GetMessageAsObject, but for appointments. The in-progress marker lives in
        /// EdbCalendar's static map, which this method reads and writes without taking a lock.
        /// After collection, the converter helper flags and expands recurring appointments and sets
        /// the time zone.
        /// </summary>
        public bool GetCalendar(object[] p_itemArray, out TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, out EdbEngine.EdbMessageOffset p_edbMessageOffset, out  ArrayList p_attachOffsetList)
        {
            bool boolRetVal = false;
            string p_strMessageClass = "IPM.Appointment";
            p_genericMessageItem = null;
            p_edbMessageOffset = null;
            p_attachOffsetList = null;

            string tableName = "";
            string p_strMessageIndex = string.Empty;
            string p_strMessageLink = string.Empty;
            try
            {
                if (p_itemArray[0] != null)
                    p_strMessageIndex = p_itemArray[0].ToString();
                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && p_itemArray[1] != null)
                    p_strMessageLink = p_itemArray[1].ToString();

                if (!string.IsNullOrEmpty(p_strMessageIndex))
                {
                    // An index already in the calendar map returns false with null outputs and no
                    // lookup.
                    if (!EdbCalendar.m_hshCalendarMap.Contains(p_strMessageIndex))
                    {
                        if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                        {

                            if (m_appVariables.m_intPageSize == 32768)
                            {
                                if (m_appVariables.isPublicFolderScan)
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                                }
                                else
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                                }
                            }
                            else
                            {
                                tableName = "Msg";
                            }

                        }
                        else
                        {
                            tableName = "Message_" + strMailboxId;
                        }

                        MsgParam outParam = new MsgParam();

                        // The marker is written before FindRecord so the map holds the index while
                        // the record is read. The check below requires the entry to still be
                        // present before GetGenericMessage removes it.
                        EdbCalendar.m_hshCalendarMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;

                        if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !string.IsNullOrEmpty(p_strMessageLink))
                        {
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageLink, ref outParam, ref p_strMessageClass, m_appVariables);
                        }
                        else
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);

                        if (boolRetVal == true && EdbCalendar.m_hshCalendarMap.Contains(p_strMessageIndex))
                        {
                            GetGenericMessage(p_strMessageIndex, ref p_genericMessageItem, ref p_edbMessageOffset, ref p_attachOffsetList, ref outParam, ref EdbCalendar.m_hshCalendarMap, enmHashMap.CALENDAR);
                        }
                        // This runs whether or not an item was found. The cast yields null for no
                        // item or for a non-appointment, and both post-processing steps are then
                        // skipped.
                        TORTEZA.SysReader2Helper.SysReader2CommanMethods objConvertItems = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                        var p_objAppointmentItem = p_genericMessageItem as TORTEZA.SysMessagingItems.AppointmentItem;
                        if (p_objAppointmentItem != null)
                        {
                            // A non-null RecurrenceState is what marks the appointment as
                            // recurring, and setRecuurence is called only then. setTimeZone runs
                            // for every appointment returned.
                            if (p_objAppointmentItem.RecurrenceState != null)
                            {
                                p_objAppointmentItem.IsRecurring = true;
                                objConvertItems.setRecuurence(p_objAppointmentItem);
                            }

                            objConvertItems.setTimeZone(ref p_objAppointmentItem);
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Copies list-view properties into a calendar object from the first cached row with the
        /// given Id. Unlike the mail and task helpers, it filters on Id alone and not on FolderID.
        /// It has no try block, so an exception reaches GetCalendar's catch.
        /// </summary>
        private void SetCalendarProperties(string p_strMessageIndex, ref EdbCalendar p_objEdbCalendar)
        {
            if (this.m_dtabItems != null)
            {
                DataRow[] rows = this.m_dtabItems.Select("Id = '" + p_strMessageIndex + "'");
                if (rows != null)
                {
                    if (rows.Length > 0)
                    {
                        DataRow row = rows[0];

                        if(p_objEdbCalendar != null)
                            p_objEdbCalendar.SetPropertiesFromViewTable(row);
                    }
                }
            }
        }

        /// <summary>
        /// Contact counterpart of GetCalendar, using EdbContact's static map and the contact
        /// message class. The returned object gets no view-table properties and no post-processing.
        /// </summary>
        public bool GetContact(object[] p_itemArray, out TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, out EdbEngine.EdbMessageOffset p_edbMessageOffset,out ArrayList p_attachOffsetList)
        {
            bool boolRetVal = false;
            string p_strMessageClass = "IPM.Contact";
            p_genericMessageItem = null;
            p_edbMessageOffset = null;
            p_attachOffsetList = null;

            string tableName = "";
            string p_strMessageIndex = string.Empty;
            string p_strMessageLink = string.Empty;
            try
            {
                if (p_itemArray[0]!=null)
                    p_strMessageIndex = p_itemArray[0].ToString();
                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && p_itemArray[1] != null)
                    p_strMessageLink = p_itemArray[1].ToString();

                if (!string.IsNullOrEmpty(p_strMessageIndex))
                {

                    // Checked and written without the message-map lock; an index already present
                    // returns false with no lookup.
                    if (!EdbContact.m_hshContactMap.Contains(p_strMessageIndex))
                    {
                        if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                        {
                            if (m_appVariables.m_intPageSize == 32768)
                            {
                                if (m_appVariables.isPublicFolderScan)
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                                }
                                else
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                                }
                            }
                            else
                            {
                                tableName = "Msg";
                            }
                        }
                        else
                        {
                            tableName = "Message_" + strMailboxId;
                        }

                        MsgParam outParam = new MsgParam();
                        EdbContact.m_hshContactMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;

                        if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !string.IsNullOrEmpty(p_strMessageLink))
                        {
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageLink, ref outParam, ref p_strMessageClass, m_appVariables);
                        }
                        else
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);


                        if (boolRetVal == true && EdbContact.m_hshContactMap.Contains(p_strMessageIndex))
                        {
                            GetGenericMessage(p_strMessageIndex, ref p_genericMessageItem, ref p_edbMessageOffset, ref p_attachOffsetList, ref outParam, ref EdbContact.m_hshContactMap, enmHashMap.CONTACT);
                        }

                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }

            return boolRetVal;

        }

        /// <summary>
        /// Journal counterpart of GetContact, using EdbJounal's static map. GetGenericMessage fills
        /// the journal's list properties through SetJournalProperties.
        /// </summary>
        public bool GetJournal(object[] p_itemArray, out TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, out EdbEngine.EdbMessageOffset p_edbMessageOffset, out ArrayList p_attachOffsetList)
        {
            bool boolRetVal = false;
            string p_strMessageClass = "IPM.Journal";
            string tableName = "";
            p_genericMessageItem = null;
            p_edbMessageOffset = null;
            p_attachOffsetList = null;

            string p_strMessageIndex = string.Empty;
            string p_strMessageLink = string.Empty;
            try
            {
                if (p_itemArray[0]!=null)
                    p_strMessageIndex = p_itemArray[0].ToString();
                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && p_itemArray[1] != null)
                    p_strMessageLink = p_itemArray[1].ToString();

                if (!string.IsNullOrEmpty(p_strMessageIndex))
                {

                    if (!EdbJounal.m_hshJournalMap.Contains(p_strMessageIndex))
                    {
                        if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                        {
                            if (m_appVariables.m_intPageSize == 32768)
                            {
                                if (m_appVariables.isPublicFolderScan)
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                                }
                                else
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                                }
                            }
                            else
                            {
                                tableName = "Msg";
                            }
                        }
                        else
                        {
                            tableName = "Message_" + strMailboxId;
                        }

                        MsgParam outParam = new MsgParam();
                        EdbJounal.m_hshJournalMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;

                        if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !string.IsNullOrEmpty(p_strMessageLink))
                        {
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageLink, ref outParam, ref p_strMessageClass, m_appVariables);
                        }
                        else
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);

                        if (boolRetVal == true && EdbJounal.m_hshJournalMap.Contains(p_strMessageIndex))
                        {
                            GetGenericMessage(p_strMessageIndex, ref p_genericMessageItem, ref p_edbMessageOffset,ref p_attachOffsetList, ref outParam, ref EdbJounal.m_hshJournalMap, enmHashMap.JOURNAL);
                        }

                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Matches the cached row on Id only, and applies it only with 32768-byte pages; with any
        /// other page size the journal keeps the properties it already had. A null journal or cache
        /// skips all work, and errors are logged here instead of being passed on.
        /// </summary>
        private void SetJournalProperties(string p_strMessageIndex, ref EdbJounal p_objEdbJournal)
        {
            try
            {
                if (this.m_dtabItems != null && p_objEdbJournal != null)
                {
                    DataRow[] rows = null;
                    DataRow row = null;

                    rows = this.m_dtabItems.Select("Id = '" + p_strMessageIndex + "'");

                    if (rows != null)
                    {
                        if (rows.Length > 0)
                        {
                            row = rows[0];
                            if (m_appVariables.m_intPageSize == 32768)
                                p_objEdbJournal.SetPropertiesFromViewTable(row);
                        }
                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
        }

        /// <summary>
        /// Sticky-note counterpart of GetContact, keyed in EdbNote.f_hshNoteMap. Notes are returned
        /// without view-table properties.
        /// </summary>
        public bool GetNote(object[] p_itemArray, out TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, out EdbEngine.EdbMessageOffset p_edbMessageOffset, out ArrayList p_attachOffsetList)
        {
            bool boolRetVal = false;
            string p_strMessageClass = "IPM.StickyNote";
            string tableName = "";
            p_genericMessageItem = null;
            p_edbMessageOffset = null;
            p_attachOffsetList = null;

            string p_strMessageIndex = string.Empty;
            string p_strMessageLink = string.Empty;
            try
            {
                if (p_itemArray[0] != null)
                    p_strMessageIndex = p_itemArray[0].ToString();
                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && p_itemArray[1] != null)
                    p_strMessageLink = p_itemArray[1].ToString();

                if (!string.IsNullOrEmpty(p_strMessageIndex))
                {

                    if (!EdbNote.f_hshNoteMap.Contains(p_strMessageIndex))
                    {
                        if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                        {
                            if (m_appVariables.m_intPageSize == 32768)
                            {
                                if (m_appVariables.isPublicFolderScan)
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                                }
                                else
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                                }
                            }
                            else
                            {
                                tableName = "Msg";
                            }
                        }
                        else
                        {
                            tableName = "Message_" + strMailboxId;
                        }

                        MsgParam outParam = new MsgParam();
                        EdbNote.f_hshNoteMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;

                        if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !string.IsNullOrEmpty(p_strMessageLink))
                        {
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageLink, ref outParam, ref p_strMessageClass, m_appVariables);
                        }
                        else
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);

                        if (boolRetVal == true && EdbNote.f_hshNoteMap.Contains(p_strMessageIndex))
                        {
                            GetGenericMessage(p_strMessageIndex, ref p_genericMessageItem, ref p_edbMessageOffset, ref p_attachOffsetList, ref outParam, ref EdbNote.f_hshNoteMap, enmHashMap.NOTE);
                        }

                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Task counterpart of GetContact, using EdbTask's static map. GetGenericMessage then
        /// applies view properties through SetTaskProperties.
        /// </summary>
        public bool GetTask(object[] p_itemArray, out TORTEZA.SysMessagingItems.GenericMessageItem p_genericMessageItem, out EdbEngine.EdbMessageOffset p_edbMessageOffset, out ArrayList p_attachOffsetList)
        {
            bool boolRetVal = false;
            string p_strMessageClass = "IPM.Task";
            string tableName = "";
            p_genericMessageItem = null;
            p_edbMessageOffset = null;
            p_attachOffsetList = null;

            string p_strMessageIndex = string.Empty;
            string p_strMessageLink = string.Empty;
            try
            {
                if (p_itemArray[0]!=null)
                    p_strMessageIndex = p_itemArray[0].ToString();
                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && p_itemArray[1] != null)
                    p_strMessageLink = p_itemArray[1].ToString();

                if (!string.IsNullOrEmpty(p_strMessageIndex))
                {
                    if (!EdbTask.m_hshTaskMap.Contains(p_strMessageIndex))
                    {
                        if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                        {
                            if (m_appVariables.m_intPageSize == 32768)
                            {

                                if (m_appVariables.isPublicFolderScan)
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strFolderID);
                                }
                                else
                                {
                                    tableName = "Body-" + EdbMailbox.GetFormattedId(strMailboxId);
                                }
                            }
                            else
                            {
                                tableName = "Msg";
                            }
                        }
                        else
                        {
                            tableName = "Message_" + strMailboxId;
                        }

                        MsgParam outParam = new MsgParam();
                        EdbTask.m_hshTaskMap[p_strMessageIndex] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;

                        if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !string.IsNullOrEmpty(p_strMessageLink))
                        {
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageLink, ref outParam, ref p_strMessageClass, m_appVariables);
                        }
                        else
                            boolRetVal = EdbTable.FindRecord(tableName, p_strMessageIndex, ref outParam, ref p_strMessageClass, m_appVariables);

                        if (boolRetVal == true && EdbTask.m_hshTaskMap.Contains(p_strMessageIndex))
                        {
                            GetGenericMessage(p_strMessageIndex, ref p_genericMessageItem, ref p_edbMessageOffset, ref p_attachOffsetList, ref outParam, ref EdbTask.m_hshTaskMap, enmHashMap.TASK);
                        }

                    }
                }
            }
            catch (System.Exception Ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(Ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Like SetMailProperties, it matches both FolderID and Id. It applies the row only with
        /// 32768-byte pages, and with no try block, exceptions reach GetTask's catch.
        /// </summary>
        private void SetTaskProperties(string p_strMessageIndex, ref EdbTask p_objEdbTask)
        {
            if (this.m_dtabItems != null)
            {
                DataRow[] rows = this.m_dtabItems.Select("FolderID = '" + this.strFolderID + "' and Id = '" + p_strMessageIndex + "'");

                if (rows != null && p_objEdbTask != null)
                {
                    if (rows.Length > 0)
                    {
                        DataRow row = rows[0];

                        if (m_appVariables.m_intPageSize == 32768)
                            p_objEdbTask.SetPropertiesFromViewTable(row);
                    }
                }
            }
        }

        /// <summary>
        /// Fills this folder from one folder-table row, given as column name to value list, then
        /// stores and links it. Only the first value of each list is used. The folder is stored
        /// under its ID in the public store's PublicFolders or in its mailbox's MailBoxFolders,
        /// then linked under its parent. Returns true unless the ID was empty or an exception
        /// reached an outer catch; a mailbox that is not loaded is only logged.
        /// </summary>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool retval = false;

            try
            {
                // Each column is handled on its own. A stop request breaks out of the loop, but
                // storing and linking below still run with whatever was read so far.
                foreach (string colName in p_dictColVal.Keys)
                {

                    if (this.m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    ArrayList alColVal = p_dictColVal[colName];
                    try
                    {
                        // Null lists and null first values are skipped. An empty list throws on
                        // [0] and is logged at Info like any other per-column error, and the loop
                        // goes on.
                        if (alColVal != null && alColVal[0] != null)
                        {
                            string colValue = null;

                            // Example: bytes 0A 1B give "0A-1B" from BitConverter and "0A1B" once
                            // the dashes are removed. The test compares the runtime type name, so
                            // only a plain byte array is converted this way.
                            if (alColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                colValue = System.BitConverter.ToString((byte[])alColVal[0]).Replace("-", "");
                            else
                                colValue = alColVal[0].ToString();

                            // Each field has a readable column name and a tagged alias. If both
                            // appear, the one enumerated last wins.
                            switch (colName)
                            {
                                case "DisplayName":
                                case "S3001":
                                    this.strFolderName = colValue;
                                    // NUL characters are stripped, so the name checks in the
                                    // AddChildFolder methods compare against clean text.
                                    this.strFolderName = this.strFolderName.Replace("\0", "");
                                    break;

                                case "FolderId":
                                case "Q6748":
                                    this.strFolderID = colValue;
                                    break;

                                case "ParentFolderId":
                                case "Q6749":
                                    this.strParentNodeId = colValue;
                                    break;

                                case "ContainerClass":
                                case "S3613":
                                    this.strContainerClass = colValue;
                                    this.strContainerClass = this.strContainerClass.Replace("\0", "");
                                    break;

                                // During a public folder scan, every folder gets the same fixed
                                // mailbox ID instead of the column value.
                                case "Q6764":
                                    if (this.m_appVariables.isPublicFolderScan)
                                        this.strMailboxId = "0000000000000000";
                                    else
                                        this.strMailboxId = colValue;
                                    break;

                                case "L3601":
                                    this.intFolderType = Convert.ToInt32(colValue);
                                    break;


                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    }
                }
                // Only an empty string reaches the throw. An ID that was never read is null,
                // passes this test, and goes on into storing below.
                if (this.strFolderID != "")
                {
                    if (this.m_appVariables.isPublicFolderScan)
                    {

                        // The public store root is expected at key 0 of hshEDBPublicFolder.
                        var publicFolderDetails = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        // An entry already stored under this ID, such as a placeholder made when a
                        // child was read first, hands its child IDs to this instance and is
                        // replaced. That way no links are lost whatever order the rows arrive in.
                        if (publicFolderDetails.PublicFolders.ContainsKey(this.strFolderID))
                        {
                            var tempFolder = (EdbFolder)publicFolderDetails.PublicFolders[this.strFolderID];
                            this.alistSubFolderIds.AddRange(tempFolder.alistSubFolderIds);
                            publicFolderDetails.PublicFolders.Remove(this.strFolderID);
                        }
                        publicFolderDetails.PublicFolders[this.strFolderID] = this;
                        this.AddChildFolderForPublicFolder(this.strParentNodeId, this.strFolderID);
                    }
                    else
                    {
                        // A folder whose mailbox is not loaded is only logged. It is neither
                        // stored nor linked, and the method still returns true.
                        if (m_appVariables.hshMailbox.Contains(this.strMailboxId))
                        {
                            EdbMailbox objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[this.strMailboxId];

                            if (objEdbMailbox.MailBoxFolders.ContainsKey(this.strFolderID))
                            {
                                var tempFolder = (EdbFolder)objEdbMailbox.MailBoxFolders[this.strFolderID];
                                this.alistSubFolderIds.AddRange(tempFolder.alistSubFolderIds);
                                objEdbMailbox.MailBoxFolders.Remove(this.strFolderID);
                            }
                            objEdbMailbox.MailBoxFolders[this.strFolderID] = this;
                            // Linking must follow the store above, because AddChildFolder and
                            // AddChildFolder_2013 read this folder back from MailBoxFolders by its
                            // ID. Under EXCHANGE2013, top-level folders are recognised by name
                            // rather than by parent ID.
                            if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                                this.AddChildFolder(this.strMailboxId, this.strParentNodeId, this.strFolderID);
                            else
                                this.AddChildFolder_2013(this.strMailboxId, this.strParentNodeId, this.strFolderID, this.SpecialFolderNumber);
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailbox ID " + this.strMailboxId + " not found for folder " + this.strFolderName);
                        }
                    }
                }
                else
                {
                    // Caught by the EdbException handler below and logged at Info; retval stays
                    // false.
                    throw new EdbException(0xE0000066,"Could not find ID for Folder : "+this.strFolderName);
                }
                retval = true;
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info((e.m_uintErrorCode.ToString()) + (e.m_strErrorMsg));
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return retval;
        }

        /// <summary>
        /// Variant used when the caller supplies a mailbox ID. It also reads SpecialFolderNumber,
        /// and under EXCHANGE2013 uses p_mailboxId when no mailbox column gave one. Storing and
        /// linking work as in the other overload.
        /// </summary>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal , string p_mailboxId)
        {
            bool retval = false;

            try
            {
                foreach (string colName in p_dictColVal.Keys)
                {

                    if (this.m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    ArrayList alColVal = p_dictColVal[colName];
                    try
                    {
                        if (alColVal != null && alColVal[0] != null)
                        {
                            string colValue = null;

                            if (alColVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                colValue = System.BitConverter.ToString((byte[])alColVal[0]).Replace("-", "");
                            else
                                colValue = alColVal[0].ToString();

                            switch (colName)
                            {
                                case "DisplayName":
                                case "S3001":
                                    this.strFolderName = colValue;
                                    this.strFolderName = this.strFolderName.Replace("\0", "");
                                    break;

                                case "FolderId":
                                case "Q6748":
                                    this.strFolderID = colValue;
                                    break;

                                case "ParentFolderId":
                                case "Q6749":
                                    this.strParentNodeId = colValue;
                                    break;

                                case "ContainerClass":
                                case "S3613":
                                    this.strContainerClass = colValue;
                                    this.strContainerClass = this.strContainerClass.Replace("\0", "");
                                    break;

                                case "Q6764":
                                    if (this.m_appVariables.isPublicFolderScan)
                                        this.strMailboxId = "0000000000000000";
                                    else
                                        this.strMailboxId = colValue;
                                    break;

                                case "L3601":
                                    this.intFolderType = Convert.ToInt32(colValue);
                                    break;
                                // Kept as text and passed on to AddChildFolder_2013 during
                                // linking.
                                case "SpecialFolderNumber":
                                    this.SpecialFolderNumber = colValue;
                                    break;


                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                    }
                }


                // The fallback applies only under EXCHANGE2013 and only to a null or empty ID, so
                // a mailbox ID read from the row is kept.
                if(m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                {
                    if (string.IsNullOrEmpty(this.strMailboxId))
                    {
                        this.strMailboxId = p_mailboxId;
                    }
                }

                if (this.strFolderID != "")
                {
                    if (this.m_appVariables.isPublicFolderScan)
                    {

                        EDBPublicFolder publicFolderDetails = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (publicFolderDetails.PublicFolders.ContainsKey(this.strFolderID))
                        {
                            EdbFolder tempFolder = (EdbFolder)publicFolderDetails.PublicFolders[this.strFolderID];
                            this.alistSubFolderIds.AddRange(tempFolder.alistSubFolderIds);
                            publicFolderDetails.PublicFolders.Remove(this.strFolderID);
                        }
                        publicFolderDetails.PublicFolders[this.strFolderID] = this;
                        this.AddChildFolderForPublicFolder(this.strParentNodeId, this.strFolderID);
                    }
                    else
                    {
                        if (m_appVariables.hshMailbox.Contains(this.strMailboxId))
                        {
                            EdbMailbox objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[this.strMailboxId];

                            if (objEdbMailbox.MailBoxFolders.ContainsKey(this.strFolderID))
                            {
                                EdbFolder tempFolder = (EdbFolder)objEdbMailbox.MailBoxFolders[this.strFolderID];
                                this.alistSubFolderIds.AddRange(tempFolder.alistSubFolderIds);
                                objEdbMailbox.MailBoxFolders.Remove(this.strFolderID);
                            }
                            objEdbMailbox.MailBoxFolders[this.strFolderID] = this;
                            if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                                this.AddChildFolder(this.strMailboxId, this.strParentNodeId, this.strFolderID);
                            else
                                this.AddChildFolder_2013(this.strMailboxId, this.strParentNodeId, this.strFolderID , this.SpecialFolderNumber);
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailbox ID " + this.strMailboxId + " not found for folder " + this.strFolderName);
                        }
                    }
                }
                else
                {
                    throw new EdbException(0xE0000066, "Could not find ID for Folder : " + this.strFolderName);
                }
                retval = true;
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info((e.m_uintErrorCode.ToString()) + (e.m_strErrorMsg));
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return retval;
        }

        /// <summary>
        /// Loads this folder's rows and returns them as a DataTable, or null. For formats other
        /// than EXCHANGE2013, it reads one view table chosen by page size and IDs, takes the
        /// folder's table from hshFidDatatableMap, and caches it in m_dtabItems. Under
        /// EXCHANGE2013, all folders of a mailbox share one table built from the mailbox's message
        /// and property-name tables. That build is guarded by the mailbox's m_isViewTablePopulation
        /// flag.
        /// </summary>
        public DataTable GetFolderItems()
        {
            DataTable retVal = null;
            string strViewTable = "";
            ArrayList arrTableNames = new ArrayList();
            bool boolStartedPopulation = false;
            try
            {

                // Entry made for the duration of the read and removed again once the result is
                // taken.
                if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                    this.m_appVariables.FolderIdToMailboxMap[strFolderID] = m_strMailboxId;

                if (m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                {
                    // With 32768-byte pages, the view table is named per mailbox, or per folder in
                    // a public scan. Otherwise GetFolderTableName derives the name from the folder
                    // ID and returns an empty string for a malformed ID.
                    if (m_appVariables.m_intPageSize == 32768)
                    {
                        if (m_appVariables.isPublicFolderScan)
                            strViewTable = "MsgHeader-" + EdbMailbox.GetFormattedId(strFolderID);
                        else
                            strViewTable = "MsgHeader-" + EdbMailbox.GetFormattedId(strMailboxId);
                    }
                    else
                    {
                        strViewTable = GetFolderTableName();
                    }

                    // This name returns null at once. The finally block still runs and caches null
                    // in m_dtabItems, but the FolderIdToMailboxMap entry made above stays.
                    if ("1-A" == strViewTable)
                    {
                       
                        return retVal;
                    }
                    
                    arrTableNames.Add(strViewTable);
                }
                else
                {
                    // An empty mailbox ID leaves the name list empty, so nothing is read and null
                    // is returned.
                    if (!string.IsNullOrEmpty(this.m_strMailboxId))
                    {
                        // Looked up with as, so a missing or wrong-typed entry gives null and
                        // nothing is read.
                        EdbMailbox objMailbox = this.m_appVariables.hshMailbox[this.m_strMailboxId] as EdbMailbox;
                        if (objMailbox != null)
                        {
                            // There are four cases. With no table and another call building it,
                            // the result is null. With no table and no build running, this call
                            // starts one and sets the flag. A finished table with the flag clear
                            // is returned without reading anything. A table that exists while the
                            // flag is still set gives null.
                            if (objMailbox.m_dtabItems == null)
                            {
                                if (objMailbox.m_isViewTablePopulation)
                                    return retVal;
                                arrTableNames.Add("Message_" + this.m_strMailboxId);
                                arrTableNames.Add("ExtendedPropertyNameMapping_" + this.m_strMailboxId);
                                
                                objMailbox.m_isViewTablePopulation = true;
                                // Records that this call set the flag, so the finally block clears
                                // it even if reading throws.
                                boolStartedPopulation = true;
                            }
                            else
                            {
                                if (!objMailbox.m_isViewTablePopulation)
                                    retVal = objMailbox.m_dtabItems;
                            }
                        }
                    }


                }
                if (arrTableNames != null)
                {
                    foreach (string tableName in arrTableNames)
                    {
                        // Names missing from the table-name map are skipped silently, including
                        // the empty name from a failed GetFolderTableName.
                        if (m_appVariables.m_hshTabNameMap.ContainsKey(tableName))
                        {
                            int intTabId = (int)m_appVariables.m_hshTabNameMap[tableName];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(intTabId))
                            {
                                EdbTable objEdbTable = (EdbTable)m_appVariables.m_hshEDBTable[intTabId];
                                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                                {
                                    // Every table except the property-name mapping table gets the
                                    // mailbox ID. It is reset to null after the read, so a later
                                    // read of the same table object does not carry it.
                                    if (!objEdbTable.m_strTableName.StartsWith("ExtendedPropertyNameMapping_"))
                                        objEdbTable.strMailboxIdFor2013 = this.m_strMailboxId;
                                }
                                // Advance scan reads the table's leaf pages through the engine
                                // helper; otherwise the table reads itself. Either way, the result
                                // is taken from the shared maps checked below.
                                if(m_appVariables.m_bIsAdvanceScan)
                                    EdbEngine.ObjectHolder.ReadTableLeafPages(objEdbTable.m_strTableName, m_appVariables);
                                else
                                    objEdbTable.ReadTable(true);
                                objEdbTable.strMailboxIdFor2013 = null;

                                // Under EXCHANGE2013, a per-folder table in hshFidDatatableMap
                                // takes precedence, and without one the mailbox's shared table is
                                // returned. Other formats return only a per-folder table, or null.
                                if (m_appVariables.m_formatVersion == EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode() && !m_appVariables.hshFidDatatableMap.ContainsKey(strFolderID))
                                {
                                    retVal = ((EdbMailbox)m_appVariables.hshMailbox[m_strMailboxId]).m_dtabItems;
                                }
                                else if (m_appVariables.hshFidDatatableMap.ContainsKey(strFolderID))
                                    retVal = (DataTable)m_appVariables.hshFidDatatableMap[strFolderID];
                            }

                        }
                    }
                }
                else
                    throw new EdbException(0xE0000069, "Could not find view table : " + strViewTable + "for table name " + strFolderName);

                // Cleared for every mailbox scan, whichever call set it. The finally block clears
                // it again when this call started the build.
                if (!m_appVariables.isPublicFolderScan)
                    ((EdbMailbox)m_appVariables.hshMailbox[m_strMailboxId]).m_isViewTablePopulation = false;
                // Both per-folder entries are dropped once the result is taken, so a later call
                // for this folder reads afresh.
                m_appVariables.FolderIdToMailboxMap.Remove(strFolderID);
                m_appVariables.hshFidDatatableMap.Remove(strFolderID);
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                // Only formats other than EXCHANGE2013 cache the result here; under EXCHANGE2013,
                // m_dtabItems is left unchanged.
                if(m_appVariables.m_formatVersion != EdbEngine.FormatVersion.EXCHANGE2013.GetHashCode())
                    m_dtabItems = retVal;
                // Clearing in the finally block keeps an exception during reading from leaving the
                // mailbox marked as building. If it stayed marked, every later call for that
                // mailbox would return null.
                if (boolStartedPopulation)
                    ((EdbMailbox)m_appVariables.hshMailbox[m_strMailboxId]).m_isViewTablePopulation = false;
            }
            return retVal;
        }
        #endregion


        #region Private Member Functions

        /// <summary>
        /// Forwards a count to PopulateItemCount subscribers; the null check makes this do nothing
        /// when none are attached.
        /// </summary>
        private void f_objViewTable_PopulateItems(int count)
        {
            if (PopulateItemCount != null)
            {
                PopulateItemCount(count);
            }
        }

        /// <summary>
        /// Builds a view table name from the 16-character hex folder ID. Characters 0-1 give a
        /// lowercase cluster part and characters 4-15 an uppercase record part, both without
        /// leading zeros, joined by a dash; characters 2-3 are ignored. Example: "0A00000000001F2B"
        /// gives "a" and "1F2B", so the name is "a-1F2B". Any other length, or non-hex text, is
        /// logged and yields an empty string.
        /// </summary>
        private string GetFolderTableName()
        {
            string retVal = "";
            string strClusId = "", strRecordtId = "";
            try
            {
                if (this.strFolderID.Length == 16)
                {
                    strClusId = this.strFolderID.Substring(0, 2);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Name " + this.strFolderID);
                    // Parsing and then formatting with "X" drops the leading zeros: "000000001F2B"
                    // parses to 0x1F2B and prints as "1F2B".
                    ulong tempStr = ulong.Parse(strFolderID.Substring(4, this.strFolderID.Length - 4), System.Globalization.NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 1");
                    strRecordtId = tempStr.ToString("X");
                    tempStr = ulong.Parse(strClusId, System.Globalization.NumberStyles.AllowHexSpecifier);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("stage 2");
                    strClusId = tempStr.ToString("X");
                    // Only the cluster part is lowercased; the record part keeps uppercase hex
                    // digits.
                    strClusId = strClusId.ToLower();
                    retVal = strClusId + "-" + strRecordtId;
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Final " + retVal);
                }
                else
                {
                    throw new EdbException(0xE0000068, "Folder ID string length size not 16.");
                }
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return retVal;
        }

        /// <summary>
        /// Links a child using this instance's hshAllFolderList. A parent ID that is a mailbox key
        /// adds the child to that mailbox's list, and only when the child is named exactly "Top of
        /// Information Store". A parent stored in hshAllFolderList gets the child once, and an
        /// unknown parent gets a placeholder. The mailbox branch needs the child to be present in
        /// hshAllFolderList already.
        /// </summary>
        private bool AddChildFolder(string p_strParentFolderId, string p_strChildFolderId)
        {
            bool retVal = false;
            EdbFolder objParentEdbFolder = null;
            try
            {
                // An empty parent ID is logged through the EdbException handler and returns false
                // without linking.
                if (p_strParentFolderId == "")
                    throw new EdbException(0xE0000067, "Parent folder Id could not be found");

                if (m_appVariables.hshMailbox.ContainsKey(p_strParentFolderId))
                {
                    EdbMailbox objEDbMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_strParentFolderId];
                    EdbFolder objEdbFolderChild = (EdbFolder)this.hshAllFolderList[p_strChildFolderId];

                    if (objEdbFolderChild.m_strFolderName == "Top of Information Store")
                    {
                        if (!objEDbMailbox.alistSubFolderIds.Contains(p_strChildFolderId))
                            objEDbMailbox.alistSubFolderIds.Add(p_strChildFolderId);
                    }
                }
                else if (this.hshAllFolderList.ContainsKey(p_strParentFolderId))
                {
                    objParentEdbFolder = (EdbFolder)this.hshAllFolderList[p_strParentFolderId];
                    if (!objParentEdbFolder.alistSubFolderIds.Contains(p_strChildFolderId))
                        objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                }
                else
                {
                    // The placeholder is flagged dummy, named "Dummy" plus the parent ID, holds
                    // this child, and is stored under the parent ID in this instance's
                    // hshAllFolderList.
                    objParentEdbFolder = new EdbFolder(true, m_appVariables);
                    objParentEdbFolder.m_strFolderName = "Dummy" + p_strParentFolderId;
                    objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                    m_hshAllFolderList[p_strParentFolderId] = objParentEdbFolder;
                }
                retVal = true;
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info((e.m_uintErrorCode.ToString()) + (e.m_strErrorMsg));
                EdbEngine.ObjectHolder.m_objLogFile.Info(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }
            return retVal;
        }

        /// <summary>
        /// Links a public folder under its parent in the public store root's PublicFolders. Two
        /// fixed child IDs are attached directly to the store root. Any other child goes into its
        /// parent's list once, or into a new placeholder when the parent has not been stored yet.
        /// Returns false on a stop request or an empty parent ID.
        /// </summary>
        private bool AddChildFolderForPublicFolder(string p_strParentFolderId, string p_strChildFolderId)
        {
            bool retVal = false;
            EdbFolder objParentEdbFolder = null;
            try
            {
                if (this.m_appVariables.isStopEventRaised)
                    return retVal;

                if (p_strParentFolderId == "")
                    throw new EdbException(0xE0000067, "Parent folder Id could not be found");

                var publicFolderDetails = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];

                // if Folder ID "0100000000000006" or "0100000000000009"
                if (p_strChildFolderId == "0100000000000006" || p_strChildFolderId == "0100000000000009")
                {
                    // These two IDs become top-level entries of the public store whatever their
                    // parent ID is.
                    publicFolderDetails.alistSubFolderIds.Add(p_strChildFolderId);
                }
                else if (publicFolderDetails.PublicFolders.ContainsKey(p_strParentFolderId))
                {
                    objParentEdbFolder = (EdbFolder)publicFolderDetails.PublicFolders[p_strParentFolderId];
                    if (!objParentEdbFolder.alistSubFolderIds.Contains(p_strChildFolderId))
                        objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                }
                else
                {
                    // The placeholder is stored under the parent ID in PublicFolders. When
                    // SetFields stores the real parent, it finds this entry there and copies its
                    // child list.
                    objParentEdbFolder = new EdbFolder(true, m_appVariables);
                    objParentEdbFolder.m_strFolderName = "Dummy" + p_strParentFolderId;
                    objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                    publicFolderDetails.PublicFolders[p_strParentFolderId] = objParentEdbFolder;
                }
                retVal = true;
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error((e.m_uintErrorCode.ToString()) + (e.m_strErrorMsg));
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }

            return retVal;
        }

        /// <summary>
        /// Links a mailbox folder under its parent within MailBoxFolders. A parent ID equal to the
        /// mailbox's own ID makes the child a top-level folder of the mailbox. A stored parent gets
        /// the child once; otherwise a placeholder parent is stored under the parent ID. A mailbox
        /// that is not loaded leaves everything unchanged and still returns true.
        /// </summary>
        private bool AddChildFolder(string p_strMailboxId, string p_strParentFolderId, string p_strChildFolderId)
        {
            bool retVal = false;
            EdbFolder objParentEdbFolder = null;
            try
            {
                if (this.m_appVariables.isStopEventRaised)
                    return retVal;

                if (p_strParentFolderId == "")
                    throw new EdbException(0xE0000067, "Parent folder Id could not be found");

                if (m_appVariables.hshMailbox.ContainsKey(p_strMailboxId))
                {
                    EdbMailbox objEDbMailbox = null;
                    EdbFolder objEdbFolderChild = null;
                    objEDbMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_strMailboxId];
                    // The child is read back here to log its name, which is why SetFields stores
                    // the folder before calling this. A child missing from MailBoxFolders fails at
                    // the name access, and the generic catch returns false.
                    objEdbFolderChild = (EdbFolder)objEDbMailbox.MailBoxFolders[p_strChildFolderId];
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Folder name " + objEdbFolderChild.m_strFolderName);
                    if (objEDbMailbox.strMailBoxId.Equals(p_strParentFolderId))
                    {
                        if (!objEDbMailbox.alistSubFolderIds.Contains(p_strChildFolderId))
                            objEDbMailbox.alistSubFolderIds.Add(p_strChildFolderId);
                    }
                    else if (objEDbMailbox.MailBoxFolders.ContainsKey(p_strParentFolderId))
                    {
                        objParentEdbFolder = (EdbFolder)objEDbMailbox.MailBoxFolders[p_strParentFolderId];
                        if (!objParentEdbFolder.alistSubFolderIds.Contains(p_strChildFolderId))
                            objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                    }
                    else
                    {
                        // When SetFields later stores the real parent, it finds this placeholder
                        // in MailBoxFolders, copies its child IDs and replaces it, so children
                        // read first are not lost.
                        objParentEdbFolder = new EdbFolder(true, m_appVariables);
                        objParentEdbFolder.m_strFolderName = "Dummy" + p_strParentFolderId;
                        objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                        objEDbMailbox.MailBoxFolders[p_strParentFolderId] = objParentEdbFolder;
                    }
                }
                retVal = true;
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error((e.m_uintErrorCode.ToString()) + (e.m_strErrorMsg));
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }

            return retVal;
        }

        /// <summary>
        /// Linking for the EXCHANGE2013 format. Top-level folders are recognised by the child's
        /// display name containing any of the listed names, not by the parent ID matching the
        /// mailbox ID. Other children are linked to a stored parent, or to a new placeholder, as in
        /// AddChildFolder.
        /// </summary>
        private bool AddChildFolder_2013(string p_strMailboxId, string p_strParentFolderId, string p_strChildFolderId, string p_SpecialFolderNumber)
        {
            bool retVal = false;
            EdbFolder objParentEdbFolder = null;
            try
            {
                if (this.m_appVariables.isStopEventRaised)
                    return retVal;

                if (p_strParentFolderId == "")
                    throw new EdbException(0xE0000067, "Parent folder Id could not be found");

                if (m_appVariables.hshMailbox.ContainsKey(p_strMailboxId))
                {
                    EdbMailbox objEDbMailbox = null;
                    EdbFolder objEdbFolderChild = null;
                    objEDbMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_strMailboxId];
                    objEdbFolderChild = (EdbFolder)objEDbMailbox.MailBoxFolders[p_strChildFolderId];
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Folder name " + objEdbFolderChild.m_strFolderName);
                    // Contains is an ordinal, case-sensitive substring test, so a name holding any
                    // listed text, even inside a longer name, counts as top level. Adding a name
                    // to this list is the only way to recognise another spelling.
                    if (objEdbFolderChild.m_strFolderName.Contains("Top of Information Store")
                        || objEdbFolderChild.m_strFolderName.Contains("Oberste Ebene des Informationsspeichers")
                        || objEdbFolderChild.m_strFolderName.Contains("Vrh Information Store")
                        || objEdbFolderChild.m_strFolderName.Contains("Toppen af Information Store")
                        || objEdbFolderChild.m_strFolderName.Contains("Tuktok ng Impormasyon Store")
                        || objEdbFolderChild.m_strFolderName.Contains("Haut de la banque d'informations")
                        || objEdbFolderChild.m_strFolderName.Contains("Επιστροφή στην αρχή της αποθήκευσης πληροφοριών")
                        || objEdbFolderChild.m_strFolderName.Contains("עליון של מאגר המידע")
                        || objEdbFolderChild.m_strFolderName.Contains("Atas informasi toko")
                        || objEdbFolderChild.m_strFolderName.Contains("Barr an Sábháil Faisnéise")
                        || objEdbFolderChild.m_strFolderName.Contains("インフォメーションストアの先頭")
                        || objEdbFolderChild.m_strFolderName.Contains("Top of notitia Store")
                        || objEdbFolderChild.m_strFolderName.Contains("К началу Information Store")
                        || objEdbFolderChild.m_strFolderName.Contains("Bilgi Deposu En"))
                    {
                        if (!objEDbMailbox.alistSubFolderIds.Contains(p_strChildFolderId))
                            objEDbMailbox.alistSubFolderIds.Add(p_strChildFolderId);
                    }
                    else if (objEDbMailbox.MailBoxFolders.ContainsKey(p_strParentFolderId))
                    {
                        objParentEdbFolder = (EdbFolder)objEDbMailbox.MailBoxFolders[p_strParentFolderId];
                        if (!objParentEdbFolder.alistSubFolderIds.Contains(p_strChildFolderId))
                            objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                    }
                    else
                    {
                        objParentEdbFolder = new EdbFolder(true, m_appVariables);
                        objParentEdbFolder.m_strFolderName = "Dummy" + p_strParentFolderId;
                        objParentEdbFolder.alistSubFolderIds.Add(p_strChildFolderId);
                        objEDbMailbox.MailBoxFolders[p_strParentFolderId] = objParentEdbFolder;
                    }
                }
                retVal = true;
            }
            catch (EdbException e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error((e.m_uintErrorCode.ToString()) + (e.m_strErrorMsg));
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            catch (System.Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
            }

            return retVal;
        }
        #endregion
    }
}

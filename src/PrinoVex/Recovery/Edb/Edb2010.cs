/*
 * Reads an EDB database and reports its mailboxes, folders, items and attachments through events.
 * Scan reads the catalog, mailbox and folder tables, or runs EdbHelper's advance scan, then walks
 * each folder tree and raises folder events; an advance scan also reads each folder's items during
 * that walk. Each reported item and attachment leaves its offset in a Hashtable keyed by id, and
 * the Get* and read* methods use these to rebuild one item on request. Serialize saves these
 * tables, the reader GUID and the shared ApplicationVariables, and the deserializing constructor
 * reloads them. A stop flag in ApplicationVariables, set by StopProcess, ends walks early.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
//using TORTEZA.MailExaminerCommon.Logger;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using System.Data;
using TORTEZA.MessagingHelper;

namespace PrinoVex.Recovery.Edb
{
    #region --[ClassEdb2010]--
    [Serializable]
    public class Edb2010 : EdbEngine.IEDBEngine, IReader2, IReader
    {
        /// <summary>
        /// Shared state handed to EdbHelper, EdbTable, EdbAttachment and EDBPublicFolder. It holds
        /// paths, page sizes, the table-name and table maps, the mailbox and public-folder tables,
        /// scan options, the message-map lock and the stop flag. Serialize writes this object, and
        /// DeSerialize replaces it with the one read from the file.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables = new EdbEngine.ApplicationVariables();
        #region --[Events]--
        /// <summary>
        /// Raised once per mailbox by GetAllMailBoxes, readMailboxFolders and
        /// readPrivateStoreMailbox. Each Mailbox has an ID that pairs this reader's GUID with the
        /// mailbox or public-store id; for the public store, m_isPublicStore is set.
        /// </summary>
        public event MailboxFound eGetMailbox;
        /// <summary>
        /// Raised by raiseFolderEvent for each folder reached in a tree walk, parents before their
        /// children. FolderPath and the folder type are already filled in when subscribers receive
        /// it.
        /// </summary>
        public event FolderFound eGetFolder;
        /// <summary>
        /// Receives Mail items. During a scan they come from raiseEmailEvent; when mails are read
        /// by id, they come from both GetMailList overloads.
        /// </summary>
        public event MailFound eGetMail;
        /// <summary>
        /// Receives each attachment of a reported item after its ID has been rebuilt and the
        /// attachment filter applied. It also receives each result of
        /// GetAttachmentsFromAttachmentIds.
        /// </summary>
        public event AttachmentFound eGetAttachment;
        /// <summary>
        /// Progress in percent. A normal scan reports 40 and 60, an advance scan reports 50 to 100
        /// while folders are read, and a successful scan ends with 100. EdbHelper reports more
        /// values through EdbEngine_UpdateScanStatus.
        /// </summary>
        public event UpdatePercentage eGetPercentage;
        /// <summary>
        /// Raised after a folder's items were read, by processFolderItems and
        /// readFoldersForAdvanceScan. It carries the folder's ID and the number of items counted as
        /// read.
        /// </summary>
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event DistributionListFound eventDistListFound;
        #endregion

        #region --[Variable Declaration]--
        /// <summary>
        /// Progress counters for the advance scan. getTotalFolderCount adds to the total before the
        /// walk, and readFoldersForAdvanceScan increments the current count once per folder read.
        /// Neither counter is reset in this class.
        /// </summary>
        internal int m_totalFoldersInEDB = 0, m_currentFolderCountInEDB = 0;
        /// <summary>
        /// Maps an item id (column 0 of a folder row) to its EdbEngine.EdbMessageOffset.
        /// raiseGenericMsgEvent writes an entry for each item it handles, and the read* methods
        /// look the id up to pass the offset back to the owning table. Serialize persists this
        /// table.
        /// </summary>
        internal Hashtable m_masterMessageOffsetHash = new Hashtable();
        /// <summary>
        /// Maps an attachment id to either an EdbEngine.AttachmentOffset or, for an embedded
        /// message, the EdbMessageOffset taken from m_embededAttachmentOffset. The first entry
        /// stored for an id is kept. GetAttachment picks its read path by the stored object's
        /// class.
        /// </summary>
        internal Hashtable m_masterAttachmentOffsetHash = new Hashtable();
        /// <summary>
        /// Scratch table for the item being processed. checkEmbededAttachment replaces it with a
        /// new Hashtable, and processEmbededAttachment fills it with embedded-attachment id to
        /// message offset. The attachment-raising methods then copy those entries into the master
        /// table, so it must be refilled for each item before they run.
        /// </summary>
        internal Hashtable m_embededAttachmentOffset = null;
        /// <summary>
        /// Attachment filter captured by Scan and applied by the scan-path process* methods. The
        /// id-based read* methods take the filter from their own GetParams instead.
        /// </summary>
        private TORTEZA.MailExaminerCommon.AttachFilterOptions m_AttachFilter = null;
        /// <summary>
        /// EDB file path. Scan copies it into m_appVariables.m_strEdbPath before reading.
        /// </summary>
        public string m_strEdbPath = "";
        #endregion Variable Declaration

        private bool g_bVerifyUnicode = true;
        public bool VerifyUnicode
        {
            get
            {
                return g_bVerifyUnicode;
            }
            set
            {
                g_bVerifyUnicode = value;
            }
        }
        /// <summary>
        /// Built over m_appVariables in every constructor. Scan uses it to run the advance scan and
        /// to forward its status updates.
        /// </summary>
        internal EdbHelper m_objHelper = null;
        internal Guid m_GUID;
        internal string m_strFolderPath;
        internal string m_strSrcFile;
        internal static log4net.ILog m_objLogFile =
            log4net.LogManager.GetLogger("EDB Engine");


        #region IReader Members

        /// <summary>
        /// IReader view of m_GUID. This GUID is the first part of each MailboxID, FolderID, item ID
        /// and AttachmentID the reader creates, and of each EML file name.
        /// </summary>
        public Guid m_ReaderGuid
        {
            get
            {
                return m_GUID;
            }
            set
            {
                m_GUID = value;
            }
        }

        /// <summary>
        /// Output folder for EML and ICS files. Scan returns false at once while it is null or
        /// empty.
        /// </summary>
        public string m_strDestFolderPath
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
        /// Source EDB path as exposed through IReader. The constructors keep it equal to the path
        /// stored in m_appVariables.
        /// </summary>
        public string m_strSrcFilePath
        {
            get
            {
                return m_strSrcFile;
            }
            set
            {
                m_strSrcFile = value;
            }
        }
        #endregion IReader Members
        
        #region --[Constructors]--
        /// <summary>
        /// Builds a reader with only the key check, logging setup and helper. No GUID, paths or
        /// page size are set, so Scan returns false immediately because the destination folder is
        /// empty.
        /// </summary>
        public Edb2010(string p_strkey)
        {
            // A null or empty key throws ArgumentNullException. Any other value that is not
            // exactly the fixed key string throws a plain Exception; the compare is ordinal and
            // case-sensitive. Both checks run before any state is built.
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
                throw new Exception();

            // Configures log4net from the application's configuration file.
            log4net.Config.XmlConfigurator.Configure();
            m_objHelper = new EdbHelper(m_appVariables);
        }

        /// <summary>
        /// Constructor for a fresh scan. It checks the key, gives the reader a new GUID, records
        /// the EDB and destination paths both here and in m_appVariables, derives the STM path next
        /// to the EDB file and sets the page geometry.
        /// </summary>
        public Edb2010(
            string p_strEdbPath, string p_strDestFolderPath, 
                int p_edbPageSize, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
                throw new Exception();

            // Each instance gets its own GUID. It is copied into m_appVariables so helper code
            // uses the same value, and it prefixes every ID and EML file name this reader
            // produces.
            m_ReaderGuid = System.Guid.NewGuid();
            m_appVariables.m_ReaderGuid = m_ReaderGuid;
            m_appVariables.m_strDestFolderPath = p_strDestFolderPath;
            m_strDestFolderPath = p_strDestFolderPath;
            m_strEdbPath = p_strEdbPath;
            m_strSrcFilePath = p_strEdbPath;
            m_appVariables.m_strEdbPath = p_strEdbPath;

            // The STM file is expected in the same directory as the EDB file, with the same name
            // and only the extension changed.
            string strDirectory = Path.GetDirectoryName(p_strEdbPath);
            //Check for STM with .edb extension--begin
            string strstmFilename = Path.GetFileName(p_strEdbPath);
            // Only an all-lowercase or all-uppercase extension is swapped, and Replace changes
            // every occurrence in the name. For dir\Priv1.edb the STM path becomes dir\Priv1.stm,
            // and PRIV1.EDB becomes PRIV1.STM. A mixed-case name such as Priv1.Edb is kept
            // unchanged, so the STM path then equals the EDB path.
            if (strstmFilename.Contains(".edb"))
            {
                strstmFilename = strstmFilename.Replace(".edb", ".stm");
            }
            else if (strstmFilename.Contains(".EDB"))
            {
                strstmFilename = strstmFilename.Replace(".EDB", ".STM");
            }
            //Check for STM with .edb extension--End

            m_appVariables.strStmPath = strDirectory + "\\" + strstmFilename;
            // The page size comes from the caller and is not checked; the body size below is
            // derived from it.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            // The body size is the page size minus a header size of 80. A page size of 32768 gives
            // 32688, and 8192 gives 8112.
            m_appVariables.m_intHeaderSize = 80;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - 
                    m_appVariables.m_intHeaderSize;
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// Restores a reader saved by Serialize. Page geometry is set from the argument, then
        /// DeSerialize replaces the GUID, both offset tables and m_appVariables. Finally, the
        /// destination and source paths may be overridden from the parameters.
        /// </summary>
        public Edb2010(DeSerialiseParams p_objDeSerialiseParams, 
            int p_edbPageSize, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            if (!"{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey))
                throw new Exception();

            // These values go into the freshly built m_appVariables. A successful DeSerialize
            // replaces that object with the saved one, so the saved page geometry is what remains.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            m_appVariables.m_intHeaderSize = 80;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize -
                    m_appVariables.m_intHeaderSize;
            log4net.Config.XmlConfigurator.Configure();
            // An exception is thrown only when loading failed after DeSerialize had cleared
            // m_appVariables. An empty or missing file path makes DeSerialize return false with
            // the fresh state intact, and construction carries on with that state.
            if (!DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath) && m_appVariables == null)
                throw new InvalidDataException("Unable to read the saved reader state.");

            // A non-empty destination or source path in the parameters overrides the saved one;
            // empty values keep the saved paths. In both cases the result is mirrored into the
            // IReader properties.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
                m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
            m_strDestFolderPath = m_appVariables.m_strDestFolderPath;
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
                m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
            m_strSrcFilePath = m_appVariables.m_strEdbPath;
        }
        #endregion --[Constructors]--

        #region IEDBEngine Members

        /// <summary>
        /// Saves the reader state to f_filePath with BinaryFormatter and returns true on success.
        /// An empty path returns false without touching the disk.
        /// </summary>
        public bool Serialize(string f_filePath)
        {
            Stream stream = null;
            try
            {
                BinaryFormatter bFormat = new BinaryFormatter();
                if (string.IsNullOrEmpty(f_filePath))
                    return false;    
                // FileMode.Create truncates an existing file. The four values are written in a
                // fixed order that DeSerialize reads back in the same order. Adding, removing or
                // reordering one here requires the same change in DeSerialize, or loading fails.
                stream = File.Open(f_filePath, FileMode.Create);
                bFormat.Serialize(stream, m_ReaderGuid);
                bFormat.Serialize(stream, m_masterMessageOffsetHash); 
                bFormat.Serialize(stream, m_masterAttachmentOffsetHash);
                // m_oleDbObjects is cleared on the live object, not on a copy, so after Serialize
                // this reader no longer holds it. DeSerialize instead opens a new connection for
                // advance scans.
                m_appVariables.m_oleDbObjects = null;               
                bFormat.Serialize(stream, m_appVariables);

                return true;
            }
            catch (Exception ex)
            {
                // Any I/O or serialization exception is logged and reported as false. A partly
                // written file is left on disk.
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Loads a file written by Serialize, reading the GUID, the message-offset table, the
        /// attachment-offset table and ApplicationVariables in that order. It returns false without
        /// changing anything when the path is empty or the file does not exist, and false after
        /// logging on any read or cast failure.
        /// </summary>
        public bool DeSerialize(string f_filePath)
        {
            Stream stream = null;
            try
            {
                BinaryFormatter bFormat = new BinaryFormatter();
                if (string.IsNullOrEmpty(f_filePath))
                    return false;

                if (!File.Exists(f_filePath)) 
                    return false;

                // The fields are cleared before reading. A failure part way through therefore
                // leaves the unread ones null, which is the condition the deserializing
                // constructor tests.
                m_appVariables = null;
                m_masterMessageOffsetHash = null;
                m_masterAttachmentOffsetHash = null;                                          
                stream = File.Open(f_filePath, FileMode.Open);
                // Each cast must match the type Serialize wrote at the same position. A file with
                // another layout throws here, and the remaining fields stay null.
                m_ReaderGuid = ((Guid)bFormat.Deserialize(stream));
                m_masterMessageOffsetHash = ((Hashtable)bFormat.Deserialize(stream));
                m_masterAttachmentOffsetHash = ((Hashtable)bFormat.Deserialize(stream));
                m_appVariables = ((EdbEngine.ApplicationVariables)bFormat.Deserialize(stream));

                // A loaded reader always starts with the stop flag cleared, even if it was saved
                // while stopped.
                raiseStopEvent(false);

                // Only an advance scan that recorded leaf pages, and whose DBPath file still
                // exists, gets its database connection rebuilt through
                // LeafNodeDictionaryCollection.createDBConnetion.
                if (m_appVariables.m_bIsAdvanceScan)
                {
                    if (m_appVariables.m_hshLeafPages.Count > 0)
                    {
                        if (File.Exists(m_appVariables.DBPath))
                            LeafNodeDictionaryCollection<Oyster.Math.IntX, Int32>.
                                createDBConnetion(m_appVariables);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return false;
            }
            finally
            {
                if (stream != null)
                    stream.Close();
            }
        }

        /// <summary>
        /// Reports the mailboxes found by the last Scan or restored by DeSerialize, and returns how
        /// many were raised. A failure part way through is logged, and the count so far is
        /// returned.
        /// </summary>
        public uint GetAllMailBoxes()
        {
            uint l_returnCount = 0;
            try
            {
                // In a public-folder scan, the single EDBPublicFolder stored at key 0 is reported
                // as one mailbox flagged as a public store. A missing entry reports nothing.
                if (m_appVariables.isPublicFolderScan)
                {
                    EDBPublicFolder l_objMailbox = 
                        (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                    if (l_objMailbox != null)
                    {
                        if (eGetMailbox != null)
                        {
                            TORTEZA.SysMessagingItems.Mailbox l_objMailBox = 
                                new TORTEZA.SysMessagingItems.Mailbox(
                                    new TORTEZA.SysMessagingItems.MailboxID(
                                        m_ReaderGuid.ToString(), 
                                        l_objMailbox.strPublicFolderId),
                                        l_objMailbox.Name);
                            l_objMailBox.m_isPublicStore = true;
                            eGetMailbox(l_objMailBox);
                            l_returnCount++;
                        }
                    }
                }
                else
                {
                    // In a private store, each hshMailbox entry becomes one Mailbox. Its ID is the
                    // mailbox's strMailBoxId and its name is the stored strMailBoxName, without
                    // the cleanup readPrivateStoreMailbox applies to folder paths.
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        EdbMailbox l_objMailbox = 
                            (EdbMailbox)m_appVariables.hshMailbox[key];
                        if (eGetMailbox != null)
                        {
                            TORTEZA.SysMessagingItems.Mailbox l_objMailBox = 
                                new TORTEZA.SysMessagingItems.Mailbox(
                                    new TORTEZA.SysMessagingItems.MailboxID(
                                        m_ReaderGuid.ToString(), l_objMailbox.strMailBoxId), 
                                            l_objMailbox.strMailBoxName);
                            eGetMailbox(l_objMailBox);
                            l_returnCount++;
                        }
                    }
                }
            }
            catch(Exception ex)
            {                
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            // Only mailboxes actually raised are counted, so with no eGetMailbox subscriber the
            // result is 0.
            return l_returnCount;
        }

        /// <summary>
        /// Raises folder events for one mailbox through readMailboxFolders in its deserialize mode.
        /// No mailbox event is raised and no messages are read. In a private store, only the
        /// hshMailbox entry whose key equals the given id string is walked; in a public store, the
        /// id is ignored and both public roots are walked.
        /// </summary>
        public uint GetAllFolders(TORTEZA.SysMessagingItems.MailboxID p_objMailBoxId)
        {
            uint l_returnCount = 0;
            try
            {
                readMailboxFolders(m_appVariables.isPublicFolderScan, 
                        false, true, p_objMailBoxId.m_strMailboxID);
            }
            catch (Exception e)
            { 
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            return l_returnCount;
        }

        /// <summary>
        /// Rebuilds one attachment from the offset recorded for its id during a scan. It returns
        /// null for a null id, an id with no recorded offset, a stop request or a failed read.
        /// Exceptions are logged, not thrown.
        /// </summary>
        public TORTEZA.SysMessagingItems.Attachment GetAttachment(
            TORTEZA.SysMessagingItems.AttachmentID p_attachmentID)
        {
            TORTEZA.SysMessagingItems.Attachment l_objAttachment = null;
            try
            {
                if (p_attachmentID != null)
                {
                    object l_objAttach = m_masterAttachmentOffsetHash[
                        p_attachmentID.m_strAttachmentID];
                    if (l_objAttach != null)
                    {
                        // The read path is chosen by the stored object's class name in upper case.
                        // AttachmentOffset covers ordinary attachments, and EdbMessageOffset
                        // covers embedded messages stored through m_embededAttachmentOffset.
                        // Objects of any other class are not read.
                        switch (l_objAttach.GetType().Name.ToUpper())
                        {
                            case "ATTACHMENTOFFSET":
                                EdbEngine.AttachmentOffset l_attachOffset =
                                                    l_objAttach as EdbEngine.AttachmentOffset;
                                if (l_attachOffset != null)
                                {
                                    if (m_appVariables.isStopEventRaised)
                                        return l_objAttachment;
                                    
                                    // When EdbAttachment.GetAttachment returns false, any partly
                                    // filled attachment is discarded and null is returned.
                                    if (!EdbAttachment.GetAttachment(
                                                        l_attachOffset.m_attachmentId,
                                                        false,
                                                        l_attachOffset.m_TableName,
                                                        out l_objAttachment,
                                                        m_appVariables))
                                        l_objAttachment = null;
                                }
                                break;
                            case "EDBMESSAGEOFFSET":
                                EdbEngine.EdbMessageOffset l_objMsgOffset =
                                                    l_objAttach as EdbEngine.EdbMessageOffset;
                                if (l_objMsgOffset != null)
                                {
                                    // For an embedded message, the attachment id itself is passed
                                    // as the id. A table name of "Msg" is replaced by "1-23"; any
                                    // other table name is passed unchanged. The boolean result of
                                    // this call is not checked.
                                    if (l_objMsgOffset.m_TableName == "Msg")
                                        EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID,
                                                    false, "1-23", out l_objAttachment, m_appVariables);
                                    else
                                        EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID,
                                                    false, l_objMsgOffset.m_TableName, 
                                                    out l_objAttachment, m_appVariables);
                                }
                                break;
                            default:
                                break;
                        }

                        // If nothing was read, l_objAttachment is null here. The resulting
                        // exception is logged by the outer catch and null is returned.
                        l_objAttachment.Attachment_ID = p_attachmentID;
                        if (l_objAttachment.IsEmbeded)
                        {
                            // An embedded attachment arrives wrapped in EmailItemWorker. It is
                            // unwrapped to its Mail before checkEmbededAttachment resets
                            // m_embededAttachmentOffset and walks that message's own attachments.
                            l_objAttachment.EmbeddedMessage = ((EmailItemWorker)l_objAttachment.EmbeddedMessage).m_oMail;
                            TORTEZA.SysMessagingItems.GenericMessageItem l_gMsgItem =
                                            l_objAttachment.EmbeddedMessage
                                                as TORTEZA.SysMessagingItems.GenericMessageItem;
                            checkEmbededAttachment(ref l_gMsgItem);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return l_objAttachment;
        }

        /// <summary>
        /// Reads each id with GetAttachment, hands the result to eGetAttachment and returns how
        /// many results were handed over.
        /// </summary>
        public uint GetAttachmentsFromAttachmentIds(TORTEZA.SysMessagingItems.AttachmentID[] p_objAttachmentIds)
        {
            uint l_returnStatus = 0;
            try
            {
                // With no eGetAttachment subscriber, nothing is read and 0 is returned. A null or
                // empty array also returns 0.
                if (eGetAttachment != null)
                {
                    if (p_objAttachmentIds != null &&
                            p_objAttachmentIds.Length != 0)
                    {
                        foreach (TORTEZA.SysMessagingItems.AttachmentID l_objAttachmentId in p_objAttachmentIds)
                        {
                            // The stop flag is checked before each id, so attachments already
                            // delivered stay counted and the rest are skipped.
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }
                            if (l_objAttachmentId != null)
                            {
                                try
                                {
                                    TORTEZA.SysMessagingItems.Attachment l_sysMsgItems = null;
                                    // Whatever GetAttachment returns, including null, goes to the
                                    // subscriber and is counted. Subscribers must therefore accept
                                    // a null attachment.
                                    l_sysMsgItems = GetAttachment(l_objAttachmentId);
                                    eGetAttachment(l_sysMsgItems);
                                    l_sysMsgItems = null;
                                    l_returnStatus++;
                                }
                                catch (Exception ex)
                                {
                                    // An exception from GetAttachment or a subscriber skips only
                                    // that id; the loop continues with the next one.
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {

            }
            return l_returnStatus;
        }

        //GetJournal
        #region GetJournal
        private TORTEZA.SysMessagingItems.JournalItem readJournal(
                        TORTEZA.SysMessagingItems.JournalID p_objJournalId,
                        TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Rebuilds one journal item by id. It validates the three id parts, passes any
            // recorded offset to the owning table, asks the owning folder to build the item,
            // handles embedded attachments, raises attachment events and stamps the ID and folder
            // path. It applies no object filter. Exceptions are logged and not rethrown.
            TORTEZA.SysMessagingItems.JournalItem l_oReturnJournal = null;
            string l_strJournalId = string.Empty;
            string l_strFolderId = string.Empty;
            string l_strMailBoxId = string.Empty;
            EdbEngine.EdbMessageOffset l_objMsgOffset = null;
            EdbFolder l_objFolder = null;
            TORTEZA.MailExaminerCommon.AttachFilterOptions l_AttachFilter = null;
            TORTEZA.SysMessagingItems.GenericMessageItem l_objGenericItem = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_oGetParams != null)
                    l_AttachFilter = p_oGetParams.AttachFilter;
                if (p_objJournalId != null)
                {
                    l_strJournalId = p_objJournalId.strJournalID;
                    // The folder and mailbox parts are read through nested ID objects. A null
                    // m_objFolderID or m_objMailboxId throws, and the catch ends with a null
                    // result.
                    l_strFolderId = p_objJournalId.m_objFolderID.m_strFolderID;
                    l_strMailBoxId = p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    // A pending stop returns null before any table or folder is touched.
                    if (m_appVariables.isStopEventRaised)
                        return l_oReturnJournal;

                    if (!string.IsNullOrEmpty(l_strJournalId) &&
                        !string.IsNullOrEmpty(l_strFolderId) &&
                        !string.IsNullOrEmpty(l_strMailBoxId))
                    {
                        // An id has an offset only if a scan in this session, or a restored one,
                        // raised the item. Without it, the folder read below proceeds with a null
                        // offset.
                        l_objMsgOffset = m_masterMessageOffsetHash[l_strJournalId]
                            as EdbEngine.EdbMessageOffset;
                        // The id is marked with RECOVER_AS_EDB_MESSAGE_OBJ in the journal map
                        // before GetGenericMessage receives that map by reference.
                        EdbJounal.m_hshJournalMap[l_strJournalId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (l_objMsgOffset != null)
                            getMessageFromOffset(l_objMsgOffset, l_strJournalId);

                        // findFolder returns null for an unknown mailbox or folder. No item is
                        // then built, and the method returns null below.
                        l_objFolder = findFolder(l_strMailBoxId, l_strFolderId);
                        if (l_objFolder != null)
                        {
                            // GetGenericMessage runs under lock_hshMessageMap, the same lock
                            // readMail takes around m_hshMessageMap. This serializes these folder
                            // reads with one another across threads that share this reader.
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                // Each read gets a fresh MsgParam, so no parameters from an
                                // earlier item carry over.
                                MsgParam msgparam = new MsgParam();
                                l_objFolder.GetGenericMessage(l_strJournalId,
                                    ref l_objGenericItem,
                                    ref l_objMsgOffset,
                                    ref l_alist_AttachOffsets,
                                    ref msgparam,
                                    ref EdbJounal.m_hshJournalMap,
                                    enmHashMap.JOURNAL
                                   );
                            }
                        }

                        // A null item ends here, before any attachment handling, so no attachment
                        // events are raised for it.
                        if (l_objGenericItem == null)
                            return null;
                        // checkEmbededAttachment must run before raiseAttachmentEventObj. It
                        // rebuilds m_embededAttachmentOffset and unwraps embedded messages, and
                        // both are needed when the attachment events are raised.
                        checkEmbededAttachment(ref l_objGenericItem);
                        // Attachment events and offsets are recorded only when the folder was
                        // found and GetGenericMessage supplied an offset list.
                        if (l_objFolder != null && l_alist_AttachOffsets != null)
                        {
                            raiseAttachmentEventObj(l_objGenericItem,
                                                   p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                   l_objFolder.strFolderID,
                                                   l_strJournalId,
                                                   l_alist_AttachOffsets,
                                                   TORTEZA.SysMessagingItems.IPMClassType.IPM_JOURNAL,
                                                   l_AttachFilter);
                        }

                        // The cast throws if the folder built another item type. The catch then
                        // logs it and null is returned, because the return variable is not yet
                        // assigned.
                        l_oReturnJournal = (TORTEZA.SysMessagingItems.JournalItem)l_objGenericItem;
                        l_oReturnJournal.Journal_ID = p_objJournalId;
                        if (l_objFolder != null)
                            l_oReturnJournal.FolderPath = l_objFolder.FolderPath;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_strJournalId = null;
                l_objMsgOffset = null;
                l_objFolder = null;
                l_AttachFilter = null;
            }
            return l_oReturnJournal;
        }

        #endregion GetJournal

        //GetNote
        #region GetNote
        private TORTEZA.SysMessagingItems.NoteItem readNote(
                TORTEZA.SysMessagingItems.NoteID p_objNoteId,
                TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same flow as readJournal for sticky notes. It uses EdbNote.f_hshNoteMap and
            // enmHashMap.NOTE for the folder read and IPM_NOTE for attachment IDs, and applies no
            // object filter.
            TORTEZA.SysMessagingItems.NoteItem l_oReturnNote = null;
            string l_strNoteId = string.Empty;
            string l_strFolderId = string.Empty;
            string l_strMailBoxId = string.Empty;
            EdbEngine.EdbMessageOffset l_objMsgOffset = null;
            TORTEZA.SysMessagingItems.GenericMessageItem l_objGenericItem = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            EdbFolder l_objFolder = null;
            TORTEZA.MailExaminerCommon.AttachFilterOptions l_AttachFilter = null;
            try
            {
                if (p_oGetParams != null)
                    l_AttachFilter = p_oGetParams.AttachFilter;
                if (p_objNoteId != null)
                {
                    l_strNoteId = p_objNoteId.strNoteID;
                    l_strFolderId = p_objNoteId.m_objFolderID.m_strFolderID;
                    l_strMailBoxId = p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    if (m_appVariables.isStopEventRaised)
                        return l_oReturnNote;

                    if (!string.IsNullOrEmpty(l_strNoteId) &&
                        !string.IsNullOrEmpty(l_strFolderId) &&
                        !string.IsNullOrEmpty(l_strMailBoxId))
                    {
                        l_objMsgOffset = m_masterMessageOffsetHash[l_strNoteId]
                            as EdbEngine.EdbMessageOffset;

                        // The id is marked in EdbNote.f_hshNoteMap, the map GetGenericMessage
                        // receives below for notes.
                        EdbNote.f_hshNoteMap[l_strNoteId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (l_objMsgOffset != null)
                            getMessageFromOffset(l_objMsgOffset, l_strNoteId);

                        l_objFolder = findFolder(l_strMailBoxId, l_strFolderId);
                        if (l_objFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgparam = new MsgParam();
                                l_objFolder.GetGenericMessage(l_strNoteId,
                                    ref l_objGenericItem,
                                    ref l_objMsgOffset,
                                    ref l_alist_AttachOffsets,
                                    ref msgparam,
                                    ref EdbNote.f_hshNoteMap,
                                    enmHashMap.NOTE
                                );
                            }
                        }
                        // Embedded attachments are processed before attachment events, for the
                        // same reason as in readJournal.
                        checkEmbededAttachment(ref l_objGenericItem);
                        if (l_objFolder != null && l_alist_AttachOffsets != null)
                        {
                            raiseAttachmentEventObj(l_objGenericItem,
                                                    p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    l_objFolder.strFolderID,
                                                    l_strNoteId,
                                                    l_alist_AttachOffsets,
                                                    TORTEZA.SysMessagingItems.IPMClassType.IPM_NOTE,
                                                    l_AttachFilter);
                        }

                        // The note is returned with Note_ID set to the caller's id and, when the
                        // folder was found, its FolderPath.
                        l_oReturnNote = (TORTEZA.SysMessagingItems.NoteItem)l_objGenericItem;
                        l_oReturnNote.Note_ID = p_objNoteId;
                        if (l_objFolder != null)
                            l_oReturnNote.FolderPath = l_objFolder.FolderPath;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_strNoteId = null;
                l_objMsgOffset = null;
                l_objFolder = null;
                l_AttachFilter = null;
            }
            return l_oReturnNote;
        }
        #endregion GetNote

        //GetTask
        #region GetTask
        private TORTEZA.SysMessagingItems.TaskItem readTask(
            TORTEZA.SysMessagingItems.TaskID p_objTaskId,
            TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same lookup flow as readJournal for tasks, plus an optional object filter after the
            // item is built. Here the stop check comes only after the id parts have been
            // validated.
            TORTEZA.SysMessagingItems.TaskItem l_oReturnTask = null;
            string l_strTaskId = string.Empty;
            string l_strFolderId = string.Empty;
            string l_strMailBoxId = string.Empty;
            EdbEngine.EdbMessageOffset l_objMsgOffset = null;
            EdbFolder l_objFolder = null;
            TORTEZA.MailExaminerCommon.AttachFilterOptions l_AttachFilter = null;
            TORTEZA.SysMessagingItems.GenericMessageItem l_objGenericItem = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_objTaskId != null)
                {
                    if (p_oGetParams != null)
                        l_AttachFilter = p_oGetParams.AttachFilter;
                    l_strTaskId = p_objTaskId.strTaskID;
                    l_strFolderId = p_objTaskId.m_objFolderID.m_strFolderID;
                    l_strMailBoxId = p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID;


                    if (!string.IsNullOrEmpty(l_strTaskId) &&
                        !string.IsNullOrEmpty(l_strFolderId) &&
                        !string.IsNullOrEmpty(l_strMailBoxId))
                    {
                        // A stop request returns null before the offset lookup and folder read.
                        if (m_appVariables.isStopEventRaised)
                            return l_oReturnTask;
                        l_objMsgOffset = m_masterMessageOffsetHash[l_strTaskId]
                            as EdbEngine.EdbMessageOffset;
                        // The id is marked in EdbTask.m_hshTaskMap, which GetGenericMessage
                        // receives below with enmHashMap.TASK.
                        EdbTask.m_hshTaskMap[l_strTaskId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (l_objMsgOffset != null)
                            getMessageFromOffset(l_objMsgOffset, l_strTaskId);

                        l_objFolder = findFolder(l_strMailBoxId, l_strFolderId);
                        if (l_objFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgparam = new MsgParam();
                                l_objFolder.GetGenericMessage(l_strTaskId,
                                    ref l_objGenericItem,
                                    ref l_objMsgOffset,
                                    ref l_alist_AttachOffsets,
                                    ref msgparam,
                                    ref EdbTask.m_hshTaskMap,
                                    enmHashMap.TASK
                                );
                            }
                        }


                        if (l_objGenericItem == null)
                            return null;

                        // When the caller's ObjectFilter has bIsEmailFilter set, applyFilter
                        // decides through bResult whether the task is kept. A false result drops
                        // it with null before any attachment event. An exception inside the filter
                        // is logged and the task is kept.
                        try
                        {
                            if (p_oGetParams != null)
                            {
                                if (p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool bResult = false;
                                    TORTEZA.SysReader2Helper.SysReader2CommanMethods obj = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                                    obj.applyFilter(ref bResult, p_oGetParams, l_objGenericItem, TORTEZA.SysReader2Helper.MailItemType.TASK);
                                    if (!bResult)
                                        return null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        // Attachments are processed only for tasks that passed the filter, so
                        // rejected tasks leave no attachment offsets behind.
                        checkEmbededAttachment(ref l_objGenericItem);
                        if (l_objFolder != null && l_alist_AttachOffsets != null)
                        {
                            raiseAttachmentEventObj(l_objGenericItem,
                                                    p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    l_objFolder.strFolderID,
                                                    l_strTaskId,
                                                    l_alist_AttachOffsets,
                                                    TORTEZA.SysMessagingItems.IPMClassType.IPM_TASK,
                                                    l_AttachFilter);
                        }

                        // The task is returned with Task_ID set to the caller's id and, when the
                        // folder was found, its FolderPath.
                        l_oReturnTask = (TORTEZA.SysMessagingItems.TaskItem)l_objGenericItem;
                        l_oReturnTask.Task_ID = p_objTaskId;
                        if (l_objFolder != null)
                            l_oReturnTask.FolderPath = l_objFolder.FolderPath;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_strTaskId = null;
                l_objMsgOffset = null;
                l_objFolder = null;
                l_AttachFilter = null;
            }
            return l_oReturnTask;
        }
        #endregion GetTask

        //GetCalendar
        #region GetCalendar
        private TORTEZA.SysMessagingItems.AppointmentItem readCalendar(
            TORTEZA.SysMessagingItems.AppointmentID p_objCalendarId,
            TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Rebuilds one appointment by id in the same way as readTask, including the object
            // filter. It then sets recurrence and time zone, raises attachment events, stamps the
            // ID and path, and in PST mode writes an ICS file to the destination folder.
            TORTEZA.SysMessagingItems.AppointmentItem l_oReturnCalendar = null;
            string l_strCalendarId = string.Empty;
            string l_strFolderId = string.Empty;
            string l_strMailBoxId = string.Empty;
            TORTEZA.SysMessagingItems.GenericMessageItem l_objGenericItem = null;
            EdbEngine.EdbMessageOffset l_objMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            EdbFolder l_objFolder = null;
            TORTEZA.MailExaminerCommon.AttachFilterOptions l_AttachFilter = null;
            try
            {
                if (p_oGetParams != null)
                    l_AttachFilter = p_oGetParams.AttachFilter;
                if (p_objCalendarId != null)
                {
                    l_strCalendarId = p_objCalendarId.strCalendarID;
                    l_strFolderId = p_objCalendarId.m_objFolderID.m_strFolderID;
                    l_strMailBoxId = p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    if (m_appVariables.isStopEventRaised)
                        return l_oReturnCalendar;

                    if (!string.IsNullOrEmpty(l_strCalendarId) &&
                        !string.IsNullOrEmpty(l_strFolderId) &&
                        !string.IsNullOrEmpty(l_strMailBoxId))
                    {
                        // The recorded offset, if any, is passed to the owning table before the
                        // folder builds the item.
                        l_objMsgOffset = m_masterMessageOffsetHash[l_strCalendarId]
                            as EdbEngine.EdbMessageOffset;

                        EdbCalendar.m_hshCalendarMap[l_strCalendarId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (l_objMsgOffset != null)
                            getMessageFromOffset(l_objMsgOffset, l_strCalendarId);

                        l_objFolder = findFolder(l_strMailBoxId, l_strFolderId);
                        if (l_objFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgparam = new MsgParam();
                                l_objFolder.GetGenericMessage(l_strCalendarId,
                                    ref l_objGenericItem,
                                    ref l_objMsgOffset,
                                    ref l_alist_AttachOffsets,
                                    ref msgparam,
                                    ref EdbCalendar.m_hshCalendarMap,
                                    enmHashMap.CALENDAR
                                );
                            }
                        }

                        if (l_objGenericItem == null)
                            return null;

                        // Same filter rule as readTask, using MailItemType.CALENDAR; a false
                        // result returns null.
                        try
                        {
                            if (p_oGetParams != null)
                            {
                                if (p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool bResult = false;
                                    TORTEZA.SysReader2Helper.SysReader2CommanMethods obj = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                                    obj.applyFilter(ref bResult, p_oGetParams, l_objGenericItem, TORTEZA.SysReader2Helper.MailItemType.CALENDAR);
                                    if (!bResult)
                                        return null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }

                        TORTEZA.SysReader2Helper.SysReader2CommanMethods objS2Helper = null;

                        if (objS2Helper == null)
                            objS2Helper = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();

                        // Embedded attachments are processed before the cast, so the returned
                        // appointment already carries unwrapped embedded messages.
                        checkEmbededAttachment(ref l_objGenericItem);
                        l_oReturnCalendar = (TORTEZA.SysMessagingItems.AppointmentItem)l_objGenericItem;

                        // Any non-null RecurrenceState marks the appointment as recurring, and
                        // setRecuurence then works on the same object as a GenericMessageItem.
                        if (l_oReturnCalendar != null && l_oReturnCalendar.RecurrenceState != null)
                        {
                            l_oReturnCalendar.IsRecurring = true;
                            objS2Helper.setRecuurence((TORTEZA.SysMessagingItems.GenericMessageItem)l_oReturnCalendar);
                        }

                        // setTimeZone takes the appointment by reference and may replace it.
                        // Everything after this line, including the attachment events, uses the
                        // object it leaves behind.
                        if (l_oReturnCalendar != null)
                            objS2Helper.setTimeZone(ref l_oReturnCalendar);
                        if (l_objFolder != null && l_alist_AttachOffsets != null)
                        {
                            raiseAttachmentEventObj(l_oReturnCalendar,
                                                    p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    l_objFolder.strFolderID,
                                                    l_strCalendarId,
                                                    l_alist_AttachOffsets,
                                                    TORTEZA.SysMessagingItems.IPMClassType.IPM_APPOINTMENT,
                                                    l_AttachFilter);
                        }

                        // The ID and folder path are stamped before CreateIcsFile runs, so the ICS
                        // step sees the finished appointment.
                        if (l_oReturnCalendar != null)
                            l_oReturnCalendar.Appointment_ID = p_objCalendarId;
                        if (l_objFolder != null)
                            l_oReturnCalendar.FolderPath = l_objFolder.FolderPath;
                        // An ICS file is written only when GetParams is given and its mode is PST;
                        // without GetParams, no file is written here.
                        if (p_oGetParams != null && l_oReturnCalendar != null)
                        {
                            if (p_oGetParams.EnumMode.Equals(Mode.PST))
                            {
                                objS2Helper = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                                objS2Helper.CreateIcsFile(ref l_oReturnCalendar, m_strDestFolderPath);

                                objS2Helper = null;
                            }
                        }

                        objS2Helper = null;

                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_strCalendarId = null;
                l_objMsgOffset = null;
                l_objFolder = null;
                l_AttachFilter = null;
            }
            return l_oReturnCalendar;
        }
        #endregion GetCalendar

        //GetContact
        #region GetContact
        private TORTEZA.SysMessagingItems.ContactItem readContact(
            TORTEZA.SysMessagingItems.ContactID p_objContactId,
            TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same flow as readJournal for contacts. It uses EdbContact.m_hshContactMap and
            // IPM_CONTACT and applies no object filter. The folder path is written to the item's
            // FoldePath property.
            TORTEZA.SysMessagingItems.ContactItem l_oReturnContact = null;
            string l_strContactId = string.Empty;
            string l_strFolderId = string.Empty;
            string l_strMailBoxId = string.Empty;
            TORTEZA.SysMessagingItems.GenericMessageItem l_objGenericItem = null;
            EdbEngine.EdbMessageOffset l_objMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            EdbFolder l_objFolder = null;
            TORTEZA.MailExaminerCommon.AttachFilterOptions l_AttachFilter = null;
            try
            {
                if (p_oGetParams != null)
                    l_AttachFilter = p_oGetParams.AttachFilter;
                if (p_objContactId != null)
                {
                    l_strContactId = p_objContactId.strContactID;
                    l_strFolderId = p_objContactId.m_objFolderID.m_strFolderID;
                    l_strMailBoxId = p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    if (m_appVariables.isStopEventRaised)
                        return l_oReturnContact;

                    if (!string.IsNullOrEmpty(l_strContactId) &&
                        !string.IsNullOrEmpty(l_strFolderId) &&
                        !string.IsNullOrEmpty(l_strMailBoxId))
                    {
                        l_objMsgOffset = m_masterMessageOffsetHash[l_strContactId]
                            as EdbEngine.EdbMessageOffset;
                        // The id is marked in EdbContact.m_hshContactMap before the folder read
                        // that receives this map.
                        EdbContact.m_hshContactMap[l_strContactId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (l_objMsgOffset != null)
                            getMessageFromOffset(l_objMsgOffset, l_strContactId);

                        l_objFolder = findFolder(l_strMailBoxId, l_strFolderId);
                        if (l_objFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgparam = new MsgParam();
                                l_objFolder.GetGenericMessage(l_strContactId,
                                    ref l_objGenericItem, 
                                    ref l_objMsgOffset, 
                                    ref l_alist_AttachOffsets,
                                    ref msgparam,
                                    ref EdbContact.m_hshContactMap,
                                    enmHashMap.CONTACT
                                );
                            }
                        }

                        // A null contact returns before attachment handling, so no attachment
                        // events are raised for it.
                        if (l_objGenericItem == null)
                            return null;
                        
                        checkEmbededAttachment(ref l_objGenericItem);
                        if (l_objFolder != null && l_alist_AttachOffsets != null)
                        {
                            raiseAttachmentEventObj(l_objGenericItem,
                                                    p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    l_objFolder.strFolderID,
                                                    l_strContactId,
                                                    l_alist_AttachOffsets,
                                                    TORTEZA.SysMessagingItems.IPMClassType.IPM_CONTACT,
                                                    l_AttachFilter);
                        }

                        // The cast throws if the folder built a different item type; the catch
                        // then returns null.
                        l_oReturnContact = (TORTEZA.SysMessagingItems.ContactItem)l_objGenericItem;
                        l_oReturnContact.Contact_ID = p_objContactId;
                        if (l_objFolder != null)
                            l_oReturnContact.FoldePath = l_objFolder.FolderPath;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_strContactId = null;
                l_objMsgOffset = null;
                l_objFolder = null;
                l_AttachFilter = null;
            }
            return l_oReturnContact;
        }
        #endregion GetContact

        #region --[GetMail]--
        private TORTEZA.SysMessagingItems.Mail readMail(
            TORTEZA.SysMessagingItems.MailID p_objMailId,
            TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Rebuilds one mail by id. It marks the id in m_hshMessageMap, passes any recorded
            // offset to the owning table and has the folder build the item. It then applies the
            // optional filter, sets the folder type on the caller's MailID, raises attachment
            // events and may write an EML file. The returned mail carries its ID, EML path and
            // folder path.
            TORTEZA.SysMessagingItems.Mail l_oReturnMail = null;
            string l_strEMLPath = string.Empty;
            string l_strMailId = string.Empty;
            string l_strFolderId = string.Empty;
            string l_strMailBoxId = string.Empty;
            EdbFolder l_objFolder = null;
            TORTEZA.MailExaminerCommon.AttachFilterOptions l_AttachFilter = null;
            TORTEZA.SysMessagingItems.GenericMessageItem l_objGenericItem = null;
            EdbEngine.EdbMessageOffset l_objMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_objMailId != null)
                {
                    if (p_oGetParams != null)
                        l_AttachFilter = p_oGetParams.AttachFilter;
                    l_strMailId = p_objMailId.m_strMailID;
                    l_strFolderId = p_objMailId.m_objFolderID.m_strFolderID;
                    l_strMailBoxId = p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID;

                    // A stop request returns null before the message map is touched.
                    if (m_appVariables.isStopEventRaised)
                        return l_oReturnMail;
                    if (!string.IsNullOrEmpty(l_strMailId) &&
                        !string.IsNullOrEmpty(l_strFolderId) &&
                        !string.IsNullOrEmpty(l_strMailBoxId))
                    {
                        // The mark is written under the same lock that guards the folder read
                        // below, so other threads never see the map changing mid-read.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap[l_strMailId] =
                                enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }
                        // Without a recorded offset, getMessageFromOffset is skipped and the
                        // folder read below runs with a null offset.
                        l_objMsgOffset = m_masterMessageOffsetHash[l_strMailId]
                            as EdbEngine.EdbMessageOffset;
                        if (l_objMsgOffset != null)
                            getMessageFromOffset(l_objMsgOffset, l_strMailId);

                        // findFolder returns null for an unknown mailbox or folder;
                        // l_objGenericItem then stays null and the method returns null below.
                        l_objFolder = findFolder(l_strMailBoxId, l_strFolderId);
                        if (l_objFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgparam = new MsgParam();
                                l_objFolder.GetGenericMessage(l_strMailId,
                                                               ref l_objGenericItem,
                                                               ref l_objMsgOffset,
                                                               ref l_alist_AttachOffsets,
                                                               ref msgparam,
                                                               ref m_appVariables.m_hshMessageMap,
                                                               enmHashMap.MAIL);
                            }
                        }

                        // A mail the folder could not build returns null before the filter, EML
                        // export or any attachment event.
                        if (l_objGenericItem == null)
                            return null;

                        // Same filter rule as readTask, using MailItemType.MAIL. A rejected mail
                        // leaves no EML file and raises no attachment events.
                        try
                        {
                            if (p_oGetParams != null)
                            {
                                if (p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool bResult = false;
                                    TORTEZA.SysReader2Helper.SysReader2CommanMethods obj = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                                    obj.applyFilter(ref bResult, p_oGetParams, l_objGenericItem, TORTEZA.SysReader2Helper.MailItemType.MAIL);
                                    if (!bResult)
                                        return null;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }

                        // The EML name joins the reader GUID and mail id. With destination folder
                        // out and mail id 123, the result is out\<GUID>_123.eml.
                        l_strEMLPath = m_strDestFolderPath + "\\" +
                                        m_ReaderGuid.ToString() +
                                        "_" + l_strMailId + ".eml";
                        // The stop flag is checked again after the filter, because filtering and
                        // building the item may take a while.
                        if (m_appVariables.isStopEventRaised)
                            return l_oReturnMail;

                        #region  Folder Type Setting
                        // Writes onto the caller's MailID the numeric folder-type code that
                        // raiseFolderEvent pairs with FolderType: IPF.Appointment 1, IPF.Contact
                        // 7, IPF.Journal 3, IPF.StickyNote 5, IPF.Task 6, IPF.Note 4, anything
                        // else 9. A null container class falls to default.
                        switch (l_objFolder.strContainerClass)
                        {
                            case "IPF.Appointment":
                                p_objMailId.m_objFolderID.m_FolderType = 1;
                                break;
                            case "IPF.Contact":
                                p_objMailId.m_objFolderID.m_FolderType = 7;
                                break;
                            case "IPF.Journal":
                                p_objMailId.m_objFolderID.m_FolderType = 3;
                                break;
                            case "IPF.StickyNote":
                                p_objMailId.m_objFolderID.m_FolderType = 5;
                                break;
                            case "IPF.Task":
                                p_objMailId.m_objFolderID.m_FolderType = 6;
                                break;
                            case "IPF.Note":
                                p_objMailId.m_objFolderID.m_FolderType = 4;
                                break;
                            default:
                                p_objMailId.m_objFolderID.m_FolderType = 9;
                                break;
                        }
                        #endregion  Folder Type Setting
                        // Mail uses raiseAttachmentEvent, which omits the IPM type from attachment
                        // IDs and filters contact photos like any other attachment. Embedded
                        // attachments are processed first, as the other read methods do.
                        checkEmbededAttachment(ref l_objGenericItem);
                        if (l_alist_AttachOffsets != null)
                            raiseAttachmentEvent(ref l_objGenericItem,
                                                 p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                 l_objFolder.strFolderID,
                                                 l_strMailId,
                                                 l_alist_AttachOffsets, l_AttachFilter);

                        // An existing EML file is kept as it is. Otherwise a file is written when
                        // no GetParams was given or when the mode is PST; GetMail without
                        // GetParams therefore always writes a missing EML.
                        if (!File.Exists(l_strEMLPath))
                        {
                            bool l_bIsEmlExport = false;
                            if (p_oGetParams == null)
                                l_bIsEmlExport = true;
                            if (p_oGetParams != null)
                                if (p_oGetParams.EnumMode.Equals(Mode.PST))
                                    l_bIsEmlExport = true;
                            if (l_bIsEmlExport)
                            {
                                // Conversion runs only when the built item is a Mail. Because the
                                // file name is built from the reader GUID and item id, a repeated
                                // read of the same mail finds the existing file.
                                Mail l_oMailItem = l_objGenericItem as Mail;
                                MailManipulator objMM = new MailManipulator();
                                if(l_oMailItem!=null)
                                objMM.convertEmailItemToEml(ref l_oMailItem,
                                        l_strEMLPath, m_strDestFolderPath);
                            }
                        }
                        // The returned mail always carries the EML path, even when no file was
                        // written in this call.
                        l_oReturnMail = (TORTEZA.SysMessagingItems.Mail)l_objGenericItem;
                        l_oReturnMail.m_objMailID = p_objMailId;
                        l_oReturnMail.m_strEMLFilePath = l_strEMLPath;
                        l_oReturnMail.m_strFolderPath = l_objFolder.FolderPath;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_strEMLPath = null;
                l_strMailId = null;
                l_objMsgOffset = null;
                l_objFolder = null;
                l_AttachFilter = null;
            }
            return l_oReturnMail;
        }

        /// <summary>
        /// Reads one mail without GetParams. readMail then applies no object filter, passes no
        /// attachment filter, and writes the EML file if it does not exist yet.
        /// </summary>
        public TORTEZA.SysMessagingItems.Mail GetMail(TORTEZA.SysMessagingItems.MailID p_objMailId)
        {
            TORTEZA.SysMessagingItems.Mail l_oMail = null;
            l_oMail = readMail(p_objMailId, null);
            return l_oMail;
        }

        /// <summary>
        /// Reads each id through GetMail and raises eGetMail for each non-null result. It returns
        /// how many were raised.
        /// </summary>
        public uint GetMailList(TORTEZA.SysMessagingItems.MailID[] p_objMailId)
        {
            uint l_returnStatus = 0;
            try
            {
                // A null or empty array returns 0 without reading anything.
                if (p_objMailId != null &&
                        p_objMailId.Length != 0)
                {
                    foreach (TORTEZA.SysMessagingItems.MailID l_objMailId in p_objMailId)
                    {
                        try
                        {
                            if (l_objMailId != null)
                            {
                                TORTEZA.SysMessagingItems.Mail l_sysMsgItems = GetMail(l_objMailId);
                                // The stop flag is checked after each read. A mail fetched while a
                                // stop was requested is not raised, and the loop ends.
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }

                                if (l_sysMsgItems != null)
                                {
                                    // Without an eGetMail subscriber, mails are still read and EML
                                    // files written, but nothing is counted.
                                    if (eGetMail != null)
                                    {
                                        eGetMail(l_sysMsgItems);
                                        l_returnStatus++;
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // An exception for one id is logged, and the loop moves on to the next
                            // id.
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {

            }
            return l_returnStatus;
        }
        #endregion --[GetMail]--

        #region --[GetData]

        #region processfolderitems
        private uint processFolderItems(
            TORTEZA.SysMessagingItems.FolderID p_objFolderIds,
            TORTEZA.MailExaminerCommon.GetParams p_oGetparams)
        {
            // Reads all items of one folder through getFolder, then reports completion with the
            // folder's ID and item count. It returns that count, or 0 after an exception.
            EdbFolder l_folder = null;
            uint l_returnUint = 0;
            ClsFolderCompletion l_folderCompletionStatus = new ClsFolderCompletion();
            try
            {
                if (p_objFolderIds != null)
                {
                    // p_objFolderIds.m_objMailboxId is dereferenced directly; a null mailbox ID
                    // throws and the method returns 0.
                    l_folder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID,
                                                              p_objFolderIds.m_strFolderID);
                    if (l_folder != null)
                    {
                        // ThreadParams wraps the folder in the object form that getFolder and
                        // readFolderMessages expect, but the read runs on the calling thread.
                        ThreadParams l_currentThreadParams = new ThreadParams(l_folder);
                        l_returnUint = getFolder(l_currentThreadParams, p_oGetparams);
                    }
                }
                // The completion event is raised even when the folder was not found, with a count
                // of 0 and the caller's ID.
                l_folderCompletionStatus.m_objFolderID = p_objFolderIds;
                l_folderCompletionStatus.m_uiFolderItemsCnt = l_returnUint;
                if (eFolderItemsCompletion != null)
                    eFolderItemsCompletion(l_folderCompletionStatus);
                // A full garbage collection runs after every folder.
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                // An exception, including one from an eFolderItemsCompletion subscriber, returns 0
                // even if items were already read and raised.
                return 0;
            }
            finally
            {

            }
            return l_returnUint;
        }
        #endregion processfolderitems

        /// <summary>
        /// IReader entry point: reads a folder's items with no GetParams, so no filters apply and
        /// mails are read through the parameterless GetMailList.
        /// </summary>
        public uint GetFolderItems(TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
        {
            uint l_returnCode = 0;
            try
            {
                l_returnCode = processFolderItems(p_objFolderIds,null);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {

            }
            return l_returnCode;
        }

        #endregion GetData

        #endregion

        #region -Memeber funnctions-
        private EdbFolder findFolder(string p_mailboxID,string p_folderID)
        {
            // Looks up a scanned folder by mailbox and folder id. It returns null when either is
            // unknown; lookup exceptions are logged.
            EdbFolder l_folder = null;
            try
            {
                // In a public-folder scan, the mailbox id is ignored and the folder is looked up
                // in the first hshEDBPublicFolder entry only; the loop breaks after one pass.
                if (m_appVariables.isPublicFolderScan)
                {
                    foreach (DictionaryEntry entry in m_appVariables.hshEDBPublicFolder)
                    {
                        EDBPublicFolder l_mailBox = (EDBPublicFolder)entry.Value;
                        l_folder = (EdbFolder)l_mailBox.PublicFolders[p_folderID];
                        break;
                    }
                }
                else
                {
                    // A mailbox id with no hshMailbox entry makes the next line throw. The
                    // exception is logged and null is returned.
                    EdbMailbox l_mailBox = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
                    l_folder = (EdbFolder)l_mailBox.MailBoxFolders[p_folderID];
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return l_folder;
        }

        private uint processMsgTask(DataTable p_messagesFound, string p_sMailboxId,
                                                    string p_sFolderId,
                                                    TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Turns the rows of a folder's item table into TaskID values (column 0 of each row is
            // the item id) and reads them all through GetTaskList. It returns 0 when stopped
            // before that call.
            uint l_returnCount = 0;
            TORTEZA.SysMessagingItems.TaskID[] l_arrTaskIDs = null;
            object[] l_itemArr = null;
            int count = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                // The array is sized to the row count. A stop mid-loop leaves later slots null,
                // and the check after the loop then returns before any of them is read.
                l_arrTaskIDs = new TORTEZA.SysMessagingItems.TaskID[p_messagesFound.Rows.Count];
                foreach (DataRow l_dataRow in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    l_itemArr = null;
                    l_itemArr = l_dataRow.ItemArray;
                    l_arrTaskIDs[count++] = new TORTEZA.SysMessagingItems.TaskID(
                                                        m_ReaderGuid.ToString(),
                                                        p_sMailboxId, p_sFolderId,
                                                        l_itemArr[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                // GetTaskList reads each task again by id through readTask, so every row goes
                // through the same offset lookup and filter as a single GetTask call.
                l_returnCount = GetTaskList(p_oGetParams, l_arrTaskIDs);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_arrTaskIDs = null;
                l_itemArr = null;
            }
            return l_returnCount;
        }

        private uint processMsgJournal(DataTable p_messagesFound, string p_sMailboxId,
                                                    string p_sFolderId,
                                                    TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same row-to-ID conversion as processMsgTask, building JournalID values and reading
            // them through GetJournalList.
            uint l_returnCount = 0;
            TORTEZA.SysMessagingItems.JournalID[] l_arrJournalIDs = null;
            object[] l_itemArr = null;
            int count = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                // The row count sets the array size; column 0 of each row becomes the journal id.
                l_arrJournalIDs = new TORTEZA.SysMessagingItems.JournalID[p_messagesFound.Rows.Count];
                foreach (DataRow l_dataRow in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    l_itemArr = null;
                    l_itemArr = l_dataRow.ItemArray;
                    l_arrJournalIDs[count++] = new TORTEZA.SysMessagingItems.JournalID(
                                                        m_ReaderGuid.ToString(),
                                                        p_sMailboxId, p_sFolderId,
                                                        l_itemArr[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_returnCount = GetJournalList(p_oGetParams, l_arrJournalIDs);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_arrJournalIDs = null;
                l_itemArr = null;
            }
            return l_returnCount;
        }

        private uint processMsgStickyNote(DataTable p_messagesFound, string p_sMailboxId,
                                                    string p_sFolderId,
                                                    TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same row-to-ID conversion as processMsgTask, building NoteID values and reading them
            // through GetNoteList.
            uint l_returnCount = 0;
            TORTEZA.SysMessagingItems.NoteID[] l_arrNoteIDs = null;
            object[] l_itemArr = null;
            int count = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_arrNoteIDs = new TORTEZA.SysMessagingItems.NoteID[p_messagesFound.Rows.Count];
                foreach (DataRow l_dataRow in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    l_itemArr = null;
                    l_itemArr = l_dataRow.ItemArray;
                    l_arrNoteIDs[count++] = new TORTEZA.SysMessagingItems.NoteID(
                                                        m_ReaderGuid.ToString(),
                                                        p_sMailboxId, p_sFolderId,
                                                        l_itemArr[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_returnCount = GetNoteList(p_oGetParams, l_arrNoteIDs);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_arrNoteIDs = null;
                l_itemArr = null;
            }
            return l_returnCount;
        }

        private uint processMsgCalendar(DataTable p_messagesFound, string p_sMailboxId,
                                                    string p_sFolderId,
                                                    TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same row-to-ID conversion as processMsgTask, building AppointmentID values and
            // reading them through GetCalendarList.
            uint l_returnCount = 0;
            TORTEZA.SysMessagingItems.AppointmentID[] l_arrCalendarIDs = null;
            object[] l_itemArr = null;
            int count = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_arrCalendarIDs = new TORTEZA.SysMessagingItems.AppointmentID[p_messagesFound.Rows.Count];
                foreach (DataRow l_dataRow in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    l_itemArr = null;
                    l_itemArr = l_dataRow.ItemArray;
                    l_arrCalendarIDs[count++] = new TORTEZA.SysMessagingItems.AppointmentID(
                                                        m_ReaderGuid.ToString(),
                                                        p_sMailboxId, p_sFolderId,
                                                        l_itemArr[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_returnCount = GetCalendarList(p_oGetParams, l_arrCalendarIDs);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_arrCalendarIDs = null;
                l_itemArr = null;
            }
            return l_returnCount;
        }

        private uint processMsgContact(DataTable p_messagesFound, string p_sMailboxId,
                                                    string p_sFolderId,
                                                    TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same row-to-ID conversion as processMsgTask, building ContactID values and reading
            // them through GetContactList.
            uint l_returnCount = 0;
            TORTEZA.SysMessagingItems.ContactID[] l_arrContactIDs = null;
            object[] l_itemArr = null;
            int count = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_arrContactIDs = new TORTEZA.SysMessagingItems.ContactID[p_messagesFound.Rows.Count];
                foreach (DataRow l_dataRow in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    l_itemArr = null;
                    l_itemArr = l_dataRow.ItemArray;
                    l_arrContactIDs[count++] = new TORTEZA.SysMessagingItems.ContactID(
                                                        m_ReaderGuid.ToString(),
                                                        p_sMailboxId, p_sFolderId,
                                                        l_itemArr[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_returnCount = GetContactList(p_oGetParams, l_arrContactIDs);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_arrContactIDs = null;
                l_itemArr = null;
            }
            return l_returnCount;
        }

        private uint processMsgMail(DataTable p_messagesFound, string p_sMailboxId,
                                                    string p_sFolderId,
                                                    TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // Same row-to-ID conversion as processMsgTask, building MailID values for the
            // mail-reading overloads.
            uint l_returnCount = 0;
            TORTEZA.SysMessagingItems.MailID[] l_arrMailIDs = null;
            object[] l_itemArr = null;
            int count = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                l_arrMailIDs = new TORTEZA.SysMessagingItems.MailID[p_messagesFound.Rows.Count];
                foreach (DataRow l_dataRow in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    l_itemArr = null;
                    l_itemArr = l_dataRow.ItemArray;
                    l_arrMailIDs[count++] = new TORTEZA.SysMessagingItems.MailID(
                                                        m_ReaderGuid.ToString(),
                                                        p_sMailboxId, p_sFolderId,
                                                        l_itemArr[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return l_returnCount;
                // With GetParams, the filtering GetMailList overload is used. Without them, the
                // parameterless overload reads each mail through GetMail, which always exports
                // missing EML files.
                if (p_oGetParams != null)
                    l_returnCount = GetMailList(p_oGetParams, l_arrMailIDs);
                else
                    l_returnCount = GetMailList(l_arrMailIDs);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_arrMailIDs = null;
                l_itemArr = null;
            }
            return l_returnCount;
        }

        /// <summary>
        /// Reads the items of a folder; called from processFolderItems.
        /// </summary>
        private uint getFolder(object p_threadData, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
        {
            // ThreadParams is unpacked from an object argument and used on the calling thread.
            ThreadParams l_tData = (ThreadParams)p_threadData;
            EdbFolder l_folder = l_tData.edbFolder;
            uint l_returncount = 0;
            try
            {
                if (l_folder != null)
                {
                    if (m_appVariables.isStopEventRaised)
                        return l_returncount;
                    // If the folder already holds an item table with rows, the items are read by
                    // id through the processMsg* methods. Otherwise the folder's items are scanned
                    // row by row with readFolderMessages.
                    if (l_folder.m_dtabItems != null &&
                                l_folder.m_dtabItems.Rows.Count > 0)
                    {
                        //Applicable for Advance scan , Contacts dont have strContainerClass=null
                        //so default scanning is being done
                        if (!string.IsNullOrEmpty(l_folder.strContainerClass))
                        {
                            // Only the six listed container classes are read. A folder with any
                            // other non-empty class returns 0.
                            switch (l_folder.strContainerClass)
                            {
                                case "IPF.Note":
                                    // Each item type is read only when m_oScanObject exists and
                                    // enables it. m_oScanObject is set by Scan, or restored with
                                    // m_appVariables by DeSerialize.
                                    if (m_appVariables.m_oScanObject != null)
                                    {
                                        if (m_appVariables.m_oScanObject.m_bMail)
                                        {
                                            l_returncount = processMsgMail(l_folder.m_dtabItems,
                                                                       l_folder.strMailboxId,
                                                                       l_folder.strFolderID,
                                                                        p_oGetParams);
                                        }
                                    }
                                    break;
                                case "IPF.Appointment":
                                    if (m_appVariables.m_oScanObject != null)
                                    {
                                        if (m_appVariables.m_oScanObject.m_bCalendar)
                                        {
                                            l_returncount = processMsgCalendar(l_folder.m_dtabItems,
                                                                      l_folder.strMailboxId,
                                                                      l_folder.strFolderID,
                                                                        p_oGetParams);
                                        }
                                    }
                                    break;
                                case "IPF.Contact":
                                    if (m_appVariables.m_oScanObject != null)
                                    {
                                        if (m_appVariables.m_oScanObject.m_bContact)
                                        {
                                            l_returncount = processMsgContact(l_folder.m_dtabItems,
                                                                        l_folder.strMailboxId,
                                                                        l_folder.strFolderID,
                                                                        p_oGetParams);
                                        }
                                    }
                                    break;
                                case "IPF.StickyNote":
                                    if (m_appVariables.m_oScanObject != null)
                                    {
                                        if (m_appVariables.m_oScanObject.m_bNote)
                                        {
                                            l_returncount = processMsgStickyNote(l_folder.m_dtabItems,
                                                                          l_folder.strMailboxId,
                                                                          l_folder.strFolderID,
                                                                            p_oGetParams);
                                        }
                                    }
                                    break;
                                case "IPF.Journal":
                                    if (m_appVariables.m_oScanObject != null)
                                    {
                                        if (m_appVariables.m_oScanObject.m_bJournal)
                                        {
                                            l_returncount = processMsgJournal(l_folder.m_dtabItems,
                                                                       l_folder.strMailboxId,
                                                                       l_folder.strFolderID,
                                                                        p_oGetParams);
                                        }
                                    }
                                    break;
                                case "IPF.Task":
                                    if (m_appVariables.m_oScanObject != null)
                                    {
                                        if (m_appVariables.m_oScanObject.m_bTask)
                                        {
                                            l_returncount = processMsgTask(l_folder.m_dtabItems,
                                                                      l_folder.strMailboxId,
                                                                      l_folder.strFolderID,
                                                                        p_oGetParams);
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // A folder with no container class is read as mail.
                            if (m_appVariables.m_oScanObject != null)
                            {
                                if (m_appVariables.m_oScanObject.m_bMail)
                                {
                                    l_returncount = processMsgMail(l_folder.m_dtabItems,
                                                               l_folder.strMailboxId,
                                                               l_folder.strFolderID,
                                                                p_oGetParams);
                                }
                            }
                        }
                    }
                    else
                    {
                        // In PST mode, EML generation is switched on in the shared variables; it
                        // stays on for all later reads by this reader.
                        if (p_oGetParams != null)
                            if (p_oGetParams.EnumMode.Equals(Mode.PST))
                                m_appVariables.m_generateEmlFile = true;
                        ThreadParams l_currentThreadParams = new ThreadParams(l_folder);
                        // readFolderMessages raises events for each item itself, so this path does
                        // not go through the GetXList methods.
                        l_returncount = (uint)readFolderMessages(l_currentThreadParams);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            { }
            return l_returncount;
        }

        private void getMessageFromOffset(EdbEngine.EdbMessageOffset p_edbMsgOffset,
                                               string p_messageId)
        {
            // Hands a recorded message offset back to the table it came from. The table name is
            // resolved to a page number through m_hshTabNameMap, and the page number to an
            // EdbTable through m_hshEDBTable.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                // A table name missing from m_hshTabNameMap throws while unboxing. The error is
                // logged, and the caller carries on with the folder read.
                int l_pgTableInt = (int)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
                EdbTable l_messageTab = (EdbTable)m_appVariables.m_hshEDBTable[l_pgTableInt];
                // Each call gives the table a fresh MsgParam before it reads from the offset.
                MsgParam msgparam = new MsgParam();
                l_messageTab.m_objParam = msgparam;
                if (l_messageTab != null)
                    l_messageTab.getMessageFromOffset(p_edbMsgOffset);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }
        #endregion

        #region IReader2 Members

        /// <summary>
        /// Constant subtype string for this reader variant.
        /// </summary>
        public string GetReaderSubType()
        {
            return "2010";
        }

        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        public bool Scan(TORTEZA.MailExaminerCommon.ScanParams p_objScanParams)
        {
            // Reads the database structure, walks every mailbox or public-folder tree and returns
            // true on success. An advance scan also reads every folder's items during the walk. It
            // returns false when the destination folder is empty, the advance scan fails, or any
            // exception is thrown.
            bool l_bReturn = false;
            TORTEZA.SysReader2Helper.SysReader2CommanMethods l_sys2Helper = null;
            TORTEZA.SysReader2Helper.scanObject l_scanObject = null;
            try
            {
                // Without a destination folder there is nowhere to write EML or ICS files, so the
                // scan does not start.
                if (string.IsNullOrEmpty(m_strDestFolderPath))
                    return false;
                // The filter is reset on each scan, so a previous scan's filter never carries
                // over.
                m_AttachFilter = null;
                if (p_objScanParams.m_objGetParams != null)
                    m_AttachFilter = p_objScanParams.m_objGetParams.AttachFilter;
                m_appVariables.m_strEdbPath = m_strEdbPath;
                // The thread count is only stored in the shared variables; the folder walks in
                // this class run on the calling thread.
                m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;

                l_sys2Helper = new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                l_scanObject = new TORTEZA.SysReader2Helper.scanObject();
                // GetScanObject turns the caller's object list into the scanObject whose m_bMail,
                // m_bCalendar and similar flags decide which item types getFolder and
                // readFolderMessages read.
                l_sys2Helper.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref l_scanObject);
                m_appVariables.m_oScanObject = l_scanObject;
                l_sys2Helper = null;
                // PST mode switches EML generation on for the whole scan; raiseEmailEvent and
                // processCalendar read this flag.
                if (p_objScanParams.m_objMode == Mode.PST)
                    m_appVariables.m_generateEmlFile = true;
                // Advance mode marks the shared variables, which DeSerialize later checks to
                // rebuild the database connection.
                if (p_objScanParams.m_objScanType == ScanType.ADVANCE)
                {
                    m_appVariables.m_bIsAdvanceScan = true;

                    // The helper's status updates are forwarded as percentages. The handler is
                    // added on each call to Scan.
                    m_objHelper.updateScanStatus +=
                        new EdbHelper.ScanStatusUpdateHandler(EdbEngine_UpdateScanStatus);

                    // Only a successful ProcessAdvanceScan leads to the folder walk. On failure,
                    // Scan returns false without raising any folder events.
                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        l_bReturn = true;
                        // The advance walk raises mailbox and folder events and reads each
                        // folder's messages, reporting 50 to 100 percent as it goes.
                        readMailboxFolders(m_appVariables.isPublicFolderScan, true, false, null);
                        if (eGetPercentage != null)
                            eGetPercentage(100);
                        System.GC.Collect();
                    }
                    else
                    {
                        l_bReturn = false;
                    }
                }
                else
                {
                    // The catalog table is read from root page 4. Afterwards, the code looks up
                    // tables by name in m_hshTabNameMap and fetches their EdbTable objects from
                    // m_hshEDBTable using the page number found there.
                    EdbTable l_MSysObjectsTable = new EdbTable(m_appVariables);
                    l_MSysObjectsTable.m_strTableName = "MSysObjects";
                    l_MSysObjectsTable.m_i32RootPgNo = 4;
                    l_MSysObjectsTable.ReadTable(true);
                    if (eGetPercentage != null)
                        eGetPercentage(40);
                    // A database with no table named "Mailbox" is treated as a public-folder
                    // store. That mode decides the mailbox source, the folder table name and how
                    // findFolder searches.
                    if (!m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        m_appVariables.isPublicFolderScan = true;
                    else
                        m_appVariables.isPublicFolderScan = false;
                    if (m_appVariables.isPublicFolderScan)
                    {
                        // The public store is kept at key 0 of hshEDBPublicFolder; every other
                        // public-folder lookup in this class reads that key.
                        EDBPublicFolder publicFolder = new EDBPublicFolder(m_appVariables);
                        m_appVariables.hshEDBPublicFolder[0] = publicFolder;
                    }

                    if (!m_appVariables.isPublicFolderScan)
                    {
                        // Reading the Mailbox table fills hshMailbox, which the count log and the
                        // per-mailbox folder loop below use.
                        if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        {
                            int l_pgTableInt = (int)m_appVariables.m_hshTabNameMap["Mailbox"];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(l_pgTableInt))
                            {
                                EdbTable l_objMailboxTab = (EdbTable)m_appVariables.m_hshEDBTable[l_pgTableInt];
                                l_objMailboxTab.ReadTable(true);
                            }
                        }
                        else
                        {
                            // Reached only if "Mailbox" vanished from the map after the check
                            // above; the catch turns it into a false result.
                            throw new EdbException(0xE0000033, "Could find Mailbox repository" );
                        }
                        // An empty hshMailbox is only logged. Scan still returns true, with no
                        // folder tables read and no events raised.
                        if (m_appVariables.hshMailbox.Count == 0)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailboxes " +
                                                m_appVariables.hshMailbox.Count.ToString());

                        }
                    }
                    if (eGetPercentage != null)
                        eGetPercentage(60);
                    // Each mailbox has its own folder table, named "Folders-" plus the id
                    // formatted by EdbMailbox.GetFormattedId. A mailbox whose table is missing is
                    // skipped without error.
                    if (m_appVariables.hshMailbox.Count != 0)
                    {
                        foreach (string strKey in m_appVariables.hshMailbox.Keys)
                        {
                            EdbMailbox l_tempMailbox = (EdbMailbox)m_appVariables.hshMailbox[strKey];
                            string l_formattedMailboxId = EdbMailbox.GetFormattedId(l_tempMailbox.strMailBoxId);
                            if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders-" + l_formattedMailboxId))
                            {
                                int l_pgTableInt = (int)m_appVariables.m_hshTabNameMap["Folders-" + l_formattedMailboxId];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(l_pgTableInt))
                                {
                                    EdbTable l_objFolderTab = (EdbTable)m_appVariables.m_hshEDBTable[l_pgTableInt];
                                    l_objFolderTab.ReadTable(true);                      
                                }
                            }
                        }
                    }
                    else if (m_appVariables.isPublicFolderScan)
                    {
                        if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                        {
                            int l_pgTableInt = (int)m_appVariables.m_hshTabNameMap["Folders"];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(l_pgTableInt))
                            {
                                EdbTable l_objFolderTab = (EdbTable)m_appVariables.m_hshEDBTable[l_pgTableInt];
                                l_objFolderTab.ReadTable(true);
                            }
                        }
                        else
                        {
                            throw new EdbException(0xE0000065,"Could find Folder repository");
                        }
                    }
                    // The normal walk raises mailbox and folder events only; items are read later
                    // through GetFolderItems.
                    readMailboxFolders(m_appVariables.isPublicFolderScan, false, false, null);
                    if (eGetPercentage != null)
                        eGetPercentage(100);
                    l_bReturn = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                // Any exception ends the scan with false. Events and percentages already raised
                // are not taken back.
                l_bReturn = false;
            }
            finally
            {
            }
            return l_bReturn;
        }       

        public void readMailboxFolders(
                bool p_isPublicStore, bool p_isAdvanceScan, 
                bool p_isDeserializeCall, string p_mailboxKey)
        {
            // Walks either the public store or the private mailboxes and raises folder events in
            // parent-first order. In advance mode it first counts the folders and reads each
            // folder's items as the folder is reached. With p_isDeserializeCall, no mailbox event
            // is raised and, for a private store, only the mailbox keyed by p_mailboxKey is
            // walked.
            EDBPublicFolder l_ePublicFolder = null;
            TORTEZA.SysMessagingItems.Mailbox l_sysMailbox = null;
            EdbFolder l_esFolder = null;
            EdbFolder l_NonIpmsubTree = null;
            try
            {
                // A stop request before the walk raises nothing at all.
                if (m_appVariables.isStopEventRaised)
                    return;
                // Totals are counted first, so readFoldersForAdvanceScan has a divisor when it
                // computes percentages.
                if (p_isAdvanceScan)
                    getTotalFolderCount(p_isPublicStore);
                if (p_isPublicStore)
                {
                    try
                    {
                        // The public store object is read from key 0, where Scan stored it.
                        l_ePublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (l_ePublicFolder != null)
                        {
                            if (m_appVariables.isStopEventRaised)
                                return;
                            // The store is reported as a public-store mailbox before its folders,
                            // so subscribers receive the mailbox before any folder ID that refers
                            // to it.
                            if (!p_isDeserializeCall)
                            {
                                if (eGetMailbox != null)
                                {
                                    l_sysMailbox = new TORTEZA.SysMessagingItems.Mailbox(
                                        new TORTEZA.SysMessagingItems.MailboxID(
                                        m_ReaderGuid.ToString(),
                                        l_ePublicFolder.strPublicFolderId),
                                        l_ePublicFolder.Name);
                                    l_sysMailbox.m_isPublicStore = true;
                                    //raising event for the mailbox found
                                    eGetMailbox(l_sysMailbox);
                                }
                            }
                            // Both root folders must exist. If either is missing, the walk stops
                            // after the mailbox event, with a log line and no folders raised.
                            if (!l_ePublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("IPM Folder not found.");
                                return;
                            }
                            if (!l_ePublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("NON_IPM Folder not found.");
                                return;
                            }
                            // The first root's path is built from the store name and folder name.
                            // With store Public and folder Root, FolderPath is \\Public\Root, and
                            // every descendant's path extends it.
                            l_esFolder = (EdbFolder)l_ePublicFolder.PublicFolders["0100000000000006"];
                            l_esFolder.FolderPath = "\\\\" + l_ePublicFolder.Name + "\\" + l_esFolder.strFolderName;
                            // For root folders, the parent id passed is the store id itself.
                            raiseFolderEvent(l_esFolder, l_ePublicFolder.strPublicFolderId,
                                                l_ePublicFolder.Name,
                                                l_ePublicFolder.strPublicFolderId);
                            // In advance mode, a folder's items are read before its subfolders are
                            // visited, so completion events follow the same parent-first order.
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(l_esFolder);
                            // The recursive walk sets each child's FolderPath from its parent's
                            // path, so the parent's path must be assigned before this call.
                            addSubNodesForPublicFolders(l_esFolder.FolderPath,
                                   ref l_esFolder.alistSubFolderIds,
                                   l_esFolder.strFolderID,
                                 ref l_ePublicFolder,
                                   p_isAdvanceScan);

                            // The second root is handled exactly like the first: path, event,
                            // optional read, then its subtree.
                            l_NonIpmsubTree = (EdbFolder)l_ePublicFolder.PublicFolders["0100000000000009"];
                            l_NonIpmsubTree.FolderPath = "\\\\" + l_ePublicFolder.Name + "\\" + l_NonIpmsubTree.strFolderName;
                            raiseFolderEvent(l_NonIpmsubTree, l_ePublicFolder.strPublicFolderId,
                                                l_ePublicFolder.Name,
                                                l_ePublicFolder.strPublicFolderId);
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(l_NonIpmsubTree);
                            addSubNodesForPublicFolders(l_NonIpmsubTree.FolderPath,
                                  ref l_NonIpmsubTree.alistSubFolderIds,
                                    l_NonIpmsubTree.strFolderID,
                                   ref l_ePublicFolder,
                                   p_isAdvanceScan);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors in the public branch are logged here, and the method returns
                        // normally.
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }
                else
                {
                    // A normal walk visits every mailbox in hshMailbox; a deserialize call walks
                    // only the mailbox named by p_mailboxKey.
                    if (!p_isDeserializeCall)
                    {
                        foreach (string l_strKey in m_appVariables.hshMailbox.Keys)
                        {
                            readPrivateStoreMailbox(l_strKey, p_isAdvanceScan, p_isDeserializeCall);
                        }
                    }
                    else
                    {
                        // A key with no hshMailbox entry makes readPrivateStoreMailbox fail and
                        // log, and no folders are raised.
                        readPrivateStoreMailbox(p_mailboxKey, p_isAdvanceScan, p_isDeserializeCall);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_ePublicFolder = null;
                l_sysMailbox = null;
                l_esFolder = null;
                l_NonIpmsubTree = null;
            }
        }

        private void readPrivateStoreMailbox(string key, bool p_isAdvanceScan,
                                        bool p_isDeserializeCall)
        {
            // Raises one mailbox's event unless called for deserialization, cleans its name for
            // folder paths, and walks each top-level folder with addSubNodes. Errors are logged,
            // and the remaining top-level folders of this mailbox are skipped.
            try
            {
                string l_strMailBoxName;
                // The mailbox is fetched before the stop check. A missing key gives null, and the
                // name access below throws into the catch.
                EdbMailbox l_tempMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                if (m_appVariables.isStopEventRaised)
                    return;
                if (!p_isDeserializeCall)
                {
                    if (eGetMailbox != null)
                    {
                        TORTEZA.SysMessagingItems.Mailbox l_sysMailbox = new TORTEZA.SysMessagingItems.Mailbox(
                            new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(),
                            l_tempMailbox.strMailBoxId),
                            l_tempMailbox.strMailBoxName);
                        eGetMailbox(l_sysMailbox);
                    }
                }
                // If the name contains a NUL anywhere, its last character is dropped. After that,
                // "Mailbox -" is removed and the result trimmed. For "Mailbox - Sales\0", the
                // steps give "Mailbox - Sales", then " Sales", then "Sales".
                if (l_tempMailbox.strMailBoxName.Contains("\0"))
                {
                    l_strMailBoxName = l_tempMailbox.strMailBoxName.Remove(
                                    l_tempMailbox.strMailBoxName.Length - 1);
                }
                else
                    l_strMailBoxName = l_tempMailbox.strMailBoxName;
                l_strMailBoxName = l_strMailBoxName.Replace("Mailbox -", "");
                l_strMailBoxName = l_strMailBoxName.Trim();
                // A mailbox whose cleaned name contains "/o" or "/ou" gets no folder walk: only
                // its mailbox event is raised.
                if (l_strMailBoxName.Contains("/o") ||
                    l_strMailBoxName.Contains("/ou"))
                {
                }
                else
                {                                   
                    // Only folders listed in the mailbox's own alistSubFolderIds are treated as
                    // top-level; ids without a matching MailBoxFolders entry are skipped.
                    if (l_tempMailbox.alistSubFolderIds.Count != 0)
                    {                        
                        for (int icount = 0; icount < l_tempMailbox.alistSubFolderIds.Count;
                                icount++)
                        {
                            EdbFolder l_tempFolder = (EdbFolder)l_tempMailbox.MailBoxFolders[
                                            l_tempMailbox.alistSubFolderIds[icount].ToString()];
                            if (l_tempFolder != null)
                            {   
                                // Top-level paths use the cleaned name. Mailbox Sales with folder
                                // Inbox gives \\Sales\Inbox.
                                l_tempFolder.FolderPath = "\\\\" + l_strMailBoxName +
                                            "\\" + l_tempFolder.strFolderName;     
                                // The event carries the raw stored mailbox name, not the cleaned
                                // one, and the mailbox id as parent.
                                raiseFolderEvent(l_tempFolder, l_tempMailbox.strMailBoxId,
                                            l_tempMailbox.strMailBoxName,
                                            l_tempMailbox.strMailBoxId);                                                             
                                // In advance mode, the folder's items are read before its
                                // subfolders.
                                if (p_isAdvanceScan)
                                    readFoldersForAdvanceScan(l_tempFolder);                                                                
                                // addSubNodes extends this folder's path for each child and raises
                                // the child events below it.
                                addSubNodes(l_tempFolder.FolderPath,
                                    ref l_tempFolder.alistSubFolderIds, l_strMailBoxName,
                                            l_tempFolder.strFolderID,
                                            ref l_tempMailbox,
                                            p_isAdvanceScan);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        public void getTotalFolderCount(bool p_isPublicStore)
        {
            // Counts the folders an advance walk will visit and adds them to m_totalFoldersInEDB.
            // All errors are swallowed silently.
            try
            {
                if (p_isPublicStore)
                {
                    try
                    {
                        EDBPublicFolder l_ePublicFolder = (EDBPublicFolder)
                            m_appVariables.hshEDBPublicFolder[0];
                        if (l_ePublicFolder != null)
                        {
                            // If either public root is missing, nothing is counted;
                            // readMailboxFolders stops in the same case.
                            if (!l_ePublicFolder.PublicFolders.Contains("0100000000000006"))
                                return;
                            if (!l_ePublicFolder.PublicFolders.Contains("0100000000000009"))
                                return;
                            EdbFolder l_esFolder = (EdbFolder)l_ePublicFolder.PublicFolders["0100000000000006"];
                            EdbFolder l_NonIpmsubTree = (EdbFolder)l_ePublicFolder.PublicFolders["0100000000000009"];
                            // One count for each of the two public roots, then their descendants
                            // are added recursively.
                            m_totalFoldersInEDB++;
                            m_totalFoldersInEDB++;

                            addSubNodesForPublicFolders(ref l_esFolder.alistSubFolderIds,
                                ref l_ePublicFolder);

                            addSubNodesForPublicFolders(ref l_NonIpmsubTree.alistSubFolderIds,
                                    ref l_ePublicFolder);
                        }
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // The stop flag is checked per mailbox, so a stop leaves the total partly
                    // counted.
                    foreach (string l_strKey in m_appVariables.hshMailbox.Keys)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        EdbMailbox l_tempMailbox = (EdbMailbox)m_appVariables.hshMailbox[l_strKey];
                        try
                        {
                            // Only the folder at index 0 of each mailbox's top-level list is
                            // counted, together with its descendants.
                            if (l_tempMailbox.alistSubFolderIds.Count != 0)
                            {
                                EdbFolder l_tempFolder = (EdbFolder)l_tempMailbox.MailBoxFolders[
                                                l_tempMailbox.alistSubFolderIds[0].ToString()];
                                if (l_tempFolder != null)
                                {
                                    m_totalFoldersInEDB++;
                                    addSubNodes(ref l_tempFolder.alistSubFolderIds, ref l_tempMailbox);
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void addSubNodesForPublicFolders(
                        ref ArrayList p_alistSubNodeIds,
                        ref EDBPublicFolder p_objMailbox)
        {
            // Counting walk over a public-store subtree. Every listed id present in PublicFolders
            // adds one to m_totalFoldersInEDB, and then its own children are counted recursively.
            int icount = 0;
            // The try sits inside the loop, so an error on one id skips only that id; the index
            // still advances.
            while (icount < p_alistSubNodeIds.Count)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                       return;
                // The id is tested in string form, but the lookup below uses the list element
                // itself; both must find the same entry.
                if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[icount].ToString()))
                {
                    EdbFolder l_tempFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[icount]];
                    if (l_tempFolder != null)
                    {
                        // A folder is counted before its children, so the total includes every
                        // present descendant at any depth.
                        m_totalFoldersInEDB++;
                        if (l_tempFolder.alistSubFolderIds.Count != 0)
                            addSubNodesForPublicFolders(ref l_tempFolder.alistSubFolderIds,
                                                       ref p_objMailbox);
                    }
                }
                }
                catch
                {
                    
                }
                icount++;
            }
        }

        public void addSubNodes(ref ArrayList p_alistSubNodeIds,
                                ref EdbMailbox p_objMailbox)
        {
            // Counting walk over a private mailbox subtree, with the same counting rule as the
            // public version. Here the try wraps the whole loop, so an error stops counting the
            // remaining siblings at that level.
            try
            {
                for (int icount = 0; icount < p_alistSubNodeIds.Count; icount++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Ids absent from MailBoxFolders are not counted, matching the event walk,
                    // which also skips them.
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[icount].ToString()))
                    {
                        EdbFolder l_tempFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[icount]];
                        if (l_tempFolder != null)
                        {
                            m_totalFoldersInEDB++;
                            if (l_tempFolder.alistSubFolderIds.Count != 0)
                                addSubNodes(ref l_tempFolder.alistSubFolderIds,
                                                         ref p_objMailbox);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public void addSubNodesForPublicFolders(string p_currentFolderPath,
                        ref ArrayList p_alistSubNodeIds,
                        string p_parentFolderId,
                        ref EDBPublicFolder p_objMailbox,
                        bool p_isAdvanceScan)
        {
            // Event walk over a public-store subtree. For each listed child present in
            // PublicFolders, it sets the FolderPath, raises the folder event with the parent's id,
            // optionally reads the child's items, then recurses. An error on one child is logged
            // and the next child is tried.
            int icount = 0;
            while (icount < p_alistSubNodeIds.Count)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        return;
                    }

                    // Children not found in PublicFolders get no path, no event and no recursion.
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[icount].ToString()))
                    {
                        EdbFolder l_tempFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[icount]];
                        if (l_tempFolder != null)
                        {
                            // The path grows by one segment per level. Parent \\Public\Root with
                            // child Sales gives \\Public\Root\Sales.
                            l_tempFolder.FolderPath = p_currentFolderPath + "\\" +
                                        l_tempFolder.strFolderName;
                            raiseFolderEvent(l_tempFolder, p_objMailbox.strPublicFolderId,
                                                    p_objMailbox.Name, p_parentFolderId);
                            // In advance mode, each folder's items are read right after its event
                            // and before its subfolders.
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(l_tempFolder);
                            if (l_tempFolder.alistSubFolderIds.Count != 0)
                                addSubNodesForPublicFolders(l_tempFolder.FolderPath, ref l_tempFolder.alistSubFolderIds,
                                                            l_tempFolder.strFolderID,
                                                       ref p_objMailbox,
                                                       p_isAdvanceScan);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failure on one child is logged, and the loop continues with the next
                    // child.
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                }
                icount++;
            }
        }

        public void addSubNodes(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, string mailBoxName,
                    string p_parentFolderId, ref EdbMailbox p_objMailbox, bool p_isAdvanceScan)
        {
            // Event walk over a private mailbox subtree with the same order as the public version:
            // path, folder event, optional item read, recursion. The try wraps the whole loop, so
            // an error ends the walk of the remaining siblings at that level; the parent level
            // continues.
            try
            {
                for (int icount = 0; icount < p_alistSubNodeIds.Count; icount++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[icount].ToString()))
                    {
                        EdbFolder l_tempFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[icount]];
                        if (l_tempFolder != null)
                        {
                            // The path grows by one segment per level. Parent \\Sales\Inbox with
                            // child Projects gives \\Sales\Inbox\Projects.
                            l_tempFolder.FolderPath = p_currentFolderPath + "\\" + l_tempFolder.strFolderName;
                            raiseFolderEvent(l_tempFolder, p_objMailbox.strMailBoxId,
                                                    p_objMailbox.strMailBoxName,
                                                    p_parentFolderId);
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(l_tempFolder);
                            // mailBoxName is passed down unchanged; the mailbox name in each event
                            // comes from p_objMailbox.
                            if (l_tempFolder.alistSubFolderIds.Count != 0)
                                addSubNodes(l_tempFolder.FolderPath, ref l_tempFolder.alistSubFolderIds,
                                           mailBoxName, l_tempFolder.strFolderID,
                                           ref p_objMailbox,
                                           p_isAdvanceScan);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged here, and the caller's loop carries on with its own next
                // folder.
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
        {
            // Reads one folder's items during an advance walk, raises its completion event, and
            // reports the overall percentage.
            ThreadParams l_currentThreadParams = null;
            uint l_returnStatus = 0;
            try
            {
                if (p_edbFolder != null)
                {
                    try
                    {
                        l_currentThreadParams = new ThreadParams(p_edbFolder);
                        // readFolderMessages raises the item events itself; the count it returns
                        // goes into the completion event.
                        l_returnStatus = (uint)readFolderMessages(l_currentThreadParams);
                        //Raise folder completion status
                        ClsFolderCompletion l_folderCompletionStatus = 
                                                    new ClsFolderCompletion();
                        // The completion ID is built from the folder's own mailbox and folder ids,
                        // with this reader's GUID.
                        l_folderCompletionStatus.m_objFolderID = 
                            new TORTEZA.SysMessagingItems.FolderID(m_ReaderGuid.ToString(),
                            p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
                        l_folderCompletionStatus.m_uiFolderItemsCnt = l_returnStatus;
                        if (eFolderItemsCompletion != null)
                            eFolderItemsCompletion(l_folderCompletionStatus);
                        m_currentFolderCountInEDB++;
                        // Advance progress spans 50 to 100 percent in integer steps. With 20
                        // folders counted, the fifth folder gives 5*50/20 = 12, reported as 62,
                        // and the twentieth gives 100. A total of 0 throws here, and the catch
                        // logs it without reporting a percentage.
                        int l_iPer = (m_currentFolderCountInEDB * 50) / m_totalFoldersInEDB;
                        if (eGetPercentage != null)
                            eGetPercentage((50 + l_iPer));
                        return;
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_currentThreadParams = null;
            }
        }

        private void raiseFolderEvent(EdbFolder p_edbFolder, string p_mailboxID,
                                    string p_mailboxName,
                                    string p_parentFolderId)
        {
            // Builds a Folder from an EdbFolder and raises eGetFolder. Nothing is built when a
            // stop is pending or no one subscribes.
            TORTEZA.SysMessagingItems.Folder l_folder = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eGetFolder != null)
                {
                    // The folder ID combines the reader GUID, the mailbox or store id and the
                    // folder's own id; the parent id is passed separately.
                    l_folder = new TORTEZA.SysMessagingItems.Folder(
                                                        new TORTEZA.SysMessagingItems.FolderID(
                                                        m_ReaderGuid.ToString(), p_mailboxID,
                                                        p_edbFolder.strFolderID),
                                                        p_mailboxName, p_parentFolderId,
                                                        p_edbFolder.strFolderName);
                    // The container class sets both the FolderType value and the numeric code on
                    // the folder ID. A null or unknown class gives IPF_UNKNOWN and 9, so every
                    // raised folder has a type.
                    l_folder.m_folderPath = p_edbFolder.FolderPath;
                    //Set folder Type
                    switch (p_edbFolder.strContainerClass)
                    {
                        case "IPF.Appointment":
                            l_folder.m_FolderType = FolderType.IPF_APPOINTMENT;
                            l_folder.m_objFolderID.m_FolderType = 1;
                            break;
                        case "IPF.Contact":
                            l_folder.m_FolderType = FolderType.IPF_CONTACT;
                            l_folder.m_objFolderID.m_FolderType = 7;
                            break;
                        case "IPF.Journal":
                            l_folder.m_FolderType = FolderType.IPF_JOURNAL;
                            l_folder.m_objFolderID.m_FolderType =  3;
                            break;
                        case "IPF.StickyNote":
                            l_folder.m_FolderType = FolderType.IPF_NOTE_COLOR;
                            l_folder.m_objFolderID.m_FolderType = 5;
                            break;
                        case "IPF.Task":
                            l_folder.m_FolderType = FolderType.IPF_TASK;
                            l_folder.m_objFolderID.m_FolderType =6;
                            break;
                        case "IPF.Note":
                            l_folder.m_FolderType = FolderType.IPF_NOTE;
                            l_folder.m_objFolderID.m_FolderType = 4;
                            break;
                        default:
                            l_folder.m_FolderType = FolderType.IPF_UNKNOWN;
                            l_folder.m_objFolderID.m_FolderType = 9;
                            break;
                    }

                    eGetFolder(l_folder);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                l_folder = null;
            }
        }

        private void f_objFolderTab_eGetFolder(object p_obj)
        {
            // Passes an already built folder object straight to eGetFolder subscribers, without
            // checking the stop flag. Subscriber exceptions are logged.
            try
            {
                if (eGetFolder != null)
                    eGetFolder(p_obj);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }

        private void f_objMailboxTab_eGetMailbox(object p_obj)
        {
            // Passes a mailbox object to eGetMailbox subscribers unless a stop is pending.
            // Subscriber exceptions are logged.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eGetMailbox != null)
                    eGetMailbox(p_obj);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }

        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            // Handler that Scan attaches to EdbHelper's status updates; it re-raises the value as
            // eGetPercentage. Exceptions from subscribers are swallowed.
            try
            {
                if (eGetPercentage != null)
                    eGetPercentage(p_intPer);
            }
            catch
            {

            }
        }

        private void raiseJournalEvent(
                string p_mailboxID, 
                string p_folderId, 
                string p_messageID, TORTEZA.SysMessagingItems.JournalItem p_JournalItem,
                string p_folderPath, string p_containerClass)
        {
            // Stamps a journal item with its ID and folder path, sets the folder type on that ID
            // and raises eventJournalFound.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                // Without a subscriber, the item is neither stamped nor raised.
                if (eventJournalFound != null)
                {

                    // The ID is rebuilt from this reader's GUID and the given mailbox, folder and
                    // message ids, replacing any ID the item carried.
                    p_JournalItem.Journal_ID = new TORTEZA.SysMessagingItems.JournalID(m_ReaderGuid.ToString(),
                                                p_mailboxID, p_folderId, p_messageID);
                    p_JournalItem.FolderPath = p_folderPath;
                    TORTEZA.SysMessagingItems.FolderID l_foldeId = p_JournalItem.Journal_ID.m_objFolderID;
                    // Unlike raiseFolderEvent, a null or empty container class leaves the folder
                    // type on this ID unchanged.
                    SetFolderTypeInFolderID(ref l_foldeId, p_containerClass);
                    if (eventJournalFound != null)
                        eventJournalFound(p_JournalItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseNoteEvent(
                string p_mailboxID, 
                string p_folderId, 
                string p_messageID, TORTEZA.SysMessagingItems.NoteItem p_NoteItem,
                string p_folderPath, string p_containerClass)
        {
            // Same stamping and raising as raiseJournalEvent, for notes and eventNoteFound.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventNoteFound != null)
                {

                    p_NoteItem.Note_ID = new TORTEZA.SysMessagingItems.NoteID(m_ReaderGuid.ToString(),
                                                p_mailboxID, p_folderId, p_messageID);
                    p_NoteItem.FolderPath = p_folderPath;
                    TORTEZA.SysMessagingItems.FolderID l_foldeId = p_NoteItem.Note_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref l_foldeId, p_containerClass);
                    if (eventNoteFound != null)
                        eventNoteFound( p_NoteItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseTaskEvent(
                string p_mailboxID, 
                string p_folderId, 
                string p_messageID, TORTEZA.SysMessagingItems.TaskItem p_TaskItem,
                string p_folderPath, string p_containerClass)
        {
            // Same stamping and raising as raiseJournalEvent, for tasks and eventTaskFound.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventTaskFound != null)
                {

                    p_TaskItem.Task_ID = new TORTEZA.SysMessagingItems.TaskID(m_ReaderGuid.ToString(),
                                                p_mailboxID, p_folderId, p_messageID);
                    p_TaskItem.FolderPath = p_folderPath;
                    TORTEZA.SysMessagingItems.FolderID l_foldeId = p_TaskItem.Task_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref l_foldeId, p_containerClass);
                    if (eventTaskFound != null)
                        eventTaskFound(p_TaskItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseCalendarEvent(
                string p_mailboxID, 
                string p_folderId, 
                string p_messageID,TORTEZA.SysMessagingItems.AppointmentItem p_CalItem,
                string p_folderPath, string p_containerClass)
        {
            // Same stamping and raising as raiseJournalEvent, for appointments and
            // eventCalendarFound. Any ICS file has already been written by processCalendar.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventCalendarFound != null)
                {

                    p_CalItem.Appointment_ID = new TORTEZA.SysMessagingItems.AppointmentID(m_ReaderGuid.ToString(),
                                                p_mailboxID, p_folderId, p_messageID);
                    p_CalItem.FolderPath = p_folderPath;
                    TORTEZA.SysMessagingItems.FolderID l_foldeId = p_CalItem.Appointment_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref l_foldeId, p_containerClass);
                    if (eventCalendarFound != null)
                        eventCalendarFound(p_CalItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseContactEvent(
                string p_mailboxID, 
                string p_folderId, 
                string p_messageID,TORTEZA.SysMessagingItems.ContactItem p_ContactItem,
                string p_folderPath, string p_containerClass)
        {
            // Same stamping and raising as raiseJournalEvent, for contacts and eventContactFound.
            // The path goes into the FoldePath property.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventContactFound != null)
                {
                    p_ContactItem.Contact_ID = new TORTEZA.SysMessagingItems.ContactID(m_ReaderGuid.ToString(),
                                                p_mailboxID, p_folderId, p_messageID);
                    p_ContactItem.FoldePath = p_folderPath;
                    TORTEZA.SysMessagingItems.FolderID l_foldeId = p_ContactItem.Contact_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref l_foldeId, p_containerClass);
                    if (eventContactFound != null)
                        eventContactFound(p_ContactItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseEmailEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                    TORTEZA.SysMessagingItems.Mail p_emailItem, string p_emlFilePath,
                                    string p_folderPath, string p_containerClass)
        {
            // Optionally converts a mail to an EML file, stamps its ID, EML path and folder path,
            // sets the folder type, and raises eGetMail.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                // A null mail is dropped silently.
                if (p_emailItem != null)
                {
                    // The EML file is written whenever generation is switched on, even when no
                    // eGetMail subscriber exists. Subscribers receive a mail whose file already
                    // exists.
                    if (m_appVariables.m_generateEmlFile)
                    {
                        MailManipulator l_mm = new MailManipulator();
                        if (p_emailItem != null)
                            l_mm.convertEmailItemToEml(
                                ref p_emailItem, p_emlFilePath, m_strDestFolderPath);
                    }
                    // The ID combines the reader GUID with the mailbox, folder and message ids of
                    // the row being scanned.
                    p_emailItem.m_objMailID = new TORTEZA.SysMessagingItems.MailID(m_ReaderGuid.ToString(),
                                                p_mailboxID, p_folderId, p_messageID);
                    p_emailItem.m_strEMLFilePath = p_emlFilePath;
                    p_emailItem.m_strFolderPath = p_folderPath;
                    TORTEZA.SysMessagingItems.FolderID l_foldeId = p_emailItem.m_objMail_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref l_foldeId, p_containerClass);
                    if (eGetMail != null)
                        eGetMail(p_emailItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private static void SetFolderTypeInFolderID(ref TORTEZA.SysMessagingItems.FolderID p_objFolderID, string p_containerClass)
        {
            // Sets the numeric folder type for a container class: IPF.Appointment 1, IPF.Contact
            // 7, IPF.Journal 3, IPF.StickyNote 5, IPF.Task 6, IPF.Note 4, any other non-empty
            // class 9. A null or empty class leaves the value untouched.
            try
            {
                if (!string.IsNullOrEmpty(p_containerClass))
                {
                    switch (p_containerClass)
                    {
                        case "IPF.Appointment":
                            p_objFolderID.m_FolderType =  1;
                            break;
                        case "IPF.Contact":
                            p_objFolderID.m_FolderType = 7;
                            break;
                        case "IPF.Journal":
                            p_objFolderID.m_FolderType = 3;
                            break;
                        case "IPF.StickyNote":
                            p_objFolderID.m_FolderType = 5;
                            break;
                        case "IPF.Task":
                            p_objFolderID.m_FolderType = 6;
                            break;
                        case "IPF.Note":
                            p_objFolderID.m_FolderType = 4;
                            break;
                        default:
                            p_objFolderID.m_FolderType = 9;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private uint readFolderMessages(object p_threadDataObject)
        {
            // Scans a folder's item rows and builds and raises each item according to the folder's
            // container class and the scan options. It returns how many items were handled
            // successfully. There is no catch at method level, so an exception from GetFolderItems
            // reaches the caller.
            uint l_itemsReadCount = 0;
            try
            {
                ThreadParams l_td = (ThreadParams)p_threadDataObject;
                EdbFolder l_folder = l_td.edbFolder;
                // A null folder returns 0.
                if (l_folder != null)
                {
                    if (m_appVariables.isStopEventRaised)
                        return l_itemsReadCount;
                    // EdbFolder.GetFolderItems supplies the rows; a null table or null Rows
                    // returns 0.
                    DataTable l_dataTable = l_folder.GetFolderItems();
                    if (l_dataTable != null && l_dataTable.Rows != null)
                    {
                        foreach (DataRow l_dt_row in l_dataTable.Rows)
                        {
                            bool l_returnStatus = false;
                            try
                            {
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }

                                object[] l_itemArr = l_dt_row.ItemArray;
                                // Column 3 is read from every row, so a row with fewer than four
                                // columns throws here and is skipped by the per-row catch.
                                string l_subject = l_itemArr[3].ToString();
                                // Rows without an id in column 0 are skipped and not counted.
                                if (l_itemArr[0] != null &&
                                                    !string.IsNullOrEmpty(l_itemArr[0].ToString()))
                                {
                                    //Applicable for advance scan , Contacts dont have strContainerClass=null
                                    //so default scanning is being done
                                    if (!string.IsNullOrEmpty(l_folder.strContainerClass))
                                    {
                                        // Same type dispatch as getFolder, but each row goes
                                        // straight to a process* method instead of being re-read
                                        // by id.
                                        switch (l_folder.strContainerClass)
                                        {
                                            case "IPF.Note":
                                                // An item is counted only when its process* method
                                                // returns true.
                                                if (m_appVariables.m_oScanObject != null)
                                                {
                                                    if (m_appVariables.m_oScanObject.m_bMail)
                                                    {
                                                        l_returnStatus = processMail(l_folder, l_itemArr);
                                                        if (l_returnStatus)
                                                            l_itemsReadCount++;
                                                    }
                                                }
                                                break;
                                            case "IPF.Appointment":
                                                if (m_appVariables.m_oScanObject != null)
                                                {
                                                    if (m_appVariables.m_oScanObject.m_bCalendar)
                                                    {
                                                        l_returnStatus = processCalendar(l_folder, l_itemArr);
                                                        if (l_returnStatus)
                                                            l_itemsReadCount++;
                                                    }
                                                }
                                                break;
                                            case "IPF.Contact":
                                                if (m_appVariables.m_oScanObject != null)
                                                {
                                                    if (m_appVariables.m_oScanObject.m_bContact)
                                                    {
                                                        l_returnStatus = processContact(l_folder, l_itemArr);
                                                        if (l_returnStatus)
                                                            l_itemsReadCount++;
                                                    }
                                                }
                                                break;
                                            case "IPF.StickyNote":
                                                if (m_appVariables.m_oScanObject != null)
                                                {
                                                    if (m_appVariables.m_oScanObject.m_bNote)
                                                    {
                                                        l_returnStatus = processStickyNote(l_folder, l_itemArr);
                                                        if (l_returnStatus)
                                                            l_itemsReadCount++;
                                                    }
                                                }
                                                break;
                                            case "IPF.Journal":
                                                if (m_appVariables.m_oScanObject != null)
                                                {
                                                    if (m_appVariables.m_oScanObject.m_bJournal)
                                                    {
                                                        l_returnStatus = processJournal(l_folder, l_itemArr);
                                                        if (l_returnStatus)
                                                            l_itemsReadCount++;
                                                    }
                                                }
                                                break;
                                            case "IPF.Task":
                                                if (m_appVariables.m_oScanObject != null)
                                                {
                                                    if (m_appVariables.m_oScanObject.m_bTask)
                                                    {
                                                        l_returnStatus = processTask(l_folder, l_itemArr);
                                                        if (l_returnStatus)
                                                            l_itemsReadCount++;
                                                    }
                                                }
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // Rows in a folder with no container class are read as
                                        // mail.
                                        if (m_appVariables.m_oScanObject != null)
                                        {
                                            if (m_appVariables.m_oScanObject.m_bMail)
                                            {
                                                l_returnStatus = processMail(l_folder, l_itemArr);
                                                if (l_returnStatus)
                                                    l_itemsReadCount++;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // An error on one row is logged, and the scan moves to the next
                                // row.
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                            }

                        }
                    }
                }
            }
            finally
            {
            }
            return l_itemsReadCount;
        }

        private bool processJournal(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Builds one journal item from a row and raises it. It returns true once the item has
            // been raised, and false when the folder cannot build it, a stop is pending, or an
            // exception occurs.
            bool l_retVal = false;
            TORTEZA.SysMessagingItems.GenericMessageItem l_oGenericItem = null;
            EdbEngine.EdbMessageOffset l_oMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                // GetJournal supplies the item, its message offset and the attachment offsets. A
                // false result means nothing is raised and nothing is recorded.
                if (p_edbFolder.GetJournal(p_itemArray,
                                             out l_oGenericItem,
                                             out l_oMsgOffset,
                                             out l_alist_AttachOffsets))
                {
                    // The stop flag is checked both before attachments and before the item event,
                    // so a stop between them raises attachments without their item.
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (l_oGenericItem != null)
                        checkEmbededAttachment(ref l_oGenericItem);

                    if (l_alist_AttachOffsets != null)
                    {
                        // Attachment IDs take the row's column 0 as the item id and the attachment
                        // filter stored by Scan.
                        raiseAttachmentEventObj(l_oGenericItem,
                                                p_edbFolder.strMailboxId,
                                                p_edbFolder.strFolderID,
                                                p_itemArray[0].ToString(),
                                                l_alist_AttachOffsets,
                                                TORTEZA.SysMessagingItems.IPMClassType.IPM_JOURNAL,
                                                m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    // raiseGenericMsgEvent also records the item's offset, which later lets
                    // GetJournal rebuild the same item by id.
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty,
                                                   l_oGenericItem, l_oMsgOffset);

                    l_retVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
            }
            return l_retVal;
        }

        private bool processStickyNote(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Same steps as processJournal for sticky notes built by GetNote, with IPM_NOTE in the
            // attachment IDs.
            bool l_retVal = false;
            TORTEZA.SysMessagingItems.GenericMessageItem l_oGenericItem = null;
            EdbEngine.EdbMessageOffset l_oMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_edbFolder.GetNote(p_itemArray,
                                             out l_oGenericItem,
                                             out l_oMsgOffset,
                                             out l_alist_AttachOffsets))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (l_oGenericItem != null)
                        checkEmbededAttachment(ref l_oGenericItem);

                    if (l_alist_AttachOffsets != null)
                    {
                        raiseAttachmentEventObj(l_oGenericItem,
                                                p_edbFolder.strMailboxId,
                                                p_edbFolder.strFolderID,
                                                p_itemArray[0].ToString(),
                                                l_alist_AttachOffsets,
                                                TORTEZA.SysMessagingItems.IPMClassType.IPM_NOTE,
                                                m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty,
                                                   l_oGenericItem, l_oMsgOffset);

                    l_retVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
            }
            return l_retVal;
        }

        private bool processTask(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Same steps as processJournal for tasks built by GetTask, with IPM_TASK in the
            // attachment IDs.
            bool l_retVal = false;
            TORTEZA.SysMessagingItems.GenericMessageItem l_oGenericItem = null;
            EdbEngine.EdbMessageOffset l_oMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_edbFolder.GetTask(p_itemArray,
                                             out l_oGenericItem,
                                             out l_oMsgOffset,
                                             out l_alist_AttachOffsets))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (l_oGenericItem != null)
                        checkEmbededAttachment(ref l_oGenericItem);

                    if (l_alist_AttachOffsets != null)
                    {
                        raiseAttachmentEventObj(l_oGenericItem,
                                                p_edbFolder.strMailboxId,
                                                p_edbFolder.strFolderID,
                                                p_itemArray[0].ToString(),
                                                l_alist_AttachOffsets,
                                                TORTEZA.SysMessagingItems.IPMClassType.IPM_TASK,
                                                m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty,
                                                   l_oGenericItem, l_oMsgOffset);

                    l_retVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
            }
            return l_retVal;
        }

        private bool processCalendar(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Same steps as processJournal for appointments built by GetCalendar. Appointments at
            // the DateTime limits are skipped, and an ICS file is written when EML generation is
            // on.
            bool l_retVal = false;
            TORTEZA.SysMessagingItems.GenericMessageItem l_oGenericItem = null;
            EdbEngine.EdbMessageOffset l_oMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_edbFolder.GetCalendar(p_itemArray,
                                             out l_oGenericItem,
                                             out l_oMsgOffset,
                                             out l_alist_AttachOffsets))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    // A built item that is not an AppointmentItem gives null here and skips the
                    // date check and ICS export.
                    TORTEZA.SysMessagingItems.AppointmentItem l_returnCalendar =
                             l_oGenericItem as TORTEZA.SysMessagingItems.AppointmentItem;
                    if (l_returnCalendar != null)
                    {
                        // An appointment whose start or end falls in year 1 or year 9999, the
                        // years of DateTime.MinValue and MaxValue, returns true without
                        // attachments, event or recorded offset. It is still counted as read, but
                        // GetCalendar cannot later re-read it by offset.
                        if ((l_returnCalendar.Start.Year == 1) || (l_returnCalendar.End.Year == 1) || (l_returnCalendar.End.Year == 9999) || (l_returnCalendar.Start.Year == 9999))
                        {
                            return true;
                        }

                    }
                    if (l_oGenericItem != null)
                        checkEmbededAttachment(ref l_oGenericItem);
                    // The ICS file is written only while m_generateEmlFile is set, which Scan does
                    // in PST mode.
                    if (m_appVariables.m_generateEmlFile &&
                            l_returnCalendar != null)
                    {
                        TORTEZA.SysReader2Helper.SysReader2CommanMethods objS2Helper = 
                                        new TORTEZA.SysReader2Helper.SysReader2CommanMethods();
                        objS2Helper.CreateIcsFile(ref l_returnCalendar, m_strDestFolderPath);
                        objS2Helper = null; 
                    }
                    if (l_alist_AttachOffsets != null)
                    {
                        raiseAttachmentEventObj(l_oGenericItem,
                                                p_edbFolder.strMailboxId,
                                                p_edbFolder.strFolderID,
                                                p_itemArray[0].ToString(),
                                                l_alist_AttachOffsets,
                                                TORTEZA.SysMessagingItems.IPMClassType.IPM_APPOINTMENT,
                                                m_AttachFilter);
                    }
                    // The stop flag is checked again after the ICS export and attachment events.
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty,
                                                    l_oGenericItem, l_oMsgOffset);
                    l_retVal = true;
                }

            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
            }
            return l_retVal;
        }

        private bool processContact(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Same steps as processJournal for contacts built by GetContact, with IPM_CONTACT in
            // the attachment IDs.
            bool l_retVal = false;
            TORTEZA.SysMessagingItems.GenericMessageItem l_oGenericItem = null;
            EdbEngine.EdbMessageOffset l_oMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            try
            {
                if (p_edbFolder.GetContact(p_itemArray,
                                             out l_oGenericItem,
                                             out l_oMsgOffset,
                                             out l_alist_AttachOffsets))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (l_oGenericItem != null)
                        checkEmbededAttachment(ref l_oGenericItem);
                    if (l_alist_AttachOffsets != null)
                    {
                        raiseAttachmentEventObj(l_oGenericItem,
                                                p_edbFolder.strMailboxId,
                                                p_edbFolder.strFolderID,
                                                p_itemArray[0].ToString(),
                                                l_alist_AttachOffsets,
                                                TORTEZA.SysMessagingItems.IPMClassType.IPM_CONTACT,
                                                m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty,
                                                   l_oGenericItem, l_oMsgOffset);

                    l_retVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
            }
            return l_retVal;
        }

        private bool processMail(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            // Builds one mail from a row through GetMessageAsObject and raises it along with its
            // attachments. It returns true once raised. Any exception gives false without logging.
            string l_strEMLPath = string.Empty;
            TORTEZA.SysMessagingItems.GenericMessageItem l_oGenericItem = null;
            EdbEngine.EdbMessageOffset l_oMsgOffset = null;
            System.Collections.ArrayList l_alist_AttachOffsets = null;
            bool l_retVal = false;
            try
            {
                // The true argument is passed to GetMessageAsObject unchanged; a false result or a
                // null item returns false.
                if (p_edbFolder.GetMessageAsObject(p_itemArray, 
                        true, out l_oGenericItem ,out l_oMsgOffset, out l_alist_AttachOffsets))
                {
                    if (l_oGenericItem != null)
                    {
                        // An EML path is made only while EML generation is on. Otherwise an empty
                        // path is passed on and raiseEmailEvent writes no file.
                        if (m_appVariables.m_generateEmlFile)
                            l_strEMLPath = m_strDestFolderPath + "\\" +
                                                    m_ReaderGuid.ToString() +
                                                    "_" + p_itemArray[0].ToString() + ".eml";
                        // A stop request returns false before embedded attachments are processed.
                        if (m_appVariables.isStopEventRaised)
                            return false;
                        if (l_oGenericItem != null)
                            checkEmbededAttachment(ref l_oGenericItem);
                        if (l_alist_AttachOffsets != null)
                        {
                            // Mail uses raiseAttachmentEvent, with the filter stored by Scan.
                            raiseAttachmentEvent(ref l_oGenericItem,
                                                 p_edbFolder.strMailboxId,
                                                 p_edbFolder.strFolderID,
                                                 p_itemArray[0].ToString(),
                                                 l_alist_AttachOffsets, m_AttachFilter);
                        }
                        if (m_appVariables.isStopEventRaised)
                            return false;
                        // The event records the offset under the row's id, which GetMail uses
                        // later.
                        raiseGenericMsgEvent(p_edbFolder, p_itemArray, l_strEMLPath, 
                                                       l_oGenericItem, l_oMsgOffset);
                        l_retVal = true;
                    }
                    else
                        l_retVal = false;
                }
                else
                    l_retVal = false;
            }
            catch
            {
                // Failures here are not logged; the row simply does not count as read.
                l_retVal = false;
            }
            finally
            {
                l_strEMLPath = null;
                l_oGenericItem = null;
            }
            return l_retVal;
        }

        private void raiseGenericMsgEvent(EdbFolder p_edbFolder,
                                                object[] p_itemArray, string f_emlFilePath,
                                                TORTEZA.SysMessagingItems.GenericMessageItem f_genericMessageItem,
                                                EdbEngine.EdbMessageOffset f_edbMessageOffset)
        {
            // Dispatches an item to the event method for its type, then records its message offset
            // under the row's id.
            try
            {
                // The match uses the item's exact full type name, so a subclass of one of these
                // types raises no event but still has its offset recorded.
                switch (f_genericMessageItem.GetType().ToString().ToUpper())
                {
                    case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                        TORTEZA.SysMessagingItems.Mail l_oMail = (TORTEZA.SysMessagingItems.Mail)f_genericMessageItem;
                        // Mail events carry the EML path, which may be empty; the other types do
                        // not take one.
                        if (l_oMail != null)
                            raiseEmailEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            l_oMail, f_emlFilePath, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                        TORTEZA.SysMessagingItems.AppointmentItem l_oCalendarItem =
                                        (TORTEZA.SysMessagingItems.AppointmentItem)f_genericMessageItem;
                        raiseCalendarEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            l_oCalendarItem, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);

                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                        TORTEZA.SysMessagingItems.ContactItem l_oContactItem = (TORTEZA.SysMessagingItems.ContactItem)f_genericMessageItem;
                        raiseContactEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            l_oContactItem, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                        TORTEZA.SysMessagingItems.TaskItem l_oTaskItem = (TORTEZA.SysMessagingItems.TaskItem)f_genericMessageItem;
                        raiseTaskEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            l_oTaskItem, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                        TORTEZA.SysMessagingItems.JournalItem l_oJournalItem =
                                (TORTEZA.SysMessagingItems.JournalItem)f_genericMessageItem;
                        raiseJournalEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            l_oJournalItem, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                        TORTEZA.SysMessagingItems.NoteItem l_oNoteItem =
                        (TORTEZA.SysMessagingItems.NoteItem)f_genericMessageItem;
                        raiseNoteEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            l_oNoteItem, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                }
                // The offset is stored even if no event was raised because of a stop or a missing
                // subscriber. A later entry for the same id replaces the earlier one.
                m_masterMessageOffsetHash[p_itemArray[0].ToString()] = f_edbMessageOffset;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseAttachmentEventObj(TORTEZA.SysMessagingItems.GenericMessageItem p_GenericItem,
                                               string p_mailBoxId, string p_folderId, string p_mailId,
                                               System.Collections.ArrayList p_attachOffsetList,
                                               TORTEZA.SysMessagingItems.IPMClassType p_objType,
                                               TORTEZA.MailExaminerCommon.AttachFilterOptions p_oAttachFilter)
        {
            // Used by every non-mail item type. It rebuilds each attachment's ID with the IPM
            // type, records embedded-message offsets, sets the extension or size, applies the
            // filter, raises eGetAttachment, and records the plain attachment offsets. Contact
            // photos are never stripped by the filter.
            try
            {
                TORTEZA.SysMessagingItems.Mail l_oTmpMail = null;
                if (p_GenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_GenericItem.Attachments.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        // For an embedded attachment, the offset collected by
                        // checkEmbededAttachment is copied into the master table, unless that id
                        // already has an entry.
                        if (((TORTEZA.SysMessagingItems.Attachment)
                                    p_GenericItem.Attachments[i]).IsEmbeded)
                        {
                            // The embedded message must already be unwrapped to a Mail;
                            // checkEmbededAttachment does this beforehand.
                            l_oTmpMail = (TORTEZA.SysMessagingItems.Mail)((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).EmbeddedMessage;
                            if (!m_masterAttachmentOffsetHash.ContainsKey(((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID))
                                m_masterAttachmentOffsetHash[((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID];
                        }

                        // Only the attachment's own id survives; the new ID adds the reader GUID,
                        // mailbox, folder, item id and IPM type.
                        string attachID = ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID;
                        ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).Attachment_ID =
                            new TORTEZA.SysMessagingItems.AttachmentID(m_ReaderGuid.ToString(),
                            p_mailBoxId, p_folderId, p_mailId, attachID, p_objType);

                        // Embedded messages get the ".eml" extension. Other attachments get
                        // FileSize set from their byte array before the filter runs, so a stripped
                        // attachment still reports its size.
                        if (((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).IsEmbeded)
                            ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).Extension = ".eml";
                        else
                        {
                            if (((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).AsArray != null)
                            {
                                ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).FileSize = ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).AsArray.Length;
                            }
                        }

                        // Contact photos skip the filter entirely and always keep their bytes.
                        if (p_oAttachFilter != null)
                        {
                            if (!(((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).AttachmentContactPhoto))
                            {
                                // ExcludeAll clears the bytes of every other attachment. The
                                // attachment is still raised, only without content.
                                if (p_oAttachFilter.ExcludeAll)
                                {
                                    ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).AsArray = null;
                                }
                                // The lowercased extension is tested as a substring of the
                                // lowercased ExtToExclude text. With ExtToExclude ".exe;.zip", an
                                // attachment with extension ".zip" matches and its bytes are
                                // cleared.
                                if (p_oAttachFilter.ExcludeSpecific)
                                    if (!(string.IsNullOrEmpty(
                                        ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i])
                                                        .Extension)) &&
                                    p_oAttachFilter.ExtToExclude.ToLower().Contains(
                                        ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i])
                                                        .Extension.ToLower()))
                                    {
                                        ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[i]).AsArray = null;
                                    }
                            }
                        }
                        // The event is raised for every attachment, whether or not its bytes were
                        // removed.
                        if (eGetAttachment != null)
                            eGetAttachment((TORTEZA.SysMessagingItems.Attachment)
                                                p_GenericItem.Attachments[i]);
                    }
                }
                // Plain attachment offsets supplied by the folder read go into the master table,
                // keeping any entry already stored for the same id.
                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset l_Offset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        // With a duplicate id, the first stored offset is kept, so the first item
                        // that referred to an attachment decides where GetAttachment reads it
                        // from.
                        if (!m_masterAttachmentOffsetHash.ContainsKey(l_Offset.m_attachmentId))
                            m_masterAttachmentOffsetHash[l_Offset.m_attachmentId] = l_Offset;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private int processEmbededAttachment(
                TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericItem,
                int p_attachmentSize)
        {
            // Walks an item's attachments recursively. For each embedded message, it records the
            // message offset under the attachment id, replaces the EmailItemWorker wrapper with
            // its Mail and walks that mail too. It returns the running total of sizes.
            try
            {
                if (p_oGenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_oGenericItem.Attachments.Count; i++)
                    {
                        TORTEZA.SysMessagingItems.Attachment l_attch = 
                            (TORTEZA.SysMessagingItems.Attachment)p_oGenericItem.Attachments[i];
                        if (l_attch != null)
                        {
                            // Null entries in the attachment list are skipped.
                            if (l_attch.IsEmbeded)
                            {                                
                                // An embedded message must still be wrapped in EmailItemWorker
                                // here. On an already unwrapped Mail the cast throws, the catch
                                // logs it, and the rest of this list is skipped.
                                m_embededAttachmentOffset[l_attch.Attachment_ID.m_strAttachmentID] =
                                                            ((EmailItemWorker)l_attch.EmbeddedMessage).m_edbMessageOffset;
                                l_attch.EmbeddedMessage = ((EmailItemWorker)l_attch.EmbeddedMessage).m_oMail;                                 
                                TORTEZA.SysMessagingItems.Mail l_embdedMsg = (TORTEZA.SysMessagingItems.Mail)l_attch.EmbeddedMessage;

                                // Each embedded mail's Size is added, then its own attachments. A
                                // message with a 1000-byte file and an embedded mail of Size 5000
                                // that carries a 200-byte file returns 1000 + 5000 + 200 = 6200.
                                p_attachmentSize += l_embdedMsg.Size;
                                p_attachmentSize = processEmbededAttachment(l_embdedMsg, p_attachmentSize);
                            }
                            else
                            {
                                // Attachments without a byte array add nothing to the total.
                                if (l_attch.AsArray != null)
                                    p_attachmentSize += l_attch.AsArray.Length;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }

            // On an exception, the total gathered so far is returned.
            return p_attachmentSize;
        }

        private int checkEmbededAttachment(
            ref TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericMsgItem)
        {
            // Prepares m_embededAttachmentOffset for one item and collects its embedded-message
            // offsets. It returns the total attachment size computed by processEmbededAttachment.
            int l_attachment = 0;
            try
            {
                // A new table per call drops the previous item's entries, so the raise methods
                // that follow copy only this item's embedded offsets.
                m_embededAttachmentOffset = new Hashtable();
                l_attachment = processEmbededAttachment(p_oGenericMsgItem, 0);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return l_attachment;
        }

        private void raiseAttachmentEvent(
            ref TORTEZA.SysMessagingItems.GenericMessageItem p_genericItem,
            string p_mailBoxId, string p_folderId, string p_mailId,
            ArrayList p_attachOffsetList,
            TORTEZA.MailExaminerCommon.AttachFilterOptions p_oAttachFilter)
        {
            // Mail version of raiseAttachmentEventObj. Attachment IDs carry no IPM type, and the
            // filter also applies to contact photos. All other steps and rules are the same.
            try
            {
                TORTEZA.SysMessagingItems.Mail l_oTmpMail = null;
                if (p_genericItem.Attachments != null)
                {
                    for (int i = 0; i < p_genericItem.Attachments.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        // The embedded-message offset is copied into the master table only when
                        // that id has no entry yet.
                        if (((TORTEZA.SysMessagingItems.Attachment)
                                    p_genericItem.Attachments[i]).IsEmbeded)
                        {
                            l_oTmpMail = (TORTEZA.SysMessagingItems.Mail)((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).EmbeddedMessage;
                            if (!m_masterAttachmentOffsetHash.ContainsKey(((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID))
                                m_masterAttachmentOffsetHash[((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID] =
                                m_embededAttachmentOffset[((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID];
                        }

                        // The new ID keeps the attachment id and adds the reader GUID, mailbox,
                        // folder and mail id.
                        string attachID = ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID;
                        ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).Attachment_ID =
                            new TORTEZA.SysMessagingItems.AttachmentID(m_ReaderGuid.ToString(),
                            p_mailBoxId, p_folderId, p_mailId, attachID);

                        if (((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).IsEmbeded)
                            ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).Extension = ".eml";
                        else
                        {
                            if (((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).AsArray != null)
                            {
                                ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).FileSize = ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).AsArray.Length;
                            }
                        }

                        // ExcludeAll and ExcludeSpecific work as in raiseAttachmentEventObj, but
                        // no attachment is exempt.
                        if (p_oAttachFilter != null)
                        {
                            if (p_oAttachFilter.ExcludeAll)
                            {
                                ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).AsArray = null;
                            }
                            if (p_oAttachFilter.ExcludeSpecific)
                                if (!(string.IsNullOrEmpty(
                                    ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i])
                                                    .Extension)) &&
                                p_oAttachFilter.ExtToExclude.ToLower().Contains(
                                    ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i])
                                                    .Extension.ToLower()))
                                {
                                    ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[i]).AsArray = null;
                                }
                        }
                        if (eGetAttachment != null)
                            eGetAttachment((TORTEZA.SysMessagingItems.Attachment)
                                                p_genericItem.Attachments[i]);
                    }
                }
                // Plain attachment offsets from the folder read are added with the
                // first-entry-kept rule.
                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset l_Offset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        if (!m_masterAttachmentOffsetHash.ContainsKey(l_Offset.m_attachmentId))
                            m_masterAttachmentOffsetHash[l_Offset.m_attachmentId] = l_Offset;

                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        public bool StopProcess()
        {
            // Requests a stop by setting the shared flag; running loops notice it at their next
            // check. Always returns true.
            raiseStopEvent(true);
            return true;
        }

        public void Reset()
        {
            // Clears the stop flag so the next scan or read runs normally.
            raiseStopEvent(false);
        }

        internal void raiseStopEvent(bool p_raiseEvent)
        {
            // The stop flag lives in m_appVariables, so it is shared with the helper and tables
            // using that object and is saved by Serialize.
            try
            {
                m_appVariables.isStopEventRaised = p_raiseEvent;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }
        #endregion

        #region IReader2 Members

        /// <summary>
        /// Raised for appointments by raiseCalendarEvent during a scan and by GetCalendarList when
        /// reading by id.
        /// </summary>
        public event CalendarFound eventCalendarFound;

        /// <summary>
        /// Raised for contacts by raiseContactEvent during a scan and by GetContactList when
        /// reading by id.
        /// </summary>
        public event ContactFound eventContactFound;

        /// <summary>
        /// Raised for tasks by raiseTaskEvent during a scan and by GetTaskList when reading by id.
        /// </summary>
        public event TaskFound eventTaskFound;

        /// <summary>
        /// Raised for notes by raiseNoteEvent during a scan and by GetNoteList when reading by id.
        /// </summary>
        public event NoteFound eventNoteFound;

        /// <summary>
        /// Raised for journal items by raiseJournalEvent during a scan and by GetJournalList when
        /// reading by id.
        /// </summary>
        public event JournalFound eventJournalFound;

        #endregion

        #region Read

        public TORTEZA.SysMessagingItems.JournalItem GetJournal(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                                TORTEZA.SysMessagingItems.JournalID p_objJournalID)
        {
            // Reads one journal item through readJournal. Any escaping exception is swallowed and
            // null is returned.
            TORTEZA.SysMessagingItems.JournalItem l_oJournal = null;
            try
            {
                l_oJournal =
                    readJournal(p_objJournalID, p_objGetParams);
            }
            catch
            {
            }
            finally
            {

            }
            return l_oJournal;
        }

        public TORTEZA.SysMessagingItems.NoteItem GetNote(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                        TORTEZA.SysMessagingItems.NoteID p_objNoteID)
        {
            // Reads one note through readNote. Any escaping exception is swallowed and null is
            // returned.
            TORTEZA.SysMessagingItems.NoteItem l_oNote = null;
            try
            {
                l_oNote =
                    readNote(p_objNoteID, p_objGetParams);
            }
            catch
            {
            }
            finally
            {

            }
            return l_oNote;
        }

        public TORTEZA.SysMessagingItems.TaskItem GetTask(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                        TORTEZA.SysMessagingItems.TaskID p_objTaskID)
        {
            // Reads one task through readTask, applying the object filter from the given
            // GetParams.
            TORTEZA.SysMessagingItems.TaskItem l_oTask = null;
            try
            {
                l_oTask =
                    readTask(p_objTaskID, p_objGetParams);
            }
            catch
            {
            }
            finally
            {

            }
            return l_oTask;
        }

        public TORTEZA.SysMessagingItems.DistListItem GetDistributionList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                                        TORTEZA.SysMessagingItems.DistributionListID p_objDistributionListID)
        {
            return null;
        }

        public uint GetDistributionItemsList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                                TORTEZA.SysMessagingItems.DistributionListID[] p_objMailId)
        {
            return 0;
        }

        public TORTEZA.SysMessagingItems.ContactItem GetContact(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                            TORTEZA.SysMessagingItems.ContactID p_objContactID)
        {
            // Reads one contact through readContact. Any escaping exception is swallowed and null
            // is returned.
            TORTEZA.SysMessagingItems.ContactItem l_oContact = null;
            try
            {
                l_oContact =
                    readContact(p_objContactID, p_objGetParams);
            }
            catch
            {
            }
            finally
            {

            }
            return l_oContact;
        }

        public TORTEZA.SysMessagingItems.AppointmentItem GetCalendar(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                                    TORTEZA.SysMessagingItems.AppointmentID p_objCalendarID)
        {
            // Reads one appointment through readCalendar, including the filter, recurrence, time
            // zone and, in PST mode, the ICS file.
            TORTEZA.SysMessagingItems.AppointmentItem l_oCalendar = null;
            try
            {
                l_oCalendar =
                    readCalendar(p_objCalendarID, p_objGetParams);
            }
            catch
            {
            }
            finally
            {

            }
            return l_oCalendar;
        }

        public TORTEZA.SysMessagingItems.Mail GetMail(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                        TORTEZA.SysMessagingItems.MailID p_objMailId)
        {
            // Reads one mail with GetParams. The object filter applies, and an EML file is written
            // only in PST mode.
            TORTEZA.SysMessagingItems.Mail l_oMail = null;
            try
            {
                l_oMail = readMail(p_objMailId, p_objGetParams);
            }
            catch
            {

            }
            return l_oMail;
        }

        public uint GetContactList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                            TORTEZA.SysMessagingItems.ContactID[] p_objContactIDs)
        {
            // Reads each contact id through readContact and raises eventContactFound for each
            // non-null result, counting those raised.
            uint l_returnStatus = 0;
            TORTEZA.SysMessagingItems.ContactItem l_objContact = null;
            try
            {
                // A null array throws at the foreach and ends in the empty catch, returning 0.
                // Stop requests are handled inside readContact, which then returns null.
                foreach (TORTEZA.SysMessagingItems.ContactID l_objContactId in p_objContactIDs)
                {
                    l_objContact =
                        readContact(l_objContactId, p_objGetParams);
                    if (l_objContact != null && eventContactFound != null)
                    {
                        eventContactFound(l_objContact);
                        l_returnStatus++;
                    }
                }
            }
            catch
            {
            }
            finally
            {

            }
            return l_returnStatus;
        }


        public uint GetCalendarList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                                TORTEZA.SysMessagingItems.AppointmentID[] p_objCalendarIDs)
        {
            // Reads each appointment id through readCalendar and raises eventCalendarFound for
            // each non-null result, counting those raised.
            uint l_returnStatus = 0;
            TORTEZA.SysMessagingItems.AppointmentItem l_objContact = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.AppointmentID l_objCalendarId in p_objCalendarIDs)
                {
                    l_objContact =
                        readCalendar(l_objCalendarId, p_objGetParams);
                    if (l_objContact != null && eventCalendarFound != null)
                    {
                        eventCalendarFound(l_objContact);
                        l_returnStatus++;
                    }
                }
            }
            catch
            {
            }
            finally
            {

            }
            return l_returnStatus;
        }

        public uint GetNoteList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                            TORTEZA.SysMessagingItems.NoteID[] p_objNotesIDs)
        {
            // Reads each note id through readNote and raises eventNoteFound for each non-null
            // result when a subscriber exists.
            uint l_returnStatus = 0;
            TORTEZA.SysMessagingItems.NoteItem l_oNote = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.NoteID l_objCalendarId in p_objNotesIDs)
                {
                    l_oNote =
                        readNote(l_objCalendarId, p_objGetParams);
                    if (l_oNote != null && eventNoteFound != null)
                    {
                        eventNoteFound(l_oNote);
                    }
                }
            }
            catch
            {
            }
            finally
            {

            }
            return l_returnStatus;
        }

        public uint GetTaskList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                          TORTEZA.SysMessagingItems.TaskID[] p_objTaskIDs)
        {
            // Reads each task id through readTask and raises eventTaskFound for each task that
            // passed the filter, when a subscriber exists.
            uint l_returnStatus = 0;
            TORTEZA.SysMessagingItems.TaskItem l_oTask = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.TaskID l_objCalendarId in p_objTaskIDs)
                {
                    l_oTask =
                        readTask(l_objCalendarId, p_objGetParams);
                    if (l_oTask != null && eventTaskFound != null)
                    {
                        eventTaskFound(l_oTask);
                    }
                }
            }
            catch
            {
            }
            finally
            {

            }
            return l_returnStatus;
        }

        public uint GetJournalList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                      TORTEZA.SysMessagingItems.JournalID[] p_objJournalIDs)
        {
            // Reads each journal id through readJournal and raises eventJournalFound for each
            // non-null result, when a subscriber exists.
            uint l_returnStatus = 0;
            TORTEZA.SysMessagingItems.JournalItem l_oJournal = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.JournalID l_objCalendarId in p_objJournalIDs)
                {
                    l_oJournal =
                        readJournal(l_objCalendarId, p_objGetParams);
                    if (l_oJournal != null && eventJournalFound != null)
                    {
                        eventJournalFound(l_oJournal);
                    }
                }
            }
            catch
            {
            }
            finally
            {

            }
            return l_returnStatus;
        }

        public uint GetMailList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                        TORTEZA.SysMessagingItems.MailID[] p_objMailId)
        {
            // Reads each mail id through GetMail with GetParams and raises eGetMail for each
            // non-null result, counting those raised.
            uint l_returnStatus = 0;
            TORTEZA.SysMessagingItems.Mail l_ogMail = null;
            try
            {
                foreach (TORTEZA.SysMessagingItems.MailID l_objMailId in p_objMailId)
                {
                    l_ogMail = GetMail(p_objGetParams, l_objMailId);
                    // A stop is checked after each read, so a mail fetched while a stop was
                    // pending is not raised.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    if (l_ogMail != null)
                    {
                        if (eGetMail != null)
                        {
                            eGetMail(l_ogMail);
                            l_returnStatus++;
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {

            }
            return l_returnStatus;
        }

        public uint GetFolderItems(TORTEZA.MailExaminerCommon.GetParams p_objGetParams,
                                        TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
        {
            // Reads a folder's items with GetParams. In PST mode, this also switches on EML
            // generation when the folder is scanned row by row.
            uint l_returnCode = 0;
            l_returnCode = processFolderItems(p_objFolderIds, p_objGetParams);

            return l_returnCode;
        }
        #endregion Read
    }
    #endregion --[ClassEdb2010]--
}

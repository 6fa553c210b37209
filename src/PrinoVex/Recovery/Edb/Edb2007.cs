namespace PrinoVex.Recovery.Edb
{
    using TORTEZA.MailExaminerCommon;
    using TORTEZA.MessagingHelper;
    using TORTEZA.Reader;
    using TORTEZA.Reader.Reader2;
    using TORTEZA.SysMessagingItems;
    using TORTEZA.SysReader2Helper;
    using log4net;
    using Oyster.Math;
    using System;
    using System.Collections;
    using System.Data;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;

    /// <summary>
    /// The class carries the serializable attribute, but saving goes through `Serialize`, which
    /// writes four chosen objects in a fixed order. `DeSerialize` reads them back in that same
    /// order.
    /// </summary>
    [Serializable]
    public class Edb2007 : EdbEngine.IEDBEngine, IReader2, IReader
    {
        /// <summary>
        /// Per-database state shared by reference with `EdbHelper`, `EdbTable`, `EDBPublicFolder`
        /// and the attachment reader. It holds paths, page geometry, the table-name and table maps,
        /// the mailbox and public-store maps, the scan options, the `.eml` generation flag and the
        /// stop flag. `DeSerialize` replaces the whole object with the saved one.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;
        /// <summary>
        /// Source database path. `Scan` copies it into `m_appVariables.m_strEdbPath` before any
        /// table is read, so the path-taking constructor is the one that prepares an instance for a
        /// fresh scan.
        /// </summary>
        public string m_strEdbPath;
        /// <summary>
        /// Backing flag for `VerifyUnicode`. Every constructor sets it to true.
        /// </summary>
        private bool g_bVerifyUnicode;
        /// <summary>
        /// Built over `m_appVariables` in each constructor. Both `Scan` overloads use it only on
        /// the advance-scan path, where `EdbEngine_UpdateScanStatus` is subscribed to its progress
        /// event before `ProcessAdvanceScan` runs.
        /// </summary>
        internal EdbHelper m_objHelper;
        /// <summary>
        /// Backing field of `m_ReaderGuid`. This value starts every `MailboxID`, `FolderID`, item
        /// id and attachment id built here, prefixes every generated `.eml` file name, and is the
        /// first object `Serialize` writes.
        /// </summary>
        internal Guid m_GUID;
        internal Guid m_mailBoxId;
        internal Guid m_FolderId;
        /// <summary>
        /// Destination folder for generated `.eml` and `.ics` files. Both `Scan` overloads return
        /// false at once while it is null or empty.
        /// </summary>
        internal string m_strFolderPath;
        /// <summary>
        /// Backing field of `m_strSrcFilePath`. The constructors keep it in step with
        /// `m_appVariables.m_strEdbPath`.
        /// </summary>
        internal string m_strSrcFile;
        /// <summary>
        /// Logger fetched once under the name "EDB Engine" by the static constructor.
        /// </summary>
        internal static ILog m_objLogFile;

        /// <summary>
        /// Results are pushed through these events rather than returned. Each is raised only when
        /// something is subscribed. Most counting methods add one only when the event actually
        /// fired, so with no subscriber they report zero.
        /// </summary>
        public event MailboxFound eGetMailbox;
        public event FolderFound eGetFolder;
        public event MailFound eGetMail;
        public event AttachmentFound eGetAttachment;
        /// <summary>
        /// Progress on a 0 to 100 scale. A normal scan reports 40, 60 and 100. An advance scan
        /// forwards `EdbHelper`'s own values, then 50 plus the share of folders read, then 100.
        /// </summary>
        public event UpdatePercentage eGetPercentage;
        /// <summary>
        /// Raised once per folder after its items were handed out. It carries the folder id and the
        /// number of items read.
        /// </summary>
        public event FolderItemsCompletion eFolderItemsCompletion;
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event TaskFound eventTaskFound;
        public event NoteFound eventNoteFound;
        public event JournalFound eventJournalFound;
        public event DistributionListFound eventDistListFound;
        public bool VerifyUnicode
        {
            get { return g_bVerifyUnicode; }
            set { g_bVerifyUnicode = value; }
        }
        /// <summary>
        /// Folder total used as the divisor for advance-scan progress. `getTotalFolderCount` adds
        /// one per root folder it starts from, and the counting `addSubNodes` overloads add one per
        /// nested folder found. Only the constructors set it to zero.
        /// </summary>
        internal int m_totalFoldersInEDB;
        /// <summary>
        /// Folders finished in an advance scan, increased by one in `readFoldersForAdvanceScan`
        /// after each folder. Only the constructors set it to zero.
        /// </summary>
        internal int m_currentFolderCountInEDB;
        /// <summary>
        /// Item id string mapped to `EdbMessageOffset`. `raiseGenericMsgEvent` fills it as scanned
        /// items are reported. The `read*` methods look ids up here to replay the record through
        /// its table before rebuilding the item. `Serialize` saves it so a restored reader can
        /// still find items.
        /// </summary>
        internal Hashtable m_masterMessageOffsetHash;
        /// <summary>
        /// Attachment id string mapped to either an `AttachmentOffset` (plain attachment) or an
        /// `EdbMessageOffset` (embedded message). `GetAttachment` switches on which of the two it
        /// finds. Entries are added only when the key is absent, so the first offset seen for an id
        /// is kept.
        /// </summary>
        internal Hashtable m_masterAttachmentOffsetHash;
        /// <summary>
        /// Scratch map for one item at a time, from embedded attachment id to the embedded
        /// message's offset. `checkEmbededAttachment` replaces it with an empty table and refills
        /// it, and the attachment-raising methods then copy from it. It therefore has to be rebuilt
        /// for the same item before those methods run.
        /// </summary>
        internal Hashtable m_embededAttachmentOffset;
        /// <summary>
        /// Name of the catalog table whose shortened name equals SimpleContact, ignoring case. The
        /// first `Scan` overload sets it and uses its presence in the table map to choose between
        /// the mailbox route and the public-store route.
        /// </summary>
        internal string m_strContactTableName;
        /// <summary>
        /// Attachment filter taken from the scan's `GetParams` and applied to attachments raised
        /// during a scan. The `Get*` methods use the filter in their own `GetParams` instead.
        /// </summary>
        private AttachFilterOptions m_AttachFilter;
        /// <summary>
        /// Public property wrappers over the internal fields above. Setting one writes the field
        /// directly, with no checks, which is how the constructors fill both names at once.
        /// </summary>
        public Guid MAIL_BOX_ID { get => m_mailBoxId; set => m_mailBoxId = value; }
        public Guid FOLDER_ID { get => m_FolderId; set => m_FolderId = value; }
        public Guid m_ReaderGuid { get => m_GUID; set => m_GUID = value; }
        public string m_strDestFolderPath { get => m_strFolderPath; set => m_strFolderPath = value; }
        public string m_strSrcFilePath { get => m_strSrcFile; set => m_strSrcFile = value; }

        /// <summary>
        /// Runs once before the type is first used, so the logger exists before any instance
        /// constructor configures log4net.
        /// </summary>
        static Edb2007()
        {
            m_objLogFile = LogManager.GetLogger("EDB Engine");
        }

        /// <summary>
        /// Key-only constructor. It builds empty offset tables and the helper, but sets no paths,
        /// reader id, page size or header size. An instance made this way has to get those values
        /// some other way before a scan can read pages.
        /// </summary>
        public Edb2007(string p_strkey)
        {
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_totalFoldersInEDB = 0;
            m_currentFolderCountInEDB = 0;
            m_masterMessageOffsetHash = new Hashtable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_embededAttachmentOffset = null;
            m_strContactTableName = string.Empty;
            m_AttachFilter = null;
            m_strEdbPath = "";
            g_bVerifyUnicode = true;
            m_objHelper = null;
            // A null or empty key throws `ArgumentNullException`. A non-empty key that is not
            // exactly the expected literal throws a plain `Exception`; `string.Equals` here is an
            // ordinal, case-sensitive comparison.
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey)))
                throw new Exception();

            // With no arguments, log4net takes its settings from the application's configuration
            // file. This runs on every construction.
            log4net.Config.XmlConfigurator.Configure();
            m_objHelper = new EdbHelper(m_appVariables);
        }
        /// <summary>
        /// Constructor for fresh scans. It records source and destination, copies the reader id
        /// from the shared `ID_Maintainer`, derives the `.stm` companion path and sets the page
        /// geometry. For the key it checks only that it is not null or empty.
        /// </summary>
        public Edb2007(string p_strEdbPath, string p_strDestFolderPath, int p_edbPageSize, string p_strkey)
        {
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_totalFoldersInEDB = 0;
            m_currentFolderCountInEDB = 0;
            m_masterMessageOffsetHash = new Hashtable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_embededAttachmentOffset = null;
            m_strContactTableName = string.Empty;
            m_AttachFilter = null;
            m_strEdbPath = "";
            g_bVerifyUnicode = true;
            m_objHelper = null;
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            // The reader id is read from a static holder rather than created here. It is then
            // copied into `m_appVariables` so the lower-level readers build ids with the same
            // value.
            m_ReaderGuid = SelriVel.ESEDBViewer.ID_Maintainer.m_ReaderId;
            m_appVariables.m_ReaderGuid = m_ReaderGuid;
            m_appVariables.m_strDestFolderPath = p_strDestFolderPath;
            m_strDestFolderPath = p_strDestFolderPath;
            m_strEdbPath = p_strEdbPath;
            m_strSrcFilePath = p_strEdbPath;
            m_appVariables.m_strEdbPath = p_strEdbPath;
            // The companion path keeps the directory and swaps the extension text in the file
            // name. Example: `D:\data\priv1.edb` becomes `D:\data\priv1.stm`, and `PRIV1.EDB`
            // becomes `PRIV1.STM`. `Contains` is case-sensitive, so a mixed-case name such as
            // `Priv1.Edb` matches neither test and keeps its name unchanged.
            string dirPath = Path.GetDirectoryName(p_strEdbPath);
            string fileName = Path.GetFileName(p_strEdbPath);
            if (fileName.Contains(".edb"))
            {
                fileName = fileName.Replace(".edb", ".stm");
            }
            else if (fileName.Contains(".EDB"))
            {
                fileName = fileName.Replace(".EDB", ".STM");
            }
            // The directory and file name are joined with a literal backslash, so the result
            // follows Windows path rules.
            m_appVariables.strStmPath = dirPath + "\\" + fileName;
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            // Each page is taken as a 40-byte header followed by its body. Example: a page size of
            // 8192 gives a body size of 8152. The helper was created a few lines earlier, but it
            // holds the same `ApplicationVariables` object and so sees these values.
            m_appVariables.m_intHeaderSize = 40;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;
            log4net.Config.XmlConfigurator.Configure();
        }

        /// <summary>
        /// Restores a reader saved by `Serialize`. The key is checked as in the key-only
        /// constructor, and page geometry is set from the argument. `DeSerialize` then swaps in the
        /// saved reader id, offset tables and `ApplicationVariables`. Non-empty destination and
        /// source paths in the parameters override the saved ones.
        /// </summary>
        public Edb2007(DeSerialiseParams p_objDeSerialiseParams, int p_edbPageSize, string p_strkey)
        {
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_totalFoldersInEDB = 0;
            m_currentFolderCountInEDB = 0;
            m_masterMessageOffsetHash = new Hashtable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_embededAttachmentOffset = null;
            m_strContactTableName = string.Empty;
            m_AttachFilter = null;
            m_strEdbPath = "";
            g_bVerifyUnicode = true;
            m_objHelper = null;
            if (string.IsNullOrEmpty(p_strkey))
                throw new ArgumentNullException(p_strkey);
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}".Equals(p_strkey)))
                throw new Exception();

            // These values go into the object created at the top of this constructor. When
            // `DeSerialize` succeeds it replaces that object, so the saved values are the ones
            // that remain.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);
            m_appVariables.m_intHeaderSize = 40;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;
            log4net.Config.XmlConfigurator.Configure();
            // `DeSerialize` sets `m_appVariables` to null before reading. If reading fails after
            // that point the field is null and this throws. An empty or missing file path makes
            // `DeSerialize` return false with the fresh object still in place, and construction
            // then carries on with empty state.
            if (!DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath) && m_appVariables == null)
                throw new InvalidDataException("Unable to read the saved reader state.");
            // An empty destination in the parameters keeps the saved destination. Either way the
            // instance field is then copied from `m_appVariables`.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
                m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
            m_strDestFolderPath = m_appVariables.m_strDestFolderPath;
            // The same rule applies to the source path: an empty value keeps the saved one, and
            // the property is synced afterwards.
            if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
                m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
            m_strSrcFilePath = m_appVariables.m_strEdbPath;
        }

        /// <summary>
        /// Writes four objects with one `BinaryFormatter` into a newly created or truncated file:
        /// reader id, message offsets, attachment offsets, then `ApplicationVariables`.
        /// `DeSerialize` reads them in exactly this order and casts each one, so order and types
        /// must change together. It returns false for an empty path or on any logged error, and the
        /// stream is closed in `finally` in every case.
        /// </summary>
        public bool Serialize(string f_filePath)
        {
            Stream f_objStream = null;
            try
            {
                BinaryFormatter f_objBinaryFormatter = new BinaryFormatter();
                if (string.IsNullOrEmpty(f_filePath))
                    return false;
                f_objStream = File.Open(f_filePath, FileMode.Create);
                f_objBinaryFormatter.Serialize(f_objStream, m_ReaderGuid);
                f_objBinaryFormatter.Serialize(f_objStream, m_masterMessageOffsetHash);
                f_objBinaryFormatter.Serialize(f_objStream, m_masterAttachmentOffsetHash);
                // The OLE DB objects are set to null before the state is written, and they stay
                // null on this live instance afterwards too.
                m_appVariables.m_oleDbObjects = null;
                f_objBinaryFormatter.Serialize(f_objStream, m_appVariables);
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
                if (f_objStream != null)
                    f_objStream.Close();
            }
        }
        /// <summary>
        /// Reverse of `Serialize`. An empty or missing path returns false with nothing changed.
        /// Otherwise the three state fields are set to null first, so a read error leaves them
        /// null; the error is logged and false is returned.
        /// </summary>
        public bool DeSerialize(string f_filePath)
        {
            Stream f_objStream = null;
            try
            {
                BinaryFormatter f_objBinaryFormatter = new BinaryFormatter();
                if (string.IsNullOrEmpty(f_filePath))
                    return false;
                if (!File.Exists(f_filePath))
                    return false;
                // The state is cleared before the file is opened, which is why the restoring
                // constructor checks `m_appVariables` against null when this returns false.
                m_appVariables = null;
                m_masterMessageOffsetHash = null;
                m_masterAttachmentOffsetHash = null;
                f_objStream = File.Open(f_filePath, FileMode.Open);
                m_ReaderGuid = (Guid)f_objBinaryFormatter.Deserialize(f_objStream);
                m_masterMessageOffsetHash = (Hashtable)f_objBinaryFormatter.Deserialize(f_objStream);
                m_masterAttachmentOffsetHash = (Hashtable)f_objBinaryFormatter.Deserialize(f_objStream);
                m_appVariables = (EdbEngine.ApplicationVariables)f_objBinaryFormatter.Deserialize(f_objStream);
                // Clears the stop flag saved inside `ApplicationVariables`. Without this, a reader
                // that was saved while stopping would return early from every later call.
                raiseStopEvent(false);
                // For an advance scan that recorded leaf pages, the connection used by
                // `LeafNodeDictionaryCollection` is recreated from the restored state. This
                // happens only when the file at `DBPath` still exists; otherwise the reader is
                // restored without it.
                if (m_appVariables.m_bIsAdvanceScan && m_appVariables.m_hshLeafPages.Count > 0)
                {
                    if (File.Exists(m_appVariables.DBPath))
                        LeafNodeDictionaryCollection<IntX, int>.createDBConnetion(m_appVariables);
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
                if (f_objStream != null)
                    f_objStream.Close();
            }
        }

        /// <summary>
        /// Repeats `eGetMailbox` for what the last scan found, without reading the database. It
        /// raises either the single public store held under key 0, flagged `m_isPublicStore`, or
        /// one event per entry in `hshMailbox`. The count equals the events raised, so it is zero
        /// with no subscriber.
        /// </summary>
        public uint GetAllMailBoxes()
        {
            uint mailBoxesCnt = 0;
            try
            {
                // The store kind was decided by `Scan` or restored by `DeSerialize`. This method
                // does not decide it.
                if (m_appVariables.isPublicFolderScan)
                {
                    //Accessing public store
                    EDBPublicFolder f_objPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                    if (f_objPublicFolder != null)
                    {
                        if (eGetMailbox != null)
                        {
                            Mailbox mailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), f_objPublicFolder.strPublicFolderId), f_objPublicFolder.Name);
                            mailbox.m_isPublicStore = true;
                            eGetMailbox(mailbox);
                            mailBoxesCnt++;
                        }
                    }
                }
                else
                {
                    // `Hashtable` enumeration order is unspecified, so mailboxes arrive in no
                    // defined order.
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        EdbMailbox f_objMailBox = (EdbMailbox)m_appVariables.hshMailbox[key];
                        if (eGetMailbox != null)
                        {
                            Mailbox mailBox = new Mailbox(
                                            new MailboxID(m_ReaderGuid.ToString(), f_objMailBox.strMailBoxId), f_objMailBox.strMailBoxName);
                            eGetMailbox(mailBox);
                            mailBoxesCnt++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }

            return mailBoxesCnt;
        }

        //
        // Return mailbox view
        //
        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            uint mailBoxesCnt = 0;
            try
            {
                // Repeats the folder tree from the already-scanned maps. With the deserialize flag
                // set, `readMailboxFolders` raises no mailbox event. For a private store it walks
                // only the mailbox whose key equals the given `MailboxID` string; for a public
                // store the id is not used.
                readMailboxFolders(m_appVariables.isPublicFolderScan, false, true, p_objMailBoxId.m_strMailboxID);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return mailBoxesCnt;
        }

        /// <summary>
        /// Rebuilds one attachment from the offset recorded when it was first raised. An
        /// `AttachmentOffset` is read by its own attachment id from its own table. An
        /// `EdbMessageOffset` (an embedded message) is read by the requested id from its table,
        /// with the table name `Msg` replaced by the literal `1-23`. An id never recorded gives
        /// null, and any error is logged and gives whatever was built so far.
        /// </summary>
        public Attachment GetAttachment(AttachmentID p_attachmentID)
        {
            Attachment attachment = null;
            try
            {
                if (p_attachmentID != null)
                {
                    // Missing keys give null from the `Hashtable` indexer rather than throwing, so
                    // unknown ids fall through to the null result.
                    object edbAttachOffset = m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
                    if (edbAttachOffset != null)
                    {
                        // Dispatch uses the runtime type's short name in upper case, so these
                        // labels must track the class names `AttachmentOffset` and
                        // `EdbMessageOffset`. Any other stored type does nothing.
                        switch (edbAttachOffset.GetType().Name.ToUpper())
                        {
                            case "ATTACHMENTOFFSET":
                                EdbEngine.AttachmentOffset AttOffset = edbAttachOffset as EdbEngine.AttachmentOffset;
                                if (AttOffset != null)
                                {
                                    // A pending stop returns null before anything is read.
                                    if (m_appVariables.isStopEventRaised)
                                        return attachment;
                                    // When the reader reports failure, any partly built attachment
                                    // is discarded and null is used.
                                    if (!EdbAttachment.GetAttachment(AttOffset.m_attachmentId, false, AttOffset.m_TableName, out attachment, m_appVariables))
                                        attachment = null;
                                }
                                break;
                            case "EDBMESSAGEOFFSET":
                                EdbEngine.EdbMessageOffset msgOffset = edbAttachOffset as EdbEngine.EdbMessageOffset;
                                if (msgOffset != null)
                                {
                                    // Embedded messages stored under the table name `Msg` are
                                    // fetched from the fixed table string `1-23`. Every other
                                    // table name is passed through unchanged.
                                    if (msgOffset.m_TableName == "Msg")
                                    {
                                        EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, "1-23", out attachment, m_appVariables);
                                    }
                                    else
                                    {
                                        EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, msgOffset.m_TableName, out attachment, m_appVariables);
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        // The caller's id replaces whatever id the reader assigned, so the
                        // returned attachment carries exactly the id it was requested by.
                        attachment.Attachment_ID = p_attachmentID;
                        // An embedded message comes back wrapped in an `EmailItemWorker`. The
                        // `Mail` is taken out, and `checkEmbededAttachment` then unwraps any
                        // deeper embedded messages and refills `m_embededAttachmentOffset` for
                        // them.
                        if (attachment.IsEmbeded)
                        {
                            attachment.EmbeddedMessage = ((EmailItemWorker)attachment.EmbeddedMessage).m_oMail;
                            GenericMessageItem message = attachment.EmbeddedMessage as GenericMessageItem;
                            checkEmbededAttachment(ref message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return attachment;
        }
        
        /// <summary>
        /// Fetches each id through `GetAttachment` and raises `eGetAttachment` for the result.
        /// Nothing runs without a subscriber, null ids are skipped, and a stop ends the loop. A
        /// null result is still raised and counted. The returned count is therefore the number of
        /// non-null ids handled before a stop or error.
        /// </summary>
        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            uint uiAttachmentCnt = 0;
            try
            {
                if (eGetAttachment != null)
                {
                    if (p_objAttachmentIds != null)
                    {
                        if (p_objAttachmentIds.Length > 0)
                        {
                            foreach (AttachmentID f_objAttachmentId in p_objAttachmentIds)
                            {
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }
                                if (f_objAttachmentId != null)
                                {
                                    // Each id has its own try, so a failure in reading or in the
                                    // event handler is logged and that id is not counted. The rest
                                    // of the batch continues.
                                    try
                                    {
                                        Attachment attach = null;
                                        attach = GetAttachment(f_objAttachmentId);
                                        eGetAttachment(attach);
                                        attach = null;
                                        uiAttachmentCnt++;
                                    }
                                    catch (Exception ex)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                                    }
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
            finally { }
            return uiAttachmentCnt;
        }

        /// <summary>
        /// Rebuilds one journal item by id. The id must carry item, folder and mailbox strings. Any
        /// recorded offset is first replayed through its table. The id's entry in the static
        /// journal map is set to `RECOVER_AS_EDB_MESSAGE_OBJ`, and the folder then builds the item
        /// under `lock_hshMessageMap`, receiving that map by reference. Embedded attachments are
        /// unwrapped and attachments raised before the id and folder path are set. Failures are
        /// logged and give null.
        /// </summary>
        private JournalItem readJournal(JournalID p_objJournalId, GetParams p_oGetParams)
        {
            JournalItem journalItem = null;
            string f_journalId = string.Empty;
            string f_folderId = string.Empty;
            string f_mailBoxId = string.Empty;

            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            EdbFolder f_edbFolder = null;
            AttachFilterOptions f_oAttachFilter = null;
            GenericMessageItem f_oGenMsgItem = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                // A null `GetParams` just means no attachment filter; attachments are then raised
                // with their content.
                if (p_oGetParams != null)
                    f_oAttachFilter = p_oGetParams.AttachFilter;
                if (p_objJournalId != null)
                {
                    f_journalId = p_objJournalId.strJournalID;
                    f_folderId = p_objJournalId.m_objFolderID.m_strFolderID;
                    f_mailBoxId = p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    // A pending stop returns null before any lookup, so a stopped batch ends
                    // quickly with nulls.
                    if (m_appVariables.isStopEventRaised)
                        return journalItem;

                    // Any empty part of the id skips all work and returns null.
                    if (!string.IsNullOrEmpty(f_journalId) &&
                        !string.IsNullOrEmpty(f_folderId) &&
                        !string.IsNullOrEmpty(f_mailBoxId))
                    {
                        // A missing offset is not an error: the replay is skipped and the folder
                        // is still asked to build the item from its id.
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_journalId]
                                                        as EdbEngine.EdbMessageOffset;
                        // The journal map is static on `EdbJounal`, so this entry is shared by
                        // every reader instance in the process and outlives this call.
                        EdbJounal.m_hshJournalMap[f_journalId] =
                                                enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        // The offset goes to its table's `getMessageFromOffset` first, so that
                        // table has processed the record before the folder is asked for the
                        // message.
                        if (f_edbMsgOffset != null)
                            getMessageFromOffset(f_edbMsgOffset, f_journalId);
                        // `findFolder` answers null for an unknown mailbox or folder. No item is
                        // then built, and the null check below returns null.
                        f_edbFolder = findFolder(f_mailBoxId, f_folderId);
                        if (f_edbFolder != null)
                        {
                            // The folder build runs under the lock that also guards
                            // `m_hshMessageMap`, so only one thread at a time is inside
                            // `GetGenericMessage` for this reader's state.
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgParam = new MsgParam();
                                f_edbFolder.GetGenericMessage(f_journalId,
                                                            ref f_oGenMsgItem,
                                                             ref f_edbMsgOffset,
                                                             ref f_alistAttachOffset,
                                                             ref msgParam,
                                                            ref EdbJounal.m_hshJournalMap,
                                                            enmHashMap.JOURNAL);
                            }
                        }
                        // A folder that produced no item ends the call with null; no attachment
                        // events are raised.
                        if (f_oGenMsgItem == null)
                            return null;
                        // Must come before the attachment events. It replaces each embedded
                        // wrapper with its `Mail` and refills `m_embededAttachmentOffset`, which
                        // `raiseAttachmentEventObj` reads to record embedded offsets.
                        checkEmbededAttachment(ref f_oGenMsgItem);
                        // Attachments are raised only when the folder returned an offset list. The
                        // item's own `Attachments` collection is what gets raised; the list only
                        // feeds the master attachment table.
                        if ((f_edbFolder != null) && (f_alistAttachOffset != null))
                        {
                            raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    f_edbFolder.strFolderID, f_journalId, 
                                                    f_alistAttachOffset,
                                                    IPMClassType.JOURNAL,
                                                    f_oAttachFilter);
                        }   // Raise Attachment part as well
                        journalItem = f_oGenMsgItem as JournalItem;
                        // The caller's id object is stored on the item, so the returned item and
                        // any later event refer to the same id.
                        journalItem.Journal_ID = p_objJournalId;
                        if (f_edbFolder != null)
                            journalItem.FolderPath = f_edbFolder.FolderPath;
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
                f_journalId = null;
                f_edbMsgOffset = null;
                f_edbFolder = null;
                f_oAttachFilter = null;
            }
            return journalItem;
        }

        /// <summary>
        /// Note counterpart of `readJournal`. It follows the same lookup, offset replay, locked
        /// build, embedded-attachment pass and attachment events, using the static
        /// `EdbNote.f_hshNoteMap`, `enmHashMap.NOTE` and `IPMClassType.NOTE`.
        /// </summary>
        private NoteItem readNote(NoteID p_objNoteId, GetParams p_oGetParams)
        {
            NoteItem noteItem = null;
            string f_noteId = string.Empty;
            string f_folderId = string.Empty;
            string f_mailBoxId = string.Empty;

            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            GenericMessageItem f_oGenMsgItem = null;
            ArrayList f_alistAttachOffset = null;
            EdbFolder f_edbFolder = null;
            AttachFilterOptions f_oAttachFilter = null;
            try
            {
                if (p_oGetParams != null)
                    f_oAttachFilter = p_oGetParams.AttachFilter;
                if (p_objNoteId != null)
                {
                    f_noteId = p_objNoteId.strNoteID;
                    f_folderId = p_objNoteId.m_objFolderID.m_strFolderID;
                    f_mailBoxId = p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    // A pending stop returns null before any lookup.
                    if (m_appVariables.isStopEventRaised)
                        return noteItem;

                    if (!string.IsNullOrEmpty(f_noteId) &&
                        !string.IsNullOrEmpty(f_folderId) &&
                        !string.IsNullOrEmpty(f_mailBoxId))
                    {
                        // Unknown ids leave the offset null; the folder is still asked for the
                        // note by id.
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_noteId]
                                                         as EdbEngine.EdbMessageOffset;
                        // Static map shared across reader instances; the entry stays after this
                        // call.
                        EdbNote.f_hshNoteMap[f_noteId] =
                                                enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (f_edbMsgOffset != null)
                            getMessageFromOffset(f_edbMsgOffset, f_noteId);
                        f_edbFolder = findFolder(f_mailBoxId, f_folderId);
                        if (f_edbFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgParam = new MsgParam();
                                f_edbFolder.GetGenericMessage(f_noteId,
                                                            ref f_oGenMsgItem,
                                                             ref f_edbMsgOffset,
                                                             ref f_alistAttachOffset,
                                                             ref msgParam,
                                                             ref EdbNote.f_hshNoteMap,
                                                             enmHashMap.NOTE);
                            }
                        }
                        // Rebuilds the embedded-offset table for this note before its attachments
                        // are raised, since they copy embedded offsets from it.
                        checkEmbededAttachment(ref f_oGenMsgItem);
                        if ((f_edbFolder != null) && (f_alistAttachOffset != null))
                        {
                            raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    f_edbFolder.strFolderID, f_noteId, 
                                                    f_alistAttachOffset,
                                                    IPMClassType.NOTE,
                                                    f_oAttachFilter);
                        }   // Raise Attachment part as well
                        // The note keeps the caller's id and, when the folder was found, the
                        // folder's display path.
                        noteItem = f_oGenMsgItem as NoteItem;
                        noteItem.Note_ID = p_objNoteId;
                        if (f_edbFolder != null)
                            noteItem.FolderPath = f_edbFolder.FolderPath;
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
                f_noteId = null;
                f_edbMsgOffset = null;
                f_edbFolder = null;
                f_oAttachFilter = null;
            }
            return noteItem;
        }

        /// <summary>
        /// Task counterpart of `readJournal`. Differences: the filter is read only after the id is
        /// known to be non-null, the stop check comes after the id strings are validated, and the
        /// caller's object filter is applied after the task is built, so a task can be read and
        /// still be rejected.
        /// </summary>
        private TaskItem readTask(TaskID p_objTaskId, GetParams p_oGetParams)
        {
            TaskItem taskItem = null;
            string f_taskId = string.Empty;
            string f_folderId = string.Empty;
            string f_mailBoxId = string.Empty;

            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            EdbFolder f_edbFolder = null;
            AttachFilterOptions f_oAttachFilter = null;
            GenericMessageItem f_oGenMsgItem = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                if (p_objTaskId != null)
                {
                    if (p_oGetParams != null)
                        f_oAttachFilter = p_oGetParams.AttachFilter;
                    f_taskId = p_objTaskId.strTaskID;
                    f_folderId = p_objTaskId.m_objFolderID.m_strFolderID;
                    f_mailBoxId = p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (!string.IsNullOrEmpty(f_taskId) && !string.IsNullOrEmpty(f_folderId) && !string.IsNullOrEmpty(f_mailBoxId))
                    {
                        // Stop is checked only once the three id strings are known to be
                        // non-empty.
                        if (m_appVariables.isStopEventRaised)
                            return taskItem;

                        // As in the other readers, the offset lookup may give null. The static
                        // `EdbTask` map entry is then set before the build.
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_taskId] as EdbEngine.EdbMessageOffset;
                        EdbTask.m_hshTaskMap[f_taskId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (f_edbMsgOffset != null)
                            getMessageFromOffset(f_edbMsgOffset, f_taskId);
                        f_edbFolder = findFolder(f_mailBoxId, f_folderId);
                        if (f_edbFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgParam = new MsgParam();
                                f_edbFolder.GetGenericMessage(f_taskId,
                                                          ref f_oGenMsgItem,
                                                           ref f_edbMsgOffset,
                                                           ref f_alistAttachOffset,
                                                           ref msgParam,
                                                          ref EdbTask.m_hshTaskMap,
                                                          enmHashMap.TASK);
                            }
                        }
                        if (f_oGenMsgItem == null)
                            return null;

                        SysReader2CommanMethods f_objSysReader2Methods = null;
                        try
                        {
                            // Filtering happens only when `GetParams` has an `ObjectFilter` with
                            // `bIsEmailFilter` set. `applyFilter` sets `isFiltered` to true for an
                            // item that passes, and a task that does not pass returns null.
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null)
                                if (p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool isFiltered = false;
                                    f_objSysReader2Methods = new SysReader2CommanMethods();
                                    f_objSysReader2Methods.applyFilter(ref isFiltered, p_oGetParams, f_oGenMsgItem, MailItemType.TASK);
                                    if (!isFiltered)
                                        return null;
                                }
                        }
                        catch (Exception ex)
                        {
                            // A failure inside the filter is logged and the task is kept, exactly
                            // as if it had passed.
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {
                            f_objSysReader2Methods = null;
                        }

                        // Unwraps embedded messages and refills the embedded-offset table before
                        // the task's attachments are raised.
                        checkEmbededAttachment(ref f_oGenMsgItem);
                        if ((f_edbFolder != null) && (f_alistAttachOffset != null))
                        {
                            raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    f_edbFolder.strFolderID, f_taskId, 
                                                    f_alistAttachOffset,
                                                    IPMClassType.TASK,
                                                    f_oAttachFilter);
                        }   // Raise Attachment part as well
                        taskItem = f_oGenMsgItem as TaskItem;
                        taskItem.Task_ID = p_objTaskId;
                        if (f_edbFolder != null)
                            taskItem.FolderPath = f_edbFolder.FolderPath;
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
                f_taskId = null;
                f_edbMsgOffset = null;
                f_edbFolder = null;
                f_oAttachFilter = null;
            }
            return taskItem;
        }

        /// <summary>
        /// Calendar counterpart of `readTask`, with two additions. When no folder matches, it can
        /// fall back to an `EdbCalendar` already held in the static calendar map. After filtering,
        /// it completes recurrence and time-zone data and, in SAVE mode, writes an `.ics` file into
        /// this reader's destination folder.
        /// </summary>
        private AppointmentItem readCalendar(AppointmentID p_objCalendarId, GetParams p_oGetParams)
        {
            AppointmentItem calendarItem = null;
            string f_calendarId = string.Empty;
            string f_folderId = string.Empty;
            string f_mailBoxId = string.Empty;

            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            EdbFolder f_edbFolder = null;
            AttachFilterOptions f_oAttachFilter = null;
            try
            {
                if (p_oGetParams != null)
                    f_oAttachFilter = p_oGetParams.AttachFilter;
                if (p_objCalendarId != null)
                {
                    f_calendarId = p_objCalendarId.strCalendarID;
                    f_folderId = p_objCalendarId.m_objFolderID.m_strFolderID;
                    f_mailBoxId = p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    if (m_appVariables.isStopEventRaised)
                        return calendarItem;

                    if (!string.IsNullOrEmpty(f_calendarId) &&
                        !string.IsNullOrEmpty(f_folderId) &&
                        !string.IsNullOrEmpty(f_mailBoxId))
                    {
                        // The offset lookup may give null; the map entry below is overwritten only
                        // when it does not already hold a scanned `EdbCalendar`.
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_calendarId]
                                                            as EdbEngine.EdbMessageOffset;
                        // A Windows Live calendar database has no folders: the item its scan left in the map is kept and given back below.
                        if (!(EdbCalendar.m_hshCalendarMap[f_calendarId] is EdbCalendar))
                            EdbCalendar.m_hshCalendarMap[f_calendarId] =
                                                    enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (f_edbMsgOffset != null)
                            getMessageFromOffset(f_edbMsgOffset, f_calendarId);
                        // With a folder, the item is built under the message-map lock. Without
                        // one, only the map fallback can supply it.
                        f_edbFolder = findFolder(f_mailBoxId, f_folderId);
                        if (f_edbFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgParam = new MsgParam();
                                f_edbFolder.GetGenericMessage(f_calendarId,
                                                            ref f_oGenMsgItem,
                                                             ref f_edbMsgOffset,
                                                             ref f_alistAttachOffset,
                                                             ref msgParam,
                                                            ref EdbCalendar.m_hshCalendarMap,
                                                            enmHashMap.CALENDAR);
                            }
                        }
                        else if (EdbCalendar.m_hshCalendarMap[f_calendarId] is EdbCalendar)
                            f_oGenMsgItem = ((EdbCalendar)EdbCalendar.m_hshCalendarMap[f_calendarId]).m_oCalendar;
                        // Null here means neither the folder nor the map fallback produced an
                        // appointment.
                        if (f_oGenMsgItem == null)
                            return null;

                        SysReader2CommanMethods f_objSysReader2Methods = null;
                        try
                        {
                            // The same object filter as for mail and tasks, tested as a calendar
                            // item. An appointment that does not pass gives null; a filter error
                            // is logged and the item kept.
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null)
                                if (p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool isFiltered = false;
                                    f_objSysReader2Methods = new SysReader2CommanMethods();
                                    f_objSysReader2Methods.applyFilter(ref isFiltered, p_oGetParams, f_oGenMsgItem, MailItemType.CALENDAR);
                                    if (!isFiltered)
                                        return null;
                                }

                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }

                        // Embedded messages are unwrapped before recurrence, time zone and
                        // attachments are handled.
                        checkEmbededAttachment(ref f_oGenMsgItem);
                        // The helper created by the filter step is kept here (there is no
                        // `finally` clearing it), so a new one is made only when filtering did not
                        // run.
                        if (f_objSysReader2Methods == null)
                            f_objSysReader2Methods = new SysReader2CommanMethods();

                        // A built item that is not an `AppointmentItem` gives null here, and the
                        // recurrence and time-zone steps are skipped for it.
                        calendarItem = f_oGenMsgItem as AppointmentItem;
                        if (calendarItem != null)
                        {
                            // A non-null `RecurrenceState` marks the appointment as recurring
                            // before `setRecuurence` is applied. The time zone is set for every
                            // appointment.
                            if (calendarItem.RecurrenceState != null)
                            {
                                calendarItem.IsRecurring = true;
                                f_objSysReader2Methods.setRecuurence(calendarItem);
                            }
                            f_objSysReader2Methods.setTimeZone(ref calendarItem);
                        }

                        // Attachment events are raised on the appointment view of the built item,
                        // and only when a folder supplied an offset list.
                        if ((f_edbFolder != null) && (f_alistAttachOffset != null))
                        {
                            raiseAttachmentEventObj(calendarItem,
                                                    p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                    f_edbFolder.strFolderID, f_calendarId, 
                                                    f_alistAttachOffset,
                                                    IPMClassType.APPOINTMENT,
                                                    f_oAttachFilter);
                        }   // Raise Attachment part as well

                        if (calendarItem != null)
                            calendarItem.Appointment_ID = p_objCalendarId;
                        if (f_edbFolder != null)
                            calendarItem.FolderPath = f_edbFolder.FolderPath;
                        // Only SAVE mode writes the `.ics` file. With no `GetParams` nothing is
                        // written, whereas `readMail` writes its file when `GetParams` is null.
                        if (p_oGetParams != null && calendarItem != null)
                        {
                            if (p_oGetParams.EnumMode.Equals(Mode.SAVE))
                            {
                                f_objSysReader2Methods = new SysReader2CommanMethods();
                                f_objSysReader2Methods.CreateIcsFile(ref calendarItem, m_strDestFolderPath);
                                f_objSysReader2Methods = null;
                            }
                        }
                        f_objSysReader2Methods = null;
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
                f_calendarId = null;
                f_edbMsgOffset = null;
                f_edbFolder = null;
                f_oAttachFilter = null;
            }
            return calendarItem;
        }

        /// <summary>
        /// Contact counterpart of `readJournal`. When no folder matches, it uses the same fallback
        /// as `readCalendar` to a scanned `EdbContact` in the static contact map. The folder path
        /// goes into the contact's `FoldePath` property.
        /// </summary>
        private ContactItem readContact(ContactID p_objContactId, GetParams p_oGetParams)
        {
            ContactItem contactItem = null;
            string f_contactId = string.Empty;
            string f_folderId = string.Empty;
            string f_mailBoxId = string.Empty;

            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            EdbFolder f_edbFolder = null;
            AttachFilterOptions f_oAttachFilter = null;
            try
            {
                if (p_oGetParams != null)
                    f_oAttachFilter = p_oGetParams.AttachFilter;
                if (p_objContactId != null)
                {
                    f_contactId = p_objContactId.strContactID;
                    f_folderId = p_objContactId.m_objFolderID.m_strFolderID;
                    f_mailBoxId = p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    if (m_appVariables.isStopEventRaised)
                        return contactItem;

                    if (!string.IsNullOrEmpty(f_contactId) &&
                        !string.IsNullOrEmpty(f_folderId) &&
                        !string.IsNullOrEmpty(f_mailBoxId))
                    {
                        // The offset lookup may give null. The map entry is overwritten only when
                        // it does not already hold a scanned `EdbContact`.
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_contactId]
                                                            as EdbEngine.EdbMessageOffset;
                        // A Windows Live contacts database has no folders: the contact its scan left in the map is kept and given back below.
                        if (!(EdbContact.m_hshContactMap[f_contactId] is EdbContact))
                            EdbContact.m_hshContactMap[f_contactId] =
                                                    enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (f_edbMsgOffset != null)
                            getMessageFromOffset(f_edbMsgOffset, f_contactId);
                        // With a folder the contact is built under the lock; without one, only the
                        // map fallback can supply it.
                        f_edbFolder = findFolder(f_mailBoxId, f_folderId);
                        if (f_edbFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgParam = new MsgParam();
                                f_edbFolder.GetGenericMessage(f_contactId,
                                                            ref f_oGenMsgItem,
                                                             ref f_edbMsgOffset,
                                                             ref f_alistAttachOffset,
                                                             ref msgParam,
                                                            ref EdbContact.m_hshContactMap,
                                                            enmHashMap.CONTACT);
                            }
                        }
                        else if (EdbContact.m_hshContactMap[f_contactId] is EdbContact)
                            f_oGenMsgItem = ((EdbContact)EdbContact.m_hshContactMap[f_contactId]).m_oContact;
                        // No contact from either source returns null without raising attachments.
                        if (f_oGenMsgItem == null)
                            return null;
                        // Unwraps embedded messages and refills the embedded-offset table before
                        // attachments are raised.
                        checkEmbededAttachment(ref f_oGenMsgItem);
                        if ((f_edbFolder != null) && (f_alistAttachOffset != null))
                        {
                            raiseAttachmentEventObj(f_oGenMsgItem,
                                                p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                                f_edbFolder.strFolderID, f_contactId, 
                                                f_alistAttachOffset,
                                                IPMClassType.CONTACT,
                                                f_oAttachFilter);
                        }   // Raise Attachment part as well
                        // The caller's id is stored on the contact, and the folder path is added
                        // only when a folder was found.
                        contactItem = f_oGenMsgItem as ContactItem;
                        contactItem.Contact_ID = p_objContactId;
                        if (f_edbFolder != null)
                            contactItem.FoldePath = f_edbFolder.FolderPath;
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
                f_contactId = null;
                f_edbMsgOffset = null;
                f_edbFolder = null;
                f_oAttachFilter = null;
            }
            return contactItem;
        }

        /// <summary>
        /// Rebuilds one mail by id. Unless `GetParams` is given in a mode other than SAVE, it also
        /// writes the mail as `&lt;reader guid&gt;_&lt;mail id&gt;.eml` in the destination folder
        /// when that file does not exist yet. The steps match the other readers, plus the object
        /// filter, a folder-type stamp on the caller's `FolderID`, and attachment events through
        /// `raiseAttachmentEvent`.
        /// </summary>
        private Mail readMail(MailID p_objMailId, GetParams p_oGetParams)
        {
            Mail mailItem = null;
            string f_mailId = string.Empty;
            string f_folderId = string.Empty;
            string f_mailBoxId = string.Empty;
            string f_emlFilePath = string.Empty;
            EdbFolder f_edbFolder = null;
            AttachFilterOptions f_oAttachFilter = null;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                // A null id returns null; the list readers rely on this to pass null ids through
                // harmlessly.
                if (p_objMailId != null)
                {
                    if (p_oGetParams != null)
                        f_oAttachFilter = p_oGetParams.AttachFilter;
                    f_mailId = p_objMailId.m_strMailID;
                    f_folderId = p_objMailId.m_objFolderID.m_strFolderID;
                    f_mailBoxId = p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID;

                    // All three id parts must be non-empty, and stop is checked only after that.
                    if (!string.IsNullOrEmpty(f_mailId) && !string.IsNullOrEmpty(f_folderId) && !string.IsNullOrEmpty(f_mailBoxId))
                    {
                        if (m_appVariables.isStopEventRaised)
                            return mailItem;
                        // The message map entry is written under the same lock that the build step
                        // below takes, so it cannot change while another item is being built.
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap[f_mailId] =
                                                enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }
                        // A missing offset skips the replay; the folder still builds the mail from
                        // its id.
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_mailId] as EdbEngine.EdbMessageOffset;
                        if (f_edbMsgOffset != null)
                            getMessageFromOffset(f_edbMsgOffset, f_mailId);
                        // With a folder found, the mail is built under the message-map lock.
                        f_edbFolder = findFolder(f_mailBoxId, f_folderId);
                        if (f_edbFolder != null)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam msgParam = new MsgParam();
                                f_edbFolder.GetGenericMessage(f_mailId,
                                                            ref f_oGenMsgItem,
                                                             ref f_edbMsgOffset,
                                                             ref f_alistAttachOffset,
                                                             ref msgParam,
                                                             ref m_appVariables.m_hshMessageMap,
                                                             enmHashMap.MAIL);
                            }
                        }
                        // No mail built, for example because of an unknown folder, returns null
                        // before any file or event work.
                        if (f_oGenMsgItem == null)
                            return null;

                        SysReader2CommanMethods f_objSysReader2Methods = null;
                        try
                        {
                            // Same filter rule as the other readers: only an `ObjectFilter` with
                            // `bIsEmailFilter` filters. A mail that fails returns null, and a
                            // filter error is logged with the mail kept.
                            if (p_oGetParams != null && p_oGetParams.ObjectFilter != null)
                                if (p_oGetParams.ObjectFilter.bIsEmailFilter)
                                {
                                    bool isFiltered = false;
                                    f_objSysReader2Methods = new SysReader2CommanMethods();
                                    f_objSysReader2Methods.applyFilter(ref isFiltered, p_oGetParams, f_oGenMsgItem, MailItemType.MAIL);
                                    if (!isFiltered)
                                        return null;
                                }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {
                            f_objSysReader2Methods = null;
                        }

                        // The path is built before deciding whether to write it. Example:
                        // destination `D:\out` and mail id `1234` give `D:\out\<reader
                        // guid>_1234.eml`.
                        f_emlFilePath = m_strDestFolderPath + "\\" + m_ReaderGuid.ToString() + "_" + f_mailId + ".eml";
                        // A stop arriving after the build returns null, so no file is written and
                        // no attachments are raised.
                        if (m_appVariables.isStopEventRaised)
                            return mailItem;
                        // Stamps the caller's `FolderID` with the type for the folder's container
                        // class; any other class, including null, becomes UNKNOWN. The folder
                        // cannot be null here, because a missing folder already returned at the
                        // null-mail check.
                        switch (f_edbFolder.strContainerClass)
                        {
                            case "IPF.Appointment":
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.CALENDAR;
                                break;
                            case "IPF.Contact":
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.CONTACT;
                                break;
                            case "IPF.Journal":
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.JOURNAL;
                                break;
                            case "IPF.StickyNote":
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.NOTE;
                                break;
                            case "IPF.Task":
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.TASK;
                                break;
                            case "IPF.Note":
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.MAIL;
                                break;
                            default:
                                p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.UNKNOWN;
                                break;
                        }
                        // Must precede `raiseAttachmentEvent`: it unwraps embedded messages and
                        // fills the embedded-offset table that the event method reads.
                        checkEmbededAttachment(ref f_oGenMsgItem);
                        // Attachments are raised only when the folder returned an offset list, and
                        // they are filtered with this call's filter.
                        if (f_alistAttachOffset != null)
                            raiseAttachmentEvent(ref f_oGenMsgItem, 
                                                    p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID, 
                                                    f_edbFolder.strFolderID, f_mailId, f_alistAttachOffset, f_oAttachFilter);

                        // An existing file is never overwritten, so a mail read twice keeps its
                        // first `.eml` file.
                        if (!File.Exists(f_emlFilePath))
                        {
                            bool createEmlFile = false;
                            // No `GetParams` counts as write mode; with `GetParams`, only
                            // `Mode.SAVE` writes the file.
                            if (p_oGetParams == null)
                                createEmlFile = true;
                            if (p_oGetParams != null)
                                if (p_oGetParams.EnumMode.Equals(Mode.SAVE))
                                    createEmlFile = true;
                            if (createEmlFile)
                            {
                                // Only a `Mail` is converted; a built item of another type
                                // produces no file.
                                Mail f_temp = f_oGenMsgItem as Mail;
                                MailManipulator temp = new MailManipulator();
                                if (f_temp != null)
                                    temp.convertEmailItemToEml(ref f_temp, f_emlFilePath, m_strDestFolderPath);
                            }
                        }
                        // The returned mail carries the caller's id, the `.eml` path (set even
                        // when no file was written) and the folder's display path.
                        mailItem = f_oGenMsgItem as Mail;
                        mailItem.m_objMailID = p_objMailId;
                        mailItem.m_strEMLFilePath = f_emlFilePath;
                        mailItem.m_strFolderPath = f_edbFolder.FolderPath;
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
                f_mailId = null;
                f_emlFilePath = null;
                f_edbMsgOffset = null;
                f_edbFolder = null;
                f_oAttachFilter = null;
            }
            return mailItem;
        }
        /// <summary>
        /// Unfiltered single read: with no `GetParams` there is no object or attachment filter, and
        /// the `.eml` file is written when absent.
        /// </summary>
        public Mail GetMail(MailID p_objMailId)
        {
            Mail mailItem = null;
            mailItem = readMail(p_objMailId, null);
            return mailItem;
        }

        /// <summary>
        /// Reads each id through `GetMail` and raises `eGetMail` for each result. Null ids are
        /// skipped, and a failure on one id is logged without ending the batch. Only raised mails
        /// are counted, so the count is zero with no subscriber.
        /// </summary>
        public uint GetMailList(MailID[] p_objMailId)
        {
            uint uiMailCnt = 0;
            try
            {
                if (p_objMailId != null)
                {
                    if (p_objMailId.Length > 0)
                    {
                        foreach (MailID f_objMailId in p_objMailId)
                        {
                            try
                            {
                                if (f_objMailId != null)
                                {
                                    Mail f_objMail = GetMail(f_objMailId);
                                    // The stop check comes after the read, so the mail being read
                                    // when a stop arrives is built but not raised.
                                    if (m_appVariables.isStopEventRaised)
                                    {
                                        break;
                                    }
                                    if (f_objMail != null)
                                    {
                                        if (eGetMail != null)
                                        {
                                            eGetMail(f_objMail);
                                            uiMailCnt++;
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
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally { }
            return uiMailCnt;
        }

        //
        // Function name: processFolderItems
        // Function description:
        // Returns number of messages in the folder.
        //
        private uint processFolderItems(FolderID p_objFolderIds, GetParams p_oGetparams)
        {
            // Finds the folder, reads its items through `getFolder`, then raises
            // `eFolderItemsCompletion` with the count and runs a full garbage collection. It
            // returns the number of items read, or 0 on error.
            EdbFolder folder = null;
            uint numberOfFolders = 0;
            ClsFolderCompletion f_objFolderCompletion = new ClsFolderCompletion();

            try
            {
                if (p_objFolderIds != null)
                {
                    // The folder is looked up in the scanned maps; for a public-store scan the
                    // mailbox id is not used.
                    folder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID,
                                                        p_objFolderIds.m_strFolderID);
                    if (folder != null)
                    {
                        // `getFolder` takes its folder wrapped in a `ThreadParams`.
                        ThreadParams threadDataObject = new ThreadParams(folder);
                        numberOfFolders = getFolder(threadDataObject, p_oGetparams);
                    }
                }
                // Completion is raised even when the folder was not found, carrying the requested
                // id and a count of 0.
                f_objFolderCompletion.m_objFolderID = p_objFolderIds;
                f_objFolderCompletion.m_uiFolderItemsCnt = numberOfFolders;
                if (eFolderItemsCompletion != null)
                    eFolderItemsCompletion(f_objFolderCompletion);
                // Forces a full collection after every folder; this affects memory use and timing,
                // not results.
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally { }
            return numberOfFolders;
        }

        //
        // Function name: GetFolderItems
        // Function description:
        // Returns number of messages in the folder.
        //
        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            uint userHeaderItemsCnt = 0;
            try
            {
                // A null `GetParams` means no filters. Mail read by id this way is also written to
                // `.eml` files, since `readMail` treats a null `GetParams` as write mode.
                userHeaderItemsCnt = processFolderItems(p_objFolderIds, null);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally { }
            return userHeaderItemsCnt;
        }

        /// <summary>
        /// Looks a folder up by id in the scanned maps. For a public-store scan the mailbox id is
        /// not used and only the first store entry is searched. Otherwise the mailbox is looked up
        /// first and then the folder in it. An unknown mailbox or folder ends with null, an unknown
        /// mailbox after a logged exception.
        /// </summary>
        private EdbFolder findFolder(string p_mailboxID, string p_folderID)
        {
            EdbFolder folder = null;
            try
            {
                // The store kind set by `Scan` decides which map is searched.
                if (m_appVariables.isPublicFolderScan)
                {
                    //Accessing public store
                    foreach (DictionaryEntry dt in m_appVariables.hshEDBPublicFolder)
                    {
                        EDBPublicFolder f_objEDBPublicFolder = (EDBPublicFolder)dt.Value;
                        folder = (EdbFolder)f_objEDBPublicFolder.PublicFolders[p_folderID];
                        // The loop body runs at most once, so only the first public-store entry is
                        // searched.
                        break;
                    }
                }
                else
                {
                    // The `Hashtable` indexer gives null for an unknown mailbox, and the member
                    // access that follows then throws into the catch.
                    EdbMailbox f_objMailBox = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
                    folder = (EdbFolder)f_objMailBox.MailBoxFolders[p_folderID];
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return folder;
        }   // Find the folder for a particular mailboxId

        /// <summary>
        /// Turns a folder's cached item table into `TaskID`s, one per row, taking the item id from
        /// the first column. It then hands them to `GetTaskList`, which reads each one and raises
        /// `eventTaskFound`. Returns the number raised, or 0 on stop or error.
        /// </summary>
        private uint processMsgTask(DataTable p_messagesFound, 
                                                string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            uint uiMessages = 0;
            TaskID[] f_objTaskIDS = null;
            object[] f_itemArray = null;
            int index = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // The array is sized to the row count before the loop. A stop during the loop
                // leaves trailing null entries, but the check after the loop returns before the
                // array is used.
                f_objTaskIDS = new TaskID[p_messagesFound.Rows.Count];
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    f_itemArray = null;
                    f_itemArray = dr.ItemArray;
                    // Example: with reader guid G, mailbox M, folder F and a first column of `42`,
                    // the id built holds G, M, F and `42`.
                    f_objTaskIDS[index++] = new TaskID(m_ReaderGuid.ToString(),
                                                p_sMailboxId, p_sFolderId, f_itemArray[0].ToString());
                }
                // The stop is checked again so a batch stopped while ids were built is not read.
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // Nothing is returned beyond the count; the tasks themselves go out through
                // `eventTaskFound`.
                uiMessages = GetTaskList(p_oGetParams, f_objTaskIDS);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objTaskIDS = null;
                f_itemArray = null;
            }
            return uiMessages;
        }

        /// <summary>
        /// Journal counterpart of `processMsgTask`. It builds `JournalID`s from the first column
        /// and hands them to `GetJournalList`, which raises `eventJournalFound`.
        /// </summary>
        private uint processMsgJournal(DataTable p_messagesFound,
                                                string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            uint uiMessages = 0;
            JournalID[] f_objJournalIDS = null;
            object[] f_itemArray = null;
            int index = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                f_objJournalIDS = new JournalID[p_messagesFound.Rows.Count];
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    f_itemArray = null;
                    f_itemArray = dr.ItemArray;
                    f_objJournalIDS[index++] = new JournalID(m_ReaderGuid.ToString(),
                                                p_sMailboxId, p_sFolderId, f_itemArray[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // The count returned is the number of journal events raised.
                uiMessages = GetJournalList(p_oGetParams, f_objJournalIDS);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objJournalIDS = null;
                f_itemArray = null;
            }
            return uiMessages;
        }

        /// <summary>
        /// Sticky-note counterpart of `processMsgTask`. It builds `NoteID`s from the first column
        /// and hands them to `GetNoteList`, which raises `eventNoteFound`.
        /// </summary>
        private uint processMsgStickyNote(DataTable p_messagesFound,
                                                string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            uint uiMessages = 0;
            NoteID[] f_objNoteIDS = null;
            object[] f_itemArray = null;
            int index = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                f_objNoteIDS = new NoteID[p_messagesFound.Rows.Count];
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    f_itemArray = null;
                    f_itemArray = dr.ItemArray;
                    f_objNoteIDS[index++] = new NoteID(m_ReaderGuid.ToString(),
                                                p_sMailboxId, p_sFolderId, f_itemArray[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // The count returned is the number of note events raised.
                uiMessages = GetNoteList(p_oGetParams, f_objNoteIDS);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objNoteIDS = null;
                f_itemArray = null;
            }
            return uiMessages;
        }

        /// <summary>
        /// Calendar counterpart of `processMsgTask`. It builds `AppointmentID`s from the first
        /// column and hands them to `GetCalendarList`, so each appointment passes through
        /// `readCalendar`, including its SAVE-mode `.ics` step.
        /// </summary>
        private uint processMsgCalendar(DataTable p_messagesFound, 
                                                string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            uint uiMessages = 0;
            AppointmentID[] f_objCalendarIDS = null;
            object[] f_itemArray = null;
            int index = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                f_objCalendarIDS = new AppointmentID[p_messagesFound.Rows.Count];
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    f_itemArray = null;
                    f_itemArray = dr.ItemArray;
                    f_objCalendarIDS[index++] = new AppointmentID(m_ReaderGuid.ToString(),
                                                p_sMailboxId, p_sFolderId, f_itemArray[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // The count returned is the number of calendar events raised.
                uiMessages = GetCalendarList(p_oGetParams, f_objCalendarIDS);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objCalendarIDS = null;
                f_itemArray = null;
            }
            return uiMessages;
        }

        /// <summary>
        /// Contact counterpart of `processMsgTask`. It builds `ContactID`s from the first column
        /// and hands them to `GetContactList`, which raises `eventContactFound`.
        /// </summary>
        private uint processMsgContact(DataTable p_messagesFound, 
                                                string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            uint uiMessages = 0;
            ContactID[] f_objContactIDS = null;
            object[] f_itemArray = null;
            int index = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                f_objContactIDS = new ContactID[p_messagesFound.Rows.Count];
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    f_itemArray = null;
                    f_itemArray = dr.ItemArray;
                    f_objContactIDS[index++] = new ContactID(m_ReaderGuid.ToString(),
                                                p_sMailboxId, p_sFolderId, f_itemArray[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // The count returned is the number of contact events raised.
                uiMessages = GetContactList(p_oGetParams, f_objContactIDS);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objContactIDS = null;
                f_itemArray = null;
            }
            return uiMessages;
        }

        /// <summary>
        /// Mail counterpart of `processMsgTask`. It builds `MailID`s from the first column and
        /// reads them through one of the two `GetMailList` overloads.
        /// </summary>
        private uint processMsgMail(DataTable p_messagesFound,
                                                    string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            uint uiMessages = 0;
            MailID[] f_objMailIDS = null;
            object[] f_itemArray = null;
            int index = 0;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // Sized to the row count up front; entries left null by a stop are never read
                // because of the check after the loop.
                f_objMailIDS = new MailID[p_messagesFound.Rows.Count];
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    f_itemArray = null;
                    f_itemArray = dr.ItemArray;
                    f_objMailIDS[index++] = new MailID(m_ReaderGuid.ToString(),
                                                p_sMailboxId, p_sFolderId, f_itemArray[0].ToString());
                }
                if (m_appVariables.isStopEventRaised)
                    return uiMessages;
                // With `GetParams`, the filtered overload is used. Without it, `GetMailList(ids)`
                // reads through `GetMail` with no filters and writes `.eml` files.
                if (p_oGetParams != null)
                    uiMessages = GetMailList(p_oGetParams, f_objMailIDS);
                else
                    uiMessages = GetMailList(f_objMailIDS);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objMailIDS = null;
                f_itemArray = null;
            }
            return uiMessages;
        }

        //
        // Function name: getFolder
        // Function description:
        // Returns number of messages in the folder.
        //
        private uint getFolder(object p_threadData, GetParams p_oGetParams)
        {
            // Reads one folder's items by one of two routes. When the folder already holds a
            // non-empty item table (`m_dtabItems`), items are re-read by id through the
            // `processMsg*` methods and the `Get*List` readers. Otherwise `readFolderMessages`
            // reads the folder from the database. Either way only item kinds enabled in
            // `m_oScanObject` are read, a folder with no container class is read as mail, and the
            // number of items reported is returned.
            ThreadParams f_structThreadParams = (ThreadParams)p_threadData;
            EdbFolder f_edbFolder = f_structThreadParams.edbFolder;
            uint numberOfFolders = 0;
            try
            {
                if (f_edbFolder != null)
                {
                    if (m_appVariables.isStopEventRaised)
                        return numberOfFolders;
                    // The cached table decides the route: a null or empty table sends the folder
                    // to the database reader in the `else` branch.
                    if (f_edbFolder.m_dtabItems != null && f_edbFolder.m_dtabItems.Rows.Count > 0)
                    {
                        // An empty or null container class is treated as a mail folder in the
                        // `else` branch below.
                        if (!string.IsNullOrEmpty(f_edbFolder.strContainerClass))
                        {
                            switch (f_edbFolder.strContainerClass)
                            {
                                case "IPF.Note":
                                    // Each kind needs a non-null scan object with its flag set;
                                    // otherwise the folder yields 0 items.
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                                    {
                                        numberOfFolders =
                                              processMsgMail(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Appointment":
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bCalendar)
                                    {
                                        numberOfFolders =
                                              processMsgCalendar(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Contact":
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bContact)
                                    {
                                        numberOfFolders =
                                              processMsgContact(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.StickyNote":
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bNote)
                                    {
                                        numberOfFolders =
                                              processMsgStickyNote(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Journal":
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bJournal)
                                    {
                                        numberOfFolders =
                                              processMsgJournal(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Task":
                                    if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bTask)
                                    {
                                        numberOfFolders =
                                              processMsgTask(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                // Any other container class yields 0 items on this route.
                                default:
                                    break;
                            }
                        }
                        else
                        {
                            // Classless folders are read as mail, and only when mail is enabled.
                            if (m_appVariables.m_oScanObject != null && m_appVariables.m_oScanObject.m_bMail)
                            {
                                numberOfFolders =
                                                      processMsgMail(f_edbFolder.m_dtabItems, f_edbFolder.strMailboxId, f_edbFolder.strFolderID, p_oGetParams);
                            }
                        }
                    }
                    else
                    {
// In SAVE mode this turns on `.eml` and `.ics` generation for the rest of this reader's life; in
// this class the flag is only ever set to true.
if (p_oGetParams != null)
    if (p_oGetParams.EnumMode.Equals(Mode.SAVE))
        m_appVariables.m_generateEmlFile = true;
                        ThreadParams threadDataObject = new ThreadParams(f_edbFolder);
                        numberOfFolders = readFolderMessages(threadDataObject);
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
            return numberOfFolders;
        }

        /// <summary>
        /// Finds the table that owns an offset in two steps: table name to id through
        /// `m_hshTabNameMap`, then id to `EdbTable` through `m_hshEDBTable`. That table then
        /// processes the offset. An unknown table name gives null, and unboxing it to `int` throws;
        /// this is logged and the call does nothing more.
        /// </summary>
        private void getMessageFromOffset(EdbEngine.EdbMessageOffset p_edbMsgOffset,
                                                                                string p_messageId)
        {
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                // Both maps are filled by the catalog read during a scan or restored by
                // `DeSerialize`. Without them every call ends in the logged exception.
                int f_nointTableID = (int)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
                EdbTable f_objEDBTable = (EdbTable)m_appVariables.m_hshEDBTable[f_nointTableID];
                // Each call gives the table a new `MsgParam`, so nothing from an earlier message's
                // parameters remains on it.
                MsgParam msgParam = new MsgParam();
                f_objEDBTable.m_objParam = msgParam;
                // The null test comes after the assignment above, so a missing table for a known
                // id throws at that assignment and is logged.
                if (f_objEDBTable != null)
                    f_objEDBTable.getMessageFromOffset(p_edbMsgOffset);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        //
        // Function name: GetReaderSubType
        // Function description:
        // Returns Reader subType.
        //
        public string GetReaderSubType()
        {
            return "2007";
        }

        //
        // Function name: GetReaderQuid
        // Function description:
        // Returns Reader Guid.
        //
        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        //
        //Function Name:   Scan
        //Description: Scans the source files depending upon p_objScanParams .
        //Argument(s):
        //      p_objScanParams : Scan Object Which contains all the parameters needed to process the stoping .
        //Return Value: true if the scan succeeded, otherwise false.
        //
        public bool Scan(ScanParams p_objScanParams)
        {
            // Full scan with no preset ids. It returns false without a destination folder, on a
            // failed advance scan, or on any error. The advance path hands page recovery to
            // `EdbHelper`, then walks folders reading items. The normal path reads the catalog,
            // chooses between mailbox and public store, reads contact or calendar tables, raises
            // contacts or appointments already held in the static maps, reads the optional
            // distribution-list table and the required Folders table, and raises the folder tree
            // without reading items.
            bool isMiniumEDB = false;
            SysReader2CommanMethods objSysReader2CommanMethods = null;
            scanObject f_objScanObject = null;
            try
            {
                // A destination folder is required because `.eml` and `.ics` files are written
                // under it.
                if (string.IsNullOrEmpty(m_strDestFolderPath))
                    return false;

                #region Initilization processing...  (Settings)
                // Cleared first so a filter from an earlier scan does not carry over when this
                // scan has none.
                m_AttachFilter = null;
                if (p_objScanParams.m_objGetParams != null)
                    m_AttachFilter = p_objScanParams.m_objGetParams.AttachFilter;

                // The source path is copied in here, so a changed `m_strEdbPath` takes effect on
                // the next scan.
                m_appVariables.m_strEdbPath = m_strEdbPath;
                m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;
                objSysReader2CommanMethods = new SysReader2CommanMethods();
                f_objScanObject = new TORTEZA.SysReader2Helper.scanObject();
                // `GetScanObject` turns the requested item kinds into flags. This overload then
                // forces the calendar, contact and distribution-list flags on; the overload taking
                // ids keeps the flags as given.
                objSysReader2CommanMethods.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref f_objScanObject);
                f_objScanObject.m_bCalendar = true;
                f_objScanObject.m_bContact = true;
                f_objScanObject.m_bDistList = true;
                m_appVariables.m_oScanObject = f_objScanObject;
                objSysReader2CommanMethods = null;
                // SAVE mode enables file generation for every item read from here on.
                if (p_objScanParams.m_objMode == Mode.SAVE)
                    m_appVariables.m_generateEmlFile = true;

                #endregion

                #region Scanning the edbs depending upon parameters and s=anoping Type
                // The scan type from the parameters picks between recovery by `EdbHelper` and
                // reading the catalog directly.
                if (p_objScanParams.m_objScanType == ScanType.ADVANCE_SCAN)
                {
                    m_appVariables.m_bIsAdvanceScan = true;
                    m_objHelper.updateScanStatus +=
                        new EdbHelper.ScanStatusUpdateHandler(EdbEngine_UpdateScanStatus);
                    // A false result ends the scan with false. On success the folder walk runs
                    // with item reading on, and progress is finished at 100.
                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        isMiniumEDB = true;
                        // Advance flag true: every folder raised also has its items read and
                        // counted for progress.
                        readMailboxFolders(m_appVariables.isPublicFolderScan,
                                                                true, false, null);
                        if (eGetPercentage != null)
                            eGetPercentage(100);
                        System.GC.Collect();
                    }
                    else
                    {
                        isMiniumEDB = false;
                    }
                }
                else
                {
                    // The catalog table `MSysObjects` is read from root page 4. Every later step
                    // looks tables up in `m_hshTabNameMap` and `m_hshEDBTable`, so this read must
                    // come first.
                    EdbTable f_objTable = new EdbTable(m_appVariables);
                    f_objTable.m_strTableName = "MSysObjects";
                    f_objTable.m_i32RootPgNo = 4;
                    f_objTable.ReadTable(true);

                    // First fixed progress point after the catalog read.
                    if (eGetPercentage != null)
                        eGetPercentage(40);

                    // The static `ID_Maintainer` flag chooses between the contact route and the
                    // calendar route for the whole scan.
                    if (!SelriVel.ESEDBViewer.ID_Maintainer.m_IsScanForCalender)
                    {
                        // Identify the service for which the contact container is available
                        foreach (string strTableName in m_appVariables.m_hshTabNameMap.Keys)
                        {
                            try
                            {
                                // Each name is shortened by dropping everything from one character
                                // before its last `v`. Example: `SimpleContact-v081111-0856-1203`
                                // has its last `v` at index 14, giving `SimpleContact`. A name
                                // without a `v` asks for a length of -2, which throws and is
                                // swallowed, so such names are skipped. A later match overwrites
                                // an earlier one.
                                string tempTable = strTableName.Substring(0, 
                                        strTableName.LastIndexOf('v') - 1);
                                if (tempTable.Equals("SimpleContact", System.StringComparison.CurrentCultureIgnoreCase))
                                {
                                    m_strContactTableName = strTableName;
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                        // Without a matching contact table the store is read as a public-folder
                        // store.
                        if (!m_appVariables.m_hshTabNameMap.ContainsKey(m_strContactTableName))
                            m_appVariables.isPublicFolderScan = true;
                        else
                            m_appVariables.isPublicFolderScan = false;
                    }
                    else
                    {
                        // On the calendar route, the table named `Calendar` alone decides the
                        // store kind.
                        if (!m_appVariables.m_hshTabNameMap.ContainsKey("Calendar"))
                            m_appVariables.isPublicFolderScan = true;
                        else
                            m_appVariables.isPublicFolderScan = false;
                    }

                    // The public store object is kept under key 0, the key that `GetAllMailBoxes`,
                    // `readMailboxFolders` and `getTotalFolderCount` read.
                    if (m_appVariables.isPublicFolderScan)
                    {
                        //Accessing public store
                        EDBPublicFolder f_objEDBPublicFolder = new EDBPublicFolder(m_appVariables);
                        // Built over the shared state, so it sees the catalog maps already filled.
                        m_appVariables.hshEDBPublicFolder[0] = f_objEDBPublicFolder;
                    }

                    // The mailbox route reads the contact table or, on the calendar route, the
                    // calendar tables.
                    if (!m_appVariables.isPublicFolderScan)
                    {
                        if (!SelriVel.ESEDBViewer.ID_Maintainer.m_IsScanForCalender)
                        {
                            if (m_appVariables.m_hshTabNameMap.ContainsKey(m_strContactTableName))
                            {
                                // The table is read only when the catalog also produced an
                                // `EdbTable` for its id; otherwise this step is silently skipped.
                                int f_intTableID =
                                             (int)m_appVariables.m_hshTabNameMap[m_strContactTableName];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                                {
                                    EdbTable f_objEDBTable =
                                              (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                                    f_objEDBTable.ReadTable(true);
                                }
                            }
                            else
                            {
                                throw new EdbException((uint)0xe0000033,
                                                        "Could find Mailbox repository");
                            }
                        }
                        else
                        {
                            // Three calendar tables are read in the order `Calendar`,
                            // `CalendarItem`, `RecurItem`.
                            if (m_appVariables.m_hshTabNameMap.ContainsKey("Calendar"))
                            {
                                int f_intTableID =
                                             (int)m_appVariables.m_hshTabNameMap["Calendar"];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                                { 
                                    EdbTable f_objEDBTable =
                                              (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                                    f_objEDBTable.ReadTable(true);
                                }
                                // The two later names are looked up without `ContainsKey`. A
                                // catalog lacking either makes the unboxing throw, and the whole
                                // scan returns false.
                                f_intTableID = (int)m_appVariables.m_hshTabNameMap["CalendarItem"];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                                {
                                    EdbTable f_objEDBTable =
                                              (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                                    f_objEDBTable.ReadTable(true);
                                }
                                f_intTableID = (int)m_appVariables.m_hshTabNameMap["RecurItem"];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                                {
                                    EdbTable f_objEDBTable =
                                              (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                                    f_objEDBTable.ReadTable(true);
                                }
                            }
                            else
                            {
                                throw new EdbException((uint)0xe0000033,
                                                        "Could find Mailbox repository");
                            }
                        }

                        // The mailbox count is only logged; zero mailboxes does not fail the scan.
                        if (m_appVariables.hshMailbox.Count == 0)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailboxes " + m_appVariables.hshMailbox.Count.ToString());
                        }
                    }

                    if (eGetPercentage != null)
                        eGetPercentage(60);

                    if (!SelriVel.ESEDBViewer.ID_Maintainer.m_IsScanForCalender)
                    {
                        // Contacts held in the static `EdbContact` map are raised straight from
                        // it, tagged as contacts, but only those whose `Contact_ID` is already
                        // set. The map is static and is not cleared here.
                        foreach (DictionaryEntry tempEntry in EdbContact.m_hshContactMap)
                        {
                            EdbContact content = (EdbContact)tempEntry.Value;
                            ContactItem f_objContact = content.m_oContact;
                            // Entries without an id are left in the map unraised.
                            if (f_objContact.Contact_ID != null)
                            {
                                ((GenericMessageItem)f_objContact).m_objIPMClassType = IPMClassType.CONTACT;
                                if (eventContactFound != null)
                                {
                                    eventContactFound(f_objContact);
                                }
                            }
                        }
                    }
                    else
                    {
                        // On the calendar route the static calendar map is used instead, and
                        // appointments are raised only when their `EntryID` is set.
                        foreach (DictionaryEntry tempEntry in EdbCalendar.m_hshCalendarMap)
                        {
                            EdbCalendar content = (EdbCalendar)tempEntry.Value;
                            AppointmentItem f_objCalendar = content.m_oCalendar;
                            // Each raised appointment is tagged as an appointment before the
                            // event.
                            if (f_objCalendar.EntryID != null)
                            {
                                ((GenericMessageItem)f_objCalendar).m_objIPMClassType = IPMClassType.APPOINTMENT;
                                if (eventCalendarFound != null)
                                {
                                    eventCalendarFound(f_objCalendar);
                                }
                            }
                        }
                    }
                    // Read only when the catalog lists this table and an `EdbTable` exists for it;
                    // absence is not an error.
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("00000015")) // Distribution list
                    {
                        int f_intTableID = (int)m_appVariables.m_hshTabNameMap["00000015"];
                        if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                        {
                            EdbTable f_objEDBTable =
                                      (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                            f_objEDBTable.ReadTable(true);
                        }
                    }

                    // The Folders table is required. Without it the scan throws here and returns
                    // false.
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                    {
                        int f_intTableID =
                                     (int)m_appVariables.m_hshTabNameMap["Folders"];
                        if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                        {
                            EdbTable f_objEDBTable =
                                      (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                            f_objEDBTable.ReadTable(true);
                        }
                    }
                    else
                    {
                        // The code `0xe0000065` and message go into the log through the catch
                        // below; the caller only sees false.
                        throw new EdbException(0xe0000065,
                                                "Could find Folder repository");
                    }

                    // Advance flag false: only mailbox and folder events are raised here. Items
                    // are read later, folder by folder, through `GetFolderItems`.
                    readMailboxFolders(m_appVariables.isPublicFolderScan, false, false, null);
                    if (eGetPercentage != null)
                        eGetPercentage(100);
                    isMiniumEDB = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                isMiniumEDB = false;
            }
            finally { }
            return isMiniumEDB;
        }

        //
        //Function Name: Scan
        //Description: Scans the source files depending upon p_objScanParams , p_ReaderIds,
        //							p_strMailBoxIds, p_strFolderIds .
        //Argument(s):
        //      p_objScanParams : Scan Object Which contains all the parameters needed to process the stoping.
        //Return Value: true if the scan succeeded, otherwise false.
        //
        public bool Scan(ScanParams p_objScanParams, Guid p_ReaderID,
                                    Guid p_strMailBoxID, Guid p_strFolderID)
        {
            // Scan variant with an explicit reader id, which replaces `m_GUID` before anything
            // else so every id built afterwards carries it. Compared with the other overload, it
            // keeps the scan-object flags as given, matches the contact table by one exact name,
            // has no calendar route and skips the distribution-list table. It also raises every
            // contact in the static map with a newly made `FolderID`.
            bool isMiniumEDB = false;
            SysReader2CommanMethods objSysReader2CommanMethods = null;
            scanObject f_objScanObject = null;

            try
            {
                // Set before the destination check, so the id changes even when the scan returns
                // false at once.
                m_GUID = p_ReaderID;
                if (string.IsNullOrEmpty(m_strDestFolderPath))
                    return false;

                #region Initilization processing...  (Settings)
                m_AttachFilter = null;
                if (p_objScanParams.m_objGetParams != null)
                    m_AttachFilter = p_objScanParams.m_objGetParams.AttachFilter;

                m_appVariables.m_strEdbPath = m_strEdbPath;
                m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;

                objSysReader2CommanMethods = new SysReader2CommanMethods();
                f_objScanObject = new scanObject();
                // Item kinds come only from the caller's list; calendar, contact and
                // distribution-list flags are not forced on here.
                objSysReader2CommanMethods.GetScanObject(p_objScanParams.m_ObjScanObjectList,
                                                                                    ref f_objScanObject);
                m_appVariables.m_oScanObject = f_objScanObject;
                objSysReader2CommanMethods = null;

                if (p_objScanParams.m_objMode == Mode.SAVE)
                    m_appVariables.m_generateEmlFile = true;

                #endregion

                #region Scanning the edbs depending upon parameters and scanoping Type
                // The advance path is the same as in the other overload.
                if (p_objScanParams.m_objScanType == ScanType.ADVANCE_SCAN)
                {
                    m_appVariables.m_bIsAdvanceScan = true;
                    m_objHelper.updateScanStatus +=
                        new EdbHelper.ScanStatusUpdateHandler(EdbEngine_UpdateScanStatus);
                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        isMiniumEDB = true;
                        readMailboxFolders(m_appVariables.isPublicFolderScan,
                                                                true, false, null);
                        if (eGetPercentage != null)
                            eGetPercentage(100);
                        System.GC.Collect();
                    }
                    else
                    {
                        isMiniumEDB = false;
                    }
                }
                else
                {
                    // Catalog read from root page 4 comes first, because all table lookups below
                    // depend on it.
                    EdbTable f_objTable = new EdbTable(m_appVariables);
                    f_objTable.m_strTableName = "MSysObjects";
                    f_objTable.m_i32RootPgNo = 4;
                    f_objTable.ReadTable(true);

                    if (eGetPercentage != null)
                        eGetPercentage(40);

                    // Exact-name test, instead of the shortened-name match used by the other
                    // overload.
                    if (!m_appVariables.m_hshTabNameMap.ContainsKey("SimpleContact-v081111-0856-1203"))
                        m_appVariables.isPublicFolderScan = true;
                    else
                        m_appVariables.isPublicFolderScan = false;

                    if (m_appVariables.isPublicFolderScan)
                    {
                        //Accessing public store
                        EDBPublicFolder f_objEDBPublicFolder = new EDBPublicFolder(m_appVariables);
                        m_appVariables.hshEDBPublicFolder[0] = f_objEDBPublicFolder;
                    }

                    if (!m_appVariables.isPublicFolderScan)
                    {
                        if (m_appVariables.m_hshTabNameMap.
                                                    ContainsKey("SimpleContact-v081111-0856-1203"))
                        {
                            int f_intTableID =
                                         (int)m_appVariables.m_hshTabNameMap
                                                    ["SimpleContact-v081111-0856-1203"];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                            {
                                EdbTable f_objEDBTable =
                                          (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                                f_objEDBTable.ReadTable(true);
                            }
                        }
                        else
                        {
                            throw new EdbException((uint)0xe0000033,
                                                    "Could find Mailbox repository");
                        }

                        if (m_appVariables.hshMailbox.Count == 0)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailboxes " + m_appVariables.hshMailbox.Count.ToString());
                        }
                    }

                    if (eGetPercentage != null)
                        eGetPercentage(60);


                    // Every map entry is raised. A missing `Contact_ID` is created, and each
                    // contact gets a `FolderID` made of this reader's id and two new random GUIDs.
                    // Repeated scans therefore give the same contact different folder ids.
                    foreach (DictionaryEntry tempEntry in EdbContact.m_hshContactMap)
                    {
                        EdbContact content = (EdbContact)tempEntry.Value;
                        ContactItem f_objContact = content.m_oContact;
                        ContactID f_objContactID = new ContactID();
                        f_objContactID.strContactID = tempEntry.Key.ToString();
                        // The mailbox and folder parts are fresh GUID strings each time, not ids
                        // of any scanned mailbox or folder.
                        FolderID tempFolderID = new FolderID(
                                    m_GUID.ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString());
                        if (f_objContact.Contact_ID == null)
                        {
                            f_objContact.Contact_ID = new ContactID();
                        }
                        // The item's id gets the generated folder id, overwriting any folder id it
                        // carried.
                        f_objContact.Contact_ID.m_objFolderID = tempFolderID;
                        ((GenericMessageItem)f_objContact).m_objIPMClassType =
                                        TORTEZA.SysMessagingItems.IPMClassType.CONTACT;
                        if (eventContactFound != null)
                        {
                            eventContactFound(f_objContact);
                        }
                    }

                    // As in the other overload, the Folders table is required; its absence throws
                    // and the scan returns false.
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                    {
                        int f_intTableID =
                                     (int)m_appVariables.m_hshTabNameMap["Folders"];
                        if (m_appVariables.m_hshEDBTable.ContainsKey(f_intTableID))
                        {
                            EdbTable f_objEDBTable =
                                      (EdbTable)m_appVariables.m_hshEDBTable[f_intTableID];
                            f_objEDBTable.ReadTable(true);
                        }
                    }
                    else
                    {
                        throw new EdbException(0xe0000065,
                                                "Could find Folder repository");
                    }

                    // Folder tree only, with no item reading; items come later through
                    // `GetFolderItems`.
                    readMailboxFolders(m_appVariables.isPublicFolderScan, false, false, null);
                    if (eGetPercentage != null)
                        eGetPercentage(100);
                    isMiniumEDB = true;
                }
                #endregion
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                isMiniumEDB = false;
            }
            finally { }
            return isMiniumEDB;
        }

        //
        // Function name: ReadMailBoxesAndFolders
        // Function description:
        // Reads the mail boxes and folders of a Reader and raises an event for the same.
        //
        public void readMailboxFolders(bool p_isPublicStore, 
                                    bool p_isAdvanceScan,
                                    bool p_isDeserializeCall,
                                    string p_mailboxKey)
        {
            // Walks the scanned tree depth first, raising `eGetMailbox` and `eGetFolder`. Each
            // folder's display path is built as `\\<store or mailbox name>\<folder>\<subfolder>`.
            // With the advance flag, it first counts folders for progress and reads each folder's
            // items as the folder is raised. With the deserialize flag, no mailbox event is
            // raised, and for a private store only the mailbox under `p_mailboxKey` is walked.
            EDBPublicFolder f_objEDBPublicFolder = null;
            Mailbox mailBox = null;
            EdbFolder f_objEdbFolder = null;
            EdbFolder f_objEdbFolder1 = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                // Counting must come first, because `readFoldersForAdvanceScan` divides by the
                // total for its progress value.
                if (p_isAdvanceScan)
                    getTotalFolderCount(p_isPublicStore);
                // The public store has exactly two roots, walked one after the other below.
                if (p_isPublicStore)
                {
                    try
                    {
                        //Accessing public store
                        f_objEDBPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (f_objEDBPublicFolder != null)
                        {
                            if (m_appVariables.isStopEventRaised)
                                return;
                            // Replays after a restore skip the store event, since the caller
                            // already knows the store.
                            if (!p_isDeserializeCall)
                            {
                                if (eGetMailbox != null)
                                {
                                    mailBox =
                                        new Mailbox(new MailboxID(m_ReaderGuid.ToString(),
                                                                  f_objEDBPublicFolder.strPublicFolderId),
                                                    f_objEDBPublicFolder.Name);
                                    mailBox.m_isPublicStore = true;
                                    eGetMailbox(mailBox);
                                }
                            }
                            // If either root id is missing the walk stops, having raised at most
                            // the store event and no folders.
                            if (!f_objEDBPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                // 0100000000000006 - IPM Subtree FolderId
                                EdbEngine.ObjectHolder.m_objLogFile.Info("IPM Folder not found.");
                                return;
                            }
                            if (!f_objEDBPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                // 0100000000000009 - NON_IPM Folder
                                EdbEngine.ObjectHolder.m_objLogFile.Info(
                                                                "NON_IPM Folder not found.");
                                return;
                            }
                            // Root folder paths are set on the `EdbFolder` objects themselves, so
                            // item readers later report the same paths.
                            f_objEdbFolder =
                                (EdbFolder)f_objEDBPublicFolder.PublicFolders["0100000000000006"];
                            // Example: a store named Store1 with a root folder named Top gives the
                            // path `\\Store1\Top`.
                            f_objEdbFolder.FolderPath = "\\\\" +
                                                        f_objEDBPublicFolder.Name +
                                                        "\\" + f_objEdbFolder.strFolderName;
                            // The store id is passed as the parent id of both roots, so they
                            // appear directly under the store.
                            raiseFolderEvent(f_objEdbFolder,
                                             f_objEDBPublicFolder.strPublicFolderId,
                                             f_objEDBPublicFolder.Name,
                                             f_objEDBPublicFolder.strPublicFolderId);
                            // The root's own items are read before its subfolders are walked.
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(f_objEdbFolder);
                            // Recurses into the root's children, passing its path as their prefix
                            // and its id as their parent id.
                            addSubNodesForPublicFolders(f_objEdbFolder.FolderPath,
                                                        ref f_objEdbFolder.alistSubFolderIds,
                                                        f_objEdbFolder.strFolderID,
                                                        ref f_objEDBPublicFolder, p_isAdvanceScan);
                            // Second root, handled the same way after the first root's whole
                            // subtree.
                            f_objEdbFolder1 = (EdbFolder)f_objEDBPublicFolder.PublicFolders["0100000000000009"];
                            f_objEdbFolder1.FolderPath = "\\\\" +
                                                            f_objEDBPublicFolder.Name +
                                                            "\\" + f_objEdbFolder1.strFolderName;
                            raiseFolderEvent(f_objEdbFolder1,
                                             f_objEDBPublicFolder.strPublicFolderId,
                                             f_objEDBPublicFolder.Name,
                                             f_objEDBPublicFolder.strPublicFolderId);
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(f_objEdbFolder1);
                            addSubNodesForPublicFolders(f_objEdbFolder1.FolderPath,
                                                        ref f_objEdbFolder1.alistSubFolderIds,
                                                        f_objEdbFolder1.strFolderID,
                                                        ref f_objEDBPublicFolder, p_isAdvanceScan);
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }
                else
                {
                    //read single mailbox for serialization...
                    if (!p_isDeserializeCall)
                    {
                        //Accessing private store
                        foreach (string key in m_appVariables.hshMailbox.Keys)
                        {
                            // Every mailbox found by the scan is walked in `Hashtable` order.
                            readPrivateStoreMailbox(key, p_isAdvanceScan, p_isDeserializeCall);
                        }
                    }
                    else
                    {
                        // An unknown key makes the mailbox lookup give null; the resulting
                        // exception is logged inside `readPrivateStoreMailbox`.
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
                f_objEDBPublicFolder = null;
                mailBox = null;
                f_objEdbFolder = null;
                f_objEdbFolder1 = null;
            }
        }  // Method ReadMailBoxesAndFolders

        /// <summary>
        /// Walks one mailbox. It raises its mailbox event (unless replaying after a restore) and
        /// derives a display name. Then, for each top-level folder id, it raises the folder,
        /// optionally reads its items, and recurses through `addSubNodes`. When the derived name
        /// contains `/o`, only the mailbox event is raised and no folders.
        /// </summary>
        private void readPrivateStoreMailbox(string key, bool p_isAdvanceScan, bool p_isDeserializeCall)
        {
            EdbMailbox f_edbMailbox;
            string strMailBoxName;
            EdbFolder f_edbFolder = null;
            Mailbox mailBox = null;
            try
            {
                // An unknown key gives null here, and the first member access below throws into
                // the logged catch.
                f_edbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                if (m_appVariables.isStopEventRaised)
                    return;
                // The mailbox event uses the raw stored name, before any cleanup.
                if (!p_isDeserializeCall)
                {
                    if (eGetMailbox != null)
                    {
                        mailBox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), f_edbMailbox.strMailBoxId),
                                            f_edbMailbox.strMailBoxName);
                        eGetMailbox(mailBox);
                    }
                }
                // If the name contains a NUL character anywhere, only its last character is
                // removed. Example: `Mailbox - Sales` followed by a NUL becomes `Mailbox - Sales`,
                // then `Sales` after the two steps below.
                if (f_edbMailbox.strMailBoxName.Contains("\0"))
                {
                    strMailBoxName = f_edbMailbox.strMailBoxName.
                                            Remove(f_edbMailbox.strMailBoxName.Length - 1);
                }
                else
                    strMailBoxName = f_edbMailbox.strMailBoxName;
                // The prefix text is removed wherever it appears, and the surrounding spaces are
                // then trimmed.
                strMailBoxName = strMailBoxName.Replace("Mailbox -", "");
                strMailBoxName = strMailBoxName.Trim();
                // `Contains` is case-sensitive. Any name containing `/ou` also contains `/o`, so
                // this test amounts to the `/o` check alone.
                if (!strMailBoxName.Contains("/o") && !strMailBoxName.Contains("/ou"))
                {
                    // A mailbox with no top-level folder ids raises no folders.
                    if (f_edbMailbox.alistSubFolderIds.Count != 0)
                    {
                        for (int i = 0; i < f_edbMailbox.alistSubFolderIds.Count; i++)
                        {
                            // Ids are turned into strings for the lookup; ids missing from the
                            // mailbox map give null and are skipped.
                            f_edbFolder =
                                (EdbFolder)f_edbMailbox.MailBoxFolders[f_edbMailbox.alistSubFolderIds[i].ToString()];

                            if (f_edbFolder != null)
                            {
                                // Top-level paths use the cleaned name. Subfolders append
                                // `\<name>` at each level in `addSubNodes`.
                                f_edbFolder.FolderPath = "\\\\" + strMailBoxName + "\\" + f_edbFolder.strFolderName;
                                // Folder events carry the raw mailbox name and the mailbox id as
                                // parent id, not the cleaned name.
                                raiseFolderEvent(f_edbFolder,
                                                    f_edbMailbox.strMailBoxId,
                                                    f_edbMailbox.strMailBoxName,
                                                    f_edbMailbox.strMailBoxId);
                                if (p_isAdvanceScan)
                                    readFoldersForAdvanceScan(f_edbFolder);
                                // Recursion passes this folder's path and id down as prefix and
                                // parent.
                                addSubNodes(f_edbFolder.FolderPath,
                                            ref f_edbFolder.alistSubFolderIds,
                                            strMailBoxName,
                                            f_edbFolder.strFolderID,
                                            ref f_edbMailbox, p_isAdvanceScan);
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

        //
        // Function name: getTotalFolderCount
        //  Function description:
        //  Reads and gets total folder count to be scanned in EDB and caches same for 
        //  deserialization thereafter.
        //
        public void getTotalFolderCount(bool p_isPublicStore)
        {
            // Adds to `m_totalFoldersInEDB` without reading items. For a public store it adds two
            // for the roots plus all their descendants. For a private store it adds, per mailbox,
            // one for its first top-level folder plus that folder's descendants. Example: a first
            // top folder with 3 subfolders, one holding 2 more, adds 1 + 3 + 2 = 6. All errors are
            // swallowed silently.
            EDBPublicFolder f_objEDBPublicFolder = null;
            EdbMailbox f_objEdbMailbox = null;
            try
            {
                // The total is only added to here; starting from zero depends on the constructors.
                if (p_isPublicStore)
                {
                    try
                    {
                        //Accessing public store
                        f_objEDBPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (f_objEDBPublicFolder != null)
                        {
                            if (!f_objEDBPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                // 0100000000000006 - IPM Subtree FolderId
                                return;
                            }
                            if (!f_objEDBPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                // 0100000000000009 - NON_IPM Folder
                                return;
                            }
                            EdbFolder f_objFolder =
                                (EdbFolder)f_objEDBPublicFolder.PublicFolders["0100000000000006"];
                            EdbFolder f_objFolder1 =
                                (EdbFolder)f_objEDBPublicFolder.PublicFolders["0100000000000009"];
                            // Two roots, counted once each before their subtrees.
                            m_totalFoldersInEDB++;
                            m_totalFoldersInEDB++;
                            addSubNodesForPublicFolders(ref f_objFolder.alistSubFolderIds,
                                                                    ref f_objEDBPublicFolder);
                            addSubNodesForPublicFolders(ref f_objFolder1.alistSubFolderIds,
                                                                    ref f_objEDBPublicFolder);
                        }
                    }
                    catch { }
                }
                else
                {
                    //Accessing private store
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        // A stop ends counting for the remaining mailboxes; the total so far
                        // stays.
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        f_objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                        try
                        {
                            // Only the first top-level folder and its descendants are counted for
                            // each mailbox.
                            if (f_objEdbMailbox.alistSubFolderIds.Count != 0)
                            {
                                // An id missing from the mailbox map gives null and adds nothing.
                                EdbFolder f_edbFolder =
                                    (EdbFolder)f_objEdbMailbox.MailBoxFolders[
                                                    f_objEdbMailbox.alistSubFolderIds[0].ToString()];
                                if (f_edbFolder != null)
                                {
                                    m_totalFoldersInEDB++;
                                    addSubNodes(ref f_edbFolder.alistSubFolderIds, ref f_objEdbMailbox);
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        //
        // Function name: addSubNodesForPublicFolders
        // Function description:
        // Counts public store sub-Folders in EDB.
        //
        public void addSubNodesForPublicFolders(ref ArrayList p_alistSubNodeIds,
                                                    ref EDBPublicFolder p_objMailbox)
        {
            // Counts the public-store subtree: each child id found in `PublicFolders` adds one,
            // and its own children are counted depth first. Ids missing from the map are skipped,
            // and a stop returns at once.
            int i = 0;
            while (i < p_alistSubNodeIds.Count)
            {
                // Each child has its own try, so one bad entry is skipped silently and its
                // siblings are still counted.
                try
                {
                    if (m_appVariables.isStopEventRaised)
                        return;
                    // Only children present in the store map are counted.
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder folder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];

                        if (folder != null)
                        {
                            m_totalFoldersInEDB++;
                            if (folder.alistSubFolderIds.Count != 0)
                                addSubNodesForPublicFolders(ref folder.alistSubFolderIds,
                                                                            ref p_objMailbox);
                        }
                    }
                }
                catch { }
                i++;
            }
        }

        //
        // Function name: addSubNodes
        // Function description:
        // Counts sub-Folders in EDB.
        //
        public void addSubNodes(ref ArrayList p_alistSubNodeIds, ref EdbMailbox p_objMailbox)
        {
            // Private-store counterpart of the counting method above, using the mailbox's
            // `MailBoxFolders`. A stop breaks the loop. The single try around the loop means an
            // exception ends counting for the remaining siblings at this level, while the caller's
            // level continues.
            try
            {
                // Depth first: a child's whole subtree is counted before its next sibling.
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Children missing from the mailbox map add nothing.
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder folder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];

                        if (folder != null)
                        {
                            m_totalFoldersInEDB++;
                            if (folder.alistSubFolderIds.Count != 0)
                                addSubNodes(ref folder.alistSubFolderIds, ref p_objMailbox);
                        }
                    }
                }
            }
            catch { }
        }

        //
        // Function name: addSubNodesForPublicFolders
        // Function description:
        // Adds public staore sub-Folders to EDB.
        //
        public void addSubNodesForPublicFolders(string p_currentFolderPath,
                                                        ref ArrayList p_alistSubNodeIds,
                                                        string p_parentFolderId, 
                                                        ref EDBPublicFolder p_objMailbox,
                                                        bool p_isAdvanceScan)
        {
            // Raising recursion over the public store. Each child found in `PublicFolders` gets
            // its path as parent path plus `\` plus its name, is raised with the current folder as
            // parent id, has its items read when advance scanning, and is then descended into.
            // Errors are caught and logged per child so siblings continue; a stop returns from
            // this level.
            int i = 0;
            while (i < p_alistSubNodeIds.Count)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                        return;
                    // Children missing from the store map are skipped without an event.
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder folder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];

                        if (folder != null)
                        {
                            // The path is stored on the `EdbFolder` itself, so later item events
                            // and `readMail` report this same path.
                            folder.FolderPath = p_currentFolderPath + "\\" + folder.strFolderName;
                            // The mailbox id and name of every public folder event are the store's
                            // id and name.
                            raiseFolderEvent(folder,
                                             p_objMailbox.strPublicFolderId, p_objMailbox.Name, 
                                             p_parentFolderId);
                            // Items are read before the child's own subfolders, keeping the
                            // depth-first order of progress updates.
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(folder);
                            // Leaf folders stop the recursion; others pass their path and id down.
                            if (folder.alistSubFolderIds.Count != 0)
                                addSubNodesForPublicFolders(folder.FolderPath,
                                                            ref folder.alistSubFolderIds,
                                                            folder.strFolderID,
                                                            ref p_objMailbox, p_isAdvanceScan);
                        }
                    }
                }
                catch (Exception ex)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                }
                i++;
            }
        }

        //
        // Function name: addSubNodes
        // Function description:
        // Adds sub-Folders to EDB.
        //
        public void addSubNodes(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds,
                                                string mailBoxName, 
                                                string p_parentFolderId,
                                                ref EdbMailbox p_objMailbox,
                                                bool p_isAdvanceScan)
        {
            // Raising recursion for a mailbox, with the same steps as the public-store walk. Here
            // the try wraps the whole loop, so an exception ends the remaining siblings at this
            // level after logging; a stop breaks the loop.
            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // The id is turned into a string for the membership test.
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder folder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];

                        if (folder != null)
                        {
                            // Example: parent `\\Sales\Inbox` and child `Orders` give
                            // `\\Sales\Inbox\Orders`.
                            folder.FolderPath = p_currentFolderPath + "\\" + folder.strFolderName;
                            raiseFolderEvent(folder,
                                             p_objMailbox.strMailBoxId,
                                             p_objMailbox.strMailBoxName, 
                                             p_parentFolderId);
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(folder);
                            if (folder.alistSubFolderIds.Count != 0)
                                addSubNodes(folder.FolderPath, ref folder.alistSubFolderIds,
                                                mailBoxName, folder.strFolderID,
                                                ref p_objMailbox, p_isAdvanceScan);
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

        // Function name: readFoldersForAdvanceScan
        // Function description:
        // Reads folders for the given folder name while advance scanning
        // 
        private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
        {
            // Reads one folder's items straight from the database and raises
            // `eFolderItemsCompletion` with the count. It then reports progress as 50 plus this
            // folder's share of the remaining half. Example: with 3 of 12 folders done, 3 * 50 /
            // 12 = 12 by integer division, so 62 is raised.
            ThreadParams threadDataObject = null;
            uint numberOfFolders = 0;
            try
            {
                if (p_edbFolder != null)
                {
                    try
                    {
                        threadDataObject = new ThreadParams(p_edbFolder);
                        // Item events are raised inside `readFolderMessages`; only the count comes
                        // back here.
                        numberOfFolders = readFolderMessages(threadDataObject);
                        // Completion is raised even for a folder that produced no items.
                        ClsFolderCompletion f_objFolderCompletion = new ClsFolderCompletion();
                        f_objFolderCompletion.m_objFolderID =
                                new FolderID(m_ReaderGuid.ToString(),
                                            p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
                        f_objFolderCompletion.m_uiFolderItemsCnt = numberOfFolders;
                        if (eFolderItemsCompletion != null)
                            eFolderItemsCompletion(f_objFolderCompletion);
                        // The counter advances after the completion event, so progress reflects
                        // finished folders.
                        m_currentFolderCountInEDB++;
                        // Integer division rounds down, so the last folder reaches 100 only when
                        // this counter equals the total.
                        int f_nointPercentage = m_currentFolderCountInEDB * 50 / m_totalFoldersInEDB;
                        if (eGetPercentage != null)
                            eGetPercentage(50 + f_nointPercentage);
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
                threadDataObject = null;
            }
        }

        //
        // Function name: raiseFolderEvent
        // Function description:
        // Raises an event for the Folder Items.
        //
        private void raiseFolderEvent(EdbFolder p_edbFolder, string p_mailboxID, 
                                string p_mailboxName, string p_parentFolderId)
        {
            // Builds the public `Folder` for a scanned `EdbFolder` and raises `eGetFolder`. The
            // folder type is set both on the `Folder` and on its `FolderID` from the container
            // class: `IPF.Note` is mail, and any other class, including null, is UNKNOWN. Nothing
            // happens on stop or with no subscriber.
            TORTEZA.SysMessagingItems.Folder tempFolder = null;
            try
            {
                // A stop suppresses folder events, although the caller's walk may continue for
                // counting or paths.
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eGetFolder != null)
                {
                    // The id is this reader's id, the given mailbox id and the folder's own id;
                    // the parent id is passed through unchanged.
                    tempFolder = new TORTEZA.SysMessagingItems.Folder(
                                                    new FolderID(m_ReaderGuid.ToString(), p_mailboxID,
                                                    p_edbFolder.strFolderID), p_mailboxName,
                                                    p_parentFolderId, p_edbFolder.strFolderName);
                    tempFolder.m_folderPath = p_edbFolder.FolderPath;
                    // A null container class goes to `default`, as `switch` on a null string does.
                    switch (p_edbFolder.strContainerClass)
                    {
                        case "IPF.Appointment":
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.CALENDAR;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.CALENDAR;
                            break;
                        case "IPF.Contact":
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.CONTACT;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.CONTACT;
                            break;
                        case "IPF.Journal":
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.JOURNAL;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.JOURNAL;
                            break;
                        case "IPF.StickyNote":
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.NOTE;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.NOTE;
                            break;
                        case "IPF.Task":
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.TASK;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.TASK;
                            break;
                        case "IPF.Note":
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.MAIL;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.MAIL;
                            break;
                        default:
                            tempFolder.m_FolderType = (TORTEZA.SysMessagingItems.FolderType)(int)FolderType.UNKNOWN;
                            tempFolder.m_objFolderID.m_FolderType = (int)FolderType.UNKNOWN;
                            break;
                    }
                    eGetFolder(tempFolder);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                tempFolder = null;
            }
        }  // Method raiseFolderEvent

        //
        // Function name: f_objFolderTab_eGetFolder
        // Function description:
        // Raises an event for the Folder Items.
        //
        private void f_objFolderTab_eGetFolder(object p_obj)
        {
            // Forwards a folder event from another source unchanged. Unlike `raiseFolderEvent`, it
            // does not check the stop flag.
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

        //
        // Function name: f_objMailboxTab_eGetMailbox
        // Function description:
        // Raises an event for the mail boxes found.
        //
        private void f_objMailboxTab_eGetMailbox(object p_obj)
        {
            // Forwards a mailbox event from another source, unless a stop is pending.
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

        /// <summary>
        /// Subscribed to `EdbHelper.updateScanStatus` on advance scans. It forwards the value to
        /// `eGetPercentage` and swallows any handler error, so the helper's work is not interrupted
        /// by a failing handler.
        /// </summary>
        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            try
            {
                if (eGetPercentage != null)
                    eGetPercentage(p_intPer);
            }
            catch { }
        }

        //
        // Function name: raiseJournalEvent
        // Function description:
        // Raises an event for the Journal Items.
        //
        private void raiseJournalEvent(string p_mailboxID, string p_folderId,
                            string p_messageID, JournalItem p_JournalItem,
                                                    string p_folderPath, string p_containerClass)
        {
            // Completes a journal found during a scan. It assigns a new `JournalID` from this
            // reader's id and the mailbox, folder and item ids, sets the folder path and the
            // folder type from the container class, then raises `eventJournalFound`. On stop or
            // with no subscriber the item is left untouched.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventJournalFound != null)
                {
                    // The id is replaced outright, so any id the folder reader set is discarded.
                    p_JournalItem.Journal_ID = new JournalID(m_ReaderGuid.ToString(), p_mailboxID,
                                                                     p_folderId, p_messageID);
                    p_JournalItem.FolderPath = p_folderPath;
                    FolderID f_objFolderId = p_JournalItem.Journal_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderId, p_containerClass);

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

        //
        // Function name: raiseNoteEvent
        // Function description:
        // Raises an event for the Note Items.
        //
        private void raiseNoteEvent(string p_mailboxID, string p_folderId,
                            string p_messageID, NoteItem p_NoteItem,
                                                    string p_folderPath, string p_containerClass)
        {
            // Note counterpart of `raiseJournalEvent`: new `NoteID`, folder path and folder type,
            // then `eventNoteFound`; nothing happens on stop or with no subscriber.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventNoteFound != null)
                {
                    p_NoteItem.Note_ID = new NoteID(m_ReaderGuid.ToString(), p_mailboxID,
                                                                     p_folderId, p_messageID);
                    p_NoteItem.FolderPath = p_folderPath;
                    FolderID f_objFolderId = p_NoteItem.Note_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderId, p_containerClass);

                    if (eventNoteFound != null)
                        eventNoteFound(p_NoteItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        //
        // Function name: raiseTaskEvent
        // Function description:
        // Raises an event for the Task Items.
        //
        private void raiseTaskEvent(string p_mailboxID, string p_folderId,
                            string p_messageID, TaskItem p_TaskItem,
                                                    string p_folderPath, string p_containerClass)
        {
            // Task counterpart of `raiseJournalEvent`: new `TaskID`, folder path and folder type,
            // then `eventTaskFound`; nothing happens on stop or with no subscriber.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventTaskFound != null)
                {
                    p_TaskItem.Task_ID = new TaskID(m_ReaderGuid.ToString(), p_mailboxID,
                                                                     p_folderId, p_messageID);
                    p_TaskItem.FolderPath = p_folderPath;
                    FolderID f_objFolderId = p_TaskItem.Task_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderId, p_containerClass);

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

        //
        // Function name: raiseCalendarEvent
        // Function description:
        // Raises an event for the Calender Items.
        //
        private void raiseCalendarEvent(string p_mailboxID, string p_folderId,
                            string p_messageID, AppointmentItem p_CalItem,
                                                    string p_folderPath, string p_containerClass)
        {
            // Calendar counterpart of `raiseJournalEvent`: new `AppointmentID`, folder path and
            // folder type, then `eventCalendarFound`. Any `.ics` file was already written in
            // `processCalendar`.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventCalendarFound != null)
                {
                    p_CalItem.Appointment_ID = new AppointmentID(m_ReaderGuid.ToString(), p_mailboxID,
                                                                     p_folderId, p_messageID);
                    p_CalItem.FolderPath = p_folderPath;
                    FolderID f_objFolderId = p_CalItem.Appointment_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderId, p_containerClass);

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

        //
        // Function name: raiseContactEvent
        // Function description:
        // Raises an event for the Contact Item.
        //
        private void raiseContactEvent(string p_mailboxID, string p_folderId,
                            string p_messageID, ContactItem p_ContactItem,
                                                    string p_folderPath, string p_containerClass)
        {
            // Contact counterpart of `raiseJournalEvent`: new `ContactID`, folder path in
            // `FoldePath` and folder type, then `eventContactFound`; nothing happens on stop or
            // with no subscriber.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;
                if (eventContactFound != null)
                {
                    p_ContactItem.Contact_ID = new ContactID(m_ReaderGuid.ToString(), p_mailboxID,
                                                                     p_folderId, p_messageID);
                    // Contacts store their path in `FoldePath`; the other item kinds use
                    // `FolderPath`.
                    p_ContactItem.FoldePath = p_folderPath;
                    FolderID f_objFolderId = p_ContactItem.Contact_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderId, p_containerClass);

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

        //
        // Function name: raiseEmailEvent
        // Function description:
        // Raises an event for the EmailItem.
        //
        private void raiseEmailEvent(string p_mailboxID, string p_folderId, string p_messageID,
                                                Mail p_emailItem,
                                                string p_emlFilePath, string p_folderPath,
                                                string p_containerClass)
        {
            // Scan-time mail event. When file generation is on, the mail is first written to the
            // given `.eml` path. It then gets its `MailID`, `.eml` path and folder path, its
            // folder type is set, and `eGetMail` is raised. Unlike the other raise methods, this
            // work is done even with no subscriber; only a stop or a null mail skips it.
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return;

                if (p_emailItem != null)
                {
                    // Driven by the same flag `processMail` used to decide whether to build a
                    // path, so a file is written only when a real path was chosen.
                    if (m_appVariables.m_generateEmlFile)
                    {
                        MailManipulator temp = new MailManipulator();
                        if (p_emailItem != null)
                            temp.convertEmailItemToEml(ref p_emailItem, 
                                                    p_emlFilePath, m_strDestFolderPath);
                    }
                    // The id is replaced outright with one built from this reader's id and the
                    // folder's mailbox, folder and item ids.
                    p_emailItem.m_objMailID = new MailID(m_ReaderGuid.ToString(), p_mailboxID,
                                                                     p_folderId, p_messageID);
                    p_emailItem.m_strEMLFilePath = p_emlFilePath;
                    p_emailItem.m_strFolderPath = p_folderPath;
                    FolderID f_objFolderId = p_emailItem.m_objMail_ID.m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderId, p_containerClass);
                    if (eGetMail != null)
                        eGetMail(p_emailItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }   // Method raiseEmailEvent

        /// <summary>
        /// Maps an IPF container class to the folder type on the given `FolderID`. A null or empty
        /// class leaves the existing type untouched, and any other class not listed sets UNKNOWN.
        /// </summary>
        private static void SetFolderTypeInFolderID(ref FolderID p_objFolderID ,
                                                                    string p_containerClass)
        {
            try
            {
                // This empty-class guard is the difference from the switch in `raiseFolderEvent`,
                // which sets UNKNOWN for a null class.
                if((!string.IsNullOrEmpty(p_containerClass)))
                {
                    switch (p_containerClass)
                    {
                        case "IPF.Appointment":
                            p_objFolderID.m_FolderType = (int)FolderType.CALENDAR;
                            break;
                        case "IPF.Contact":
                            p_objFolderID.m_FolderType = (int)FolderType.CONTACT;
                            break;
                        case "IPF.Journal":
                            p_objFolderID.m_FolderType = (int)FolderType.JOURNAL;
                            break;
                        case "IPF.StickyNote":
                            p_objFolderID.m_FolderType = (int)FolderType.NOTE;
                            break;
                        case "IPF.Task":
                            p_objFolderID.m_FolderType = (int)FolderType.TASK;
                            break;
                        case "IPF.Note":
                            p_objFolderID.m_FolderType = (int)FolderType.MAIL;
                            break;
                        default:
                            p_objFolderID.m_FolderType = (int)FolderType.UNKNOWN;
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

        //
        // Function name: readFolderMessages
        // Function description:
        // Returns number of messages in the folder.
        //
        private uint readFolderMessages(object p_threadDataObject)
        {
            // Reads a folder's item table from the database and sends each row, by container
            // class, to the `process*` method for that kind if the scan object enables it. A
            // folder without a class is read as mail. A row counts only when its processor returns
            // true. Each row has its own try, so one bad row is logged and skipped. An exception
            // from `GetFolderItems` itself is not caught here and goes to the caller.
            uint totalUserHeaders = 0;
            try
            {
                ThreadParams threadData = (ThreadParams)p_threadDataObject;
                EdbFolder f_edbFolder = threadData.edbFolder;
                if (f_edbFolder != null)
                {
                    if (m_appVariables.isStopEventRaised)
                        return totalUserHeaders;

                    // Fetch all mail messages in the folder...
                    DataTable f_dtblMailItems = f_edbFolder.GetFolderItems();
                    // A null table or row collection means 0 items, not an error.
                    if (f_dtblMailItems != null && f_dtblMailItems.Rows != null)
                    {
                        // Rows are handled in table order, one at a time, on the calling thread.
                        foreach (DataRow dr in f_dtblMailItems.Rows)
                        {
                            bool isSendSuccess = false;
                            try
                            {
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }

                                object[] itemArray = dr.ItemArray;
                                // Column 4 is read for every row, so a row with fewer than five
                                // columns throws here and is skipped through the per-row catch.
                                string f_mailId = itemArray[4].ToString();
                                // Column 0 is the item id used for events, offsets and file names.
                                // Rows where it is null, or where its string is empty (as for
                                // `DBNull`), are skipped and not counted.
                                if (itemArray[0] != null &&
                                        !string.IsNullOrEmpty(itemArray[0].ToString()))
                                {
                                    // The switch below mirrors the one in `getFolder`, so both
                                    // routes enable the same item kinds by the same flags.
                                    if (!string.IsNullOrEmpty(f_edbFolder.strContainerClass))
                                    {
                                        switch (f_edbFolder.strContainerClass)
                                        {
                                            case "IPF.Note":
                                                if (m_appVariables.m_oScanObject != null && 
                                                        m_appVariables.m_oScanObject.m_bMail)
                                                {
                                                    isSendSuccess = processMail(f_edbFolder, itemArray);
                                                    if (isSendSuccess)
                                                        totalUserHeaders++;
                                                }
                                                break;
                                            case "IPF.Appointment":
                                                if (m_appVariables.m_oScanObject != null &&
                                                        m_appVariables.m_oScanObject.m_bCalendar)
                                                {
                                                    isSendSuccess = processCalendar(f_edbFolder, 
                                                                                        itemArray);
                                                    if (isSendSuccess)
                                                        totalUserHeaders++;
                                                }
                                                break;
                                            case "IPF.Contact":
                                                if (m_appVariables.m_oScanObject != null &&
                                                     m_appVariables.m_oScanObject.m_bContact)
                                                {
                                                    isSendSuccess = processContact(f_edbFolder,
                                                                                         itemArray);
                                                    if (isSendSuccess)
                                                        totalUserHeaders++;
                                                }
                                                break;
                                            case "IPF.StickyNote":
                                                if (m_appVariables.m_oScanObject != null &&
                                                      m_appVariables.m_oScanObject.m_bNote)
                                                {
                                                    isSendSuccess = processStickyNote(f_edbFolder,
                                                                                             itemArray);
                                                    if (isSendSuccess)
                                                        totalUserHeaders++;
                                                }
                                                break;
                                            case "IPF.Journal":
                                                if (m_appVariables.m_oScanObject != null &&
                                                      m_appVariables.m_oScanObject.m_bJournal)
                                                {
                                                    isSendSuccess = processJournal(f_edbFolder,
                                                                                            itemArray);
                                                    if (isSendSuccess)
                                                        totalUserHeaders++;
                                                }
                                                break;
                                            case "IPF.Task":
                                                if (m_appVariables.m_oScanObject != null &&
                                                            m_appVariables.m_oScanObject.m_bTask)
                                                {
                                                    isSendSuccess = processTask(f_edbFolder,
                                                                                    itemArray);
                                                    if (isSendSuccess)
                                                        totalUserHeaders++;
                                                }
                                                break;
                                            default:
                                                break;
                                        }
                                    }
                                    else
                                    {
                                        // A classless folder is read as mail, and only when mail
                                        // is enabled.
                                        if (m_appVariables.m_oScanObject != null &&
                                               m_appVariables.m_oScanObject.m_bMail)
                                        {
                                            isSendSuccess = processMail(f_edbFolder, itemArray);
                                            if (isSendSuccess)
                                                totalUserHeaders++;
                                        }
                                    }
                                }
                                itemArray = null;
                            }
                            catch (Exception ex)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                            }
                        }
                    }
                }
            }
            finally { }
            return totalUserHeaders;
        }

        /// <summary>
        /// Scan-time handler for one journal row. The folder builds the item and returns its offset
        /// and attachment offsets. Embedded attachments are unwrapped, attachments are raised with
        /// the scan's filter, then the item event is raised and its offset recorded. A stop between
        /// these steps returns false, so the row is not counted.
        /// </summary>
        private bool processJournal(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool sucessflag = false;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                // A false result from the folder means no item for this row, and false is
                // returned.
                if (p_edbFolder.GetJournal(p_itemArray, out f_oGenMsgItem, 
                                                out f_edbMsgOffset, out f_alistAttachOffset))
                {
                    // Stop is checked again before the attachment and item events.
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (f_oGenMsgItem != null)
                        checkEmbededAttachment(ref f_oGenMsgItem);
                    // Attachments are raised only when the folder supplied an offset list.
                    if (f_alistAttachOffset != null)
                    {
                        raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_edbFolder.strMailboxId,
                                                    p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                                    f_alistAttachOffset,
                                                    IPMClassType.JOURNAL,
                                                    m_AttachFilter);
                    }
                    // A stop after the attachments skips the item event and leaves the row
                    // uncounted.
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    // Journals carry no `.eml` path; this also records the row's offset for later
                    // rebuilding.
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_oGenMsgItem, f_edbMsgOffset);
                    sucessflag = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
            return sucessflag;
        }

        /// <summary>
        /// Note counterpart of `processJournal`: folder build, embedded pass, filtered attachment
        /// events, then item event and offset recording. A stop between steps returns false.
        /// </summary>
        private bool processStickyNote(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool sucessflag = false;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                if (p_edbFolder.GetNote(p_itemArray, out f_oGenMsgItem, 
                                                out f_edbMsgOffset, out f_alistAttachOffset))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (f_oGenMsgItem != null)
                        checkEmbededAttachment(ref f_oGenMsgItem);
                    if (f_alistAttachOffset != null)
                    {
                        raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_edbFolder.strMailboxId,
                                                    p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                                    f_alistAttachOffset,
                                                    IPMClassType.NOTE,
                                                    m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_oGenMsgItem, f_edbMsgOffset);
                    sucessflag = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
            return sucessflag;
        }

        /// <summary>
        /// Task counterpart of `processJournal`, with the same steps and stop points.
        /// </summary>
        private bool processTask(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool sucessflag = false;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                if (p_edbFolder.GetTask(p_itemArray, out f_oGenMsgItem, 
                                                    out f_edbMsgOffset, out f_alistAttachOffset))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (f_oGenMsgItem != null)
                        checkEmbededAttachment(ref f_oGenMsgItem);
                    if (f_alistAttachOffset != null)
                    {
                        raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_edbFolder.strMailboxId,
                                                    p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                                    f_alistAttachOffset,
                                                    IPMClassType.TASK,
                                                    m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_oGenMsgItem, f_edbMsgOffset);
                    sucessflag = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
            return sucessflag;
        }

        /// <summary>
        /// Calendar counterpart of `processJournal`. It also skips appointments with unusable dates
        /// and, when generation is on, writes an `.ics` file before the events.
        /// </summary>
        private bool processCalendar(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool sucessflag = false;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                if (p_edbFolder.GetCalendar(p_itemArray, out f_oGenMsgItem, 
                                                        out f_edbMsgOffset, out f_alistAttachOffset))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    // A built item that is not an `AppointmentItem` gives null here, and the date
                    // test below then throws into the logged catch, returning false.
                    AppointmentItem f_objCalItem = f_oGenMsgItem as AppointmentItem;
                    // An appointment whose start or end year is 1 or 9999 returns true, so it is
                    // counted. It raises no attachment or item event and records no offset.
                    if (f_objCalItem.Start.Year == 1 ||
                            f_objCalItem.End.Year == 1 ||
                                    f_objCalItem.End.Year == 9999 ||
                                        f_objCalItem.Start.Year == 9999)
                    {
                        return true;
                    }
                    if (f_oGenMsgItem != null)
                        checkEmbededAttachment(ref f_oGenMsgItem);
                    // The `.ics` file is written before any event, and only when generation is on.
                    if (m_appVariables.m_generateEmlFile)
                    {
                        SysReader2CommanMethods temp = new SysReader2CommanMethods();                        
                        temp.CreateIcsFile(ref f_objCalItem, m_strDestFolderPath);
                        temp = null;
                    }
                    // Attachments are raised after the `.ics` file, with the scan's filter.
                    if (f_alistAttachOffset != null)
                    {
                        raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_edbFolder.strMailboxId,
                                                    p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                                    f_alistAttachOffset, 
                                                    IPMClassType.APPOINTMENT,
                                                    m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_oGenMsgItem, f_edbMsgOffset);
                    sucessflag = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
            return sucessflag;
        }

        /// <summary>
        /// Contact counterpart of `processJournal`, with the same steps and stop points.
        /// </summary>
        private bool processContact(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool sucessflag = false;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            try
            {
                if (p_edbFolder.GetContact(p_itemArray, out f_oGenMsgItem, 
                                                    out f_edbMsgOffset, out f_alistAttachOffset))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    if (f_oGenMsgItem != null)
                        checkEmbededAttachment(ref f_oGenMsgItem);
                    if (f_alistAttachOffset != null)
                    {
                        raiseAttachmentEventObj(f_oGenMsgItem,
                                                    p_edbFolder.strMailboxId,
                                                    p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                                    f_alistAttachOffset,
                                                    IPMClassType.CONTACT,
                                                    m_AttachFilter);
                    }
                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_oGenMsgItem, f_edbMsgOffset);
                    sucessflag = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
            return sucessflag;
        }

        /// <summary>
        /// Scan-time mail handler. It builds the message with `GetMessageAsObject` and, only when
        /// generation is on, chooses the `.eml` path `&lt;reader guid&gt;_&lt;row id&gt;.eml`. It
        /// then raises attachments through `raiseAttachmentEvent` and finally the mail event. Any
        /// exception here is swallowed without logging and gives false.
        /// </summary>
        private bool processMail(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            string f_emlFilePath = string.Empty;
            GenericMessageItem f_oGenMsgItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            ArrayList f_alistAttachOffset = null;
            bool sucessflag = false;
            try
            {
                // The `true` argument is passed straight to the folder reader; the outputs are the
                // item, its offset and its attachment offsets.
                if (p_edbFolder.GetMessageAsObject(p_itemArray, true, out f_oGenMsgItem,
                                                                    out f_edbMsgOffset,
                                                                    out f_alistAttachOffset))
                {
                    if (f_oGenMsgItem != null)
                    {
                        // With generation off, the path stays empty and `raiseEmailEvent` writes
                        // no file.
                        if (m_appVariables.m_generateEmlFile)
                            f_emlFilePath = m_strDestFolderPath + "\\" + m_ReaderGuid.ToString() + 
                                                                        "_" + p_itemArray[0].ToString() + ".eml";
                        if (m_appVariables.isStopEventRaised)
                            return false;

                        // Embedded wrappers are replaced and the embedded-offset table refilled
                        // before attachments are raised.
                        if (f_oGenMsgItem != null)
                            checkEmbededAttachment(ref f_oGenMsgItem);
                        // Mail attachments use `raiseAttachmentEvent`, whose ids carry no item
                        // kind, unlike `raiseAttachmentEventObj`.
                        if (f_alistAttachOffset != null)
                        {
                            raiseAttachmentEvent(ref f_oGenMsgItem,
                                                    p_edbFolder.strMailboxId,
                                                    p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                                    f_alistAttachOffset, m_AttachFilter);
                        }
                        if (m_appVariables.isStopEventRaised)
                            return false;
                        // Raises the mail event and records the row's offset for later rebuilding
                        // by `readMail`.
                        raiseGenericMsgEvent(p_edbFolder, p_itemArray, f_emlFilePath, f_oGenMsgItem, f_edbMsgOffset);
                        sucessflag = true;
                    }
                    else
                        sucessflag = false;
                }
                else
                    sucessflag = false;
            }
            catch
            {
                // A failure leaves the row uncounted and unlogged.
                sucessflag = false;
            }
            finally
            {
                f_emlFilePath = null;
                f_oGenMsgItem = null;
            }
            return sucessflag;
        }

        //
        // Function name: raiseGenericMsgEvent
        // Function description:
        // Raises an event for the EmailItem.
        //
        private void raiseGenericMsgEvent(EdbFolder p_edbFolder,
                                            object[] p_itemArray,
                                            string f_emlFilePath,
                                            GenericMessageItem f_genericMessageItem,
                                            EdbEngine.EdbMessageOffset f_edbMessageOffset)
        {
            // Routes a built item to its raise method by its full runtime type name in upper case.
            // Only these six exact classes are handled, and any other type raises nothing.
            // Whatever the type, the offset is then stored under the row's id, which is what lets
            // the `read*` methods rebuild the item later. A null item throws first and stores
            // nothing.
            try
            {
                // Matching is on the exact type name, so a subclass of any of these types goes to
                // `default`.
                switch (f_genericMessageItem.GetType().ToString().ToUpper())
                {
                    case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                        Mail temp = f_genericMessageItem as Mail;
                        if (temp != null)
                            raiseEmailEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            temp, f_emlFilePath,
                                            p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                        AppointmentItem appt = f_genericMessageItem as AppointmentItem;
                        raiseCalendarEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            appt, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                        ContactItem cont = f_genericMessageItem as ContactItem;
                        raiseContactEvent(p_edbFolder.strMailboxId,
                                        p_edbFolder.strFolderID,
                                        p_itemArray[0].ToString(),
                                        cont, p_edbFolder.FolderPath,
                                        p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                        TaskItem task = f_genericMessageItem as TaskItem;
                        raiseTaskEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            task, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                        JournalItem jornal = f_genericMessageItem as JournalItem;
                        raiseJournalEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            jornal, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                        NoteItem note = f_genericMessageItem as NoteItem;
                        raiseNoteEvent(p_edbFolder.strMailboxId,
                                            p_edbFolder.strFolderID,
                                            p_itemArray[0].ToString(),
                                            note, p_edbFolder.FolderPath,
                                            p_edbFolder.strContainerClass);
                        break;
                    default:
                        break;
                }
                // A later row with the same id replaces the earlier offset.
                m_masterMessageOffsetHash[p_itemArray[0].ToString()] = f_edbMessageOffset;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally { }
        }

        /// <summary>
        /// Raises every attachment of a non-mail item. For an embedded message it first copies the
        /// offset gathered by `checkEmbededAttachment` into the master table. Each attachment then
        /// gets a full `AttachmentID` that includes the item kind, gets `.eml` as extension
        /// (embedded) or its byte length as file size (plain), is filtered, and is raised. Finally
        /// the folder's attachment offsets are added to the master table, keeping the first entry
        /// per id.
        /// </summary>
        private void raiseAttachmentEventObj(GenericMessageItem p_GenericItem,
                                                string p_mailBoxId, string p_folderId,
                                                    string p_mailId, ArrayList p_attachOffsetList,
                                                     IPMClassType p_objType,
                                                    AttachFilterOptions p_oAttachFilter)
        {
            try
            {
                Mail attachMailItem = null;
                // A null `Attachments` collection skips straight to recording the offsets.
                if (p_GenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_GenericItem.Attachments.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        // `checkEmbededAttachment` must have run first: it replaced the wrapper
                        // with the `Mail` this cast expects and filled the offset looked up below.
                        if (((Attachment)p_GenericItem.Attachments[i]).IsEmbeded)
                        {
                            attachMailItem =
                                (Mail)((Attachment)p_GenericItem.Attachments[i]).EmbeddedMessage;
                            if (!m_masterAttachmentOffsetHash.ContainsKey(
                                ((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID))
                            {
                                m_masterAttachmentOffsetHash[((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.
                                                 m_strAttachmentID] = m_embededAttachmentOffset[
                                                 ((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.
                                                 m_strAttachmentID];
                            }
                        }
                        // The attachment part of the id comes from the reader; the new
                        // `AttachmentID` keeps it and adds reader, mailbox, folder, item and kind.
                        string strAttcchmentId =
                            ((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID;

                        ((Attachment)p_GenericItem.Attachments[i]).Attachment_ID = new AttachmentID(
                            m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, strAttcchmentId, p_objType);
                        // File size is set from the content before filtering, so an excluded
                        // attachment still reports its original size.
                        if (((Attachment)p_GenericItem.Attachments[i]).IsEmbeded)
                            ((Attachment)p_GenericItem.Attachments[i]).Extension = ".eml";
                        else
                        {
                            if (((Attachment)p_GenericItem.Attachments[i]).AsArray != null)
                            {
                                ((Attachment)p_GenericItem.Attachments[i]).FileSize =
                                          ((Attachment)p_GenericItem.Attachments[i]).AsArray.Length;
                            }
                        }
                        // Filtering only empties the content; the attachment is still raised with
                        // its metadata.
                        if (p_oAttachFilter != null)
                        {
                            // Contact photos are exempt from both exclusion rules.
                            if (!((Attachment)p_GenericItem.Attachments[i]).AttachmentContactPhoto)
                            {
                                // `ExcludeAll` drops every content. `ExcludeSpecific` drops it
                                // when the extension text occurs anywhere in `ExtToExclude`,
                                // ignoring case. Example: with `.exe;.bat`, the extension `.EXE`
                                // matches, and so would `.ex`, since this is a substring test.
                                if (p_oAttachFilter.ExcludeAll)
                                {
                                    ((Attachment)p_GenericItem.Attachments[i]).AsArray = null;
                                }
                                // Attachments with no extension are never dropped by the specific
                                // rule.
                                if (p_oAttachFilter.ExcludeSpecific)
                                    if (!string.IsNullOrEmpty(((Attachment)
                                            p_GenericItem.Attachments[i]).Extension))
                                        if (p_oAttachFilter.ExtToExclude.ToLower().Contains(((Attachment)
                                                p_GenericItem.Attachments[i]).Extension.ToLower()))
                                        {
                                        ((Attachment)p_GenericItem.Attachments[i]).AsArray = null;
                                    }
                            }
                        }
                        // The event fires once per attachment, after the id, extension, size and
                        // filter steps.
                        if (eGetAttachment != null)
                            eGetAttachment((Attachment)p_GenericItem.Attachments[i]);
                    }
                }
                // Offsets of plain attachments come from the folder's list. An id already present
                // keeps its earlier offset.
                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset edbAttachOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        // First entry wins, so an embedded offset stored above is not replaced by
                        // one from this list.
                        if (!m_masterAttachmentOffsetHash.ContainsKey(edbAttachOffset.m_attachmentId))
                            m_masterAttachmentOffsetHash[edbAttachOffset.m_attachmentId] = edbAttachOffset;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /*
     * Method to process the Embeded attachment recursively
     */
        private int processEmbededAttachment(GenericMessageItem p_oGenericItem,
                                                                     int p_attachmentSize)
        {
            // Recursive size pass. For each embedded attachment it stores the wrapper's message
            // offset under the attachment id in `m_embededAttachmentOffset`, swaps the wrapper for
            // its `Mail`, adds that mail's `Size` and recurses into its attachments; plain
            // attachments add their byte length. Example: a 100-byte file plus an embedded mail of
            // `Size` 500 holding a 50-byte file returns 650. An exception is logged and the total
            // reached so far is returned.
            try
            {
                // Items with no attachments return the size passed in unchanged.
                if (p_oGenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_oGenericItem.Attachments.Count; i++)
                    {
                        Attachment attch = (Attachment)p_oGenericItem.Attachments[i];
                        if (attch != null)
                        {
                            // Every embedded message here is expected to still be wrapped in an
                            // `EmailItemWorker`.
                            if (attch.IsEmbeded)
                            {
                                // Nested embedded messages at any depth are stored in the same
                                // flat table, keyed by their own attachment ids.
                                m_embededAttachmentOffset[attch.Attachment_ID.m_strAttachmentID] =
                                    ((EmailItemWorker)attch.EmbeddedMessage).m_edbMessageOffset;
                                attch.EmbeddedMessage = ((EmailItemWorker)attch.EmbeddedMessage).m_oMail;
                                Mail temp = (Mail)attch.EmbeddedMessage;
                                // The embedded mail's own `Size` is added, and then its
                                // attachments are added again on top by the recursion.
                                p_attachmentSize += temp.Size;
                                // The running total is passed down and returned back up, so the
                                // sum covers the whole tree.
                                p_attachmentSize = processEmbededAttachment(temp, p_attachmentSize);
                            }
                            else
                            {
                                // Plain attachments without content add nothing.
                                if (attch.AsArray != null)
                                    p_attachmentSize += attch.AsArray.Length;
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
            return p_attachmentSize;
        }

        /// <summary>
        /// Starts a new embedded-offset table and runs the size pass from 0. Besides the size, its
        /// lasting effect is that every embedded attachment, at any depth, holds a `Mail` instead
        /// of a wrapper. It expects each embedded message still wrapped.
        /// </summary>
        private int checkEmbededAttachment(ref GenericMessageItem p_oGenericMsgItem)
        {
            int attachmentSize = 0;
            try
            {
                // A new table per item, so offsets from the previous item cannot be copied into
                // the master table for this one.
                m_embededAttachmentOffset = new Hashtable();
                attachmentSize = processEmbededAttachment(p_oGenericMsgItem, 0);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return attachmentSize;
        }

        //
        // Function name: raiseAttachmentEvent
        // Function description:
        // Raises an event for the Attachment.
        //
        private void raiseAttachmentEvent(ref GenericMessageItem p_genericItem,
                                                string p_mailBoxId, string p_folderId,
                                                string p_mailId, ArrayList p_attachOffsetList,
                                                AttachFilterOptions p_oAttachFilter)
        {
            // Mail counterpart of `raiseAttachmentEventObj`, with the same steps and the same
            // first-entry-wins recording. Differences: the `AttachmentID` carries no item kind,
            // and contact photos get no exemption from the filter.
            try
            {
                Mail attachMailItem = null;
                if (p_genericItem.Attachments != null)
                {
                    for (int i = 0; i < p_genericItem.Attachments.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        // Embedded offsets are copied from the table filled by
                        // `checkEmbededAttachment` for this same mail.
                        if (((Attachment)p_genericItem.Attachments[i]).IsEmbeded)
                        {
                            attachMailItem =
                                (Mail)((Attachment)p_genericItem.Attachments[i]).EmbeddedMessage;
                            if (!m_masterAttachmentOffsetHash.ContainsKey(
                                ((Attachment)p_genericItem.Attachments[i]).Attachment_ID.
                                                                             m_strAttachmentID))
                            {
                                m_masterAttachmentOffsetHash[((Attachment)p_genericItem.Attachments[i]).
                                                        Attachment_ID.m_strAttachmentID] =
                                                   m_embededAttachmentOffset[
                                                    ((Attachment)p_genericItem.Attachments[i]).
                                                        Attachment_ID.m_strAttachmentID];
                            }
                        }
                        string strAttcchmentId =
                            ((Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID;

                        ((Attachment)p_genericItem.Attachments[i]).Attachment_ID =
                            new AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId,
                                                                     p_mailId, strAttcchmentId);
                        if (((Attachment)p_genericItem.Attachments[i]).IsEmbeded)
                            ((Attachment)p_genericItem.Attachments[i]).Extension = ".eml";
                        else
                        {
                            if (((Attachment)p_genericItem.Attachments[i]).AsArray != null)
                            {
                                ((Attachment)p_genericItem.Attachments[i]).FileSize =
                                    ((Attachment)p_genericItem.Attachments[i]).AsArray.Length;
                            }
                        }
                        // As in the non-mail version, file size is set before filtering, and a
                        // filtered attachment is still raised without content.
                        if (p_oAttachFilter != null)
                        {
                            if (p_oAttachFilter.ExcludeAll)
                            {
                                ((Attachment)p_genericItem.Attachments[i]).AsArray = null;
                            }
                            if (p_oAttachFilter.ExcludeSpecific)
                                if (!string.IsNullOrEmpty(((Attachment)
                                        p_genericItem.Attachments[i]).Extension))
                                    if (p_oAttachFilter.ExtToExclude.ToLower().Contains(((Attachment)
                                            p_genericItem.Attachments[i]).Extension.ToLower()))
                                    {
                                        ((Attachment)p_genericItem.Attachments[i]).AsArray = null;
                                    }
                        }
                        if (eGetAttachment != null)
                            eGetAttachment((Attachment)p_genericItem.Attachments[i]);
                    }
                }
                // Folder-supplied offsets for plain attachments are added only for ids not already
                // recorded.
                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset edbAttachOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (!m_masterAttachmentOffsetHash.ContainsKey(edbAttachOffset.m_attachmentId))
                            m_masterAttachmentOffsetHash[edbAttachOffset.m_attachmentId] = edbAttachOffset;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        //
        //Function Name: StopProcess
        //Description: Stops the inserting thread.
        //Arguments:NULL
        //Return Value: always true.
        //

        public bool StopProcess()
        {
            // Only raises the shared flag. Each loop and reader checks it at its own points and
            // returns early, so stopping is cooperative. The flag stays set until `Reset` or
            // `DeSerialize` clears it.
            raiseStopEvent(true);
            return true;
        }

        //
        //Function Name: Reset
        //Description: Resets the Reader Configuration (So that it can be reused).
        //Arguments:NULL
        //
        public void Reset()
        {
            // Clears the stop flag only; scanned maps, offset tables, counters and scan options
            // are kept for reuse.
            raiseStopEvent(false);
        }

        /// <summary>
        /// The flag lives in `m_appVariables`, so it is written by `Serialize` with the rest of the
        /// state. A null `m_appVariables` throws here and is logged.
        /// </summary>
        internal void raiseStopEvent(bool p_raiseEvent)
        {
            try
            {
                // A plain field write, so a stop from another thread is seen at a later check, not
                // at an exact moment.
                m_appVariables.isStopEventRaised = p_raiseEvent;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            JournalItem journalItem = null;
            try
            {
                // Public wrappers like this one add an empty catch around the `read*` method, so
                // they return null instead of throwing.
                journalItem = readJournal(p_objJournalID, p_objGetParams);
            }
            catch { }
            finally { }
            return journalItem;
        }   // End of fuction

        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            NoteItem noteItem = null;
            try
            {
                noteItem = readNote(p_objNoteID, p_objGetParams);
            }
            catch { }
            finally { }
            return noteItem;
        }

        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            TaskItem taskItem = null;
            try
            {
                taskItem = readTask(p_objTaskID, p_objGetParams);
            }
            catch { }
            finally { }
            return taskItem;
        }

        public DistListItem GetDistributionList(GetParams p_objGetParams,
                                DistributionListID p_objDistributionListID)
        {
            return null;
        }

        public uint GetDistributionItemsList(GetParams p_objGetParams,
                                            DistributionListID[] p_objMailId)
        {
            return 0;
        }

        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem contactItem = null;
            try
            {
                contactItem = readContact(p_objContactID, p_objGetParams);
            }
            catch { }
            finally { }
            return contactItem;
        }

        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            AppointmentItem calendarItem = null;
            try
            {
                calendarItem = readCalendar(p_objCalendarID, p_objGetParams);
            }
            catch { }
            finally { }
            return calendarItem;
        }

        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            Mail mailItem = null;
            try
            {
                mailItem = readMail(p_objMailId, p_objGetParams);
            }
            catch { }
            finally { }
            return mailItem;
        }

        /// <summary>
        /// Reads each id and raises `eventContactFound` for non-null results, counting only raised
        /// contacts. A null array throws in the `foreach` and gives 0 through the empty catch.
        /// After a stop, each remaining read returns null at once, so the loop runs out without
        /// raising.
        /// </summary>
        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            uint contactItemsCnt = 0;
            ContactItem f_objContactItem = null;
            try
            {
                foreach (ContactID f_objContactID in p_objContactIDs)
                {
                    f_objContactItem = readContact(f_objContactID, p_objGetParams);
                    if ((f_objContactItem != null) && (eventContactFound != null))
                    {
                        eventContactFound(f_objContactItem);
                        contactItemsCnt++;
                    }
                }
            }
            catch { }
            return contactItemsCnt;
        }

        /// <summary>
        /// Same pattern for appointments through `readCalendar`, so SAVE mode also writes an `.ics`
        /// file for each one read.
        /// </summary>
        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            uint calendarItemsCnt = 0;
            AppointmentItem f_ObjCalendarItem = null;
            try
            {
                foreach (AppointmentID f_objCalendarID in p_objCalendarIDs)
                {
                    f_ObjCalendarItem = readCalendar(f_objCalendarID, p_objGetParams);
                    if ((f_ObjCalendarItem != null) && (eventCalendarFound != null))
                    {
                        eventCalendarFound(f_ObjCalendarItem);
                        calendarItemsCnt++;
                    }
                }
            }
            catch { }
            return calendarItemsCnt;
        }

        /// <summary>
        /// Same pattern for notes through `readNote`; only non-null notes with a subscriber are
        /// raised and counted.
        /// </summary>
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            uint noteItemsCnt = 0;
            NoteItem f_ObjNoteItem = null;
            try
            {
                foreach (NoteID f_objNoteID in p_objNotesIDs)
                {
                    f_ObjNoteItem = readNote(f_objNoteID, p_objGetParams);
                    if ((f_ObjNoteItem != null) && (eventNoteFound != null))
                    {
                        eventNoteFound(f_ObjNoteItem);
                        noteItemsCnt++;
                    }
                }
            }
            catch { }
            return noteItemsCnt;
        }

        /// <summary>
        /// Same pattern for tasks through `readTask`; a task rejected by the filter comes back null
        /// and is not counted.
        /// </summary>
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            uint taskItemsCnt = 0;
            TaskItem f_ObjTaskItem = null;
            try
            {
                foreach (TaskID f_objTaskID in p_objTaskIDs)
                {
                    f_ObjTaskItem = readTask(f_objTaskID, p_objGetParams);
                    if ((f_ObjTaskItem != null) && (eventTaskFound != null))
                    {
                        eventTaskFound(f_ObjTaskItem);
                        taskItemsCnt++;
                    }
                }
            }
            catch { }
            return taskItemsCnt;
        }

        /// <summary>
        /// Same pattern for journals through `readJournal`; any exception ends the remaining batch
        /// with the count reached so far.
        /// </summary>
        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            uint journalItemsCnt = 0;
            JournalItem f_ObjJournalItem = null;
            try
            {
                foreach (JournalID f_objJournalID in p_objJournalIDs)
                {
                    f_ObjJournalItem = readJournal(f_objJournalID, p_objGetParams);
                    if ((f_ObjJournalItem != null) && (eventJournalFound != null))
                    {
                        eventJournalFound(f_ObjJournalItem);
                        journalItemsCnt++;
                    }
                }
            }
            catch { }
            return journalItemsCnt;
        }

        /// <summary>
        /// Filtered batch read through `GetMail(GetParams, id)`. Like the unfiltered overload, it
        /// checks the stop flag after each read and counts only raised mails. Null ids pass through
        /// to `readMail`, which returns null for them.
        /// </summary>
        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            uint uiMailCnt = 0;
            Mail f_objMail = null;
            try
            {
                foreach (MailID f_objMailId in p_objMailId)
                {
                    f_objMail = GetMail(p_objGetParams, f_objMailId);
                    // Checked after the read, so the mail in progress at a stop is built but not
                    // raised.
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (f_objMail != null)
                    {
                        if (eGetMail != null)
                        {
                            eGetMail(f_objMail);
                            uiMailCnt++;
                        }
                    }
                }
            }
            catch { }
            return uiMailCnt;
        }

        /// <summary>
        /// Same as the one-argument overload but passes `GetParams` on, so the object filter and
        /// SAVE mode reach the item readers. `processFolderItems` already turns errors into 0.
        /// </summary>
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            uint userHeaderItemsCnt = 0;
            userHeaderItemsCnt = processFolderItems(p_objFolderIds, p_objGetParams);
            return userHeaderItemsCnt;
        }
    }
}

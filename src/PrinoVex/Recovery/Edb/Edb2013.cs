using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using System.Linq;
using System.IO;

using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using TORTEZA.MailExaminerCommon;
using TORTEZA.MessagingHelper;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Implements the reader2 interface and provides operations and access to 
    /// MAPI and .EDB format
    ///  Reader.cs
    /// </summary>
    ///
    [Serializable()]
    public class Edb2013 : EdbEngine.IEDBEngine, IReader2, IReader
    {
        #region Variables (including Event Declarations)

        /// <summary>
        /// Shared scan state handed to EdbHelper and used by the table and folder objects: stop
        /// flag, table-name and table maps, mailboxes, public store, scan flags and paths.
        /// DeSerialize replaces the whole object, so anything still holding the earlier reference
        /// keeps the old instance.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;

        #region IReader Event Declarations
        /// <summary>
        /// Implement Mailbox fund of IReader
        /// </summary>
        public event MailboxFound eGetMailbox;
        /// <summary>
        /// Implement Folder fund of IReader
        /// </summary>
        public event FolderFound eGetFolder;
        /// <summary>
        /// Implement Mail fund of IReader
        /// </summary>
        public event MailFound eGetMail;
        /// <summary>
        /// Implement Attachment fund of IReader
        /// </summary>
        public event AttachmentFound eGetAttachment;
        /// <summary>
        /// Implement UpdatePercentage fund of IReader
        /// </summary>
        public event UpdatePercentage eGetPercentage;
        /// <summary>
        /// Implement FolderItemsCompletion fund of IReader
        /// </summary>
        public event FolderItemsCompletion eFolderItemsCompletion;

        #endregion

        #region IReader2 Event Declarations

        /// <summary>
        /// Data upon locating a distribution list in the mailbox.
        /// Note :The distribution interface empty for edb         
        /// </summary>
        public event DistributionListFound eventDistListFound;
        #endregion

        #region Private Variables

        /*
         * Attachment and message hash
         * master message offset hash for each mail message and its mail id as key
         * master attachment offset hash for each attachnment id(filename,charset,encodingtype) as key
         */
        internal int m_totalFoldersInEDB;
        /// <summary>
        /// Together with m_totalFoldersInEDB this drives advance-scan progress: getTotalFolderCount
        /// fills the total, and readFoldersForAdvanceScan adds one here per folder it reads.
        /// Nothing in this class resets either counter after construction.
        /// </summary>
        internal int m_currentFolderCountInEDB;
        /// <summary>
        /// Maps a message id (the first column of an item row) to its EdbMessageOffset.
        /// raiseGenericMsgEvent writes an entry for every item it raises, the read* methods look
        /// the id up to re-read that message, and Serialize and DeSerialize carry the table to a
        /// later reader.
        /// </summary>
        internal Hashtable m_masterMessageOffsetHash;
        /// <summary>
        /// Maps attachment id joined with mailbox id (attachment "12" in mailbox "MB1" gives
        /// "12MB1") to either an EdbEngine.AttachmentOffset or, for an embedded mail, an
        /// EdbMessageOffset; GetAttachment switches on which type it finds. Entries are only added
        /// when the key is absent, so the first offset recorded for a key is the one kept.
        /// </summary>
        internal Hashtable m_masterAttachmentOffsetHash;
        /// <summary>
        /// Per-item scratch table filled by processEmbededAttachment with the offsets of embedded
        /// mails, keyed the same way as m_masterAttachmentOffsetHash. checkEmbededAttachment
        /// replaces it with a new Hashtable for each item, so it is null until the first item is
        /// checked and afterwards holds only the latest item's entries.
        /// </summary>
        internal Hashtable m_embededAttachmentOffset;
        /// <summary>
        /// Attachment filter taken from the scan's GetParams; Scan sets it, and the process*
        /// methods used while reading folders apply it to every attachment they raise.
        /// </summary>
        AttachFilterOptions m_AttachFilter = null;

        #endregion

        /// <summary>
        /// Obtain or modify the path to the .EDB file.
        /// Modify this path if the file has been moved.
        /// </summary>
        public string m_strEdbPath = "";

        private bool g_bVerifyUnicode = true;

        /// <summary>
        /// Created from m_appVariables in each constructor; Scan uses it to run the advance scan
        /// and to forward that scan's progress to eGetPercentage.
        /// </summary>
        internal EdbHelper m_objHelper = null;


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
        /// Internal code for file identification.
        /// </summary>
        internal Guid m_GUID;
        /// <summary>
        /// <para>Gets or sets the ID for the Reader object.</para>
        /// <para>Given a Reader object R and a file F belonging to ReaderID G (Get) , setting 
        /// any of the functions in Reader object will open the file F.
        /// If ReaderID is Zero and file F does not exist an exception
        /// will be thrown.</para>
        /// </summary>
        public Guid m_ReaderGuid
        {
            // The GUID is the first part of every MailboxID, FolderID, item ID and AttachmentID
            // this reader builds, and of each EML file name, so changing it after a scan makes
            // newly built IDs differ from those already handed out.
            get
            {
                return m_GUID;
            }

            // Setting the property does not update m_appVariables.m_ReaderGuid; the path
            // constructor copies the value there itself, and DeSerialize restores both from the
            // saved file.
            set
            {
                m_GUID = value;
            }
        }
        /// <summary>
        /// Path to store the email attachments and convert emails and appointments to eml and
        /// ics files respectively..
        /// </summary>
        internal string m_strFolderPath;
        /// <summary>
        /// Target folder for EML and ICS output and the directory part of every EML path built by
        /// readMail and processMail; Scan returns false at once while it is empty.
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
        /// Source path (EDB/STM).
        /// </summary>
        internal string m_strSrcFile;
        /// <summary>
        /// Exposes the source .EDB path to callers; the constructors set it, while Scan copies
        /// m_strEdbPath, not this property, into the shared variables.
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

        /// <summary>
        /// Logger created by the static constructor; the methods shown log through
        /// EdbEngine.ObjectHolder.m_objLogFile instead.
        /// </summary>
        internal static ILog m_objLogFile;
        System.IO.FileStream m_fileStream;

        #endregion Variables (including Event Declarations)

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public Edb2013(string p_strkey)
        {
            #region Check Key and Verify it is valid

            // Check key is passed as parameter
            if (String.IsNullOrEmpty(p_strkey))
            {
                // Every constructor runs the same gate before touching any state: a null or empty
                // key throws ArgumentNullException, and any key other than the fixed literal below
                // throws a plain Exception.
                throw new ArgumentNullException(p_strkey);
            }
            // Verify if the key is correct 
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}").Equals(p_strkey))
            {
                // string.Equals here is an ordinal, case-sensitive comparison, so a key that
                // differs from the literal in any character, including the case of a hex letter,
                // is rejected.
                throw new Exception();
            }

            #endregion

            // This key-only constructor leaves paths, page size and header sizes unset and the
            // reader GUID as Guid.Empty; it only prepares empty tables and a helper. Scan returns
            // false until m_strDestFolderPath is set.
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_totalFoldersInEDB = 0;
            m_currentFolderCountInEDB = 0;
            m_masterMessageOffsetHash = new Hashtable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_embededAttachmentOffset = null;
            m_AttachFilter = null;

            // Loads log4net settings from the application configuration; each constructor repeats
            // this call.
            log4net.Config.XmlConfigurator.Configure();
            // The helper receives this instance's m_appVariables before any path or page size is
            // known on this path.
            m_objHelper = new EdbHelper(m_appVariables);

        }




        /// <summary>
        /// Initializes a new instance of the .EDB
        /// </summary>
        /// <param name="p_strDestFolderPath">The path to the folder where previewed files will be saved.</param>
        /// <param name="p_strEdbPath">The path the to the .EDB file.</param>
        /// <param name="p_edbPageSize">Page size of the input .EDB file.</param>
        /// <param name="p_strkey">Key for using prinoVex EdbEngine's COM version.</param>
        public Edb2013(string p_strEdbPath, string p_strDestFolderPath, int p_edbPageSize, string p_strkey)
        {
            #region Check Key and Verify it is valid

            // Check key is passed as parameter
            if (String.IsNullOrEmpty(p_strkey))
            {
                // Same key gate as the key-only constructor: empty keys throw
                // ArgumentNullException.
                throw new ArgumentNullException(p_strkey);
            }
            // Verify if the key is correct 
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}").Equals(p_strkey))
            {
                // Any key other than the fixed literal throws before state is built.
                throw new Exception();
            }
            #endregion

            // The fields start as in the key-only constructor; the steps below then fill in
            // identity, paths and page geometry.
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_totalFoldersInEDB = 0;
            m_currentFolderCountInEDB = 0;
            m_masterMessageOffsetHash = new Hashtable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_embededAttachmentOffset = null;
            m_AttachFilter = null;

            // Each instance built from paths gets a fresh GUID, so two readers over the same file
            // produce different IDs and EML file names. The value is also stored in
            // m_appVariables, which the table and folder code receive.
            m_ReaderGuid = Guid.NewGuid();
            m_appVariables.m_ReaderGuid = m_ReaderGuid;
            // The destination is kept both in the shared variables and in this reader's own field:
            // readMail, processMail and the ICS writers read the field, while the engine objects
            // see m_appVariables.
            m_appVariables.m_strDestFolderPath = p_strDestFolderPath;
            m_strDestFolderPath = p_strDestFolderPath;

            // m_strEdbPath is what Scan copies into m_appVariables before scanning, so assigning
            // it later points the next Scan at another file.
            m_strEdbPath = p_strEdbPath;
            m_strSrcFilePath = p_strEdbPath;

            m_appVariables.m_strEdbPath = p_strEdbPath;

            string f_strSourceFileDirectory = Path.GetDirectoryName(p_strEdbPath);
            string f_strSourceFileName = Path.GetFileName(p_strEdbPath);
            // The streaming file is taken to sit next to the .EDB with only the extension swapped:
            // D:\data\priv1.edb gives D:\data\priv1.stm. Only the exact spellings ".edb" and
            // ".EDB" are matched and Replace changes every occurrence in the name, so x.edb.bak
            // becomes x.stm.bak; a name such as a.Edb matches neither test and keeps its own name.
            if (f_strSourceFileName.Contains(".edb"))
            {
                f_strSourceFileName = f_strSourceFileName.Replace(".edb", ".stm");
            }
            else if (f_strSourceFileName.Contains(".EDB"))
            {
                f_strSourceFileName = f_strSourceFileName.Replace(".EDB", ".STM");
            }

            // Directory and name are joined with one backslash; for a bare file name
            // GetDirectoryName returns an empty string, so the STM path then starts with a
            // backslash.
            m_appVariables.strStmPath = f_strSourceFileDirectory + "\\" + f_strSourceFileName;
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);

            // The page body size is the page size minus a fixed header size of 80: a page size of
            // 32768 gives a body size of 32688. These values go onto the shared object after the
            // helper was created with it.
            m_appVariables.m_intHeaderSize = 80;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;
            m_appVariables.m_formatVersion = 20;

            log4net.Config.XmlConfigurator.Configure();
        }



        /// <summary>
        /// Instantiate an EdbEngine with Deserialization parameters.
        /// </summary>
        /// <param name="p_objDeSerialiseParams">DeserializationParams object.</param>
        /// <param name="p_edbPageSize"></param>
        /// <param name="p_strkey"></param>
        public Edb2013(DeSerialiseParams p_objDeSerialiseParams, int p_edbPageSize, string p_strkey)
        {
            #region Check Key and Verify it is valid
            // Check key is passed as parameter
            if (String.IsNullOrEmpty(p_strkey))
            {
                // Same key gate as the other constructors, applied before the saved state is read.
                throw new ArgumentNullException(p_strkey);
            }
            // Verify if the key is correct 
            if (!("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}").Equals(p_strkey))
            {
                throw new Exception();
            }
            #endregion

            // State is first built as for a new reader, then DeSerialize replaces the GUID, both
            // master hashtables and m_appVariables with the saved copies.
            m_appVariables = new EdbEngine.ApplicationVariables();
            m_totalFoldersInEDB = 0;
            m_currentFolderCountInEDB = 0;
            m_masterMessageOffsetHash = new Hashtable();
            m_masterAttachmentOffsetHash = new Hashtable();
            m_embededAttachmentOffset = null;
            m_AttachFilter = null;

            // Page size and body size are set on the fresh ApplicationVariables and m_objHelper is
            // created with that object; after a successful DeSerialize the restored object is the
            // one in m_appVariables, so its saved values are the ones used by later calls.
            m_appVariables.m_intPageSize = p_edbPageSize;
            m_objHelper = new EdbHelper(m_appVariables);

            m_appVariables.m_intHeaderSize = 80;
            m_appVariables.m_intPgBodySize = m_appVariables.m_intPageSize - m_appVariables.m_intHeaderSize;

            log4net.Config.XmlConfigurator.Configure();
            // This throws only when DeSerialize fails and has left m_appVariables null. An empty
            // or missing file path makes DeSerialize return false before it clears anything, so
            // the reader then carries on with the fresh state built above.
            if (!DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath) && m_appVariables == null)
                throw new InvalidDataException("Unable to read the saved reader state.");

            // Non-empty destination or source paths in the params override the saved ones; in both
            // cases this reader's own path fields are then synced from the shared variables.
            if (!String.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
                m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
            m_strDestFolderPath = m_appVariables.m_strDestFolderPath;
            if (!String.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
                m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
            m_strSrcFilePath = m_appVariables.m_strEdbPath;
        }

        #endregion constructors
        #region Serialization and Deserialization routines

        /// <summary>
        /// Called by UI Send List of increments
        /// Called by UI to Serialize all accumulated data for a nascent edb file.
        /// </summary>
        /// <param name="f_filePath"></param>
        /// <returns></returns>
        public bool Serialize(string f_filePath)
        {
            // Writes four objects in a fixed order: reader GUID, message offset table, attachment
            // offset table, then m_appVariables. DeSerialize reads them back in exactly this
            // order, so the two methods must change together. Failures are logged and reported as
            // false.
            Stream f_serialise = null;

            try
            {
                // BinaryFormatter needs every object in the written graph to be serializable; one
                // that is not makes Serialize throw, which the catch below turns into a false
                // result.
                BinaryFormatter f_formatter = new BinaryFormatter();

                if (String.IsNullOrEmpty(f_filePath))
                    return false;

                // FileMode.Create truncates an existing file, so each call replaces the previous
                // snapshot rather than appending to it.
                f_serialise = File.Open(f_filePath, FileMode.Create);

                f_formatter.Serialize(f_serialise, m_ReaderGuid);
                f_formatter.Serialize(f_serialise, m_masterMessageOffsetHash);
                f_formatter.Serialize(f_serialise, m_masterAttachmentOffsetHash);

                // The OLE DB objects are dropped from the shared state before writing, so they are
                // not part of the snapshot; the field is cleared on the live m_appVariables too,
                // not only in the file.
                m_appVariables.m_oleDbObjects = null;
                f_formatter.Serialize(f_serialise, m_appVariables);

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
                // The stream is closed on every path, including the early false return for an
                // empty path, where it is still null.
                if (f_serialise != null)
                    f_serialise.Close();
            }
        }


        /// <summary>
        /// Called by UI to DeSerialize
        /// </summary>
        /// <param name="f_filePath"></param>
        /// <returns></returns>
        public bool DeSerialize(string f_filePath)
        {
            // Restores what Serialize wrote, in the same order. A null, empty or missing path
            // returns false before anything is touched; once the fields have been cleared, a later
            // failure is logged and returns false with whatever was read so far.
            Stream f_deserialise = null;

            try
            {
                BinaryFormatter f_deformatter = new BinaryFormatter();

                if (String.IsNullOrEmpty(f_filePath))
                    return false;

                if (File.Exists(f_filePath) == false)
                    return false;

                // The fields are cleared before reading, so a failure part-way leaves the unread
                // ones null; the deserialising constructor relies on a null m_appVariables to
                // detect that case.
                m_appVariables = null;
                m_masterMessageOffsetHash = null;
                m_masterAttachmentOffsetHash = null;

                f_deserialise = File.Open(f_filePath, FileMode.Open);


                // The restored GUID replaces the current one, so IDs and EML names built from now
                // on match those of the reader that saved the state.
                m_ReaderGuid = (Guid)f_deformatter.Deserialize(f_deserialise);
                m_masterMessageOffsetHash = (Hashtable)f_deformatter.Deserialize(f_deserialise);
                m_masterAttachmentOffsetHash = (Hashtable)f_deformatter.Deserialize(f_deserialise);
                m_appVariables = (EdbEngine.ApplicationVariables)f_deformatter.Deserialize(f_deserialise);

                // A snapshot taken while a stop was requested would carry isStopEventRaised as
                // true; clearing it here lets the restored reader process items again.
                raiseStopEvent(false);
                // For an advance scan whose leaf-page table is not empty,
                // LeafNodeDictionaryCollection.createDBConnetion is called with the restored
                // variables, but only when the file at DBPath still exists; without that file the
                // restore still returns true.
                if (m_appVariables.m_bIsAdvanceScan && m_appVariables.m_hshLeafPages.Count > 0)
                {
                    if (File.Exists(m_appVariables.DBPath))
                        LeafNodeDictionaryCollection<Oyster.Math.IntX, int>.createDBConnetion(m_appVariables);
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
                if (f_deserialise != null)
                {
                    f_deserialise.Close();
                }
            }
        }

        #endregion Serialization and Deserialization routines

        #region Mailbox functions

        /// <summary>
        /// Implement Mailboxes.
        /// </summary>
        /// <returns></returns>
        public UInt32 GetAllMailBoxes()
        {
            // Reports mailboxes from the scan model without reading the file. For a public-store
            // scan only the EDBPublicFolder stored at key 0 is reported, flagged as a public
            // store; otherwise every entry of hshMailbox is. The count rises only when a handler
            // is attached, so with no eGetMailbox subscriber the result is 0, and an exception
            // ends the walk with the count reached so far.
            UInt32 ui32MailBoxCnt = 0;
            try
            {
                if (m_appVariables.isPublicFolderScan)
                {
                    // Scan stores the public store under key 0, the only key read here; a missing
                    // entry yields null and no mailbox is reported.
                    EDBPublicFolder f_objEdbPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                    if (f_objEdbPublicFolder != null)
                    {
                        if (null != eGetMailbox)
                        {
                            Mailbox oMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), f_objEdbPublicFolder.strPublicFolderId), f_objEdbPublicFolder.Name);
                            oMailbox.m_isPublicStore = true;
                            eGetMailbox(oMailbox);
                            ui32MailBoxCnt++;
                        }
                    }
                }
                else
                {
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        EdbMailbox f_objMailBox = (EdbMailbox)m_appVariables.hshMailbox[key];
                        if (null != eGetMailbox)
                        {
                            Mailbox oMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), f_objMailBox.strMailBoxId), f_objMailBox.strMailBoxName);
                            eGetMailbox(oMailbox);
                            ui32MailBoxCnt++;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return ui32MailBoxCnt;
        }
        #endregion Mailbox functions

        #region Get all folders in a mailbox

        /// <summary>
        /// Implement Folder Fetch.
        /// </summary>
        /// <param name="p_objMailBoxId"></param>
        /// <returns></returns>
        public UInt32 GetAllFolders(MailboxID p_objMailBoxId)
        {
            // Folders are reported through eGetFolder by readMailboxFolders; the count variable is
            // never incremented in this method, so the value returned is 0.
            UInt32 ui32FolderCnt = 0;
            try
            {
                // Passing true as the third argument makes readMailboxFolders skip the mailbox
                // event and, for a private store, walk only the mailbox named by this ID; for a
                // public store the ID is not used.
                readMailboxFolders(m_appVariables.isPublicFolderScan, false, true, p_objMailBoxId.m_strMailboxID);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return ui32FolderCnt;
        }

        #endregion Get all folders in a mailbox

        #region AttachmentID function

        /// <summary>
        /// Implement Get Attachment.
        /// </summary>
        /// <param name="p_attachmentID"></param>
        /// <returns></returns>
        public Attachment GetAttachment(AttachmentID p_attachmentID)
        {
            // Returns null when the ID is null, either part of the lookup key is empty, no offset
            // was recorded for attachment id plus mailbox id, a stop is pending, the read fails,
            // or anything throws along the way.
            Attachment f_objattachment = null;
            string f_attachmentID = string.Empty;
            string f_strMailboxID = string.Empty;

            try
            {
                if (null != p_attachmentID)
                {
                    f_attachmentID = p_attachmentID.m_strAttachmentID;
                    f_strMailboxID = p_attachmentID.m_objItemID.m_objFolderID.m_objMailboxId.m_strMailboxID;
                    if (!string.IsNullOrEmpty(f_attachmentID) && !string.IsNullOrEmpty(f_strMailboxID))
                    {
                        // The key is built the same way as in raiseAttachmentEvent: attachment id
                        // "3" in mailbox "MB" is looked up as "3MB", so an attachment can only be
                        // fetched after its owning item has been raised in this reader or the
                        // table restored by DeSerialize.
                        object f_messageAttachmentOffset = m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID + f_strMailboxID];
                        if (null != f_messageAttachmentOffset)
                        {
                            // The stored value's type decides how to read: an AttachmentOffset
                            // points at an attachment record, while an EdbMessageOffset comes from
                            // an embedded mail recorded through m_embededAttachmentOffset. The
                            // short type name is compared upper-cased, so only these two class
                            // names match; any other type reads nothing.
                            switch (f_messageAttachmentOffset.GetType().Name.ToUpper())
                            {
                                case "ATTACHMENTOFFSET":
                                    #region standard extraction from offset for attachments in outlook
                                    EdbEngine.AttachmentOffset f_attachmentOffset = f_messageAttachmentOffset as EdbEngine.AttachmentOffset;
                                    if (null != f_attachmentOffset)
                                    {
                                        // A pending stop returns before any read, giving null.
                                        if (m_appVariables.isStopEventRaised)
                                            return f_objattachment;

                                        // GetAttachment_2013 fills the out parameter; when it
                                        // reports false the result is discarded so the caller sees
                                        // null rather than a partly read attachment.
                                        if (!EdbAttachment.GetAttachment_2013(f_attachmentOffset.m_attachmentId, f_strMailboxID, false,
                                            f_attachmentOffset.m_TableName, out f_objattachment, m_appVariables))
                                            f_objattachment = null;
                                    }
                                    #endregion
                                    break;
                                case "EDBMESSAGEOFFSET":
                                    #region extract from offset for attachments in emails
                                    EdbEngine.EdbMessageOffset f_edbMsgOffset = f_messageAttachmentOffset as EdbEngine.EdbMessageOffset;
                                    if (null != f_edbMsgOffset)
                                    {
                                        // For messages recorded from the table named "Msg" the
                                        // attachment is read from the fixed table "1-23"; any
                                        // other message table name is passed through unchanged.
                                        if (f_edbMsgOffset.m_TableName == "Msg")
                                        {
                                            //for outlook2003 next table id (table after Msg) is 1-23
                                            EdbAttachment.GetAttachment_2013(p_attachmentID.m_strAttachmentID, f_strMailboxID,
                                                false, "1-23", out f_objattachment, m_appVariables);
                                        }
                                        else
                                        {
                                            EdbAttachment.GetAttachment_2013(p_attachmentID.m_strAttachmentID, f_strMailboxID,
                                                false, f_edbMsgOffset.m_TableName, out f_objattachment, m_appVariables);
                                        }
                                    }
                                    #endregion
                                    break;
                            }
                            // The caller's ID replaces the one produced by the read, so the
                            // returned attachment carries the mailbox, folder and item path it was
                            // requested with.
                            f_objattachment.Attachment_ID = p_attachmentID;
                            #region embeded attachment check
                            // An embedded mail comes back wrapped in an EmailItemWorker; the
                            // wrapper is replaced by its Mail, and checkEmbededAttachment then
                            // unwraps and records any mails nested inside it.
                            if (f_objattachment.IsEmbeded)
                            {
                                f_objattachment.EmbeddedMessage = ((EmailItemWorker)f_objattachment.EmbeddedMessage).m_oMail;
                                Mail f_objEmbededAttachment = (Mail)f_objattachment.EmbeddedMessage;
                                GenericMessageItem f_objGenericMessageItem = f_objEmbededAttachment;
                                checkEmbededAttachment(ref f_objGenericMessageItem, f_strMailboxID);
                            }
                            #endregion embeded attachment check
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }

            return f_objattachment;
        }


        /// <summary>
        /// Implement Get Attachments.
        /// </summary>
        /// <param name="p_objAttachmentIds"></param>
        /// <returns></returns>
        public UInt32 GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            // Fetches each ID through GetAttachment and hands the result to eGetAttachment,
            // counting each hand-off; with no subscriber nothing is fetched and 0 is returned. A
            // null result from GetAttachment is still passed on and counted. A stop request ends
            // the loop, and a failure on one ID is logged without stopping the rest.
            UInt32 ui32AttachmentCnt = 0;
            try
            {
                if (null != eGetAttachment)
                {
                    if (p_objAttachmentIds != null && p_objAttachmentIds.Length > 0)
                    {
                        foreach (AttachmentID objAttachmentId in p_objAttachmentIds)
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }
                            if (null != objAttachmentId)
                            {
                                try
                                {
                                    Attachment oGenericAttach = null;
                                    oGenericAttach = GetAttachment(objAttachmentId);
                                    eGetAttachment(oGenericAttach); oGenericAttach = null;
                                    ui32AttachmentCnt++;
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
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
            }
            return ui32AttachmentCnt;
        }

        #endregion AttachmentID function

        #region MailID and FolderID function

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        private JournalItem readJournal(JournalID p_objJournalId, GetParams p_oGetParams)
        {
            // Re-reads one journal item on demand. The message, folder and mailbox parts of the ID
            // must all be non-empty; otherwise, or on a pending stop or when no item can be built,
            // null is returned. readNote, readTask, readCalendar, readContact and readMail follow
            // the same steps: mark the id in a per-type map, re-read the message from its recorded
            // offset, find the folder, build the item under the message-map lock, unwrap embedded
            // mails, then raise attachment events.
            JournalItem f_objJournalItem = null;
            string f_messageId = string.Empty;
            string f_folderID = string.Empty;
            string f_MailboxID = string.Empty;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            EdbFolder f_objEdbFolder = null;
            AttachFilterOptions f_attachmentFilter = null;
            GenericMessageItem f_objGenericMessageItem = null;

            System.Collections.ArrayList f_attachmentOffsetList = null;

            try
            {
                // GetParams is optional; without it attachments are raised unfiltered.
                if (null != p_oGetParams) f_attachmentFilter = p_oGetParams.AttachFilter;

                if (p_objJournalId != null)
                {
                    f_messageId = p_objJournalId.strJournalID;
                    f_folderID = ((GenericItemID)p_objJournalId).m_objFolderID.m_strFolderID;
                    f_MailboxID = ((GenericItemID)p_objJournalId).m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (m_appVariables.isStopEventRaised) return f_objJournalItem;

                    if (!String.IsNullOrEmpty(f_messageId)
                        && !String.IsNullOrEmpty(f_folderID) && !String.IsNullOrEmpty(f_MailboxID))
                    {
                        //to make sure to read mail data if already not read
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_messageId] as EdbEngine.EdbMessageOffset;
                        // The id is marked for recovery as a message object before any read; the
                        // map is passed by reference to GetGenericMessage below together with the
                        // JOURNAL selector.
                        EdbJounal.m_hshJournalMap[f_messageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        // An offset exists only when this id was raised during a scan of this
                        // reader or restored by DeSerialize; without one the offset read is
                        // skipped and GetGenericMessage receives a null offset.
                        if (null != f_edbMsgOffset)
                            getMessageFromOffset(f_edbMsgOffset, f_messageId);

                        // to make sure mailbox and folders are read
                        f_objEdbFolder = findFolder(f_MailboxID, f_folderID);
                        if (null != f_objEdbFolder)
                        {
                            // GetGenericMessage runs under lock_hshMessageMap, the same lock every
                            // reader method holds around its map, so two item builds never run
                            // inside it at once.
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam p_objParam = new MsgParam();
                                f_objEdbFolder.GetGenericMessage(f_messageId, ref f_objGenericMessageItem, ref f_edbMsgOffset, ref f_attachmentOffsetList, ref p_objParam, ref EdbJounal.m_hshJournalMap, enmHashMap.JOURNAL);
                            }
                        }
                        // No item means nothing to return, and returning here keeps null away from
                        // the embedded-mail and attachment steps below.
                        if (null == f_objGenericMessageItem) return null;
                        //embed check
                        checkEmbededAttachment(ref f_objGenericMessageItem, f_MailboxID);

                        // Attachment events fire only when the folder was found and the build
                        // produced an offset list; the Journal type is passed so the rebuilt
                        // attachment IDs carry the item kind.
                        if (null != f_objEdbFolder && null != f_attachmentOffsetList)
                        {
                            raiseAttachmentEventObj(f_objGenericMessageItem, p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                f_objEdbFolder.strFolderID, f_messageId, f_attachmentOffsetList, IPMClassType.Journal, f_attachmentFilter);
                        }

                        // The as-cast gives null when the folder built another kind of item;
                        // setting Journal_ID on null then throws and the catch makes the method
                        // return null.
                        f_objJournalItem = f_objGenericMessageItem as JournalItem;

                        f_objJournalItem.Journal_ID = p_objJournalId;
                        if (null != f_objEdbFolder)
                            f_objJournalItem.FolderPath = f_objEdbFolder.FolderPath;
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
                f_messageId = null;
                f_edbMsgOffset = null;
                f_objEdbFolder = null;
                f_attachmentFilter = null;
            }

            return f_objJournalItem;

        }

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="?"></param>
        /// <returns></returns>
        private NoteItem readNote(NoteID p_objNoteId, GetParams p_oGetParams)
        {
            // Same steps as readJournal, using the note map and the StickyNote item type. There is
            // no early return for a missing item; in that case the Note_ID assignment throws and
            // the catch still makes the result null.
            NoteItem f_objNoteItem = null;
            string f_messageId = string.Empty;
            string f_folderID = string.Empty;
            string f_MailboxID = string.Empty;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            GenericMessageItem f_objGenericMessageItem = null;
            System.Collections.ArrayList f_attachmentOffsetList = null;
            EdbFolder f_objEdbFolder = null;
            AttachFilterOptions f_attachmentFilter = null;
            try
            {
                if (null != p_oGetParams) f_attachmentFilter = p_oGetParams.AttachFilter;

                if (p_objNoteId != null)
                {
                    f_messageId = p_objNoteId.strNoteID;
                    f_folderID = ((GenericItemID)p_objNoteId).m_objFolderID.m_strFolderID;
                    f_MailboxID = ((GenericItemID)p_objNoteId).m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (m_appVariables.isStopEventRaised) return f_objNoteItem;

                    if (!String.IsNullOrEmpty(f_messageId)
                        && !String.IsNullOrEmpty(f_folderID) && !String.IsNullOrEmpty(f_MailboxID))
                    {
                        //to make sure to read mail data if already not read
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_messageId] as EdbEngine.EdbMessageOffset;
                        // The map is reached through the EdbNote type, so it is shared by every
                        // reader in the process rather than held per instance.
                        EdbNote.f_hshNoteMap[f_messageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (null != f_edbMsgOffset)
                            getMessageFromOffset(f_edbMsgOffset, f_messageId);

                        // to make sure mailbox and folders are read
                        f_objEdbFolder = findFolder(f_MailboxID, f_folderID);
                        if (null != f_objEdbFolder)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam p_objParam = new MsgParam();
                                // The NOTE selector tells GetGenericMessage which of the per-type
                                // maps it is working with.
                                f_objEdbFolder.GetGenericMessage(f_messageId, ref f_objGenericMessageItem, ref f_edbMsgOffset, ref f_attachmentOffsetList,
                                                                 ref p_objParam, ref EdbNote.f_hshNoteMap, enmHashMap.NOTE);
                            }
                        }

                        //embed check
                        checkEmbededAttachment(ref f_objGenericMessageItem, f_MailboxID);

                        if (null != f_objEdbFolder && null != f_attachmentOffsetList)
                        {
                            raiseAttachmentEventObj(f_objGenericMessageItem, p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                               f_objEdbFolder.strFolderID, f_messageId, f_attachmentOffsetList, IPMClassType.StickyNote, f_attachmentFilter);
                        }

                        f_objNoteItem = f_objGenericMessageItem as NoteItem;

                        f_objNoteItem.Note_ID = p_objNoteId;

                        if (null != f_objEdbFolder)
                            f_objNoteItem.FolderPath = f_objEdbFolder.FolderPath;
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
                f_messageId = null;
                f_edbMsgOffset = null;
                f_objEdbFolder = null;
                f_attachmentFilter = null;
            }

            return f_objNoteItem;

        }

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="p_objTaskId"></param>
        /// <returns></returns>
        private TaskItem readTask(TaskID p_objTaskId, GetParams p_oGetParams)
        {
            // Same steps as readJournal for tasks, with one addition: when GetParams carries an
            // email-style object filter, applyFilter decides whether the task is kept, and a
            // rejected task returns null before any attachment event is raised.
            TaskItem f_objTaskItem = null;
            string f_messageId = string.Empty;
            string f_folderID = string.Empty;
            string f_MailboxID = string.Empty;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            EdbFolder f_objEdbFolder = null;
            AttachFilterOptions f_attachmentFilter = null;
            GenericMessageItem f_objGenericMessageItem = null;
            System.Collections.ArrayList f_attachmentOffsetList = null;
            try
            {
                if (p_objTaskId != null)
                {
                    if (null != p_oGetParams) f_attachmentFilter = p_oGetParams.AttachFilter;

                    // The ID parts are read before the non-empty check; a TaskID whose folder ID
                    // is null throws here and the catch returns null.
                    f_messageId = p_objTaskId.strTaskID;
                    f_folderID = ((GenericItemID)p_objTaskId).m_objFolderID.m_strFolderID;
                    f_MailboxID = ((GenericItemID)p_objTaskId).m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (!String.IsNullOrEmpty(f_messageId)
                        && !String.IsNullOrEmpty(f_folderID) && !String.IsNullOrEmpty(f_MailboxID))
                    {
                        if (m_appVariables.isStopEventRaised) return f_objTaskItem;

                        //to make sure to read mail data if already not read
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_messageId] as EdbEngine.EdbMessageOffset;
                        // The task map is reached through the EdbTask type and shared by all
                        // readers in the process.
                        EdbTask.m_hshTaskMap[f_messageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (null != f_edbMsgOffset)
                            getMessageFromOffset(f_edbMsgOffset, f_messageId);

                        // to make sure mailbox and folders are read
                        f_objEdbFolder = findFolder(f_MailboxID, f_folderID);
                        if (null != f_objEdbFolder)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam p_objParam = new MsgParam();
                                f_objEdbFolder.GetGenericMessage(f_messageId, ref f_objGenericMessageItem, ref f_edbMsgOffset, ref f_attachmentOffsetList,
                                                                 ref p_objParam, ref EdbTask.m_hshTaskMap, enmHashMap.TASK);
                            }
                        }
                        if (null == f_objGenericMessageItem) return null;
                        #region check de filter
                        try
                        {
                            // The filter runs only when GetParams has an ObjectFilter with
                            // bIsEmailFilter set; applyFilter reports through its ref flag, and an
                            // exception inside it is logged and the task is kept.
                            if (null != p_oGetParams && null != p_oGetParams.ObjectFilter
                                && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool f_applyFilter = false;
                                SysReader2CommanMethods f_objSysReader2CommanMethods = new SysReader2CommanMethods();
                                f_objSysReader2CommanMethods.applyFilter(ref f_applyFilter, p_oGetParams, f_objGenericMessageItem, MailItemType.Task);
                                if (!f_applyFilter) return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {
                        }
                        #endregion
                        //embed check
                        checkEmbededAttachment(ref f_objGenericMessageItem, f_MailboxID);

                        if (null != f_objEdbFolder && null != f_attachmentOffsetList)
                        {
                            raiseAttachmentEventObj(f_objGenericMessageItem, p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                              f_objEdbFolder.strFolderID, f_messageId, f_attachmentOffsetList, IPMClassType.TaskItem, f_attachmentFilter);
                        }

                        f_objTaskItem = f_objGenericMessageItem as TaskItem;

                        f_objTaskItem.Task_ID = p_objTaskId;
                        if (null != f_objEdbFolder)
                            f_objTaskItem.FolderPath = f_objEdbFolder.FolderPath;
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
                f_messageId = null;
                f_edbMsgOffset = null;
                f_objEdbFolder = null;
                f_attachmentFilter = null;
            }

            return f_objTaskItem;

        }

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="p_objCalendarId"></param>
        /// <returns></returns>
        private AppointmentItem readCalendar(AppointmentID p_objCalendarId, GetParams p_oGetParams)
        {
            // Re-reads one appointment like readTask and then completes it: recurrence data is
            // expanded when RecurrenceState is present, start and end get time-zone handling,
            // attachments are raised, and in Export mode an ICS file is written to the destination
            // folder.
            AppointmentItem f_objAppointmentItem = null;
            string f_messageId = string.Empty;
            string f_folderID = string.Empty;
            string f_MailboxID = string.Empty;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            System.Collections.ArrayList f_attachmentOffsetList = null;
            EdbFolder f_objEdbFolder = null;
            AttachFilterOptions f_attachmentFilter = null;

            try
            {
                if (null != p_oGetParams) f_attachmentFilter = p_oGetParams.AttachFilter;

                if (p_objCalendarId != null)
                {

                    f_messageId = p_objCalendarId.strCalendarID;
                    f_folderID = ((GenericItemID)p_objCalendarId).m_objFolderID.m_strFolderID;
                    f_MailboxID = ((GenericItemID)p_objCalendarId).m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (m_appVariables.isStopEventRaised) return f_objAppointmentItem;

                    if (!String.IsNullOrEmpty(f_messageId)
                        && !String.IsNullOrEmpty(f_folderID) && !String.IsNullOrEmpty(f_MailboxID))
                    {
                        //to make sure to read mail data if already not read
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_messageId] as EdbEngine.EdbMessageOffset;
                        // The calendar map is reached through the EdbCalendar type and shared by
                        // all readers in the process.
                        EdbCalendar.m_hshCalendarMap[f_messageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (null != f_edbMsgOffset)
                            getMessageFromOffset(f_edbMsgOffset, f_messageId);

                        // to make sure mailbox and folders are read
                        f_objEdbFolder = findFolder(f_MailboxID, f_folderID);
                        if (null != f_objEdbFolder)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam p_objParam = new MsgParam();
                                f_objEdbFolder.GetGenericMessage(f_messageId, ref f_objGenericMessageItem, ref f_edbMsgOffset, ref f_attachmentOffsetList,
                                                                ref p_objParam, ref EdbCalendar.m_hshCalendarMap, enmHashMap.CALENDAR);
                            }
                        }
                        if (null == f_objGenericMessageItem) return null;
                        #region check de filter
                        try
                        {
                            if (null != p_oGetParams && null != p_oGetParams.ObjectFilter
                                && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool f_applyFilter = false;
                                SysReader2CommanMethods f_objSysReader2CommanMethods = new SysReader2CommanMethods();
                                // The Appointment item type is passed so applyFilter tests the
                                // fields that apply to calendar items.
                                f_objSysReader2CommanMethods.applyFilter(ref f_applyFilter, p_oGetParams, f_objGenericMessageItem, MailItemType.Appointment);
                                if (!f_applyFilter) return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {

                        }
                        #endregion
                        SysReader2CommanMethods f_objConversions = new SysReader2CommanMethods();
                        //embed check
                        checkEmbededAttachment(ref f_objGenericMessageItem, f_MailboxID);

                        f_objAppointmentItem = f_objGenericMessageItem as AppointmentItem;
                        // A non-null RecurrenceState is what marks the item as recurring;
                        // IsRecurring is set and setRecuurence called only in that case.
                        if (null != f_objAppointmentItem && null != f_objAppointmentItem.RecurrenceState)
                        {
                            f_objAppointmentItem.IsRecurring = true;
                            f_objConversions.setRecuurence(f_objAppointmentItem);
                        }

                        //timezone set for start and end
                        if (null != f_objAppointmentItem)
                            f_objConversions.setTimeZone(ref f_objAppointmentItem);

                        // Here the attachment events are raised from the AppointmentItem, not the
                        // generic item, and only when the folder was found and an offset list
                        // exists.
                        if (null != f_objEdbFolder && null != f_attachmentOffsetList)
                        {
                            raiseAttachmentEventObj(f_objAppointmentItem, p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                f_objEdbFolder.strFolderID, f_messageId, f_attachmentOffsetList, IPMClassType.Appointment, f_attachmentFilter);
                        }

                        if (null != f_objAppointmentItem) f_objAppointmentItem.Appointment_ID = p_objCalendarId;
                        if (null != f_objEdbFolder)
                            f_objAppointmentItem.FolderPath = f_objEdbFolder.FolderPath;

                        // ICS output needs both GetParams and Export mode; a plain read leaves the
                        // destination folder untouched.
                        if (null != p_oGetParams && null != f_objAppointmentItem)
                        {
                            if (p_oGetParams.EnumMode.Equals(Mode.Export))
                            {
                                f_objConversions = new SysReader2CommanMethods();
                                f_objConversions.CreateIcsFile(ref f_objAppointmentItem, m_strDestFolderPath);
                                f_objConversions = null;
                            }
                        }
                        f_objConversions = null;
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
                f_messageId = null;
                f_edbMsgOffset = null;
                f_objEdbFolder = null;
                f_attachmentFilter = null;
            }

            return f_objAppointmentItem;

        }

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="p_objContactId"></param>
        /// <returns></returns>
        private ContactItem readContact(ContactID p_objContactId, GetParams p_oGetParams)
        {
            // Same steps as readJournal for contacts; the folder path goes into the contact's
            // FoldePath member.
            ContactItem f_objContactItem = null;
            string f_messageId = string.Empty;
            string f_folderID = string.Empty;
            string f_MailboxID = string.Empty;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            GenericMessageItem f_objGenericMessageItem = null;
            System.Collections.ArrayList f_attachmentOffsetList = null;
            EdbFolder f_objEdbFolder = null;
            AttachFilterOptions f_attachmentFilter = null;

            try
            {
                if (null != p_oGetParams) f_attachmentFilter = p_oGetParams.AttachFilter;

                if (p_objContactId != null)
                {
                    f_messageId = p_objContactId.strContactID;
                    f_folderID = ((GenericItemID)p_objContactId).m_objFolderID.m_strFolderID;
                    f_MailboxID = ((GenericItemID)p_objContactId).m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (m_appVariables.isStopEventRaised) return f_objContactItem;

                    if (!String.IsNullOrEmpty(f_messageId)
                        && !String.IsNullOrEmpty(f_folderID) && !String.IsNullOrEmpty(f_MailboxID))
                    {
                        //to make sure to read mail data if already not read
                        f_edbMsgOffset = m_masterMessageOffsetHash[f_messageId] as EdbEngine.EdbMessageOffset;

                        // The contact map is reached through the EdbContact type and shared by all
                        // readers in the process.
                        EdbContact.m_hshContactMap[f_messageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        if (null != f_edbMsgOffset)
                            getMessageFromOffset(f_edbMsgOffset, f_messageId);

                        // to make sure mailbox and folders are read
                        f_objEdbFolder = findFolder(f_MailboxID, f_folderID);
                        if (null != f_objEdbFolder)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam p_objParam = new MsgParam();
                                f_objEdbFolder.GetGenericMessage(f_messageId, ref f_objGenericMessageItem, ref f_edbMsgOffset, ref f_attachmentOffsetList,
                                                                ref p_objParam, ref EdbContact.m_hshContactMap, enmHashMap.CONTACT);
                            }
                        }
                        if (null == f_objGenericMessageItem) return null;

                        //embed check
                        checkEmbededAttachment(ref f_objGenericMessageItem, f_MailboxID);

                        if (null != f_objEdbFolder && null != f_attachmentOffsetList)
                        {
                            raiseAttachmentEventObj(f_objGenericMessageItem, p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                f_objEdbFolder.strFolderID, f_messageId, f_attachmentOffsetList, IPMClassType.Contact, f_attachmentFilter);
                        }

                        f_objContactItem = f_objGenericMessageItem as ContactItem;
                        f_objContactItem.Contact_ID = p_objContactId;
                        if (null != f_objEdbFolder)
                            f_objContactItem.FoldePath = f_objEdbFolder.FolderPath;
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
                f_messageId = null;
                f_edbMsgOffset = null;
                f_objEdbFolder = null;
                f_attachmentFilter = null;
            }
            return f_objContactItem;


        }

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        private Mail readMail(MailID p_objMailId, GetParams p_oGetParams)
        {
            // Re-reads one mail for GetMail: it flags the id in the shared message map, reads from
            // the recorded offset, builds the item in its folder, applies the object filter, sets
            // the folder type on the caller's MailID, unwraps embedded mails, raises attachment
            // events and, when no EML exists yet and either no GetParams is given or the mode is
            // Export, writes one. Null is returned on a stop, an empty ID part, filter rejection
            // or any failure.
            Mail f_objMail = null;
            string f_strEMLFilePath = string.Empty;
            string f_messageId = string.Empty;
            string f_folderID = string.Empty;
            string f_MailboxID = string.Empty;
            EdbFolder f_objEdbFolder = null;
            AttachFilterOptions f_attachmentFilter = null;

            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMsgOffset = null;
            System.Collections.ArrayList f_attachmentOffsetList = null;

            try
            {
                if (null != p_objMailId)
                {
                    if (null != p_oGetParams) f_attachmentFilter = p_oGetParams.AttachFilter;

                    f_messageId = p_objMailId.m_strMailID;
                    f_folderID = ((GenericItemID)p_objMailId).m_objFolderID.m_strFolderID;
                    f_MailboxID = ((GenericItemID)p_objMailId).m_objFolderID.m_objMailboxId.m_strMailboxID;

                    if (m_appVariables.isStopEventRaised) return f_objMail;

                    if (!String.IsNullOrEmpty(f_messageId) && !String.IsNullOrEmpty(f_folderID) && !String.IsNullOrEmpty(f_MailboxID))
                    {
                        //to make sure to read mail data if already not read
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap[f_messageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }

                        f_edbMsgOffset = m_masterMessageOffsetHash[f_messageId] as EdbEngine.EdbMessageOffset;
                        bool f_blnReadStatus = false;
                        // The offset read runs only for ids recorded in m_masterMessageOffsetHash;
                        // GetGenericMessage is called whether that read succeeded or not.
                        if (null != f_edbMsgOffset)
                            f_blnReadStatus = getMessageFromOffset(f_edbMsgOffset, f_messageId);

                        // to make sure mailbox and folders are read
                        f_objEdbFolder = findFolder(f_MailboxID, f_folderID);
                        if (null != f_objEdbFolder)
                        {
                            lock (m_appVariables.lock_hshMessageMap)
                            {
                                MsgParam p_objParam = new MsgParam();
                                f_objEdbFolder.GetGenericMessage(f_messageId, ref f_objGenericMessageItem, ref f_edbMsgOffset, ref f_attachmentOffsetList,
                                                                ref p_objParam, ref m_appVariables.m_hshMessageMap, enmHashMap.MAIL);
                            }
                        }
                        if (null == f_objGenericMessageItem) return null;
                        #region check de filter
                        try
                        {
                            if (null != p_oGetParams && null != p_oGetParams.ObjectFilter
                                && p_oGetParams.ObjectFilter.bIsEmailFilter)
                            {
                                bool f_applyFilter = false;
                                SysReader2CommanMethods f_objSysReader2CommanMethods = new SysReader2CommanMethods();
                                f_objSysReader2CommanMethods.applyFilter(ref f_applyFilter, p_oGetParams, f_objGenericMessageItem, MailItemType.Mail);
                                if (!f_applyFilter) return null;
                            }
                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + "[GetMail:ApplyFilter]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        }
                        finally
                        {

                        }
                        #endregion


                        // EML files are named destination\<reader GUID>_<message id>.eml, the same
                        // pattern processMail uses during a scan, so a file written while scanning
                        // is found by the File.Exists check below and not written again.
                        f_strEMLFilePath = m_strDestFolderPath + "\\" + m_ReaderGuid.ToString() + "_" + f_messageId + ".eml";

                        #region Raise mail event


                        // A second stop check sits after the filter, before any file or event work
                        // starts.
                        if (m_appVariables.isStopEventRaised) return f_objMail;
                        if (f_objEdbFolder != null)
                        {
                            // The folder's container class sets m_FolderType on the FolderID
                            // inside the caller's MailID, with the same mapping as
                            // raiseFolderEvent; any class not listed becomes Unidentified.
                            switch (f_objEdbFolder.strContainerClass)
                            {
                                case "IPF.Appointment":
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Appointment;
                                    break;
                                case "IPF.Contact":
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Contact;
                                    break;
                                case "IPF.Journal":
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Journal;
                                    break;
                                case "IPF.StickyNote":
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Notes;
                                    break;
                                case "IPF.Task":
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Tasks;
                                    break;
                                case "IPF.Note":
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Email;
                                    break;
                                default:
                                    ((GenericItemID)p_objMailId).m_objFolderID.m_FolderType = (int)FolderType.Unidentified;
                                    break;
                            }
                        }

                        //embed check
                        checkEmbededAttachment(ref f_objGenericMessageItem, f_MailboxID);
                        // Mail uses raiseAttachmentEvent, whose AttachmentIDs carry no item type.
                        // checkEmbededAttachment must have run just before, because the raiser
                        // reads m_embededAttachmentOffset and casts embedded messages to Mail.
                        if (null != f_attachmentOffsetList)
                            raiseAttachmentEvent(ref f_objGenericMessageItem, p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID,
                                f_objEdbFolder.strFolderID, f_messageId, f_attachmentOffsetList, f_attachmentFilter);

                        // An existing EML file is kept as it is; otherwise one is written when
                        // there are no GetParams (the plain GetMail path) or the mode is Export.
                        if (!File.Exists(f_strEMLFilePath))
                        {
                            bool blnGenerateEml = false;
                            if (null == p_oGetParams) blnGenerateEml = true;
                            if (null != p_oGetParams && p_oGetParams.EnumMode.Equals(Mode.Export))
                                blnGenerateEml = true;

                            if (blnGenerateEml)
                            {
                                Mail f_objTempMail = f_objGenericMessageItem as Mail;
                                MailManipulator f_objMailManipulator = new MailManipulator();
                                if (f_objTempMail != null) f_objMailManipulator.convertEmailItemToEml(ref f_objTempMail, f_strEMLFilePath, m_strDestFolderPath);
                            }
                        }
                        // The caller's MailID, the EML path (stored even when no file was written)
                        // and the folder path are set on the returned mail.
                        f_objMail = f_objGenericMessageItem as Mail;
                        f_objMail.m_objMailID = p_objMailId;
                        f_objMail.m_strEMLFilePath = f_strEMLFilePath;
                        f_objMail.m_strFolderPath = f_objEdbFolder.FolderPath;
                        #endregion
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
                f_messageId = null;
                f_edbMsgOffset = null;
                f_objEdbFolder = null;
                f_attachmentFilter = null;
            }
            return f_objMail;
        }

        /// <summary>
        /// Implements all messages.
        /// </summary>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        public Mail GetMail(MailID p_objMailId)
        {
            Mail f_objMail = null;


            // Plain IReader read: with no GetParams no object or attachment filter applies, and an
            // EML file is written if it does not exist yet.
            f_objMail = readMail(p_objMailId, null);

            return f_objMail;
        }

        /// <summary>
        /// Implement GetMailList.
        /// </summary>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        public UInt32 GetMailList(MailID[] p_objMailId)
        {
            // Reads each ID with GetMail and passes non-null mails to eGetMail, counting only
            // mails actually handed to a subscriber. The stop flag is checked after each read, so
            // a mail read just as a stop arrives is not raised. A failure on one ID is logged and
            // the loop goes on.
            UInt32 f_ui32MailCount = 0;
            try
            {
                if (p_objMailId != null && p_objMailId.Length > 0)
                {
                    foreach (MailID memberItemID in p_objMailId)
                    {
                        try
                        {
                            if (null != memberItemID)
                            {
                                Mail f_objMail = GetMail(memberItemID);
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }

                                if (null != f_objMail)
                                {
                                    if (null != eGetMail)
                                    {
                                        eGetMail(f_objMail);
                                        f_ui32MailCount++;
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
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                return 0;
            }
            finally
            {
            }

            return f_ui32MailCount;
        }

        /// <summary>
        /// Process FolderItems calls
        /// </summary>
        /// <param name="p_oGetparams"></param>
        /// <param name="p_objFolderIds"> folders are fecthed</param>             
        /// <returns></returns>
        private UInt32 processFolderItems(FolderID p_objFolderIds, GetParams p_oGetparams)
        {
            // Shared body of both GetFolderItems overloads: it finds the folder in the scan model,
            // reads its items through getFolder, then raises eFolderItemsCompletion with the
            // folder ID and count. The completion event fires even when the folder is not found,
            // with a count of 0, and a full garbage collection follows every folder.
            EdbFolder f_objFolder = null;
            UInt32 f_uintFolderCnt = 0;
            ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
            try
            {
                if (null != p_objFolderIds)
                {
                    //to get the folder fetched from all folders in the mailbox;
                    f_objFolder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID, p_objFolderIds.m_strFolderID);

                    if (null != f_objFolder)
                    {
                        // getFolder takes its folder wrapped in ThreadParams, the same wrapper
                        // readFolderMessages expects.
                        ThreadParams objThreadParams = new ThreadParams(f_objFolder);
                        f_uintFolderCnt = getFolder(objThreadParams, p_oGetparams);
                    }
                }
                objFolderCompletion.m_objFolderID = p_objFolderIds;
                objFolderCompletion.m_uiFolderItemsCnt = f_uintFolderCnt;
                if (null != eFolderItemsCompletion)
                    eFolderItemsCompletion(objFolderCompletion);

                GC.Collect();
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
            return f_uintFolderCnt;
        }

        /// <summary>
        /// Implement Get FolderItems.
        /// </summary>
        /// <param name="p_objFolderIds"> folders are fecthed</param>             
        /// <returns></returns>
        public UInt32 GetFolderItems(FolderID p_objFolderIds)
        {
            // IReader entry point: the same as the GetParams overload with null params, so no
            // object or attachment filter from GetParams applies.
            UInt32 f_uintFolderCnt = 0;
            try
            {
                f_uintFolderCnt = processFolderItems(p_objFolderIds, null);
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
            return f_uintFolderCnt;
        }

        /// <summary>
        /// locate folder in edb file
        /// </summary>
        /// <param name="p_mailboxID"></param>
        /// <param name="p_folderID"></param>
        /// <returns></returns>
        private EdbFolder findFolder(string p_mailboxID, string p_folderID)
        {
            // Looks a folder up in the model built by Scan and returns null when the mailbox or
            // folder is unknown; an unknown mailbox makes the cast lookup throw, which is logged.
            EdbFolder f_objFolder = null;
            try
            {
                // For a public-store scan the mailbox id is not used: the loop takes only the
                // first entry of hshEDBPublicFolder and looks the folder up there.
                if (m_appVariables.isPublicFolderScan)
                {
                    foreach (DictionaryEntry entry in m_appVariables.hshEDBPublicFolder)
                    {
                        EDBPublicFolder objPublicFolder = (EDBPublicFolder)entry.Value;
                        f_objFolder = (EdbFolder)objPublicFolder.PublicFolders[p_folderID];
                        break;
                    }
                }
                else
                {
                    EdbMailbox objMailbox = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
                    f_objFolder = (EdbFolder)objMailbox.MailBoxFolders[p_folderID];
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }

            return f_objFolder;
        }

        /// <summary>
        /// process task messages
        /// </summary>
        /// <param name="p_messagesFound"> process task call </param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        private UInt32 processMsgTask(DataTable p_messagesFound,
              string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Turns a folder's item rows into TaskIDs, using the first column of each row as the
            // message id, and hands the array to GetTaskList, which re-reads and raises each task.
            // processMsgJournal, processMsgStickyNote, processMsgCalendar, processMsgContact and
            // processMsgMail follow the same pattern with their own ID types.
            UInt32 f_ui32TaskCnt = 0;
            TaskID[] p_objTaskIds = null;
            object[] obj = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return f_ui32TaskCnt;
                // The array is sized from the row count; a stop during the loop breaks out, and
                // the check after it returns 0 before a partly filled array is passed on.
                p_objTaskIds = new TaskID[p_messagesFound.Rows.Count];
                int i = 0;
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    obj = null;
                    obj = dr.ItemArray;
                    // obj[0] is the message id column; a DBNull value gives an empty string, and
                    // readTask then returns null for that id.
                    p_objTaskIds[i++] = new TaskID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, obj[0].ToString());
                }
                if (m_appVariables.isStopEventRaised) return f_ui32TaskCnt;
                // The result is GetTaskList's count, which includes only tasks delivered to an
                // eventTaskFound subscriber.
                f_ui32TaskCnt = GetTaskList(p_oGetParams, p_objTaskIds);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                p_objTaskIds = null;
                obj = null;
            }

            return f_ui32TaskCnt;
        }
        /// <summary>
        /// Process journal messages in the folder
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        private UInt32 processMsgJournal(DataTable p_messagesFound,
              string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Journal counterpart of processMsgTask; the JournalIDs go to GetJournalList.
            UInt32 f_ui32JourCnt = 0;
            JournalID[] p_objJournalIds = null;
            object[] obj = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return f_ui32JourCnt;
                p_objJournalIds = new JournalID[p_messagesFound.Rows.Count];
                int i = 0;
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    obj = null;
                    obj = dr.ItemArray;
                    p_objJournalIds[i++] = new JournalID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, obj[0].ToString());
                }
                if (m_appVariables.isStopEventRaised) return f_ui32JourCnt;
                f_ui32JourCnt = GetJournalList(p_oGetParams, p_objJournalIds);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                p_objJournalIds = null;
                obj = null;
            }

            return f_ui32JourCnt;
        }

        /// <summary>
        /// Process sticky note messages in the folder
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        private UInt32 processMsgStickyNote(DataTable p_messagesFound,
              string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Note counterpart of processMsgTask; the NoteIDs go to GetNoteList.
            UInt32 f_ui32JourCnt = 0;
            NoteID[] p_objNoteIds = null;
            object[] obj = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return f_ui32JourCnt;
                p_objNoteIds = new NoteID[p_messagesFound.Rows.Count];
                int i = 0;
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    obj = null;
                    obj = dr.ItemArray;
                    p_objNoteIds[i++] = new NoteID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, obj[0].ToString());
                }
                if (m_appVariables.isStopEventRaised) return f_ui32JourCnt;
                f_ui32JourCnt = GetNoteList(p_oGetParams, p_objNoteIds);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                p_objNoteIds = null;
                obj = null;
            }

            return f_ui32JourCnt;
        }

        /// <summary>
        /// Process calendar messages in the folder
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        private UInt32 processMsgCalendar(DataTable p_messagesFound,
              string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Calendar counterpart of processMsgTask; GetCalendarList reads each item through
            // readCalendar, so Export mode also writes ICS files.
            UInt32 f_ui32CalCnt = 0;
            AppointmentID[] p_objAppointmentIds = null;
            object[] obj = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return f_ui32CalCnt;
                p_objAppointmentIds = new AppointmentID[p_messagesFound.Rows.Count];
                int i = 0;
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    obj = null;
                    obj = dr.ItemArray;
                    p_objAppointmentIds[i++] = new AppointmentID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, obj[0].ToString());
                }
                if (m_appVariables.isStopEventRaised) return f_ui32CalCnt;
                f_ui32CalCnt = GetCalendarList(p_oGetParams, p_objAppointmentIds);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                p_objAppointmentIds = null;
                obj = null;
            }

            return f_ui32CalCnt;
        }

        /// <summary>
        /// Process contact messages in the folder
        /// </summary>
        /// <param name="p_messagesFound"></param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        private UInt32 processMsgContact(DataTable p_messagesFound,
              string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Contact counterpart of processMsgTask; the ContactIDs go to GetContactList.
            UInt32 f_ui32ContactCnt = 0;
            ContactID[] p_objContactIds = null;
            object[] obj = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return f_ui32ContactCnt;
                p_objContactIds = new ContactID[p_messagesFound.Rows.Count];
                int i = 0;
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    obj = null;
                    obj = dr.ItemArray;
                    p_objContactIds[i++] = new ContactID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, obj[0].ToString());
                }
                if (m_appVariables.isStopEventRaised) return f_ui32ContactCnt;
                f_ui32ContactCnt = GetContactList(p_oGetParams, p_objContactIds);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                p_objContactIds = null;
                obj = null;
            }

            return f_ui32ContactCnt;
        }

        /// <summary>
        /// process email messages
        /// </summary>
        /// <param name="p_messagesFound"> messages in the folder</param>
        /// <param name="p_sMailboxId"></param>
        /// <param name="p_sFolderId"></param>
        /// <param name="p_oGetParams"></param>
        private UInt32 processMsgMail(DataTable p_messagesFound,
              string p_sMailboxId, string p_sFolderId, GetParams p_oGetParams)
        {
            // Mail counterpart of processMsgTask; the IDs go to the GetParams overload of
            // GetMailList when params are given, otherwise to the IReader overload, which reads
            // without filters.
            UInt32 f_ui32MailCount = 0;
            MailID[] p_objMemberMailIds = null;
            object[] obj = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return f_ui32MailCount;
                p_objMemberMailIds = new MailID[p_messagesFound.Rows.Count];
                int i = 0;
                foreach (DataRow dr in p_messagesFound.Rows)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    obj = null;
                    obj = dr.ItemArray;
                    p_objMemberMailIds[i++] = new MailID(m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, obj[0].ToString());
                }
                if (m_appVariables.isStopEventRaised) return f_ui32MailCount;
                if (null != p_oGetParams)
                    f_ui32MailCount = GetMailList(p_oGetParams, p_objMemberMailIds);
                else
                    f_ui32MailCount = GetMailList(p_objMemberMailIds);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message + " [ProcessMsgMail :] ");
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                p_objMemberMailIds = null;
                obj = null;
            }

            return f_ui32MailCount;
        }

        /// <summary>
        /// Reads the items of a folder and raises events for them.
        /// </summary>
        /// <param name="p_threadData"></param>
        private UInt32 getFolder(object p_threadData, GetParams p_oGetParams)
        {
            // Processes one folder's items in one of two ways. If the folder already holds an item
            // table (m_dtabItems with rows), the rows become IDs and each item is re-read through
            // the matching processMsg* method, chosen by container class and allowed only by the
            // matching flag of m_oScanObject. Otherwise the items are read straight from the file
            // by readFolderMessages. With no m_oScanObject the first path processes nothing.
            ThreadParams p_treadData = (ThreadParams)p_threadData;
            EdbFolder objFolder = p_treadData.edbFolder;
            UInt32 mailProcessedCnt = 0;
            try
            {
                if (null != objFolder)
                {
                    if (m_appVariables.isStopEventRaised) return mailProcessedCnt;
                    if (objFolder.m_dtabItems != null && objFolder.m_dtabItems.Rows.Count > 0)
                    {
                        // A folder with no container class is handled as a mail folder; a class
                        // not listed in the switch processes nothing and the count stays 0.
                        if (!String.IsNullOrEmpty(objFolder.strContainerClass))
                        {
                            switch (objFolder.strContainerClass)
                            {
                                case "IPF.Note":
                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bMail)
                                    {
                                        mailProcessedCnt = processMsgMail(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Appointment":
                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bCalendar)
                                    {
                                        mailProcessedCnt = processMsgCalendar(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Contact":
                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bContact)
                                    {
                                        mailProcessedCnt = processMsgContact(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.StickyNote":
                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bNote)
                                    {
                                        mailProcessedCnt = processMsgStickyNote(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Journal":
                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bJournal)
                                    {
                                        mailProcessedCnt = processMsgJournal(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                                case "IPF.Task":
                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bTask)
                                    {
                                        mailProcessedCnt = processMsgTask(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bMail)
                            {
                                mailProcessedCnt = processMsgMail(objFolder.m_dtabItems, objFolder.strMailboxId, objFolder.strFolderID, p_oGetParams);
                            }
                        }
                    }
                    else
                    {
                        // In Export mode the shared EML flag is switched on before
                        // readFolderMessages; nothing in this class switches it off again, so it
                        // stays on for later reads by this reader.
                        if (null != p_oGetParams)
                            if (p_oGetParams.EnumMode.Equals(Mode.Export)) m_appVariables.m_generateEmlFile = true;
                        ThreadParams objThreadData = new
                                    ThreadParams(objFolder);
                        mailProcessedCnt = readFolderMessages(objThreadData);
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
            }
            return mailProcessedCnt;
        }

        /// <summary>
        /// Asks the table that holds a message to re-read it from its recorded offset. The offset's
        /// table name maps to a table number through m_hshTabNameMap, and that number to the
        /// EdbTable in m_hshEDBTable. Returns false on a pending stop, on an unknown table name
        /// (the unboxing cast then throws and is logged) or on any other failure.
        /// </summary>
        private bool getMessageFromOffset(EdbEngine.EdbMessageOffset p_edbMsgOffset, string p_messageId)
        {
            try
            {

                if (m_appVariables.isStopEventRaised) return false;

                Int32 tableName = (Int32)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
                EdbTable msgTable = (EdbTable)m_appVariables.m_hshEDBTable[tableName];

                // A fresh MsgParam is attached to the table for this read, replacing whatever the
                // previous read left on it.
                MsgParam p_objParam = new MsgParam();
                msgTable.m_objParam = p_objParam;

                if (null != msgTable)
                    return msgTable.getMessageFromOffset(p_edbMsgOffset);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return false;
        }
        #endregion messageid function

        #region Reader basics

        /// <summary>
        /// Get the reader subtype
        /// </summary>
        /// <returns>list of subtypes</returns>
        public string GetReaderSubType()
        {
            return "2013";
        }
        /// <summary>
        /// Gets the ThumbPrint for the Reader Object
        /// </summary>
        /// <returns>GUID</returns>
        public Guid GetReaderGuid()
        {
            return m_ReaderGuid;
        }

        #endregion Reader basics

        #region IReader2 function

        /// <summary>
        /// Scan the .EDB file and create .EDB virtual file system.
        /// </summary>
        /// <param name="p_objScanParams">ScanParams instance containing the specification for the scan operation.</param>
        /// <returns>boolean indicating success or failure.</returns>
        public bool Scan(ScanParams p_objScanParams)
        {
            // Builds the in-memory model of the .EDB and raises mailbox and folder events. Both
            // modes need a destination folder and first copy m_strEdbPath, the thread count, the
            // attachment filter and the scan-object flags into the shared state. An advance scan
            // lets EdbHelper process the file, then walks folders and reads every folder's items
            // at once; a normal scan reads the system table, decides between public and private
            // store, loads mailbox and folder tables and walks folders without reading items.
            // Errors are logged and reported as false.
            bool f_blnisSuccess = false;

            SysReader2CommanMethods comanMethods = null;
            Hashtable f_tblNodes = null;
            scanObject f_objScanObject = null;

            try
            {
                // Without a destination folder nothing is read and the scan fails at once.
                if (string.IsNullOrEmpty(m_strDestFolderPath)) return false;

                m_appVariables.m_strEdbPath = m_strEdbPath;
                m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;

                comanMethods = new SysReader2CommanMethods();
                f_objScanObject = new scanObject();
                m_AttachFilter = null;
                if (null != p_objScanParams.m_objGetParams) m_AttachFilter = p_objScanParams.m_objGetParams.AttachFilter;

                // The scan object list is reduced to one scanObject whose flags (m_bMail,
                // m_bCalendar, m_bContact and so on) decide which container classes getFolder and
                // readFolderMessages process later.
                comanMethods.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref f_objScanObject);
                m_appVariables.m_oScanObject = f_objScanObject;
                comanMethods = null;

                // Export mode switches on EML generation for the items raised from now on; other
                // modes leave the flag as it was.
                if (p_objScanParams.m_objMode == Mode.Export) m_appVariables.m_generateEmlFile = true;
                if (p_objScanParams.m_objScanType == ScanType.AdvanceScan)
                {
                    m_appVariables.m_bIsAdvanceScan = true;


                    // EdbHelper progress is forwarded to eGetPercentage; a handler is added on
                    // every advance Scan call.
                    m_objHelper.updateScanStatus += new EdbHelper.ScanStatusUpdateHandler(this.EdbEngine_UpdateScanStatus);
                    // Only on success are folders walked with item reading, which first counts all
                    // folders so readFoldersForAdvanceScan can report progress from 50 up to 100
                    // percent; a failed advance scan returns false without raising any folder
                    // event.
                    if (m_objHelper.ProcessAdvanceScan())
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Before folder operation in advance scan");
                        f_blnisSuccess = true;
                        readMailboxFolders(m_appVariables.isPublicFolderScan, true, false, null);

                        if (null != eGetPercentage)
                            eGetPercentage(100);

                        GC.Collect();
                    }
                    else
                    {
                        f_blnisSuccess = false;
                    }
                }
                else
                {
                    #region MSysObjects
                    // The system object table is read from the fixed root page 4; a normal scan
                    // then reports 40 percent.
                    EdbTable objSysTableInfo = new EdbTable(m_appVariables);
                    objSysTableInfo.m_strTableName = "MSysObjects";
                    objSysTableInfo.m_i32RootPgNo = 4;
                    objSysTableInfo.ReadTable(true);
                    if (null != eGetPercentage)
                        eGetPercentage(40);
                    #endregion

                    #region Determine whether the edb is public stores or mailbox stores
                    // After the system table read, the absence of a "Mailbox" table name in
                    // m_hshTabNameMap marks the store as public; its presence means a private
                    // store with mailboxes.
                    if (!m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        m_appVariables.isPublicFolderScan = true;
                    else
                        m_appVariables.isPublicFolderScan = false;
                    #endregion

                    // read the public store
                    if (m_appVariables.isPublicFolderScan)
                    {
                        #region Load Folder Table
                        EDBPublicFolder objEdbPublicFolder = new EDBPublicFolder(m_appVariables);
                        // The public store is kept under key 0, the key that GetAllMailBoxes,
                        // findFolder and readMailboxFolders read.
                        m_appVariables.hshEDBPublicFolder[0] = objEdbPublicFolder;
                        #endregion
                    }

                    if (!m_appVariables.isPublicFolderScan)
                    {
                        #region Load Mailboxes
                        // The Mailbox table is found by name, then by table number, and read;
                        // hshMailbox is checked right after and its size is logged.
                        if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                        {
                            int mailboxTabNumber = (int)m_appVariables.m_hshTabNameMap["Mailbox"];
                            if (m_appVariables.m_hshEDBTable.ContainsKey(mailboxTabNumber))
                            {
                                EdbTable f_mailboxTable = (EdbTable)m_appVariables.m_hshEDBTable[mailboxTabNumber];
                                f_mailboxTable.ReadTable(true);
                            }
                        }
                        else
                        {
                            throw new EdbException(0xE0000033, "Could find Mailbox repository");
                        }

                        if (m_appVariables.hshMailbox.Count == 0)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("No Mailboxes found");
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Mailboxes " + m_appVariables.hshMailbox.Count.ToString());
                        }

                        #endregion

                    }

                    if (null != eGetPercentage)
                        eGetPercentage(60);

                    #region Load Folders
                        // Each mailbox's folder table is named "Folder_" plus its mailbox id, so
                        // id "a1" gives "Folder_a1"; a mailbox whose table is missing from either
                        // map is skipped without a message.
                        if (m_appVariables.hshMailbox.Count > 0)
                        {
                            foreach (string f_MailBoxKey in m_appVariables.hshMailbox.Keys)
                            {
                                EdbMailbox objEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[f_MailBoxKey];
                                string tableName = "Folder_" + objEdbMailbox.strMailBoxId;
                                if (m_appVariables.m_hshTabNameMap.ContainsKey(tableName))
                                {
                                    int edbTableRootPage = (int)m_appVariables.m_hshTabNameMap[tableName];
                                    if (m_appVariables.m_hshEDBTable.ContainsKey(edbTableRootPage))
                                    {
                                        EdbTable f_mailboxTable = (EdbTable)m_appVariables.m_hshEDBTable[edbTableRootPage];
                                        f_mailboxTable.ReadTable(true);
                                    }
                                }
                            }
                        }
                        else if (m_appVariables.isPublicFolderScan)
                        {
                            // A public store with no mailboxes reads its single "Folders" table
                            // instead; if that name is absent an EdbException ends the scan with
                            // false.
                            if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders"))
                            {
                                int mailboxTabNumber = (int)m_appVariables.m_hshTabNameMap["Folders"];
                                if (m_appVariables.m_hshEDBTable.ContainsKey(mailboxTabNumber))
                                {
                                    EdbTable f_edbPublicTable = (EdbTable)m_appVariables.m_hshEDBTable[mailboxTabNumber];
                                    f_edbPublicTable.ReadTable(true);
                                }
                            }
                            else
                            {
                                throw new EdbException(0xE0000065, "Could find Folder repository");
                            }
                        }
                    #endregion

                    #region Read Mailboxes and Folders

                    // Folder events are raised now without item reading; items are read later on
                    // request through GetFolderItems.
                    readMailboxFolders(m_appVariables.isPublicFolderScan, false, false, null);

                    #endregion Read Mailboxes and Folders

                    // A normal scan reports 40 after the system table, 60 after the mailboxes and
                    // 100 here; a failure before this point returns false without reaching 100.
                    if (null != eGetPercentage)
                        eGetPercentage(100);
                    f_blnisSuccess = true;
                }

            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                f_blnisSuccess = false;
            }
            finally
            {
            }

            return f_blnisSuccess;
        }
        /// <summary>
        /// Walks the folder trees held in m_appVariables and raises eGetMailbox and eGetFolder,
        /// with paths built as \\Store\Folder\Subfolder. In an advance scan it first counts all
        /// folders for progress and then reads each folder's items as the folder is reached. With
        /// p_isDeserializeCall set, mailbox events are skipped and a private store walks only the
        /// mailbox keyed by p_mailboxKey; GetAllFolders uses this to re-raise one mailbox's
        /// folders.
        /// </summary>
        public void readMailboxFolders(bool p_isPublicStore, bool p_isAdvanceScan,bool p_isDeserializeCall,string p_mailboxKey)
        {
            EDBPublicFolder objEdbPublicFolder = null;
            Mailbox oMailbox = null;
            EdbFolder f_objEdbFolder = null;
            EdbFolder f_objEdbFolderSFG = null;

            try
            {
                if (m_appVariables.isStopEventRaised) return;

                // The total must be known before any folder is read, since
                // readFoldersForAdvanceScan divides by it.
                if (p_isAdvanceScan)
                    getTotalFolderCount(p_isPublicStore);

                if (p_isPublicStore)
                {
                    try
                    {
                        objEdbPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (null != objEdbPublicFolder)
                        {

                            if (m_appVariables.isStopEventRaised) return;
                            //raise Mailbox Event
                            if (!p_isDeserializeCall)
                            {
                                if (null != eGetMailbox)
                                {
                                    oMailbox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), objEdbPublicFolder.strPublicFolderId),
                                        objEdbPublicFolder.Name);
                                    oMailbox.m_isPublicStore = true;
                                    eGetMailbox(oMailbox);
                                }
                            }

                            // Both fixed top-level folder keys must exist, and their absence is
                            // logged as missing IPM and NON_IPM folders; if either is missing no
                            // folder event is raised for the public store at all.
                            if (!objEdbPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("IPM Folder not found.");
                                return;
                            }
                            if (!objEdbPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("NON_IPM Folder not found.");
                                return;
                            }

                            f_objEdbFolder = (EdbFolder)objEdbPublicFolder.PublicFolders["0100000000000006"];
                            // Top-level public folders sit directly under the store name: store
                            // "Public" with folder "Top" gives \\Public\Top.
                            f_objEdbFolder.FolderPath = "\\\\" + objEdbPublicFolder.Name + "\\" + f_objEdbFolder.strFolderName;
                            // The store's own id is passed as the parent id, so top-level folders
                            // appear as children of the store.
                            raiseFolderEvent(f_objEdbFolder, objEdbPublicFolder.strPublicFolderId,
                                objEdbPublicFolder.Name, objEdbPublicFolder.strPublicFolderId);

                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(f_objEdbFolder);

                            // Subfolders are walked depth-first after their parent's event, so a
                            // handler always sees a folder before its children.
                            addSubNodesForPublicFolders(@f_objEdbFolder.FolderPath, ref f_objEdbFolder.alistSubFolderIds,
                                f_objEdbFolder.strFolderID, ref objEdbPublicFolder, p_isAdvanceScan);

                            // The second fixed folder gets the same treatment: path under the
                            // store name, event, optional item read, then its subtree.
                            f_objEdbFolderSFG = (EdbFolder)objEdbPublicFolder.PublicFolders["0100000000000009"];
                            f_objEdbFolderSFG.FolderPath = "\\\\" + objEdbPublicFolder.Name + "\\" + f_objEdbFolderSFG.strFolderName;
                            raiseFolderEvent(f_objEdbFolderSFG, objEdbPublicFolder.strPublicFolderId,
                                objEdbPublicFolder.Name, objEdbPublicFolder.strPublicFolderId);

                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(f_objEdbFolderSFG);

                            addSubNodesForPublicFolders(@f_objEdbFolderSFG.FolderPath, ref f_objEdbFolderSFG.alistSubFolderIds,
                                f_objEdbFolderSFG.strFolderID, ref objEdbPublicFolder, p_isAdvanceScan);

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
                    // read the each mailbox.
                    if (!p_isDeserializeCall)
                    {
                        foreach (string key in m_appVariables.hshMailbox.Keys)
                        {
                            // Mailboxes are visited in Hashtable enumeration order, which does not
                            // follow the order they were added.
                            readPrivateStoreMailbox(key,p_isAdvanceScan,p_isDeserializeCall);
                        }
                    }
                    else
                    {
                        readPrivateStoreMailbox(p_mailboxKey,p_isAdvanceScan,p_isDeserializeCall);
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
                objEdbPublicFolder = null;
                oMailbox = null;
                f_objEdbFolder = null;
                f_objEdbFolderSFG = null;
            }
        }

        /// <summary>
        /// Raises one private mailbox and its folder tree. The display name is cleaned before it is
        /// used in paths, and a mailbox whose cleaned name contains "/o" raises its mailbox event
        /// but no folder events. An unknown key or any other error is logged and ends only this
        /// mailbox.
        /// </summary>
        private void readPrivateStoreMailbox(string key,bool p_isAdvanceScan,bool p_isDeserializeCall)
        {
            try
            {
                EdbMailbox oEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];

                if (m_appVariables.isStopEventRaised) return;
                //raise Mailbox Event
                if (!p_isDeserializeCall)
                {
                    if (null != eGetMailbox)
                    {
                        Mailbox f_objMailBox = new Mailbox(new MailboxID(m_ReaderGuid.ToString(), oEdbMailbox.strMailBoxId), oEdbMailbox.strMailBoxName);
                        eGetMailbox(f_objMailBox);
                    }
                }
                string mailboxName = string.Empty;
                // When the name contains a NUL its last character is dropped, then "Mailbox -" is
                // removed and the result trimmed: "Mailbox - Sales" followed by a NUL becomes
                // "Sales".
                if (oEdbMailbox.strMailBoxName.Contains("\0"))
                {
                    mailboxName = oEdbMailbox.strMailBoxName.Remove(oEdbMailbox.strMailBoxName.Length - 1);
                }
                else
                    mailboxName = oEdbMailbox.strMailBoxName;

                mailboxName = mailboxName.Replace("Mailbox -","");
                mailboxName = mailboxName.Trim();

                //raise folder event             
                if (!mailboxName.Contains("/o") && !mailboxName.Contains("/ou"))
                {
                    if (oEdbMailbox.alistSubFolderIds.Count > 0)
                    {
                        // Every top-level entry of alistSubFolderIds is raised with the path
                        // \\name\folder, so "Sales" and "Inbox" give \\Sales\Inbox; ids missing
                        // from MailBoxFolders are skipped.
                        for (int i = 0; i < oEdbMailbox.alistSubFolderIds.Count; i++)
                        {
                            EdbFolder f_objEdbFolder = (EdbFolder)oEdbMailbox.MailBoxFolders[oEdbMailbox.alistSubFolderIds[i].ToString()];
                            if (null != f_objEdbFolder)
                            {
                                f_objEdbFolder.FolderPath = "\\\\" + mailboxName + "\\" + f_objEdbFolder.strFolderName;
                                // The mailbox id doubles as the parent id of top-level folders,
                                // and the raw, uncleaned mailbox name is what the event receives.
                                raiseFolderEvent(f_objEdbFolder, oEdbMailbox.strMailBoxId, oEdbMailbox.strMailBoxName, oEdbMailbox.strMailBoxId);
                                if (p_isAdvanceScan)
                                    readFoldersForAdvanceScan(f_objEdbFolder);
                                addSubNodes(f_objEdbFolder.FolderPath, ref f_objEdbFolder.alistSubFolderIds, mailboxName,
                                        f_objEdbFolder.strFolderID, ref oEdbMailbox, p_isAdvanceScan);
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

        /// <summary>
        /// Adds folder counts to m_totalFoldersInEDB for the advance-scan percentage. A public
        /// store counts its two fixed top-level folders plus all their descendants; a private store
        /// counts, per mailbox, the folder at the first top-level id plus its descendants. Every
        /// error is swallowed, leaving whatever was counted so far.
        /// </summary>
        public void getTotalFolderCount(bool p_isPublicStore)
        {

            #region get total folder count among all mailboxes
            try
            {
                if (p_isPublicStore)
                {
                    try
                    {
                        EDBPublicFolder objEdbPublicFolder = (EDBPublicFolder)m_appVariables.hshEDBPublicFolder[0];
                        if (null != objEdbPublicFolder)
                        {

                            if (!objEdbPublicFolder.PublicFolders.Contains("0100000000000006"))
                            {
                                return;
                            }
                            if (!objEdbPublicFolder.PublicFolders.Contains("0100000000000009"))
                            {
                                return;
                            }

                            EdbFolder f_objEdbFolderIPM = (EdbFolder)objEdbPublicFolder.PublicFolders["0100000000000006"];
                            EdbFolder f_objEdbFolderSFG = (EdbFolder)objEdbPublicFolder.PublicFolders["0100000000000009"];
                            //increase count because root directory is also one folder which has to be counted
                            m_totalFoldersInEDB++;
                            //increase count because root directory is also one folder which has to be counted
                            m_totalFoldersInEDB++;
                            //get the count of subfolders.
                            addSubNodesForPublicFolders(ref f_objEdbFolderIPM.alistSubFolderIds, ref objEdbPublicFolder);
                            // The second fixed folder's subtree is counted the same way as the
                            // first.
                            addSubNodesForPublicFolders(ref f_objEdbFolderSFG.alistSubFolderIds, ref objEdbPublicFolder);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    foreach (string key in m_appVariables.hshMailbox.Keys)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        EdbMailbox oEdbMailbox = (EdbMailbox)m_appVariables.hshMailbox[key];
                        try
                        {
                            if (oEdbMailbox.alistSubFolderIds.Count > 0)
                            {
                                // Only the first top-level id of each mailbox is counted, together
                                // with its subtree.
                                EdbFolder f_objEdbFolder = (EdbFolder)oEdbMailbox.MailBoxFolders[oEdbMailbox.alistSubFolderIds[0].ToString()];
                                if (null != f_objEdbFolder)
                                {
                                    m_totalFoldersInEDB++;
                                    addSubNodes(ref f_objEdbFolder.alistSubFolderIds, ref oEdbMailbox);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            #endregion
        }

        /// <summary>
        /// Counting overload: recursively adds one per subfolder id found in PublicFolders,
        /// depth-first, without raising events. An id missing from the table is skipped together
        /// with its subtree, and an error on one id is swallowed so its siblings are still counted.
        /// Called on A's list for a tree A with children B and C, where C has child D, it adds
        /// three.
        /// </summary>
        public void addSubNodesForPublicFolders(ref ArrayList p_alistSubNodeIds, ref EDBPublicFolder p_objMailbox)
        {

            for (int i = 0; i < p_alistSubNodeIds.Count; i++)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                        return;
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder f_objEdbFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];
                        if (null != f_objEdbFolder)
                        {
                            m_totalFoldersInEDB++;
                            if (f_objEdbFolder.alistSubFolderIds.Count > 0)
                                addSubNodesForPublicFolders(ref f_objEdbFolder.alistSubFolderIds, ref p_objMailbox);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Private-store counterpart of the counting overload; a stop request ends the loop at the
        /// current level, and because the try wraps the whole loop, any exception ends this level's
        /// walk silently.
        /// </summary>
        public void addSubNodes(ref ArrayList p_alistSubNodeIds, ref EdbMailbox p_objMailbox)
        {
            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder f_objEdbFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];
                        if (null != f_objEdbFolder)
                        {
                            m_totalFoldersInEDB++;
                            if (f_objEdbFolder.alistSubFolderIds.Count > 0)
                                addSubNodes(ref f_objEdbFolder.alistSubFolderIds, ref p_objMailbox);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Raising overload for public folders: for each existing subfolder id it sets FolderPath
        /// to the parent path plus the folder name, raises the folder with p_parentFolderId as
        /// parent, reads its items in an advance scan, then recurses with its own id as parent.
        /// Errors are caught per id, so one bad folder does not stop its siblings.
        /// </summary>
        public void addSubNodesForPublicFolders(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, string p_parentFolderId, ref EDBPublicFolder p_objMailbox, bool p_isAdvanceScan)
        {

            for (int i = 0; i < p_alistSubNodeIds.Count; i++)
            {
                try
                {
                    if (m_appVariables.isStopEventRaised)
                        return;
                    if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder f_objEdbFolder = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];

                        if (null != f_objEdbFolder)
                        {
                            // Paths are built top-down, so each folder's FolderPath is set before
                            // its children use it: \\Public\Top plus "Archive" gives
                            // \\Public\Top\Archive.
                            f_objEdbFolder.FolderPath = p_currentFolderPath + "\\" + f_objEdbFolder.strFolderName;
                            raiseFolderEvent(f_objEdbFolder, p_objMailbox.strPublicFolderId, p_objMailbox.Name,
                                p_parentFolderId);
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(f_objEdbFolder);
                            if (f_objEdbFolder.alistSubFolderIds.Count > 0)
                                addSubNodesForPublicFolders(f_objEdbFolder.FolderPath, ref f_objEdbFolder.alistSubFolderIds,
                                    f_objEdbFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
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

        /// <summary>
        /// Private-store counterpart of the raising overload; mailBoxName is passed down unchanged,
        /// and because the try surrounds the loop, an exception ends the rest of this level's walk.
        /// </summary>
        public void addSubNodes(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, string mailBoxName, string p_parentFolderId, ref EdbMailbox p_objMailbox, bool p_isAdvanceScan)
        {

            try
            {
                for (int i = 0; i < p_alistSubNodeIds.Count; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
                    {
                        EdbFolder f_objEdbFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];
                        if (null != f_objEdbFolder)
                        {
                            f_objEdbFolder.FolderPath = p_currentFolderPath + "\\" + f_objEdbFolder.strFolderName;
                            raiseFolderEvent(f_objEdbFolder, p_objMailbox.strMailBoxId, p_objMailbox.strMailBoxName,
                                p_parentFolderId);
                            if (p_isAdvanceScan)
                                readFoldersForAdvanceScan(f_objEdbFolder);
                            if (f_objEdbFolder.alistSubFolderIds.Count > 0)
                                addSubNodes(f_objEdbFolder.FolderPath, ref f_objEdbFolder.alistSubFolderIds, mailBoxName,
                                    f_objEdbFolder.strFolderID, ref p_objMailbox, p_isAdvanceScan);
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

        /// <summary>
        /// Reads the messages of a folder during advance scan and reports progress.
        /// </summary>
        /// <param name="p_edbFolder"></param>
        private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
        {
            ThreadParams p_threadData = null;
            UInt32 mailProcessedCnt = 0;
            try
            {
                if (null != p_edbFolder)
                {
                    try
                    {
                        p_threadData = new ThreadParams(p_edbFolder);
                        // Items are read straight from the file; the count returned becomes the
                        // folder's completion count.
                        mailProcessedCnt = readFolderMessages(p_threadData);

                        ClsFolderCompletion objFolderCompletion = new ClsFolderCompletion();
                        objFolderCompletion.m_objFolderID = new FolderID(m_ReaderGuid.ToString(), p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
                        objFolderCompletion.m_uiFolderItemsCnt = mailProcessedCnt;
                        if (null != eFolderItemsCompletion)
                            eFolderItemsCompletion(objFolderCompletion);

                        // The second half of the progress range belongs to folder reading: with 10
                        // folders counted, the 3rd folder gives 3 * 50 / 10 = 15 and reports 65.
                        // Integer division rounds down, and a total of 0 makes the division throw,
                        // which is logged and skips the report.
                        m_currentFolderCountInEDB++;
                        int f_per = m_currentFolderCountInEDB * 50 / m_totalFoldersInEDB;
                        if (null != eGetPercentage)
                            eGetPercentage(50 + f_per);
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
                p_threadData = null;
            }
        }

        /// <summary>
        /// Builds the caller-facing Folder for an EdbFolder and raises eGetFolder, unless a stop is
        /// pending or no handler is attached. The container class sets the folder type twice, as an
        /// enum on the Folder and as an int on its FolderID.
        /// </summary>
        private void raiseFolderEvent(EdbFolder p_edbFolder,
            string p_mailboxID, string p_mailboxName, string p_parentFolderId)
        {
            TORTEZA.SysMessagingItems.Folder f_objFolder = null;
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eGetFolder)
                {
                    f_objFolder = new TORTEZA.SysMessagingItems.Folder(new FolderID(m_ReaderGuid.ToString(),
                        p_mailboxID, p_edbFolder.strFolderID),
                        p_mailboxName,
                        p_parentFolderId, p_edbFolder.strFolderName);
                    f_objFolder.m_folderPath = p_edbFolder.FolderPath;
                    // Same mapping as SetFolderTypeInFolderID, except that a null or empty class
                    // still reaches the default case here and becomes Unidentified.
                    switch (p_edbFolder.strContainerClass)
                    {
                        case "IPF.Appointment":
                            f_objFolder.m_FolderType = FolderType.Appointment;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Appointment;
                            break;
                        case "IPF.Contact":
                            f_objFolder.m_FolderType = FolderType.Contact;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Contact;
                            break;
                        case "IPF.Journal":
                            f_objFolder.m_FolderType = FolderType.Journal;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Journal;
                            break;
                        case "IPF.StickyNote":
                            f_objFolder.m_FolderType = FolderType.Notes;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Notes;
                            break;
                        case "IPF.Task":
                            f_objFolder.m_FolderType = FolderType.Tasks;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Tasks;
                            break;
                        case "IPF.Note":
                            f_objFolder.m_FolderType = FolderType.Email;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Email;
                            break;
                        default:
                            f_objFolder.m_FolderType = FolderType.Unidentified;
                            f_objFolder.m_objFolderID.m_FolderType = (int)FolderType.Unidentified;
                            break;
                    }
                    eGetFolder(f_objFolder);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            {
                f_objFolder = null;
            }
        }

        /// <summary>
        /// Forwards a folder object to eGetFolder; unlike raiseFolderEvent it does not check the
        /// stop flag.
        /// </summary>
        private void f_objFolderTab_eGetFolder(object p_obj)
        {
            try
            {
                if (null != eGetFolder)
                    eGetFolder(p_obj);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Forwards a mailbox object to eGetMailbox unless a stop is pending; handler failures are
        /// logged.
        /// </summary>
        private void f_objMailboxTab_eGetMailbox(object p_obj)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eGetMailbox)
                    eGetMailbox(p_obj);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
        }

        /// <summary>
        /// Handler attached to EdbHelper.updateScanStatus by an advance Scan; it passes the
        /// percentage on unchanged and ignores handler errors.
        /// </summary>
        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            try
            {
                if (null != eGetPercentage)
                    eGetPercentage(p_intPer);
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Scan-time delivery of a journal item: it gets a JournalID built from this reader's GUID
        /// and the mailbox, folder and message ids, its folder path and the folder type for its
        /// container class, and is then raised through eventJournalFound. Nothing happens on a
        /// pending stop or with no subscriber.
        /// </summary>
        private void raiseJournalEvent(string p_mailboxID, string p_folderId, string p_messageID, JournalItem p_JournalItem, string p_folderPath, string p_containerClass)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eventJournalFound)
                {
                    p_JournalItem.Journal_ID = new JournalID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_JournalItem.FolderPath = p_folderPath;

                    FolderID f_objFolderID = ((GenericItemID)p_JournalItem.Journal_ID).m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderID, p_containerClass);

                    if (null != eventJournalFound)
                        eventJournalFound(p_JournalItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Note counterpart of raiseJournalEvent, raising eventNoteFound.
        /// </summary>
        private void raiseNoteEvent(string p_mailboxID, string p_folderId, string p_messageID, NoteItem p_NoteItem, string p_folderPath, string p_containerClass)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eventNoteFound)
                {
                    p_NoteItem.Note_ID = new NoteID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_NoteItem.FolderPath = p_folderPath;

                    FolderID f_objFolderID = ((GenericItemID)p_NoteItem.Note_ID).m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderID, p_containerClass);

                    if (null != eventNoteFound)
                        eventNoteFound(p_NoteItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Task counterpart of raiseJournalEvent, raising eventTaskFound.
        /// </summary>
        private void raiseTaskEvent(string p_mailboxID, string p_folderId, string p_messageID, TaskItem p_TaskItem, string p_folderPath, string p_containerClass)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eventTaskFound)
                {
                    p_TaskItem.Task_ID = new TaskID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_TaskItem.FolderPath = p_folderPath;

                    FolderID f_objFolderID = ((GenericItemID)p_TaskItem.Task_ID).m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderID, p_containerClass);

                    if (null != eventTaskFound)
                        eventTaskFound(p_TaskItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Calendar counterpart of raiseJournalEvent, raising eventCalendarFound.
        /// </summary>
        private void raiseCalendarEvent(string p_mailboxID, string p_folderId, string p_messageID, AppointmentItem p_CalItem, string p_folderPath, string p_containerClass)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eventCalendarFound)
                {
                    p_CalItem.Appointment_ID = new AppointmentID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_CalItem.FolderPath = p_folderPath;

                    FolderID f_objFolderID = ((GenericItemID)p_CalItem.Appointment_ID).m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderID, p_containerClass);

                    if (null != eventCalendarFound)
                        eventCalendarFound(p_CalItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Contact counterpart of raiseJournalEvent; the folder path goes into FoldePath and the
        /// item is raised through eventContactFound.
        /// </summary>
        private void raiseContactEvent(string p_mailboxID, string p_folderId, string p_messageID, ContactItem p_ContactItem, string p_folderPath, string p_containerClass)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != eventContactFound)
                {
                    p_ContactItem.Contact_ID = new ContactID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_ContactItem.FoldePath = p_folderPath;

                    FolderID f_objFolderID = ((GenericItemID)p_ContactItem.Contact_ID).m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderID, p_containerClass);

                    if (null != eventContactFound)
                        eventContactFound(p_ContactItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Scan-time delivery of a mail: when EML generation is on, the mail is first converted to
        /// an EML file at p_emlFilePath, then given its MailID, EML path and folder path and raised
        /// through eGetMail. Unlike the other raisers it does not need a subscriber to write the
        /// EML file.
        /// </summary>
        private void raiseEmailEvent(string p_mailboxID, string p_folderId, string p_messageID, Mail p_emailItem, string p_emlFilePath, string p_folderPath, string p_containerClass)
        {
            try
            {
                if (m_appVariables.isStopEventRaised) return;
                if (null != p_emailItem)
                {
                    // p_emlFilePath is empty unless m_generateEmlFile was already on when
                    // processMail built it, so both steps depend on the same flag.
                    if (m_appVariables.m_generateEmlFile)
                    {
                        MailManipulator f_objMailManipulator = new MailManipulator();
                        if (null != p_emailItem) f_objMailManipulator.convertEmailItemToEml(ref p_emailItem, p_emlFilePath, m_strDestFolderPath);
                    }

                    //raise event
                    p_emailItem.m_objMailID = new MailID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
                    p_emailItem.m_strEMLFilePath = p_emlFilePath;
                    p_emailItem.m_strFolderPath = p_folderPath;

                    FolderID f_objFolderID = ((GenericItemID)p_emailItem.m_objMail_ID).m_objFolderID;
                    SetFolderTypeInFolderID(ref f_objFolderID, p_containerClass);

                    if (null != eGetMail)
                        eGetMail(p_emailItem);
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Set Folder Type in FolderID.
        /// </summary>
        /// <param name="p_objFolderID"></param>
        /// <param name="p_containerClass"></param>
        private static void SetFolderTypeInFolderID(ref FolderID p_objFolderID, string p_containerClass)
        {
            // A null or empty class leaves m_FolderType untouched; any other unlisted class sets
            // Unidentified. "IPF.Task" gives Tasks and "IPF.Note" gives Email.
            try
            {
                if (!string.IsNullOrEmpty(p_containerClass))
                {
                    switch (p_containerClass)
                    {
                        case "IPF.Appointment":
                            p_objFolderID.m_FolderType = (int)FolderType.Appointment;
                            break;
                        case "IPF.Contact":
                            p_objFolderID.m_FolderType = (int)FolderType.Contact;
                            break;
                        case "IPF.Journal":
                            p_objFolderID.m_FolderType = (int)FolderType.Journal;
                            break;
                        case "IPF.StickyNote":
                            p_objFolderID.m_FolderType = (int)FolderType.Notes;
                            break;
                        case "IPF.Task":
                            p_objFolderID.m_FolderType = (int)FolderType.Tasks;
                            break;
                        case "IPF.Note":
                            p_objFolderID.m_FolderType = (int)FolderType.Email;
                            break;
                        default:
                            p_objFolderID.m_FolderType = (int)FolderType.Unidentified;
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

        private UInt32 readFolderMessages(object p_threadDataObject)
        {
            // Reads a folder's items straight from the file, during an advance scan or when the
            // folder had no item table. It takes the folder's item table, keeps the rows whose
            // FolderID equals this folder, and hands each row to the process* method for the
            // folder's container class, gated by the scan-object flags. Returns how many items
            // were processed; a failing row is logged and skipped, while an exception outside the
            // row loop reaches the caller because there is no catch here.
            UInt32 readCount = 0;
            try
            {
                ThreadParams p_threadData = ((ThreadParams)p_threadDataObject);
                EdbFolder f_objEdbFolder = p_threadData.edbFolder;
                if (null != f_objEdbFolder)
                {
                    if (m_appVariables.isStopEventRaised) return readCount;
                    DataTable f_dtableItemTable = f_objEdbFolder.GetFolderItems();
                    if ((null != f_dtableItemTable) && (null != f_dtableItemTable.Rows))
                    {
                        // Single quotes are doubled so the id is a valid DataTable filter literal:
                        // an id a'b becomes 'a''b'; a null id filters on the empty string.
                        string f_strFolderIdFilter = (f_objEdbFolder.strFolderID ?? string.Empty).Replace("'", "''");
                        DataRow[] f_dataRows = f_dtableItemTable.Select("FolderID = '" + f_strFolderIdFilter + "'");
                        if (null != f_dataRows && f_dataRows.Length > 0)
                        {
                            foreach (DataRow row in f_dataRows)
                            {
                                bool blnProcessed = false;
                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }
                                try
                                {
                                    object[] objDRItems = row.ItemArray;
                                    // Rows whose first column is null or empty are skipped without
                                    // counting; that column is the message id used for IDs,
                                    // offsets and EML names.
                                    if (null != objDRItems[0] && !string.IsNullOrEmpty(objDRItems[0].ToString()))
                                    {
                                        if (!String.IsNullOrEmpty(f_objEdbFolder.strContainerClass))
                                        {
                                            switch (f_objEdbFolder.strContainerClass)
                                            {
                                                case "IPF.Note":
                                                    if((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bMail)
                                                    {
                                                        blnProcessed = processMail(f_objEdbFolder, objDRItems);
                                                        if (blnProcessed) readCount++;
                                                    }
                                                    break;
                                                case "IPF.Appointment":
                                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bCalendar)
                                                    {
                                                        blnProcessed = processCalendar(f_objEdbFolder, objDRItems);
                                                        if (blnProcessed) readCount++;
                                                    }
                                                    break;
                                                case "IPF.Contact":
                                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bContact)
                                                    {
                                                        blnProcessed = processContact(f_objEdbFolder, objDRItems);
                                                        if (blnProcessed) readCount++;
                                                    }
                                                    break;
                                                case "IPF.StickyNote":
                                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bNote)
                                                    {
                                                        blnProcessed = processStickyNote(f_objEdbFolder, objDRItems);
                                                         if (blnProcessed) readCount++;
                                                    }
                                                    break;
                                                case "IPF.Journal":
                                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bJournal)
                                                    {
                                                        blnProcessed = processJournal(f_objEdbFolder, objDRItems);
                                                        if (blnProcessed) readCount++;
                                                    }
                                                    break;
                                                case "IPF.Task":
                                                    if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bTask)
                                                    {
                                                        blnProcessed = processTask(f_objEdbFolder, objDRItems);
                                                         if (blnProcessed) readCount++;
                                                    }
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // As in getFolder, a folder without a container class
                                            // is handled as a mail folder.
                                            if ((null != m_appVariables.m_oScanObject) && m_appVariables.m_oScanObject.m_bMail)
                                            {
                                                blnProcessed = processMail(f_objEdbFolder, objDRItems);
                                                if (blnProcessed) readCount++;
                                            }
                                        }
                                    }
                                    objDRItems = null;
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
            finally
            {
            }
            return readCount;
        }



        /// <summary>
        /// Builds one journal item from its row, unwraps embedded mails, raises its attachment
        /// events with the scan's attachment filter, then raises the item and records its offset
        /// through raiseGenericMsgEvent. Returns true only when the item was raised; a stop pending
        /// before or after the attachment step returns false.
        /// </summary>
        private bool processJournal(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool f_blnisSuccess = false;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMessageOffset = null;
            System.Collections.ArrayList f_arrAttachmentOffsetList = null;

            try
            {

                if (p_edbFolder.GetJournal(p_itemArray, out f_objGenericMessageItem, out f_edbMessageOffset,
                    out f_arrAttachmentOffsetList))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    // Embedded mails are unwrapped before attachment events are raised, because
                    // the raisers read m_embededAttachmentOffset and expect Mail objects.
                    if (null != f_objGenericMessageItem)
                        checkEmbededAttachment(ref f_objGenericMessageItem, p_edbFolder.strMailboxId);

                    if (null != f_arrAttachmentOffsetList)
                    {
                        raiseAttachmentEventObj(f_objGenericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID,
                            p_itemArray[0].ToString(), f_arrAttachmentOffsetList, IPMClassType.Journal,m_AttachFilter);
                    }

                    if (m_appVariables.isStopEventRaised)
                        return false;

                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_objGenericMessageItem, f_edbMessageOffset);
                    f_blnisSuccess = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            { }
            return f_blnisSuccess;
        }
        /// <summary>
        /// Same steps as processJournal for sticky notes, with the StickyNote item type on the
        /// attachment IDs.
        /// </summary>
        private bool processStickyNote(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool f_blnisSuccess = false;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMessageOffset = null;
            System.Collections.ArrayList f_arrAttachmentOffsetList = null;

            try
            {

                if (p_edbFolder.GetNote(p_itemArray, out f_objGenericMessageItem, out f_edbMessageOffset,
                    out f_arrAttachmentOffsetList))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    if (null != f_objGenericMessageItem)
                        checkEmbededAttachment(ref f_objGenericMessageItem, p_edbFolder.strMailboxId);

                    if (null != f_arrAttachmentOffsetList)
                    {
                        raiseAttachmentEventObj(f_objGenericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID,
                            p_itemArray[0].ToString(), f_arrAttachmentOffsetList, IPMClassType.StickyNote,m_AttachFilter);
                    }

                    if (m_appVariables.isStopEventRaised)
                        return false;

                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_objGenericMessageItem, f_edbMessageOffset);
                    f_blnisSuccess = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            { }
            return f_blnisSuccess;
        }
        /// <summary>
        /// Same steps as processJournal for tasks, with the TaskItem item type on the attachment
        /// IDs.
        /// </summary>
        private bool processTask(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool f_blnisSuccess = false;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMessageOffset = null;
            System.Collections.ArrayList f_arrAttachmentOffsetList = null;

            try
            {

                if (p_edbFolder.GetTask(p_itemArray, out f_objGenericMessageItem, out f_edbMessageOffset,
                    out f_arrAttachmentOffsetList))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    if (null != f_objGenericMessageItem)
                        checkEmbededAttachment(ref f_objGenericMessageItem, p_edbFolder.strMailboxId);

                    if (null != f_arrAttachmentOffsetList)
                    {
                        raiseAttachmentEventObj(f_objGenericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID,
                            p_itemArray[0].ToString(), f_arrAttachmentOffsetList, IPMClassType.TaskItem,m_AttachFilter);
                    }

                    if (m_appVariables.isStopEventRaised)
                        return false;
                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_objGenericMessageItem, f_edbMessageOffset);
                    f_blnisSuccess = true;

                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            { }
            return f_blnisSuccess;
        }
        /// <summary>
        /// Same steps as processJournal, with two additions: appointments whose start or end lies
        /// in year 1 or year 9999 are dropped before any event, and with EML generation on an ICS
        /// file is written before attachments are raised.
        /// </summary>
        private bool processCalendar(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool f_blnisSuccess = false;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMessageOffset = null;
            System.Collections.ArrayList f_arrAttachmentOffsetList = null;

            try
            {

                if (p_edbFolder.GetCalendar(p_itemArray, out f_objGenericMessageItem, out f_edbMessageOffset,
                    out f_arrAttachmentOffsetList))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    AppointmentItem f_objAppointment = f_objGenericMessageItem as AppointmentItem;
                    // Years 1 and 9999 are the DateTime minimum and maximum years; such an item
                    // returns true, so readFolderMessages still counts it although nothing was
                    // raised.
                    if (null != f_objAppointment
                        && (f_objAppointment.Start.Year == 1 || f_objAppointment.End.Year == 1
                        || f_objAppointment.End.Year == 9999 || f_objAppointment.Start.Year == 9999))
                    {
                        // Invaild Date.

                        return true;
                    }

                    if (null != f_objGenericMessageItem)
                        checkEmbededAttachment(ref f_objGenericMessageItem, p_edbFolder.strMailboxId);

                    // ICS output during a scan follows the shared EML flag, so Export mode writes
                    // both EML files for mails and ICS files for appointments.
                    if (m_appVariables.m_generateEmlFile && null != f_objAppointment)
                    {
                        SysReader2CommanMethods f_objConversions = new SysReader2CommanMethods();
                        f_objConversions.CreateIcsFile(ref f_objAppointment, m_strDestFolderPath);
                        f_objConversions = null;
                    }
                    if (null != f_arrAttachmentOffsetList)
                    {
                        raiseAttachmentEventObj(f_objGenericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID,
                            p_itemArray[0].ToString(), f_arrAttachmentOffsetList, IPMClassType.Appointment,m_AttachFilter);
                    }

                    if (m_appVariables.isStopEventRaised)
                        return false;

                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_objGenericMessageItem, f_edbMessageOffset);
                    f_blnisSuccess = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            { }
            return f_blnisSuccess;
        }

        /// <summary>
        /// Same steps as processJournal for contacts, with the Contact item type on the attachment
        /// IDs.
        /// </summary>
        private bool processContact(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            bool f_blnisSuccess = false;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMessageOffset = null;
            System.Collections.ArrayList f_arrAttachmentOffsetList = null;

            try
            {
                if (p_edbFolder.GetContact(p_itemArray, out f_objGenericMessageItem, out f_edbMessageOffset,
                    out f_arrAttachmentOffsetList))
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    if (null != f_objGenericMessageItem)
                        checkEmbededAttachment(ref f_objGenericMessageItem, p_edbFolder.strMailboxId);

                    if (null != f_arrAttachmentOffsetList)
                    {
                        raiseAttachmentEventObj(f_objGenericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID,
                            p_itemArray[0].ToString(), f_arrAttachmentOffsetList, IPMClassType.Contact,m_AttachFilter);
                    }

                    if (m_appVariables.isStopEventRaised)
                        return false;

                    raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, f_objGenericMessageItem, f_edbMessageOffset);
                    f_blnisSuccess = true;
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
            return f_blnisSuccess;
        }
        /// <summary>
        /// Builds one mail from its row, sets the EML path when EML generation is on, unwraps
        /// embedded mails, raises attachment events with the scan filter and raises the mail
        /// through raiseGenericMsgEvent. A missing item or any exception returns false, and the
        /// exception is not logged.
        /// </summary>
        private bool processMail(EdbFolder p_edbFolder, object[] p_itemArray)
        {
            string fileName = string.Empty;
            GenericMessageItem f_objGenericMessageItem = null;
            EdbEngine.EdbMessageOffset f_edbMessageOffset = null;
            System.Collections.ArrayList f_arrAttachmentOffsetList = null;
            bool f_blnisSuccess = false;

            try
            {

                if (p_edbFolder.GetMessageAsObject(p_itemArray, true, out f_objGenericMessageItem, out f_edbMessageOffset, out f_arrAttachmentOffsetList))
                {
                    if (null != f_objGenericMessageItem)
                    {

                        // The path uses the same <GUID>_<message id>.eml pattern as readMail; with
                        // generation off it stays empty and raiseEmailEvent writes no file.
                        if (m_appVariables.m_generateEmlFile)
                            fileName = m_strDestFolderPath + "\\" + m_ReaderGuid.ToString() + "_" + p_itemArray[0].ToString() + ".eml";

                        if (m_appVariables.isStopEventRaised)
                            return false;
                        if (null != f_objGenericMessageItem)
                            checkEmbededAttachment(ref f_objGenericMessageItem, p_edbFolder.strMailboxId);

                        if (null != f_arrAttachmentOffsetList)
                        {
                            raiseAttachmentEvent(ref f_objGenericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID,
                            p_itemArray[0].ToString(), f_arrAttachmentOffsetList, m_AttachFilter);
                        }

                        if (m_appVariables.isStopEventRaised)
                            return false;
                        raiseGenericMsgEvent(p_edbFolder, p_itemArray, fileName, f_objGenericMessageItem, f_edbMessageOffset);


                        f_blnisSuccess = true;
                    }
                    else
                    {
                        f_blnisSuccess = false;
                    }
                }
                else
                {
                    f_blnisSuccess = false;
                }
            }
            catch
            {
                f_blnisSuccess = false;
            }
            finally
            {
                fileName = null;
                f_objGenericMessageItem = null;
            }
            return f_blnisSuccess;
        }

        /// <summary>
        /// Dispatches a built item to the raiser for its kind and then records its offset under the
        /// message id, which is how the read* methods find it later. The switch compares the
        /// upper-cased full type name, so only these exact classes match; any other type raises
        /// nothing but its offset is still recorded, while a null item throws at GetType, is logged
        /// and records nothing.
        /// </summary>
        private void raiseGenericMsgEvent(EdbFolder p_edbFolder, object[] p_itemArray, string f_emlFilePath, GenericMessageItem f_genericMessageItem, EdbEngine.EdbMessageOffset f_edbMessageOffset)
        {
            try
            {
                switch (f_genericMessageItem.GetType().ToString().ToUpper())
                {
                    case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
                        {
                            Mail f_objMail = f_genericMessageItem as Mail;
                            //raise event with mail item
                            if (null != f_objMail)
                                raiseEmailEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                    f_objMail, f_emlFilePath, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
                        }
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
                        {
                            AppointmentItem f_objAppointmentItem = f_genericMessageItem as AppointmentItem;
                            raiseCalendarEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                f_objAppointmentItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);

                        }
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
                        {
                            ContactItem f_objContactItem = f_genericMessageItem as ContactItem;
                            raiseContactEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                f_objContactItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);

                        }
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
                        {
                            TaskItem f_objTaskItem = f_genericMessageItem as TaskItem;
                            raiseTaskEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                f_objTaskItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);

                        }
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
                        {
                            JournalItem f_objJournalItem = f_genericMessageItem as JournalItem;
                            raiseJournalEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                f_objJournalItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);

                        }
                        break;
                    case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
                        {
                            NoteItem f_objNoteItem = f_genericMessageItem as NoteItem;
                            raiseNoteEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(),
                                f_objNoteItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);

                        }
                        break;
                }

                // Overwrites any earlier offset for the same id; Serialize carries this table to a
                // later reader.
                m_masterMessageOffsetHash[p_itemArray[0].ToString()] = f_edbMessageOffset;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            finally
            { }
        }
        /// <summary>
        /// Walks an item's attachments recursively and returns p_attachmentSize plus their sizes:
        /// byte length for file attachments, Size plus nested sizes for embedded mails. One
        /// 100-byte file and one embedded mail of Size 500 holding a 50-byte file give 0 + 100 +
        /// 500 + 50 = 650. An error is logged and the size gathered so far at that level is
        /// returned.
        /// </summary>
        private int processEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericItem, int p_attachmentSize, string p_mailBoxId)
        {
            try
            {
                // check attachment is null
                if (p_oGenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_oGenericItem.Attachments.Count; i++)
                    {
                        Attachment f_objAttachment = (Attachment)p_oGenericItem.Attachments[i];
                        if (null != f_objAttachment)
                        {
                            //if embeded attachment recalling this method to check embeded attachment
                            // else add attachment size
                            if (f_objAttachment.IsEmbeded)
                            {
                                // The EmailItemWorker wrapper carries both the embedded mail's
                                // offset and the Mail itself; the offset is stored for
                                // GetAttachment before the wrapper is replaced by its Mail.
                                m_embededAttachmentOffset[f_objAttachment.Attachment_ID.m_strAttachmentID + p_mailBoxId] = ((EmailItemWorker)f_objAttachment.EmbeddedMessage).m_edbMessageOffset;
                                f_objAttachment.EmbeddedMessage = ((EmailItemWorker)f_objAttachment.EmbeddedMessage).m_oMail;
                                Mail f_objEmbededAttachment = (Mail)f_objAttachment.EmbeddedMessage;
                                p_attachmentSize += f_objEmbededAttachment.Size;
                                p_attachmentSize = processEmbededAttachment(f_objEmbededAttachment, p_attachmentSize, p_mailBoxId);
                            }
                            else
                            {
                                if (f_objAttachment.AsArray != null)
                                    p_attachmentSize += f_objAttachment.AsArray.Length;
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


        private int checkEmbededAttachment(ref GenericMessageItem p_oGenericMsgItem, string p_mailBoxId)
        {
            // Starts a fresh m_embededAttachmentOffset for this item, then unwraps its embedded
            // mails and sums attachment sizes; it has to run before the attachment raisers, which
            // read that table.
            int p_attachmentSize = 0;
            try
            {
                m_embededAttachmentOffset = new Hashtable();
                p_attachmentSize = processEmbededAttachment(p_oGenericMsgItem, 0, p_mailBoxId);
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return p_attachmentSize;
        }

        private void raiseAttachmentEvent(ref GenericMessageItem p_genericItem,
            string p_mailBoxId, string p_folderId, string p_mailId, System.Collections.ArrayList p_attachOffsetList,
            AttachFilterOptions p_oAttachFilter)
        {
            // Raises every attachment of a mail and records where each can be re-read. For each
            // attachment the embedded offset is copied into m_masterAttachmentOffsetHash, the ID
            // is rebuilt with this reader's GUID and the mailbox, folder and mail ids, embedded
            // ones get the extension .eml while others get FileSize from their byte length, the
            // filter may clear the bytes, and eGetAttachment is raised. Afterwards every
            // AttachmentOffset from the build is recorded too; existing keys are never
            // overwritten.
            try
            {
                TORTEZA.SysMessagingItems.Mail f_objEmbeddedMail = null;
                #region raise embed attachment event
                //Event raise for embedded attachment
                if (p_genericItem.Attachments != null)
                {
                    for (int i = 0; i < p_genericItem.Attachments.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (((Attachment)p_genericItem.Attachments[i]).IsEmbeded)
                        {
                            //event call
                            f_objEmbeddedMail = (Mail)((Attachment)p_genericItem.Attachments[i]).EmbeddedMessage;
                            // The key reads Attachment_ID before it is rebuilt below, so it uses
                            // the attachment id as the item build produced it.
                            if (!m_masterAttachmentOffsetHash.ContainsKey(((Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID + p_mailBoxId))
                                m_masterAttachmentOffsetHash[((Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID + p_mailBoxId] = m_embededAttachmentOffset[((Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID + p_mailBoxId];
                        }
                        string f_attachmentId = ((Attachment)p_genericItem.Attachments[i]).Attachment_ID.m_strAttachmentID;
                        ((Attachment)p_genericItem.Attachments[i]).Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(),
                            p_mailBoxId, p_folderId, p_mailId, f_attachmentId);
                        if (((Attachment)p_genericItem.Attachments[i]).IsEmbeded)
                            ((Attachment)p_genericItem.Attachments[i]).Extension = ".eml";
                        else
                        {
                            //patch change in bytes format
                            if (((Attachment)p_genericItem.Attachments[i]).AsArray != null)
                            {
                                ((Attachment)p_genericItem.Attachments[i]).FileSize = ((Attachment)p_genericItem.Attachments[i]).AsArray.Length;
                            }
                        }

                        #region check filter
                        // Filtering clears only the bytes (AsArray); the attachment and its
                        // metadata are still raised, and FileSize, set earlier, keeps the original
                        // length. ExcludeSpecific is a case-insensitive substring test against the
                        // ExtToExclude string: with ".exe;.zip", an attachment with extension
                        // ".ZIP" loses its bytes.
                        if (null != p_oAttachFilter)
                        {
                            if (p_oAttachFilter.ExcludeAll)
                            {
                                ((Attachment)p_genericItem.Attachments[i]).AsArray = null;
                            }
                            if (p_oAttachFilter.ExcludeSpecific)
                                if (!string.IsNullOrEmpty(((Attachment)p_genericItem.Attachments[i]).Extension)
                                    && p_oAttachFilter.ExtToExclude.ToLower().Contains(((Attachment)p_genericItem.Attachments[i]).Extension.ToLower()))
                                {
                                    ((Attachment)p_genericItem.Attachments[i]).AsArray = null;
                                }
                        }
                        #endregion

                        if (null != eGetAttachment)
                            eGetAttachment(((Attachment)p_genericItem.Attachments[i]));
                    }
                }
                #endregion

                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset f_attachmentOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        // These entries let GetAttachment re-read non-embedded attachments later;
                        // the key is attachment id plus mailbox id, as for embedded ones.
                        if (!m_masterAttachmentOffsetHash.ContainsKey(f_attachmentOffset.m_attachmentId + p_mailBoxId))
                            m_masterAttachmentOffsetHash[f_attachmentOffset.m_attachmentId + p_mailBoxId] = f_attachmentOffset;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        private void raiseAttachmentEventObj(GenericMessageItem p_GenericItem,
            string p_mailBoxId, string p_folderId, string p_mailId, System.Collections.ArrayList p_attachOffsetList,
            IPMClassType p_objType, AttachFilterOptions p_oAttachFilter)
        {
            // Version of raiseAttachmentEvent for non-mail items: the rebuilt AttachmentID also
            // carries the item type, and contact photos are left out of filtering, so they keep
            // their bytes even under ExcludeAll.
            try
            {
                TORTEZA.SysMessagingItems.Mail f_objEmbeddedMail = null;
                #region raise embed attachment event
                //Event raise for embedded attachment
                if (p_GenericItem.Attachments != null)
                {
                    for (int i = 0; i < p_GenericItem.Attachments.Count; i++)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (((Attachment)p_GenericItem.Attachments[i]).IsEmbeded)
                        {
                            //event call
                            f_objEmbeddedMail = (Mail)((Attachment)p_GenericItem.Attachments[i]).EmbeddedMessage;
                            if (!m_masterAttachmentOffsetHash.ContainsKey(((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID + p_mailBoxId))
                                m_masterAttachmentOffsetHash[((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID + p_mailBoxId] = m_embededAttachmentOffset[((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID + p_mailBoxId];
                        }
                        string f_attachmentId = ((Attachment)p_GenericItem.Attachments[i]).Attachment_ID.m_strAttachmentID;
                        ((Attachment)p_GenericItem.Attachments[i]).Attachment_ID = new AttachmentID(m_ReaderGuid.ToString(),
                            p_mailBoxId, p_folderId, p_mailId, f_attachmentId, p_objType);
                        if (((Attachment)p_GenericItem.Attachments[i]).IsEmbeded)
                            ((Attachment)p_GenericItem.Attachments[i]).Extension = ".eml";
                        else
                        {
                            //patch change in bytes format
                            if (((Attachment)p_GenericItem.Attachments[i]).AsArray != null)
                            {
                                ((Attachment)p_GenericItem.Attachments[i]).FileSize = ((Attachment)p_GenericItem.Attachments[i]).AsArray.Length;
                            }
                        }

                        #region check filter
                        if (null != p_oAttachFilter)
                        {
                            // The photo check wraps both exclusion rules, ExcludeAll and
                            // ExcludeSpecific.
                            if (!((Attachment)p_GenericItem.Attachments[i]).AttachmentContactPhoto)
                            {
                                if (p_oAttachFilter.ExcludeAll)
                                {
                                    ((Attachment)p_GenericItem.Attachments[i]).AsArray = null;
                                }
                                if (p_oAttachFilter.ExcludeSpecific)
                                    if (!string.IsNullOrEmpty(((Attachment)p_GenericItem.Attachments[i]).Extension)
                                        && p_oAttachFilter.ExtToExclude.ToLower().Contains(((Attachment)p_GenericItem.Attachments[i]).Extension.ToLower()))
                                    {
                                        ((Attachment)p_GenericItem.Attachments[i]).AsArray = null;
                                    }
                            }
                        }
                        #endregion

                        if (null != eGetAttachment)
                            eGetAttachment(((Attachment)p_GenericItem.Attachments[i]));
                    }
                }
                #endregion

                if (p_attachOffsetList != null)
                {
                    foreach (EdbEngine.AttachmentOffset f_attachmentOffset in p_attachOffsetList)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (!m_masterAttachmentOffsetHash.ContainsKey(f_attachmentOffset.m_attachmentId + p_mailBoxId))
                            m_masterAttachmentOffsetHash[f_attachmentOffset.m_attachmentId + p_mailBoxId] = f_attachmentOffset;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
        }

        #endregion IReader2 Function

        #region IReader2 Events

        /// <summary>
        /// data found on calendar located
        /// </summary>
        public event CalendarFound eventCalendarFound;

        /// <summary>
        /// data found on contact located
        /// </summary>
        public event ContactFound eventContactFound;

        /// <summary>
        /// data found on tasks located
        /// </summary>
        public event TaskFound eventTaskFound;

        /// <summary>
        /// notes data found on location
        /// </summary>
        public event NoteFound eventNoteFound;

        /// <summary>
        /// journal data found on location
        /// </summary>
        public event JournalFound eventJournalFound;

        #endregion IReader2 Events

        #region Stop Process

        /// <summary>
        /// Requests a stop that takes effect at the next check of isStopEventRaised, not
        /// immediately; work already under way finishes its current step. Always returns true.
        /// </summary>
        public bool StopProcess()
        {
            raiseStopEvent(true);
            return true;
        }

        /// <summary>
        /// Clears the stop request so the same reader can run again; DeSerialize does the same
        /// after restoring.
        /// </summary>
        public void Reset()
        {
            raiseStopEvent(false);
        }

        /// <summary>
        /// The flag lives in m_appVariables, so it is shared with the table and folder objects that
        /// received that object and is written out by Serialize; a null m_appVariables throws here
        /// and is logged.
        /// </summary>
        internal void raiseStopEvent(bool p_raiseEvent)
        {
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

        #endregion StopProcess

        #region IReader2 functions

        #region Calendar2ID function

        /// <summary>
        /// Get Journal for given JournalID.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objJournalID"></param>
        /// <returns></returns>      
        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            JournalItem f_objJournalItem = null;

            try
            {
                // readJournal already catches its own errors; this wrapper adds an outer catch and
                // returns null on any failure.
                f_objJournalItem = readJournal(p_objJournalID, p_objGetParams);
            }
            catch (Exception)
            { }
            finally
            { }

            return f_objJournalItem;
        }

        /// <summary>
        /// Get Note for given NoteId.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objNoteID"></param>
        /// <returns></returns>        
        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            NoteItem f_objNoteItem = null;


            try
            {
                // Thin wrapper over readNote that returns null on any failure.
                f_objNoteItem = readNote(p_objNoteID, p_objGetParams);
            }
            catch (Exception)
            { }
            finally
            {

            }

            return f_objNoteItem;
        }

        /// <summary>
        /// Get Task for given TaskId.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objTaskID"></param>
        /// <returns></returns>
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            TaskItem f_objTaskItem = null;


            try
            {
                // Thin wrapper over readTask; with GetParams the object filter can reject the task
                // and null is returned.
                f_objTaskItem = readTask(p_objTaskID, p_objGetParams);
            }
            catch (Exception)
            { }
            finally
            { }

            return f_objTaskItem;
        }

        /// <summary>
        /// Get Contact for given ContactId.
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objContactID"></param>
        /// <returns></returns>
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem f_objContactItem = null;


            try
            {
                // Thin wrapper over readContact that returns null on any failure.
                f_objContactItem = readContact(p_objContactID, p_objGetParams);
            }
            catch (Exception)
            { }
            finally
            {

            }

            return f_objContactItem;
        }

        /// <summary>
        /// Implements a fetch from a calendar ID.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objCalendarID">Calendar identifier for the calendar item which is part of the Reader .EDB file.</param>
        /// <returns>Returns a Calendar GenericMessageItem object.
        /// If an exception is generated during read it returns null.</returns>
        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            AppointmentItem f_objAppointmentItem = null;


            try
            {
                // Thin wrapper over readCalendar; in Export mode the read also writes an ICS file.
                f_objAppointmentItem = readCalendar(p_objCalendarID, p_objGetParams);
            }
            catch (Exception)
            { }
            finally
            { }

            return f_objAppointmentItem;
        }


        /// <summary>
        /// Implements a fetch from a mail ID.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objMailId">Mail ID identity for the mail item which is part of the Reader .OST/.PST file.</param>
        /// <returns>Returns a Mail GenericMessageItem object.
        /// If an exception is generated during read it returns null.</returns>
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            Mail f_objMail = null;
            try
            {
                // With GetParams the object and attachment filters apply, and an EML file is
                // written only in Export mode if none exists yet.
                f_objMail = readMail(p_objMailId, p_objGetParams);
            }
            catch (Exception)
            { }
            finally
            { }

            return f_objMail;
        }

        /// <summary>
        /// Get all contacts in a contact folder.
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objContactIDs"></param>
        /// <returns></returns>       
        public UInt32 GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            // Reads each ID and raises eventContactFound for every contact read, counting only
            // contacts given to a subscriber. A null array throws in foreach and returns 0. The
            // stop flag is checked only inside readContact, which then returns null for each
            // remaining id.
            ContactItem f_objContactItem = null;
            UInt32 f_ui32ContactCount = 0;
            try
            {
                foreach (ContactID f_objContactID in p_objContactIDs)
                {
                    f_objContactItem = readContact(f_objContactID, p_objGetParams);

                    if (null != f_objContactItem && null != eventContactFound)
                    {
                        eventContactFound(f_objContactItem);
                        f_ui32ContactCount++;
                    }
                }
            }
            catch (Exception)
            { }

            return f_ui32ContactCount;
        }

        /// <summary>
        /// Get all Calendar in a Calendar folder.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objCalendarIDs">Calendar Item ID list which should be fetched from the Reader file.</param>
        /// <returns>Returns the total count of Calendar items fetched successfully.</returns>
        public UInt32 GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            AppointmentItem f_objAppointmentItem = null;
            UInt32 f_ui32CalendarCount = 0;

            try
            {
                // Each appointment is read through readCalendar, so in Export mode its ICS file is
                // written even when no eventCalendarFound handler is attached.
                foreach (AppointmentID f_objCalendarID in p_objCalendarIDs)
                {
                    f_objAppointmentItem = readCalendar(f_objCalendarID, p_objGetParams);

                    if (null != f_objAppointmentItem && null != eventCalendarFound)
                    {
                        eventCalendarFound(f_objAppointmentItem);
                        f_ui32CalendarCount++;
                    }
                }
            }
            catch (Exception )
            { }

            return f_ui32CalendarCount;
        }

        /// <summary>
        /// Get all Notes in a Notes folder.
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objNotesIDs"></param>
        /// <returns></returns>
        public UInt32 GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            NoteItem f_objNoteItem = null;
            UInt32 f_ui32NoteCount = 0;

            try
            {
                // Same pattern as GetContactList for notes; the count includes only notes handed
                // to eventNoteFound.
                foreach (NoteID f_objNoteID in p_objNotesIDs)
                {
                    f_objNoteItem = readNote(f_objNoteID, p_objGetParams);

                    if (null != f_objNoteItem && null != eventNoteFound)
                    {
                        eventNoteFound(f_objNoteItem);
                        f_ui32NoteCount++;
                    }
                }
            }
            catch (Exception )
            { }

            return f_ui32NoteCount;
        }

        /// <summary>
        /// Get all tasks in a task folder.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objTaskIDs">Task Item ID list which should be fetched from the Reader file.</param>
        /// <returns>Returns the total count of Tasks fetched successfully.</returns>
        public UInt32 GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            TaskItem f_objTaskItem = null;
            UInt32 f_ui32TaskCount = 0;

            try
            {
                // Same pattern as GetContactList for tasks; a task rejected by the object filter
                // is not raised or counted.
                foreach (TaskID f_objTaskID in p_objTaskIDs)
                {
                    f_objTaskItem = readTask(f_objTaskID, p_objGetParams);

                    if (null != f_objTaskItem && null != eventTaskFound)
                    {
                        eventTaskFound(f_objTaskItem);
                        f_ui32TaskCount++;
                    }
                }
            }
            catch (Exception )
            { }

            return f_ui32TaskCount;
        }

        /// <summary>
        /// Gets all the journals from the folder.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objJournalIDs">Journal Item ID list which should be fetched from the Reader file.</param>
        /// <returns>Returns the total count of Journals fetched successfully.</returns>
        public UInt32 GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            JournalItem f_objJournalItem = null;
            UInt32 f_ui32JournalCount = 0;

            try
            {
                // Same pattern as GetContactList for journals; any exception, including one from a
                // handler, ends the loop and returns the count so far.
                foreach (JournalID f_objJournalID in p_objJournalIDs)
                {
                    f_objJournalItem = readJournal(f_objJournalID, p_objGetParams);

                    if (null != f_objJournalItem && null != eventJournalFound)
                    {
                        eventJournalFound(f_objJournalItem);
                        f_ui32JournalCount++;
                    }
                }
            }
            catch 
            { }

            return f_ui32JournalCount;
        }
        #endregion Calendar2ID function

        #region DistributionListID function

        /// <summary>
        /// Obtain the DistributionList object for the given ID.
        /// Distribution lists are not supported for .EDB files.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objDistributionListID">DistributionList item ID for which DistributionList item has to be fetched.</param>
        /// <returns>Returns the DistributionList object.</returns>
        public DistListItem GetDistributionList(GetParams p_objGetParams, DistributionListID p_objDistributionListID)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region DistributionListIDs function

        /// <summary>
        /// Implements a fetch from a distribution list ID.
        /// Distribution lists are not supported for .EDB files.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objMailId">DistributionList ID identity for the DistributionList item which is part of the Reader .OST/.PST file.</param>
        /// <returns>Total count of distribution list items read.</returns>
        public UInt32 GetDistributionItemsList(GetParams p_objGetParams, DistributionListID[] p_objMailId)
        {
            throw new NotSupportedException();
        }

        #endregion DistributionListID function

        #region MailIDs function

        /// <summary>
        /// Implements a fetch from a mail ID.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objMailId">Mail ID identity for the mail item which is part of the Reader .OST/.PST file.</param>
        /// <returns>Total count of mail items read. If exception occurs or Object not constructed properly 0.</returns>
        public UInt32 GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            // GetParams counterpart of the IReader GetMailList. GetMail already swallows read
            // errors, so an exception here comes from an eGetMail handler or a null array; it ends
            // the whole loop and returns the count reached so far.
            UInt32 f_ui32MailCount = 0;
            Mail f_objMail = null;
            try
            {
                foreach (MailID memberItemID in p_objMailId)
                {
                    f_objMail = GetMail(p_objGetParams, memberItemID);
                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    if (null != f_objMail)
                    {
                        if (null != eGetMail)
                        {
                            eGetMail(f_objMail);
                            f_ui32MailCount++;
                        }
                    }
                }
            }
            catch (Exception)
            { }

            return f_ui32MailCount;
        }


        #endregion MailIDs function

        #region FolderIDs function

        /// <summary>
        /// Get Mail Items for the given Folders.
        /// </summary>
        /// <param name="p_objGetParams">GetParams instance containing the specification for the get operation.</param>
        /// <param name="p_objFolderIds"> folders are fecthed</param>             
        /// <returns>Number of Email fetched.</returns>
        public UInt32 GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            // Same as the IReader overload but passes GetParams, which selects the filters and, in
            // Export mode, EML and ICS output.
            UInt32 f_uintFolderCount = processFolderItems(p_objFolderIds, p_objGetParams);

            return f_uintFolderCount;
        }

        #endregion FolderIDs function

        #endregion IReader2 functions

        /// <summary>
        /// Runs once per process before the first use of Edb2013 and names the logger "EDB Engine".
        /// </summary>
        static Edb2013()
        {
            m_objLogFile = LogManager.GetLogger("EDB Engine");
        }

    }
}

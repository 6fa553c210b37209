using System;
using System.Collections.Generic;
using System.Collections;
using Logger;
using System.Data;
using SelriVel.WindowsLiveMailReader.Common;
using TORTEZA.MailExaminerCommon;

namespace SelriVel.WindowsLiveMailReader
{
    /// <summary>
    /// Provides Major functions to Windows Live Mail Reader analyser.
    /// </summary>
    public class WindowsLiveMailAnalyser : TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
    {
        #region Internal Variables
        private string CLASS_NAME = "WindowsLiveMailAnalyser";
        private string m_strInputFolderPathFromUser;
        private string m_strInputFolderPath;
        private string m_strDestFolderPath;
        private ExceptionLogger m_objWindowsLiveMailReaderLogger;
        private Guid m_objReaderGUID;
        private SelriVel.EMLReader.EMLAnalyser m_objEmlFileAnalser;
        private SelriVel.ESEDBViewer.EDBAnalyser m_objEdbDataBaseAnalser;
        private DataTable m_DTFolderId_FolderObj;
        private TORTEZA.SysMessagingItems.Mailbox m_CurrentMailbox;
        private int m_intPersentageMaintainer = 80;
        private ArrayList m_OthersFolderPath;
        private bool m_StopProcess = false;
        private TORTEZA.SysMessagingItems.Mailbox m_objMailBox=null;
        private TORTEZA.SysMessagingItems.MailboxID m_objMailBoxId=null;
        private Dictionary<string, TORTEZA.SysMessagingItems.Mailbox> m_strMailboxId_objMailbox = new Dictionary<string, TORTEZA.SysMessagingItems.Mailbox>();
        private Dictionary<string,DataTable> m_strMailboxId_DTFolderId_FolderObj= new Dictionary<string, DataTable>();
        private Dictionary<string, ArrayList> m_strFolderId_ArrayList_ContactId = new Dictionary<string, ArrayList>();
        private Dictionary<string, ArrayList> m_strFolderId_ArrayList_CalenderId = new Dictionary<string, ArrayList>();

        /// <summary>
        /// Gets/sets the Input folder path.
        /// </summary>
        public string INPUT_FOLDER_PATH
        {
            get { return m_strInputFolderPathFromUser; }
            set { m_strInputFolderPathFromUser = value; }
        }

        /// <summary>
        /// Gets/sets the Destination folder path
        /// </summary>
        public string DESTINATION_FOLDER_PATH
        {
            get { return m_strDestFolderPath; }
            set { m_strDestFolderPath = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Parameterised constructor
        /// </summary>
        /// <param name="p_strkey">Holds the key value on which this object can be given to the client.</param>
        public WindowsLiveMailAnalyser(string p_strkey)
        {
            m_objWindowsLiveMailReaderLogger = new ExceptionLogger("WindowsLiveMailReader");
            m_strInputFolderPathFromUser = string.Empty;
            m_strInputFolderPath = string.Empty;
            m_strDestFolderPath = string.Empty;
            // With an empty reader GUID, the ids built in Scan carry Guid.Empty as the reader id
            // until the host sets m_ReaderGuid.
            m_objReaderGUID = Guid.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_objDeSerialiseParams">holds the DeSerialse params</param>
        /// <param name="p_strkey">Holds the key value on which this object can be given to the client.</param>
        public WindowsLiveMailAnalyser(TORTEZA.MailExaminerCommon.DeSerialiseParams p_objDeSerialiseParams, string p_strkey)
        {
            m_objWindowsLiveMailReaderLogger = new ExceptionLogger("WindowsLiveMailReader");
            m_strInputFolderPathFromUser = string.Empty;
            m_strInputFolderPath = string.Empty;
            m_strDestFolderPath = string.Empty;
            m_objReaderGUID = Guid.Empty;
        }

        /// <summary>
        /// Parameterised constructor
        /// </summary>
        /// <param name="p_strSourcePath">Holds the Source File Path to process.</param>
        /// <param name="p_strDestFolderPath">Holds the Destination folder path.</param>
        /// <param name="p_strkey">Holds the key value on which this object can be given to the client.</param>
        public WindowsLiveMailAnalyser(string p_strSourcePath, string p_strDestFolderPath, string p_strkey)
        {
            m_objWindowsLiveMailReaderLogger = new ExceptionLogger("WindowsLiveMailReader");
            m_strInputFolderPathFromUser = p_strSourcePath;
            m_strInputFolderPath = p_strSourcePath;
            m_strDestFolderPath = p_strDestFolderPath;
            // With no other-folder paths, Scan runs the EML scan only.
            m_OthersFolderPath = null;
            // Each instance gets its own reader GUID, which is stamped into the mailbox ids it
            // creates and passed to both analysers.
            m_objReaderGUID = Guid.NewGuid();
        }

        /// <summary>
        /// Parameterised constructor
        /// </summary>
        /// <param name="p_strSourcePath">Holds the Source File Path to process.</param>
        /// <param name="p_strDestFolderPath">Holds the Destination folder path.</param>
        /// <param name="p_othersPath">Holds the calendar folder path followed by the contacts folder paths.</param>
        /// <param name="p_strkey">Holds the key value on which this object can be given to the client.</param>
        public WindowsLiveMailAnalyser(string p_strSourcePath, string p_strDestFolderPath, ArrayList p_othersPath, string p_strkey)
        {
            m_objWindowsLiveMailReaderLogger = new ExceptionLogger("WindowsLiveMailReader");
            m_strInputFolderPathFromUser = p_strSourcePath;
            m_strInputFolderPath = p_strSourcePath;
            m_strDestFolderPath = p_strDestFolderPath;
            // Element 0 is the calendar path and the remaining elements are contact paths, as Scan
            // and CopyArray read them.
            m_OthersFolderPath = p_othersPath;
            m_objReaderGUID = Guid.NewGuid();
        }

        /// <summary>
        /// Zero parameter constructor
        /// </summary>
        public WindowsLiveMailAnalyser()
        {
            m_objWindowsLiveMailReaderLogger = new ExceptionLogger("WindowsLiveMailReader");
            m_strInputFolderPathFromUser = string.Empty;
            m_strInputFolderPath = string.Empty;
            m_strDestFolderPath = string.Empty;
            m_objReaderGUID = Guid.Empty;
        }
        #endregion

        #region Event

        /// <summary>
        /// Event which takes values from the user gui where the scanned folder path is got.
        /// </summary>
        public event dOpenFolderPathForProcessing OnProcessInputFolderPath;

        /// <summary>
        /// Delegate
        /// </summary>
        /// <param name="p_strInputFolderPath"></param>
        /// <returns></returns>
        public delegate bool dOpenFolderPathForProcessing(string p_strInputFolderPath);

        /// <summary>
        /// Get OpenFolder Path For Processing
        /// </summary>
        /// <param name="p_strInputFolderPath"></param>
        /// <returns></returns>
        public bool OpenFolderPathForProcessing(string p_strInputFolderPath)
        {
            bool result = false;
            try
            {
                // This returns false for every input, because result is never set to true.
                if (String.IsNullOrEmpty(p_strInputFolderPath))
                { return false; }
            }
            catch (Exception ex)
            {
            }
            return result;
        }

        /// <summary>
        /// Event which informs to the gui about the folders found
        /// </summary>
        public event TORTEZA.Reader.FolderFound eGetFolder;

        /// <summary>
        /// Event which informs to the gui about the mails found
        /// </summary>
        public event TORTEZA.Reader.MailFound eGetMail;

        /// <summary>
        /// Event which informs to the gui about the mailbox found
        /// </summary>
        public event TORTEZA.Reader.MailboxFound eGetMailbox;

        /// <summary>
        /// Event which informs to the gui about the percentage completed
        /// </summary>
        public event TORTEZA.Reader.UpdatePercentage eGetPercentage;

        /// <summary>
        /// Event which informs to the gui about the atachment found
        /// </summary>
        public event TORTEZA.Reader.AttachmentFound eGetAttachment;

        /// <summary>
        /// Event which informs to the gui about process completion
        /// </summary>
        public event TORTEZA.Reader.FolderItemsCompletion eFolderItemsCompletion;

        #endregion

      #region Api methods

        #region TORTEZA.Reader.IReader

        /// <summary>
        /// Gets the guid property of this IReader
        /// </summary>
        Guid TORTEZA.Reader.IReader.m_ReaderGuid
        {
            get
            {
                return m_objReaderGUID;
            }
            set
            {
                m_objReaderGUID = value;
            }
        }

        /// <summary>
        /// Destination Path, not supported by this reader
        /// </summary>
        string TORTEZA.Reader.IReader.m_strDestFolderPath
        {
            get
            {
                // The destination is supplied through the constructor or DESTINATION_FOLDER_PATH,
                // not through this interface member.
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Gets the Source Path
        /// </summary>
        string TORTEZA.Reader.IReader.m_strSrcFilePath
        {
            get
            {
                return m_strInputFolderPath;
            }
            // The setter ignores the value, so the source path can be set only by a constructor.
            set
            {
            }
        }

        /// <summary>
        /// Deserialise a data store for resuming processing, not supported by this reader
        /// </summary>
        /// <param name="p_strDeSerialiseFilePath">DeSerialise file path</param>
        /// <returns>returns true if deserialisation is success/resume process can be done.</returns>
        bool TORTEZA.Reader.IReader.DeSerialize(string p_strDeSerialiseFilePath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Search for all folders in a given mailbox
        /// </summary>
        /// <param name="p_objMailBoxId">MailBoxId value given by OnGetMailbox event for which we want to search folders</param>
        /// <returns>returns number of folder found   </returns>
        uint TORTEZA.Reader.IReader.GetAllFolders(TORTEZA.SysMessagingItems.MailboxID p_objMailBoxId)
        {
            uint folderCount = 0;
            DataTable objDTFolderId_FolderObj = null;
            try
            {
                // Only mailboxes whose folder table was filed under their id are listed, which
                // happens when the next mailbox arrives or at the end of Scan. An unknown id
                // returns 0.
                if (m_strMailboxId_DTFolderId_FolderObj.ContainsKey(p_objMailBoxId.m_strMailboxID))
                {
                    objDTFolderId_FolderObj = m_strMailboxId_DTFolderId_FolderObj[p_objMailBoxId.m_strMailboxID];
                    // Column 1 holds the Folder object written by the FolderFound handlers.
                    foreach (DataRow dr in objDTFolderId_FolderObj.Rows)
                    {
                        if (eGetFolder != null)
                            this.eGetFolder((TORTEZA.SysMessagingItems.Folder)dr[1]);

                        folderCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetAllFolders", ex);
            }
            return folderCount;
        }

        /// <summary>
        /// Search for all mailboxes
        /// </summary>
        /// <returns>returns number of mailbox found</returns>
        uint TORTEZA.Reader.IReader.GetAllMailBoxes()
        {
            uint retValue = 0;
            try
            {
                // Mailboxes are replayed from the map built during Scan, and the count includes
                // them even when eGetMailbox has no subscriber.
                if (m_strMailboxId_objMailbox.Count > 0)
                {
                    foreach (TORTEZA.SysMessagingItems.Mailbox objMailBox in m_strMailboxId_objMailbox.Values)
                    {
                        if (eGetMailbox != null)
                            this.eGetMailbox(objMailBox);

                        retValue++;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetAllMailBoxes", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Shows an attachment item for a given attachent id , gives an attachment item to the client, to be shown or visible to the user through the gui.
        /// </summary>
        /// <param name="p_objAttachmentID">Holds an attachment id which will identify the Attachment</param>
        /// <returns>The attachment found, or null.</returns>
        TORTEZA.SysMessagingItems.Attachment TORTEZA.Reader.IReader.GetAttachment(TORTEZA.SysMessagingItems.AttachmentID p_objAttachmentID)
        {
            TORTEZA.SysMessagingItems.Attachment retValue = null;
            try
            {
                // Attachments are served only by the EML analyser, which exists only after Scan
                // with a non-empty input path. Before that, null is returned and the error is
                // logged.
                retValue = m_objEmlFileAnalser.getAttachmentOnDemand(p_objAttachmentID);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetAttachment", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Get attachments of a mail
        /// </summary>
        /// <param name="p_objAttachmentIds">array of atachment ids</param>
        /// <returns>number of atachment found</returns>
        uint TORTEZA.Reader.IReader.GetAttachmentsFromAttachmentIds(TORTEZA.SysMessagingItems.AttachmentID[] p_objAttachmentIds)
        {
            uint returnValue = 0;
            try
            {
                foreach (TORTEZA.SysMessagingItems.AttachmentID objAttachmentId in p_objAttachmentIds)
                {
                    TORTEZA.SysMessagingItems.Attachment objAttachment = m_objEmlFileAnalser.getAttachmentOnDemand(objAttachmentId);
                    // Null attachments are neither raised nor counted. An exception from any id
                    // ends the loop and returns the partial count.
                    if (objAttachment != null)
                    {
                        if (eGetAttachment != null)
                            this.eGetAttachment(objAttachment);

                        returnValue++;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetAttachmentsFromAttachmentIds", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Shows folders items from the folder id, gives folder items to the client, to be shown or visible to the user through the gui.
        /// </summary>
        /// <param name="p_objFolderIds">Holds Folder id for which folder items are required</param>
        /// <returns>Number of folder items given to the client</returns>
        uint TORTEZA.Reader.IReader.GetFolderItems(TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
        {
            ArrayList p_objTempArrayList = null;
            TORTEZA.SysMessagingItems.ContactItem p_objContactItem = null;
            TORTEZA.SysMessagingItems.AppointmentItem p_objCalendarItem = null;
            uint returnValue = 0;
            try
            {
                TORTEZA.SysMessagingItems.FolderType folderType = (TORTEZA.SysMessagingItems.FolderType)p_objFolderIds.m_FolderType;
                // Contact and calendar folders raise their items and return how many. EMAIL
                // folders return a count, which comes from the EML analyser.
                if (folderType == TORTEZA.SysMessagingItems.FolderType.CONTACT)
                {
                    if (m_strFolderId_ArrayList_ContactId.ContainsKey(p_objFolderIds.m_strFolderID))
                    {
                        m_strFolderId_ArrayList_ContactId.TryGetValue(p_objFolderIds.m_strFolderID, out p_objTempArrayList);
                        if (p_objTempArrayList != null)
                        {
                            foreach (TORTEZA.SysMessagingItems.ContactID p_objContactID in p_objTempArrayList)
                            {
                                p_objContactItem = m_objEdbDataBaseAnalser.GetContactItemFromSysContactId(p_objContactID);

                                if (eventContactFound != null)
                                    eventContactFound(p_objContactItem);
                                returnValue++;
                            }
                        }
                    }
                }
                else if (folderType == TORTEZA.SysMessagingItems.FolderType.CALENDER)
                {
                    if (m_strFolderId_ArrayList_CalenderId.ContainsKey(p_objFolderIds.m_strFolderID))
                    {
                        m_strFolderId_ArrayList_CalenderId.TryGetValue(p_objFolderIds.m_strFolderID, out p_objTempArrayList);
                        if (p_objTempArrayList != null)
                        {
                            foreach (TORTEZA.SysMessagingItems.AppointmentID p_objAppointmentID in p_objTempArrayList)
                            {
                                p_objCalendarItem = m_objEdbDataBaseAnalser.GetCalendarItemFromSysCalenderId(p_objAppointmentID);

                                if (eventCalendarFound != null)
                                    eventCalendarFound(p_objCalendarItem);
                                returnValue++;
                            }
                        }
                    }
                }
                else if (folderType == TORTEZA.SysMessagingItems.FolderType.EMAIL)
                {
                    // The flag passed here matches the one GetMail passes to getMailOnDemand.
                    returnValue = m_objEmlFileAnalser.GetFolderItemsOnDemand(p_objFolderIds, true);
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetFolderItems", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Shows a mail item for a given mail id , gives a mail item to the client, to be shown or visible to the user through the gui.
        /// </summary>
        /// <param name="p_objMailId">Holds a mailid which will identify the mail.</param>
        /// <returns>The mail found, or null.</returns>
        TORTEZA.SysMessagingItems.Mail TORTEZA.Reader.IReader.GetMail(TORTEZA.SysMessagingItems.MailID p_objMailId)
        {
            TORTEZA.SysMessagingItems.Mail retValue=null;
            try
            {
                // The mail is fetched again from the EML analyser. Before a scan, the null
                // analyser is logged and null is returned.
                retValue = m_objEmlFileAnalser.getMailOnDemand(p_objMailId,true);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetMail", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Get mail from list of mail id
        /// </summary>
        /// <param name="p_objMailId">array of mail ids</param>
        /// <returns>returns number of mail found</returns>
        uint TORTEZA.Reader.IReader.GetMailList(TORTEZA.SysMessagingItems.MailID[] p_objMailId)
        {
            uint returnValue = 0;
            try
            {
                foreach (TORTEZA.SysMessagingItems.MailID objMailId in p_objMailId)
                {
                    TORTEZA.SysMessagingItems.Mail objMail = m_objEmlFileAnalser.getMailOnDemand(objMailId,true);
                    // Mails that come back null are skipped. An exception stops the loop and
                    // returns the count so far.
                    if (objMail != null)
                    {
                        if (eGetMail != null)
                            this.eGetMail(objMail);

                        returnValue++;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetMailList", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Gets teh reader GUID
        /// </summary>
        /// <returns></returns>
        Guid TORTEZA.Reader.IReader.GetReaderGuid()
        {
           return m_objReaderGUID;
        }

        /// <summary>
        /// Subtype of reader, not supported by this reader
        /// </summary>
        /// <returns></returns>
        string TORTEZA.Reader.IReader.GetReaderSubType()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// make all data memebers to their default values
        /// </summary>
        void TORTEZA.Reader.IReader.Reset()
        {
            try
            {
                // If Scan never ran, the analysers are null, the first Reset throws, and
                // m_StopProcess stays as it was because the empty catch skips it.
                m_objEmlFileAnalser.Reset();
                m_objEdbDataBaseAnalser.Reset();
                // Clearing this lets a later Scan on this instance read the contacts and calendar
                // again.
                m_StopProcess = false;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Scans the folder
        /// </summary>
        /// <param name="p_objScanParams">ScanParams object</param>
        /// <returns></returns>
        bool TORTEZA.Reader.IReader.Scan(TORTEZA.MailExaminerCommon.ScanParams p_objScanParams)
        {
            string CLASS_METHOD = "TORTEZA.Reader.IReader.Scan";
            bool retValue = false;
            string emlPath = string.Empty;
            string[] contactsPath = null;
            string calenderPath = null;
            try
            {
                #region Blocking for Eml Scanning
                //EML FOLDER PATH
                if (m_strInputFolderPath == null)
                {
                    m_objWindowsLiveMailReaderLogger.LogInformation("EML FOLDER PATH COMES EMPTY\n");
                    retValue = false;
                }
                else
                {
                    emlPath = m_strInputFolderPath;
                    if (!string.IsNullOrEmpty(emlPath))
                    {
                        // The analyser is created per scan and raises mailbox, folder and mail
                        // events into this class, so the handlers must be registered before Scan
                        // is called.
                        m_objEmlFileAnalser = new SelriVel.EMLReader.EMLAnalyser(emlPath, m_strDestFolderPath, m_objReaderGUID);
                        RegisterEventsForEMLReader(m_objEmlFileAnalser);                        
                        //scan a emlfile here
                        m_objEmlFileAnalser.Scan();
                        CONSTANT_HOLDER.m_IsScannedEml = true;
                    }
                    else
                    {
                        m_objWindowsLiveMailReaderLogger.LogInformation("EML FOLDER PATH COMES EMPTY\n");
                    }                    
                #endregion
                    //OTHER FOLDER PATH
                    if (m_OthersFolderPath != null)
                    {
                        try
                        {
                            // A failure while copying the contact paths is logged, but the
                            // calendar scan still goes ahead with contactsPath left null.
                            CopyArray(out contactsPath);
                        }
                        catch (Exception ex)
                        {
                            m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, CLASS_METHOD, ex);
                        }

                        // Index 0 of the other-folder list is the calendar path, and CopyArray
                        // takes indices 1 and after as the contact paths. An empty list throws
                        // here, and the outer catch handles it.
                        if (m_OthersFolderPath[0] != null)
                        {
                            calenderPath = m_OthersFolderPath[0].ToString();
                        }

                        // The "Other Folders" mailbox is created only when the EML scan reported
                        // no mailbox. It goes through the same MailboxFound handler so that it
                        // gets a folder table and is stored in CONSTANT_HOLDER.m_MailBoxId before
                        // EDBAnalyser receives it.
                        if (CONSTANT_HOLDER.m_MailBoxId == null)
                        {
                            TORTEZA.SysMessagingItems.Mailbox p_objTempMailbox = new TORTEZA.SysMessagingItems.Mailbox();
                            TORTEZA.SysMessagingItems.MailboxID p_objMailboxID = new TORTEZA.SysMessagingItems.MailboxID();
                            p_objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
                            p_objMailboxID.m_strReaderID = m_objReaderGUID.ToString();
                            p_objTempMailbox.m_objMailboxID = p_objMailboxID;
                            p_objTempMailbox.m_strMailboxName = "Other Folders";
                            p_objEmlFileAnalser_MailboxFound(p_objTempMailbox);
                        }

                        // This receives the mailbox that was current after the EML scan, or the
                        // "Other Folders" one, so contacts and calendars are attached to it.
                        m_objEdbDataBaseAnalser = new SelriVel.ESEDBViewer.EDBAnalyser(contactsPath, calenderPath, m_objReaderGUID, m_strDestFolderPath, CONSTANT_HOLDER.m_MailBoxId);
                        RegisterEventsForEDBReader(m_objEdbDataBaseAnalser);
                        // A stop during the EML scan sets m_StopProcess, so the contact
                        // and calendar scan is skipped. The folder table is still filed under the
                        // current mailbox below.
                        if (!m_StopProcess)
                        {
                            //scan other folders here
                            m_objEdbDataBaseAnalser.Scan();
                        }
                    }
                    // Both branches of Scan store the open folder table under
                    // m_CurrentMailbox, which is set by p_objEmlFileAnalser_MailboxFound. If
                    // no mailbox was ever reported, m_CurrentMailbox is null here, the outer
                    // catch logs the error, and retValue stays false.
                    m_strMailboxId_DTFolderId_FolderObj.Add(m_CurrentMailbox.m_objMailboxID.m_strMailboxID, m_DTFolderId_FolderObj);
                    m_DTFolderId_FolderObj = null;
                    retValue = true;
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, CLASS_METHOD, ex);
            }
            finally
            {
                CLASS_METHOD = null;
                emlPath = string.Empty;
                contactsPath = null;
                // These statics are shared across instances and are cleared after every Scan,
                // whether it succeeded or not. Mailbox ownership therefore never carries over into
                // a later scan.
                CONSTANT_HOLDER.m_IsScannedEml = false;
                CONSTANT_HOLDER.m_MailBoxId = null;
                CONSTANT_HOLDER.m_ContacctsMailBoxIdCommon = Guid.Empty;
                m_CurrentMailbox = null;
                
            }
            return retValue;
        }

        /// <summary>
        ///  This function is created for test process
        /// </summary>
        private void Test()
        {
            try
            {
                m_objMailBoxId = new TORTEZA.SysMessagingItems.MailboxID();
                m_objMailBoxId.m_strMailboxID = Guid.NewGuid().ToString();
                m_objMailBoxId.m_strReaderID = m_objReaderGUID.ToString();
                m_objMailBox =  new TORTEZA.SysMessagingItems.Mailbox();
                m_objMailBox.m_objMailboxID = m_objMailBoxId;
                m_objMailBox.m_strMailboxName = "Sample Owner";
                // This sets the shared mailbox that EDBAnalyser would receive in Scan.
                CONSTANT_HOLDER.m_MailBoxId= m_objMailBox;
                if (eGetMailbox != null)
                    this.eGetMailbox(m_objMailBox);
            }
            catch (Exception ex)
            { 
            }
        }
        #endregion

        #region Methods for registering methods on events
        /// <summary>
        /// Registers handlers on the events of the database analyser
        /// </summary>
        /// <param name="m_objEdbDataBaseAnalser">Database analyser whose events are handled</param>
        private void RegisterEventsForEDBReader(SelriVel.ESEDBViewer.EDBAnalyser m_objEdbDataBaseAnalser)
        {
            try
            {
                m_objEdbDataBaseAnalser.FolderFound +=new SelriVel.ESEDBViewer.EDBAnalyser.OnFolderFound(m_objEdbDataBaseAnalser_FolderFound);
                m_objEdbDataBaseAnalser.ContactItemFound += new SelriVel.ESEDBViewer.EDBAnalyser.OnContactItem(m_objEdbDataBaseAnalser_ContactItemFound);
                m_objEdbDataBaseAnalser.CalenderItemFound += new SelriVel.ESEDBViewer.EDBAnalyser.OnCalendarFound(m_objEdbDataBaseAnalser_CalenderItemFound);
                m_objEdbDataBaseAnalser.eUpdatePercentage += new ESEDBViewer.EDBAnalyser.UpdatePercentage(m_objEdbDataBaseAnalser_eUpdatePercentage);
                m_objEdbDataBaseAnalser.eFolderItemCompletionForCalender += new ESEDBViewer.EDBAnalyser.OnFolderItemCompletion(m_objEdbDataBaseAnalser_eFolderItemCompletionForCalender);
                m_objEdbDataBaseAnalser.eFolderItemCompletionForContact += new ESEDBViewer.EDBAnalyser.OnFolderItemCompletion(m_objEdbDataBaseAnalser_eFolderItemCompletionForContact);
            }
            catch (Exception ex)
            {
            }
        }

        private void m_objEdbDataBaseAnalser_eFolderItemCompletionForContact(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_objClsFldrComp)
        {
            try
            {
                ArrayList p_objTempArrayList = null;
                // The completion count is the number of ids indexed for the folder. If none were
                // indexed, the list is null, the access throws, and the catch still forwards
                // completion with the count left unset.
                m_strFolderId_ArrayList_ContactId.TryGetValue(((TORTEZA.SysMessagingItems.FolderID)p_objClsFldrComp.m_objFolderID).m_strFolderID, out p_objTempArrayList);
                p_objClsFldrComp.m_uiFolderItemsCnt = (uint)p_objTempArrayList.Count;
                if (eFolderItemsCompletion != null)
                    eFolderItemsCompletion(p_objClsFldrComp);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "m_objEdbDataBaseAnalser_eFolderItemCompletion", ex);
                if (eFolderItemsCompletion != null)
                    eFolderItemsCompletion(p_objClsFldrComp);
            }
        }

        private void m_objEdbDataBaseAnalser_eFolderItemCompletionForCalender(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_objClsFldrComp)
        {
            try
            {
                ArrayList p_objTempArrayList = null;

                // The count comes from the calendar index. An unindexed folder goes to the catch,
                // which still reports completion.
                m_strFolderId_ArrayList_CalenderId.TryGetValue(((TORTEZA.SysMessagingItems.FolderID)p_objClsFldrComp.m_objFolderID).m_strFolderID, out p_objTempArrayList);
                p_objClsFldrComp.m_uiFolderItemsCnt = (uint)p_objTempArrayList.Count;

                if (eFolderItemsCompletion != null)
                    eFolderItemsCompletion(p_objClsFldrComp);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "m_objEdbDataBaseAnalser_eFolderItemCompletion", ex);
                if (eFolderItemsCompletion != null)
                    eFolderItemsCompletion(p_objClsFldrComp);
            }
        }

        private void m_objEdbDataBaseAnalser_eUpdatePercentage(int p_iPercent)
        {
            try
            {
                if (eGetPercentage != null)
                    this.eGetPercentage(m_intPersentageMaintainer + p_iPercent);
                }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Event AppointmentItemFound will be execute when new calender item is found
        /// </summary>
        /// <param name="p_objCalenderItem">CalenderItem object is passed to event for showing the calenderitem information</param>
        private void m_objEdbDataBaseAnalser_CalenderItemFound(TORTEZA.SysMessagingItems.AppointmentItem p_objCalenderItem)
        {
            try
            {
                TORTEZA.SysMessagingItems.AppointmentID objTempCalendarID = null;
                TORTEZA.SysMessagingItems.FolderID objTempFolderID = null;
                ArrayList p_objTempArrayList = null;

                // Items are recorded only while a host handler is attached. Without one, nothing
                // is indexed, and later calendar lookups for that folder find no ids.
                if ((eventCalendarFound != null) && (p_objCalenderItem.EntryID != null))
                {
                    objTempCalendarID = p_objCalenderItem.Appointment_ID;
                    if (objTempCalendarID.m_objFolderID != null)
                    {
                        objTempFolderID = objTempCalendarID.m_objFolderID;
                        if (!string.IsNullOrEmpty(objTempCalendarID.strCalendarID))
                        {
                            if (!m_strFolderId_ArrayList_CalenderId.ContainsKey(objTempFolderID.m_strFolderID))
                            {
                                p_objTempArrayList = new ArrayList();
                                p_objTempArrayList.Add(objTempCalendarID);
                                m_strFolderId_ArrayList_CalenderId.Add(objTempFolderID.m_strFolderID, p_objTempArrayList);
                                eventCalendarFound(p_objCalenderItem);
                            }
                            else
                            {
                                m_strFolderId_ArrayList_CalenderId.TryGetValue(objTempFolderID.m_strFolderID, out p_objTempArrayList);
                                // Contains relies on how AppointmentID defines equality, so an id
                                // already listed for this folder is neither added again nor raised
                                // again. The event fires only for ids that are new to this folder.
                                if (!p_objTempArrayList.Contains(objTempCalendarID))
                                {
                                    p_objTempArrayList.Add(objTempCalendarID);
                                    m_strFolderId_ArrayList_CalenderId.Remove(objTempFolderID.m_strFolderID);
                                    m_strFolderId_ArrayList_CalenderId.Add(objTempFolderID.m_strFolderID, p_objTempArrayList);
                                    eventCalendarFound(p_objCalenderItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Event ContactItemFound will be execute when new contact item is found
        /// </summary>
        /// <param name="p_objContactItem">ContactItem object is passed to event for showing the Contactitem information</param>
        private void m_objEdbDataBaseAnalser_ContactItemFound(TORTEZA.SysMessagingItems.ContactItem p_objContactItem)
        {
            try
            {
                TORTEZA.SysMessagingItems.ContactID objTempContactID = null;
                TORTEZA.SysMessagingItems.FolderID objTempFolderID = null;
                ArrayList p_objTempArrayList = null;

                // As with calendars, contacts are indexed only while eventContactFound has a
                // subscriber. Items with a null id, a null folder or an empty contact id are
                // dropped without notice.
                if ((eventContactFound != null) && (p_objContactItem.Contact_ID != null))
                {
                    objTempContactID = p_objContactItem.Contact_ID;
                    if (objTempContactID.m_objFolderID != null)
                    {
                        objTempFolderID = objTempContactID.m_objFolderID;
                        if (!string.IsNullOrEmpty(objTempContactID.strContactID))
                        {
                            if (!m_strFolderId_ArrayList_ContactId.ContainsKey(objTempFolderID.m_strFolderID))
                            {
                                p_objTempArrayList = new ArrayList();
                                p_objTempArrayList.Add(objTempContactID);
                                m_strFolderId_ArrayList_ContactId.Add(objTempFolderID.m_strFolderID, p_objTempArrayList);
                                eventContactFound(p_objContactItem);
                            }
                            else
                            {
                                m_strFolderId_ArrayList_ContactId.TryGetValue(objTempFolderID.m_strFolderID, out p_objTempArrayList);
                                // Duplicate contact ids within a folder are skipped, so each
                                // contact is reported once per folder.
                                if (!p_objTempArrayList.Contains(objTempContactID))
                                {
                                    p_objTempArrayList.Add(objTempContactID);
                                    m_strFolderId_ArrayList_ContactId.Remove(objTempFolderID.m_strFolderID);
                                    m_strFolderId_ArrayList_ContactId.Add(objTempFolderID.m_strFolderID, p_objTempArrayList);
                                    eventContactFound(p_objContactItem);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Event FolderFound will be execute when new folder is found
        /// </summary>
        /// <param name="p_objFolder">Folder object is passed to event for showing the folder information</param>
        private void m_objEdbDataBaseAnalser_FolderFound(TORTEZA.SysMessagingItems.Folder p_objFolder)
        {
            try
            {
                // Appends the found folder to the folder table of the current mailbox
                if (eGetFolder != null)
                {
                    // Folders go into the table of the current mailbox. If no mailbox has been
                    // reported, the table is null and the folder is dropped by the empty catch.
                    DataRow dr = m_DTFolderId_FolderObj.NewRow();
                    dr[0] = p_objFolder.m_objFolderID.m_strFolderID;
                    dr[1] = p_objFolder;
                    m_DTFolderId_FolderObj.Rows.Add(dr);

                    this.eGetFolder(p_objFolder);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Skips the first two elements of the array and copies the remaining elements to another array.
        /// </summary>
        /// <param name="f_objArrayForStoringFolderPaths">Array where all folderpaths are copied</param>
        /// <param name="f_objStringArrayForContactsPath">Array where folderpaths are copied leaving first two elements</param>
        private void CopyArray(out String[] f_objStringArrayForContactsPath, String[] f_objArrayForStoringFolderPaths)
        {
            // The array takes elements 2..Length-1 of the input. For example, with Length 5 the
            // result holds input[2..4]. With Length 2 or less the output stays null.
            int byteArrayIndex = 0;
            f_objStringArrayForContactsPath = null;
            try
            {
                if (f_objArrayForStoringFolderPaths.Length > 2)
                {
                    f_objStringArrayForContactsPath = new String[f_objArrayForStoringFolderPaths.Length - 2];
                    for (int index = 2; index < f_objArrayForStoringFolderPaths.Length; index++)
                    {
                        f_objStringArrayForContactsPath[byteArrayIndex] = f_objArrayForStoringFolderPaths[byteArrayIndex + 2];
                        byteArrayIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Skips the first element of the other folder paths and copies all remaining elements to another array.
        /// </summary>
        /// <param name="f_objStringArrayForContactsPath">String to store all folderpaths leaving first element which is calender folderpath</param>
        private void CopyArray(out String[] f_objStringArrayForContactsPath)
        {
            // The array takes elements 1..Count-1 of m_OthersFolderPath. For example, with Count 3
            // the result is {[1],[2]}. With Count 1 or less the output stays null.
            int byteArrayIndex = 0;
            f_objStringArrayForContactsPath = null;
            try
            {
                if (m_OthersFolderPath.Count > 1)
                {
                    f_objStringArrayForContactsPath = new String[m_OthersFolderPath.Count - 1];
                    for (int index = 1; index < m_OthersFolderPath.Count; index++)
                    {
                        f_objStringArrayForContactsPath[byteArrayIndex] = (String)m_OthersFolderPath[byteArrayIndex + 1];
                        byteArrayIndex++;
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Register events on Event Handlers
        /// </summary>
        /// <param name="p_objEmlFileAnalser"></param>
        private void RegisterEventsForEMLReader(SelriVel.EMLReader.EMLAnalyser p_objEmlFileAnalser)
        {
            try
            {
                p_objEmlFileAnalser.MailboxFound += 
                    new SelriVel.EMLReader.OnMailboxFound(p_objEmlFileAnalser_MailboxFound);
                p_objEmlFileAnalser.FolderFound += new SelriVel.EMLReader.OnFolderFound(p_objEmlFileAnalser_FolderFound);
                p_objEmlFileAnalser.MailFound += new SelriVel.EMLReader.OnMailFound(p_objEmlFileAnalser_MailFound);
                p_objEmlFileAnalser.eUpdatePercentage += new SelriVel.EMLReader.UpdatePercentage(p_objEmlFileAnalser_eUpdatePercentage);
                p_objEmlFileAnalser.eFolderItemCompletion += new SelriVel.EMLReader.OnFolderItemCompletion(p_objEmlFileAnalser_eFolderItemCompletion);
            }
            catch(Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "RegisterEventsForEMLReader", ex);
            }

        }

        private void p_objEmlFileAnalser_eFolderItemCompletion(TORTEZA.MailExaminerCommon.ClsFolderCompletion p_objClsFldrComp)
        {
            try
            {
                if (eFolderItemsCompletion!=null)
                    this.eFolderItemsCompletion(p_objClsFldrComp);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "p_objEmlFileAnalser_eFolderItemCompletion", ex);
            }
        }

        private void p_objEmlFileAnalser_eUpdatePercentage(int p_iPercent)
        {
            try
            {
                if (eGetPercentage != null)
                    this.eGetPercentage(p_iPercent);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "p_objEmlFileAnalser_eUpdatePercentage", ex);
            }

        }
        
        /// <summary>
        /// Method which will be called for each found mail.
        /// </summary>
        /// <param name="f_objMail">TORTEZA.SysMessagingItems.Mail which holds the information for each found mail from the eml file.</param>
        private void p_objEmlFileAnalser_MailFound(TORTEZA.SysMessagingItems.Mail f_objMail)
        {
            // Calls the event eGetMail for each found mail and show it to the user
            if (eGetMail != null)
                this.eGetMail(f_objMail);
        }

        /// <summary>
        /// Method which will be called for each found folder.
        /// </summary>
        /// <param name="f_objFolder">TORTEZA.SysMessagingItems.Folder which holds the information for each found folder.</param>
        private void p_objEmlFileAnalser_FolderFound(TORTEZA.SysMessagingItems.Folder f_objFolder)
        {
            try
            {
                // EML folders are always recorded, whether or not the host listens. A null table,
                // meaning no mailbox yet, lands in the catch and is logged.
                DataRow dr = m_DTFolderId_FolderObj.NewRow();
                dr[0] = f_objFolder.m_objFolderID.m_strFolderID;
                dr[1] = f_objFolder;
                m_DTFolderId_FolderObj.Rows.Add(dr);
                if (eGetFolder != null)
                    this.eGetFolder(f_objFolder);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "p_objEmlFileAnalser_FolderFound", ex);
            }
        }

        /// <summary>
        /// Method which will be called for each found mailbox.
        /// </summary>
        /// <param name="f_objMailbox">TORTEZA.SysMessagingItems.Mailbox which holds the information for each found mailbox.</param>
        private void p_objEmlFileAnalser_MailboxFound(TORTEZA.SysMessagingItems.Mailbox f_objMailbox)
        {
            try
            {
                // The first mailbox only creates the table, because there is no previous mailbox
                // to file it under yet. The two columns, id then folder, are read by position in
                // GetAllFolders and in both FolderFound handlers.
                if (m_DTFolderId_FolderObj == null)
                {
                    m_DTFolderId_FolderObj = new DataTable();
                    m_DTFolderId_FolderObj.Columns.Add("FolderId", typeof(String));
                    m_DTFolderId_FolderObj.Columns.Add("FolderObj", typeof(TORTEZA.SysMessagingItems.Folder));
                    m_CurrentMailbox = f_objMailbox;
                }
                else
                {
                    // A new mailbox closes the previous one, so the folder table filled so far is
                    // filed under the previous mailbox id before a fresh table is started.
                    // Dictionary.Add throws on a duplicate mailbox id, and the catch then skips
                    // registering the new mailbox.
                    m_strMailboxId_DTFolderId_FolderObj.Add(m_CurrentMailbox.m_objMailboxID.m_strMailboxID, m_DTFolderId_FolderObj);
                    m_DTFolderId_FolderObj = null;
                    m_DTFolderId_FolderObj = new DataTable();
                    m_DTFolderId_FolderObj.Columns.Add("FolderId", typeof(String));
                    m_DTFolderId_FolderObj.Columns.Add("FolderObj", typeof(TORTEZA.SysMessagingItems.Folder));
                    m_CurrentMailbox = f_objMailbox;
                }
                if (f_objMailbox != null)
                {
                    m_strMailboxId_objMailbox.Add(f_objMailbox.m_objMailboxID.m_strMailboxID, f_objMailbox);
                    CONSTANT_HOLDER.m_MailBoxId = f_objMailbox;
                    if (eGetMailbox != null)
                        this.eGetMailbox(f_objMailbox);
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "p_objEmlFileAnalser_MailboxFound", ex);
            }

        }

        /// <summary>
        /// Splits a comma separated list of folder paths
        /// </summary>
        /// <param name="p_objSplittedArrayListForFolderPaths">array of folder paths</param>
        /// <param name="p_strFolderPath">folder path to process</param>
        /// <returns></returns>
        private bool ProcessInputFolderPath(out string[] p_objSplittedArrayListForFolderPaths, string p_strFolderPath)
        {
            bool retValue = false;
            p_objSplittedArrayListForFolderPaths = null;
            try
            {
                // This is a plain comma split with no trimming. An empty string gives one empty
                // element, and a null path is caught and returns false.
                p_objSplittedArrayListForFolderPaths = p_strFolderPath.Split(new char[] { ',' });
                retValue = true;
            }
            catch (Exception ex)
            {
                return retValue;
            }           
            return retValue;
        }

        #endregion

        #region Api Methods which are not required at present
        /// <summary>
        /// Serialise the data store for resuming processing, not supported by this reader
        /// </summary>
        /// <param name="p_strSerialiseFilePath">Serialization file path</param>
        /// <returns>returns true if serialisation is successfull</returns>
        bool TORTEZA.Reader.IReader.Serialize(string p_strSerialiseFilePath)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Stop the data scan while scaning is in process
        /// </summary>
        /// <returns>Returns true if scanning stoped!</returns>
        bool TORTEZA.Reader.IReader.StopProcess()
        {
            bool retValue = false;
            try
            {
                // m_IsScannedEml is true only after the EML scan has returned. Until then the stop
                // request goes to the EML analyser, and afterwards it goes to the database
                // analyser. If the EML analyser was never created, the catch swallows the
                // exception and false is returned.
                if (!CONSTANT_HOLDER.m_IsScannedEml)
                {
                    retValue = m_objEmlFileAnalser.StopScan();
                }
                else
                {
                    retValue = m_objEdbDataBaseAnalser.StopScan();
                }

                m_StopProcess = true;
            }
            catch (Exception ex)
            {
            }
            return retValue;
        }
        #endregion

        #endregion

        #region TORTEZA.Reader.Reader2.IReader2


        /// <summary>
        /// Invokes events of IReader2 for GetCalendar
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objCalendarID"></param>
        /// <returns></returns>
        TORTEZA.SysMessagingItems.AppointmentItem TORTEZA.Reader.Reader2.IReader2.GetCalendar(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.AppointmentID p_objCalendarID)
        {
            TORTEZA.SysMessagingItems.AppointmentItem p_eventCalendarFoundObj = null;
            try
            {
                // The analyser exists only after a Scan with other-folder paths. Otherwise the
                // null reference is swallowed and null is returned.
                p_eventCalendarFoundObj = m_objEdbDataBaseAnalser.GetCalendarItemFromSysCalenderId(p_objCalendarID);
            }
            catch (Exception ex)
            {

            }
            return p_eventCalendarFoundObj;
        }

        /// <summary>
        /// Invokes events of IReader2 for GetCalendarList
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objCalendarIDs"></param>
        /// <returns></returns>
        uint TORTEZA.Reader.Reader2.IReader2.GetCalendarList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.AppointmentID[] p_objCalendarIDs)
        {
            uint cnt = 0;
            TORTEZA.SysMessagingItems.AppointmentItem p_eventCalendarFoundObj = null;
            string CLASS_METHOD = "GetCalendarList";
            try
            {
                foreach (TORTEZA.SysMessagingItems.AppointmentID p_objCalenderID in p_objCalendarIDs)
                {
                    p_eventCalendarFoundObj = m_objEdbDataBaseAnalser.GetCalendarItemFromSysCalenderId(p_objCalenderID);
                    // The count rises only when a handler is attached, so 0 can mean that nobody
                    // was listening. A null item is still raised.
                    if (eventCalendarFound != null)
                    {
                        eventCalendarFound(p_eventCalendarFoundObj);
                        ++cnt;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, CLASS_METHOD, ex);
            }
            return cnt;
        }

        /// <summary>
        /// Invokes events of IReader2 for GetContact
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objContactID"></param>
        /// <returns></returns>
        TORTEZA.SysMessagingItems.ContactItem TORTEZA.Reader.Reader2.IReader2.GetContact(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.ContactID p_objContactID)
        {
            TORTEZA.SysMessagingItems.ContactItem p_objContactItem = null;
            string CLASS_METHOD = "GetContact";
            try
            {

                // Failures are logged and null is returned, including when no database scan has
                // been done.
                p_objContactItem = m_objEdbDataBaseAnalser.GetContactItemFromSysContactId(p_objContactID);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, CLASS_METHOD, ex);
            }
            return p_objContactItem;
        }

        /// <summary>
        /// Invokes events of IReader2 for GetContactList
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objContactIDs"></param>
        /// <returns></returns>
        uint TORTEZA.Reader.Reader2.IReader2.GetContactList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.ContactID[] p_objContactIDs)
        {
            uint cnt = 0;
            TORTEZA.SysMessagingItems.ContactItem p_eventContactFoundObj = null;
            string CLASS_METHOD = "GetContactList";
            try
            {
                foreach (TORTEZA.SysMessagingItems.ContactID p_objContactID in p_objContactIDs)
                {
                    p_eventContactFoundObj = m_objEdbDataBaseAnalser.GetContactItemFromSysContactId(p_objContactID);
                    // The count reflects events raised, not items found, and a lookup that yields
                    // null is still passed on.
                    if (eventContactFound != null)
                    {
                        eventContactFound(p_eventContactFoundObj);
                        ++cnt;
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, CLASS_METHOD, ex);
            }
            return cnt;
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        uint TORTEZA.Reader.Reader2.IReader2.GetDistributionItemsList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.DistributionListID[] p_objMailId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        TORTEZA.SysMessagingItems.DistListItem TORTEZA.Reader.Reader2.IReader2.GetDistributionList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.DistributionListID p_objDistributionListID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Invokes events of IReader2 for GetFolderItems
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objFolderIds"></param>
        /// <returns></returns>
        uint TORTEZA.Reader.Reader2.IReader2.GetFolderItems(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
        {
            ArrayList p_objTempArrayList = null;
            TORTEZA.SysMessagingItems.ContactItem p_objContactItem = null;
            TORTEZA.SysMessagingItems.AppointmentItem p_objCalendarItem = null;
            uint returnValue = 0;
            string CLASS_METHOD = "GetFolderItems";
            try
            {
                TORTEZA.SysMessagingItems.FolderType folderType = (TORTEZA.SysMessagingItems.FolderType)p_objFolderIds.m_FolderType;
                // This has the same dispatch as the IReader overload. Contact and calendar
                // branches count their items, and EMAIL passes the get parameters to the EML analyser.
                if (folderType == TORTEZA.SysMessagingItems.FolderType.CONTACT)
                {
                    if (m_strFolderId_ArrayList_ContactId.ContainsKey(p_objFolderIds.m_strFolderID))
                    {
                        m_strFolderId_ArrayList_ContactId.TryGetValue(p_objFolderIds.m_strFolderID, out p_objTempArrayList);
                        if (p_objTempArrayList != null)
                        {
                            foreach (TORTEZA.SysMessagingItems.ContactID p_objContactID in p_objTempArrayList)
                            {
                                p_objContactItem = m_objEdbDataBaseAnalser.GetContactItemFromSysContactId(p_objContactID);

                                if (eventContactFound != null)
                                    eventContactFound(p_objContactItem);
                                returnValue++;
                            }
                        }
                    }
                }
                else if (folderType == TORTEZA.SysMessagingItems.FolderType.CALENDER)
                {
                    if (m_strFolderId_ArrayList_CalenderId.ContainsKey(p_objFolderIds.m_strFolderID))
                    {
                        m_strFolderId_ArrayList_CalenderId.TryGetValue(p_objFolderIds.m_strFolderID, out p_objTempArrayList);
                        if (p_objTempArrayList != null)
                        {
                            foreach (TORTEZA.SysMessagingItems.AppointmentID p_objAppointmentID in p_objTempArrayList)
                            {
                                p_objCalendarItem = m_objEdbDataBaseAnalser.GetCalendarItemFromSysCalenderId(p_objAppointmentID);

                                if (eventCalendarFound != null)
                                    eventCalendarFound(p_objCalendarItem);
                                returnValue++;
                            }
                        }
                    }
                }
                else if (folderType == TORTEZA.SysMessagingItems.FolderType.EMAIL)
                {
                    returnValue = m_objEmlFileAnalser.GetFolderItemsOnDemand(p_objGetParams, p_objFolderIds);
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, CLASS_METHOD, ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objJournalID"></param>
        /// <returns></returns>
        TORTEZA.SysMessagingItems.JournalItem TORTEZA.Reader.Reader2.IReader2.GetJournal(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.JournalID p_objJournalID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objJournalIDs"></param>
        /// <returns></returns>
        uint TORTEZA.Reader.Reader2.IReader2.GetJournalList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.JournalID[] p_objJournalIDs)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Invokes events of IReader2 for GetMail
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        TORTEZA.SysMessagingItems.Mail TORTEZA.Reader.Reader2.IReader2.GetMail(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.MailID p_objMailId)
        {
            TORTEZA.SysMessagingItems.Mail retValue = null;
            try
            {
                retValue = m_objEmlFileAnalser.getMailOnDemand(p_objGetParams, p_objMailId);
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetMail", ex);
            }
            return retValue;
        }

        /// <summary>
        /// Invokes events of IReader2 for GetMailList
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objMailId"></param>
        /// <returns></returns>
        uint TORTEZA.Reader.Reader2.IReader2.GetMailList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.MailID[] p_objMailId)
        {
            uint returnValue = 0;
            try
            {
                foreach (TORTEZA.SysMessagingItems.MailID objMailId in p_objMailId)
                {
                    TORTEZA.SysMessagingItems.Mail objMail = m_objEmlFileAnalser.getMailOnDemand(p_objGetParams, objMailId);
                    if (objMail != null)
                    {
                        // Unlike the IReader GetMailList, the count is raised before the event,
                        // but the result is the same, since both count only mails that are not
                        // null.
                        returnValue++;
                        if (eGetMail != null)
                            this.eGetMail(objMail);
                    }
                }
            }
            catch (Exception ex)
            {
                m_objWindowsLiveMailReaderLogger.LogError(CLASS_NAME, "GetMailList", ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objNoteID"></param>
        /// <returns></returns>
        TORTEZA.SysMessagingItems.NoteItem TORTEZA.Reader.Reader2.IReader2.GetNote(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.NoteID p_objNoteID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objNotesIDs"></param>
        /// <returns></returns>
        uint TORTEZA.Reader.Reader2.IReader2.GetNoteList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.NoteID[] p_objNotesIDs)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>
        TORTEZA.SysMessagingItems.TaskItem TORTEZA.Reader.Reader2.IReader2.GetTask(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.TaskID p_objTaskID)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported by this reader, required by the IReader2 contract
        /// </summary>

        uint TORTEZA.Reader.Reader2.IReader2.GetTaskList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.TaskID[] p_objTaskIDs)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Event
        /// </summary>
        public event TORTEZA.Reader.Reader2.CalendarFound eventCalendarFound;

        /// <summary>
        /// Event
        /// </summary>
        public event TORTEZA.Reader.Reader2.ContactFound eventContactFound;

        /// <summary>
        /// Event
        /// </summary>
        public event TORTEZA.Reader.Reader2.TaskFound eventTaskFound;

        /// <summary>
        /// Event
        /// </summary>
        public event TORTEZA.Reader.Reader2.NoteFound eventNoteFound;

        /// <summary>
        /// Event
        /// </summary>
        public event TORTEZA.Reader.Reader2.JournalFound eventJournalFound;

        /// <summary>
        /// Event
        /// </summary>
        public event TORTEZA.Reader.Reader2.DistributionListFound eventDistListFound;

        #endregion
    }
}

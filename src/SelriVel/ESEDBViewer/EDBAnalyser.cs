/*
 * Finds Exchange-style .edb database files under contact and calendar folder trees, scans each one
 * with a reader from EdbEngine.EDBFactory, and raises events for the folders, contacts,
 * appointments and progress it finds. Scan walks the contact roots and then the calendar root,
 * queueing .edb file paths in two lists. It then scans the contact list under one synthetic
 * Contacts folder and the calendar list under one synthetic Calendar folder, and finally scans the
 * single message-store file given to the path constructor. The reader's callbacks store each item
 * by unique ID so that later lookups can return it. State is shared through the static
 * ID_Maintainer fields, including a stop flag that StopScan and Reset toggle and that Scan clears
 * when it ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using SysMessagingItems =    TORTEZA.SysMessagingItems;
using Reader2 =              TORTEZA.Reader.Reader2;
using System.IO;
using MailExaminerCommon =   TORTEZA.MailExaminerCommon;
using SysReader =            TORTEZA.Reader;

namespace SelriVel.ESEDBViewer
{
    /// <summary>
    /// Callers either use the five-argument constructor, or the parameterless one plus the
    /// properties. They subscribe to the events, call Scan, and then look items up by ID.
    /// ID_Maintainer is accessed by type name, so its fields are shared by every instance that uses
    /// that type.
    /// </summary>
    public class EDBAnalyser
    {
        #region MEMEBERS
        #region PRIVATE_MEMBERS
        private String                                                      CLASS_NAME                    = "EDBAnalyser";  // For Logger Purposes..
        /// <summary>
        /// Passed as a string to the EDB factory for every reader it creates.
        /// </summary>
        private Guid                                                        m_ReaderGUID                  = Guid.Empty;
        /// <summary>
        /// Read by both list-processing passes to build the synthetic folders' IDs, paths and
        /// mailbox names. Scan sets it back to null when it finishes.
        /// </summary>
        private SysMessagingItems.Mailbox                                   m_CommonMailBoxForContacts    = null;  // To Pass The Mail Box Object To The Item Creator.
        // To Access The Folder Path String (EDB)
        private String[]                                                    m_strEDBFolderPathForContacts = null;
        /// <summary>
        /// A single root directory for calendars, unlike the contact roots, which are an array.
        /// Empty or null means the calendar walk is skipped.
        /// </summary>
        private String                                                      m_strEDBFolderPathForCalenders = String.Empty;
        /// <summary>
        /// Passed as the destination path to every reader that EDBFileScanner creates.
        /// </summary>
        private String                                                      m_strDetinationFolderPath      = String.Empty;
        private Logger.ExceptionLogger                                      m_objEDBReaderLogger           = null;
        // Maintains The Files Count.
        private ArrayList                                                   m_objFolderPathMaintainerForContacts      = null;
        /// <summary>
        /// The contact list above and this calendar list hold the full paths of .edb files queued
        /// by the directory walk. Duplicates are kept out, and insertion order (files of a
        /// directory before its subdirectories) is scan order.
        /// </summary>
        private ArrayList                                                   m_objFolderPathMaintainerForCalenders      = null;

        /// <summary>
        /// Both counters grow in the reader callbacks and are never reset, so a second Scan on the
        /// same instance reports running totals.
        /// </summary>
        private uint                                                        m_intContactItemsCountMaintainer      = 0;
        private uint                                                        m_intCalenderItemsCountMaintainer     = 0;

        /// <summary>
        /// Filled only when FolderFound has subscribers, keyed by each synthetic folder's freshly
        /// generated GUID string.
        /// </summary>
        private Dictionary<String, SysMessagingItems.Folder>                m_objDic_FolderId_FolderMaintainer         = new Dictionary<string,SysMessagingItems.Folder>();
        private Dictionary<String, ArrayList>                               m_objDic_FolderId_ContactObjectsMaintainer = new Dictionary<string,ArrayList>();
        /// <summary>
        /// The contact map here and the calendar map below are keyed by the item's GetUniqueID
        /// value and hold the items as object. The Get…FromSys…Id methods cast them back when they
        /// look an item up.
        /// </summary>
        private Dictionary<string,object> m_ContactId_ContactObject                                                    = new Dictionary<string, object>();
        private Dictionary<string, object> m_ContactId_CalendarObject                                                  = new Dictionary<string, object>();

        /// <summary>
        /// Set only by the single-path constructor. When it is empty, the final message-store scan
        /// in Scan does nothing.
        /// </summary>
        private string                                                      m_msMesssageStorePath                      = String.Empty;
        #endregion


        #region PROPERTIES
        public String EDB_CALENDER_PATH
        {
            get
            {
                return this.m_strEDBFolderPathForCalenders;
            }
            set
            {
                this.m_strEDBFolderPathForCalenders = value;
            }

        }
        /// <summary>
        /// Each entry is a root directory that is searched recursively for .edb files. Scan sets
        /// the field to null while processing it.
        /// </summary>
        public String[] EDB_CONTACT_PATH
        {
            get
            {
                return this.m_strEDBFolderPathForContacts;
            }
            set
            {
                this.m_strEDBFolderPathForContacts = value;
            }

        }

        public Guid ReaderGUID
        {
            get
            {
                return this.m_ReaderGUID;
            }
            set
            {
                this.m_ReaderGUID = value;
            }
        }

        /// <summary>
        /// Must be non-null when either queued list has entries, because both synthetic folders
        /// read its mailbox ID and name.
        /// </summary>
        public SysMessagingItems.Mailbox Common_MailBox_Id
        {
            get
            {
                return this.m_CommonMailBoxForContacts;
            }
            set
            {
                this.m_CommonMailBoxForContacts = value;
            }
        }
        public String OUTPUT_DESTINATION_PATH
        {
            get
            {
                return this.m_strDetinationFolderPath;
            }
            set
            {
                this.m_strDetinationFolderPath = value;
            }
        }
        #endregion

        #region EVENTS
        /// <summary>
        /// Mailboxfound Event Handler
        /// </summary>
        public event OnMailboxFound MailboxFound;
        /// <summary>
        /// Folder_item_Found Event Handler.
        /// </summary>
        public event OnFolderFound FolderFound;
        /// <summary>
        /// On Contact Item ID Event Handler.
        /// </summary>
        public event OnContactID ContactIDFound;
        /// <summary>
        /// Event Handler OnContact ItemFound
        /// </summary>
        public event OnContactItem ContactItemFound;
        /// <summary>
        /// On Calender Item Event Handler.
        /// </summary>
        public event OnCalendarFound CalenderItemFound;
        /// <summary>
        /// Raised with 0–10 during the contact pass and 10–20 during the calendar pass; see the
        /// calculations below.
        /// </summary>
        public event UpdatePercentage eUpdatePercentage;
        /// <summary>
        /// This contact completion event and the calendar one below each fire once per pass, after
        /// the file loop, with the folder ID and the item count so far.
        /// </summary>
        public event OnFolderItemCompletion eFolderItemCompletionForContact;
        public event OnFolderItemCompletion eFolderItemCompletionForCalender;
        #endregion

        #endregion

        #region METHODS
        #region PUBLIC METHODS
        /// <summary>
        /// Constructor.
        /// </summary>
        public EDBAnalyser()
        {
            m_objEDBReaderLogger = new Logger.ExceptionLogger("EDBAnalyser");
            m_objFolderPathMaintainerForContacts = new ArrayList();
            m_objFolderPathMaintainerForCalenders = new ArrayList();
        }
        /// <summary>
        /// This constructor leaves both queue lists null and the calendar root empty. Unless
        /// properties change that, Scan skips both folder passes and only scans the file at path.
        /// </summary>
        public EDBAnalyser(String path)
        {
            CLASS_NAME = "EDBAnalyser";
            m_ReaderGUID = Guid.Empty;
            m_CommonMailBoxForContacts = null;
            m_strEDBFolderPathForContacts = null;
            m_strEDBFolderPathForCalenders = String.Empty;
            m_strDetinationFolderPath = String.Empty;
            m_objEDBReaderLogger = null;
            m_objFolderPathMaintainerForContacts = null;
            m_objFolderPathMaintainerForCalenders = null;
            m_intContactItemsCountMaintainer = 0;
            m_intCalenderItemsCountMaintainer = 0;
            m_objDic_FolderId_FolderMaintainer = new Dictionary<string, SysMessagingItems.Folder>();
            m_objDic_FolderId_ContactObjectsMaintainer = new Dictionary<string, ArrayList>();
            m_ContactId_ContactObject = new Dictionary<string, object>();
            m_ContactId_CalendarObject = new Dictionary<string, object>();
            m_msMesssageStorePath = String.Empty;
            this.m_msMesssageStorePath = path;
            // The output destination becomes the directory that holds the store file, e.g.
            // C:\data\store.edb gives C:\data.
            m_strDetinationFolderPath = Path.GetDirectoryName(m_msMesssageStorePath);
            m_objEDBReaderLogger = new Logger.ExceptionLogger("EDBAnalyser");
        }
        /// <summary>
        /// Constructor To Construct The EDB Analyser And Intialise All The Members.
        /// </summary>
        public EDBAnalyser(String[] p_strEDBFolderPathForContacts,
                           String p_strFolderPathForCalenders, 
                           System.Guid p_ParentReaderGUID, String p_strOutputDestinationPath,
                           SysMessagingItems.Mailbox p_CommonMailBoxId)
        {
            CLASS_NAME = "EDBAnalyser";
            m_ReaderGUID = Guid.Empty;
            m_CommonMailBoxForContacts = null;
            m_strEDBFolderPathForContacts = null;
            m_strEDBFolderPathForCalenders = String.Empty;
            m_strDetinationFolderPath = String.Empty;
            m_objEDBReaderLogger = null;
            m_objFolderPathMaintainerForContacts = null;
            m_objFolderPathMaintainerForCalenders = null;
            m_intContactItemsCountMaintainer = 0;
            m_intCalenderItemsCountMaintainer = 0;
            m_objDic_FolderId_FolderMaintainer = new Dictionary<string, SysMessagingItems.Folder>();
            m_objDic_FolderId_ContactObjectsMaintainer = new Dictionary<string, ArrayList>();
            m_ContactId_ContactObject = new Dictionary<string, object>();
            m_ContactId_CalendarObject = new Dictionary<string, object>();
            m_msMesssageStorePath = String.Empty;

            m_objEDBReaderLogger        = new Logger.ExceptionLogger("EDBAnalyser");

            m_strEDBFolderPathForContacts = p_strEDBFolderPathForContacts;
            m_strEDBFolderPathForCalenders = p_strFolderPathForCalenders;
            this.m_ReaderGUID           = p_ParentReaderGUID;
            m_strDetinationFolderPath   = p_strOutputDestinationPath;
            // The output path, mailbox and reader GUID are also copied into the static
            // ID_Maintainer fields, where code outside this class can read them. Scan clears the
            // mailbox and reader GUID there when it ends.
            ID_Maintainer.m_strOutPutDestinationPath = p_strOutputDestinationPath;
            m_CommonMailBoxForContacts  = p_CommonMailBoxId;
            ID_Maintainer.m_CommonMailBoxId = p_CommonMailBoxId;
            ID_Maintainer.m_ReaderId    = p_ParentReaderGUID;

            // The queue lists are created last; TraverseFolderToFindEdbAddToDictionary requires
            // them to be non-null.
            m_objFolderPathMaintainerForContacts = new ArrayList();
            m_objFolderPathMaintainerForCalenders = new ArrayList();
            
        }

        /// <summary>
        /// Scanning The File.
        /// </summary>
        public bool Scan()
        {
            // Returns true only if every step ran without an exception reaching this method. Each
            // step catches and logs its own errors, so false is rare.
            bool                       m_bResult = false;
            String                     CALL_NAME = "Scan";
            try
            {
                // Every contact root is walked before any contact file is scanned, so the progress
                // total below counts the files from all roots.
                if (null != m_strEDBFolderPathForContacts)
                {
                    
                    //Process  The Contact Store
                    foreach (var item in m_strEDBFolderPathForContacts)
                    {
                        ProcessTheContactStore(item);
                    }
                }
                // The static contact map on EdbContact is cleared before the contact pass and
                // again after it, so the pass starts empty and leaves nothing behind. The calendar
                // map is handled the same way below.
                PrinoVex.Recovery.Edb.EdbContact.m_hshContactMap.Clear();
                ProcessTheListDictionaryToFindTheContacts();
                PrinoVex.Recovery.Edb.EdbContact.m_hshContactMap.Clear();
                //Process The Calender Store
                if (null != m_strEDBFolderPathForCalenders)
                {
                    // Only the root is passed; the files it finds go into the calendar queue,
                    // which the next step drains.
                    ProcessTheCalenderStore(m_strEDBFolderPathForCalenders);
                }
                PrinoVex.Recovery.Edb.EdbCalendar.m_hshCalendarMap.Clear();
                ProcessTheListDictionaryToFindTheCalenders();
                PrinoVex.Recovery.Edb.EdbCalendar.m_hshCalendarMap.Clear();

                // Runs after both passes. Any contacts it reports go through the same contact
                // callback and dictionary, after the contact completion event has already fired.
                ReadFoldersMappingFromMsMesssageStore(m_msMesssageStorePath);
                m_bResult = true;
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
            finally
            {
                // Runs even on failure. It drops the stop request, so a StopScan affects only the
                // current Scan, and it resets the shared ID_Maintainer state and the mailbox
                // field.
                ID_Maintainer.IsStopedProcess = false;
                ID_Maintainer.m_CommonMailBoxId = null;
                ID_Maintainer.m_CurrentFolderMaintainer = null;
                ID_Maintainer.m_ReaderId = Guid.Empty;

                m_CommonMailBoxForContacts = null;
            }
            return m_bResult;

        }
        /// <summary>
        /// Drains the calendar queue under one synthetic Calendar folder. Each file is scanned with
        /// calendar callbacks, progress is reported, and the completion event fires at the end.
        /// Nothing happens if the queue is null or empty.
        /// </summary>
        private void ProcessTheListDictionaryToFindTheCalenders()
        {

            String                                                          CALL_NAME               = "ProcessTheListDictionaryToFindTheCalenders";
            SysMessagingItems.FolderID                                      m_objFolderID           = null;
            SysMessagingItems.Folder                                        m_objFolder             = null;

            System.Int32                                                    l_intTotalFiles         = 0;
            System.Int32                                                    l_intProcessedFiles     = 0;
            try
            {
                // The mailbox field is dereferenced only after both checks pass. An empty calendar
                // queue therefore never needs a mailbox.
                if (null != m_objFolderPathMaintainerForCalenders)
                {
                    if (m_objFolderPathMaintainerForCalenders.Count != 0)
                    {
                        //Set The Total Contacts Count
                        m_objFolderID = new SysMessagingItems.FolderID();
                        m_objFolderID.m_FolderType = (int)SysMessagingItems.FolderType.Calendar;
                        m_objFolderID.m_objMailboxId = this.m_CommonMailBoxForContacts.m_objMailboxID;
                        // A new GUID on every call, so each Scan announces a different folder ID
                        // for the calendar folder.
                        m_objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                        m_objFolder = new SysMessagingItems.Folder();
                        // The path has the form \<mailbox name>\Calendar, and the parent ID is the
                        // mailbox's own ID string.
                        m_objFolder.m_folderPath = "\\" + this.m_CommonMailBoxForContacts.m_strMailboxName + "\\Calendar";
                        m_objFolder.m_FolderType = SysMessagingItems.FolderType.Calendar;
                        m_objFolder.m_objFolderID = m_objFolderID;
                        m_objFolder.m_parentFolderID = this.m_CommonMailBoxForContacts.m_objMailboxID.m_strMailboxID;
                        m_objFolder.m_strFolderName = "Calendar";
                        m_objFolder.m_strMailboxName = this.m_CommonMailBoxForContacts.m_strMailboxName;
                        //
                        ID_Maintainer.m_CurrentFolderMaintainer = m_objFolder;
                        //Firing Events.......
                        if (FolderFound != null)
                        {
                            // The folder is recorded only when someone listens, and the key check
                            // guards against a repeated GUID.
                            if (!m_objDic_FolderId_FolderMaintainer.ContainsKey(m_objFolderID.m_strFolderID))
                                m_objDic_FolderId_FolderMaintainer.Add(m_objFolderID.m_strFolderID, m_objFolder);
                            FolderFound.Invoke(m_objFolder);  // Folder Item
                        }

                        // A fresh ArrayList is put into the static ID_Maintainer field before the
                        // loop, replacing any from an earlier pass.
                        ID_Maintainer.m_objHashValueStorerForCalender = new ArrayList();
                        foreach (String item in m_objFolderPathMaintainerForCalenders)
                        {
                            try
                            {
                                // The stop flag is checked only between files; a file already
                                // being scanned runs to the end. After a break, the completion
                                // event still fires with the count reached.
                                if (ID_Maintainer.IsStopedProcess == true)
                                {
                                    break;
                                }
                                
                                // Reassigned on every iteration, but the value is always the queue
                                // length.
                                l_intTotalFiles = m_objFolderPathMaintainerForCalenders.Count;
                                if (!String.IsNullOrEmpty(item))
                                {
                                    l_intProcessedFiles++;

                                    // A false result from a failed scan is ignored here, unlike
                                    // the contact pass, which logs it; EDBFileScanner has already
                                    // logged the exception.
                                    if (EDBFileScanner(item, true) == false)
                                    {
                                    }
                                    if (null != eUpdatePercentage)
                                    {
                                      

                                        // Maps file progress onto 0–10 and adds 10, so the
                                        // calendar pass follows the contact pass. Example: 2 of 3
                                        // files gives (2/3)*10 = 6.67, truncated to 6, and 16 is
                                        // reported.
                                        Int32 l_intPercentageCompletedFromStoragesPageOfWizard = (Int32) (((Single) l_intProcessedFiles / (Single)l_intTotalFiles) * 10);
                                        eUpdatePercentage((Int32) (l_intPercentageCompletedFromStoragesPageOfWizard +((Int32)(10))));

                                    }
                                }
                                

                            }
                            catch (Exception f_objEx)
                            {
                                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
                            }
                        }
                        // The count is the instance total of appointments recorded by the
                        // callback, which counts only while CalenderItemFound has subscribers.
                        if (eFolderItemCompletionForCalender != null)
                        {
                            MailExaminerCommon.ClsFolderCompletion l_objClsFolderCompomission = new MailExaminerCommon.ClsFolderCompletion();
                            l_objClsFolderCompomission.m_objFolderID = m_objFolder.m_objFolderID;
                            // This count is the number of appointments found.
                            l_objClsFolderCompomission.m_uiFolderItemsCnt = m_intCalenderItemsCountMaintainer;
                            eFolderItemCompletionForCalender(l_objClsFolderCompomission);
                        }

                    }
                    
                }
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
            finally
            {
              
                // Cleared whatever happens, so the calendar folder does not stay current after the
                // pass.
                ID_Maintainer.m_CurrentFolderMaintainer = null;
                
            }

        }
        /// <summary>
        /// The parameter shadows the queue field of the same name and holds the calendar root
        /// directory. An empty string skips the walk.
        /// </summary>
        private void
            ProcessTheCalenderStore(String
            m_objFolderPathMaintainerForCalenders)
        {
            String
                CALL_NAME = "ProcessTheCalenderStore";
            try
            {

                if
                    (!String.IsNullOrEmpty(m_objFolderPathMaintainerForCalenders))
                {
                    TraverseFolderToFindEdbAddToDictionary
                        (m_objFolderPathMaintainerForCalenders, true);
                }
                ;
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError
                    (CLASS_NAME, CALL_NAME, f_objEx);
            } finally
            {
                // This clears the contact roots field, not anything calendar-related. The contact
                // roots have already been walked by this point in Scan.
                m_strEDBFolderPathForContacts
                    = null;
            }
        }
        /// <summary>
        /// Contact counterpart of the calendar pass: one synthetic Contacts folder, each queued
        /// file scanned with contact callbacks, progress on 0–10, and a completion event.
        /// </summary>
        private void ProcessTheListDictionaryToFindTheContacts()
        {


            String                                                          CALL_NAME                           = "ProcessTheListDictionaryToFindTheContacts";
            SysMessagingItems.FolderID                                      m_objFolderID                       = null;
            SysMessagingItems.Folder                                        m_objFolder                         = null;
            bool                                                            bCheckFolder                        = false;


            Int32                                                           l_intNumberOfFilesToBeProcessed     = 0;
            Int32                                                           l_intTotalFiles                     = 0;
            Int32                                                           l_intProcessedFiles                 = 0;
            try
            {
                if (null != m_objFolderPathMaintainerForContacts)
                {
                    if (m_objFolderPathMaintainerForContacts.Count != 0)
                    {
                        // The divisor for progress is fixed at the queue length before any file is
                        // scanned.
                        l_intNumberOfFilesToBeProcessed = m_objFolderPathMaintainerForContacts.Count;
                        //Set The Total Contacts Count
                        m_objFolderID = new SysMessagingItems.FolderID();
                        m_objFolderID.m_FolderType = (int)SysMessagingItems.FolderType.Contacts;
                        m_objFolderID.m_objMailboxId = this.m_CommonMailBoxForContacts.m_objMailboxID;
                        m_objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                        m_objFolder = new SysMessagingItems.Folder();
                        // The folder path ends in \Contact while the folder name is Contacts.
                        // Callers that match on one of them see that exact text.
                        m_objFolder.m_folderPath = "\\" + this.m_CommonMailBoxForContacts.m_strMailboxName + "\\Contact";
                        m_objFolder.m_FolderType = SysMessagingItems.FolderType.Contacts;
                        m_objFolder.m_objFolderID = m_objFolderID;
                        m_objFolder.m_parentFolderID = this.m_CommonMailBoxForContacts.m_objMailboxID.m_strMailboxID;
                        m_objFolder.m_strFolderName = "Contacts";
                        m_objFolder.m_strMailboxName = this.m_CommonMailBoxForContacts.m_strMailboxName;

                        // The folder is published through the static ID_Maintainer only for the
                        // duration of this pass; the finally block clears it.
                        ID_Maintainer.m_CurrentFolderMaintainer = m_objFolder;
                        //Firing Events.......
                        if (FolderFound != null)
                        {
                            // As in the calendar pass, the dictionary is updated only if
                            // FolderFound has subscribers.
                            if (!m_objDic_FolderId_FolderMaintainer.ContainsKey(m_objFolderID.m_strFolderID))
                                m_objDic_FolderId_FolderMaintainer.Add(m_objFolderID.m_strFolderID, m_objFolder);
                            FolderFound.Invoke(m_objFolder);  // Folder Item
                            bCheckFolder = true;
                        }

                        // The static field is replaced with an empty list at the start of each
                        // contact pass.
                        ID_Maintainer.m_objHashValueStorerForArrayList                          = new ArrayList();
                        foreach (String item in m_objFolderPathMaintainerForContacts)
                        {
                            try
                            {
                                // StopScan takes effect at the next file boundary and ends this
                                // loop. The completion event below still runs.
                                if (ID_Maintainer.IsStopedProcess == true)
                                {
                                    break;
                                }
                                if (!String.IsNullOrEmpty(item))
                                {
                                    l_intProcessedFiles++;

                                    // A failed file is logged by path and the loop goes on to the
                                    // next one. The per-iteration catch also keeps an exception
                                    // thrown by an event handler from ending the pass.
                                    if (EDBFileScanner(item, false) == false)
                                    {
                                        m_objEDBReaderLogger.LogInformation("Error Occured While Scanning The Files" + item);
                                    }

                                    if (null != eUpdatePercentage)
                                    {
                                        // Progress covers 0–10 with no offset. Example: 1 of 4
                                        // files gives (1/4)*10 = 2.5, truncated to 2.
                                        Int32 l_intPercentageCompletedFromStoragesPageOfWizard = (Int32)(((Single)l_intProcessedFiles / (Single)l_intNumberOfFilesToBeProcessed) * 10);
                                        eUpdatePercentage((Int32)(l_intPercentageCompletedFromStoragesPageOfWizard));
                                    }

                                }
                                

                            }
                            catch (Exception f_objEx)
                            {
                                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
                            }
                            
                        }

                        // Reports the instance-wide contact count, which includes contacts from
                        // any earlier Scan on this object.
                        if (eFolderItemCompletionForContact != null)
                        {
                            MailExaminerCommon.ClsFolderCompletion l_objClsFolderCompomission = new MailExaminerCommon.ClsFolderCompletion();
                            l_objClsFolderCompomission.m_objFolderID = m_objFolder.m_objFolderID;
                            l_objClsFolderCompomission.m_uiFolderItemsCnt = m_intContactItemsCountMaintainer;
                            eFolderItemCompletionForContact(l_objClsFolderCompomission);
                        }

                    }
                    
                }
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
            finally
            {
                
                ID_Maintainer.m_CurrentFolderMaintainer = null;
                
            }

        }

        /// <summary>
        /// Scans one file directly, with contact callbacks and without a synthetic folder or
        /// progress. A null or empty path does nothing.
        /// </summary>
        private void ReadFoldersMappingFromMsMesssageStore(string msMessageStorePath)
        {
            String                                                          CALL_NAME                           = "ReadFoldersMappingFromMsMesssageStore";

            try
            {
                if (!String.IsNullOrEmpty(msMessageStorePath))
                {
                    // A false result means EDBFileScanner caught and logged an exception; here it
                    // is logged again with the path.
                    if (EDBFileScanner(msMessageStorePath, false) == false)
                    {
                        m_objEDBReaderLogger.LogInformation("Error Occured While Scanning The Files" + msMessageStorePath);
                    }
                }
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
        }
        /// <summary>
        /// Creates a new reader for one file, attaches either the contact or the calendar callback
        /// according to the flag, and runs a full scan synchronously. Returns true only if no
        /// exception occurs; otherwise it logs and returns false.
        /// </summary>
        private Boolean EDBFileScanner(String f_EDBFilePath,Boolean f_IsCalender)
        {
            String                                              CALL_NAME       = "EDBFileScanner";
            Boolean                                             bResult         = false;
            MailExaminerCommon.ScanParams                       l_objScanParams = null;
            MailExaminerCommon.CreateParam                      l_objCrtParams      = null;
            Reader2.IReader2                                    l_objReader     = null;
            try
            {
                // The static flag is set before the reader is created, so any code that reads
                // ID_Maintainer during the scan sees which kind of pass this is.
                ID_Maintainer.m_IsScanForCalender = f_IsCalender;
                EdbEngine.EDBFactory                            edbluefactory   = new EdbEngine.EDBFactory();
                l_objCrtParams = new MailExaminerCommon.CreateParam() {
                    m_strSourcePath = f_EDBFilePath, m_strDestinationPath = m_strDetinationFolderPath
                };
                // Each file gets its own reader from a new factory. The source path is the .edb
                // file and the destination is the instance's output folder.
                l_objReader = edbluefactory.CreateInstance(l_objCrtParams,m_ReaderGUID.ToString());
                // Only one callback is attached per file. Calendar items from a contact scan, or
                // contacts from a calendar scan, are not picked up by this class.
                if (f_IsCalender==false)
                    l_objReader.eventContactFound += new Reader2.ContactFound(m_iReader_eventContactFound);
                else
                l_objReader.eventCalendarFound += new Reader2.CalendarFound(f_iReader_eventCalendarFound);


                // The GetParams carries a default AttachFilterOptions instance.
                MailExaminerCommon.GetParams                    l_objParam          = new MailExaminerCommon.GetParams() {AttachFilter = new MailExaminerCommon.AttachFilterOptions()};

                Boolean                                         l_bFilterOnWindowsPropertyStore = true;
                // Requests ScanType.ScanAll in Mode.Recent. The reader's item events fire into the
                // callbacks attached above while Scan runs.
                l_objScanParams = new MailExaminerCommon.ScanParams(MailExaminerCommon.ScanType.ScanAll, 1, MailExaminerCommon.Mode.Recent,
                                                                    null, l_objParam);

                ((SysReader.IReader)l_objReader).Scan(l_objScanParams);
                // This line is reached only after the reader's Scan returns without throwing.
                bResult = true;
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
            return bResult;
        }
        /// <summary>
        /// Terminates the Scanning Process between the Lastoperation
        /// </summary>
        public Boolean StopScan()
        { 
            
            try
            {
                // Sets the shared static flag, so any loop that checks
                // ID_Maintainer.IsStopedProcess stops at its next check, whichever instance
                // started it.
                ID_Maintainer.IsStopedProcess = true;
            }
            catch
                (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, "StopScan", f_objEx);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reset The Scanning Process 
        /// </summary>
        public Boolean Reset()
        {
            try
            {
                // Clears the shared stop flag. Scan also does this when it ends, so Reset matters
                // only if a flag was set outside a running Scan.
                ID_Maintainer.IsStopedProcess = false;
            }
            catch
                (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, "Reset", f_objEx);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the SMI_CONTACT Item according to Unique Contact Id.
        /// </summary>
        public SysMessagingItems.ContactItem GetContactItemFromSysContactId(SysMessagingItems.ContactID p_objContactID)
        {
            SysMessagingItems.ContactItem      l_objMailItem      = null;
            String                             l_strUniqueId      = null;
            try
            {
                // Returns null when the ID is not recorded. A null argument also gives null,
                // because the resulting exception is swallowed.
                l_strUniqueId = p_objContactID.GetUniqueID();
                if (m_ContactId_ContactObject.ContainsKey(l_strUniqueId))
                    l_objMailItem = (SysMessagingItems.ContactItem)this.m_ContactId_ContactObject[l_strUniqueId];
            }

            catch (Exception)
            {
            }
            return l_objMailItem;
        }
        /// <summary>
        /// Returns the Appointment Item according to Unique Appointment Id.
        /// </summary>
        public SysMessagingItems.AppointmentItem GetCalendarItemFromSysCalenderId(SysMessagingItems.AppointmentID p_objContactID)
        {
            SysMessagingItems.AppointmentItem l_objMailItem = null;
            String l_strUniqueId = null;
            try
            {
                // Same lookup as the contact version, against the appointment dictionary. It
                // returns null for unknown IDs or on any exception.
                l_strUniqueId = p_objContactID.GetUniqueID();
                if (m_ContactId_CalendarObject.ContainsKey(l_strUniqueId))
                    l_objMailItem = (SysMessagingItems.AppointmentItem)this.m_ContactId_CalendarObject[l_strUniqueId];
            }

            catch (Exception)
            {
            }
            return l_objMailItem;
        }
        #endregion

        #region DELEGATES

        public delegate void OnMailboxFound(SysMessagingItems.Mailbox f_objMailbox);
        public delegate void OnFolderFound(SysMessagingItems.Folder f_objFolder);
        public delegate void OnContactID(SysMessagingItems.ContactID f_objContactID);
        public delegate void OnContactItem(SysMessagingItems.ContactItem f_objContactItem);
        public delegate void OnCalendarFound(SysMessagingItems.AppointmentItem p_objAppointment);
        public delegate void UpdatePercentage(Int32 p_iPercent);
        public delegate void OnFolderItemCompletion(MailExaminerCommon.ClsFolderCompletion p_objClsFldrComp);
        #endregion



        #region PRIVATE METHODS
        /// <summary>
        /// Called by the reader for each appointment found during a calendar scan.
        /// </summary>
        private void f_iReader_eventCalendarFound(SysMessagingItems.AppointmentItem p_objAppointment)
        {
            String l_strAppId = null;
            try
            {

                // Appointments are stored and counted only while CalenderItemFound has
                // subscribers. Without them, later lookups find nothing and the completion count
                // stays 0.
                if (CalenderItemFound != null)
                {                 
                    l_strAppId = p_objAppointment.Appointment_ID.GetUniqueID();
                    // Add throws on a repeated unique ID, and the empty catch swallows it. A
                    // duplicate appointment is therefore neither counted nor raised again, and the
                    // first object stays stored.
                    this.m_ContactId_CalendarObject.Add(l_strAppId, p_objAppointment);
                    this.m_intCalenderItemsCountMaintainer++;
                    CalenderItemFound(p_objAppointment);
                }
            }
            catch (Exception)
            { }

        }
        /// <summary>
        /// Called by the reader for each contact found during a contact or message-store scan.
        /// </summary>
        private void m_iReader_eventContactFound(SysMessagingItems.ContactItem p_objContact)
        {
            String l_strContactId = null;
            try
            {
                if (this.ContactItemFound != null)
                {
                    // The count is incremented before the dictionary Add. A contact whose unique
                    // ID is already stored is still counted, but the Add throws, so its event is
                    // not raised.
                    this.m_intContactItemsCountMaintainer++;
                    l_strContactId = p_objContact.Contact_ID.GetUniqueID();
                    // Items are stored as object under their unique ID.
                    // GetContactItemFromSysContactId casts them back.
                    this.m_ContactId_ContactObject.Add(l_strContactId, p_objContact);
                    ContactItemFound(p_objContact);

                }

            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// The parameter shadows the contact roots field and holds one root directory. An empty
        /// string skips the walk.
        /// </summary>
        private void ProcessTheContactStore(String m_strEDBFolderPathForContacts)
        {
            String CALL_NAME = "ProcessTheContactStore";
            try
            {

                if (!String.IsNullOrEmpty(m_strEDBFolderPathForContacts))
                {
                    TraverseFolderToFindEdbAddToDictionary(m_strEDBFolderPathForContacts, false);
                }
                ;
            }
            catch (Exception f_objEx)
            {
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
            finally
            {
                // Sets the roots field to null after the first root is handled. The foreach in
                // Scan already holds the array, so the remaining roots are still walked.
                this.m_strEDBFolderPathForContacts = null;
            }
        }
        /// <summary>
        /// Recursive, depth-first walk. The parameter is the directory to search, despite its
        /// contact-specific name, and IsCalender chooses which queue receives the files. A missing
        /// directory is logged and skipped. Any exception stops the walk of this directory and is
        /// logged, and the caller's level goes on to its next sibling.
        /// </summary>
        private void TraverseFolderToFindEdbAddToDictionary(String m_strEDBFolderPathForContacts,Boolean IsCalender)
        {
            String CALL_NAME = "TraverseFolderToFindEdbAddToDictionary";
            try
            {
                if (Directory.Exists(m_strEDBFolderPathForContacts))
                {
                    // The files of this directory are queued before any subdirectory is entered,
                    // which sets the scan order.
                    String[] l_strEDBFiles = Directory.GetFiles(m_strEDBFolderPathForContacts, "*.edb");
                    if (l_strEDBFiles != null)
                    {
                        foreach (var item in l_strEDBFiles)
                        {
                            var file = new FileInfo(item);
                            // Keeps only files whose extension is exactly .edb, in any letter
                            // case. This matters because a three-letter pattern in
                            // Directory.GetFiles can also match longer extensions that start with
                            // the same letters.
                            if (file.Extension.ToLower().Equals(".edb", StringComparison.CurrentCultureIgnoreCase))
                            {
                                // Skip files that are already queued for scanning
                                if(IsCalender)
                                {
                                    // ArrayList.Contains compares strings by exact, case-sensitive
                                    // equality. The same file reached by two roots is queued once
                                    // only if the full paths match exactly.
                                    if (!m_objFolderPathMaintainerForCalenders.Contains(file.FullName.ToString())) 
                                        m_objFolderPathMaintainerForCalenders.Add(file.FullName.ToString());
                                }
                                else
                                {
                                    if (!m_objFolderPathMaintainerForContacts.Contains(file.FullName.ToString())) 
                                        m_objFolderPathMaintainerForContacts.Add(file.FullName.ToString());
                                }
                                
                            }
                        }

                    }
                    // Recurses into every subdirectory with the same queue choice. Roots that
                    // overlap can reach the same files, and the Contains checks above keep those
                    // from being queued twice.
                    var l_strDirectoryNames = Directory.GetDirectories(m_strEDBFolderPathForContacts);
                    foreach (var l_strDir in l_strDirectoryNames)
                    {
                        TraverseFolderToFindEdbAddToDictionary(l_strDir, IsCalender);
                    }
                }
                else
                {
                    // This message is also logged when a calendar root is missing.
                    m_objEDBReaderLogger.LogInformation("Contact Directory Not Found:DIR NAME" + m_strEDBFolderPathForContacts);
                    return;
                }
            }
            catch (Exception f_objEx)
            {
                // An exception here, for example one thrown while listing a subdirectory, abandons
                // the rest of this directory. Files already queued stay in the queue.
                m_objEDBReaderLogger.LogError(CLASS_NAME, CALL_NAME, f_objEx);
            }
        }
        #endregion

        #endregion
    }
}

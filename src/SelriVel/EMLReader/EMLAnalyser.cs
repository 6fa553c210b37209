/*
 * Walks a folder tree of .eml files and turns its folders and messages into mailbox, folder, mail
 * and attachment objects, which it raises through events. It can later rebuild any mail or
 * attachment from the ids it handed out. Scan treats each top-level directory holding an
 * .oeaccount file with a non-empty address as a mailbox, and groups the root and all other
 * directories under an "Other Folders" mailbox. While it scans, it records folder id to (mail id,
 * file path) in a static dictionary, and each attachment's position in a per-instance table. The
 * on-demand methods re-read the source file and use those records to give back the same ids. So
 * they depend on a prior Scan, and attachment lookups depend on that same instance. A static stop
 * flag, set by StopScan and cleared by Scan and Reset, is checked by every loop.
 */
using TORTEZA.SysMessagingItems;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml;
using TORTEZA.MailExaminerCommon;
using SelriVel.ESEDBViewer;
using Logger;
using MailBee.Mime;

namespace SelriVel.EMLReader
{
    public class EMLAnalyser
    {
        #region MemberVariables
        /// <summary>
        /// Label passed as the class name to every LogError call; each constructor sets it.
        /// </summary>
        String CLASS_NAME ="";
        /// <summary>
        /// Root directory that Scan and getEmlFilesFound start from; when it is empty, both do
        /// nothing and the total stays 0.
        /// </summary>
        string m_strEMLFolderPathForEMLS = string.Empty;
        /// <summary>
        /// Directory joined with a new GUID and ".eml" to form each mail's m_strEMLFilePath. The
        /// path is recorded whether or not a copy is made. When no destination is given it stays
        /// empty, so the recorded path starts with a bare backslash.
        /// </summary>
        string m_DestFolderPath = string.Empty;
        /// <summary>
        /// Logger that receives every caught exception; most methods log and return a default
        /// rather than rethrow.
        /// </summary>
        Logger.ExceptionLogger m_objEMLAnalyserReaderLogger = null;
        /// <summary>
        /// Reader id written as text into each mailbox id's m_strReaderID, including the "Other
        /// Folders" mailbox.
        /// </summary>
        Guid m_ReaderID = Guid.Empty;
        // This tells us wether to copy mail to destination or not. we do not count copied file into the file size.
        bool m_bCreateEml = false;
        //Let us store all attachments into a DataTable for various identification.
        DataTable m_attachmentDTObj = null;
        /// <summary>
        /// Running count of mails parsed by this instance, used as the numerator of the progress
        /// figure. Nothing here resets it, so a second Scan on the same instance keeps counting
        /// from where the first one stopped.
        /// </summary>
        int m_iEmlFound = 0;
        /// <summary>
        /// Shared by all instances. It maps a scanned folder id to a table whose column 0 is the
        /// mail id and column 1 the source .eml path. ScanFolderItems adds one entry per folder;
        /// the on-demand and count methods only read it. Nothing here removes entries, so tables
        /// from earlier scans stay beside new ones.
        /// </summary>
        static Dictionary<string, DataTable> m_FolderId_DTMailId_MailPath = new Dictionary<string, DataTable>();
        /// <summary>
        /// Static count returned by GetFolderItemsOnDemand. Both overloads reset it to zero first.
        /// </summary>
        public static uint f_retItems = 0;
        #endregion MemberVariables

        #region Properties
        /// <summary>
        /// Root folder to scan; setting it after construction changes what the next Scan and
        /// getEmlFilesFound read.
        /// </summary>
        public string EML_PATH{
            get { return m_strEMLFolderPathForEMLS; }
            set { m_strEMLFolderPathForEMLS = value; }
        }

        /// <summary>
        /// Reader id copied into every mailbox id that Scan creates.
        /// </summary>
        public Guid READER_ID
        {
            get { return m_ReaderID; }
            set { m_ReaderID = value; }
        }
        #endregion Properties

        #region Events
        /// <summary>
        /// Raised in this order during Scan: a mailbox before any of its folders, and a folder
        /// before its mails. MailFound fires once per parsed file, and eFolderItemCompletion fires
        /// after the folder's own files and before its subfolders are visited. The on-demand
        /// methods raise MailFound again for reloaded mails.
        /// </summary>
        public event OnMailboxFound MailboxFound;
        public event OnFolderFound FolderFound;
        public event OnMailFound MailFound;
        public event OnAttachmentFound AttachmentFound;
        /// <summary>
        /// Receives an integer from 0 to 80 after each parsed mail, computed from this instance's
        /// count against the shared total.
        /// </summary>
        public event UpdatePercentage eUpdatePercentage;
        /// <summary>
        /// Receives the folder id and the number of files in that folder that parsed into a Mail,
        /// which can be fewer than the .eml files present.
        /// </summary>
        public event OnFolderItemCompletion eFolderItemCompletion;
        #endregion Events

        #region Constructors
        /// <summary>
        /// Leaves the root, destination and attachment table unset. The attachment table stays
        /// null, so scanning attachments, or fetching them on demand, needs one of the other
        /// constructors.
        /// </summary>
        public EMLAnalyser()
        {
            CLASS_NAME = "EMLAnalyser";
            m_objEMLAnalyserReaderLogger = new ExceptionLogger("EMLAnalyser");
        }

        /// <summary>
        /// Sets the root, the reader id and the attachment table. The destination stays empty and
        /// copying stays off until an on-demand call turns it on.
        /// </summary>
        public EMLAnalyser(string p_strFolderPathForEML, Guid p_strParentReaderGuid)
        {
            CLASS_NAME = "EMLAnalyser";
            m_objEMLAnalyserReaderLogger = new ExceptionLogger("EMLAnalyser");
            m_strEMLFolderPathForEMLS = p_strFolderPathForEML;
            m_ReaderID = p_strParentReaderGuid;
            m_attachmentDTObj = new DataTable();
            // The code reads and writes these columns by position: 0 mail id, 1 attachment id, 2
            // source .eml path, 3 type name, 4 position in the parent mail, 5 position inside an
            // attached message (-1 for top-level items). Changing the order breaks every indexed
            // access.
            m_attachmentDTObj.Columns.Add("MailId", typeof(string));
            m_attachmentDTObj.Columns.Add("AttachmentId", typeof(string));
            m_attachmentDTObj.Columns.Add("MailPath", typeof(string));
            m_attachmentDTObj.Columns.Add("AttachmentType", typeof(string));
            m_attachmentDTObj.Columns.Add("Index1", typeof(int));
            m_attachmentDTObj.Columns.Add("Index2", typeof(int));
        }

        /// <summary>
        /// Same as the two-path form, adding the destination folder used to build each mail's
        /// recorded .eml path; copying stays off.
        /// </summary>
        public EMLAnalyser(string p_strFolderPathForEML, string p_strDestFolderPath, Guid p_strParentReaderGuid)
        {
            CLASS_NAME = "EMLAnalyser";
            m_objEMLAnalyserReaderLogger = new ExceptionLogger("EMLAnalyser");
            m_strEMLFolderPathForEMLS = p_strFolderPathForEML;
            m_DestFolderPath = p_strDestFolderPath;
            m_ReaderID = p_strParentReaderGuid;
            m_attachmentDTObj = new DataTable();
            m_attachmentDTObj.Columns.Add("MailId", typeof(string));
            m_attachmentDTObj.Columns.Add("AttachmentId", typeof(string));
            m_attachmentDTObj.Columns.Add("MailPath", typeof(string));
            m_attachmentDTObj.Columns.Add("AttachmentType", typeof(string));
            m_attachmentDTObj.Columns.Add("Index1", typeof(int));
            m_attachmentDTObj.Columns.Add("Index2", typeof(int));
        }

        /// <summary>
        /// Full form: copying starts as p_bCreateEml, so Scan copies each parsed file into the
        /// destination under a new GUID name when it is true.
        /// </summary>
        public EMLAnalyser(string p_strFolderPathForEML, string p_strDestFolderPath, Guid p_strParentReaderGuid, bool p_bCreateEml)
        {
            CLASS_NAME = "EMLAnalyser";
            m_objEMLAnalyserReaderLogger = new ExceptionLogger("EMLAnalyser");
            m_strEMLFolderPathForEMLS = p_strFolderPathForEML;
            m_DestFolderPath = p_strDestFolderPath;
            m_ReaderID = p_strParentReaderGuid;
            m_bCreateEml = p_bCreateEml;

            m_attachmentDTObj = new DataTable();
            m_attachmentDTObj.Columns.Add("MailId", typeof(string));
            m_attachmentDTObj.Columns.Add("AttachmentId", typeof(string));
            m_attachmentDTObj.Columns.Add("MailPath", typeof(string));
            m_attachmentDTObj.Columns.Add("AttachmentType", typeof(string));
            m_attachmentDTObj.Columns.Add("Index1", typeof(int));
            m_attachmentDTObj.Columns.Add("Index2", typeof(int));
        }
        #endregion Constructors

        #region Private_Methods
        /// <summary>
        /// Reads an XML account file and fills the address and display name from the
        /// SMTP_Email_Address and SMTP_Display_Name elements. A value is taken only when its
        /// element occurs exactly once. Otherwise, or on any load error (which is logged), the ref
        /// argument keeps what the caller passed in, here an empty string. The resolver is set to
        /// null so loading does not fetch external resources the file refers to.
        /// </summary>
        private void getEmailAddAndDispNameFromOeAccount(ref string p_strEmailAddress , ref string p_strDisplayName, string p_strFilePath)
        {
            try
            {

                XmlDocument objXMLDoc = new XmlDocument();
                objXMLDoc.XmlResolver = null;
                XmlNodeList objXMLNodes = null;
                // Load the XML Document
                objXMLDoc.Load(p_strFilePath);
                //Get the desired Element - In here it is SMTP_Email_Address

                objXMLNodes = objXMLDoc.GetElementsByTagName("SMTP_Email_Address");
                // Zero or several matches both leave the address unchanged, so Scan then treats
                // the directory as an ordinary folder.
                if (objXMLNodes != null && objXMLNodes.Count == 1)
                {
                    XmlNode objXMLNode = objXMLNodes[0];
                    if (objXMLNode.InnerText != null)
                        p_strEmailAddress = objXMLNode.InnerText;
                }

                objXMLNodes = objXMLDoc.GetElementsByTagName("SMTP_Display_Name");
                if (objXMLNodes != null && objXMLNodes.Count == 1)
                {
                    XmlNode objXMLNode = objXMLNodes[0];
                    if (objXMLNode.InnerText != null)
                        p_strDisplayName = objXMLNode.InnerText;
                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "getEmailAddAndDispName", e);
            }

        }

        /// <summary>
        /// Visits each direct subdirectory of a mailbox directory and creates a folder for it. It
        /// parses the folder's .eml files, then recurses into that folder's own subdirectories, so
        /// the tree is walked depth-first. Files lying directly in p_strRootFolderPath are not
        /// parsed here. p_strFolderPathToSet is the display path of the parent, and
        /// p_strParentFolderId its id; for the first level, Scan passes the mailbox id.
        /// </summary>
        private void ScanMailboxFolder(string p_strRootFolderPath, string p_strFolderPathToSet , Mailbox p_objMailbox , string p_strParentFolderId)
        {
     
            try
            {
                //This path should only contain folders.
                
                if (Directory.Exists(p_strRootFolderPath))
                {
                    string[] objFolderDirPaths = Directory.GetDirectories(p_strRootFolderPath);
                    if (objFolderDirPaths.Length > 0)
                    {
                        foreach(string sDirectory in objFolderDirPaths)
                        {
                            // The shared stop flag ends this level's loop; recursive calls in
                            // progress check it at their own level.
                            if (Constant_Holder.IsStopedProcess)
                            {
                                break;
                            }
                            
                            FolderID objFolderID = new FolderID();
                            objFolderID.m_FolderType = (int)FolderType.Other;
                            // Each scan creates new folder ids, so ids from one Scan never match
                            // folders found by another.
                            objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                            objFolderID.m_objMailboxId = p_objMailbox.m_objMailboxID;

                            DirectoryInfo dinfo = new DirectoryInfo(sDirectory);
                            Folder objFolder = new Folder(objFolderID, p_objMailbox.m_strMailboxName, p_strParentFolderId, dinfo.Name);
                            // Display path example: with parent path "\Acct" and directory "Inbox"
                            // this gives "\Acct\Inbox", and a child "Sub" then gets
                            // "\Acct\Inbox\Sub".
                            objFolder.m_folderPath = p_strFolderPathToSet + @"\" + dinfo.Name;
                            objFolder.m_FolderType = FolderType.Other;
                            // When a mapping key ends with this directory name, the mapped value
                            // replaces the folder name; otherwise the name the constructor was
                            // given stays.
                            String originalFolderName = GetOriginalFolderName(dinfo.Name);
                            objFolder.m_strFolderName = (originalFolderName != null) ? originalFolderName : objFolder.m_strFolderName;

                            //Raise Folder found event.
                            if (FolderFound != null)
                                FolderFound(objFolder);

                            //Scan folder items
                            ScanFolderItems(sDirectory, objFolder.m_objFolderID);

                            //Once ready let us check if this folder has sublder or not.
                            string[] objSubFolderDirPaths = Directory.GetDirectories(sDirectory);
                            // Recurses only after this folder's files are parsed and its
                            // completion event raised, passing this folder's display path and id
                            // as the new parent.
                            if (objSubFolderDirPaths.Length > 0)
                            {
                                // The recursive call gets the child directory as its root, so it
                                // lists the grandchildren and creates folders for them.
                                ScanMailboxFolder(sDirectory, p_strFolderPathToSet + @"\" + dinfo.Name,p_objMailbox ,objFolderID.m_strFolderID);
                            }
                        }
                    }
                }                
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "ScanMailboxFolder", e);
            }
        }

        /// <summary>
        /// Looks up a display name for a directory in FolderMapper.FolderMappedDictionary. It takes
        /// the first entry whose key ends with FolderName, ignoring case, and returns its value. It
        /// returns null when nothing matches or the lookup throws. The match is on plain text, so
        /// for a directory "abc" both "x\abc" and "xabc" are hits, and which one is first follows
        /// the dictionary's enumeration order.
        /// </summary>
        public string GetOriginalFolderName(string FolderName)
        {
            try
            {
                var entryValue = FolderMapper.FolderMappedDictionary.FirstOrDefault(kvp => kvp.Key.EndsWith(FolderName, StringComparison.OrdinalIgnoreCase));
                // FirstOrDefault yields a pair with null key and value when nothing matches;
                // comparing with default detects that case.
                if (!entryValue.Equals(default(KeyValuePair<string, string>)))
                {
                    return entryValue.Value;
                }
            }
            catch (Exception)
            { }
            return null;
        }

        /// <summary>
        /// Unlike ScanMailboxFolder, this treats p_strFolderPath itself as a folder. It raises
        /// FolderFound for it, parses its .eml files, and recurses into every subdirectory with
        /// itself as the parent. No name mapping is applied here. A stop before the folder is built
        /// returns at once, and exceptions are logged, which abandons the rest of that branch.
        /// </summary>
        private void ScanOtherThanMailboxFolders(string p_strFolderPath, string p_strFolderPathToSet, Mailbox p_objMailbox,string p_strParentId)
        {
            Folder objFolder = null;
            DirectoryInfo dinfo = null; 

            try
            {
                //This path should only contain folders.
                if (Constant_Holder.IsStopedProcess)
                {
                    return;
                }
                
                FolderID objFolderID = new FolderID();
                objFolderID.m_FolderType = (int)FolderType.Other;
                objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                objFolderID.m_objMailboxId = p_objMailbox.m_objMailboxID;
                
                objFolder = new Folder();
                objFolder.m_FolderType = FolderType.Other;
                dinfo = new DirectoryInfo(p_strFolderPath);
                objFolder.m_strFolderName = dinfo.Name;
                objFolder.m_folderPath = p_strFolderPathToSet + @"\" + dinfo.Name;
                objFolder.m_strMailboxName = p_objMailbox.m_strMailboxName;

                objFolder.m_objFolderID = objFolderID;
                objFolder.m_parentFolderID = p_strParentId;

                //Raise Folder found event.
                if (FolderFound != null)
                    FolderFound(objFolder);

                //Scan folder items
                ScanFolderItems(p_strFolderPath, objFolder.m_objFolderID);

                //Once ready let us check if this folder has sublder or not.
                string[] objFolderDirPaths = Directory.GetDirectories(p_strFolderPath);
                if (objFolderDirPaths.Length > 0)
                {
                    foreach (string sDirectory in objFolderDirPaths)
                    {
                        if (Constant_Holder.IsStopedProcess)
                        {
                            break;
                        }

                        // Each child gets this folder's display path; with parent "\Other
                        // Folders\Root" and directory "Misc", the child "Old" ends up as "\Other
                        // Folders\Root\Misc\Old".
                        ScanOtherThanMailboxFolders(sDirectory, p_strFolderPathToSet + @"\" + dinfo.Name, p_objMailbox , objFolder.m_objFolderID.m_strFolderID);
                    }
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "ScanOtherThanMailboxFolders", e);
            }
        }

        /// <summary>
        /// Creates a folder for the root directory itself and parses only the .eml files lying
        /// directly in it; subdirectories are left to Scan. It returns the new folder id, which
        /// Scan uses as the parent of the other folders. It returns an empty string when stopped
        /// before the id exists, and the id made so far when a later step throws.
        /// </summary>
        private string ScanRootFolder(string p_strFolderPath, string p_strFolderPathToSet, Mailbox p_objMailbox, string p_strParentId)
        {
            
            Folder objFolder = null;
            DirectoryInfo dinfo = null;
            string strNewlyCreatedFolderId = string.Empty;
            try
            {
                //This path should only contain folders.
                if (Constant_Holder.IsStopedProcess)
                {
                    return strNewlyCreatedFolderId;
                }
                
                FolderID objFolderID = new FolderID();
                objFolderID.m_FolderType = (int)FolderType.Other;
                // The id is captured before anything else can fail, so the catch block can still
                // hand it back.
                objFolderID.m_strFolderID = strNewlyCreatedFolderId = Guid.NewGuid().ToString();
                objFolderID.m_objMailboxId = p_objMailbox.m_objMailboxID;
                
                objFolder = new Folder();
                objFolder.m_FolderType = FolderType.Other;
                dinfo = new DirectoryInfo(p_strFolderPath);
                objFolder.m_strFolderName = dinfo.Name;
                objFolder.m_folderPath = p_strFolderPathToSet + @"\" + dinfo.Name;
                objFolder.m_strMailboxName = p_objMailbox.m_strMailboxName;

                objFolder.m_objFolderID = objFolderID;
                objFolder.m_parentFolderID = p_strParentId;

                //Raise Folder found event.
                if (FolderFound != null)
                    FolderFound(objFolder);

                //Scan folder items
                ScanFolderItems(p_strFolderPath, objFolder.m_objFolderID);
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "ScanRootFolder", e);
                return strNewlyCreatedFolderId;
            }
            return strNewlyCreatedFolderId;
        }

        /// <summary>
        /// Parses the .eml files directly in p_strFolderPath, not in its subdirectories, into mails
        /// for the given folder. It records mail id and path rows, raises MailFound and progress
        /// for each parsed file, and then registers the table under the folder id. A file that
        /// throws is logged and skipped. A stop ends the loop, but the rows gathered so far are
        /// still registered, so on-demand calls see only those mails.
        /// </summary>
        private void ScanFolderItems(string p_strFolderPath, FolderID p_objFolderId)
        {
            //This path contain list of mails as well as folders.

            DataTable objMailIdMailPath = null;
            ClsFolderCompletion objFolCompletion = null;
            uint uiFolderItemsFound = 0;
            
            try
            {
                objMailIdMailPath = new DataTable();
                objMailIdMailPath.Columns.Add("MailId", typeof(string));
                objMailIdMailPath.Columns.Add("MailPath", typeof(string));
                
                // On Windows, .NET matches a three-letter extension pattern against longer
                // extensions starting with it too, so files like ".emlx" are included;
                // getEmlFilesFound uses the same pattern, so the total counts them as well.
                string[] objEMLFilePaths = Directory.GetFiles(p_strFolderPath, "*.eml");
                if (objEMLFilePaths != null && objEMLFilePaths.Length > 0)
                {
                    foreach (string sPath in objEMLFilePaths)
                    {
                        try
                        {
                            if (Constant_Holder.IsStopedProcess)
                            {
                                break;
                            }
                            
                            Mail objMail = null;
                            // objMail stays null when the file fails to load or parsing throws;
                            // such files get no row, no event and no count.
                            SetMailProperty(ref objMail, p_objFolderId, sPath);
                            if (objMail != null)
                            {
                                // Column 0 is the new mail id and column 1 the source path; the
                                // on-demand methods later read the file from this path, not from
                                // any copy.
                                DataRow objMail_EmlPathRow = objMailIdMailPath.NewRow();
                                objMail_EmlPathRow[0] = objMail.m_objMailID.m_strMailID;
                                objMail_EmlPathRow[1] = sPath;
                                objMailIdMailPath.Rows.Add(objMail_EmlPathRow);

                                if (MailFound != null)
                                    MailFound(objMail);

                                uiFolderItemsFound++;
                                // The per-folder count goes to eFolderItemCompletion; the
                                // instance-wide count feeds the progress figure below.
                                m_iEmlFound++;

                                //Raise found event for this item.
                                if (eUpdatePercentage != null)
                                {
                                    // The scan maps its progress onto 0–80: with 50 of 200 files
                                    // parsed, 50/200 = 0.25, and 0.25 × 80 gives 20.
                                    float fPercent = (float) m_iEmlFound/ (float) Constant_Holder.m_TotalEmlFound;
                                    int iPercent = (int) (fPercent*80.0F);
                                    eUpdatePercentage(iPercent);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "ScanFolderItems", e);
                        }
                    }
                }

                // Registered even when the folder held no .eml files, so count and on-demand calls
                // return 0 rather than finding no entry. Dictionary.Add throws on a repeated key;
                // the catch below logs that and the completion event is then not raised.
                m_FolderId_DTMailId_MailPath.Add(p_objFolderId.m_strFolderID, objMailIdMailPath); 

                // The count reported is of parsed mails, matching the number of rows registered
                // just above.
                if (eFolderItemCompletion != null)
                {
                    objFolCompletion = new ClsFolderCompletion();
                    objFolCompletion.m_objFolderID = p_objFolderId;
                    objFolCompletion.m_uiFolderItemsCnt = uiFolderItemsFound;
                    eFolderItemCompletion(objFolCompletion);
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "ScanFolderItems", e);
            }
        }

        /// <summary>
        /// Loads one .eml file with Chilkat into a new Mail with a new mail id in the given folder,
        /// and hands it back through p_objMail. It fills headers, bodies and three kinds of
        /// attachments. Each attachment gets a row in m_attachmentDTObj so getAttachmentOnDemand
        /// can find it later. It optionally copies the file to the destination. p_objMail is
        /// assigned only at the end of the success path; a failed load or an exception leaves it as
        /// the caller passed it, null in ScanFolderItems.
        /// </summary>
        private void SetMailProperty(ref Mail p_objMail, FolderID p_objFolderId, string p_strMailPath)
        {
            Mail objMail = null;
            string strEmlPath = @"";
            Chilkat.Email email = null;
            MailID objMailID = null;
            try
            {
                // LoadEml returns false rather than throwing for an unreadable file, and that case
                // skips all work.
                email = new Chilkat.Email();
                bool success = email.LoadEml(p_strMailPath);
                if (success)
                {
                    objMail = new Mail();
                    objMail.m_objIPMClassType =IPMClassType.Email;

                    objMailID = new MailID();
                    objMailID.m_objFolderID = p_objFolderId;
                    objMailID.m_strMailID= Guid.NewGuid().ToString();
                    objMailID.m_strGenericID = objMailID.m_strMailID;
                    objMail.m_objMailID = objMailID;


                    // A new GUID name per call; when copying is on, File.Copy throws if the target
                    // exists, and the catch then drops the whole mail.
                    strEmlPath = m_DestFolderPath+"\\"+Guid.NewGuid().ToString()+".eml";
                    objMail.m_strEMLFilePath = strEmlPath;
                    // Only the copy depends on the flag; m_strEMLFilePath is set either way.
                    if (m_bCreateEml)
                    {                        
                        System.IO.File.Copy(p_strMailPath, strEmlPath);
                    }
                   
                    objMail.Size = email.Size;
                    if (email.HasHtmlBody())
                        objMail.HTMLBody = email.GetHtmlBody();

                    if (email.HasPlainTextBody())
                        objMail.Body = email.GetPlainTextBody();

                    // A missing subject becomes an empty string for both Subject and
                    // ConversationTopic, so consumers never see null there.
                    if (email.Subject != null)
                    {
                        objMail.Subject = email.Subject;
                        objMail.ConversationTopic = email.Subject;
                    }
                    else
                    {
                        objMail.Subject = "";
                        objMail.ConversationTopic = "";
                    }

                    objMail.SenderEmailAddress = email.From;
                    objMail.SenderName = email.FromName;
                    
                    // Joins recipients with "; " and trims the tail: "x", "y" becomes "x; y; ",
                    // then "x; y;" after trimming spaces, then "x; y" after trimming semicolons.
                    // CC and BCC below follow the same steps, and with no recipients the field is
                    // not set at all.
                    if (email.NumTo > 0)
                    {
                        string strTemp = "";
                        for (int i = 0; i < email.NumTo; i++)
                            strTemp += email.GetTo(i) + "; ";

                        strTemp = strTemp.Trim(new char[] { ' ' });
                        strTemp = strTemp.TrimEnd(new char[] { ';' });

                        objMail.To = strTemp;
                    }

                    if (email.NumCC > 0)
                    {
                        string strTemp = "";
                        for (int i = 0; i < email.NumCC; i++)
                            strTemp += email.GetCC(i) + "; ";

                        strTemp = strTemp.Trim(new char[] { ' ' });
                        strTemp = strTemp.TrimEnd(new char[] { ';' });

                        objMail.CC = strTemp;
                    }

                    if (email.NumBcc > 0)
                    {
                        string strTemp = "";
                        for (int i = 0; i < email.NumBcc; i++)
                            strTemp += email.GetBcc(i) + "; ";

                        strTemp = strTemp.Trim(new char[] { ' ' });
                        strTemp = strTemp.TrimEnd(new char[] { ';' });

                        objMail.BCC = strTemp;
                    }

                    // ReplyTo is copied as Chilkat returns it, without the null check applied to
                    // the subject.
                    objMail.ReplyTo = email.ReplyTo;

                    //Setting some properties.
                    objMail.CreationTime = email.LocalDate;

                    // All three dates start as the header date. ReceivedDateTime is replaced later
                    // by MailBee's received date when that is not DateTime.MinValue.
                    objMail.SentOn = email.LocalDate;
                    objMail.ReceivedDateTime = email.LocalDate;


                    //Decoding Attachments.
                    objMail.Attachments = new ArrayList();
                    // Regular attachments: each gets a new attachment id and a NORMAL row whose
                    // Index1 is its position i and Index2 -1. getAttachmentOnDemand uses those
                    // positions to re-read the same item.
                    if (email.NumAttachments > 0)
                    {
                        for (int i = 0; i < email.NumAttachments; i++)
                        {
                            Attachment objAttachment = null;
                            AttachmentID objAttachmentId = null;
                            DataRow objDataRow = null;
                            // A failure in one attachment is swallowed and the loop moves on. If
                            // it happens after the attachment was added to the mail but before its
                            // row was stored, the mail lists an attachment that cannot be fetched
                            // on demand.
                            try
                            {
                                string strAttchmentName = email.GetAttachmentFilename(i);
                                byte[] arrAttachmentData = email.GetAttachmentData(i);
                                
                                objAttachment = new Attachment();
                                objAttachment.FileName = strAttchmentName;
                                objAttachment.Extension = Path.GetExtension(strAttchmentName);
                                objAttachment.AsArray = arrAttachmentData;
                                objAttachment.FileSize = arrAttachmentData.Length;
                                objAttachment.DisplayName = strAttchmentName;
                                objAttachment.ContentID = email.GetAttachmentContentID(i);
                                objAttachment.Hidden = false;

                                objAttachmentId = new AttachmentID();
                                objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();
                                objAttachmentId.m_objItemType = IPMClassType.Email;
                                objAttachmentId.m_objItemID = objMail.m_objMailID;

                                objAttachment.Attachment_ID = objAttachmentId;

                                objMail.Attachments.Add(objAttachment);

                                objDataRow = m_attachmentDTObj.NewRow();
                                objDataRow[0] = objMail.m_objMailID.m_strMailID;
                                objDataRow[1] = objAttachment.Attachment_ID.m_strAttachmentID;
                                objDataRow[2] = p_strMailPath;
                                // The type is stored as the enum name, and getAttachmentOnDemand
                                // compares these strings to choose how to re-read the item.
                                objDataRow[3] = AttachmentType.NORMAL.ToString();
                                objDataRow[4] = i;
                                objDataRow[5] = -1;
                                m_attachmentDTObj.Rows.Add(objDataRow);

                            }
                            catch { }
                            finally
                            {
                                objAttachment = null;
                                objAttachmentId = null;
                                objDataRow = null;
                            }

                        }
                    }


                    //Decoding related items.
                    if (email.NumRelatedItems > 0)
                    {
                        // Related items are the parts referenced from the HTML body. They are kept
                        // as hidden attachments with INLINE rows, positioned the same way as
                        // regular attachments.
                        for (int i = 0; i < email.NumRelatedItems; i++)
                        {
                            Attachment objAttachment = null;
                            AttachmentID objAttachmentId = null;
                            DataRow objDataRow = null;
                            try
                            {
                                string strAttchmentName = email.GetRelatedFilename(i);
                                byte[] arrAttachmentData = email.GetRelatedData(i);

                                objAttachment = new Attachment();
                                objAttachment.FileName = strAttchmentName;
                                objAttachment.Extension = Path.GetExtension(strAttchmentName);
                                objAttachment.AsArray = arrAttachmentData;
                                objAttachment.FileSize = arrAttachmentData.Length;
                                objAttachment.DisplayName = strAttchmentName;
                                objAttachment.ContentID = email.GetRelatedContentID(i);
                                objAttachment.Hidden = true;

                                objAttachmentId = new AttachmentID();
                                objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();
                                objAttachmentId.m_objItemType = IPMClassType.Email;
                                objAttachmentId.m_objItemID = objMail.m_objMailID;
                                
                                objAttachment.Attachment_ID = objAttachmentId;

                                objMail.Attachments.Add(objAttachment);

                                objDataRow = m_attachmentDTObj.NewRow();
                                objDataRow[0] = objMail.m_objMailID.m_strMailID;
                                objDataRow[1] = objAttachment.Attachment_ID.m_strAttachmentID;
                                objDataRow[2] = p_strMailPath;
                                objDataRow[3] = AttachmentType.INLINE.ToString();
                                objDataRow[4] = i;
                                objDataRow[5] = -1;
                                m_attachmentDTObj.Rows.Add(objDataRow);

                            }
                            catch { }
                            finally
                            {
                                objAttachment = null;
                                objAttachmentId = null;
                                objDataRow = null;
                            }

                        }
                    }

                    //Decoding Messages Attached
                    if (email.NumAttachedMessages > 0)
                    {
                        // Attached messages become an attachment carrying a nested Mail. Their own
                        // attachments are recorded as well, under this mail's id with the attached
                        // message's position as Index1.
                        for (int i = 0; i < email.NumAttachedMessages; i++)
                        {
                            Chilkat.Email objAttachedMessage = null;
                            Mail objEmbededMail = null;
                            MailID objEmbededMailID = null;
                            
                            Attachment objAttachment = null;
                            AttachmentID objAttachmentId = null;
                            DataRow objDataRow = null;
                            try
                            {
                                // A null result skips this position without a row, so later
                                // positions keep their own index i.
                                objAttachedMessage = email.GetAttachedMessage(i);
                                if (objAttachedMessage != null)
                                {

                                    objEmbededMail = new Mail();
                                    objEmbededMailID = new MailID();
                                    objEmbededMailID.m_objFolderID = p_objFolderId;
                                    // The nested mail gets its own id in the same folder but no
                                    // folder-table row, so getMailOnDemand cannot find it by that
                                    // id.
                                    objEmbededMailID.m_strMailID = Guid.NewGuid().ToString();
                                    objEmbededMailID.m_strGenericID = objEmbededMailID.m_strMailID;
                                    objEmbededMail.m_objMailID = objEmbededMailID;

                                    // Passing true makes SetEmbededMsgProperty add EMBEBED_NORMAL
                                    // and EMBEBED_INLINE rows for the inner items, keyed by this
                                    // mail's id and Index1 = i.
                                    SetEmbededMsgProperty(ref objEmbededMail, objAttachedMessage, objMail.m_objMailID.m_strMailID, p_strMailPath, i, true);

                                    //Populating Atachment
                                    objAttachment = new Attachment();
                                    objAttachment.EmbeddedMessage = objEmbededMail;
                                    objAttachment.FileName = email.GetAttachedMessageFilename(i);
                                    // When the part has no file name, the attached message's
                                    // subject is used for both the file and the display name.
                                    if (string.IsNullOrEmpty(objAttachment.FileName))
                                        objAttachment.FileName = objAttachedMessage.Subject;

                                    objAttachment.DisplayName = objAttachment.FileName;
                                    objAttachment.Extension = @".eml";
                                    objAttachment.IsEmbeded = true;

                                    objAttachmentId = new AttachmentID();
                                    objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();
                                    objAttachmentId.m_objItemType = IPMClassType.Email;
                                    objAttachmentId.m_objItemID = objMail.m_objMailID;
                                    objAttachment.Attachment_ID = objAttachmentId;

                                    objMail.Attachments.Add(objAttachment);

                                    //Adding the reference to our custom table which we will use for fectching Attachment Item.

                                    objDataRow = m_attachmentDTObj.NewRow();
                                    objDataRow[0] = objMail.m_objMailID.m_strMailID;
                                    objDataRow[1] = objAttachment.Attachment_ID.m_strAttachmentID;
                                    objDataRow[2] = p_strMailPath;
                                    // The EMBEBED row points at the attached message as a whole:
                                    // Index1 = i and Index2 = -1.
                                    objDataRow[3] = AttachmentType.EMBEBED.ToString();
                                    objDataRow[4] = i;
                                    objDataRow[5] = -1;
                                    m_attachmentDTObj.Rows.Add(objDataRow);

                                }
                            }
                            catch { }
                            finally
                            {
                                // Each attached message object is disposed in every case,
                                // including after a swallowed exception.
                                if (objAttachedMessage != null)
                                    objAttachedMessage.Dispose();
                                objAttachedMessage = null;
                                objEmbededMail = null;
                                objEmbededMailID = null;
                                objAttachment = null;
                                objAttachmentId = null;
                                objDataRow = null;
                            }
                        }
                    }

                    // The Chilkat object is released before MailBee opens the same file; setting
                    // it to null stops the finally block from disposing it twice.
                    if (email != null)
                        email.Dispose();
                    email = null;

                    

                    // getReceivedDateTime returns DateTime.MinValue when MailBee cannot load the
                    // file, and then the header date set earlier stays.
                    DateTime dt = getReceivedDateTime(p_strMailPath);

                    if (dt != DateTime.MinValue)
                        objMail.ReceivedDateTime = getReceivedDateTime(p_strMailPath);

                    // The caller's reference is set only here, so every early exit and every
                    // exception leaves the caller's variable untouched.
                    p_objMail = objMail;

                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "SetMailProperty", e);
            }
            finally
            {
                if (email != null)
                    email.Dispose();
                email = null;
                // Clearing the local only drops this method's reference; the Mail already handed
                // to the caller is unaffected.
                objMail = null;
                objMailID = null;
            }
        }

        /// <summary>
        /// Fills a Mail from an attached message. Its attachment ids are taken from table rows that
        /// match the parent mail id, kind, Index1 (the parent position) and Index2 (the inner
        /// position). When no row matches yet (the first scan), a new GUID is the id, and with
        /// p_isAddToDT that id is what is then stored.
        /// </summary>
        private void SetEmbededMsgProperty(ref Mail p_objSysMail, Chilkat.Email p_objChilkatMail , string p_strParentmailId , string p_strMailPath , int p_iAttachIndex ,bool p_isAddToDT)
        {
            try
            {
                // Header, body and recipient handling copy those of SetMailProperty, including the
                // "; " separator and the empty-subject rule.
                p_objSysMail.Size = p_objChilkatMail.Size;
                if (p_objChilkatMail.HasHtmlBody())
                    p_objSysMail.HTMLBody = p_objChilkatMail.GetHtmlBody();

                if (p_objChilkatMail.HasPlainTextBody())
                    p_objSysMail.Body = p_objChilkatMail.GetPlainTextBody();

                if (p_objChilkatMail.Subject != null)
                {
                    p_objSysMail.Subject = p_objChilkatMail.Subject;
                    p_objSysMail.ConversationTopic = p_objChilkatMail.Subject;
                }
                else
                {
                    p_objSysMail.Subject = "";
                    p_objSysMail.ConversationTopic = "";
                }

                p_objSysMail.SenderEmailAddress = p_objChilkatMail.From;
                p_objSysMail.SenderName = p_objChilkatMail.FromName;

                if (p_objChilkatMail.NumTo > 0)
                {
                    string strTemp = "";
                    for (int i = 0; i < p_objChilkatMail.NumTo; i++)
                        strTemp += p_objChilkatMail.GetTo(i) + "; ";

                    strTemp = strTemp.Trim(new char[] { ' ' });
                    strTemp = strTemp.TrimEnd(new char[] { ';' });

                    p_objSysMail.To = strTemp;
                }

                if (p_objChilkatMail.NumCC > 0)
                {
                    string strTemp = "";
                    for (int i = 0; i < p_objChilkatMail.NumCC; i++)
                        strTemp += p_objChilkatMail.GetCC(i) + "; ";

                    strTemp = strTemp.Trim(new char[] { ' ' });
                    strTemp = strTemp.TrimEnd(new char[] { ';' });

                    p_objSysMail.CC = strTemp;
                }

                if (p_objChilkatMail.NumBcc > 0)
                {
                    string strTemp = "";
                    for (int i = 0; i < p_objChilkatMail.NumBcc; i++)
                        strTemp += p_objChilkatMail.GetBcc(i) + "; ";

                    strTemp = strTemp.Trim(new char[] { ' ' });
                    strTemp = strTemp.TrimEnd(new char[] { ';' });

                    p_objSysMail.BCC = strTemp;
                }

                p_objSysMail.ReplyTo = p_objChilkatMail.ReplyTo;

                //Setting some properties.
                p_objSysMail.CreationTime = p_objChilkatMail.LocalDate;

                p_objSysMail.SentOn = p_objChilkatMail.LocalDate;
                p_objSysMail.ReceivedDateTime = p_objChilkatMail.LocalDate;


                //Decoding Attachments.
                p_objSysMail.Attachments = new ArrayList();
                // Regular attachments of the attached message: each id is reused from a matching
                // scan row when there is one, so a reload gives back the id stored during Scan.
                if (p_objChilkatMail.NumAttachments > 0)
                {
                    for (int i = 0; i < p_objChilkatMail.NumAttachments; i++)
                    {
                        Attachment objAttachment = null;
                        AttachmentID objAttachmentId = null;
                        DataRow[] objDataRow = null;
                        try
                        {
                            string strAttchmentName = p_objChilkatMail.GetAttachmentFilename(i);
                            byte[] arrAttachmentData = p_objChilkatMail.GetAttachmentData(i);

                            objAttachment = new Attachment();
                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = p_objChilkatMail.GetAttachmentContentID(i);
                            objAttachment.Hidden = false;


                            objAttachmentId = new AttachmentID();
                            objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();

                            // For example, inner attachment 0 of the third attached message of
                            // mail "P" matches the row with MailId 'P', type EMBEBED_NORMAL,
                            // Index1 = 2 and Index2 = 0.
                            objDataRow = m_attachmentDTObj.Select("MailId = '"+ p_strParentmailId +"' AND AttachmentType ='"+ AttachmentType.EMBEBED_NORMAL.ToString() +"' AND Index1="+ p_iAttachIndex.ToString() +" AND Index2 ="+ i.ToString());
                            
                            // When several rows match, the first row's id is taken.
                            if(objDataRow.Length > 0)
                                objAttachmentId.m_strAttachmentID = (string)objDataRow[0][1];

                            objAttachmentId.m_objItemType = IPMClassType.Email;
                            // The item id points at the nested mail, while the table row is filed
                            // under the parent mail id.
                            objAttachmentId.m_objItemID = p_objSysMail.m_objMailID;
                            
                            objAttachment.Attachment_ID = objAttachmentId;

                            p_objSysMail.Attachments.Add(objAttachment);

                            //Populating embedded attachments to our custom datatable for optimized fetching.
                            if (p_isAddToDT)
                            {
                                // Called with true only during the scan, once per attached
                                // message, so each inner item gets one row there; on-demand calls
                                // pass false and add nothing.
                                DataRow objNewDataRow = m_attachmentDTObj.NewRow();
                                objNewDataRow[0] = p_strParentmailId;
                                objNewDataRow[1] = objAttachment.Attachment_ID.m_strAttachmentID;
                                objNewDataRow[2] = p_strMailPath;
                                objNewDataRow[3] = AttachmentType.EMBEBED_NORMAL.ToString();
                                objNewDataRow[4] = p_iAttachIndex;
                                objNewDataRow[5] = i;
                                m_attachmentDTObj.Rows.Add(objNewDataRow);
                            }

                        }
                        catch { }
                        finally
                        {
                            objAttachment = null;
                            objAttachmentId = null;
                            objDataRow = null;
                        }

                    }
                }




                //Decoding Messages Attached - No more messages attached here.




                //Decoding related items.
                if (p_objChilkatMail.NumRelatedItems > 0)
                {
                    // Related items of the attached message follow the same lookup-then-record
                    // steps, with type EMBEBED_INLINE and Hidden set.
                    for (int i = 0; i < p_objChilkatMail.NumRelatedItems; i++)
                    {
                        Attachment objAttachment = null;
                        AttachmentID objAttachmentId = null;
                        DataRow[] objDataRow = null;
                        try
                        {
                            string strAttchmentName = p_objChilkatMail.GetRelatedFilename(i);
                            byte[] arrAttachmentData = p_objChilkatMail.GetRelatedData(i);

                            objAttachment = new Attachment();
                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = p_objChilkatMail.GetRelatedContentID(i);
                            objAttachment.Hidden = true;

                            objAttachmentId = new AttachmentID();
                            objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();
                            // Same shape of query as above with the inline type; the Index2 value
                            // keeps inner items of different attached messages apart.
                            objDataRow = m_attachmentDTObj.Select("MailId = '" + p_strParentmailId + "' AND AttachmentType ='" + AttachmentType.EMBEBED_INLINE.ToString() + "' AND Index1=" + p_iAttachIndex.ToString() + " AND Index2 =" + i.ToString());

                            if (objDataRow.Length > 0)
                                objAttachmentId.m_strAttachmentID = (string)objDataRow[0][1];
                            
                            objAttachmentId.m_objItemType = IPMClassType.Email;
                            objAttachmentId.m_objItemID = p_objSysMail.m_objMailID;
                            objAttachment.Attachment_ID = objAttachmentId;

                            p_objSysMail.Attachments.Add(objAttachment);

                            //Populating embedded attachments to our custom datatable for optimized fetching.
                            if (p_isAddToDT)
                            {
                                DataRow objNewDataRow = m_attachmentDTObj.NewRow();
                                objNewDataRow[0] = p_strParentmailId;
                                objNewDataRow[1] = objAttachment.Attachment_ID.m_strAttachmentID;
                                objNewDataRow[2] = p_strMailPath;
                                objNewDataRow[3] = AttachmentType.EMBEBED_INLINE.ToString();
                                objNewDataRow[4] = p_iAttachIndex;
                                objNewDataRow[5] = i;
                                m_attachmentDTObj.Rows.Add(objNewDataRow);
                            }
                        }
                        catch { }
                        finally
                        {
                            objAttachment = null;
                            objAttachmentId = null;
                            objDataRow = null;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "SetEmbededMsgProperty", e);
            }
        }

        /// <summary>
        /// Fills a nested Mail from an attached message the way SetEmbededMsgProperty does, but
        /// without touching m_attachmentDTObj. Each inner attachment gets a new GUID id, with no
        /// item type or item id set. getAttachmentOnDemand uses it for EMBEBED rows, so ids of
        /// inner items returned that way differ from those produced by the scan.
        /// </summary>
        private void SetEmbededMsgPropertyOnDemand(ref Mail p_objSysMail, Chilkat.Email p_objChilkatMail)
        {
            try
            {
                p_objSysMail.Size = p_objChilkatMail.Size;
                if (p_objChilkatMail.HasHtmlBody())
                    p_objSysMail.HTMLBody = p_objChilkatMail.GetHtmlBody();

                if (p_objChilkatMail.HasPlainTextBody())
                    p_objSysMail.Body = p_objChilkatMail.GetPlainTextBody();

                if (p_objChilkatMail.Subject != null)
                {
                    p_objSysMail.Subject = p_objChilkatMail.Subject;
                    p_objSysMail.ConversationTopic = p_objChilkatMail.Subject;
                }
                else
                {
                    p_objSysMail.Subject = "";
                    p_objSysMail.ConversationTopic = "";
                }

                p_objSysMail.SenderEmailAddress = p_objChilkatMail.From;
                p_objSysMail.SenderName = p_objChilkatMail.FromName;

                if (p_objChilkatMail.NumTo > 0)
                {
                    string strTemp = "";
                    for (int i = 0; i < p_objChilkatMail.NumTo; i++)
                        strTemp += p_objChilkatMail.GetTo(i) + "; ";

                    strTemp = strTemp.Trim(new char[] { ' ' });
                    strTemp = strTemp.TrimEnd(new char[] { ';' });

                    p_objSysMail.To = strTemp;
                }

                if (p_objChilkatMail.NumCC > 0)
                {
                    string strTemp = "";
                    for (int i = 0; i < p_objChilkatMail.NumCC; i++)
                        strTemp += p_objChilkatMail.GetCC(i) + "; ";

                    strTemp = strTemp.Trim(new char[] { ' ' });
                    strTemp = strTemp.TrimEnd(new char[] { ';' });

                    p_objSysMail.CC = strTemp;
                }

                if (p_objChilkatMail.NumBcc > 0)
                {
                    string strTemp = "";
                    for (int i = 0; i < p_objChilkatMail.NumBcc; i++)
                        strTemp += p_objChilkatMail.GetBcc(i) + "; ";

                    strTemp = strTemp.Trim(new char[] { ' ' });
                    strTemp = strTemp.TrimEnd(new char[] { ';' });

                    p_objSysMail.BCC = strTemp;
                }

                p_objSysMail.ReplyTo = p_objChilkatMail.ReplyTo;

                //Setting some properties.
                p_objSysMail.CreationTime = p_objChilkatMail.LocalDate;

                p_objSysMail.SentOn = p_objChilkatMail.LocalDate;
                p_objSysMail.ReceivedDateTime = p_objChilkatMail.LocalDate;


                //Decoding Attachments.
                p_objSysMail.Attachments = new ArrayList();
                if (p_objChilkatMail.NumAttachments > 0)
                {
                    // Regular attachments: one hidden-false entry per position; a failure at one
                    // position is swallowed and that entry is left out.
                    for (int i = 0; i < p_objChilkatMail.NumAttachments; i++)
                    {
                        Attachment objAttachment = null;
                        AttachmentID objAttachmentId = null;
                        try
                        {
                            string strAttchmentName = p_objChilkatMail.GetAttachmentFilename(i);
                            byte[] arrAttachmentData = p_objChilkatMail.GetAttachmentData(i);

                            objAttachment = new Attachment();
                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = p_objChilkatMail.GetAttachmentContentID(i);
                            objAttachment.Hidden = false;


                            objAttachmentId = new AttachmentID();
                            // A fresh id on every call, since no table lookup is made here.
                            objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();

                            objAttachment.Attachment_ID = objAttachmentId;

                            p_objSysMail.Attachments.Add(objAttachment);
                        }
                        catch { }
                        finally
                        {
                            objAttachment = null;
                            objAttachmentId = null;
                        }

                    }
                }




                //Decoding Messages Attached - No more messages attached here.




                //Decoding related items.
                if (p_objChilkatMail.NumRelatedItems > 0)
                {
                    // Related items become hidden entries with fresh ids; nested attached messages
                    // are not walked.
                    for (int i = 0; i < p_objChilkatMail.NumRelatedItems; i++)
                    {
                        Attachment objAttachment = null;
                        AttachmentID objAttachmentId = null;
                        try
                        {
                            string strAttchmentName = p_objChilkatMail.GetRelatedFilename(i);
                            byte[] arrAttachmentData = p_objChilkatMail.GetRelatedData(i);

                            objAttachment = new Attachment();
                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = p_objChilkatMail.GetRelatedContentID(i);
                            objAttachment.Hidden = true;

                            objAttachmentId = new AttachmentID();
                            objAttachmentId.m_strAttachmentID = Guid.NewGuid().ToString();
                            
                            objAttachment.Attachment_ID = objAttachmentId;

                            p_objSysMail.Attachments.Add(objAttachment);
                        }
                        catch { }
                        finally
                        {
                            objAttachment = null;
                            objAttachmentId = null;
                        }

                    }
                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "SetEmbededMsgPropertyOnDemand", e);
            }
        }

        /// <summary>
        /// Reloads a mail that was recorded during the scan. It fills the caller's Mail in place,
        /// which already carries the scan-time mail id. Attachment ids are restored by looking up
        /// rows stored under that id, type and position. When the file fails to load, nothing is
        /// changed and the caller's Mail keeps only its id.
        /// </summary>
        private void SetMailPropertyOnDemand(ref Mail p_objMail,  string p_strMailPath)
        {
            Mail objMail = null;
            string strEmlPath = @"";
            Chilkat.Email email = null;
            try
            {
                email = new Chilkat.Email();
                bool success = email.LoadEml(p_strMailPath);
                if (success)
                {
                    // The caller's object is filled directly, so its mail id, and the attachment
                    // lookups built on it, come from the caller.
                    objMail = p_objMail;
                    objMail.m_objIPMClassType = IPMClassType.Email;


                    // A new destination name on every call; with copying on, each reload makes a
                    // separate copy.
                    strEmlPath = m_DestFolderPath + "\\" + Guid.NewGuid().ToString() + ".eml";
                    objMail.m_strEMLFilePath = strEmlPath;
                    
                    // Only this path sets FolderPath, to the directory of the source .eml file.
                    objMail.FolderPath = Path.GetDirectoryName(p_strMailPath);
                    
                    if (m_bCreateEml)
                    {   
                        System.IO.File.Copy(p_strMailPath, strEmlPath);
                    }
                    
                    objMail.Size = email.Size;
                    if (email.HasHtmlBody())
                        objMail.HTMLBody = email.GetHtmlBody();

                    if (email.HasPlainTextBody())
                        objMail.Body = email.GetPlainTextBody();

                    // Unlike the scan, this sets no ConversationTopic and no ReplyTo.
                    if (email.Subject != null)
                        objMail.Subject = email.Subject;
                    else
                        objMail.Subject = "";

                    objMail.SenderEmailAddress = email.From;
                    objMail.SenderName = email.FromName;

                    // Recipients are joined with ";" and no space: "x", "y" becomes "x;y;", then
                    // "x;y". The scan used "; ", so the same mail's To text differs between the
                    // two paths.
                    if (email.NumTo > 0)
                    {
                        string strTemp = "";
                        for (int i = 0; i < email.NumTo; i++)
                            strTemp += email.GetTo(i)+";";

                        strTemp = strTemp.TrimEnd(new char[] { ';' });

                        objMail.To = strTemp;
                    }

                    if (email.NumCC > 0)
                    {
                        string strTemp = "";
                        for (int i = 0; i < email.NumCC; i++)
                            strTemp += email.GetCC(i)+";";

                        strTemp = strTemp.TrimEnd(new char[] { ';' });

                        objMail.CC = strTemp;
                    }

                    if (email.NumBcc > 0)
                    {
                        string strTemp = "";
                        for (int i = 0; i < email.NumBcc; i++)
                            strTemp += email.GetBcc(i) + ";";
                        
                        strTemp = strTemp.TrimEnd(new char[] { ';' });

                        objMail.BCC = strTemp;
                    }

                    //Setting some properties.
                    objMail.CreationTime = email.LocalDate;
                    objMail.SentOn = email.LocalDate;
                    objMail.ReceivedDateTime = email.LocalDate;


                    //Decoding Attachments.
                    objMail.Attachments = new ArrayList();
                    if (email.NumAttachments > 0)
                    {
                        for (int i = 0; i < email.NumAttachments; i++)
                        {
                            Attachment objAttachment = null;
                            AttachmentID objAttachmentId = null;
                            DataRow[] objDataRow = null;
                            try
                            {
                                string strAttchmentName = email.GetAttachmentFilename(i);
                                byte[] arrAttachmentData = email.GetAttachmentData(i);

                                objAttachment = new Attachment();
                                objAttachment.FileName = strAttchmentName;
                                objAttachment.Extension = Path.GetExtension(strAttchmentName);
                                objAttachment.AsArray = arrAttachmentData;
                                objAttachment.FileSize = arrAttachmentData.Length;
                                objAttachment.DisplayName = strAttchmentName;
                                objAttachment.ContentID = email.GetAttachmentContentID(i);
                                objAttachment.Hidden = false;

                                objAttachmentId = new AttachmentID();
                                // Matches on mail id, type and Index1 only; top-level rows all
                                // have Index2 -1, so for example attachment 1 of mail "M" finds
                                // MailId 'M', NORMAL, Index1 = 1.
                                objDataRow = m_attachmentDTObj.Select("MailId = '" + objMail.m_objMailID.m_strMailID + "' AND AttachmentType ='" + AttachmentType.NORMAL.ToString() + "' AND Index1=" + i.ToString());
                                // When no row matches, the attachment id is left as a new
                                // AttachmentID has it, and getAttachmentOnDemand cannot then find
                                // the item.
                                if (objDataRow != null && objDataRow.Length > 0)
                                    objAttachmentId.m_strAttachmentID = (string)objDataRow[0][1];

                                objAttachmentId.m_objItemType = IPMClassType.Email;
                                objAttachmentId.m_objItemID = objMail.m_objMailID;

                                objAttachment.Attachment_ID = objAttachmentId;

                                objMail.Attachments.Add(objAttachment);
                            }
                            catch { }
                            finally
                            {
                                objAttachment = null;
                                objAttachmentId = null;
                                objDataRow = null;
                            }

                        }
                    }


                    //Decoding related items.
                    if (email.NumRelatedItems > 0)
                    {
                        for (int i = 0; i < email.NumRelatedItems; i++)
                        {
                            Attachment objAttachment = null;
                            AttachmentID objAttachmentId = null;
                            DataRow[] objDataRow = null;
                            try
                            {
                                string strAttchmentName = email.GetRelatedFilename(i);
                                byte[] arrAttachmentData = email.GetRelatedData(i);

                                objAttachment = new Attachment();
                                objAttachment.FileName = strAttchmentName;
                                objAttachment.Extension = Path.GetExtension(strAttchmentName);
                                objAttachment.AsArray = arrAttachmentData;
                                objAttachment.FileSize = arrAttachmentData.Length;
                                objAttachment.DisplayName = strAttchmentName;
                                objAttachment.ContentID = email.GetRelatedContentID(i);
                                objAttachment.Hidden = true;

                                objAttachmentId = new AttachmentID();
                                // Related items look up their INLINE rows the same way, by
                                // position.
                                objDataRow = m_attachmentDTObj.Select("MailId = '" + objMail.m_objMailID.m_strMailID + "' AND AttachmentType ='" + AttachmentType.INLINE.ToString() + "' AND Index1=" + i.ToString());
                                
                                if (objDataRow != null && objDataRow.Length > 0)
                                    objAttachmentId.m_strAttachmentID = (string)objDataRow[0][1];


                                objAttachmentId.m_objItemType = IPMClassType.Email;
                                objAttachmentId.m_objItemID = objMail.m_objMailID;

                                objAttachment.Attachment_ID = objAttachmentId;

                                objMail.Attachments.Add(objAttachment);
                            }
                            catch { }
                            finally
                            {
                                objAttachment = null;
                                objAttachmentId = null;
                                objDataRow = null;
                            }

                        }
                    }

                    //Decoding Messages Attached
                    if (email.NumAttachedMessages > 0)
                    {
                        for (int i = 0; i < email.NumAttachedMessages; i++)
                        {
                            Chilkat.Email objAttachedMessage = null;
                            Mail objEmbededMail = null;
                            MailID objEmbededMailID = null;

                            Attachment objAttachment = null;
                            AttachmentID objAttachmentId = null;
                            DataRow[] objDataRow = null;

                            try
                            {
                                objAttachedMessage = email.GetAttachedMessage(i);
                                if (objAttachedMessage != null)
                                {

                                    objEmbededMail = new Mail();
                                    objEmbededMailID = new MailID();
                                    // The nested mail takes its folder from the caller's mail id;
                                    // its own mail id is new on every reload.
                                    objEmbededMailID.m_objFolderID = p_objMail.m_objMailID.m_objFolderID;
                                    objEmbededMailID.m_strMailID = Guid.NewGuid().ToString();
                                    objEmbededMailID.m_strGenericID = objEmbededMailID.m_strMailID;
                                    objEmbededMail.m_objMailID = objEmbededMailID;

                                    // Passing false makes the nested mail reuse the EMBEBED_NORMAL
                                    // and EMBEBED_INLINE ids stored at scan time instead of adding
                                    // rows.
                                    SetEmbededMsgProperty(ref objEmbededMail, objAttachedMessage, objMail.m_objMailID.m_strMailID, p_strMailPath, i, false);

                                    //Populating Atachment
                                    objAttachment = new Attachment();
                                    objAttachment.EmbeddedMessage = objEmbededMail;
                                    objAttachment.FileName = email.GetAttachedMessageFilename(i);
                                    if (string.IsNullOrEmpty(objAttachment.FileName))
                                        objAttachment.FileName = objAttachedMessage.Subject;

                                    objAttachment.DisplayName = objAttachment.FileName;
                                    objAttachment.Extension = @".eml";
                                    objAttachment.IsEmbeded = true;

                                    objAttachmentId = new AttachmentID();

                                    // The attachment that carries the nested mail takes the id
                                    // from its EMBEBED row at the same position.
                                    objDataRow = m_attachmentDTObj.Select("MailId = '" + objMail.m_objMailID.m_strMailID + "' AND AttachmentType ='" + AttachmentType.EMBEBED.ToString() + "' AND Index1=" + i.ToString());
                                    if (objDataRow != null && objDataRow.Length > 0)
                                        objAttachmentId.m_strAttachmentID = (string)objDataRow[0][1];


                                    objAttachmentId.m_objItemType = IPMClassType.Email;
                                    objAttachmentId.m_objItemID = objMail.m_objMailID;
                                    objAttachment.Attachment_ID = objAttachmentId;

                                    objMail.Attachments.Add(objAttachment);
                                }
                            }
                            catch{}
                            finally
                            {
                                objAttachedMessage = null;
                                objEmbededMail = null;
                                objEmbededMailID = null;
                                objAttachment = null;
                                objAttachmentId =null;
                                objDataRow = null;
                            }
                        }
                    }


                    if (email != null)
                        email.Dispose();
                    email = null;


                    // Same rule as the scan: MailBee's received date replaces the header date
                    // unless it comes back as DateTime.MinValue.
                    DateTime dt = getReceivedDateTime(p_strMailPath);

                    if (dt != DateTime.MinValue)
                        objMail.ReceivedDateTime = getReceivedDateTime(p_strMailPath);

                    p_objMail = objMail;
                  
                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "SetMailPropertyOnDemand", e);
            }
            finally
            {
                if (email != null)
                    email.Dispose();
                email = null;
            }
        }

        /// <summary>
        /// Opens the file with MailBee and returns its DateReceived. It returns DateTime.MinValue
        /// for a null path or a failed load, and after logging any exception; callers treat that
        /// value as "keep the header date".
        /// </summary>
        private DateTime getReceivedDateTime(string p_strEmlPath)
        {
            DateTime dtRetVal = DateTime.MinValue;
            MailBee.Mime.MailMessage objMailMessage = null;
            try
            {
                if (p_strEmlPath != null)
                {
                    objMailMessage = new MailBee.Mime.MailMessage();
                    bool bRet = objMailMessage.LoadMessage(p_strEmlPath);
                    if(bRet)
                        dtRetVal = objMailMessage.DateReceived;
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "getReceivedDateTime", e);
            }
            finally
            {
                if (objMailMessage != null)
                    objMailMessage.Dispose();
                objMailMessage = null;
            }
            return dtRetVal;
        }

        /// <summary>
        /// Counts .eml files in the root and all its subdirectories, for use as the denominator of
        /// the progress figure. It returns 0 when no root is set, and logs and returns 0 when
        /// listing throws.
        /// </summary>
        private int getEmlFilesFound()
        {
            int iRetVal = 0; 
            try
            {
                if (!string.IsNullOrEmpty(m_strEMLFolderPathForEMLS))
                {
                    string[] objEMLFilePaths = Directory.GetFiles(m_strEMLFolderPathForEMLS, "*.eml" ,SearchOption.AllDirectories);
                    if (objEMLFilePaths != null)
                        iRetVal = objEMLFilePaths.Length;
                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME,
                    "getEmlFilesFound", e);
            }
            return iRetVal;
        }
        #endregion Private_Methods

        #region Public_Methods

        /// <summary>
        /// Walks the root folder and raises mailbox, folder and mail events for everything under
        /// it. Call it before any on-demand method, because it fills the folder and attachment
        /// tables those methods read. Any exception is logged and ends the scan, keeping whatever
        /// was raised and recorded so far.
        /// </summary>
        public void Scan()
        {
            Mailbox objMailbox = null;
            
            ArrayList objAlOtherFolders = new ArrayList();
            try
            {
                if (!string.IsNullOrEmpty(m_strEMLFolderPathForEMLS))
                {
                    //We need to look into each folder and see which one is root folder and which one is not.
                    //For that we will loof if there is any .account file inside the folder.
                    
                    //Populating folder maping
                    if (System.IO.File.Exists(Path.Combine(m_strEMLFolderPathForEMLS, @"Mail.MSMessageStore")))
                        GetFolderMapping(Path.Combine(m_strEMLFolderPathForEMLS, @"Mail.MSMessageStore"));

                    // The total goes to a shared holder read by every instance's progress
                    // calculation. The stop flag is cleared here, so a StopScan issued before Scan
                    // starts has no effect.
                    Constant_Holder.m_TotalEmlFound = getEmlFilesFound();
                    Constant_Holder.IsStopedProcess = false;

                    // Only direct children of the root are classified. Deeper directories are
                    // reached by the recursive folder scans, and .eml files in the root itself go
                    // through ScanRootFolder.
                    string[] objFolderPaths = Directory.GetDirectories(m_strEMLFolderPathForEMLS);
                    if (objFolderPaths.Length > 0)
                    {
                        for (int i = 0; i < objFolderPaths.Length; i++)
                        {
                            if (Constant_Holder.IsStopedProcess)
                            {
                                break;
                            }
                            
                            // A directory counts as a mailbox only when it holds at least one
                            // .oeaccount file; when there are several, only the first one listed
                            // is read.
                            string[] objOeAccountFilePath = Directory.GetFiles(objFolderPaths[i] , "*.oeaccount");
                            if (objOeAccountFilePath != null && objOeAccountFilePath.Length > 0)
                            {
                                //Calculating mail box folder.
                                string strEmailId = string.Empty;
                                string strDispName = string.Empty;
                                // Only the address is used below: it becomes the mailbox name and
                                // the first segment of every folder path in this mailbox.
                                getEmailAddAndDispNameFromOeAccount(ref strEmailId, ref strDispName, objOeAccountFilePath[0]);
                                
                                objMailbox = new Mailbox();
                                MailboxID objMailboxID = new MailboxID();
                                objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
                                objMailboxID.m_strReaderID = READER_ID.ToString();
                                objMailbox.m_objMailboxID = objMailboxID;
                                objMailbox.m_strMailboxName = strEmailId;

                              
                                // An account file without a usable address sends the directory to
                                // the "Other Folders" group, like a directory with no account
                                // file.
                                if (!string.IsNullOrEmpty(objMailbox.m_strMailboxName))
                                {
                                    //Raise MailboxFound event.
                                    if (MailboxFound != null)
                                        MailboxFound(objMailbox);
                                    
                                    //Scan all the folders inside mailbox.
                                    ScanMailboxFolder(objFolderPaths[i], @"\" + objMailbox.m_strMailboxName, objMailbox, objMailboxID.m_strMailboxID);
                                }
                                else // this folder with oeaccount file inside is random folder and not a mail box folder so we need to increase its folder qty by 1 in file menu.
                                    objAlOtherFolders.Add(objFolderPaths[i]);
                            }
                            else
                            {
                                objAlOtherFolders.Add(objFolderPaths[i]);
                            }
                        }
                    }
                    {

                        // Runs once after all directories are classified, unless stopped. The
                        // "Other Folders" mailbox is raised even when no such directories exist,
                        // because the root folder always goes under it.
                        if (!Constant_Holder.IsStopedProcess)
                        {
                            objMailbox = new Mailbox();
                            MailboxID objMailboxID = new MailboxID();
                            objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
                            objMailboxID.m_strReaderID = READER_ID.ToString();

                            objMailbox.m_objMailboxID = objMailboxID;
                            objMailbox.m_strMailboxName = @"Other Folders";

                            //Raise MailboxFound event.
                            if (MailboxFound != null)
                                MailboxFound(objMailbox);

                            // The root becomes a folder directly under the new mailbox, holding
                            // the .eml files lying in the root itself, and its id becomes the
                            // parent of the grouped directories.
                            string strNewlyCreatedFolderCreatedFolder = ScanRootFolder(m_strEMLFolderPathForEMLS, @"\Other Folders", objMailbox, objMailboxID.m_strMailboxID);

                            //Create the id for root(outlook eml) added folder
                            DirectoryInfo dinfo = new DirectoryInfo(m_strEMLFolderPathForEMLS);
                            // The root's own name forms the middle path segment: a grouped
                            // directory "Misc" under a root named "Data" is shown as "\Other
                            // Folders\Data\Misc".
                            string strRootFolderName = dinfo.Name;

                            if (objAlOtherFolders.Count > 0)
                            {
                                for (int i = 0; i < objAlOtherFolders.Count; i++)
                                {
                                    if (Constant_Holder.IsStopedProcess)
                                    {
                                        break;
                                    }
                                    ScanOtherThanMailboxFolders((string)objAlOtherFolders[i], @"\Other Folders\" + strRootFolderName, objMailbox, strNewlyCreatedFolderCreatedFolder);
                                }
                            }
                        }

                    }

                    

                }
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "Scan", e);
            }
            finally
            {
                objMailbox = null;
                objAlOtherFolders = null;
            }
          
            
        }
        /// <summary>
        /// Runs an EDBAnalyser over the message store file found in the root and then returns
        /// FolderMapper.FolderMappedDictionary, the shared dictionary that GetOriginalFolderName
        /// reads. Scan ignores the return value and relies on that shared dictionary.
        /// </summary>
        private Dictionary<string, string> GetFolderMapping(string msMessageStorePath)
        {
            

            EDBAnalyser edbAnalyser = new EDBAnalyser(msMessageStorePath);
            edbAnalyser.Scan();

            return FolderMapper.FolderMappedDictionary;
        }

        /// <summary>
        /// Reloads one scanned mail by its folder id and mail id, with copying set from
        /// p_bCreateEml. The copy flag stays set on the instance after the call. It returns null
        /// only when stopped. An unknown id yields a new, empty Mail rather than null.
        /// </summary>
        public TORTEZA.SysMessagingItems.Mail getMailOnDemand(TORTEZA.SysMessagingItems.MailID p_mailIdObj, bool p_bCreateEml)
        {
            TORTEZA.SysMessagingItems.Mail objMail = null;
            string strMailPath =null;
            DataTable objFolderMailIdPathDt = null;
            DataRow[] objDatarows = null;
            try
            {
                if (Constant_Holder.IsStopedProcess)
                    return null;

                m_bCreateEml = p_bCreateEml;
                // This empty Mail is what the caller gets when the folder or mail id is unknown;
                // the lookup below replaces it only when a path is found.
                objMail = new Mail();

                if (m_FolderId_DTMailId_MailPath.ContainsKey(p_mailIdObj.m_objFolderID.m_strFolderID))
                {
                    objFolderMailIdPathDt = m_FolderId_DTMailId_MailPath[p_mailIdObj.m_objFolderID.m_strFolderID];
                    // Searches only the table of the given folder, so a mail id paired with a
                    // different folder id is not found.
                    objDatarows = objFolderMailIdPathDt.Select("mailId = '" + p_mailIdObj.m_strMailID + "'");
                    if (objDatarows != null && objDatarows.Length > 0)
                        strMailPath = (string) objDatarows[0][1];
                }

                
                if (!string.IsNullOrEmpty(strMailPath))
                {
                    objMail = new Mail();
                    objMail.m_objMailID = p_mailIdObj;
                    // The Mail carries the caller's id object, so attachment lookups use the id
                    // the scan stored.
                    SetMailPropertyOnDemand(ref objMail, strMailPath);
                }

            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "getMailOnDemand", e);
            }
            finally
            {
                strMailPath = null;
                objFolderMailIdPathDt = null;
                objDatarows = null;
            }

            return objMail;
        }

        /// <summary>
        /// Same lookup as the other overload. Copying is on only in ACTUAL_MODE, and an active mail
        /// date filter can turn a found mail into null.
        /// </summary>
        public TORTEZA.SysMessagingItems.Mail getMailOnDemand(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.MailID p_mailIdObj)
        {
            Mail objMail = null;
            string strMailPath = null;
            TORTEZA.MailExaminerCommon.FilterOption objItemFilter = null;
            DataTable objFolderMailIdPathDt = null;
            DataRow[] objDatarows = null;
            try
            {
                if (Constant_Holder.IsStopedProcess)
                    return null;
                objItemFilter = p_objGetParams.ObjectFilter;

                // The mode choice stays on the instance and also applies to later calls that do
                // not set it themselves.
                if (p_objGetParams.EnumMode == TORTEZA.MailExaminerCommon.Mode.ACTUAL_MODE)
                    m_bCreateEml = true;
                else
                    m_bCreateEml = false;
                objMail = new TORTEZA.SysMessagingItems.Mail();

                if (m_FolderId_DTMailId_MailPath.ContainsKey(p_mailIdObj.m_objFolderID.m_strFolderID))
                {
                    objFolderMailIdPathDt = m_FolderId_DTMailId_MailPath[p_mailIdObj.m_objFolderID.m_strFolderID];
                    objDatarows = objFolderMailIdPathDt.Select("mailId = '" + p_mailIdObj.m_strMailID + "'");
                    if (objDatarows != null && objDatarows.Length > 0)
                        strMailPath = (string)objDatarows[0][1];
                }
                if (!string.IsNullOrEmpty(strMailPath))
                {
                    objMail = new Mail();
                    objMail.m_objMailID = p_mailIdObj;
                    SetMailPropertyOnDemand(ref objMail, strMailPath);

                    if (objItemFilter != null && objItemFilter.bIsEmailFilter)
                    {
                        // Both ends are inclusive: with a range from the 1st to the 31st, a mail
                        // sent on the 31st is kept and one sent on the 1st of the next month gives
                        // null.
                        if (objMail.SentOn >= objItemFilter.ObjDateMailFrom && objMail.SentOn <= objItemFilter.ObjDateMailTo)
                        {

                        }
                        else
                        {
                            return null ;
                        }

                    }
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "getMailOnDemand", e);
            }
            finally
            {
                strMailPath = null;
                objItemFilter = null;
                objFolderMailIdPathDt = null;
                objDatarows = null;
            }
            return objMail;
        }

        /// <summary>
        /// Resets the shared total, reloads every mail recorded for a folder and raises MailFound
        /// for each one. It returns the number of mails raised.
        /// </summary>
        public uint GetFolderItemsOnDemand(TORTEZA.SysMessagingItems.FolderID p_objFolderId, bool p_bCreateEml)
        {
            //Checking here as COLLECTION CONDITION
            DataTable objMailIdMailPath = null;
            Mail objMail = null;
            try
            {
                // A static counter shared by all instances, so concurrent calls overwrite each
                // other's totals.
                f_retItems = 0;
                if (Constant_Holder.IsStopedProcess)
                    return f_retItems;

                m_bCreateEml = p_bCreateEml;
                if (m_FolderId_DTMailId_MailPath.ContainsKey(p_objFolderId.m_strFolderID))
                    objMailIdMailPath = m_FolderId_DTMailId_MailPath[p_objFolderId.m_strFolderID];

                if (objMailIdMailPath != null && objMailIdMailPath.Rows.Count > 0)
                {
                    // Rows are visited in the order the scan added them, which is the order the
                    // directory listing returned the files.
                    foreach (DataRow objCurrentRow in objMailIdMailPath.Rows)
                    {
                        try
                        {
                            if (Constant_Holder.IsStopedProcess)
                            {
                                break;
                            }
                            
                            // Column 1 is the source path and column 0 the scan-time mail id,
                            // which is reused so attachment rows still match.
                            string strCurrMailPath = (string) objCurrentRow[1];

                            if (!string.IsNullOrEmpty(strCurrMailPath))
                            {
                                objMail = new Mail();
                                MailID objMailId = new MailID();
                                objMailId.m_objFolderID = p_objFolderId;
                                objMailId.m_strMailID = (string) objCurrentRow[0];
                                objMailId.m_strGenericID = objMailId.m_strMailID;
                                objMail.m_objMailID = objMailId;

                                // A file that no longer loads leaves this Mail holding only its
                                // id; it is still raised and counted below.
                                SetMailPropertyOnDemand(ref objMail, strCurrMailPath);
                            }

                            // Each Mail built for this row is raised and counted; the return value
                            // is the number of MailFound events this call raised.
                            if (objMail != null)
                            {
                                //Raising COLLECTION EVENT

                                if (MailFound != null)
                                    MailFound(objMail);

                                f_retItems++;
                            }
                        }
                        catch (Exception e)
                        {
                            m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "GetFolderItemsOnDemand", e);
                        }

                       
                        
                        
                    }
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "GetFolderItemsOnDemand", e);
            }
            finally
            {
                objMailIdMailPath = null;
            }
            return f_retItems;
        }

        /// <summary>
        /// Same reload as the other overload, with copying set by mode. When the item filter has
        /// mail filtering on, only mails whose SentOn falls in the range are raised and counted.
        /// </summary>
        public uint GetFolderItemsOnDemand(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.FolderID p_objFolderId)
        {
            //Checking here as COLLECTION CONDITION
            DataTable objMailIdMailPath = null;
            Mail objMail = null;
            TORTEZA.MailExaminerCommon.FilterOption objItemFilter = null;
            try
            {
                f_retItems = 0;
                if (Constant_Holder.IsStopedProcess)
                    return f_retItems;

                objItemFilter = p_objGetParams.ObjectFilter;

                // As in getMailOnDemand, ACTUAL_MODE turns copying on and any other mode turns it
                // off, for this and later calls.
                if (p_objGetParams.EnumMode == TORTEZA.MailExaminerCommon.Mode.ACTUAL_MODE)
                    m_bCreateEml = true;
                else
                    m_bCreateEml = false;
                
                if (m_FolderId_DTMailId_MailPath.ContainsKey(p_objFolderId.m_strFolderID))
                    objMailIdMailPath = m_FolderId_DTMailId_MailPath[p_objFolderId.m_strFolderID];

                if (objMailIdMailPath != null && objMailIdMailPath.Rows.Count > 0)
                {
                    foreach (DataRow objCurrentRow in objMailIdMailPath.Rows)
                    {
                        try
                        {
                            if (Constant_Holder.IsStopedProcess)
                            {
                                break;
                            }
                            
                            string strCurrMailPath = (string)objCurrentRow[1];

                            if (!string.IsNullOrEmpty(strCurrMailPath))
                            {
                                objMail = new Mail();
                                MailID objMailId = new MailID();
                                objMailId.m_objFolderID = p_objFolderId;
                                objMailId.m_strMailID = (string)objCurrentRow[0];
                                objMailId.m_strGenericID = objMailId.m_strMailID;
                                objMail.m_objMailID = objMailId;

                                SetMailPropertyOnDemand(ref objMail, strCurrMailPath);
                            }

                            if (objItemFilter != null && objItemFilter.bIsEmailFilter)
                            {
                                // Inclusive on both ends; a mail outside the range is neither
                                // raised nor counted, but it has still been loaded and copied if
                                // copying is on.
                                if (objMail.SentOn >= objItemFilter.ObjDateMailFrom && objMail.SentOn <= objItemFilter.ObjDateMailTo)
                                {

                                    if (objMail != null)
                                    {
                                        //Raising COLLECTION EVENT

                                        if (MailFound != null)
                                            MailFound(objMail);

                                        f_retItems++;
                                    }
                                }

                            }
                            else
                            {
                                // With no filter, or mail filtering off, every reloaded mail is
                                // raised and counted as in the other overload.
                                if (objMail != null)
                                {
                                    //Raising COLLECTION EVENT

                                    if (MailFound != null)
                                        MailFound(objMail);

                                    f_retItems++;
                                }
                            }

                            
                        }
                        catch (Exception e)
                        {
                            m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "GetFolderItemsOnDemand", e);
                        }

                    }
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "GetFolderItemsOnDemand", e);
            }
            finally
            {
                objMailIdMailPath = null;
                objItemFilter = null;
            }
            return f_retItems;
        }

        /// <summary>
        /// Returns the number of rows recorded for the folder at scan time, which is its
        /// successfully parsed mails. It returns 0 for an unknown folder. It reads no files and
        /// ignores the stop flag.
        /// </summary>
        public uint GetFolderItemsCount(TORTEZA.SysMessagingItems.FolderID p_objFolderId)
        {
            DataTable objMailIdMailPath = null;
            if (m_FolderId_DTMailId_MailPath.ContainsKey(p_objFolderId.m_strFolderID))
                objMailIdMailPath = m_FolderId_DTMailId_MailPath[p_objFolderId.m_strFolderID];


            if (objMailIdMailPath != null)
            {
               
                 return ((uint)(objMailIdMailPath.Rows.Count));
            }
            else
                return 0;
        }

        public TORTEZA.SysMessagingItems.Attachment getAttachmentOnDemand(TORTEZA.SysMessagingItems.AttachmentID p_objAttachmentID)
        {
            Attachment objAttachment = null;
            string strMailPath = null;
            try
            {
                if (Constant_Holder.IsStopedProcess)
                    return null;

                // Finds the scan-time row by attachment id in this instance's table; if several
                // rows match, the first is used. No row gives null.
                DataRow[] objDataRowArr = m_attachmentDTObj.Select("AttachmentId ='" + p_objAttachmentID.m_strAttachmentID+ "'");
                if (objDataRowArr.Length > 0)
                {
                    // The attachment is re-read from the original .eml path in column 2, not from
                    // any copy in the destination folder.
                    strMailPath = (string) objDataRowArr[0][2];

                    Chilkat.Email email = new Chilkat.Email();
                    bool success = email.LoadEml(strMailPath);
                    if (success)
                    {
                        objAttachment = new  TORTEZA.SysMessagingItems.Attachment();

                        // Index1 is the item's position in the mail and Index2 its position inside
                        // an attached message. For example, an EMBEBED_NORMAL row with 2 and 0
                        // means the first attachment of the third attached message.
                        int iAttachmentIndex = (int) objDataRowArr[0][4];
                        int iEmbededIndex = (int) objDataRowArr[0][5]; ;

                        // Dispatches on the stored type name. A name that matches no branch
                        // returns the new, empty Attachment created above rather than null.
                        if (AttachmentType.INLINE.ToString() == (string) objDataRowArr[0][3])
                        {
                            string strAttchmentName = email.GetRelatedFilename(iAttachmentIndex);
                            byte[] arrAttachmentData = email.GetRelatedData(iAttachmentIndex);

                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = email.GetRelatedContentID(iAttachmentIndex);
                            objAttachment.Hidden = true;
                            objAttachment.Attachment_ID = p_objAttachmentID;
                        }
                        else if (AttachmentType.NORMAL.ToString() == (string) objDataRowArr[0][3])
                        {
                            string strAttchmentName = email.GetAttachmentFilename(iAttachmentIndex);
                            byte[] arrAttachmentData = email.GetAttachmentData(iAttachmentIndex);

                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = email.GetAttachmentContentID(iAttachmentIndex);
                            objAttachment.Hidden = false;
                            objAttachment.Attachment_ID = p_objAttachmentID;
                        }
                        else if (AttachmentType.EMBEBED.ToString() == (string) objDataRowArr[0][3])
                        {
                            // The whole attached message is rebuilt as a nested Mail; its inner
                            // attachments get fresh ids, unlike those the scan stored.
                            Chilkat.Email objAttachedMessage = email.GetAttachedMessage(iAttachmentIndex);
                            // For EMBEBED rows, a Mail is built from the attached message, as the scan does.
                            Mail objEmbededMail = new Mail();
                            SetEmbededMsgPropertyOnDemand(ref objEmbededMail, objAttachedMessage);
                            objAttachment.EmbeddedMessage = objEmbededMail;
                            objAttachment.IsEmbeded = true;
                            objAttachment.Attachment_ID = p_objAttachmentID;
                        }
                        else if (AttachmentType.EMBEBED_INLINE.ToString() == (string) objDataRowArr[0][3])
                        {
                            // Index1 picks the attached message and Index2 the related item inside
                            // it; the result is hidden like other inline parts.
                            Chilkat.Email objAttachedMessage = email.GetAttachedMessage(iAttachmentIndex);
                            string strAttchmentName = objAttachedMessage.GetRelatedFilename(iEmbededIndex);
                            byte[] arrAttachmentData = objAttachedMessage.GetRelatedData(iEmbededIndex);

                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = objAttachedMessage.GetRelatedContentID(iEmbededIndex);
                            objAttachment.Hidden = true;
                            objAttachment.Attachment_ID = p_objAttachmentID;

                        }
                        else if (AttachmentType.EMBEBED_NORMAL.ToString() == (string) objDataRowArr[0][3])
                        {
                            // Index1 picks the attached message and Index2 the regular attachment
                            // inside it.
                            Chilkat.Email objAttachedMessage = email.GetAttachedMessage(iAttachmentIndex);
                            string strAttchmentName = objAttachedMessage.GetAttachmentFilename(iEmbededIndex);
                            byte[] arrAttachmentData = objAttachedMessage.GetAttachmentData(iEmbededIndex);

                            objAttachment.FileName = strAttchmentName;
                            objAttachment.Extension = Path.GetExtension(strAttchmentName);
                            objAttachment.AsArray = arrAttachmentData;
                            objAttachment.FileSize = arrAttachmentData.Length;
                            objAttachment.DisplayName = strAttchmentName;
                            objAttachment.ContentID = objAttachedMessage.GetAttachmentContentID(iEmbededIndex);
                            objAttachment.Hidden = false;
                            objAttachment.Attachment_ID = p_objAttachmentID;

                        }
                    }
                }
            }

            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "GetFolderItemsOnDemand", e);
            }
            return objAttachment;
        }

        /// <summary>
        /// Sets the shared stop flag that every loop in every instance checks. A running scan then
        /// stops at its next check, and on-demand calls return null or 0 until Scan or Reset clears
        /// the flag.
        /// </summary>
        public bool StopScan()
        {
            try
            {
                Constant_Holder.IsStopedProcess = true;
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "StopScan", e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Clears the shared stop flag so on-demand calls work again after StopScan without a new
        /// Scan; it returns false only if setting the flag throws.
        /// </summary>
        public bool Reset()
        {
            try
            {
                Constant_Holder.IsStopedProcess = false;
            }
            catch (Exception e)
            {
                m_objEMLAnalyserReaderLogger.LogError(CLASS_NAME, "Reset", e);
                return false;
            }
            return true;
        }
        #endregion Public_Methods
    } 
}

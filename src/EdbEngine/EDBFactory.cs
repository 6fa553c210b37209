using System;
using System.IO;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using PrinoVex.Recovery.Edb;


namespace EdbEngine
{
    public class EDBFactory : IReaderFactory2
    {
        #region CreateInstance

        /// <summary>
        /// this method is used create an intance (object) of edb class for specified version of edb file
        /// </summary>
        /// <param name="p_strEdbPath">this variable is used to specify the path of edb file</param>
        /// <param name="p_strDestFolderPath">this variable is used to specify the folder where chache should be creat</param>
        /// <param name="p_strFileType">this varible is used to spesify the version of edb file</param>
        /// <returns>Ioject of edb version class</returns>
        public override TORTEZA.Reader.IReader CreateInstance(string p_strEdbPath, string p_strDestFolderPath, string p_strFileType,string p_strkey)        
        {
            // Every failure below is logged and swallowed, so the caller sees a null reader rather
            // than an exception.
            GenerateInstanceParams objCreateInstanceParams = null;
            IEDBEngine objEDBEngine = null;
            try
            {
                objCreateInstanceParams = new GenerateInstanceParams();
                objCreateInstanceParams.m_strSourcePath = p_strEdbPath;
                objCreateInstanceParams.m_DestFolderPath = p_strDestFolderPath;
                objCreateInstanceParams.m_strFileType = p_strFileType;
                objCreateInstanceParams.m_strkey = p_strkey;
                // Here the type given by the caller takes precedence over the file header. If the
                // type is empty, the version is detected from the header instead.
                objEDBEngine = GenerateInstance(objCreateInstanceParams);
                objCreateInstanceParams = null;

            }
            catch (Exception objEx)
            {
                ObjectHolder.m_objLogFile.Error(objEx.Message + "[CreateInstance+srcPath+destPath+fileType]");
                ObjectHolder.m_objLogFile.Error(objEx.StackTrace.ToString());
            }
            return objEDBEngine;
        }

        /// <summary>
        /// this method is to used create an instace(object) of EDB class.The version of the source edb will be detected 
        /// </summary>
        /// <param name="p_strEdbPath">This varible is used to specify the edb path</param>
        /// <param name="p_strDestFolderPath">this variable is used to specify the path of folder where the cache should be created</param>
        /// <returns>object of the derived classes</returns>
        public override TORTEZA.Reader.IReader CreateInstance(string p_strEdbPath, string p_strDestFolderPath, string p_strkey)      
        {
            GenerateInstanceParams objCreateInstanceParams = null;
            IEDBEngine objEDBEngine = null;
            try
            {
                objCreateInstanceParams = new GenerateInstanceParams();
                objCreateInstanceParams.m_strSourcePath = p_strEdbPath;
                objCreateInstanceParams.m_DestFolderPath = p_strDestFolderPath;
                objCreateInstanceParams.m_strkey = p_strkey;
                // With no type set, GenerateInstance reads the page size from the file header to
                // choose the version.
                objEDBEngine = GenerateInstance(objCreateInstanceParams);
                objCreateInstanceParams = null;

            }
            catch (Exception objEx)
            {
                ObjectHolder.m_objLogFile.Error(objEx.Message + "[CreateInstance:srcPath+DestPath]");
                ObjectHolder.m_objLogFile.Error(objEx.StackTrace.ToString());
                return null;
            }

            return objEDBEngine;
        }

        /// <summary>
        /// This is used to create an instance of edb class with the function parameters
        /// </summary>
        /// <param name="p_objDeSerialiseParams">function parameters that are to be used to create an instanse</param>
        /// <returns>object of Edb class</returns>
        public override TORTEZA.Reader.IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams,string p_strkey)       
        {
            GenerateInstanceParams objCreateInstanceParams = null;
            IEDBEngine objEDBEngine = null;
            try
            {
                objCreateInstanceParams = new GenerateInstanceParams();
                // Source and destination stay empty, so GenerateInstance always uses the
                // deserialise branch for this overload.
                objCreateInstanceParams.m_objDeSerialiseParams = p_objDeSerialiseParams;
                objCreateInstanceParams.m_strkey = p_strkey;
                objEDBEngine = GenerateInstance(objCreateInstanceParams);
                objCreateInstanceParams = null;

            }
            catch (Exception objEx)
            {
                ObjectHolder.m_objLogFile.Error(objEx.Message + "[CreateInstance:DeSerialiseParams]");
                ObjectHolder.m_objLogFile.Error(objEx.StackTrace.ToString());
            }

            return objEDBEngine;
        }

        /// <summary>
        /// Data from a deserialise file takes precedence: if its path is set, the source,
        /// destination and type are repacked as DeSerialiseParams and the plain-path fields are
        /// left empty. That forces GenerateInstance into its deserialise branch.
        /// </summary>
        public override TORTEZA.Reader.Reader2.IReader2 CreateInstance(CreateParam p_objCreateInstanceParams,string p_strkey)   
        {
            GenerateInstanceParams objCreateInstanceParams = null;
            IEDBEngine objEDBEngine = null;
            try
            {
                objCreateInstanceParams = new GenerateInstanceParams();
                // An unset or empty deserialise path means a fresh open from the source file,
                // using the given type, or the header when no type is given.
                if (!string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDeSerialiseFilePath))
                {
                    DeSerialiseParams objDeSerialiseParams;
                    objDeSerialiseParams.m_strDeserialiseFilePath = p_objCreateInstanceParams.m_strDeSerialiseFilePath;
                    objDeSerialiseParams.m_strDestinationPath = p_objCreateInstanceParams.m_strDestinationPath;
                    objDeSerialiseParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                    objDeSerialiseParams.m_strType = p_objCreateInstanceParams.m_strFileType;
                    objCreateInstanceParams.m_objDeSerialiseParams = objDeSerialiseParams;
                    objCreateInstanceParams.m_strkey = p_strkey;
                }
                else
                {
                    objCreateInstanceParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                    objCreateInstanceParams.m_DestFolderPath = p_objCreateInstanceParams.m_strDestinationPath;
                    objCreateInstanceParams.m_strFileType = p_objCreateInstanceParams.m_strFileType;
                    objCreateInstanceParams.m_strkey = p_strkey;
                }
                objEDBEngine = GenerateInstance(objCreateInstanceParams);
            }
            catch (Exception objEx)
            {
                ObjectHolder.m_objLogFile.Error(objEx.Message + "[CreateInstance:CreateParam]");
                ObjectHolder.m_objLogFile.Error(objEx.StackTrace.ToString());
            }

            return objEDBEngine;
        }

        #endregion CreateInstance
        #region Helper Methods

        /// <summary>
        /// Picks and builds the version-specific reader from whichever fields the caller set. All
        /// failures are logged and return null, so callers must check for null instead of catching.
        /// </summary>
        private IEDBEngine GenerateInstance(GenerateInstanceParams p_oInstanceParams)
        {
            IEDBEngine oEDBEngineParam = null;
            try
            {
                // With type, source and destination all non-empty, the given type decides the
                // reader and the header is never read. Type strings map to fixed page sizes here:
                // "2010" gets 32768, while header detection maps 16384 to Edb2010.
                if (!string.IsNullOrEmpty(p_oInstanceParams.m_strSourcePath) && !string.IsNullOrEmpty(p_oInstanceParams.m_DestFolderPath) && !string.IsNullOrEmpty(p_oInstanceParams.m_strFileType))
                {
                    try
                    {
                        if (!string.IsNullOrEmpty(p_oInstanceParams.m_strFileType))
                        {
                            // ToUpper has no effect on the digit-only cases, so "2010" has to
                            // match exactly, with no extra spaces.
                            switch (p_oInstanceParams.m_strFileType.ToUpper())
                            {
                                case "2003":
                                    oEDBEngineParam = new Edb2003(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, 4096, p_oInstanceParams.m_strkey);
                                    break;
                                case "2007":
                                    oEDBEngineParam = new Edb2007(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, 8192, p_oInstanceParams.m_strkey);
                                    break;
                                case "2010":
                                    oEDBEngineParam = new Edb2010(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, 32768, p_oInstanceParams.m_strkey);
                                    break;
                                case "2013":
                                    oEDBEngineParam = new Edb2013(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, 32768, p_oInstanceParams.m_strkey);
                                    ObjectHolder.m_objLogFile.Error("Exchange version : 2013");
                                    break;
                                default:
                                    // The size in this message is always 0, because no header was
                                    // read on this path.
                                    throw new EdbException(3758096394u, "Unknown EDB file format with Size " + 0.ToString());
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message + "[GenerateInstance:srcPath+DestPath+FileType]");
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        return null;
                    }

                }
                else if (!string.IsNullOrEmpty(p_oInstanceParams.m_strSourcePath) && !string.IsNullOrEmpty(p_oInstanceParams.m_DestFolderPath))
                {
                    try
                    {
                        int intEdbPageSize = 0;
                        intEdbPageSize = EdbHelper.ReadFileHeader(p_oInstanceParams.m_strSourcePath);

                        switch (intEdbPageSize)
                        {
                            case 4096:
                                oEDBEngineParam = new Edb2003(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, intEdbPageSize, p_oInstanceParams.m_strkey);
                                ObjectHolder.m_objLogFile.Info("Exchange version : 2003");
                                break;
                            case 8192:
                                oEDBEngineParam = new Edb2007(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, intEdbPageSize, p_oInstanceParams.m_strkey);
                                ObjectHolder.m_objLogFile.Info("Exchange version : 2007");
                                break;
                            case 16384:
                                oEDBEngineParam = new Edb2010(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, intEdbPageSize, p_oInstanceParams.m_strkey);
                                ObjectHolder.m_objLogFile.Info("Exchange version : 2010");
                                break;
                            case 32768:
                                oEDBEngineParam = new Edb2013(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, intEdbPageSize, p_oInstanceParams.m_strkey);
                                ObjectHolder.m_objLogFile.Info("Exchange version : 2013");
                                break;
                            default:
                                throw new EdbException(3758096394u, "Unknown EDB file format with Size " + intEdbPageSize.ToString());
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message + "[GenerateInstance:srcPath+destPath]");
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                        return null;
                    }
                }
                else
                {
                    // Only a non-empty deserialise file path and a non-empty type create a reader.
                    // When either is empty, no branch runs and null is returned without any log
                    // entry.
                    if (!string.IsNullOrEmpty(p_oInstanceParams.m_objDeSerialiseParams.m_strDeserialiseFilePath))
                    {
                        if (!string.IsNullOrEmpty(p_oInstanceParams.m_objDeSerialiseParams.m_strType))
                        {
                            try
                            {
                                if (!string.IsNullOrEmpty(p_oInstanceParams.m_objDeSerialiseParams.m_strType))
                                {
                                    // Saved session data is only accepted for "2003", "2007",
                                    // "2010" and "2013". Any other type throws and then
                                    // returns null.
                                    switch (p_oInstanceParams.m_objDeSerialiseParams.m_strType.ToUpper())
                                    {
                                        case "2003":
                                            oEDBEngineParam = new Edb2003(p_oInstanceParams.m_objDeSerialiseParams, 4096, p_oInstanceParams.m_strkey);
                                            break;
                                        case "2007":
                                            oEDBEngineParam = new Edb2007(p_oInstanceParams.m_objDeSerialiseParams, 8192, p_oInstanceParams.m_strkey);
                                            break;
                                        case "2010":
                                            oEDBEngineParam = new Edb2010(p_oInstanceParams.m_objDeSerialiseParams, 32768, p_oInstanceParams.m_strkey);
                                            break;
                                        case "2013":
                                            oEDBEngineParam = new Edb2013(p_oInstanceParams.m_objDeSerialiseParams, 32768, p_oInstanceParams.m_strkey);
                                            break;
                                        default:
                                            throw new EdbException(3758096394u, "Unknown EDB file format with Size " + 0.ToString());
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                ObjectHolder.m_objLogFile.Error(ex.Message + "[GenerateInstance:DeSerialiseParams]");
                                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                                return null;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message + "[GenerateInstance]");
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return oEDBEngineParam;
        }


        private static bool CloseEDBEngine()
        {
            bool blResult = false;

            return blResult;
        }
        #endregion Helper Methods
    }

    #region GenerateInstanceParams Class
    /// <summary>
    /// this class is used as a collection of all the paramaters that are to be passed to create an Edb instance 
    /// </summary>
    public class GenerateInstanceParams
    {
        /// <summary>
        /// Fields start as empty strings instead of null, so the IsNullOrEmpty checks in
        /// GenerateInstance treat unset values and empty values alike.
        /// </summary>
        internal string m_strSourcePath;
        internal string m_strFileType;
        internal string m_DestFolderPath;
        internal DeSerialiseParams m_objDeSerialiseParams;
        internal CreateParam m_objCreateParams;
        internal IReader2 m_objReader2;
        internal string m_strkey;
        internal GenerateInstanceParams()
        {
            m_strSourcePath = string.Empty;
            m_strFileType = string.Empty;
            m_DestFolderPath = string.Empty;
            m_objCreateParams = null;
            m_objReader2 = null;
            m_strkey = string.Empty;
        }
    }
    #endregion GenerateInstanceParams Class

#region EdbMessageOffset Class

    /// <summary>
    /// class is used to store the message data from the Edb file
    /// </summary>
    /// 

    [Serializable]
    public class EdbMessageOffset
    {
        internal int m_PageNo;
        internal short m_recOffset;
        internal short m_valFlag;
        internal short m_recSize;
        internal string m_MessageType;
        internal string m_TableName;

        /// <summary>
        /// default constructor
        /// </summary>
        public EdbMessageOffset()
        {

        }

        /// <summary>
        /// overloaded construnctor 
        /// </summary>
        /// <param name="m_PageNo">page number for the message in Edb file</param>
        /// <param name="m_recOffset">physical offset of the page that contains the message</param>
        /// <param name="m_valFlag">valid flag of the page ie if the page is a valid page </param>
        /// <param name="m_recSize">size of the message</param>
        /// <param name="m_MessageType">type of the message</param>
        /// <param name="m_TableName">Name of the table in the Edb file</param>
        public EdbMessageOffset(int m_PageNo, short m_recOffset, short m_valFlag, short m_recSize, string m_MessageType, string m_TableName)
        {
            this.m_PageNo = m_PageNo;
            this.m_recOffset = m_recOffset;
            this.m_valFlag = m_valFlag;
            this.m_recSize = m_recSize;
            this.m_MessageType = m_MessageType;
            this.m_TableName = m_TableName;
        }


    }

#endregion EdbMessageOffset Class

#region AttachmentOffset Class

    /// <summary>
    /// this class is used to store the attachment form the Edb file
    /// </summary>

    [Serializable]
    public class AttachmentOffset
    {
        internal string m_messageId;
        internal string m_attachmentId;
        internal string m_attachmentName;
        internal string m_TableName;

        /// <summary>
        /// deafult constructor 
        /// </summary>
        public AttachmentOffset()
        {

        }

        /// <summary>
        /// overloaded construnctor to store the attachment data from the Edb file
        /// </summary>
        /// <param name="m_TableName">Name of the table in the Edb file</param>
        /// <param name="m_attachmentId">Id of the attachment</param>
        /// <param name="m_messageId">Id of the message</param>
        /// <param name="m_attachmentName">Name of the attachment</param>
        public AttachmentOffset(string m_TableName, string m_attachmentId, string m_messageId, string m_attachmentName)
        {
            this.m_attachmentId = m_attachmentId;
            this.m_TableName = m_TableName;
            this.m_messageId = m_messageId;
            this.m_attachmentName = m_attachmentName;
        }


    }
#endregion AttachmentOffset Class

#region PublicFolderParams Class

    /// <summary>
    /// class is used to store the Folder data from the Edb file
    /// </summary>

    [Serializable]
    public class PublicFolderParams
    {
        internal string folderId;
        internal string mailboxId; //It can be a mailbox id also

        /// <summary>
        /// default constructor
        /// </summary>

        public PublicFolderParams()
        {
            folderId = null;
            mailboxId = null;
        }

        /// <summary>
        /// overloaded construnctor to store the Folder(FolderId and MailboxId both) data from the Edb file
        /// </summary>
        /// <param name="folderId">Id of the folder</param>
        /// <param name="mailboxId">Id of the Mailbox</param>
        public PublicFolderParams(string folderId, string mailboxId)
        {
            this.folderId = null;
            this.mailboxId = null;
            this.folderId = folderId;
            this.mailboxId = mailboxId;

        }
    }

#endregion PublicFolderParams Class

#region ObjectHolder Class
    /// <summary>
    /// class is used to hold the leaf page collections during retreiving table/folder structure
    /// </summary>
    [Serializable]
    class ObjectHolder
    {
        #region Private Members
        private ApplicationVariables m_appVariables;
        #endregion Private Members

        #region Public Memebers
        internal static log4net.ILog m_objLogFile;
        #endregion Public Memebers
        
        #region Constructor
        /// <summary>
        /// static constructor
        /// </summary>
        static ObjectHolder()
        {
            // Every class in this file writes to this one root logger, and it is created before
            // any ObjectHolder method is used.
            m_objLogFile = log4net.LogManager.GetLogger("");
        }

        /// <summary>
        /// overloaded constructor
        /// </summary>
        /// <param name="p_appVariables">Object of the ApplicationVariables class</param>
        internal ObjectHolder(ApplicationVariables p_appVariables)
        {
            m_appVariables = null;
            m_appVariables = p_appVariables;

        }

        #endregion Constructor

        #region Methods
        /// <summary>
        /// Private method is used to add the key to the respective tables leaf pages
        /// </summary>
        /// <param name="p_intPageNumber">Leaf page number of the record where this key was found.</param>
        /// <param name="p_intFDPNo">Host table's FDP number</param>
        /// <param name="p_ixFinalKey">Last DWORD of the key found from a LVAL record.</param>
        /// <param name="p_hshTableIDs">Reference to the hashTable that contains the collection of LeafNodeDictionaryCollection objects against table ID</param>
        /// <returns>True on success</returns>
        private bool AddToCollection(int p_intPageNumber, int p_intFDPNo, Oyster.Math.IntX p_ixFinalKey, ref System.Collections.Hashtable p_hshTableIDs)
        {
            bool blReturn = false;
            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> objLeafNodeCollection = null;
            try
            {
                lock (m_appVariables.ObjectHolder_locker)
                {
                    // The Hashtable is keyed by the boxed int FDP number, so lookups must also use
                    // an int and not any other numeric type.
                    if (!p_hshTableIDs.ContainsKey(p_intFDPNo))
                    {
                        try
                        {
                            objLeafNodeCollection = new LeafNodeDictionaryCollection<Oyster.Math.IntX, int>(m_appVariables);

                            //insert the current key and leaf page number to the tree for the specified table.
                            objLeafNodeCollection.Add(p_intFDPNo, p_ixFinalKey, p_intPageNumber);

                            p_hshTableIDs.Add(p_intFDPNo, objLeafNodeCollection);
                            blReturn = true;
                        }
                        catch (Exception ex)
                        {
                            m_objLogFile.Error("Error updating leaf page collection");
                            m_objLogFile.Error(ex.StackTrace);
                        }
                    }
                    else
                    {
                        try
                        {
                            objLeafNodeCollection = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_hshTableIDs[p_intFDPNo];

                            // A null entry stored under this FDP number is silently skipped and
                            // returns false without logging.
                            if (objLeafNodeCollection != null)
                            {
                                if (objLeafNodeCollection.Add(p_intFDPNo, p_ixFinalKey, p_intPageNumber))
                                {
                                    blReturn = true;
                                }
                                else
                                {
                                    blReturn = false;
                                    m_objLogFile.Info("Error updating leaf page collection");
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            blReturn = false;
                            m_objLogFile.Error(ex.Message);
                            m_objLogFile.Error(ex.StackTrace);
                        }

                    }
                }


            }
            catch (Exception ex)
            {
                m_objLogFile.Error(ex.Message);
                m_objLogFile.Error(ex.StackTrace);
            }



            return blReturn;
        }

        /// <summary>
        /// cleaning up the collection of the nodes which dosen't have any leaf pages.
        /// </summary>
        /// <param name="p_hshPages">Collection of all the leaf nodes.</param>
        /// <param name="m_appVariables">Reference to the EDB engine.</param>
        /// <returns>True on success</returns>
        public static bool SortAllKeysArrayLists(System.Collections.Hashtable p_hshPages,
                                                        ApplicationVariables m_appVariables)
        {
            if (p_hshPages == null || p_hshPages.Count == 0) return true;

            bool blReturn = false;

            try
            {

                lock (m_appVariables.ObjectHolder_locker)
                {
                    foreach (LeafNodeDictionaryCollection<Oyster.Math.IntX, int> nodes in p_hshPages.Values)
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        nodes.SortAllArrayLists();
                    }

                    blReturn = true;
                }

            }
            catch (Exception ex)
            {
                blReturn = false;
                m_objLogFile.Error(ex.Message);
                m_objLogFile.Error(ex.StackTrace);
            }

            return blReturn;
        }

        /// <summary>
        /// Method to read the leaf pages to retreive the records
        /// </summary>
        /// <param name="p_strTableName">specified table name</param>
        /// <param name="p_appVariables">Reference to the EDB engine.</param>
        /// <returns>True on success</returns>
        public static bool ReadTableLeafPages(string p_strTableName, ApplicationVariables p_appVariables)
        {
            bool blReturn = true;

            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> objLeafPages = null;
            System.Collections.ArrayList p_ArlTableLeafPages = new System.Collections.ArrayList(); //leaf pages of the specified table.
            int pageNumber = 0;
            int pagePosition = 0;
            int count = 0;
            int intLip = 0;
            Oyster.Math.IntX ixWatson = (Oyster.Math.IntX)0;

            int tableId = 0;
            EdbTable objTable = null;



            try
            {
                if (p_appVariables.m_hshTabNameMap.ContainsKey(p_strTableName))
                {
                    tableId = (int)p_appVariables.m_hshTabNameMap[p_strTableName];

                    if (p_appVariables.m_hshEDBTable.ContainsKey(tableId))
                    {
                        objTable = (EdbTable)p_appVariables.m_hshEDBTable[tableId];
                    }

                    // Assumes leaf pages were collected for every mapped table. A missing entry
                    // gives null here, and the NullReferenceException below is caught and returns
                    // false.
                    objLeafPages = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_appVariables.m_hshLeafPages[tableId];

                    p_ArlTableLeafPages.Clear();
                    // The key lists are walked in order, so the page list follows the stored key
                    // order. That is why SortAllKeysArrayLists is expected to run first.
                    for (count = 0; count < objLeafPages.g_iTotalCollectionCount; count++)
                    {
                        if (p_appVariables.isStopEventRaised)
                        {
                            break;
                        }
                        if (objLeafPages.m_arlLocalKeys != null)
                        {
                            // A null slot is taken as the end of the filled key lists, and the
                            // later slots are not visited.
                            if (objLeafPages.m_arlLocalKeys[count] == null)
                            {
                                break;
                            }
                            for (intLip = 0; intLip < objLeafPages.m_arlLocalKeys[count].Count; intLip++)
                            {
                                ixWatson = (Oyster.Math.IntX)objLeafPages.m_arlLocalKeys[count][intLip];
                                objLeafPages.Search(ixWatson, out pageNumber, out pagePosition);
                                p_ArlTableLeafPages.Add(pageNumber);
                            }
                        }


                        else
                        {
                            p_ArlTableLeafPages = objLeafPages.GetAllLeafPages();
                            break;
                        }
                    }
                    // The Count check comes before the null check, so a null list would throw here
                    // and not be skipped.
                    if (p_ArlTableLeafPages.Count != 0 && p_ArlTableLeafPages != null)
                    {
                        // objTable stays null when the table ID has no EdbTable entry. The
                        // resulting exception is caught and returns false.
                        objTable.m_strTableName = p_strTableName;
                        objTable.Init(p_ArlTableLeafPages);
                        // The page list is passed by ref, so ReadLeafPagesForTable may replace it.
                        if (!objTable.ReadLeafPagesForTable(ref p_ArlTableLeafPages))
                        {
                            blReturn = false;
                            m_objLogFile.Info("Error in reading " + p_strTableName + "table");
                        }
                        else
                        {
                            blReturn = true;
                        }
                    }
                }
                else
                {
                    m_objLogFile.Error(p_strTableName + " table not found");
                }

            }
            catch (Exception ex)
            {
                blReturn = false;
                m_objLogFile.Error(ex.Message);
                m_objLogFile.Error(ex.StackTrace);
            }

            return blReturn;
        }

        #endregion Methods

    }
    #endregion ObjectHolder Class
}

namespace PrinoVex.Recovery.Edb
{
#region Multiple File read Classes
    /// <summary>
    /// Class that is passed to the thread while reading multiple files
    /// </summary>
     public  class AdvScanThreadParam
    {
        /// <summary>
        /// The offsets mark one thread's share of the file. The event is signalled by the worker so
        /// that the caller can wait for all threads to finish.
        /// </summary>
        public long m_lngStartOffset;
        public long m_lngEndOffset;
        public TORTEZA.Reader.CMemoryMappedFile m_fileStream;
        public System.Threading.ManualResetEvent m_objDonEvent;


        public AdvScanThreadParam(long p_lngStartOffset, long p_lngEndOffset, TORTEZA.Reader.CMemoryMappedFile p_memStream, System.Threading.ManualResetEvent p_objDoneEvent)
            : base()
        {
            m_lngStartOffset = p_lngStartOffset;
            m_lngEndOffset = p_lngEndOffset;
            m_fileStream = p_memStream;
            m_objDonEvent = p_objDoneEvent;
        }

        public long StartOffset
        {
            get { return m_lngStartOffset; }
        }

        public long EndOffset
        {
            get { return m_lngEndOffset; }
        }

        public System.Threading.ManualResetEvent DoneEvent
        {
            get { return m_objDonEvent; }
        }
    }

#endregion Multiple File read Classes

#region Branch Record Class
    /// <summary>
    /// When a page is divided into records, and if it is a branch page,
    /// it contains variable length records. These variable sized records are organized inleaf portion of a Btree hierarchy.
    /// This class represents a single record in such a layout and contains information about each record.
    /// </summary>
    class BranchRecord
    {
        /// <summary>
        /// The common and local key sizes together describe the key of this branch record.
        /// </summary>
        internal UInt16 m_ui16CommonPgKeySize;     //its 2 bytes value, a complement of local page key size
        internal UInt16 m_ui16LocalPgKeySz;        //its 2 bytes value
        internal string m_strLocalPgKey;           //local page key of the record
        internal int m_intChildPgNo;               //child page number
        /// <summary>
        /// Default constructor
        /// </summary>
        public BranchRecord()
        {

        }

    }
    #endregion Branch 
}

using PrinoVex.Recovery.Edb;
using System;
using System.Collections;

namespace EdbEngine
{
    /// <summary>
    /// Holds an OLE DB command and connection together; both start null.
    /// </summary>
    [Serializable]
    class OleDbObjects
    {
        internal System.Data.OleDb.OleDbCommand m_objCommand = null;
        internal System.Data.OleDb.OleDbConnection m_objConnection = null;

        internal OleDbObjects()
        {
            m_objCommand = null;
            m_objConnection = null;
        }
    }

    /// <summary>
    /// Shared state for one scan of a database file. The constructor creates every table, list and
    /// lock object, so none of these starts null. m_oScanObject, m_strDestFolderPath and strStmPath
    /// start null, and m_ReaderGuid starts as Guid.Empty.
    /// </summary>
    [Serializable]
    public class ApplicationVariables
    {
        public System.Collections.Hashtable m_hshLeafPages = null;
        public System.Collections.Hashtable m_hshLongValuePages = null;
        public System.Collections.ArrayList m_arlTables = null;
        public bool m_blIsDBCreated = false;
        public bool m_blPersist = false;
        public bool IsPersistSet = false;
        public bool IsConnected = false;
        public string DBPath = "";
        internal OleDbObjects m_oleDbObjects = null;
        public System.Collections.Hashtable hshMailbox;
        public System.Collections.Hashtable m_hshTabNameMap = null;
        public System.Collections.Hashtable m_hshEDBTable = null;
        public System.Collections.Hashtable m_hshAttachmentMap = null;
        public System.Collections.Hashtable m_hshEmbeddedAttachment = null;
        public System.Collections.Hashtable m_hshMessageMap = null;
        public System.Collections.Hashtable m_hshAlternateMap = null;
        public System.Collections.Hashtable hshFidDatatableMap;
        public System.Collections.Hashtable FolderIdToMailboxMap;
        public System.Collections.Hashtable hshEDBPublicFolder = null;
        public System.Collections.Hashtable hshPsuedoIndexTableNameToFolderMap;
        public System.Guid m_ReaderGuid;
        public string m_strDestFolderPath;
        public bool m_generateEmlFile = false;
        /// <summary>
        /// Each lock field gets its own fresh object in the constructor, so no two share a lock
        /// target.
        /// </summary>
        public object lock_hshMessageMap;
        public object lock_hshAttachmentMap;
        public bool m_isViewTablePopulation = false;
        public System.Collections.Hashtable m_publicFolderParamsMap;
        public object EdbHelper_locker;
        /// <summary>
        /// Defaults to one thread; page counts, page size and progress fields all start at zero.
        /// </summary>
        public int m_totalNumThreads = 1;
        public long m_lngNewPercentage = 0;
        public int Percent = 0;
        public int m_intCurrentPage = 0;
        public long m_lngTotalNoOfPages = 0;
        public long m_lngPagesPerThread = 0;
        public object ObjectHolder_locker;
        public string m_strEdbPath = "";
        public bool VerifyUnicode;

        public bool isPublicFolderScan = false;
        public bool m_bIsAdvanceScan = false;
        public int m_formatVersion = 0;
        public int m_intPageSize = 0;
        public int m_intHeaderSize = 0;
        public int m_intPgBodySize = 0;
        public string strStmPath;
        public bool isStopEventRaised = false;

        public TORTEZA.SysReader2Helper.scanObject m_oScanObject = null;

        // Constructor.
        public ApplicationVariables()
        {
            // This repeats the field initialisers' values. To change a default, change it in both
            // places.
            m_hshLeafPages = new Hashtable();
            m_hshLongValuePages = new Hashtable();
            m_arlTables = new ArrayList();
            m_blIsDBCreated = false;
            m_blPersist = false;
            IsPersistSet = false;
            IsConnected = false;
            DBPath = "";
            m_oleDbObjects = new OleDbObjects();
            hshMailbox = new Hashtable();
            m_hshTabNameMap = new Hashtable();
            m_hshEDBTable = new Hashtable();
            m_hshAttachmentMap = new Hashtable();
            m_hshEmbeddedAttachment = new Hashtable();
            m_hshMessageMap = new Hashtable();
            m_hshAlternateMap = new Hashtable();
            hshFidDatatableMap = new Hashtable();
            FolderIdToMailboxMap = new Hashtable();
            hshEDBPublicFolder = new Hashtable();
            hshPsuedoIndexTableNameToFolderMap = new Hashtable();
            m_generateEmlFile = false;
            lock_hshMessageMap = new object();
            lock_hshAttachmentMap = new object();
            m_isViewTablePopulation = false;
            m_publicFolderParamsMap = new Hashtable();
            EdbHelper_locker = new object();
            m_totalNumThreads = 1;
            m_lngNewPercentage = 0;
            Percent = 0;
            m_intCurrentPage = 0;
            m_lngTotalNoOfPages = 0;
            m_lngPagesPerThread = 0;
            ObjectHolder_locker = new object();
            m_strEdbPath = "";
            isPublicFolderScan = false;
            m_bIsAdvanceScan = false;
            m_formatVersion = 0;
            m_intPageSize = 0;
            m_intHeaderSize = 0;
            m_intPgBodySize = 0;
            isStopEventRaised = false;
            m_oScanObject = null;
        }
    }
}

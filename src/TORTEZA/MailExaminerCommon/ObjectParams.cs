/*
 * Defines serializable option holders. GetParams bundles item and attachment filters, a mode and a
 * list of decryption entries, and ScanParams adds scan type, thread count and file-type lists and
 * may carry a GetParams. Constructors make string fields start empty rather than null and set the
 * mode to ObjectAndEmlFile. Reference members without initializers, such as the filter objects in
 * GetParams and the lists in ScanParams, stay null until a caller sets them, and DateTime.MinValue
 * is the unset default for every date field.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// [Serializable] lets runtime serializers persist instances; every field type reached from
    /// here must be serializable as well.
    /// </summary>
    [Serializable]
    public class decryptionParams
    {
        public EncryptionMethods _enum_encryptoinmethod;
        public string _string_KeyFilePath;
        public string _string_Password;

        /// <summary>
        /// Starts with EncryptionMethods.None and empty strings, so no field is null.
        /// </summary>
        public decryptionParams()
        {
            _enum_encryptoinmethod = EncryptionMethods.None;
            _string_KeyFilePath = string.Empty;
            _string_Password = string.Empty;
        }
    }
    
    [Serializable]
    public class GetParams
    {
        public string m_caseID;
        private FilterOption m_objFilter;
        private AttachFilterOptions m_objAttachFilter;
        private bool m_bIsCalculateMD5;

        private bool m_bPreviewAll;
        private bool m_IsLoaded;
        private Mode m_enumMode;
        public bool m_blISExportInDemoVersion;

        public bool m_IsNamesFileAdded = false;
        public string m_NamesFilePath = string.Empty;

        /// <summary>
        /// The constructor does not create this list, so it is null until a caller assigns one.
        /// </summary>
        public List<TORTEZA.MailExaminerCommon.decryptionParams> m_List_decryptoinParams;

        /// <summary>
        /// Properties in this class only wrap private fields and do no validation.
        /// </summary>
        public AttachFilterOptions AttachFilter
        {
            get { return m_objAttachFilter; }
            set { m_objAttachFilter = value; }
        }

        public FilterOption ObjectFilter
        {
            get { return m_objFilter; }
            set { m_objFilter = value; }
        }
        public Mode EnumMode
        {
            get { return m_enumMode; }
            set { m_enumMode = value; }
        }
        public bool IsCalculateMD5
        {
            get { return m_bIsCalculateMD5; }
            set { m_bIsCalculateMD5 = value; }
        }
        public bool PreviewAll
        {
            get { return m_bPreviewAll; }
            set { m_bPreviewAll = value; }
        }
        public bool IsLoaded
        {
            get { return m_IsLoaded; }
            set { m_IsLoaded = value; }
        }
        /// <summary>
        /// DateFrom to set archive start date
        /// </summary>
        public DateTime ObjArchiveFrom = DateTime.MinValue;

        /// <summary>
        /// Date to set archive end date 
        /// </summary>
        public DateTime ObjArchiveTo = DateTime.MinValue;

        /// <summary>
        /// Leaves ObjectFilter and AttachFilter null, so callers must assign them before reading
        /// their members.
        /// </summary>
        public GetParams()
        {
            m_caseID = string.Empty;
            m_IsLoaded = true;
            m_enumMode = Mode.ObjectAndEmlFile;
            m_NamesFilePath = string.Empty;
        }

    }

    /// <summary>
    /// Every date starts at DateTime.MinValue, every collection starts empty so readers can iterate
    /// without null checks, and booleans start false.
    /// </summary>
    [Serializable]
    public class FilterOption
    {
        public CheckItemType ObjChkItemType;
        public DateTime ObjDateMailTo = DateTime.MinValue;
        public DateTime ObjDateMailFrom = DateTime.MinValue;
        public DateTime ObjDateCalTo = DateTime.MinValue;
        public DateTime ObjDateCalFrom = DateTime.MinValue;
        public DateTime ObjDateTaskTo = DateTime.MinValue;
        public DateTime ObjDateTaskFrom = DateTime.MinValue;

        public DateTime ObjJournalFrom = DateTime.MinValue;
        public DateTime ObjJournalTo = DateTime.MinValue;

        /// <summary>
        /// DateFrom to set archive start date
        /// </summary>
        public DateTime ObjArchiveFrom = DateTime.MinValue;

        /// <summary>
        /// Date to set archive end date 
        /// </summary>
        public DateTime ObjArchiveTo = DateTime.MinValue;
        public bool bAllowDumpster;
        public bool bDeleteItems;
        public bool bAllDocument;
        public bool bExcludeDelItem;
        public bool bExcludeSentItem;
        public bool bIsHTML;
        public bool bInternetHeader;
        public bool bIsEncryption;
        public bool bIsDockLink;
        public bool bReadPublicMailbox;
        public bool bIsCalFilter;
        public bool bIsEmailFilter;
        public bool bIsTaskFilter; 
        public bool bIsJournalFilter;
        public bool bIsExcludeDupContacts;
        public bool bIsArchiveFilter;
        /// <summary>
        /// Non-generic list: elements come back as object and must be cast.
        /// </summary>
        public ArrayList DupContactFields = new ArrayList();
        //---------- SMTP Email Conversion ---------
        public bool bIsSetSMTP;
        public string SMTPFormat="";
        public string DomainName="";
        //----------------------------------------

        public bool bIsAddCSV;
        public string CSVFilePath = "";
        /// <summary>
        /// The default comparer is case-sensitive ordinal, so keys differing only in case are
        /// separate entries, and Add with a duplicate key throws.
        /// </summary>
        public Dictionary<string, string> CSVDictionary = new Dictionary<string, string>();

        public bool bIsFolderMapping;
        public Dictionary<string, string> objMapFoldDictionary = new Dictionary<string, string>();
        /// <summary>
        /// List of folders to include
        /// </summary>
        public bool bIsIncludeFolder;
        /// <summary>
        /// Starts empty rather than null, like the other collections here.
        /// </summary>
        public List<string> IncludeFoldList=new List<string>();
       
    }
    /// <summary>
    /// All flags start false, so a new instance selects no item type.
    /// </summary>
    [Serializable]
    public class CheckItemType
    {
        public bool bCkhMail;
        public bool bCkhCalendar;
        public bool bCkhContact;
        public bool bCkhTask;
        public bool bCkhJournal;
        public bool bCkhNote;
        public bool bCkhDistList;
        // for Exported Folder
        public bool bChkAll;

        public bool bChkDoc;
    }
    [Serializable]
    public class AttachFilterOptions
    {
        private bool m_bExcludeAll;
        private bool m_bExcludeSpecific;
        private string m_strExtToExclude;
        public bool ExcludeAll
        {
            get { return m_bExcludeAll; }
            set { m_bExcludeAll = value; }
        }
        public bool ExcludeSpecific
        {
            get { return m_bExcludeSpecific; }
            set { m_bExcludeSpecific = value; }
        }
        public string ExtToExclude
        {
            get { return m_strExtToExclude; }
            set { m_strExtToExclude = value; }
        }
        /// <summary>
        /// Defaults to excluding nothing, with an empty extension string rather than null.
        /// </summary>
        public AttachFilterOptions()
        {
            m_bExcludeAll = false;
            m_bExcludeSpecific = false;
            m_strExtToExclude = string.Empty;
        }
    }

    [Serializable]
    public class ScanParams
    {
        public ScanType m_objScanType;
        public int m_iNumOfThreadsInPool;
        /// <summary>
        /// This default holds only for the parameterless constructor; both other constructors
        /// overwrite it.
        /// </summary>
        public TORTEZA.MailExaminerCommon.Mode  m_objMode = Mode.ObjectAndEmlFile;
        public CheckItemType m_ObjScanObjectList;
        public GetParams m_objGetParams;
        public bool m_bSkipSystemFolders;
        public bool m_IsOutlookProfile;
        public bool m_blIsDemoVersion;
        public DateFilterType m_objDateFilterType = DateFilterType.None;
        /// <summary>
        /// Neither list is created by any constructor, so both are null until assigned.
        /// </summary>
        public List<string> IncludeFileTypes;
        public List<string> ExcludeFileTypes;

        /// <summary>
        /// The only field in ScanParams that defaults to true.
        /// </summary>
        public bool m_bMaintainFolderHiearchy = true;

        public ItemDownloadlimit demolimit;

        public DateTimeFilterMode DateTimeFilterMode = DateTimeFilterMode.NONE; 

        /// <summary>
        /// Leaves m_ObjScanObjectList, m_objGetParams and both file-type lists null.
        /// </summary>
        public ScanParams()
        {
        }
        public ScanParams(ScanType p_objScanType, int p_iNumOfThreadsInPool, Mode p_objMode, 
                            CheckItemType p_ObjScanObjectList, GetParams p_objGetParams)
        {
            m_iNumOfThreadsInPool = p_iNumOfThreadsInPool;
            m_objScanType = p_objScanType;
            m_objMode = p_objMode;
            m_ObjScanObjectList = p_ObjScanObjectList;
            m_objGetParams = p_objGetParams;
        }
        /// <summary>
        /// Same as the five-argument constructor except that m_objGetParams stays null.
        /// </summary>
        public ScanParams(ScanType p_objScanType, int p_iNumOfThreadsInPool, Mode p_objMode, 
                            CheckItemType p_ObjScanObjectList)
        {
            m_iNumOfThreadsInPool = p_iNumOfThreadsInPool;
            m_objScanType = p_objScanType;
            m_objMode = p_objMode;
            m_ObjScanObjectList = p_ObjScanObjectList;
        }

    }

   
}

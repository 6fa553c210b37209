/*
 * Declares the parameter objects that callers fill in and hand on to create readers and to run
 * downloads: paths, credentials and server settings on the CreateParam side, and throttling, date
 * filters, user lists and item limits on the DownloadParams side. They form inheritance chains:
 * CreateParam to CreateCloudParams to O365CreateParams, CreateParam to EDBCreateParam and
 * NSFCreateParam, DownloadParams to SPDownloadParam, and CloudGetParams from GetParams. Every
 * field is public and the constructors only assign values, with no validation. Derived
 * constructors without an explicit base call run the parameterless base constructor first, so
 * base-class defaults such as empty strings are already set when the derived body runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace TORTEZA.MailExaminerCommon
{
    #region Parameter Classes
    [Serializable]
    public class CloudGetParams : GetParams
    {
        public bool DownloadOnlyHeaders;
        public string FromFilterDate;
        public string ToFilterDate;
        public bool IsUseTimeSloatThrottleList;
        public ThrottleOptions[] ThrottleValueList;
        public bool IsDeleteTheServerMails;
        /// <summary>
        /// Only the two date filters get a non-null default; the flags stay false and
        /// ThrottleValueList stays null until a caller sets them.
        /// </summary>
        public CloudGetParams()
        {
            FromFilterDate = string.Empty;
            ToFilterDate = string.Empty;
        }
       
    }

    /// <summary>
    /// Every licence value, dates and counts included, is held as a string exactly as supplied, so
    /// callers must parse NumberOfLic, NumberOfusedLic or the dates themselves.
    /// </summary>
    [Serializable]
    public class CloudLicenceParam
    {
        public string OrderNo;
        public string CustomerID;
        public string CustomerName;
        public string CustomerCity;
        public string CustomerCountry;
        public string CustomerDomain;
        public string CustomerOrgnization;
        public string CustomerEmailID;        
        public string NumberOfLic;
        public string LicID;
        public string LicStartDate;
        public string LicEndDate;
        public string LicStatus;        
        public string NumberOfusedLic;
        public string CustomerContactno;
        public string ProductName;
        public string OrderLink;
        public string ProductUpdateUrl;
        public List<Registereduserparam> RegUserList;

        /// <summary>
        /// RegUserList starts as an empty list so callers can Add to it without a null check; every
        /// string field stays null until assigned.
        /// </summary>
        public CloudLicenceParam() {
            RegUserList = new List<Registereduserparam>();
        }

    }
    /// <summary>
    /// Holds one registered user within CloudLicenceParam.RegUserList; the dates are plain strings,
    /// and UserStatus is the only typed field.
    /// </summary>
    [Serializable]
    public class Registereduserparam
    {
        public string Reg_EmailID;
        public string Reg_StartDate;
        public string Reg_ReplaceDate;
        public string Reg_Status;
        public string Reg_ReplaceID;
        public UserStatus UserStatus;
    }
    
    public class ClsFolderCompletion
    {
        public object m_objFolderID;
        public uint m_uiFolderItemsCnt;
    }
    public class ClsMailboxCompletion
    {
        public string UserName;
        public int ErrorCode;
        
    }
    public class ClsStopProcessParams
    {
        public string UserName;
    }
    /// <summary>
    /// GetEnumDescription returns the text of the first DescriptionAttribute on the enum member, or
    /// value.ToString() when the member has none, which is the same logic as
    /// AllEnums.GetEnumDescription. It looks the member up by its ToString() name, so a value with
    /// no single named member fails: for (SomeEnum)42, ToString() gives "42", GetField("42")
    /// returns null, and the GetCustomAttributes call throws NullReferenceException.
    /// </summary>
    public class Common_Message
    {
        #region Enum
        /// <summary>
        /// To Enum to description
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string GetEnumDescription(Enum value)
        {
            // get the member info.
            System.Reflection.FieldInfo fi = value.GetType().GetField(value.ToString());
            // get the description attribute.
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // return the description
            if (attributes != null && attributes.Length > 0)
                return attributes[0].Description;
            else
                return value.ToString();
        }
        #endregion Enum
    }
    
    [Serializable]
    public class CreateCloudParams : CreateParam
    {
        public string Password;
        public string HostName;
        public Int32 PortNumber;
        public string ConsumerKey;
        public string ConsumerSecretKey;
        public Int32 PauseReadingCount;
        public Int32 ResumeReadingCount;
        public Int32 UserThreadCount;
        public ExchangeVersion ExchangeVersion;
        public string MailbxNmOrImpersontedMailID;
        public string ServerNameOrIP;
        public bool UseImpersonation;
        public string Domain;
        public string TokenPath;
        public string SamAccountName;
        public byte[] FileData;
        public int ChunkIndex;
        public long OffsetFrom;
        public long OffsetTo;
        public string UniqueDocId;
        /// <summary>
        /// The four credential strings start empty rather than null; PortNumber and the thread and
        /// reading counts stay 0.
        /// </summary>
        public CreateCloudParams()
        {
            Password = string.Empty;
            HostName = string.Empty;
            ConsumerKey = string.Empty;
            ConsumerSecretKey = string.Empty;
        }
        /// <summary>
        /// Each overload first sets all four strings to empty and then overwrites some of them.
        /// Here ConsumerKey and ConsumerSecretKey stay empty, while Password and HostName take
        /// whatever is passed, null included.
        /// </summary>
        public CreateCloudParams(string p_Password, string p_HostName, int p_PortNumber)
        {
            Password = string.Empty;
            HostName = string.Empty;
            ConsumerKey = string.Empty;
            ConsumerSecretKey = string.Empty;
            Password = p_Password;
            HostName = p_HostName;
            PortNumber = p_PortNumber;
        }
        /// <summary>
        /// Same as the three-argument overload, plus the consumer key pair; a null argument
        /// replaces the empty default with null.
        /// </summary>
        public CreateCloudParams(string p_Password, string p_HostName, int p_PortNumber, string p_ConsumerKey, string p_ConsumerSecretKey)
        {
            Password = string.Empty;
            HostName = string.Empty;
            ConsumerKey = string.Empty;
            ConsumerSecretKey = string.Empty;
            Password = p_Password;
            HostName = p_HostName;
            PortNumber = p_PortNumber;
            ConsumerKey = p_ConsumerKey;
            ConsumerSecretKey = p_ConsumerSecretKey;            
        }

        /// <summary>
        /// Sets only the counts; the four strings keep the empty defaults, and ports, paths and the
        /// chunk fields stay at 0 or null.
        /// </summary>
        public CreateCloudParams(int p_PauseReadingCount, int p_ResumeReadingCount, int p_UserThreadCount)
        {
            Password = string.Empty;
            HostName = string.Empty;
            ConsumerKey = string.Empty;
            ConsumerSecretKey = string.Empty;
            PauseReadingCount = p_PauseReadingCount;
            ResumeReadingCount = p_ResumeReadingCount;
            UserThreadCount = p_UserThreadCount;
        }
    }
    /// <summary>
    /// The base for every create-parameter class here; the m_-prefixed fields are filled by the
    /// overloads below.
    /// </summary>
    [Serializable]
    public class CreateParam
    {
        public string m_strSourcePath;
        public string m_strDestinationPath;
        public string m_strFileType;
        public string m_strDeSerialiseFilePath;
        /// <summary>
        /// m_objSession and m_objFileObject are typed as object, so serializing an instance also
        /// needs whatever runtime object they hold to be serializable.
        /// </summary>
        public object m_objSession;
        public string UserName;
        /// <summary>
        /// Stored by reference, so later changes the caller makes to the ArrayList are visible
        /// through this field.
        /// </summary>
        public ArrayList m_ExtraFilesPath;
        public object m_objFileObject;
        public bool m_IsDemoVersion;
        /// <summary>
        /// Stays Guid.Empty unless a caller sets it, because no constructor assigns it.
        /// </summary>
        public Guid m_ParentWrapperReaderID;
        public string m_IPAddress;
        public string m_PortNo;
        public string m_strPassword;
        public CreateParam() 
        {
        }
        /// <summary>
        /// The overloads assign a growing set of fields; anything an overload does not take stays
        /// null, false or Guid.Empty.
        /// </summary>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath) 
        {    
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
        }
        /// <summary>
        /// This overload and the next have the same arity and differ only in the last parameter. A
        /// string argument binds to the string overload and is stored as UserName, so a string
        /// meant for m_objSession must be cast to object.
        /// </summary>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, object p_objSession) 
        {   
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
            m_objSession = p_objSession;
        }
        /// <summary>
        /// Chosen over the object overload whenever the fifth argument is statically a string,
        /// including a typed null string.
        /// </summary>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, string p_sUserName) 
        {        
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
            UserName = p_sUserName;
        }
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, string p_sUserName, ArrayList p_ExtraFilePath) 
        {    
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
            UserName = p_sUserName;
            m_ExtraFilesPath = p_ExtraFilePath;
        }
        /// <summary>
        /// The most complete overload; m_IsDemoVersion, m_ParentWrapperReaderID, m_IPAddress,
        /// m_PortNo and m_strPassword are still left for the caller to set.
        /// </summary>
        public CreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, string p_sUserName, ArrayList p_ExtraFilePath, object p_objFileObject) 
        {
            m_strSourcePath = p_strSourcePath;
            m_strDestinationPath = p_strDestinationPath;
            m_strFileType = p_strFileType;
            m_strDeSerialiseFilePath = p_strDeSerialiseFilePath;
            UserName = p_sUserName;
            m_ExtraFilesPath = p_ExtraFilePath;
            m_objFileObject = p_objFileObject;
        }
    }
    /// <summary>
    /// Adds only m_stmFilePath, which no constructor sets. The attribute [Serializable] is not
    /// inherited, and this class does not declare it itself.
    /// </summary>
    public class EDBCreateParam : CreateParam
    {
        public string m_stmFilePath;
        public EDBCreateParam()
        {
        }
        public EDBCreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath) : base(p_strSourcePath, p_strDestinationPath, p_strFileType, p_strDeSerialiseFilePath)
        {
      
        }
        /// <summary>
        /// Passes the fifth argument on as the session object; as with CreateParam, a string
        /// argument binds to the UserName overload below instead.
        /// </summary>
        public EDBCreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, object p_objSession) : base(p_strSourcePath, p_strDestinationPath, p_strFileType, p_strDeSerialiseFilePath, p_objSession)
        {
        }
        public EDBCreateParam(string p_strSourcePath, string p_strDestinationPath, string p_strFileType, string p_strDeSerialiseFilePath, string p_sUserName) : base(p_strSourcePath, p_strDestinationPath, p_strFileType, p_strDeSerialiseFilePath, p_sUserName)
        {
        }

    }
    public class O365CreateParams : CreateCloudParams
    {
        public string o365AdminID;
        public string O365AdminPassword;
        /// <summary>
        /// Defaults to true through the field initializer, so the parameterless constructor leaves
        /// impersonation on.
        /// </summary>
        public bool userImpersonation = true;
        public long DownloadDataChunkSize;
        public long UploadDataChunkSize;
        public List<String> o365UserList;
        /// <summary>
        /// Runs CreateCloudParams() first, so Password, HostName and the consumer key pair are
        /// empty strings while the admin fields and the user list stay null.
        /// </summary>
        public O365CreateParams()
        {
        }
        /// <summary>
        /// The list is stored by reference, not copied; the chunk sizes and inherited connection
        /// fields keep their defaults (0, empty or null).
        /// </summary>
        public O365CreateParams(string p_AdminID, string p_AdminPassword, bool puserImpersonation, List<string> po365UserList)
        {
            o365AdminID = p_AdminID;
            O365AdminPassword = p_AdminPassword;
            userImpersonation = puserImpersonation;
            o365UserList = po365UserList;

        }
    }

    public class NSFCreateParam : CreateParam
    {
        public bool IsDominoServer;
        public string DominoSereverName;
        public string DominoClientPassword;
        public NSFCreateParam()
        {
        }
        /// <summary>
        /// Only the three fields given are set; the inherited path fields stay null because the
        /// parameterless CreateParam constructor runs.
        /// </summary>
        public NSFCreateParam(bool p_ISDominoServer, string p_DominoServerName, string p_DominoClientPassword)
        {
            IsDominoServer = p_ISDominoServer;
            DominoSereverName = p_DominoServerName;
            DominoClientPassword = p_DominoClientPassword;
        }
    }
   
    public class CreateUserManagementParams
    {
        public CreateUserManagementParams() {
        }
    }
 
    /// <summary>
    /// Each property wraps a private field that starts as an empty string. The setters accept null,
    /// so a value read back can be null once a caller has assigned null.
    /// </summary>
    [Serializable]
    public class CustodianDetails
    {
        #region private members

        private string m_Name;
        private string m_Address;
        private string m_EmailAddress;
        private string m_PhoneNumber;

        #endregion

        #region Public Property
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
            }
        }
        public string Address
        {
            get
            {
                return m_Address;
            }
            set
            {
                m_Address = value;
            }
        }
        public string EmailAddress
        {
            get
            {
                return m_EmailAddress;
            }
            set
            {
                m_EmailAddress = value;
            }
        }
        public string PhoneNumber
        {
            get
            {
                return m_PhoneNumber;
            }
            set
            {
                m_PhoneNumber = value;
            }
        }

        #endregion

        #region Ctor

        /// <summary>
        /// ctor
        /// </summary>
        public CustodianDetails()
        {
            m_Name = string.Empty;
            m_Address = string.Empty;
            m_EmailAddress = string.Empty;
            m_PhoneNumber = string.Empty;
        }

        #endregion
    }
    
    /// <summary>
    /// The base DownloadParams derives from supplies demolimit, which the last constructor sets.
    /// Every constructor sets IsDownloadAll_MAIL to true and Domain and both date filters to empty
    /// strings.
    /// </summary>
    [Serializable]
    public class DownloadParams : ScanParams
    {
        #region Local Variable declaration
        public Int64 Throttlingkbps;
        public float ThrottlingPercentage;
        public bool DownloadOnlyHeaders;
        public string FromFilterDate;
        public string ToFilterDate;
        public bool IsUseTimeSloatThrottleList;
        public ThrottleOptions[] ThrottleValueList;
        public bool IsDeleteTheServerMails;
        public bool IsDownloadAll_MAIL;
        public bool IsIncludeFolders;
        public ArrayList UserList;
        public string Domain;
        public DocumentFormat DocumentFormat;
        public ArrayList IncludeFoldrList;
        /// <summary>
        /// Declared as 64-bit so that offsets past the int range of about 2 GB can be held; no
        /// constructor sets them.
        /// </summary>
        public long StartOffset;
        public long EndOffset;
        public bool ReadSharedFolder;
        public bool ReadMetaData;
        public bool ReadPermissions;
        public bool IncrementalReading;
        /// <summary>
        /// A DataTable is serializable, so this table travels with the object whenever it is
        /// serialized.
        /// </summary>
        public DataTable MigratedItemsTable;
        public POCParam POCParamObject; 

        public DownloadParams() 
        {            
            FromFilterDate = string.Empty;
            ToFilterDate = string.Empty;
            IsDownloadAll_MAIL = true;
            Domain = string.Empty;
        }
        /// <summary>
        /// Throttling values are stored as passed, with no range check on either the kbps figure or
        /// the percentage.
        /// </summary>
        public DownloadParams(Int64 p_ThrottlingBPS, float p_ThrottlingPercentage, bool p_DownloadOnlyHeaders) 
        {
            FromFilterDate = string.Empty;
            ToFilterDate = string.Empty;
            IsDownloadAll_MAIL = true;
            Domain = string.Empty;
            Throttlingkbps = p_ThrottlingBPS;
            ThrottlingPercentage = p_ThrottlingPercentage;
            DownloadOnlyHeaders = p_DownloadOnlyHeaders;
        }
        /// <summary>
        /// The date filters are first set to empty and then replaced by the arguments, so passing
        /// null leaves them null rather than empty.
        /// </summary>
        public DownloadParams(Int64 p_ThrottlingBPS, float p_ThrottlingPercentage, bool p_DownloadOnlyHeaders, string p_FromFilterDate, string p_ToFilterDate) 
        {
            FromFilterDate = string.Empty;
            ToFilterDate = string.Empty;
            IsDownloadAll_MAIL = true;
            Domain = string.Empty;
            Throttlingkbps = p_ThrottlingBPS;
            ThrottlingPercentage = p_ThrottlingPercentage;
            DownloadOnlyHeaders = p_DownloadOnlyHeaders;
            FromFilterDate = p_FromFilterDate;
            ToFilterDate = p_ToFilterDate;
        }
         /// <summary>
         /// Constructure for Demo Version
         /// </summary>
        public DownloadParams(Int64 p_ThrottlingBPS, float p_ThrottlingPercentage, bool p_DownloadOnlyHeaders, string p_FromFilterDate, string p_ToFilterDate, ArrayList p_UserList, DocumentFormat p_DocFormat, ItemDownloadlimit p_demolimit) 
        {
            FromFilterDate = string.Empty;
            ToFilterDate = string.Empty;
            IsDownloadAll_MAIL = true;
            Domain = string.Empty;
            Throttlingkbps = p_ThrottlingBPS;
            ThrottlingPercentage = p_ThrottlingPercentage;
            DownloadOnlyHeaders = p_DownloadOnlyHeaders;
            FromFilterDate = p_FromFilterDate;
            ToFilterDate = p_ToFilterDate;
            UserList = p_UserList;
            DocumentFormat = p_DocFormat;
            demolimit = p_demolimit;
        }
        #endregion  

    }
    /// <summary>
    /// One time window with its own throttling figures. The array ThrottleValueList holds several
    /// of these, read when IsUseTimeSloatThrottleList is true.
    /// </summary>
    [Serializable]
    public class ThrottleOptions
    {
       public DateTime StartTime;
       public DateTime EndTime;
        public Int64 Throttlingkbps;
        public float ThrottlingPercentage; //% of Bandwidth
    }
    /// <summary>
    /// Every format is a free-form string and null by default.
    /// </summary>
    [Serializable]
    public class DocumentFormat
    {
        public string DefaultFormat;
        public string PresentationFormat;
        public string PDFFormat;
        public string DrawingFormat;
        public string SpreadsheetFormat;
        public string DocFormat;
    }

    /// <summary>
    /// Each limit is an int that defaults to 0 until assigned.
    /// </summary>
    [Serializable]
    public class ItemDownloadlimit
    {
        public int Maildemolimit;
        public int Contactdemolimit;
        public int Docdemolimit;
        public int Calendardemolimit;
        public int Taskdemolimit;
        public int Journaldemolimit;
        public int Perfolderdemolimit;
    }

    /// <summary>
    /// Extends the download settings with reading flags; the flags default to true, except
    /// ReadVersions.
    /// </summary>
    [Serializable]
    public class SPDownloadParam : DownloadParams
    {
        public bool ReadVersions;
        public bool ReadSubSites;
        public bool ReadDocLib;
        public bool ReadList;
        public bool ReadWebPages;
        public bool ReadAnnoucement;
        public uint VersionNumbers;
        /// <summary>
        /// Runs DownloadParams() first, so the date filters and Domain are empty strings and
        /// IsDownloadAll_MAIL is true. ReadVersions stays false and VersionNumbers stays 0.
        /// </summary>
        public SPDownloadParam() 
        {
            ReadSubSites = true;
            ReadDocLib = true;
            ReadList = true;
            ReadWebPages = true;
            ReadAnnoucement = true;
        }
       
    }
    #endregion
      
}

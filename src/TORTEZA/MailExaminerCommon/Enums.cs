/*
 * Declares the shared enumerations used to pick modes, hash kinds, mail servers, tree nodes,
 * export kinds, report formats, scan depth and date filters. Some enums give more than one name to
 * the same value, so they compare by number, and the name ToString returns for such a value may be
 * any of its aliases.
 */
namespace TORTEZA.MailExaminerCommon
{
    public enum Mode
    {
        Object = 0,
        ObjectAndEmlFile = 1,
        // The readers' own names of "also write the mail as .eml"
        ACTUAL_MODE = ObjectAndEmlFile, EML = ObjectAndEmlFile, SAVE = ObjectAndEmlFile, PST = ObjectAndEmlFile, Export = ObjectAndEmlFile,
        /// <summary>
        /// Recent is set to 2 explicitly, so the alias names above, which all equal 1, do not shift
        /// it; parsing "EML" or "PST" gives 1.
        /// </summary>
        Recent = 2
    }

    public enum enum_hash
    {
        md5 = 0,
        SHA1 = 1,
        SHA256 = 2
    }

    public enum ServerType
    {
        GmailIMAP = 0,
        GmailPOP3 = 1,
        YahooIMAP = 2,
        YahooPOP3 = 3,
    }

    public enum NodeType
    {
        VMFileNode = 0,
        FileNode = 1,
        Mailbox = 2,
        Folder = 3
    }

    public enum Node
    {
        Image_Anonymous_Proxy = 0,
        Image_Hop_Server = 1,
        Image_Source_IP = 2,
        Image_Destination_IP = 3,
    }

    public enum EncryptionMethods
    {
        OpenPGP,
        SMIME,
        SMIME_Encoded,
        /// <summary>
        /// None gets the implicit value 3, after OpenPGP 0, SMIME 1 and SMIME_Encoded 2, so the
        /// default value of this enum is OpenPGP, not None.
        /// </summary>
        None
    }

    public enum exportType
    {
        Mail,
        Contact,
        Calender,
        Task,
        StikyNote,
        Journal,
        /// <summary>
        /// All is the plain value 6, not a combination of the other members, so it is found only by
        /// an equality test.
        /// </summary>
        All,
        Document,
        Chat,
        Call,
        SMS
    }

    public enum m_ReportFormat
    {
        CSV = 0,
        PDF = 1
    }

    public enum ScanType
    {
        QuickScan = 0,
        AdvanceScan = 1,
        DeepScan = 2,
        /// <summary>
        /// These three names all equal AdvanceScan, which is 1; ScanAll needs its explicit 3,
        /// because without it ScanAll would follow the last alias as 2 and collide with DeepScan.
        /// </summary>
        ADVANCESCAN = AdvanceScan, ADVANCE_SCAN = AdvanceScan, ADVANCE = AdvanceScan,
        ScanAll = 3
    }

    public enum ReportType
    {
        MigrationReport = 0,
        FailureReport = 1,
        NameChangeReport = 2
    }

    public enum DateTimeFilterMode
    {
        DATETIME,
        DATE,
        NONE
    }

    public enum DateFilterType
    {
        CreationDateTime = 0,
        ModificationDateTime = 1,
        None = 2
    }

    public enum UserStatus
    {
        Active = 0,
        Inactive = 1,
        NotRagistered = 2
    }

    /// <summary>
    /// ExchangeVersion enum
    /// </summary>
    public enum ExchangeVersion
    {
        /// <summary>
        /// Each Description attribute holds the year as text and is read through reflection; the
        /// member values themselves run from 0 for EXCHANGE2000 to 5 for EXCHANGE2016.
        /// </summary>
        [System.ComponentModel.Description("2000")]
        EXCHANGE2000 = 0,

        [System.ComponentModel.Description("2003")]
        EXCHANGE2003,

        [System.ComponentModel.Description("2007")]
        EXCHANGE2007,

        [System.ComponentModel.Description("2010")]
        EXCHANGE2010,

        [System.ComponentModel.Description("2013")]
        EXCHANGE2013,

        [System.ComponentModel.Description("2016")]
        EXCHANGE2016,
    }

    public enum ObjectItemType
    {
        Mail = 0,
        Attachment
    }
}

/*
 * Holds the MHT writer's shared settings as static string fields: a logger, folder and file names,
 * property XML file names with attribute names, content-ID prefixes, and fixed error message
 * texts. None is readonly or const, so any code can reassign a value at run time, and every later
 * reader sees the new value.
 */
using log4net;
using TORTEZA.MailExaminerCommon;
using System.Windows.Forms;
using System.Security;

namespace MHTWriter
{
    static class MessageClass
    {
        #region Fields

        /// <summary>
        /// Created once when the class is first used; log4net returns the same logger for the same
        /// name, so every caller logs through this one instance.
        /// </summary>
        internal static ILog ObjLogger = LogManager.GetLogger("");

        #region BootCamp

        internal static string TempEmlFolderName = "PrinoVexEmlFiles";

        #endregion

        #region Outlook Format

        /// <summary>
        /// These are bare file names with no folder part, so code using them must join each one to
        /// a folder before it can open the file.
        /// </summary>
        internal static string CalendarPropertiesXmlFileName = "CalendarProperties.xml";
        internal static string ContactPropertiesXmlFileName = "ContactProperties.xml";
        internal static string TaskPropertiesXmlFileName = "TaskProperties.xml";
        internal static string JournalPropertiesXmlFileName = "JournalProperties.xml";
        internal static string StickyNotePropertiesXmlFileName = "StickyNoteProperties.xml";

        internal static string Attribute_Name = "Name";
        internal static string Attribute_DisplayName = "DisplayName";
        internal static string Attribute_ShowInPDF = "ShowInPDF";

        #endregion

        internal static string IssueFileFolderName = "BRASATRO";
        /// <summary>
        /// Starts as null and stays null until some code assigns it, so readers must check for null
        /// before using it as a path.
        /// </summary>
        internal static string IssueFilePath = null;

        /// <summary>
        /// Includes the leading dot, so it can be appended straight to a base name; for example,
        /// "Report" becomes "Report.mht".
        /// </summary>
        internal static string FileExtension = ".mht";
        internal static string NoName = "NoName.eml";
        /// <summary>
        /// In MIME, "cid:" is the URI scheme that points to a message part by its Content-ID; the
        /// next prefix differs in case and separator, so the two do not match each other in a
        /// case-sensitive comparison.
        /// </summary>
        internal static string CID = "cid:";
        internal static string ChilkatCID = "CID-";

        internal static string ValueNotSet = "NA";

        /// <summary>
        /// These messages are fixed texts with no format placeholders, so callers must add any path
        /// or item detail themselves.
        /// </summary>
        internal static string ErrMsg_HtmlFormat_Is_Null = "Html format is null.";
        internal static string ErrMsg_DestinationFolderPath_Is_Null = "DestinationFolderPath is null.";
        internal static string ErrMsg_DestFileName_Is_Null = "DestinationFileName is null.";
        internal static string ErrMsg_AppointmentObj_Is_Null = "AppointmentItem object is null.";
        internal static string ErrMsg_TempStoragePath_Is_Null = "Temp storage path is null.";
        internal static string ErrMsg_ContactItemObj_Is_Null = "ContactItem object is null.";
        internal static string ErrMsg_GenericMsgClassObj_Is_Null = "Generic msg class object is null.";
        internal static string ErrMsg_UnableToSaveHtmlFormat_To_File = "Unable to save html format to file";
        internal static string ErrMsg_UnableToCreateEmlFolder = "Unable to create eml folder.";
        internal static string ErrMsg_UnableToCreateEmlFile = "Unable to create eml file.";
        internal static string ErrMsg_UnableToExportFile = "Unable to export file";
        internal static string ErrMsg_SourceFileDoesNotExists = "Source file does not exists";
        internal static string ErrMsg_CalendarToPDFObject_Is_Null = "Calendar to odf object is null.";
        internal static string ErrMsg_ContactToPDFObject_Is_Null = "Contact to pdf object is null.";
        internal static string ErrMsg_TaskToPDFObject_Is_Null = "Task to pdf object is null.";
        internal static string ErrMSG_JournalToPDFObject_Is_Null = "Journal to pdf object is null.";
        internal static string ErrMSG_StickyNoteToPDFObject_Is_Null = "Sticky note to pdf object is null.";
        internal static string ErrMsg_UnableToFindXMLFile = "Unable to find xml file";
        internal static string ErrMsg_FilePath_Is_Long = "FilePath is long. ShortFolderPath not specified.";

        internal static string ErrMsg_MailToPDFObject_Is_Null = "Mail to pdf object is null";
        internal static string ErrMsg_FolderObject_Is_Null = "Folder object is null.";
        internal static string ErrMsg_FolderPath_Is_Null = "Folder path is null.";
        internal static string ErrMsg_FolderCreation_Failed = "Error while creating folder";
        #endregion
    }
}

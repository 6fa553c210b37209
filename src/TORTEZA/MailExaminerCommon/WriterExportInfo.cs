/*
 * Holds what a writer reports for an export: counts of attempted, failed and successful items,
 * plus the source, destination, status, hash and keyword details of one item.
 */
using System.Collections.Generic;

namespace TORTEZA.MailExaminerCommon
{
    public class WriterExportInfo
    {
        /// <summary>
        /// The counters are uint, so they cannot go below zero; a decrement past zero wraps to a
        /// large number unless the code runs in a checked context.
        /// </summary>
        public uint TotalExportCnt;
        public uint FailedExpCnt;
        public uint SuccessExpCnt;

        #region only for .pst & mbox import

        public string Status;
        public string Subject;
        public string ReaderID;
        public string SourceFileName;
        public string ChangedFilePath;
        public string EmlPath;
        public string ExportType;
        public string DestinationFolderPath;
        public bool ExportStatus;
        public string FolderPath;
        public ObjectItemType ObjItemType;
        public string MailUniqueId;
        public string ItemMD5;
        /// <summary>
        /// ID is typed object, so a caller must know its actual type to cast it back.
        /// </summary>
        public object ID;
        public List<string> KeywordList;
        public bool IsKeywordExport;
        public string ExportedKeyword;
        public int MarkAsPrivilageCount;

        #endregion only for .pst & mbox import
    }
}

/*
 * ReaderScanParam exposes a file path, a deserialize path, a reader type and an extra-path list
 * through upper-case properties; ReportDetails carries a report path, source, destination, format
 * and report type as public fields.
 */
using System.Collections;

namespace TORTEZA.MailExaminerCommon
{
    public class ReaderScanParam
    {
        /// <summary>
        /// The two paths are set to null explicitly, and EXTRA_FILE_PATH also starts null, so
        /// callers must create the list before adding to it.
        /// </summary>
        public ReaderScanParam()
        {
            m_strFilePath = null;
            m_strDeSerializeFilePath = null;
        }

        private string m_strFilePath;

        private string m_strDeSerializeFilePath;

        private string m_strReaderType;

        /// <summary>
        /// Non-generic, so elements come back as object.
        /// </summary>
        private ArrayList  m_ExtraPath;

        public ArrayList EXTRA_FILE_PATH
        {
            get { return m_ExtraPath; }
            set { m_ExtraPath = value; }
        }

        public string FILE_PATH
        {
            get { return m_strFilePath; }
            set { m_strFilePath = value; }
        }

        public string DESERIALIZE_FILE_PATH
        {
            get { return m_strDeSerializeFilePath; }
            set { m_strDeSerializeFilePath = value; }
        }

        public string READER_TYPE
        {
            get { return m_strReaderType  ; }
            set { m_strReaderType = value; }
        }
        
    }

    public class ReportDetails
    {
        public string m_reportPath;
        public  string m_Source;
        public  string m_Destination;
        public m_ReportFormat m_format;
         public ReportType m_ReportType;
    }
}

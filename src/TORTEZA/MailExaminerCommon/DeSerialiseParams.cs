namespace TORTEZA.MailExaminerCommon
{
    /// <summary>
    /// Being a struct, this is copied on assignment, so changing a copy does not change the
    /// original; the strings default to null.
    /// </summary>
    public struct DeSerialiseParams
    {
        /// <summary>
        /// It holds xml file path
        /// </summary>
        public string m_strDeserialiseFilePath;

        /// <summary>
        /// It holds source path
        /// </summary>
        public string m_strSourcePath;

        /// <summary>
        /// It holds destination path
        /// </summary>
        public string m_strDestinationPath;

        /// <summary>
        /// It holds MBX/PST type
        /// </summary>
        public string m_strType;
    }
}

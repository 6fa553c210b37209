/*
 * Builds WindowsLiveMailAnalyser readers, either from source and destination paths or from
 * deserialisation parameters. The first three overloads reject a null or empty key with
 * ArgumentNullException before constructing anything. The CreateParam overload does not check the
 * key. It takes the deserialisation route when a deserialise file path is present. Otherwise it
 * needs both a source and a destination path, and returns null if either is missing.
 */
using System;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.MailExaminerCommon;
using SelriVel.WindowsLiveMailReader;
namespace SelriVel.WinDowsLiveMailReader
{
    class WindowsLiveMailFactoryClass : IReaderFactory2
    {
        /// <summary>
        /// The file type argument is not passed on, so this builds the same analyser as the next
        /// overload.
        /// </summary>
        public override IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strFileType, string p_strKey)
        {
            if (string.IsNullOrEmpty(p_strKey))
            {
                throw new System.ArgumentNullException("p_strKey");
            }
            return new WindowsLiveMailAnalyser(p_strSourcePath, p_strDestFolderPath,p_strKey);
        }
        public override IReader CreateInstance(string p_strSourcePath, string p_strDestFolderPath, string p_strKey)
        {
            if (string.IsNullOrEmpty(p_strKey))
            {
                throw new System.ArgumentNullException("p_strKey");
            }
            return new WindowsLiveMailAnalyser(p_strSourcePath, p_strDestFolderPath, p_strKey);
        }
        public override IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strKey)
        {
            if (string.IsNullOrEmpty(p_strKey))
            {
                throw new System.ArgumentNullException("p_strKey");
            }
            return new WindowsLiveMailAnalyser(p_objDeSerialiseParams, p_strKey);           
        }
        /// <summary>
        /// An empty deserialise path means a fresh read from paths, and a non-empty one means
        /// restoring from that file.
        /// </summary>
        public override IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            if (string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDeSerialiseFilePath))
            {
                if (!string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDestinationPath)
                    && !string.IsNullOrEmpty(p_objCreateInstanceParams.m_strSourcePath))
                {
                    // Only this route forwards the extra files path to the analyser.
                    return new WindowsLiveMailAnalyser(p_objCreateInstanceParams.m_strSourcePath,
                        p_objCreateInstanceParams.m_strDestinationPath,
                        p_objCreateInstanceParams.m_ExtraFilesPath,
                        p_strkey);
                }
                else
                    return null;
            }
            // DeSerialiseParams is declared without new, so it is a struct value filled field by
            // field; the file type maps to m_strType.
            DeSerialiseParams objDeSerialiseParams;
            objDeSerialiseParams.m_strDeserialiseFilePath = p_objCreateInstanceParams.m_strDeSerialiseFilePath;
            objDeSerialiseParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
            objDeSerialiseParams.m_strDestinationPath = p_objCreateInstanceParams.m_strDestinationPath;
            objDeSerialiseParams.m_strType = p_objCreateInstanceParams.m_strFileType;
            return new WindowsLiveMailAnalyser(objDeSerialiseParams, p_strkey);
        }
    }
}

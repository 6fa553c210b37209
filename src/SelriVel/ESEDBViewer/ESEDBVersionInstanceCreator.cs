using System;
using PrinoVex.Recovery.Edb;

namespace SelriVel.ESEDBViewer
{
    /// <summary>
    /// Chooses and builds the Edb2007 reader for a database file. Only the "2007" format is
    /// recognised; any other type or page size ends in null.
    /// </summary>
    class ESEDBVersionInstanceCreator
    {
        /// <summary>
        /// Returns null on any failure and never rethrows; errors are logged. A non-empty
        /// deserialise path takes precedence over the source and destination paths.
        /// </summary>
        public Edb2007 CreateInstance(TORTEZA.MailExaminerCommon.CreateParam p_objCreateInstanceParams, string p_strkey)
        {
            EdbEngine.GenerateInstanceParams oInstanceParams = null;
            EdbEngine.IEDBEngine objIEDBEngine = null;
            Edb2007 objIEngine = null;

            try
            {
                oInstanceParams = new EdbEngine.GenerateInstanceParams();
                // In this branch, source, destination and type go only into the deserialise
                // parameters. The top-level fields stay unset, so GenerateInstance skips its first
                // two branches and reaches the deserialise branch.
                if (!string.IsNullOrEmpty(p_objCreateInstanceParams.m_strDeSerialiseFilePath))
                {
                    TORTEZA.MailExaminerCommon.DeSerialiseParams objDeSerialiseParams;
                    objDeSerialiseParams.m_strDeserialiseFilePath = p_objCreateInstanceParams.m_strDeSerialiseFilePath;
                    objDeSerialiseParams.m_strDestinationPath = p_objCreateInstanceParams.m_strDestinationPath;
                    objDeSerialiseParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                    objDeSerialiseParams.m_strType = p_objCreateInstanceParams.m_strFileType;
                    oInstanceParams.m_objDeSerialiseParams = objDeSerialiseParams;
                    oInstanceParams.m_strkey = p_strkey;
                }
                else
                {
                    oInstanceParams.m_strSourcePath = p_objCreateInstanceParams.m_strSourcePath;
                    oInstanceParams.m_DestFolderPath = p_objCreateInstanceParams.m_strDestinationPath;
                    oInstanceParams.m_strFileType = p_objCreateInstanceParams.m_strFileType;
                    oInstanceParams.m_strkey = p_strkey;
                }

                objIEngine = GenerateInstance(oInstanceParams);
            }
            catch (Exception exp1)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.Message + "[CreateInstance:CreateParam]");
                EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.StackTrace.ToString());
            }
            return objIEngine;
        }
        private Edb2007 GenerateInstance(EdbEngine.GenerateInstanceParams p_oInstanceParams)
        {
            Edb2007 objIEngine = null;
            try
            {
                // Branches are tried in order: explicit type, then page size read from the file
                // header, then deserialisation. The first two need both source and destination.
                if ((!string.IsNullOrEmpty(p_oInstanceParams.m_strSourcePath) && !string.IsNullOrEmpty(p_oInstanceParams.m_DestFolderPath)) && !string.IsNullOrEmpty(p_oInstanceParams.m_strFileType))
                {
                    #region open_file_with_type

                    try
                    {
                        if (!string.IsNullOrEmpty(p_oInstanceParams.m_strFileType))
                        {
                            switch (p_oInstanceParams.m_strFileType.ToUpper())
                            {
                                case "2007":
                                    // An explicit "2007" type assumes 8192-byte pages without
                                    // reading the file.
                                    objIEngine = new Edb2007(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, 8192, p_oInstanceParams.m_strkey);
                                    break;
                                default:
                                    // No size is read on this path, so the message always reports
                                    // size 0.
                                    throw new PrinoVex.Recovery.Edb.EdbException((UInt32)EdbErrorCodes.E_EXE_NOT_SUPPORTED_FILE, "Unknown EDB file format with Size " + 0.ToString());
                            }
                        }
                    }
                    catch (Exception exp1)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.Message + "[GenerateInstance:srcPath+DestPath+FileType]");
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.StackTrace.ToString());
                        return null;
                    }
                    #endregion

                }
                else if (!string.IsNullOrEmpty(p_oInstanceParams.m_strSourcePath) && !string.IsNullOrEmpty(p_oInstanceParams.m_DestFolderPath))
                {
                    #region open_file_without_type

                    try
                    {
                        int p_iPageSize = 0;
                        // The header value is taken as the page size. Only 8192 is accepted, and
                        // it selects the 2007 reader.
                        p_iPageSize = EdbHelper.ReadFileHeader(p_oInstanceParams.m_strSourcePath);
                        switch (p_iPageSize)
                        {
                            case 8192:

                                objIEngine = new Edb2007(p_oInstanceParams.m_strSourcePath, p_oInstanceParams.m_DestFolderPath, p_iPageSize, p_oInstanceParams.m_strkey);
                                EdbEngine.ObjectHolder.m_objLogFile.Info("Exchange version : 2007");
                                break;
                            default:
                                throw new PrinoVex.Recovery.Edb.EdbException((UInt32)EdbErrorCodes.E_EXE_NOT_SUPPORTED_FILE, "Unknown EDB file format with Size " + p_iPageSize.ToString());
                        }
                    }
                    catch (Exception exp1)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.Message + "[GenerateInstance:srcPath+destPath]");
                        EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.StackTrace.ToString());
                        return null;
                    }
                    #endregion
                }
                else if (!string.IsNullOrEmpty(p_oInstanceParams.m_objDeSerialiseParams.m_strDeserialiseFilePath))
                {
                    // A deserialise path with no type matches no branch, so null is returned
                    // without any log entry.
                    if (!string.IsNullOrEmpty(p_oInstanceParams.m_objDeSerialiseParams.m_strType))
                    {
                        #region DeSerialise_file_with_type
                        try
                        {
                            if (!string.IsNullOrEmpty(p_oInstanceParams.m_objDeSerialiseParams.m_strType))
                            {
                                switch (p_oInstanceParams.m_objDeSerialiseParams.m_strType.ToUpper())
                                {
                                    case "2007":
                                        objIEngine = new Edb2007(p_oInstanceParams.m_objDeSerialiseParams, 8192, p_oInstanceParams.m_strkey);
                                        break;
                                    default:
                                        throw new PrinoVex.Recovery.Edb.EdbException((UInt32)EdbErrorCodes.E_EXE_NOT_SUPPORTED_FILE, "Unknown EDB file format with Size " + 0.ToString());
                                }
                            }
                        }
                        catch (System.Exception exp1)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.Message + "[GenerateInstance:DeSerialiseParams]");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.StackTrace.ToString());
                            return null;
                        }
                        #endregion                       
                    }
                }
            }
            catch (System.Exception exp1)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.Message + "[GenerateInstance]");
                EdbEngine.ObjectHolder.m_objLogFile.Error(exp1.StackTrace.ToString());
            }
            // objIEngine stays null on every failure path, including the unsupported-format throws
            // caught above.
            return objIEngine;
        }
    }
}

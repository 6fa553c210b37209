using System;


namespace PrinoVex.Recovery.Edb
{
    enum enmMessageRecoveryAs
    {
        RECOVER_AS_EML = 0,
        RECOVER_AS_EDB_MESSAGE_OBJ = 1
    }

    /// <summary>
    /// The offsets and lengths are signed so they match the long positions used by FileStream.
    /// </summary>
    struct ProcessAdvanceScanParams
    {
        public bool IsPublicFolder;
        public Int64 EdbFileOffset;
        public Int64 EdbFileLength;
        public Int64 StmFileOffset;
        public Int64 StmFileLength;
    }
    enum enmMessageRecoveryStatus
    {
        UNINTIALIZED = 0,
        INITIALIZING = 1,
        COMPLETE = 2
    }
}

/*
 * Serializable bag of document and version IDs, service-account and customer credentials, storage
 * names and chunk-upload fields. Both constructors set every string field to empty except ItemID,
 * which stays null; DocID and DocVersionID are set only by the two-argument constructor and are
 * otherwise 0.
 */
using System;
namespace TORTEZA.MailExaminerCommon
{
    [Serializable]
    public class POCParam
    {
        public POCParam()
        {
            ServiceAccountEmail = string.Empty;
            
            GoogleDeveloperAppName = string.Empty;
            ServiceAccountP12Pass = string.Empty;

            MessageID = string.Empty;

            ReaderId = string.Empty;

            FolderId = string.Empty;

            UserEmailAddress = string.Empty;

            UserId = string.Empty;

            DeviceId = string.Empty;

            CustId = string.Empty;

            BucketName = string.Empty;

            VaultName = string.Empty;

            CustSecretKey = string.Empty;

            CustKey = string.Empty;

            CustEncrypt = string.Empty;

            EncryptionKey = "";
            ErrorMd5 = "";
            O365Admin = string.Empty;
            O365Pass = string.Empty;
        }

        /// <summary>
        /// Repeats the defaults of the parameterless constructor instead of chaining to it, so a
        /// new string field must be defaulted in both.
        /// </summary>
        public POCParam (long p_DocID, long p_DocVersionID)
        {
            ServiceAccountEmail = string.Empty;
            
            GoogleDeveloperAppName = string.Empty;
            ServiceAccountP12Pass = string.Empty;

            MessageID = string.Empty;

            ReaderId = string.Empty;

            FolderId = string.Empty;

            UserEmailAddress = string.Empty;

            UserId = string.Empty;

            DeviceId = string.Empty;

            CustId = string.Empty;

            BucketName = string.Empty;

            VaultName = string.Empty;

            CustSecretKey = string.Empty;

            CustKey = string.Empty;

            CustEncrypt = string.Empty;

            EncryptionKey = "";
            ErrorMd5 = "";
            O365Admin = string.Empty;
            O365Pass = string.Empty;

            DocID = p_DocID;

            DocVersionID = p_DocVersionID;
        }

        public long DocVersionID;
        public long DocID;
        public int DocStorageType;
        public string ItemID;
        
        public string ServiceAccountEmail;
        /// <summary>
        /// No constructor sets this array, so it starts null; numeric and boolean fields start at 0
        /// and false.
        /// </summary>
        public byte[] ServiceAccountP12Key;
        
        public string GoogleDeveloperAppName;
        public string ServiceAccountP12Pass;

        public string MessageID;
        
        public string ReaderId;

        public string FolderId;

        public string UserEmailAddress;
        public string UserId;

        public string DeviceId;

        public string CustId;
        public string BucketName;
        public string VaultName;
        public string CustSecretKey;
        public string CustKey;
        public string CustEncrypt;
        /// <summary>
        /// A per-instance long, separate from the static FileProtection.ChunkSize.
        /// </summary>
        public long ChunkSize;
        public long SeqNo;
        public bool IsChunkUploadFailRead;
        public bool IsChunkUploadFailedBeforSend;
        public string EncryptionKey;
        public string ErrorMd5;
        public bool isCloudBackup;

       
        public string O365Admin;
        public string O365Pass;
    } 
}

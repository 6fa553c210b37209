using System;
using System.Linq;
using Logger;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Document chunk.
    /// </summary>
    [Serializable()]
    public class DocumentChunk
    {
        /// <summary>
        /// Contains document account details.
        /// </summary>
        public FolderID FolderID;
        /// <summary>
        /// Source path of the file.
        /// </summary>
        public string SourcePath;
        /// <summary>
        /// Destination path of the file.
        /// </summary>
        public string DestinationPath;
        /// <summary>
        /// Temporary path of the file.
        /// </summary>
        public string TempFilePath;
        /// <summary>
        /// Unique document ID.
        /// </summary>
        public DocumentID DocumentID;
        /// <summary>
        /// Unique file ID.
        /// </summary>
        public string FileID;
        /// <summary>
        /// Start offset from the chunk.
        /// </summary>
        public Int64 StartOffset;
        /// <summary>
        /// End offset from the chunk.
        /// </summary>
        public Int64 EndOffset;
        /// <summary>
        /// Size of the chunk file.
        /// </summary>
        public Int64? SourceFileSize;
        /// <summary>
        /// Indicates whether encountered EOF or not.
        /// </summary>
        public bool IsEOF;
        /// <summary>
        /// chunked file data.
        /// </summary>
        public byte[] FileData;
        /// <summary>
        /// chunk index value.
        /// </summary>
        public int ChunkIndex;

        /// <summary>
        /// Default constructor.
        /// </summary>
        public DocumentChunk()
        {
            // SourceFileSize is nullable but starts at 0, not null.
            this.FolderID = null;
            this.SourcePath = null;
            this.DestinationPath = null;
            this.TempFilePath = null;
            this.DocumentID = null;
            this.FileID = null;
            this.StartOffset = 0;
            // StartOffset and EndOffset both start at 0, and ChunkIndex also starts at 0.
            this.EndOffset = 0;
            this.SourceFileSize = 0;
            this.IsEOF = false;
            // FileData stays null until a caller fills the chunk.
            this.FileData = null;
            this.ChunkIndex = 0;
        }
    }
}

/*
 * Describes partitions, folders and files found on storage, and the settings passed to readers,
 * scans and searches, as enums and plain property classes. FolderID and FileID build string keys
 * from a reader ID and node numbers, and the serializable records hold paths, timestamps and lists
 * of offsets and sizes. ObjectConverter turns any [Serializable] object into one comma-separated
 * line of source path, lower-cased type name and hex-encoded BinaryFormatter bytes, and turns that
 * line back into an object. EDBFile copies a SysFile and adds the path and extents of a matching
 * file whose name ends in stm.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using System.Runtime.InteropServices;
using System.Threading;


namespace TORTEZA
{
    namespace FileSystemItems
    {
        /// <summary>
        /// Holds different type of file system type.
        /// </summary>
        public enum FileSystemType
        {
            NTFS,
            FAT32
        }

        /// <summary>
        /// define different type of attributes in file
        /// </summary>
        public enum ATTRIBUTES
        {
            /// <summary>
            /// Values are explicit, stepping by 0x10 apart from DATA at 0x80, so casting a raw
            /// integer to ATTRIBUTES only matches a name for these four values.
            /// </summary>
            STANDARD_INFO = 0x10,

            ATTR_LIST = 0x20,

            FILE_NAME = 0x30,

            DATA = 0x80
        }

        public enum StorageType
        {
            E01,
            VMWARE,
            HDD,
            VHD,
            PENDRIVE
        }

        /// <summary>
        /// Defines Search Filters.
        /// </summary>
        public enum SearchFilterType
        {
            None,
            Created,
            Modified,
            LastAccess
        }

        public enum ScanType
        {
            Quick,
            Advance
        }

        /// <summary>
        /// Scan mode indicates file or object scan result
        /// </summary>
        [Serializable]
        public enum SCAN_MODE
        {
            Object,
            ObjectAndFile
        }

        /// <summary>
        /// Filter
        /// </summary>
        [Serializable]
        public struct SCAN_FILTER
        {
            /// <summary>
            /// Scan for .EDB index file
            /// </summary>
            public bool EDB;
            /// <summary>
            /// Scan for .EML
            /// </summary>
            public bool EML;
            /// <summary>
            /// Scan for .EMLX
            /// </summary>
            public bool EMLX;
            /// <summary>
            /// Scan for .MSG
            /// </summary>
            public bool MSG;
            /// <summary>
            /// Scan for .DBX
            /// </summary>
            public bool DBX;
            /// <summary>
            /// Scan for .NSF
            /// </summary>
            public bool NSF;
            /// <summary>
            /// Scan for .OLM
            /// </summary>
            public bool OLM;
            /// <summary>
            /// Scan for .BAT
            /// </summary>
            public bool BAT;
            /// <summary>
            /// Scan for .PST
            /// </summary>
            public bool PST;
            /// <summary>
            /// Scan for .OST
            /// </summary>
            public bool OST;
            /// <summary>
            /// Scan for .MBOX
            /// </summary>
            public bool MBOX;

            /// <summary>
            /// ALL is stored beside the per-extension flags, and nothing in this struct links them:
            /// setting ALL leaves EDB, PST and the rest false unless they are set too. As a struct,
            /// it is copied on every assignment.
            /// </summary>
            public bool ALL;
        }

        /// <summary>
        /// Stateless converter whose line format is path, type and hex, separated by commas. Only
        /// types marked [Serializable] survive the trip; for any other type BinaryFormatter throws,
        /// the exception is swallowed and the result is null, so callers see null instead of an
        /// error.
        /// </summary>
        public class ObjectConverter
        {
            /// <summary>
            /// Returns serialise string
            /// </summary>
            /// <param name="p_strSourceFilePath"></param>
            /// <param name="p_Object"></param>
            /// <returns></returns>
            public string ObjectToString(string p_strSourceFilePath, Object p_Object)
            {
                string _strString = null;
                string _strObjectType = null;
                string _strObject = null;
                MemoryStream _msObject = null;
                BinaryFormatter _bfObject = null;
                byte[] _btData = null;

                // Null is the sole failure signal here: this early exit and every exception caught
                // below both end in a null return.
                if (null == p_Object || string.IsNullOrEmpty(p_strSourceFilePath))
                {
                    return _strString;
                }

                try
                {

                    //source file path shoul not contain space
                    p_strSourceFilePath = p_strSourceFilePath.Replace(" ", "%20");
                    // Spaces in the path become %20 just above, but commas are left as they are,
                    // so a path holding a comma would make GetSourceFilePath, which cuts at the
                    // first comma, return only part of it. The type name is lower-cased, e.g.
                    // TORTEZA.FileSystemItems.SysFile becomes torteza.filesystemitems.sysfile, and
                    // StringToObject never reads it back.
                    _strObjectType = (p_Object).GetType().ToString().ToLower();

                    _msObject = new MemoryStream();
                    _bfObject = new BinaryFormatter();
                    //convert into stream
                    _bfObject.Serialize(_msObject, p_Object);

                    //read from strem and store in byte array
                    _msObject.Position = 0;
                    // Serialize leaves the position at the end, hence the rewind above; the buffer
                    // is sized from the stream length cast to int, so the whole serialized image
                    // is read in one call.
                    _btData = new Byte[_msObject.Length];
                    _msObject.Read(_btData, 0, (int)_msObject.Length);

                    //convert into hex string
                    _strObject = BitConverter.ToString(_btData).Replace("-", string.Empty);

                    // Example: path C:\Mail Box\a.pst and a SysFile give
                    // C:\Mail%20Box\a.pst,torteza.filesystemitems.sysfile, followed by two
                    // upper-case hex digits per serialized byte with BitConverter's dashes
                    // removed, so the hex part never contains a comma.
                    _strString = p_strSourceFilePath + "," + _strObjectType + "," + _strObject;
                }
                catch (System.Exception)
                { }

                return _strString;
            }

            /// <summary>
            /// return de-serialize object
            /// </summary>
            /// <param name="p_String"></param>
            /// <returns></returns>
            public Object StringToObject(string p_String)
            {
                string _strObject;
                MemoryStream _msObject = null;
                BinaryFormatter _bfObject = null;
                byte[] _btData;
                object _objreturn = null;

                // Null or empty input returns null, the same value any failure in the try block
                // produces, so a null result cannot tell bad input from a deserialization error.
                if (string.IsNullOrEmpty(p_String))
                {
                    return _objreturn;
                }

                try
                {
                    // Only the text after the last comma is used. The hex part never contains a
                    // comma, so this isolates it even if the path holds commas; a string with no
                    // comma makes LastIndexOf return -1, and Substring(0) then treats the whole
                    // string as hex.
                    _strObject = p_String.Substring(p_String.LastIndexOf(",") + 1);
                    _btData = HexStringToByteArray(_strObject);

                    _msObject = new MemoryStream(_btData);
                    _bfObject = new BinaryFormatter();
                    // Deserialize rebuilds whatever type the bytes describe; any exception, such
                    // as on bytes that do not form a valid serialized image, is swallowed and null
                    // is returned.
                    _objreturn = _bfObject.Deserialize(_msObject);

                }
                catch (System.Exception)
                { }

                return _objreturn;
            }

            /// <summary>
            /// Returns SourceFile path
            /// </summary>
            /// <param name="p_String"></param>
            /// <returns></returns>
            public string GetSourceFilePath(string p_String)
            {
                // Null or empty input returns an empty string rather than null, unlike the two
                // methods above.
                if (string.IsNullOrEmpty(p_String))
                {
                    return string.Empty;
                }

                // Returns everything before the first comma, still carrying %20 where the path had
                // spaces, since ObjectToString's replacement is not undone. The input must contain
                // a comma: otherwise IndexOf returns -1 and Substring throws
                // ArgumentOutOfRangeException, which nothing here catches.
                return p_String.Substring(0, p_String.IndexOf(","));
            }


            //converts hex string to byte array
            private byte[] HexStringToByteArray(string Hex)
            {
                // Two hex characters make one byte, so the array holds Length / 2 bytes; an odd
                // final character is dropped, because reading its missing partner throws and the
                // catch below ends the loop.
                byte[] bytes = new byte[Hex.Length / 2];
                // Indexed by the upper-cased character minus '0': digits land on indexes 0 to 9,
                // 'A' to 'F' on 17 to 22, and the seven zeros between them cover the characters
                // from ':' to '@'.
                int[] HexValue = new int[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07,
                                0x08, 0x09, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                0x00, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };

                // A character below '0' or above 'F' indexes past an end of the table and throws;
                // the catch stops conversion there, leaving that byte and all later ones zero, and
                // the partial array is still returned. Characters from ':' to '@' do not throw and
                // decode as zero.
                try
                {
                    int j = 0;
                    for (int i = 0; i < Hex.Length; i += 2)
                    {
                        // Example: "4f" gives indexes 4 and 22 after upper-casing, values 0x4 and
                        // 0xF, and (0x4 << 4) | 0xF = 0x4F, i.e. 79.
                        bytes[j] = (byte)((HexValue[Char.ToUpper(Hex[i + 0]) - '0'] << 4) |
                                          (HexValue[Char.ToUpper(Hex[i + 1]) - '0']));
                        j++;
                    }
                }
                catch
                { }

                return bytes;
            }
        }

        /// <summary>
        /// Bundles what one save operation needs into a single object: the file to save, a
        /// ManualResetEvent another thread can wait on, the temporary storage path and the saved
        /// file path. It is not [Serializable], so ObjectConverter returns null for it.
        /// </summary>
        public class SaveFileParam
        {
            public SysFile m_objFile;
            public ManualResetEvent m_objDone;
            public string m_strSavedFilePath;
            public string m_strTmpStoragePath;
        }

        /// <summary>
        /// Hold file system reader params
        /// </summary>
        [Serializable]
        public class FileSystemReaderParams
        {
            /// <summary>
            /// The [Serializable] attribute on this and the other record classes is what lets
            /// ObjectConverter's BinaryFormatter write them; the IntPtr members are serialized as
            /// plain numbers, so any handle or pointer they hold has no meaning once read back in
            /// another process.
            /// </summary>
            private string m_strDriveFilePath;
            private string m_strPartitionName;
            private string m_strReaderID;
            private uint m_uintDesiredAccess;
            /// <summary>
            /// Stored as a long, so offsets beyond the int range fit.
            /// </summary>
            private long m_intPartitionStartOffset;
            private uint m_uintSharedMode;
            private IntPtr m_iptrSecurityAttributes;
            private uint m_uintCreationDisposition;
            private uint m_uintFlagsAndAttributes;
            private IntPtr m_iptrTemplateFile;
            /// <summary>
            /// The setter stores the caller's array reference, so later changes to that array show
            /// through this property.
            /// </summary>
            private byte[] m_btBootSectorBlock;

            public string DriveFilePath
            {
                get { return m_strDriveFilePath; }
                set { m_strDriveFilePath = value; }
            }

            public string PartitionName
            {
                get { return m_strPartitionName; }
                set { m_strPartitionName = value; }
            }

            public string ReaderID
            {
                get { return m_strReaderID; }
                set { m_strReaderID = value; }
            }

            public uint DesiredAccess
            {
                get { return m_uintDesiredAccess; }
                set { m_uintDesiredAccess = value; }
            }

            public long PartitionStartOffset
            {
                get { return m_intPartitionStartOffset; }
                set { m_intPartitionStartOffset = value; }
            }

            public uint SharedMode
            {
                get { return m_uintSharedMode; }
                set { m_uintSharedMode = value; }
            }

            public IntPtr SecurityAttributes
            {
                get { return m_iptrSecurityAttributes; }
                set { m_iptrSecurityAttributes = value; }
            }

            public uint CreationDisposition
            {
                get { return m_uintCreationDisposition; }
                set { m_uintCreationDisposition = value; }
            }

            public uint FlagsAndAttributes
            {
                get { return m_uintFlagsAndAttributes; }
                set { m_uintFlagsAndAttributes = value; }
            }

            public IntPtr TemplateFile
            {
                get { return m_iptrTemplateFile; }
                set { m_iptrTemplateFile = value; }
            }

            public byte[] BootSectorBlock
            {
                get { return m_btBootSectorBlock; }
                set { m_btBootSectorBlock = value; }
            }
        }

        [Serializable]
        public class PartitionInfo
        {
            /// <summary>
            /// Every value is set independently and none is derived from another, so callers must
            /// keep them consistent, e.g. 512 BytesPerSectors × 8 SectorsPerCluster = 4096
            /// BytesPerCluster, and OffsetInSectors 2048 × 512 = Offset 1048576.
            /// </summary>
            private string m_strPartitionLabel;
            private FileSystemType m_enmFileSystemType;
            private long m_lngTotalSpace;
            private long m_lngOffset;
            private long m_uiOffsetInSectors;
            private long m_lngBytesPerCluster;
            private long m_lngSectorsPerCluster;
            private long m_lngBytesPerSectors;

            public string PartitionLabel
            {
                get { return m_strPartitionLabel; }
                set { m_strPartitionLabel = value; }
            }

            public FileSystemType FileSystemType
            {
                get { return m_enmFileSystemType; }
                set { m_enmFileSystemType = value; }
            }

            public long BytesPerSectors
            {
                get { return m_lngBytesPerSectors; }
                set { m_lngBytesPerSectors = value; }
            }

            public long SectorsPerCluster
            {
                get { return m_lngSectorsPerCluster; }
                set { m_lngSectorsPerCluster = value; }
            }

            public long BytesPerCluster
            {
                get { return m_lngBytesPerCluster; }
                set { m_lngBytesPerCluster = value; }
            }

            public long TotalSpace
            {
                get { return m_lngTotalSpace; }
                set { m_lngTotalSpace = value; }
            }

            public long OffsetInSectors
            {
                get { return m_uiOffsetInSectors; }
                set { m_uiOffsetInSectors = value; }
            }

            public long Offset
            {
                get { return m_lngOffset; }
                set { m_lngOffset = value; }
            }

            
        }

        [Serializable]
        public class FolderID
        {
            /// <summary>
            /// GetUniqueFolderID joins reader ID and node number with an underscore: reader "R1"
            /// and node 5 give "R1_5". A null reader ID is treated as empty by string.Concat,
            /// giving "_5", so the reader ID must be set for keys from different readers to differ.
            /// </summary>
            private long m_lngFolderNodeNumber;
            private string m_strReaderID;

            /// <summary>
            /// holda fodler id
            /// </summary>
            public long FolderNodeNumber
            {
                get { return m_lngFolderNodeNumber; }
                set { m_lngFolderNodeNumber = value; }
            }

            public string ReaderID
            {
                get { return m_strReaderID; }
                set { m_strReaderID = value; }
            }

            /// <summary>
            /// Returns Unique Folder ID
            /// </summary>
            /// <returns></returns>
            public string GetUniqueFolderID()
            {
                return string.Concat(m_strReaderID, "_", m_lngFolderNodeNumber);
            }
        }

        [Serializable]
        public class FileID
        {
            /// <summary>
            /// GetUniqueFileId prefixes the parent folder's key: with parent "R1_5" and node 42 it
            /// returns "R1_5_42". ParentFolderID must be set first, or the call throws
            /// NullReferenceException.
            /// </summary>
            private long m_lngFileNodeNumber;
            private FolderID m_objParentFolderID;

            /// <summary>
            /// Holds File Id
            /// </summary>
            public long FileNodeNumber
            {
                get { return m_lngFileNodeNumber; }
                set { m_lngFileNodeNumber = value; }
            }

            /// <summary>
            /// Holds fodler id of file node
            /// </summary>
            public FolderID ParentFolderID
            {
                get { return m_objParentFolderID; }
                set { m_objParentFolderID = value; }
            }

            /// <summary>
            /// Returns unique file id
            /// </summary>
            /// <returns></returns>
            public string GetUniqueFileId()
            {
                return string.Concat(m_objParentFolderID.GetUniqueFolderID(), "_", m_lngFileNodeNumber);
            }
        }

        /// <summary>
        /// Hold file system folder
        /// </summary>
        [Serializable]
        public class SysFolder
        {
            private string m_strName;
            private string m_strShortName;
            private string m_strFolderPath;
            /// <summary>
            /// Unlike the FolderID property below, the parent is kept as a bare node number with no
            /// reader ID, so it does not by itself say which reader the parent came from.
            /// </summary>
            private long m_intParentFolderID;

            /// <summary>
            /// Timestamps default to DateTime.MinValue until set.
            /// </summary>
            private DateTime m_dtCreated;
            private DateTime m_dtModified;
            private DateTime m_dtLastAccess;
            private FolderID m_objFolderID;
            private bool m_blDeleted;

            /// <summary>
            /// Holds folder name
            /// </summary>
            public string Name
            {
                get { return m_strName; }
                set { m_strName = value; }
            }

            /// <summary>
            /// Hold parent folder id
            /// </summary>
            public long ParentFolderID
            {
                get { return m_intParentFolderID; }
                set { m_intParentFolderID = value; }
            }

            /// <summary>
            /// Holds folder short name
            /// </summary>
            public string ShortName
            {
                get { return m_strShortName; }
                set { m_strShortName = value; }
            }

            /// <summary>
            /// Holds folder path
            /// </summary>
            public string FolderPath
            {
                get { return m_strFolderPath; }
                set { m_strFolderPath = value; }
            }

            /// <summary>
            /// Holds Create time
            /// </summary>
            public DateTime Created
            {
                get { return m_dtCreated; }
                set { m_dtCreated = value; }
            }

            /// <summary>
            /// Holds Modified Time
            /// </summary>
            public DateTime Modified
            {
                get { return m_dtModified; }
                set { m_dtModified = value; }
            }

            /// <summary>
            /// Holds Last Access Time
            /// </summary>
            public DateTime LastAccess
            {
                get { return m_dtLastAccess; }
                set { m_dtLastAccess = value; }
            }

            /// <summary>
            /// Holds a folder id
            /// </summary>
            public FolderID FolderID
            {
                get { return m_objFolderID; }
                set { m_objFolderID = value; }
            }

            /// <summary>
            /// Holds folder is deleted or not
            /// </summary>
            public bool Deleted
            {
                get { return m_blDeleted; }
                set { m_blDeleted = value; }
            }
        }

        /// <summary>
        /// Hold file system file
        /// </summary>
        [Serializable]
        public class SysFile
        {
            /// <summary>
            /// SysFile has no constructor, so every list starts null and each setter stores the
            /// caller's list by reference; EDBFile's copy constructor therefore shares, rather than
            /// copies, the same lists.
            /// </summary>
            private string m_strName;
            private string m_strShortName;
            private List<string> m_lstFilePath;
            private List<string> m_strParentFolderNames;
            private List<FolderID> m_lstParentFolderIDs;
            private DateTime m_dtCreated;
            private DateTime m_dtModified;
            private DateTime m_dtLastAccess;
            private List<long> m_lstOffsets;
            private List<long> m_lstSizes;
            /// <summary>
            /// SizeOnDisk and ActualSize are stored separately, and neither is computed from Sizes.
            /// </summary>
            private long m_lngSizeOnDisk;
            private long m_lngActualSize;
            private FileID m_objFileID;
            private bool m_blDeleted;
            private bool m_blDataResident;
            /// <summary>
            /// These two members are typed object; if either holds an instance of a type not marked
            /// [Serializable], BinaryFormatter throws while serializing the SysFile and
            /// ObjectConverter returns null.
            /// </summary>
            private object m_objVMReaderStream;
            private object m_objReaderStream;
            private string m_strSavedFilePath;

            public object ReaderStream
            {
                get { return m_objReaderStream; }
                set { m_objReaderStream = value; }
            }

            public object VMReaderStream
            {
                get { return m_objVMReaderStream; }
                set { m_objVMReaderStream = value; }
            }

            public string SavedFilePath
            {
                get { return m_strSavedFilePath; }
                set { m_strSavedFilePath = value; }
            }

            public string Name
            {
                get { return m_strName; }
                set { m_strName = value; }
            }

            public bool Deleted
            {
                get { return m_blDeleted; }
                set { m_blDeleted = value; }
            }

            public bool IsDataResident
            {
                get { return m_blDataResident; }
                set { m_blDataResident = value; }
            }

            public List<FolderID> ParentFolderIDs
            {
                get { return m_lstParentFolderIDs; }
                set { m_lstParentFolderIDs = value; }
            }

            public string ShortName
            {
                get { return m_strShortName; }
                set { m_strShortName = value; }
            }

            public List<string> FilePath
            {
                get { return m_lstFilePath; }
                set { m_lstFilePath = value; }
            }

            public List<string> ParentFolderNames
            {
                get { return m_strParentFolderNames; }
                set { m_strParentFolderNames = value; }
            }

            public DateTime Created
            {
                get { return m_dtCreated; }
                set { m_dtCreated = value; }
            }

            public DateTime Modified
            {
                get { return m_dtModified; }
                set { m_dtModified = value; }
            }

            public DateTime LastAccess
            {
                get { return m_dtLastAccess; }
                set { m_dtLastAccess = value; }
            }

            public List<long> Offsets
            {
                get { return m_lstOffsets; }
                set { m_lstOffsets = value; }
            }

            public List<long> Sizes
            {
                get { return m_lstSizes; }
                set { m_lstSizes = value; }
            }

            public long SizeOnDisk
            {
                get { return m_lngSizeOnDisk; }
                set { m_lngSizeOnDisk = value; }
            }

            public long ActualSize
            {
                get { return m_lngActualSize; }
                set { m_lngActualSize = value; }
            }

            public FileID FileID
            {
                get { return m_objFileID; }
                set { m_objFileID = value; }
            }
        }

        /// <summary>
        /// Hold file system file
        /// </summary>
        [Serializable]
        public class EDBFile : SysFile
        {
            /// <summary>
            /// The stm path and extents are held apart from the inherited Offsets and Sizes, so one
            /// EDBFile can describe the data of two files.
            /// </summary>
            String m_strSTMPath;
            List<long> m_lngSTMOffsets;
            List<long> m_lngSTMSizes;

            /// <summary>
            /// Parameterless constructor
            /// </summary>
            public EDBFile()
                : base()
            {
                // Offsets and Sizes are already null on a new SysFile, so these assignments only
                // restate the default; STMOffsets and STMSizes are left null too.
                STMPath = String.Empty;
                base.Offsets = null;
                base.Sizes = null;
            }

            /// <summary>
            /// Copies each property from the source by reference: the lists and the FileID object
            /// are shared, so changing one record's lists changes the other's. ReaderStream,
            /// VMReaderStream and SavedFilePath are not copied and stay null, and a null source
            /// throws NullReferenceException at the first read.
            /// </summary>
            public EDBFile(SysFile p_objFile)
            {
                base.ActualSize = p_objFile.ActualSize;
                base.Created = p_objFile.Created;
                base.Deleted = p_objFile.Deleted;
                base.FileID = p_objFile.FileID;
                base.FilePath = p_objFile.FilePath;
                base.IsDataResident = p_objFile.IsDataResident;
                base.LastAccess = p_objFile.LastAccess;
                base.Modified = p_objFile.Modified;
                base.Name = p_objFile.Name;
                base.Offsets = p_objFile.Offsets;
                base.ParentFolderIDs = p_objFile.ParentFolderIDs;
                base.ParentFolderNames = p_objFile.ParentFolderNames;
                base.ShortName = p_objFile.ShortName;
                base.SizeOnDisk = p_objFile.SizeOnDisk;
                base.Sizes = p_objFile.Sizes;

                // STMPath starts empty, the value AddStmFileAttributes leaves in place when no
                // path ends in stm.
                STMPath = String.Empty;
                m_lngSTMOffsets = null;
                m_lngSTMSizes = null;
            }

            /// <summary>
            /// Holds stm file path
            /// </summary>
            public string STMPath
            {
                get { return m_strSTMPath; }
                set { m_strSTMPath = value; }
            }

            /// <summary>
            /// Holds stm sizes
            /// </summary>
            public List<long> STMSizes
            {
                get { return m_lngSTMSizes; }
                set { m_lngSTMSizes = value; }
            }

            /// <summary>
            /// Holds stm offset values
            /// </summary>
            public List<long> STMOffsets
            {
                get { return m_lngSTMOffsets; }
                set { m_lngSTMOffsets = value; }
            }

            /// <summary>
            /// Add stm file attributes
            /// </summary>
            /// <param name="p_objFile"></param>
            public void AddStmFileAttributes(SysFile p_objFile)
            {
                // The guard lets through a file whose name ends in stm in any letter case, and
                // also one whose name is null or empty. No dot is required, so "priv1.STM" and
                // "mystm" both pass, while "priv1.edb" returns here.
                if ((null == p_objFile) || (!string.IsNullOrEmpty(p_objFile.Name) && !(p_objFile.Name).ToLower().EndsWith("stm")))
                {
                    return;
                }

                // Takes the first path of the file that ends in stm; FilePath must not be null, or
                // foreach throws. When none matches, STMPath keeps its earlier value, such as the
                // empty string set by the constructors.
                foreach (string stmFilePath in p_objFile.FilePath)
                {
                    if (string.IsNullOrEmpty(stmFilePath) || !(stmFilePath).ToLower().EndsWith("stm"))
                    {
                        continue;
                    }

                    STMPath = stmFilePath;
                    break;
                }

                // The extents are taken even when no stm path was found, and the lists are shared
                // with p_objFile rather than copied.
                STMOffsets = p_objFile.Offsets;
                STMSizes = p_objFile.Sizes;
            }

        }

        /// <summary>
        /// Storage params
        /// </summary>
        public class StorageParams
        {
            /// <summary>
            /// Wraps the reader parameters in one more object; it is not [Serializable], so
            /// ObjectConverter returns null for it.
            /// </summary>
            private FileSystemReaderParams m_objFileSystemReaderParams;

            /// <summary>
            /// holds file system reader params
            /// </summary>
            public FileSystemReaderParams FileSystemReaderParams
            {
                get { return m_objFileSystemReaderParams; }
                set { m_objFileSystemReaderParams = value; }
            }
        }

        /// <summary>
        /// Storage reader params
        /// </summary>
        public class StorageReaderParams
        {
            /// <summary>
            /// Holds a DLL path, a factory class name and an object array of arguments as plain
            /// data; this class loads nothing itself. Parameters is stored by reference, so the
            /// caller's array stays shared.
            /// </summary>
            private string m_strDllPath;
            private string m_strFactoryClassName;
            private object[] m_objParameters;
            private StorageParams m_objStorageParams;
            private ScanType m_enmScanType;

            /// <summary>
            /// holds dll path
            /// </summary>
            public string DllPath
            {
                get { return m_strDllPath; }
                set { m_strDllPath = value; }
            }

            /// <summary>
            /// holds factory class name
            /// </summary>
            public string FactoryClassName
            {
                get { return m_strFactoryClassName; }
                set { m_strFactoryClassName = value; }
            }


            /// <summary>
            /// reader parameters
            /// </summary>
            public object[] Parameters
            {
                get { return m_objParameters; }
                set { m_objParameters = value; }
            }

            /// <summary>
            /// storage params
            /// </summary>
            public StorageParams StorageParams
            {
                get { return m_objStorageParams; }
                set { m_objStorageParams = value; }
            }

            public ScanType ScanType
            {
                get { return m_enmScanType; }
                set { m_enmScanType = value; }
            }
        }

        public class FSReaderScanParams
        {
            /// <summary>
            /// SCAN_FILTER is a struct, so the ScanFilter getter returns a copy and assigning
            /// p.ScanFilter.PST = true does not compile. Copy the value into a local, change its
            /// flags, then assign it back.
            /// </summary>
            private SCAN_FILTER m_stScanFilter;
            private ScanType m_enmScanType;
            private string m_strTmpStoragePath;

            private SCAN_MODE m_enmMode;

            public SCAN_FILTER ScanFilter
            {
                get { return m_stScanFilter; }
                set { m_stScanFilter = value; }
            }

            public SCAN_MODE ScanMode
            {
                get { return m_enmMode; }
                set { m_enmMode = value; }
            }

            public string TmpStoragePath
            {
                get { return m_strTmpStoragePath; }
                set { m_strTmpStoragePath = value; }
            }

            public ScanType ScanType
            {
                get { return m_enmScanType; }
                set { m_enmScanType = value; }
            }
            
        }

        /// <summary>
        /// The constant is compiled into every assembly that uses it, so changing its text needs
        /// those assemblies rebuilt too.
        /// </summary>
        public class CommandObjects
        {
            /// <summary>
            /// Environment variable name
            /// </summary>
            public const string EnvironmentVarName = "Command Line Argument";
        }

        public class SearchReaderParams
        {
            /// <summary>
            /// From and To default to DateTime.MinValue, and nothing here checks that From is not
            /// after To.
            /// </summary>
            private DateTime m_dtFrom;
            private DateTime m_dtTo;
            private string m_strTextToSearch;
            private SearchFilterType m_enmFilterType;
            /// <summary>
            /// FoldersToSearch is typed List&lt;object&gt; and starts null; its items can be of any
            /// type.
            /// </summary>
            private List<object> m_objFoldersToSearch;

            /// <summary>
            /// Text to search
            /// </summary>
            public string TextToSearch
            {
                get { return m_strTextToSearch; }
                set { m_strTextToSearch = value; }
            }

            /// <summary>
            /// Start datetime
            /// </summary>
            public DateTime From
            {
                get { return m_dtFrom; }
                set { m_dtFrom = value; }
            }

            /// <summary>
            /// End datetime
            /// </summary>
            public DateTime To
            {
                get { return m_dtTo; }
                set { m_dtTo = value; }
            }

            /// <summary>
            /// Type of filter to be applied
            /// </summary>
            public SearchFilterType FilterType
            {
                get { return m_enmFilterType; }
                set { m_enmFilterType = value; }
            }

            /// <summary>
            /// List of folders to search
            /// </summary>
            public List<object> FoldersToSearch
            {
                get { return m_objFoldersToSearch; }
                set { m_objFoldersToSearch = value; }
            }
        }

        /// <summary>
        /// Defines Search Filter Items.
        /// </summary>
        public class SearchFilterItems
        {
            /// <summary>
            /// These display strings match the SearchFilterType names except LastAccess, written
            /// here with a space: Enum.Parse on "Last Access" throws, while
            /// SearchFilterType.LastAccess.ToString() gives "LastAccess", so the two must be mapped
            /// explicitly.
            /// </summary>
            public const string None = "None";
            public const string Created = "Created";
            public const string Modified = "Modified";
            public const string LastAccess = "Last Access";
        }


    }
}

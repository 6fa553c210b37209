using log4net;
using System;
using System.Net.Mail;
namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds the attendee information
    /// </summary>
    public struct Attendee
    {
        public string Name;
        public string EmailID;
        public Int16 AttendeeType;
    }
    enum AttendeeType
    {
        Required = 1,
        Optional = 2,
        Resource = 3
    }

    enum FolderTypeDef
    {
        FOLDER_ROOT = 0x0000,
        FOLDER_GENERIC = 0x0001,
        FOLDER_SEARCH = 0x0002,
    }


    enum enmHashMap
    {
        MAIL, JOURNAL, TASK, CALENDAR, CONTACT, NOTE, ALTERNATE
    }

    /// <summary>
    /// The size may be a running total rather than a length; see ExtractEml.
    /// </summary>
    struct F6659Fragment
    {
        internal UInt64 ui64FragmentSize;
        internal UInt64 ui64FragmentOffset;
    }

    struct F3701Fragment
    {
        internal UInt64 ui64FragmentSize;
        internal UInt64 ui64FragmentOffset;
    }

    struct lzfuheader
    {
        public UInt32 cbSize;
        public UInt32 cbRawSize;
        public UInt32 dwMagic;
        public UInt32 dwCRC;
    }


    /// <summary>
    /// The arrays are used as parallel arrays, one entry for each character searched.
    /// </summary>
    public struct SearchCriteria
    {
        public Int16[] i16charsTosearch;
        public bool[] bsearchDir;
        public bool[] bIsUnicodeChar;
        public bool[] bResetPos;
        public Int64[] lPosfound;
    }

    /// <summary>
    /// Custom error codes set the high bit so they do not clash with system error values.
    /// </summary>
    enum EdbErrorCodes : uint
    {
        FILE_COULD_NOT_OPEN = 0xE0000001,
        COPY_OF_HEAD_NOT_FOUND = 0xE0000002,
        ERROR_READING_FILE_HEAD = 0xE0000003,
        INVALID_KEYSIZE_IN_REC = 0xE0000004,
        BRANCH_RECORD_READ_ERROR = 0xE0000005,
        ERROR_READING_COMMON_PAGE = 0xE0000006,
        ERROR_COMPARING_KEYS=0xE0000007,
        TABLE_NOT_FOUND = 0xE0000008,
        SEARCH_KEY_RECORD_NOT_FOUND = 0xE0000009,
        UNKNOWN_FORMAT = 0xE000000A,
        E_EXE_NOT_SUPPORTED_FILE = UNKNOWN_FORMAT,
        MAILBOX_TABLE_NOT_FOUND = 0xE0000033,
        FOLDER_TABLE_NOT_FOUND = 0xE0000065,
        FOLDER_ID_NOT_FOUND = 0xE0000066,
        PARENT_FOLDER_ID_NOT_FOUND = 0xE0000067,
        FOLDER_ID_SIZE_NOT_16 = 0xE0000068,
        FOLDER_VIEW_TABLE_NOT_FOUND = 0xE0000069,
        MESSAGE_TABLE_NOT_FOUND = 0xE0000097,
    }
}

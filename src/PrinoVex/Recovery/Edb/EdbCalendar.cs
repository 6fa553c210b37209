/*
 * Turns one row of recovered database columns into an AppointmentItem held in m_oCalendar. There
 * is one loader per storage layout (SetMessageTableFields_2003, _2007, _2010 and _2013); each
 * creates a fresh item and then sends every column key through a switch. Binary columns arrive
 * either as byte arrays or as hex text, and they are decoded with the helpers here (hex parsing,
 * UTF-16 and ASCII decoding, and an attendee-blob walker built on searchSpecifiedChars and
 * TraverseRecord) or through EdbHelper, EdbAttachment and EdbRecipient. The 2013 loader hands
 * property blobs to SetProperties_2013, which walks fixed-size tag entries and can rename tags
 * through the mailbox's extended-property map. Afterwards AddItemToGlobalHash appends a summary
 * row to a per-folder DataTable kept in the shared ApplicationVariables, and
 * SetPropertiesFromViewTable can later fill gaps from such a row. A loader must run before the
 * other members, because they all read m_oCalendar, which stays null until then.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using EdbEngine;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using SelriVel.ESEDBViewer;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds the loaded item together with loose copies of a few values the item itself does not
    /// carry (folder id, message class text, appointment id, recurrence pattern);
    /// SetDatatableValues reads those copies to build the summary row. Each loader call replaces
    /// m_oCalendar, so one instance always describes the row it loaded most recently.
    /// </summary>
    public class EdbCalendar
    {
        #region Local variables
        /// <summary>
        /// Shared application state. It supplies the per-folder DataTable map used by
        /// AddItemToGlobalHash and the mailbox map read by SetProperties_2013, and it is passed
        /// through to every EdbAttachment lookup.
        /// </summary>
        private ApplicationVariables m_appVariables = null;
        /// <summary>
        /// The item being built. It is null until a SetMessageTableFields method runs, and each
        /// such call replaces it with a new AppointmentItem. The 2007 loader's RecurItem branch may
        /// instead point it at the item owned by another EdbCalendar, so every write after that
        /// lands on the shared item.
        /// </summary>
        public AppointmentItem m_oCalendar = null;
        internal EdbMessageOffset m_edbMessageOffset;
        /// <summary>
        /// Message id copied into every AttachmentOffset and, by the 2013 loader's MessageId case,
        /// into the appointment id. This class only reads it, so it carries whatever was assigned
        /// before loading, or null if nothing was.
        /// </summary>
        internal string m_messageID;
        /// <summary>
        /// Offsets of the attachments loaded for this item. The list is rebuilt from scratch
        /// whenever an attachment column is processed, and only attachments whose lookup returned
        /// an object get an entry.
        /// </summary>
        internal ArrayList m_attachOffsetList;

        /// <summary>
        /// Static, so it is shared by every EdbCalendar: maps a calendar id to the EdbCalendar that
        /// owns it. The 2007 RecurItem branch casts each value it fetches to EdbCalendar, so only
        /// EdbCalendar instances may be stored here.
        /// </summary>
        internal static Hashtable m_hshCalendarMap = new Hashtable();
        /// <summary>
        /// Static map from a recurrence row's Id value to a calendar id. The 2007 RecurItem branch
        /// reads it first and then resolves the result through m_hshCalendarMap.
        /// </summary>
        internal static Hashtable m_hshCalenderItem_RecuMapper = new Hashtable();

        /// <summary>
        /// Public field backing the Attachments property. Both expose the same array, so a write
        /// through either one is seen by the other.
        /// </summary>
        public EdbAttachment[] objCalenderAttachments;

        private string m_strAppointmentId;
        private string m_mailBoxID;
        private string m_strFolderId;
        private string m_strSubject;
        private string m_strLocation;
        private string m_strAllAttendees;
        private string m_strFrom;
        private DateTime m_StartDate;
        private DateTime m_EndDate;
        private string m_strType;
        private string m_strBody;
        private string m_strRtfBody;
        private string m_strDate;
        private EdbRecipient[] m_objTo;
        private EdbRecipient[] m_objCC;
        private EdbRecipient[] m_objBCC;
        private string m_strCategories;
        private int m_iImportance;
        private int m_iRecurrType;
        private string m_strRecurrPattern;
        private string m_strRecurrState;
        private string m_strTimeZone;
        private DateTime m_patternStartDate;
        private DateTime m_patternEndDate;
        private DateTime m_StartTime;
        private DateTime m_EndTime;
        private ArrayList m_arrAttendees;
        #endregion

        #region Properties
        public EdbAttachment[] Attachments
        {
            get
            {
                return objCalenderAttachments;
            }
            internal set
            {
                objCalenderAttachments = value;
            }
        }

        public string strAppointmentId
        {
            get
            {
                return m_strAppointmentId;
            }
            internal set
            {
                m_strAppointmentId = value;
            }
        }

        public string strMailBoxID
        {
            get
            {
                return m_mailBoxID;
            }
            internal set
            {
                m_mailBoxID = value;
            }
        }

        public string strFolderId
        {
            get
            {
                return m_strFolderId;
            }
            internal set
            {
                m_strFolderId = value;
            }
        }

        public string Subject
        {
            get
            {
                return m_strSubject;
            }
            set
            {
                m_strSubject = value;
            }
        }

        public string Location
        {
            get
            {
                return m_strLocation;
            }
            internal set
            {
                m_strLocation = value;
            }
        }

        public string AllAttendees
        {
            get
            {
                return m_strAllAttendees;
            }
            internal set
            {
                m_strAllAttendees = value;
            }
        }

        public string From
        {
            get
            {
                return m_strFrom;
            }
            internal set
            {
                m_strFrom = value;
            }
        }

        public DateTime StartDate
        {
            get
            {
                return m_StartDate;
            }
            set
            {
                m_StartDate = value;
            }
        }
        public DateTime EndDate
        {
            get
            {
                return m_EndDate;
            }
            set
            {
                m_EndDate = value;
            }
        }

        /// <summary>
        /// Copy of the message class text from the S1a column. SetDatatableValues strips NUL
        /// characters from it in place and adds a summary row only when the result trims to
        /// IPM.Calendar or IPM.Appointment.
        /// </summary>
        public string strType
        {
            get
            {
                return m_strType;
            }
            internal set
            {
                m_strType = value;
            }
        }

        public string Body
        {
            get
            {
                return m_strBody;
            }
            internal set
            {
                m_strBody = value;
            }
        }

        /// <summary>
        /// The N1009 branches clear this wrapper copy but put the decoded text on
        /// m_oCalendar.RTFBody, so this property does not hold the loaded RTF.
        /// </summary>
        public string RTFBody
        {
            get
            {
                return m_strRtfBody;
            }
            internal set
            {
                m_strRtfBody = value;
            }
        }

        public string strDate
        {
            get
            {
                return m_strDate;
            }
            internal set
            {
                m_strDate = value;
            }
        }

        public EdbRecipient[] To
        {
            get
            {
                return m_objTo;
            }
            internal set
            {
                m_objTo = value;
            }
        }

        public EdbRecipient[] CC
        {
            get
            {
                return m_objCC;
            }
            internal set
            {
                m_objCC = value;
            }
        }

        public EdbRecipient[] BCC
        {
            get
            {
                return m_objBCC;
            }
            internal set
            {
                m_objBCC = value;
            }
        }

        /// <summary>
        /// Only the 2010 loader writes this copy: first the raw column text, then, for values whose
        /// UTF-8 bytes start with 04 00, the decoded string. The other loaders set only the item's
        /// categories.
        /// </summary>
        public string Categories
        {
            get
            {
                return m_strCategories;
            }
            internal set
            {
                m_strCategories = value;
            }
        }

        /// <summary>
        /// Starts at 1 from the constructor. The loaders never touch it; they set
        /// m_oCalendar.Importance instead, so the two values can differ.
        /// </summary>
        public int Importance
        {
            get
            {
                return m_iImportance;
            }
            set
            {
                m_iImportance = value;
            }
        }

        /// <summary>
        /// The 2003, 2007 and 2010 loaders set this to the parsed recurrence column when that value
        /// lies in 1..4, and to -1 otherwise. The value is then copied onto the item before any
        /// other column is read.
        /// </summary>
        public int RecurrenceType
        {
            get
            {
                return m_iRecurrType;
            }
            internal set
            {
                m_iRecurrType = value;
            }
        }

        public string RecurrencePattern
        {
            get
            {
                return m_strRecurrPattern;
            }
            internal set
            {
                m_strRecurrPattern = value;
            }
        }

        public string RecurrenceState
        {
            get
            {
                return m_strRecurrState;
            }
            internal set
            {
                m_strRecurrState = value;
            }
        }

        public string TimeZone
        {
            get
            {
                return m_strTimeZone;
            }
            internal set
            {
                m_strTimeZone = value;
            }
        }


        public DateTime PatternStartDate
        {
            get
            {
                return m_patternStartDate;
            }
            internal set
            {
                m_patternStartDate = value;
            }
        }
        public DateTime PatternEndDate
        {
            get
            {
                return m_patternEndDate;
            }
            internal set
            {
                m_patternEndDate = value;
            }
        }

        public DateTime StartTime
        {
            get
            {
                return m_StartTime;
            }
            set
            {
                m_StartTime = value;
            }
        }
        public DateTime EndTime
        {
            get
            {
                return m_EndTime;
            }
            set
            {
                m_EndTime = value;
            }
        }

        /// <summary>
        /// Read-only view of m_arrAttendees. Each N67b4 column first sets the list to null.
        /// GetAttendees then allocates an empty list when the blob's count is positive, and the
        /// 2010 loader adds a single fallback attendee only when the list is still null.
        /// </summary>
        public ArrayList Attendees
        {
            get
            {
                return m_arrAttendees;
            }
        }

        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Stores the application state and leaves m_oCalendar null, so a loader must create the
        /// item before any other member that reads it is called. The first two assignments give the
        /// same values the field initializers already gave.
        /// </summary>
        internal EdbCalendar(ApplicationVariables p_appVariables)
        {
            m_appVariables = null;

            m_oCalendar = null;

            m_appVariables = p_appVariables;

            // Sets only this wrapper's Importance. The item's importance comes later from the L26
            // or Importance column.
            Importance = 1;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Encodes the text as UTF-16 little-endian and returns true when the high byte of the
        /// first character, and of the second when there is one, is zero, meaning those characters
        /// lie below U+0100. For "Hi" the bytes are 48 00 69 00: bytes 1 and 3 are zero, so the
        /// result is true. A first character of 0x6948 puts 0x69 in byte 1, so the result is false.
        /// An empty string produces no bytes and returns false.
        /// </summary>
        private bool IsUnicodeEncodingAlternate(string p_strText)
        {
            bool bRetVal = false;
            System.Text.UnicodeEncoding utfObj = new System.Text.UnicodeEncoding();

            try
            {
                // A null argument makes GetBytes throw inside the try, and the method returns
                // false after logging.
                byte[] bytes = utfObj.GetBytes(p_strText);
                if (bytes.Length >= 4 && bytes[1] == 0 && bytes[3] == 0)
                    return true;

                if (bytes.Length < 4 && bytes.Length >= 1 && bytes[1] == 0)
                    return true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return bRetVal;
        }

        /// <summary>
        /// Splits each UTF-16 character into its low and high bytes and reads every byte as a
        /// separate ASCII character. A character 0x6948 yields bytes 48 69 and therefore "Hi"; a
        /// character 0x0041 yields 41 00 and therefore "A" followed by a NUL. Bytes above 0x7F come
        /// out as question marks. When an exception occurs it is logged and the result is an empty
        /// string.
        /// </summary>
        private string ConvertAssciStringFromUnicode(string strUnicode)
        {
            string convertedString = "";
            System.Text.UnicodeEncoding utfObj = new System.Text.UnicodeEncoding();
            System.Text.ASCIIEncoding ascObj = new System.Text.ASCIIEncoding();

            try
            {
                byte[] bytes = utfObj.GetBytes(strUnicode);

                convertedString = ascObj.GetString(bytes);
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return convertedString;
        }

        /// <summary>
        /// Turns hex text into bytes, two digits at a time, after dropping an optional 0x prefix in
        /// either case. "0x1F2A" gives 1F 2A. An odd trailing digit is ignored, so "ABC" gives only
        /// AB. A non-hex pair makes byte.Parse throw a FormatException out to the caller, and a
        /// null text throws on the prefix check.
        /// </summary>
        private static void ParseHexString(string text, out byte[] byteArray)
        {
            byteArray = null;

            if (text.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase))
            {
                text = text.Substring(2);
            }

            // The integer division drops a lone final digit, so the output length is half the text
            // length, rounded down.
            int numberBytes = text.Length / 2;
            byteArray = new byte[numberBytes];
            for (int i = 0; i < numberBytes; i++)
            {
                byteArray[i] = byte.Parse(text.Substring(i * 2, 2),
                  System.Globalization.NumberStyles.HexNumber);
            }
        }

        /// <summary>
        /// True when UTF-8 needs exactly one byte per character, which holds only when every
        /// character is below U+0080. An empty string also gives true, because both counts are
        /// zero.
        /// </summary>
        private static bool IsASCII(string value)
        {
            return Encoding.UTF8.GetByteCount(value) == value.Length;
        }

        /// <summary>
        /// Searches the stream for a sequence of values, one target per array index. Each target is
        /// read either as a little-endian 16-bit unit or as a single byte, and the search moves on
        /// to the next target only after the current one matches. The stream is rewound to position
        /// 0 on entry, so the caller's position is lost; callers that need it save it beforehand. A
        /// match writes the unit's start offset to lPosfound, a miss writes -1 at the current
        /// index, and the result is true only once the last target matches.
        /// </summary>
        private static bool searchSpecifiedChars(ref System.IO.Stream p_memStrm, ref BinaryReader p_binRead, ref SearchCriteria p_searchParam)
        {
            bool bSpecifiedStringFound = false;

            if (p_memStrm == null && p_binRead == null && p_searchParam.bResetPos == null && p_searchParam.i16charsTosearch == null
                && p_searchParam.bsearchDir == null && p_searchParam.bIsUnicodeChar == null &&
                p_searchParam.i16charsTosearch.Length != p_searchParam.bsearchDir.Length &&
                p_searchParam.bsearchDir.Length != p_searchParam.bIsUnicodeChar.Length &&
                p_searchParam.bIsUnicodeChar.Length != p_searchParam.bResetPos.Length)
                return bSpecifiedStringFound;


            // bSeekReset stops a backward search from jumping back to the end again while it is
            // still looking for the same target; a match clears it.
            int intCountStrgcount = 0, iMemSrtPos = 0;
            short upUnicodechar;
            bool bSeekReset = false;

            // One slot per target. Slots for targets not yet reached keep their default 0, so
            // callers should trust only the slots up to the index being searched when the loop
            // stopped.
            p_searchParam.lPosfound = new long[p_searchParam.i16charsTosearch.Length];
            p_memStrm.Position = (long)iMemSrtPos;

            // Runs until the last target matches, the next unit cannot be read, or a backward
            // search nears the start.
            while (intCountStrgcount < p_searchParam.i16charsTosearch.Length)
            {
                // A reset flag combined with forward direction restarts at offset 0. Combined with
                // backward direction, it jumps to two bytes before the end, once per target.
                if (p_searchParam.bResetPos[intCountStrgcount] && p_searchParam.bsearchDir[intCountStrgcount])
                    p_memStrm.Position = 0;
                else if (p_searchParam.bResetPos[intCountStrgcount] && !p_searchParam.bsearchDir[intCountStrgcount] && !bSeekReset)
                {
                    p_memStrm.Seek(-2, SeekOrigin.End);
                    bSeekReset = true;
                }

                // A 16-bit read needs two bytes left. A byte read needs Position + 1 < Length, so
                // the very last byte of the stream is never examined. When neither read is
                // possible, the search stops with false.
                if (p_searchParam.bIsUnicodeChar[intCountStrgcount] && p_memStrm.Position + 2 <= p_memStrm.Length)
                {
                    upUnicodechar = (short)p_binRead.ReadUInt16();
                    iMemSrtPos += 2;
                }
                else if ((!p_searchParam.bIsUnicodeChar[intCountStrgcount]) && p_memStrm.Position + 1 < p_memStrm.Length)
                {
                    upUnicodechar = (short)p_binRead.ReadByte();
                    iMemSrtPos++;
                }
                else
                {
                    bSpecifiedStringFound = false;
                    break;
                }

                // Example: looking for the 16-bit value 0x0040 in bytes 61 00 40 00, the reads at
                // offsets 0 and 1 give 0x0061 and 0x4000, and the read at offset 2 gives 0x0040,
                // so lPosfound[0] becomes 4 - 2 = 2.
                if (upUnicodechar == p_searchParam.i16charsTosearch[intCountStrgcount])
                {
                    if (p_searchParam.bIsUnicodeChar[intCountStrgcount])
                        p_searchParam.lPosfound[intCountStrgcount] = (long)p_memStrm.Position - 2;
                    else
                        p_searchParam.lPosfound[intCountStrgcount] = (long)p_memStrm.Position - 1;

                    bSeekReset = false;
                    if (intCountStrgcount + 1 == p_searchParam.i16charsTosearch.Length)
                    {
                        bSpecifiedStringFound = true;
                        break;
                    }
                    intCountStrgcount++;
                }
                else
                    p_searchParam.lPosfound[intCountStrgcount] = -1;

                // A backward search gives up once the position is within the first three bytes.
                if (!p_searchParam.bsearchDir[intCountStrgcount])
                {
                    if (p_memStrm.Position <= 3)
                        break;
                }

                // After a forward 16-bit read, the position moves back one byte, so the next read
                // starts one byte after this one and every byte offset is tried, not only even
                // ones. A backward 16-bit read steps back three bytes, a net move of one byte
                // toward the start. Single-byte reads leave the position where the read put it.
                if (p_searchParam.bIsUnicodeChar[intCountStrgcount] && p_searchParam.bsearchDir[intCountStrgcount])
                    p_memStrm.Position--;
                else if (p_searchParam.bIsUnicodeChar[intCountStrgcount] && !p_searchParam.bsearchDir[intCountStrgcount] && p_memStrm.Position - 3 > 0)
                    p_memStrm.Position -= 3;

            }

            return bSpecifiedStringFound;

        }

        /// <summary>
        /// Extracts a display name and an e-mail address from one attendee payload cut out by
        /// GetAttendees, choosing the layout by the record flag. Flags 0xD1, 0xB1 and 0x91 use a
        /// name-first layout; 0x18, 0xBB, 0xDB, 0x10 and 0x9B use an address-first layout; any
        /// other flag returns false with both outputs empty. The result becomes true once the
        /// chosen layout's main string has been read, even when no address was found. Every
        /// exception is swallowed, so a damaged record yields empty strings and, if the failure
        /// came early, false.
        /// </summary>
        private static bool TraverseRecord(ref byte[] p_btRec, ref byte p_intFlag, out string p_strName, out string p_strEmail)
        {
            bool p_skipFlag = false;

            p_strName = "";
            p_strEmail = "";

            try
            {
                System.IO.Stream iMemStrm = new System.IO.MemoryStream(p_btRec);
                BinaryReader iMemBinRead = new BinaryReader(iMemStrm);

                #region Name with flags 0xD1, 0xB1, 0x91
                // Name-first layout: a single-byte name, then a 16-bit name, then an address area
                // located by a marker or by a length field.
                if (p_intFlag == (byte)0xD1 || p_intFlag == (byte)0xB1 || p_intFlag == (byte)0x91)
                {
                    byte bUTF = 0;
                    short iUTF = 0;

                    System.Text.StringBuilder bName = new System.Text.StringBuilder();

                    // First name form: single-byte characters up to a zero byte, each widened to
                    // one char, so byte 0x41 becomes 'A'.
                    bUTF = iMemBinRead.ReadByte();
                    while (bUTF != 0 && iMemStrm.Position < iMemStrm.Length)
                    {
                        bName.Append(Char.ConvertFromUtf32((int)bUTF));
                        bUTF = iMemBinRead.ReadByte();
                    }

                    p_strName = bName.ToString();

                    bName.Length = 0;
                    // Second name form: 16-bit units up to a zero unit. It replaces the first name
                    // only when all its characters are below U+0080. An empty second string also
                    // passes that test, so in that case it clears the name.
                    iUTF = (short)iMemBinRead.ReadInt16();
                    while (iUTF != 0 && iMemStrm.Position + 2 <= iMemStrm.Length)
                    {
                        bName.Append((char)iUTF);
                        iUTF = (short)iMemBinRead.ReadInt16();
                    }

                    string p_strTemp = bName.ToString();
                    if (IsASCII(p_strTemp))
                    {
                        p_strName = p_strTemp;
                    }

                    // Success is fixed here, so problems while looking for the address below no
                    // longer change the result.
                    p_skipFlag = true;

                    #region Trying to locate required email address

                    try
                    {
                        // remPos marks the start of the address area, so the fallback below can
                        // measure from it again after the marker path fails.
                        long remPos = iMemBinRead.BaseStream.Position;

                        // If the next unit is not 12, the rest of one 16-bit string is skipped and
                        // the unit after its terminator is read instead. The marker path runs only
                        // when that unit is 12.
                        iUTF = iMemBinRead.ReadInt16();
                        if (iUTF != 12)
                        {
                            while (iUTF != 0 && iMemStrm.Position + 2 <= iMemStrm.Length)
                                iUTF = (short)iMemBinRead.ReadInt16();

                            iUTF = (short)iMemBinRead.ReadInt16();
                        }

                        if (iUTF == 12 && iMemStrm.Position + 2 <= iMemStrm.Length)
                        {
                            // Nine bytes after the 12 marker, the address is read as a 16-bit
                            // string. If it has no @, the string directly after it is tried. The
                            // result is lowercased and cleared if it still has no @, which lets
                            // the fallback run.
                            iMemBinRead.BaseStream.Seek(9, SeekOrigin.Current);

                            bName.Length = 0;
                            iUTF = (short)iMemBinRead.ReadInt16();
                            while (iUTF != 0 && iMemStrm.Position + 2 <= iMemStrm.Length)
                            {
                                bName.Append((char)iUTF);
                                iUTF = (short)iMemBinRead.ReadInt16();
                            }

                            p_strEmail = bName.ToString();
                            // The second string is read from where the first one's terminator left
                            // the reader.
                            if (!p_strEmail.Contains("@"))
                            {
                                bName.Length = 0;
                                iUTF = (short)iMemBinRead.ReadInt16();
                                while (iUTF != 0 && iMemStrm.Position + 2 <= iMemStrm.Length)
                                {
                                    bName.Append((char)iUTF);
                                    iUTF = (short)iMemBinRead.ReadInt16();
                                }

                                p_strEmail = bName.ToString();
                            }

                            p_strEmail = p_strEmail.ToLower();
                            if (!p_strEmail.Contains("@"))
                                p_strEmail = ""; // Let system continue for backtracking.
                        }

                        // Fallback: from remPos + 7 a 16-bit length is read; if it passes the
                        // bound check, that many bytes are skipped and the 16-bit string after
                        // them is taken as the address. Example: with remPos 40 and a length of 10
                        // at offset 47, reading resumes at 49 + 10 = 59. The result is kept only
                        // if it contains @.
                        if (p_strEmail == "" && iMemStrm.Position + 2 <= iMemStrm.Length)
                        {
                            iMemBinRead.BaseStream.Position = remPos;
                            iMemBinRead.BaseStream.Position += 7;

                            int size = iMemBinRead.ReadInt16();
                            if (iMemStrm.Position + size - 2 <= iMemStrm.Length)
                            {
                                iMemBinRead.BaseStream.Position += size;

                                iUTF = (short)iMemBinRead.ReadInt16();
                                bName.Length = 0;
                                while (iUTF != 0 && iMemStrm.Position + 2 <= iMemStrm.Length)
                                {
                                    bName.Append((char)iUTF);
                                    iUTF = (short)iMemBinRead.ReadInt16();
                                }

                                p_strEmail = bName.ToString();

                                if (!p_strEmail.Contains("@"))
                                    p_strEmail = ""; // Let system continue for backtracking.
                            }
                        }
                    }
                    catch (Exception ex) { }
                    #endregion
                }
                #endregion
                #region Email with flags 0x18, 0xBB,0xDB, 0x10
                else if (p_intFlag == (byte)0x18 || p_intFlag == (byte)0xBB || p_intFlag == (byte)0xDB || p_intFlag == (byte)0x10
                    || p_intFlag == (byte)0x9B)
                {
                    // Address-first layout: a 16-bit string up to a zero unit is read and
                    // lowercased as the address.
                    System.Text.StringBuilder bName = new System.Text.StringBuilder();

                    long remPos = iMemBinRead.BaseStream.Position;

                    short bUni16;
                    bUni16 = iMemBinRead.ReadInt16();
                    while (bUni16 != 0 && iMemStrm.Position + 2 <= iMemStrm.Length)
                    {
                        bName.Append((char)bUni16);
                        bUni16 = (short)iMemBinRead.ReadInt16();
                    }

                    p_strEmail = bName.ToString();
                    p_strEmail = p_strEmail.ToLower();

                    #region Trying to locate required address
                    // Two scans for 0x40, the code of @, over the whole record: one as a 16-bit
                    // unit and one as a single byte. Both rewind the stream to 0, so the re-read
                    // below has to seek back to remPos.
                    SearchCriteria searchEmail = new SearchCriteria();
                    searchEmail.i16charsTosearch = new short[1] { 0x40 };
                    searchEmail.bIsUnicodeChar = new bool[1] { true };
                    searchEmail.bsearchDir = new bool[1] { true };
                    searchEmail.bResetPos = new bool[] { false };
                    searchEmail.lPosfound = null;
                    searchSpecifiedChars(ref iMemStrm, ref iMemBinRead, ref searchEmail);

                    SearchCriteria searchDom = new SearchCriteria();
                    searchDom.i16charsTosearch = new short[1] { 0x40 };
                    searchDom.bIsUnicodeChar = new bool[] { false };
                    searchDom.bsearchDir = new bool[] { true };
                    searchDom.bResetPos = new bool[] { false };
                    searchDom.lPosfound = null;
                    searchSpecifiedChars(ref iMemStrm, ref iMemBinRead, ref searchDom);

                    // When the 16-bit reading has no @ but both scans found one somewhere in the
                    // record, the record is read again from remPos as single-byte text up to the
                    // first zero byte, and that lowercased text becomes the address.
                    if (!p_strEmail.Contains("@") && searchEmail.lPosfound[0] != -1 && searchDom.lPosfound[0] != -1)
                    {
                        iMemBinRead.BaseStream.Position = remPos;
                        bName.Length = 0;

                        byte bUTF = iMemBinRead.ReadByte();
                        while (bUTF != 0 && iMemStrm.Position < iMemStrm.Length)
                        {
                            bName.Append(Char.ConvertFromUtf32((int)bUTF));
                            bUTF = iMemBinRead.ReadByte();
                        }

                        p_strEmail = bName.ToString();
                        p_strEmail = p_strEmail.ToLower();
                    }
                    #endregion

                    p_skipFlag = true;
                }
                #endregion
            }
            catch (Exception caught) { }

            return p_skipFlag;
        }

        /// <summary>
        /// Walks an attendee blob and writes the addresses it finds, joined with semicolons, to
        /// m_oCalendar.To. The blob starts with a 16-bit attendee count. The records are reached
        /// either by scanning for the 16-bit value 0x4E4 or by a skip count stored at offset 4;
        /// each record is then cut out by its flag and length and passed to TraverseRecord. Returns
        /// true if at least one record was traversed. An exception leaves To unchanged and returns
        /// the value reached so far.
        /// </summary>
        private bool GetAttendees(ref byte[] p_btData)
        {
            bool bRetVal = false;
            Attendee[] objAttendees = null;

            try
            {
                System.IO.Stream iMemStrm = new System.IO.MemoryStream(p_btData);
                BinaryReader iMemBin = new BinaryReader(iMemStrm);
                // Attendee count. The N67b4 branches skip the blob when its hex starts with 0000,
                // which is exactly the case where this count is zero.
                short iAttendees = iMemBin.ReadInt16();

                short iSpecialRead = iMemBin.ReadInt16();

                #region Special Focused Search
                SearchCriteria schNameEmail = new SearchCriteria();
                // The scan rewinds to offset 0, which discards the two reads above. On a match,
                // reading resumes one byte before the matched unit, where the first record's flag
                // byte is expected.
                schNameEmail.i16charsTosearch = new short[1] { 0x4E4 };
                schNameEmail.bIsUnicodeChar = new bool[] { true };
                schNameEmail.bsearchDir = new bool[] { true };
                schNameEmail.bResetPos = new bool[] { false };
                schNameEmail.lPosfound = null;
                searchSpecifiedChars(ref iMemStrm, ref iMemBin, ref schNameEmail);

                int posFirstMatch = 0;

                if (schNameEmail.lPosfound != null && schNameEmail.lPosfound[0] != -1)
                {
                    posFirstMatch = (int)schNameEmail.lPosfound[0] - 1;

                    iMemBin.BaseStream.Seek(posFirstMatch, SeekOrigin.Begin);
                }
                else if (schNameEmail.lPosfound != null && schNameEmail.lPosfound[0] == -1)
                {
                    iMemStrm.Position = 4;
                    posFirstMatch = iMemBin.ReadInt16() * 4;
                    iMemBin.BaseStream.Seek(posFirstMatch, SeekOrigin.Current);
                }
                #endregion

                // The list is allocated only for a positive count and stays empty here. The 2010
                // loader checks only whether it is non-null to decide on its S8058 fallback.
                if (iAttendees > 0)
                {
                    m_arrAttendees = new ArrayList();
                    objAttendees = new Attendee[iAttendees];
                }

                string strTo = "";
                for (int intCount = 0; intCount < iAttendees; intCount++)
                {
                    // Record header: a flag byte, two skipped bytes, a 16-bit length, then the
                    // record flag. The length counts from the record flag onward, so each branch
                    // subtracts the flag byte and the bytes it skips.
                    byte bFlag = iMemBin.ReadByte();

                    iMemBin.BaseStream.Seek(0x02, SeekOrigin.Current);
                    short iRecLen = iMemBin.ReadInt16();
                    byte bFlagRecFlag = iMemBin.ReadByte();

                    byte[] btRecord = null;

                    #region Name with Email records
                    // Example: with length 20 and flag 0xD1, three bytes are skipped and 20 - 3 -
                    // 1 = 16 payload bytes are read.
                    if (bFlagRecFlag == (byte)0xD1 || bFlagRecFlag == (byte)0xB1)
                    {
                        iMemBin.BaseStream.Seek(0x03, SeekOrigin.Current);
                        btRecord = iMemBin.ReadBytes(iRecLen - 3 - 1);
                    }
                    #endregion
                    #region Email Records
                    else if (bFlagRecFlag == (byte)0xBB || bFlagRecFlag == (byte)0xDB || bFlagRecFlag == (byte)0x10
                        || bFlagRecFlag == (byte)0x9B)
                    {
                        iMemBin.BaseStream.Seek(0x01, SeekOrigin.Current);
                        btRecord = iMemBin.ReadBytes(iRecLen - 1 - 1);
                    }
                    #endregion
                    #region Binary Name and NN3 value records
                    else if (bFlagRecFlag == (byte)0x18)
                    {
                        byte bNextflag = iMemBin.ReadByte();
                        int iPosReads = 1;

                        while (bNextflag != 0)
                        {
                            bNextflag = iMemBin.ReadByte();
                            iPosReads++;
                        }

                        btRecord = iMemBin.ReadBytes(iRecLen - iPosReads - 1);
                    }
                    #endregion
                    #region Name String Record
                    else if (bFlagRecFlag == (byte)0x91)
                    {
                        // For 0x91, two bytes are skipped and length - 3 bytes are read. A flag
                        // outside the listed ones ends the loop, keeping the addresses already
                        // gathered.
                        iMemStrm.Position += 2;
                        btRecord = iMemBin.ReadBytes(iRecLen - 3);
                    }
                    #endregion
                    else
                        break;

                    string p_strName = "";
                    string p_strEmail = "";
                    // Only the address is kept. Each traversed record appends it plus a semicolon
                    // even when the address is empty, so empty entries can sit between semicolons.
                    if (TraverseRecord(ref btRecord, ref bFlagRecFlag, out p_strName, out p_strEmail))
                    {
                        strTo += p_strEmail + ";";
                        bRetVal = true;
                    }
                }

                // TrimEnd removes every trailing semicolon, so trailing empty entries disappear
                // while inner ones remain; for example "a;;b;;" becomes "a;;b".
                if (!string.IsNullOrEmpty(strTo))
                    strTo = strTo.TrimEnd(';');

                // To is overwritten even when nothing was found, in which case it becomes an empty
                // string.
                m_oCalendar.To = strTo;
            }
            catch (Exception ex) { }
            return bRetVal;
        }

        /// <summary>
        /// Builds a new item from a column map keyed by column name, whose first list element per
        /// key is the value. The recurrence type is decided first and copied onto the item. Then
        /// every key goes through the switch inside its own try, so one bad column is logged and
        /// the others still load. p_strTableName only reaches the attachment lookups. Returns true
        /// once the loop finishes, even when individual columns failed.
        /// </summary>
        internal bool SetMessageTableFields_2003(ref System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool bRetVal = false;
            ArrayList alValue = null;
            SysReader2CommanMethods objReader2CommanMethods = null;

            m_oCalendar = new AppointmentItem();
            ((GenericMessageItem)m_oCalendar).m_objIPMClassType = IPMClassType.IPM_Appointment;

            #region Recurrence Type
            // If L81eb exists, its list is used even when it is empty, and L81e8 is consulted only
            // when L81eb is absent. Values 1 to 4 are kept; any other number or an unparsable
            // value gives -1. A present but empty list leaves RecurrenceType at its earlier value,
            // which is 0 for a new instance.
            if (p_dictColVal.TryGetValue("L81eb", out alValue) || p_dictColVal.TryGetValue("L81e8", out alValue))
            {
                if (alValue != null && alValue.Count > 0)
                {
                    try
                    {
                        int iRecType = int.Parse(alValue[0].ToString());

                        if (iRecType >= 1 && iRecType <= 0x04)
                            RecurrenceType = iRecType;
                        else
                            RecurrenceType = -1;
                    }
                    catch (Exception ex)
                    { RecurrenceType = -1; }
                }
            }
            else
                RecurrenceType = -1;
            #endregion

            try
            {
                m_oCalendar.RecurrenceType = RecurrenceType;

                // Keys are handled in the dictionary's enumeration order. Several keys write the
                // same item field (T10c3, T814e and T818a all set Start), so when more than one is
                // present, the one enumerated last wins.
                foreach (string p_strKey in p_dictColVal.Keys)
                {
                    ArrayList p_lstVal = p_dictColVal[p_strKey];
                    try
                    {
                        // A null list or a null first element skips the key. An empty list makes
                        // the index throw, and the per-key catch logs that.
                        if (p_lstVal != null && p_lstVal[0] != null)
                        {
                            switch (p_strKey)
                            {
                                // The stored value is one lower than the item's scale, so the
                                // increment maps 0 to 1, 1 to 2 and 2 to 3.
                                case "L26":
                                    try
                                    {
                                        m_oCalendar.Importance = int.Parse(p_lstVal[0].ToString());
                                        m_oCalendar.Importance++;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "MS80db":
                                    {
                                        try
                                        {
                                            m_oCalendar.Categories = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                // The RTF body column may arrive as a byte array or as hex text. A
                                // byte array is first turned into hex so that both forms go
                                // through the same ParseHexString step, and
                                // EdbHelper.LzfuDecoderVersion2 then produces the text set on the
                                // item. Failures are swallowed without logging and leave the
                                // item's RTFBody as it was.
                                case "N1009":
                                    {
                                        string strRetVal = null;
                                        byte[] p_btCatg = null, btConvertedBody = null;
                                        string p_strCatg = null;

                                        try
                                        {
                                            // The type is compared by its name, so only a value
                                            // whose runtime type is byte[] takes this path.
                                            if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                            {
                                                p_btCatg = ((byte[])p_lstVal[0]);
                                                if (p_btCatg != null)
                                                    strRetVal = System.BitConverter.ToString(p_btCatg).Replace("-", "");
                                            }
                                            else
                                                strRetVal = p_lstVal[0].ToString();

                                            p_strCatg = null;
                                            btConvertedBody = null;
                                            // This clears the wrapper's RTFBody, not the item's.
                                            RTFBody = null;

                                            if (!string.IsNullOrEmpty(strRetVal))
                                            {
                                                ParseHexString(strRetVal, out btConvertedBody);
                                                if (btConvertedBody != null)
                                                    EdbHelper.LzfuDecoderVersion2(btConvertedBody, out p_strCatg);

                                                m_oCalendar.RTFBody = p_strCatg;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        finally
                                        {
                                            strRetVal = null;
                                            p_strCatg = null;
                                            btConvertedBody = null;
                                        }
                                    }
                                    break;
                                // HTML column: a byte array is used as is, hex text is converted
                                // with EdbHelper.HexStringToByteArray, and the bytes are decoded
                                // as ASCII, so every byte above 0x7F becomes a question mark.
                                case "N1013":
                                    {
                                        string strRetVal = null;
                                        byte[] p_btCatg = null;

                                        try
                                        {
                                            if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                p_btCatg = ((byte[])p_lstVal[0]);
                                            else
                                            {
                                                strRetVal = p_lstVal[0].ToString();
                                                p_btCatg = EdbHelper.HexStringToByteArray(strRetVal);
                                            }

                                            System.Text.ASCIIEncoding objEncoding = new ASCIIEncoding();
                                            m_oCalendar.HTMLBody = objEncoding.GetString(p_btCatg);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            strRetVal = null;
                                            p_btCatg = null;
                                        }
                                    }
                                    break;
                                case "N67b0":
                                    strAppointmentId = p_lstVal[0].ToString();
                                    break;
                                // Attachment list column. EdbAttachment.GetAttachmentIds splits it
                                // into ids, and each id is loaded from p_strTableName. The item's
                                // Attachments and m_attachOffsetList are replaced with new lists,
                                // so only this column's attachments remain; an id whose lookup
                                // returns null is logged and skipped. Each offset records the
                                // table, the id, m_messageID and the file name.
                                case "N67b3":
                                    {
                                        ArrayList alLstValue = null;
                                        string p_strAttch = null;
                                        string[] p_straRetVal = null;

                                        try
                                        {
                                            // Fetches the same list as p_lstVal again, by key.
                                            alLstValue = p_dictColVal["N67b3"];
                                            if (alLstValue[0] != null)
                                            {
                                                p_strAttch = alLstValue[0].ToString();
                                                p_straRetVal = null;
                                                // A false result or a null id array leaves the
                                                // item's attachments and the offset list untouched.
                                                if (EdbAttachment.GetAttachmentIds(p_strAttch, out p_straRetVal))
                                                {
                                                    if (p_straRetVal != null)
                                                    {
                                                        ((GenericMessageItem)m_oCalendar).Attachments = new ArrayList();
                                                        m_attachOffsetList = new ArrayList();
                                                        for (int iCount = 0; iCount < p_straRetVal.Length; iCount++)
                                                        {
                                                            TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                                                            // The loaded attachment comes back through the out
                                                            // parameter and stays null when nothing was found.
                                                            EdbAttachment.GetAttachment(p_straRetVal[iCount], false, p_strTableName, out objAttachment, m_appVariables);
                                                            if (objAttachment != null)
                                                            {
                                                                // The id goes into the last of the AttachmentID's
                                                                // five slots; the other four are empty strings.
                                                                objAttachment.Attachment_ID = new AttachmentID("", "", "", "", p_straRetVal[iCount]);
                                                                ((GenericMessageItem)m_oCalendar).Attachments.Add(objAttachment);
                                                                EdbEngine.AttachmentOffset p_attachData
                                                                    = new EdbEngine.AttachmentOffset(p_strTableName,
                                                                        p_straRetVal[iCount], m_messageID, objAttachment.FileName);
                                                                m_attachOffsetList.Add(p_attachData);
                                                            }
                                                            else
                                                                ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        finally
                                        {
                                            alLstValue = null;
                                            p_strAttch = null;
                                            p_straRetVal = null;
                                        }
                                    }
                                    break;
                                // Attendee blob as hex. A value starting with 0000 means an
                                // attendee count of zero and is skipped. Otherwise the hex is
                                // parsed and GetAttendees fills the item's To. m_arrAttendees is
                                // reset to null first, so it reflects only this column.
                                case "N67b4":
                                    {
                                        byte[] btRawData = null;
                                        string strRetVal = null;

                                        try
                                        {
                                            strRetVal = p_lstVal[0].ToString();
                                            m_arrAttendees = null;

                                            if (!strRetVal.StartsWith("0000"))
                                            {
                                                btRawData = null;
                                                ParseHexString(strRetVal, out btRawData);
                                                if (btRawData != null && btRawData.Length != 0)
                                                {
                                                    // The returned flag is not checked; the effect that
                                                    // matters is the item's To and the attendee list.
                                                    GetAttendees(ref btRawData);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            btRawData = null;
                                            strRetVal = null;
                                        }
                                    }
                                    break;
                                // N8136, N818d and N818b all write the item's RecurrenceState, so
                                // the key enumerated last wins.
                                case "N8136":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            if (strRetVal != null)
                                                m_oCalendar.RecurrenceState = strRetVal;
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "N818d":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            if (strRetVal != null)
                                                m_oCalendar.RecurrenceState = strRetVal;
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "N818b":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            if (strRetVal != null)
                                                m_oCalendar.RecurrenceState = strRetVal;
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "Q6748":
                                    // Folder id on the wrapper. AddItemToGlobalHash uses it to
                                    // pick the folder's table.
                                    strFolderId = p_lstVal[0].ToString();
                                    break;
                                // Stores the class both on the wrapper, where SetDatatableValues
                                // reads it, and on the item.
                                case "S1a":
                                    strType = p_lstVal[0].ToString();
                                    m_oCalendar.MessageClass = p_lstVal[0].ToString();
                                    break;
                                // A byte-array body is stored as hex text and not decoded; a
                                // string body is stored as is.
                                case "S1000":
                                    if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                    {
                                        byte[] btCATB = ((byte[])p_lstVal[0]);
                                        if (btCATB != null)
                                            m_oCalendar.Body = System.BitConverter.ToString(btCATB).Replace("-", "");
                                    }
                                    else
                                        m_oCalendar.Body = p_lstVal[0].ToString();
                                    break;

                                // Se1d sets Subject without the encoding check that S70 applies.
                                case "Se1d":
                                    m_oCalendar.Subject = p_lstVal[0].ToString();
                                    break;
                                // The subject is kept as read when its first characters lie below
                                // U+0100. Otherwise ConvertAssciStringFromUnicode splits each wide
                                // character into two single-byte characters. Example: a subject
                                // starting with character 0x6948 becomes text starting with Hi.
                                case "S70":
                                    m_oCalendar.Subject = p_lstVal[0].ToString();
                                    if 
                                        (
                                            !IsUnicodeEncodingAlternate(m_oCalendar.Subject)
                                        )
                                    {
                                        m_oCalendar.Subject = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;

                                // Both location columns follow the S70 rule, and the one
                                // enumerated later wins.
                                case "S810c":
                                    m_oCalendar.Location = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Location)
                                    )
                                    {
                                        m_oCalendar.Location = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;
                                case "S8208":
                                    m_oCalendar.Location = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Location)
                                    )
                                    {
                                        m_oCalendar.Location = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;
                                case "S8068":
                                    // The sender address is stored exactly as read.
                                    m_oCalendar.SenderEmailAddress = p_lstVal[0].ToString();
                                    break;
                                // Only the wrapper copy is set; the item's recipients come from
                                // the N67b4 attendee blob.
                                case "S8186":
                                    AllAttendees = p_lstVal[0].ToString();
                                    break;

                                // Stored only on the wrapper, not on the item.
                                case "S81e6":
                                    try
                                    {
                                        RecurrencePattern = p_lstVal[0].ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "S8201":
                                    try
                                    {
                                        // Only the item's TimeZone is set; the wrapper's TimeZone
                                        // property is not touched.
                                        m_oCalendar.TimeZone = p_lstVal[0].ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                // The value is a FILETIME tick count in 100-nanosecond units,
                                // converted to local time by DateTime.FromFileTime. A negative or
                                // out-of-range count throws and is logged. T814e and T818a write
                                // the same Start field.
                                case "T10c3":
                                    try
                                    {
                                        Int64 StartTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        m_oCalendar.Start = DateTime.FromFileTime(StartTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T814e":
                                    {
                                        try
                                        {
                                            Int64 StartTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.Start = DateTime.FromFileTime(StartTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // End counterpart of T10c3. T814d and T818f also set End, with the
                                // same conversion.
                                case "T10c4":
                                    {
                                        try
                                        {
                                            Int64 EndTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.End = DateTime.FromFileTime(EndTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "T814d":
                                    {
                                        try
                                        {
                                            Int64 EndTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.End = DateTime.FromFileTime(EndTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                // T6709 and T39 both set SentOn with the FILETIME conversion, so
                                // the one enumerated later wins.
                                case "T6709":
                                    try
                                    {
                                        Int64 SentTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        DateTime dtSendOn = DateTime.FromFileTime(SentTime);
                                        m_oCalendar.SentOn = dtSendOn;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T39":
                                    try
                                    {
                                        Int64 SentTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        DateTime dtSendOn = DateTime.FromFileTime(SentTime);
                                        m_oCalendar.SentOn = dtSendOn;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T818a":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            // Int64.Parse here and Convert.ToInt64 in the cases
                                            // above both reject non-numeric text; either failure
                                            // is logged and leaves the field unchanged.
                                            m_oCalendar.Start = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T818f":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.End = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                // T8197 and T8196 fill ClipStart and ClipEnd using the same
                                // FILETIME conversion.
                                case "T8197":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.ClipStart = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T8196":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.ClipEnd = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }
            
                // True means the loop ran to the end, not that any particular column was loaded.
                bRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return bRetVal;
        }

        /// <summary>
        /// Converts hex text to bytes two characters at a time, using a lookup table indexed by the
        /// uppercased character's distance from '0'. ToUpper lets lowercase digits work. There is
        /// no 0x prefix handling, and an odd length, or a character below '0' or past the table's
        /// end, makes the indexing throw.
        /// </summary>
        internal static byte[] HexStringToByteArray(string Hex)
        {
            byte[] value = new byte[Hex.Length / 2];
            int[] HexValue = new int[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 
   0x08, 0x09, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 
   0x00, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };

            for (int x = 0, i = 0; i < Hex.Length; i += 2, x += 1)
            {
                // The first character of each pair supplies the high four bits and the second the
                // low four bits.
                value[x] = (byte)((HexValue[Char.ToUpper(Hex[i + 0]) - '0'] << 4) |
                                  (HexValue[Char.ToUpper(Hex[i + 1]) - '0']));
            }

            return value;
        }

        /// <summary>
        /// Builds a new item from columns mostly named in words (Category, Description, Id,
        /// StartTime and so on), plus some hex-style keys shared with the 2003 loader. Text columns
        /// such as Description, Title, Location and Summary hold UTF-16 text, usually as hex. The
        /// time columns in words hold a double's bit pattern read as an OLE Automation date.
        /// p_strTableName also decides how the Id column is treated.
        /// </summary>
        internal bool SetMessageTableFields_2007(ref System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool bRetVal = false;
            ArrayList alValue = null;
            SysReader2CommanMethods objReader2CommanMethods = null;

            m_oCalendar = new AppointmentItem();
            ((GenericMessageItem)m_oCalendar).m_objIPMClassType = IPMClassType.IPM_Appointment;

            #region Recurrence Type
            // Same rule as the 2003 loader, with L8200 tried before L8208.
            if (p_dictColVal.TryGetValue("L8200", out alValue) || p_dictColVal.TryGetValue("L8208", out alValue))
            {
                if (alValue != null && alValue.Count > 0)
                {
                    try
                    {
                        int iRecType = int.Parse(alValue[0].ToString());

                        if (iRecType >= 1 && iRecType <= 0x04)
                            RecurrenceType = iRecType;
                        else
                            RecurrenceType = -1;
                    }
                    catch (Exception ex)
                    { RecurrenceType = -1; }
                }
            }
            else
                RecurrenceType = -1;
            #endregion

            try
            {
                m_oCalendar.RecurrenceType = RecurrenceType;

                // As in the 2003 loader, the enumeration order decides which of several keys for
                // the same field wins. It matters more here, because an Id key on a RecurItem
                // table switches the target item partway through the loop.
                foreach (string p_strKey in p_dictColVal.Keys)
                {
                    ArrayList p_lstVal = p_dictColVal[p_strKey];
                    try
                    {
                        if (p_lstVal != null && p_lstVal[0] != null)
                        {
                            switch (p_strKey)
                            {
                                case "Category":
                                    {
                                        try
                                        {
                                            m_oCalendar.Categories = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // ToString of a byte array returns its type name, so this also
                                // tells byte arrays apart by name; a string value is parsed as
                                // hex. The bytes are decoded as UTF-16 little-endian, so 48 00 69
                                // 00 becomes Hi, and an odd final byte becomes the replacement
                                // character.
                                case "Description":
                                    {
                                        try
                                        {
                                            byte[] btRetVal = null;
                                            string strRETVAL = string.Empty;

                                            if (p_lstVal[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                btRetVal = ((byte[])p_lstVal[0]);
                                            else
                                            {
                                                strRETVAL = p_lstVal[0].ToString();
                                                btRetVal = EdbHelper.HexStringToByteArray(strRETVAL);
                                            }

                                            string strDescription = string.Empty;
                                            System.Text.Encoding u16 = new UnicodeEncoding();
                                            strDescription = u16.GetString(btRetVal);
                                            m_oCalendar.Body = strDescription;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // Convert.ToBoolean accepts True or False in any case; any other
                                // text throws and is logged.
                                case "Hidden":
                                {
                                    try
                                    {
                                        m_oCalendar.HidePaperClip = Convert.ToBoolean(p_lstVal[0].ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                }
                                // Id handling depends on the table. For CalendarItem and Calendar
                                // it builds an AppointmentID tied to the folder currently held by
                                // ID_Maintainer.m_CurrentFolderMaintainer and also sets EntryID.
                                // For RecurItem it swaps m_oCalendar for the item of the calendar
                                // mapped to this id. Other tables ignore the column, and an empty
                                // id is skipped. The table name comparisons ignore case.
                                case "Id":
                                    {
                                        try
                                        {
                                            if (p_strTableName.Equals("CalendarItem", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                string strAppointmentId = p_lstVal[0].ToString();

                                                try
                                                {
                                                    if (!string.IsNullOrEmpty(p_lstVal[0].ToString()))
                                                    {
                                                        AppointmentID p_species;
                                                        // The folder id comes from whatever folder
                                                        // ID_Maintainer tracks at this moment, so the folder
                                                        // being loaded has to be current there when this
                                                        // runs.
                                                        p_species = new AppointmentID();
                                                        ((GenericItemID)p_species).m_objFolderID = ID_Maintainer.m_CurrentFolderMaintainer.m_objFolderID;
                                                        p_species.strCalendarID = p_lstVal[0].ToString();
                                                        ((GenericItemID)p_species).m_strGenericID = p_lstVal[0].ToString();
                                                        m_oCalendar.Appointment_ID = p_species;
                                                        // EntryID receives the same id text as the calendar
                                                        // and generic ids.
                                                        m_oCalendar.EntryID = p_lstVal[0].ToString();
                                                    }
                                                }
                                                catch (Exception ex)
                                                {

                                                }
                                            }
                                            else if (p_strTableName.Equals("Calendar", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                if (!string.IsNullOrEmpty(p_lstVal[0].ToString()))
                                                {
                                                    AppointmentID p_species;
                                                    p_species = new AppointmentID();
                                                    ((GenericItemID)p_species).m_objFolderID = ID_Maintainer.m_CurrentFolderMaintainer.m_objFolderID;
                                                    p_species.strCalendarID = p_lstVal[0].ToString();
                                                    ((GenericItemID)p_species).m_strGenericID = p_lstVal[0].ToString();
                                                    m_oCalendar.Appointment_ID = p_species;
                                                    m_oCalendar.EntryID = p_lstVal[0].ToString();
                                                }
                                            }
                                            else if (p_strTableName.Equals("RecurItem", StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                // The id is mapped to a calendar id through
                                                // m_hshCalenderItem_RecuMapper, and that calendar id
                                                // to an EdbCalendar through m_hshCalendarMap. After
                                                // the swap, keys handled later in this loop write
                                                // into that other item, while fields written before
                                                // Id was reached stay on the item created at the top
                                                // of this method. A calendar id missing from
                                                // m_hshCalendarMap yields null, and the dereference
                                                // throws, which is logged.
                                                string strCalIdCollective = p_lstVal[0].ToString();

                                                if (m_hshCalenderItem_RecuMapper.ContainsKey(strCalIdCollective))
                                                {
                                                    string strCalenderId = m_hshCalenderItem_RecuMapper[strCalIdCollective].ToString();

                                                    if (!string.IsNullOrEmpty(strCalenderId))
                                                    {
                                                        m_oCalendar = ((EdbCalendar)m_hshCalendarMap[strCalenderId]).m_oCalendar;
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // Title is parsed as hex without a byte-array check, decoded as
                                // UTF-16, and written to both SenderName and Subject.
                                case "Title":
                                {
                                    try
                                    {
                                        string strRetVal = p_lstVal[0].ToString();
                                        byte[] btRetVal = EdbHelper.HexStringToByteArray(strRetVal);
                                        string strDescription = string.Empty;
                                        System.Text.Encoding u16 = new UnicodeEncoding();
                                        strDescription = u16.GetString(btRetVal);

                                        m_oCalendar.SenderName = strDescription;
                                        m_oCalendar.Subject = strDescription;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                }
                                // The column holds a 64-bit integer whose bits are reinterpreted
                                // as a double and read as an OLE Automation date, in which the
                                // whole part counts days and the fraction is the time of day; a
                                // double of 1.5 means noon on day one. Values outside the OA range
                                // throw and are logged.
                                case "UpdateTime":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();

                                            double p_dtLastModTime = BitConverter.Int64BitsToDouble(Int64.Parse(strRetVal));
                                            System.DateTime CliplastModTime = System.DateTime.FromOADate(p_dtLastModTime);
                                            m_oCalendar.LastModificationTime = CliplastModTime;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // bool.Parse accepts only True or False, in any case and with
                                // surrounding white space.
                                case "AllDay":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();

                                            m_oCalendar.AllDayEvent = bool.Parse(strRetVal);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // Uses the same double-bit conversion as UpdateTime. EndTime sets
                                // End and EndTimeZone sets EndInEndTimeZone; the StartTime pair
                                // below mirrors this for Start and StartInStartTimeZone.
                                case "EndTime":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();

                                            double p_dtmEndDateTime = BitConverter.Int64BitsToDouble(Int64.Parse(strRetVal));
                                            System.DateTime CliptmeClipEnd = System.DateTime.FromOADate(p_dtmEndDateTime);
                                            m_oCalendar.End = CliptmeClipEnd;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "EndTimeTZ":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();

                                            double p_dtmEndDateTime = BitConverter.Int64BitsToDouble(Int64.Parse(strRetVal));
                                            System.DateTime CliptmeClipEnd = System.DateTime.FromOADate(p_dtmEndDateTime);
                                            m_oCalendar.EndInEndTimeZone = CliptmeClipEnd;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // Hex UTF-16 text, handled like Title. It competes with S8009 and
                                // S8019 for the item's Location.
                                case "Location":
                                    {
                                        try
                                        {
                                            string strRetVal = p_lstVal[0].ToString();
                                            byte[] btRetVal = EdbHelper.HexStringToByteArray(strRetVal);
                                            string strDescription = string.Empty;
                                            System.Text.Encoding u16 = new UnicodeEncoding();
                                            strDescription = u16.GetString(btRetVal);

                                            m_oCalendar.Location = strDescription;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "StartTime":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            double p_dtmStartDateTime = BitConverter.Int64BitsToDouble(Int64.Parse(strRetVal));

                                            System.DateTime CliptmeStart = System.DateTime.FromOADate(p_dtmStartDateTime);

                                            m_oCalendar.Start = CliptmeStart;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "StartTimeTZ":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();

                                            double p_dtmStartDateTime = BitConverter.Int64BitsToDouble(Int64.Parse(strRetVal));

                                            System.DateTime CliptmeStart = System.DateTime.FromOADate(p_dtmStartDateTime);

                                            m_oCalendar.StartInStartTimeZone = CliptmeStart;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // A byte array or hex text, decoded as UTF-16 into Subject. Title,
                                // Se1d and S70 also write Subject, so the key enumerated last
                                // wins.
                                case "Summary":
                                {
                                    try
                                    {
                                        byte[] btRetVal = null;
                                        string strRetVal = string.Empty;

                                        if (p_lstVal[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                            btRetVal = ((byte[])p_lstVal[0]);
                                        else
                                        {
                                            strRetVal = p_lstVal[0].ToString();
                                            btRetVal = EdbHelper.HexStringToByteArray(strRetVal);
                                        }

                                        string strDescription = string.Empty;
                                        System.Text.Encoding u16 = new UnicodeEncoding();
                                        strDescription = u16.GetString(btRetVal);
                                        m_oCalendar.Subject = strDescription;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                }
                                // The recurrence rules, decoded from hex UTF-16, are stored as
                                // both RecurrenceState and RecurrenceString, and the item is
                                // marked recurring. N81ae, N8017 and N8172 also write
                                // RecurrenceState.
                                case "RecurRules":
                                    {
                                        try
                                        {
                                            string strRetVal = p_lstVal[0].ToString();
                                            byte[] btRetVal = EdbHelper.HexStringToByteArray(strRetVal);
                                            string strDescription = string.Empty;
                                            System.Text.Encoding s7b = new UnicodeEncoding();
                                            strDescription = s7b.GetString(btRetVal);
                                            m_oCalendar.RecurrenceState = strDescription;
                                            m_oCalendar.RecurrenceString = strDescription;
                                            m_oCalendar.IsRecurring = true;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // Int16.Parse rejects values outside -32768..32767; the failure is
                                // logged and the reminder is left unset.
                                case "ReminderMinutes":
                                    {
                                        try
                                        {
                                            string strRetVal = p_lstVal[0].ToString();

                                            m_oCalendar.ReminderMinutesBeforeStart = Int16.Parse(strRetVal);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                // Same importance shift as in the 2003 loader: a stored 0 becomes
                                // 1.
                                case "L26":
                                    try
                                    {
                                        m_oCalendar.Importance = int.Parse(p_lstVal[0].ToString());
                                        m_oCalendar.Importance++;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "MS8003":
                                    {
                                        try
                                        {
                                            m_oCalendar.Categories = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "ServerIcal":
                                    {
                                        try
                                        {
                                            byte[] btRetVal = null;
                                            string strRetVal = string.Empty;

                                            if (p_lstVal[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                btRetVal = ((byte[])p_lstVal[0]);
                                            else
                                            {
                                                strRetVal = p_lstVal[0].ToString();
                                                btRetVal = EdbHelper.HexStringToByteArray(strRetVal);
                                            }

                                            string strDescription = string.Empty;
                                            System.Text.Encoding s7b = new UnicodeEncoding();
                                            strDescription = s7b.GetString(btRetVal);
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    break;
                                // Same RTF decoding as the 2003 N1009 branch: byte array or hex
                                // text, through ParseHexString and EdbHelper.LzfuDecoderVersion2,
                                // with failures swallowed.
                                case "N1009":
                                    {
                                        string strRetVal = null;
                                        byte[] p_btCatg = null, btConvertedBody = null;
                                        string p_strCatg = null;

                                        try
                                        {
                                            if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                            {
                                                p_btCatg = ((byte[])p_lstVal[0]);
                                                if (p_btCatg != null)
                                                    strRetVal = System.BitConverter.ToString(p_btCatg).Replace("-", "");
                                            }
                                            else
                                                strRetVal = p_lstVal[0].ToString();

                                            p_strCatg = null;
                                            btConvertedBody = null;
                                            RTFBody = null;

                                            if (!string.IsNullOrEmpty(strRetVal))
                                            {
                                                ParseHexString(strRetVal, out btConvertedBody);
                                                if (btConvertedBody != null)
                                                    EdbHelper.LzfuDecoderVersion2(btConvertedBody, out p_strCatg);

                                                m_oCalendar.RTFBody = p_strCatg;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        finally
                                        {
                                            strRetVal = null;
                                            p_strCatg = null;
                                            btConvertedBody = null;
                                        }
                                    }
                                    break;
                                // Same ASCII decoding as the 2003 N1013 branch, so bytes above
                                // 0x7F become question marks.
                                case "N1013":
                                    {
                                        string strRetVal = null;
                                        byte[] p_btCatg = null;

                                        try
                                        {
                                            if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                p_btCatg = ((byte[])p_lstVal[0]);
                                            else
                                            {
                                                strRetVal = p_lstVal[0].ToString();
                                                p_btCatg = EdbHelper.HexStringToByteArray(strRetVal);
                                            }

                                            System.Text.ASCIIEncoding objEncoding = new ASCIIEncoding();
                                            m_oCalendar.HTMLBody = objEncoding.GetString(p_btCatg);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            strRetVal = null;
                                            p_btCatg = null;
                                        }
                                    }
                                    break;
                                case "N67b0":
                                    strAppointmentId = p_lstVal[0].ToString();
                                    break;
                                // Same attachment loading as the 2003 N67b3 branch, replacing both
                                // attachment lists.
                                case "N67b3":
                                {
                                    ArrayList alLstValue = null;
                                    string p_strAttch = null;
                                    string[] p_straRetVal = null;

                                    try
                                    {
                                        alLstValue = p_dictColVal["N67b3"];
                                        if (alLstValue[0] != null)
                                        {
                                            p_strAttch = alLstValue[0].ToString();
                                            p_straRetVal = null;
                                            if (EdbAttachment.GetAttachmentIds(p_strAttch, out p_straRetVal))
                                            {
                                                if (p_straRetVal != null)
                                                {
                                                    ((GenericMessageItem)m_oCalendar).Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iCount = 0; iCount < p_straRetVal.Length; iCount++)
                                                    {
                                                        TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                                                        EdbAttachment.GetAttachment(p_straRetVal[iCount], false, p_strTableName, out objAttachment, m_appVariables);
                                                        if (objAttachment != null)
                                                        {
                                                            objAttachment.Attachment_ID = new AttachmentID("", "", "", "", p_straRetVal[iCount]);
                                                            ((GenericMessageItem)m_oCalendar).Attachments.Add(objAttachment);
                                                            EdbEngine.AttachmentOffset p_attachData
                                                                = new EdbEngine.AttachmentOffset(p_strTableName,
                                                                    p_straRetVal[iCount], m_messageID, objAttachment.FileName);
                                                            m_attachOffsetList.Add(p_attachData);
                                                        }
                                                        else
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                    }
                                    finally
                                    {
                                        alLstValue = null;
                                        p_strAttch = null;
                                        p_straRetVal = null;
                                    }
                                }
                                    break;
                                // Same attendee handling as the 2003 N67b4 branch: skipped when
                                // the hex starts with 0000, otherwise passed to GetAttendees.
                                case "N67b4":
                                    {
                                        byte[] btRawData = null;

                                        try
                                        {
                                            string strRetVal = p_lstVal[0].ToString();
                                            m_arrAttendees = null;

                                            if (!strRetVal.StartsWith("0000"))
                                            {
                                                btRawData = null;
                                                ParseHexString(strRetVal, out btRawData);
                                                if (btRawData != null && btRawData.Length != 0)
                                                {
                                                    GetAttendees(ref btRawData);
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            btRawData = null;
                                        }
                                    }
                                    break;
                                // N81ae, N8017 and N8172 all write RecurrenceState, as does
                                // RecurRules, so the key enumerated last wins.
                                case "N81ae":
                                    {
                                        try
                                        {
                                            m_oCalendar.RecurrenceState = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "N8017":
                                    {
                                        try
                                        {
                                            m_oCalendar.RecurrenceState = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "N8172":
                                    {
                                        try
                                        {
                                            m_oCalendar.RecurrenceState = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "Q6748":
                                    strFolderId = p_lstVal[0].ToString();
                                    break;
                                // Same as in the 2003 loader, except that MessageClass is taken
                                // from the wrapper copy just stored.
                                case "S1a":
                                    strType = p_lstVal[0].ToString();
                                    m_oCalendar.MessageClass = strType;
                                    break;
                                case "S1000":
                                    if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                    {
                                        byte[] btCATB = ((byte[])p_lstVal[0]);
                                        if (btCATB != null)
                                            m_oCalendar.Body = System.BitConverter.ToString(btCATB).Replace("-", "");
                                    }
                                    else
                                        m_oCalendar.Body = p_lstVal[0].ToString();
                                    break;

                                case "Se1d":
                                    m_oCalendar.Subject = p_lstVal[0].ToString();
                                    break;
                                // Same rule as the 2003 S70 case: the value is kept unless its
                                // first characters reach U+0100, in which case the wide characters
                                // are split into bytes.
                                case "S70":
                                    m_oCalendar.Subject = p_lstVal[0].ToString();
                                    if (!IsUnicodeEncodingAlternate(m_oCalendar.Subject))
                                    {
                                        m_oCalendar.Subject = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;

                                // S8009, S8019 and the Location column all write the item's
                                // Location.
                                case "S8009":
                                    m_oCalendar.Location = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Location)
                                    )
                                    {
                                        m_oCalendar.Location = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;

                                case "S8019":
                                    m_oCalendar.Location = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Location)
                                    )
                                    {
                                        m_oCalendar.Location = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;
                                case "S8068":
                                    {
                                        m_oCalendar.SenderEmailAddress = p_lstVal[0].ToString();
                                    }
                                    break;
                                case "S8186":
                                    AllAttendees = p_lstVal[0].ToString();
                                    break;

                                case "S81fe":
                                    {
                                        try
                                        {
                                            RecurrencePattern = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "S8215":
                                    try
                                    {
                                        m_oCalendar.TimeZone = p_lstVal[0].ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                // T10c3, T814e and T81b4 set Start; T10c4, T814d and T81ad set
                                // End. All of them read FILETIME ticks.
                                case "T10c3":
                                    try
                                    {
                                        Int64 StartTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        m_oCalendar.Start = DateTime.FromFileTime(StartTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T814e":
                                    {
                                        try
                                        {
                                            Int64 StartTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.Start = DateTime.FromFileTime(StartTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "T10c4":
                                    {
                                        try
                                        {
                                            Int64 EndTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.End = DateTime.FromFileTime(EndTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "T814d":
                                    {
                                        try
                                        {
                                            Int64 EndTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.End = DateTime.FromFileTime(EndTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T6709":
                                    try
                                    {
                                        Int64 SentTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        DateTime dtSendOn = DateTime.FromFileTime(SentTime);
                                        m_oCalendar.SentOn = dtSendOn;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T39":
                                    try
                                    {
                                        Int64 SentTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        DateTime dtSendOn = DateTime.FromFileTime(SentTime);
                                        m_oCalendar.SentOn = dtSendOn;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "T81b4":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.Start = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T81ad":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.End = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                // T81bd and T81bb fill ClipStart and ClipEnd from FILETIME ticks.
                                case "T81bd":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.ClipStart = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T81bb":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.ClipEnd = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                bRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return bRetVal;
        }

        /// <summary>
        /// Builds a new item from a column map. It differs from the 2003 loader in its hex keys, in
        /// a categories column that may carry a length-prefixed UTF-16 string, and in an attendee
        /// fallback that takes a name from S8058 when the attendee blob produced no list. Start and
        /// End can each be set by four different keys, so the dictionary's enumeration order
        /// decides which value survives.
        /// </summary>
        internal bool SetMessageTableFields_2010(ref System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool bRetVal = false;
            ArrayList alValue = null;
            SysReader2CommanMethods objReader2CommanMethods = null;

            m_oCalendar = new AppointmentItem();
            ((GenericMessageItem)m_oCalendar).m_objIPMClassType = IPMClassType.IPM_Appointment;

            #region Recurrence Type
            // L8043 is tried before L8042, with the same 1 to 4 rule as the other loaders.
            if (p_dictColVal.TryGetValue("L8043", out alValue) || p_dictColVal.TryGetValue("L8042", out alValue))
            {
                if (alValue != null && alValue.Count > 0)
                {
                    try
                    {
                        int iRecType = int.Parse(alValue[0].ToString());

                        if (iRecType >= 1 && iRecType <= 0x04)
                            RecurrenceType = iRecType;
                        else
                            RecurrenceType = -1;
                    }
                    catch (Exception ex)
                    { RecurrenceType = -1; }
                }
            }
            else
                RecurrenceType = -1;
            #endregion

            try
            {
                m_oCalendar.RecurrenceType = RecurrenceType;

                foreach (string p_strKey in p_dictColVal.Keys)
                {
                    ArrayList p_lstVal = p_dictColVal[p_strKey];
                    try
                    {
                        if (p_lstVal != null && p_lstVal[0] != null)
                        {
                            switch (p_strKey)
                            {
                                case "L26":
                                    try
                                    {
                                        m_oCalendar.Importance = int.Parse(p_lstVal[0].ToString());
                                        m_oCalendar.Importance++;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                // The categories text is first stored raw on the wrapper, and then
                                // its UTF-8 bytes are checked. If they start with 04 00, the byte
                                // at offset 2 gives the start of the text, and the bytes from
                                // there to the end are decoded as UTF-16. Example: bytes 04 00 06
                                // 00 00 00 41 00 42 00 give a start of 6 and the categories AB.
                                // Offsets count UTF-8 bytes, so characters above U+007F before
                                // that point shift them.
                                case "MS8003":
                                    {
                                        byte[] RAW_btCatg = null, btRetVal = null;
                                        string RAW_p_strCatg = string.Empty;
                                        MemoryStream shorstream = null;
                                        BinaryReader brd = null;
                                        try
                                        {
                                            Categories = p_lstVal[0].ToString();
                                            RAW_btCatg = System.Text.Encoding.UTF8.GetBytes(Categories);

                                            RAW_p_strCatg = System.BitConverter.ToString(RAW_btCatg);
                                            RAW_p_strCatg = RAW_p_strCatg.Replace("-", "");
                                            if (RAW_p_strCatg.StartsWith("0400"))
                                            {
                                                try
                                                {
                                                    shorstream = new MemoryStream(RAW_btCatg);
                                                    brd = new BinaryReader(shorstream);
                                                    // Moves past the 04 00 pair so that the next byte
                                                    // read is the start offset.
                                                    brd.BaseStream.Position += 2;
                                                    short stlen = brd.ReadByte();
                                                    brd.BaseStream.Position = 0;
                                                    brd.BaseStream.Position = stlen;
                                                    // Reads from the start offset to the end. A start
                                                    // beyond the length makes the count negative and
                                                    // ReadBytes throws; the inner catch logs it and the
                                                    // raw text stays in Categories.
                                                    btRetVal = brd.ReadBytes(RAW_btCatg.Length - stlen);
                                                    Categories = System.Text.Encoding.Unicode.GetString(btRetVal);
                                                }
                                                catch (Exception ex)
                                                {
                                                    ObjectHolder.m_objLogFile.Error("Error while reading categories with 0400 entry");
                                                    ObjectHolder.m_objLogFile.Error(ex.Message);
                                                    ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                                }
                                            }
                                            // The item receives either the raw text or the decoded
                                            // text, whichever Categories holds at this point.
                                            m_oCalendar.Categories = Categories;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "N1009":
                                    {
                                        string strRetVal = null;
                                        byte[] p_btCatg = null, btConvertedBody = null;
                                        string p_strCatg = null;

                                        try
                                        {
                                            if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                            {
                                                p_btCatg = ((byte[])p_lstVal[0]);
                                                if (p_btCatg != null)
                                                    strRetVal = System.BitConverter.ToString(p_btCatg).Replace("-", "");
                                            }
                                            else
                                                strRetVal = p_lstVal[0].ToString();

                                            p_strCatg = null;
                                            btConvertedBody = null;
                                            RTFBody = null;

                                            if (!string.IsNullOrEmpty(strRetVal))
                                            {
                                                ParseHexString(strRetVal, out btConvertedBody);
                                                if (btConvertedBody != null)
                                                    EdbHelper.LzfuDecoderVersion2(btConvertedBody, out p_strCatg);

                                                m_oCalendar.RTFBody = p_strCatg;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        finally
                                        {
                                            strRetVal = null;
                                            p_strCatg = null;
                                            btConvertedBody = null;
                                        }
                                    }
                                    break;
                                case "N1013":
                                    {
                                        string strRetVal = null;
                                        byte[] p_btCatg = null;

                                        try
                                        {
                                            if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                p_btCatg = ((byte[])p_lstVal[0]);
                                            else
                                            {
                                                strRetVal = p_lstVal[0].ToString();
                                                p_btCatg = EdbHelper.HexStringToByteArray(strRetVal);
                                            }

                                            System.Text.ASCIIEncoding objEncoding = new ASCIIEncoding();
                                            m_oCalendar.HTMLBody = objEncoding.GetString(p_btCatg);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            strRetVal = null;
                                            p_btCatg = null;
                                        }
                                    }
                                    break;
                                case "N67b0":
                                    strAppointmentId = p_lstVal[0].ToString();
                                    break;
                                case "N67b3":
                                    {
                                        ArrayList alLstValue = null;
                                        string p_strAttch = null;
                                        string[] p_straRetVal = null;

                                        try
                                        {
                                            alLstValue = p_dictColVal["N67b3"];
                                            if (alLstValue[0] != null)
                                            {
                                                p_strAttch = alLstValue[0].ToString();
                                                p_straRetVal = null;
                                                if (EdbAttachment.GetAttachmentIds(p_strAttch, out p_straRetVal))
                                                {
                                                    if (p_straRetVal != null)
                                                    {
                                                        ((GenericMessageItem)m_oCalendar).Attachments = new ArrayList();
                                                        m_attachOffsetList = new ArrayList();
                                                        for (int iCount = 0; iCount < p_straRetVal.Length; iCount++)
                                                        {
                                                            TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                                                            EdbAttachment.GetAttachment(p_straRetVal[iCount], false, p_strTableName, out objAttachment, m_appVariables);
                                                            if (objAttachment != null)
                                                            {
                                                                objAttachment.Attachment_ID = new AttachmentID("", "", "", "", p_straRetVal[iCount]);
                                                                ((GenericMessageItem)m_oCalendar).Attachments.Add(objAttachment);
                                                                EdbEngine.AttachmentOffset p_attachData
                                                                    = new EdbEngine.AttachmentOffset(p_strTableName,
                                                                        p_straRetVal[iCount], m_messageID, objAttachment.FileName);
                                                                m_attachOffsetList.Add(p_attachData);
                                                            }
                                                            else
                                                                ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                        finally
                                        {
                                            alLstValue = null;
                                            p_strAttch = null;
                                            p_straRetVal = null;
                                        }
                                    }
                                    break;
                                // Attendees for the 2010 layout: the blob is handled as in the
                                // other loaders, then a fallback runs if that left no attendee
                                // list.
                                case "N67b4":
                                    {
                                        ArrayList alValueTmp = null;
                                        string strTo = null;
                                        string strEmail = null;
                                        byte[] btRawData = null;
                                        string strCATO = string.Empty;

                                        int iCtrCATO = -1;

                                        try
                                        {
                                            string strRetVal = null;

                                            strRetVal = p_lstVal[0].ToString();
                                            m_arrAttendees = null;

                                            if (!strRetVal.StartsWith("0000"))
                                            {
                                                btRawData = null;
                                                ParseHexString(strRetVal, out btRawData);
                                                if (btRawData != null && btRawData.Length != 0)
                                                {
                                                    GetAttendees(ref btRawData);
                                                }
                                            }

                                            // If no attendee list exists, S8058 is read and the
                                            // text after its last equals sign becomes the Name of
                                            // a single attendee; for example "x=1/y=bob" gives
                                            // bob. The list is still null when the blob started
                                            // with 0000, when the count was zero or negative, or
                                            // when parsing failed before the list was allocated. A
                                            // positive count leaves an empty, non-null list, which
                                            // skips the fallback.
                                            if (m_arrAttendees == null)
                                            {
                                                alValueTmp = null;
                                                if (p_dictColVal.TryGetValue("S8058", out alValueTmp) && alValueTmp[0] != null)
                                                {
                                                    strEmail = null;

                                                    strCATO = alValueTmp[0].ToString();
                                                    strTo = strCATO;

                                                    iCtrCATO = -1;
                                                    // With no equals sign, LastIndexOf returns -1 and no
                                                    // attendee is added.
                                                    iCtrCATO = strTo.LastIndexOf("=");

                                                    if (iCtrCATO != -1)
                                                    {
                                                        strEmail = strTo.Substring(iCtrCATO + 1);

                                                        m_arrAttendees = new ArrayList();
                                                        Attendee m_tmpattnd = new Attendee();
                                                        m_tmpattnd.Name = strEmail;
                                                        m_arrAttendees.Add(m_tmpattnd);
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            alValueTmp = null;
                                            strTo = null;
                                            strEmail = null;
                                            btRawData = null;
                                            strCATO = null;
                                        }
                                    }
                                    break;
                                // N8048 and N8047 both write RecurrenceState, so the one
                                // enumerated later wins.
                                case "N8048":
                                    {
                                        try
                                        {
                                            m_oCalendar.RecurrenceState = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "N8047":
                                    {
                                        try
                                        {
                                            m_oCalendar.RecurrenceState = p_lstVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "Q6748":
                                    strFolderId = p_lstVal[0].ToString();
                                    break;
                                case "S1a":
                                    strType = p_lstVal[0].ToString();
                                    m_oCalendar.MessageClass = strType;
                                    break;
                                case "S1000":
                                    if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                    {
                                        byte[] btCATB = ((byte[])p_lstVal[0]);
                                        if (btCATB != null)
                                            m_oCalendar.Body = System.BitConverter.ToString(btCATB).Replace("-", "");
                                    }
                                    else
                                        m_oCalendar.Body = p_lstVal[0].ToString();
                                    break;

                                case "Se1d":
                                    m_oCalendar.Subject = p_lstVal[0].ToString();
                                    break;
                                case "S70":
                                    m_oCalendar.Subject = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Subject)
                                    )
                                    {
                                        m_oCalendar.Subject = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;

                                // S8004 and S8048 both fill Location by the S70 rule; S8048 is a
                                // different key from N8048.
                                case "S8004":
                                    m_oCalendar.Location = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Location)
                                    )
                                    {
                                        m_oCalendar.Location = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;
                                case "S8048":
                                    m_oCalendar.Location = p_lstVal[0].ToString();
                                    if
                                    (
                                        !IsUnicodeEncodingAlternate(m_oCalendar.Location)
                                    )
                                    {
                                        m_oCalendar.Location = ConvertAssciStringFromUnicode(p_lstVal[0].ToString());
                                    }
                                    break;
                                // S8042 fills the wrapper's RecurrencePattern; L8042 is the
                                // separate recurrence-type key read before the loop.
                                case "S8042":
                                    try
                                    {
                                        RecurrencePattern = p_lstVal[0].ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "S8051":
                                    try
                                    {
                                        m_oCalendar.TimeZone = p_lstVal[0].ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "S8068":
                                    {
                                        m_oCalendar.SenderEmailAddress = p_lstVal[0].ToString();
                                        break;
                                    }
                                case "S8186":
                                    AllAttendees = p_lstVal[0].ToString();
                                    break;

                                // Start is set by T803d, T8032, T3007 and T800b, and End by T803e,
                                // T808a, T3008 and T803c, all from FILETIME ticks.
                                case "T803d":
                                    try
                                    {
                                        Int64 StartTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        m_oCalendar.Start = DateTime.FromFileTime(StartTime);
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T803e":
                                    {
                                        try
                                        {
                                            Int64 EndTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                            m_oCalendar.End = DateTime.FromFileTime(EndTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                case "T6709":
                                    try
                                    {
                                        Int64 SentTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        DateTime dtSendOn = DateTime.FromFileTime(SentTime);
                                        m_oCalendar.SentOn = dtSendOn;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "T39":
                                    try
                                    {
                                        Int64 SentTime = System.Convert.ToInt64(p_lstVal[0].ToString());
                                        DateTime dtSendOn = DateTime.FromFileTime(SentTime);
                                        m_oCalendar.SentOn = dtSendOn;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "T8032":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.Start = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T808a":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.End = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                // T8040 and T8041 fill ClipStart and ClipEnd.
                                case "T8040":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.ClipStart = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T8041":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.ClipEnd = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T3007":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.Start = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T3008":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.End = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T800b":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.Start = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "T803c":
                                    {
                                        try
                                        {
                                            string strRetVal = null;
                                            strRetVal = p_lstVal[0].ToString();
                                            m_oCalendar.End = DateTime.FromFileTime(Int64.Parse(strRetVal));
                                            strRetVal = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                bRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return bRetVal;
        }

        #region Dt Heirarchy
        /// <summary>
        /// Appends this item's summary row to the DataTable kept for its folder in
        /// m_appVariables.hshFidDatatableMap, creating the table and its columns when the folder
        /// has none yet. A null strFolderId does nothing and returns false. A new table is stored
        /// only when both the column setup and the row step succeed. The row step adds nothing for
        /// non-calendar message classes but still reports success, so such a folder can get an
        /// empty table.
        /// </summary>
        internal bool AddItemToGlobalHash()
        {
            bool bRetVal = false;
            DataTable p_dtabFolderItems = null;
            try
            {
                if (strFolderId != null)
                {
                    if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                    {
                        p_dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                        bRetVal = SetDatatableValues(ref p_dtabFolderItems);
                        // The table came from the map by reference, so storing it again only
                        // rewrites the same entry.
                        if (bRetVal)
                            m_appVariables.hshFidDatatableMap[strFolderId] = p_dtabFolderItems;
                    }
                    else
                    {
                        p_dtabFolderItems = new DataTable();
                        bRetVal = InitializeDatatable(ref p_dtabFolderItems);
                        if (bRetVal)
                            bRetVal = SetDatatableValues(ref p_dtabFolderItems);
                        if (bRetVal)
                            m_appVariables.hshFidDatatableMap[strFolderId] = p_dtabFolderItems;
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// Adds the seven summary columns; no type is given, so they are all string columns.
        /// Calling this on a table that already has these columns throws a duplicate-name error,
        /// which is logged, and the result is false.
        /// </summary>
        internal bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            bool bRetVal = false;

            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("Folder Id");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Start Time");
                p_dtabFolderItems.Columns.Add("End Time");
                bRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return bRetVal;
        }

        /// <summary>
        /// Adds one row when the message class, with NUL characters removed, trims to IPM.Calendar
        /// or IPM.Appointment; other classes add nothing but still return true. strType must have
        /// been set, as the S1a column does in the 2003, 2007 and 2010 loaders. The 2013 loader
        /// sets only the item's MessageClass, so a null strType throws here and the result is
        /// false.
        /// </summary>
        private bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            bool bRetVal = false;
            try
            {
                // The NUL-free text is written back to strType, so the change persists on this
                // object.
                strType = strType.Replace("\0", "");
                if (strType.Trim() == "IPM.Calendar" || strType.Trim() == "IPM.Appointment")
                {
                    DataRow p_dtbFolderRow = p_dtabFolderItems.NewRow();

                    p_dtbFolderRow["Subject"] = (m_oCalendar.Subject);
                    // Date is filled only when strDate is set; otherwise the cell stays DBNull.
                    if (strDate != null)
                        p_dtbFolderRow["Date"] = strDate;
                    p_dtbFolderRow["Type"] = strType;
                    p_dtbFolderRow["Folder Id"] = m_strFolderId;
                    p_dtbFolderRow["Id"] = strAppointmentId;
                    DateTime PART_s = StartDate;
                    // The time cells are string columns, so the item's Start and End are stored as
                    // text. SetPropertiesFromViewTable parses that text back with DateTime.Parse.
                    p_dtbFolderRow["Start Time"] = (m_oCalendar.Start);
                    DateTime PART_e = EndDate;
                    p_dtbFolderRow["End Time"] = (m_oCalendar.End);

                    p_dtabFolderItems.Rows.Add(p_dtbFolderRow);
                }
                bRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return bRetVal;
        }

        /// <summary>
        /// Fills gaps in the item from a summary row of the kind SetDatatableValues builds. Start
        /// and ClipStart, and likewise End and ClipEnd, are replaced only when the item's year is
        /// below the cutoff tested here, as it is for a DateTime left at its default. Subject is
        /// replaced whenever the row has the column. Each field has its own try, so an unparsable
        /// or missing cell silently skips just that field.
        /// </summary>
        internal void SetPropertiesFromViewTable(System.Data.DataRow p_dtRow)
        {
            try
            {
                DateTime timeVal = DateTime.Parse(p_dtRow["Start Time"].ToString());
                if (m_oCalendar.Start.Year < 1970)
                {
                    m_oCalendar.Start = timeVal;
                    m_oCalendar.ClipStart = timeVal;
                }
            }
            catch
            {

            }
            try
            {
                DateTime timeVal = DateTime.Parse(p_dtRow["End Time"].ToString());
                if (m_oCalendar.End.Year < 1970)
                {
                    m_oCalendar.End = timeVal;
                    m_oCalendar.ClipEnd = timeVal;
                }
            }
            catch
            {

            }
            try
            {
                // A DataRow returns DBNull rather than null for an empty cell, so this check
                // passes, and an empty cell sets Subject to an empty string.
                if (p_dtRow["Subject"] != null)
                    m_oCalendar.Subject = p_dtRow["Subject"].ToString();
            }
            catch
            {

            }
        } 
        #endregion

        /// <summary>
        /// Builds a new item from the newest column layout. Plain column names carry dates, flags,
        /// size and class. A NativeBody column is decoded according to CodePage and BodyType.
        /// Property blobs go to SetProperties_2013, attachment ids come from SubobjectsBlob, and
        /// recipients from RecipientList. CodePage and BodyType are read before the loop, so the
        /// body decoding sees them whatever order the keys come in. The appointment id built from
        /// MessageId and FolderId is attached after the loop.
        /// </summary>
        internal bool SetMessageTableFields_2013(ref System.Collections.Generic.Dictionary<string, System.Collections.ArrayList> p_dictColVal,
            ref string p_strTableName, string p_strMailBoxID)
        {
            bool bRetVal = false;
            SysReader2CommanMethods objReader2CommanMethods = null;

            TORTEZA.SysMessagingItems.AppointmentID objAppointmentID = new TORTEZA.SysMessagingItems.AppointmentID();
            TORTEZA.SysMessagingItems.FolderID objFolderID = new TORTEZA.SysMessagingItems.FolderID();
            // Fallbacks for a CodePage or BodyType value that cannot be parsed; a body format of 3
            // sends the body to HTMLBody.
            int iCodePage = 1252;
            int iBodyFormat = 3;
            byte[] messageBuffer = null;

            try
            {
                m_oCalendar = new AppointmentItem();
                ((GenericMessageItem)m_oCalendar).m_objIPMClassType = IPMClassType.IPM_Appointment;

                ArrayList alGenValue = null;
                // A CodePage column sets InternetCodepage, falling back to 1252 when the value
                // cannot be parsed. Without the column, InternetCodepage is left as the new item
                // has it.
                if (p_dictColVal.ContainsKey("CodePage"))
                    alGenValue = p_dictColVal["CodePage"];
                if (alGenValue != null)
                {
                    try
                    {
                        iCodePage = Convert.ToInt32(alGenValue[0].ToString());
                    }
                    catch (Exception ex)
                    {
                        iCodePage = 1252;
                    }
                    m_oCalendar.InternetCodepage = iCodePage;
                }

                // BodyFormat later decides where NativeBody text goes: 1 to Body, 2 to RTFBody,
                // anything else to HTMLBody.
                if (p_dictColVal.ContainsKey("BodyType"))
                    alGenValue = p_dictColVal["BodyType"];
                if (alGenValue != null)
                {
                    try
                    {
                        iBodyFormat = Convert.ToInt32(alGenValue[0].ToString());
                    }
                    catch (Exception ex)
                    {
                        iBodyFormat = 3;
                    }
                    m_oCalendar.BodyFormat = iBodyFormat;
                }

                foreach (string key in p_dictColVal.Keys)
                {
                    ArrayList p_lstVal = p_dictColVal[key];
                    try
                    {
                        if (p_lstVal != null && p_lstVal[0] != null)
                        {
                            switch (key)
                            {
                                // DateTime.Parse uses the current culture, so the text must match
                                // its date format; failures are logged by the per-key catch.
                                case "DateSent":
                                    m_oCalendar.SentOn = DateTime.Parse(p_lstVal[0].ToString());
                                    break;

                                case "DateReceived":
                                    m_oCalendar.ReceivedTime = DateTime.Parse(p_lstVal[0].ToString());
                                    break;

                                // Only the text true, in any case, marks the item read; anything
                                // else marks it unread.
                                case "IsRead":
                                    if (p_lstVal[0].ToString().ToLower().Equals("true"))
                                        m_oCalendar.UnRead = false;
                                    else
                                        m_oCalendar.UnRead = true;
                                    break;
                                // The column's own value is not used; the calendar id comes from
                                // m_messageID.
                                case "MessageId":
                                    objAppointmentID.strCalendarID = m_messageID;
                                    break;
                                // The folder id goes onto the same AppointmentID that MessageId
                                // fills, which becomes the item's Appointment_ID after the loop.
                                case "FolderId":
                                    objFolderID.m_strFolderID = p_lstVal[0].ToString();

                                    ((GenericItemID)objAppointmentID).m_objFolderID = objFolderID;
                                    break;
                                case "Size":
                                    m_oCalendar.Size = int.Parse(p_lstVal[0].ToString());
                                    break;
                                // Importance is stored one lower than the item expects, so 1
                                // becomes 2.
                                case "Importance":
                                    m_oCalendar.Importance = int.Parse(p_lstVal[0].ToString());
                                    m_oCalendar.Importance++;
                                    break;

                                case "MessageClass":
                                    m_oCalendar.MessageClass = p_lstVal[0].ToString();
                                    break;

                                // Body bytes arrive as a byte array or as hex text. Data that
                                // EdbHelper.isLzfuDecoderVersion2Data recognizes goes through
                                // LzfuDecoderVersion2. Otherwise a first byte of 0x18 selects
                                // EdbHelper.DecompressWin2k3, whose output is kept as hex text
                                // rather than decoded, and any other data is decoded with the
                                // item's code page.
                                case "NativeBody":
                                    {
                                        string retVal = "";
                                        messageBuffer = null;

                                        if (p_lstVal[0] != null)
                                        {
                                            if (p_lstVal[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                messageBuffer = ((byte[])p_lstVal[0]);
                                            else
                                                messageBuffer = EdbHelper.HexStringToByteArray(p_lstVal[0].ToString());
                                        }

                                        if (messageBuffer != null)
                                        {
                                            if (EdbHelper.isLzfuDecoderVersion2Data(messageBuffer))
                                                EdbHelper.LzfuDecoderVersion2(messageBuffer, out retVal);
                                            else
                                            {
                                                if (messageBuffer[0] == 0x18)
                                                {
                                                    byte[] btRes = null;
                                                    EdbHelper.DecompressWin2k3(ref messageBuffer, out btRes);
                                                    if (btRes != null)
                                                        retVal = BitConverter.ToString(btRes).Replace("-", "");
                                                }
                                                else
                                                {
                                                    // Encoding.GetEncoding throws for an unknown code
                                                    // page; the per-key catch logs it and no body is
                                                    // set.
                                                    System.Text.Encoding textEncoding = Encoding.GetEncoding(m_oCalendar.InternetCodepage);
                                                    if (textEncoding != null)
                                                        retVal = textEncoding.GetString(messageBuffer);
                                                }
                                            }
                                        }

                                        // Example: BodyType 2 sends the text to RTFBody, and
                                        // BodyType 3, the default, sends it to HTMLBody.
                                        switch (m_oCalendar.BodyFormat)
                                        {
                                            case 1:
                                                m_oCalendar.Body = retVal;
                                                break;
                                            case 2:
                                                m_oCalendar.RTFBody = retVal;
                                                break;
                                            default:
                                                m_oCalendar.HTMLBody = retVal;
                                                break;
                                        }
                                    }
                                    break;

                                // Both property blob columns go through the same
                                // SetProperties_2013 parse, so a tag found in both is set twice
                                // and the blob enumerated later wins.
                                case "PropertyBlob":
                                    messageBuffer = null;
                                    if (p_lstVal[0] != null)
                                    {
                                        if (p_lstVal[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                            messageBuffer = ((byte[])p_lstVal[0]);
                                        else
                                            messageBuffer = EdbHelper.HexStringToByteArray(p_lstVal[0].ToString());
                                    }
                                    if (messageBuffer != null)
                                        SetProperties_2013(ref messageBuffer, p_strMailBoxID);
                                    break;
                                case "OffPagePropertyBlob":
                                    messageBuffer = null;
                                    if (p_lstVal[0] != null)
                                    {
                                        if (p_lstVal[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                            messageBuffer = ((byte[])p_lstVal[0]);
                                        else
                                            messageBuffer = EdbHelper.HexStringToByteArray(p_lstVal[0].ToString());
                                    }
                                    if (messageBuffer != null)
                                        SetProperties_2013(ref messageBuffer, p_strMailBoxID);
                                    break;
                                // Attachment ids come from EdbAttachment.GetAttachmentIds_2013,
                                // applied to the blob as hex. The item's attachments and
                                // m_attachOffsetList are replaced with new lists that hold only
                                // the attachments that loaded.
                                case "SubobjectsBlob":
                                    {
                                        ArrayList alLstValue = null;
                                        string[] p_straRetVal = null;
                                        TORTEZA.SysMessagingItems.Attachment objAttachment = null;

                                        try
                                        {
                                            alLstValue = p_dictColVal["SubobjectsBlob"];
                                            if (alLstValue[0] != null)
                                            {
                                                string strData = string.Empty;
                                                if (alLstValue[0].ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                    strData = BitConverter.ToString((byte[])alLstValue[0]).Replace("-", "");
                                                else
                                                    strData = alLstValue[0].ToString();

                                                p_straRetVal = null;
                                                if (!string.IsNullOrEmpty(strData))
                                                    EdbAttachment.GetAttachmentIds_2013(strData,
                                                        out p_straRetVal);
                                                if (p_straRetVal != null)
                                                {
                                                    ((GenericMessageItem)m_oCalendar).Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iCount = 0; iCount < p_straRetVal.Length; iCount++)
                                                    {
                                                        objAttachment = null;
                                                        // The table name is built from the strMailBoxID
                                                        // property, not from the p_strMailBoxID argument, so
                                                        // that property must be set before this method runs.
                                                        string p_strnonecollectionTable = "Attachment_" + strMailBoxID;
                                                        EdbAttachment.GetAttachment_2013(p_straRetVal[iCount], strMailBoxID, false, p_strnonecollectionTable, out objAttachment, m_appVariables);
                                                        if (objAttachment != null)
                                                        {
                                                            objAttachment.Attachment_ID = new AttachmentID("", "", "", "", p_straRetVal[iCount]);
                                                            ((GenericMessageItem)m_oCalendar).Attachments.Add(objAttachment);
                                                            EdbEngine.AttachmentOffset p_attachData
                                                                = new EdbEngine.AttachmentOffset(p_strnonecollectionTable,
                                                                    p_straRetVal[iCount], m_messageID, objAttachment.FileName);
                                                            m_attachOffsetList.Add(p_attachData);
                                                        }
                                                        else
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Error(ex.Message);
                                            ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                        }
                                        finally
                                        {
                                            alLstValue = null;
                                            p_straRetVal = null;
                                            objAttachment = null;
                                        }
                                    }
                                    break;

                                // EdbRecipient.GetRecepients fills the three address strings from
                                // the list as hex. To, CC and BCC are then assigned even when it
                                // left them null, which clears any earlier values.
                                case "RecipientList":
                                    {
                                        try
                                        {
                                            string p_strTo = null, p_strCC = null, p_strBCC = null;
                                            string p_strRecList = null;

                                            if (p_lstVal[0] != null)
                                            {
                                                if (p_lstVal[0].GetType().ToString().ToUpper().Equals("SYSTEM.BYTE[]"))
                                                    p_strRecList = BitConverter.ToString((byte[])p_lstVal[0]).Replace("-", "");
                                                else
                                                    p_strRecList = p_lstVal[0].ToString();
                                            }

                                            if (p_strRecList != null)
                                                EdbRecipient.GetRecepients(p_strRecList, ref p_strTo, ref p_strCC, ref p_strBCC);

                                            m_oCalendar.To = p_strTo;
                                            m_oCalendar.CC = p_strCC;
                                            m_oCalendar.BCC = p_strBCC;
                                            p_strRecList = null;
                                            p_strTo = null;
                                            p_strCC = null;
                                            p_strBCC = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                // Assigned after the loop even when no MessageId or FolderId column was present,
                // in which case the id carries only its defaults.
                m_oCalendar.Appointment_ID = objAppointmentID;

                bRetVal = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return bRetVal;
        }




        /// <summary>
        /// Parses a property blob: after a 6-byte header comes a 16-bit entry count, then 8-byte
        /// entries made of a 16-bit type, a 16-bit tag and a 32-bit value. Depending on the type,
        /// the value is used inline (ptval) or taken as an offset to a FILETIME (dtTNEF) or to a
        /// string or multi-value record (readVal) read through EdbHelper. The tag, possibly renamed
        /// through the mailbox's map, picks the item field. ptval, readVal and dtTNEF keep their
        /// values between entries. Nothing is parsed when the mailbox id is not found.
        /// </summary>
        internal bool SetProperties_2013(ref byte[] p_btData, string p_strMailboxId)
        {
            bool bRetVal = false;

            bool bIsAppWhCnt = false;
            System.IO.MemoryStream shStrm = new System.IO.MemoryStream(p_btData);
            BinaryReader brd = new BinaryReader(shStrm);

            ushort iPropCount = 0;
            uint iCurrRead = 0;

            ushort iptag = 0;
            ushort iptid = 0;
            ushort iRecordLocation = 0;
            uint ptval = 0;

            ulong iOutDate;
            DateTime dtTNEF = DateTime.Now;

            TORTEZA.SysMessagingItems.Recurrence objRecurrence = new TORTEZA.SysMessagingItems.Recurrence();

            TORTEZA.SysReader2Helper.SysReader2CommanMethods objReader2CommanMethods = null;

            TORTEZA.SysMessagingItems.Weekly weekly = new TORTEZA.SysMessagingItems.Weekly();
            TORTEZA.SysMessagingItems.Daily daily = new TORTEZA.SysMessagingItems.Daily();
            TORTEZA.SysMessagingItems.Yearly yearly = new TORTEZA.SysMessagingItems.Yearly();

            string readVal = "";

            byte[] p_strAttendees = null;

            try
            {
                // The mailbox supplies the extended-property name map used to rename tags below.
                // The as cast gives null when the key is missing or the entry is not an
                // EdbMailbox.
                EdbMailbox m_curLookup = m_appVariables.hshMailbox[p_strMailboxId] as EdbMailbox;

                if (m_curLookup != null)
                {
                    // Skips the 6-byte header that precedes the entry count.
                    shStrm.Position += 6;
                    iPropCount = brd.ReadUInt16();

                    // The loop ends when the count reaches zero or fewer than 8 bytes remain. An
                    // entry that throws is logged and not counted, and reading continues from
                    // wherever the stream position was left.
                    while (iPropCount > 0 && ((brd.BaseStream.Length - brd.BaseStream.Position) >= 8)) /* Record Type (2) + Record Tag (2) + Record Value (4) */
                    {
                        try
                        {
                            iptid = brd.ReadUInt16();
                            iptag = brd.ReadUInt16();

                            iCurrRead = brd.ReadUInt32();
                            // Types 0x1818 and 0x0808 carry their value inline in the 32-bit
                            // field.
                            if (iptid == 0x1818 || iptid == 0x0808)
                                ptval = iCurrRead;
                            else if (iptid == 0xC8C8)
                            {
                                // Type 0xC8C8 reads a multi-value record at the offset into
                                // readVal.
                                EdbHelper.ReadMultivaluedData_2013(p_btData, iCurrRead, out readVal);
                            }
                            else if (iptid == 0x3838)
                            {
                                // For type 0x3838 the field is an offset: the 8 bytes starting at
                                // offset + 1 are read as a FILETIME, and the reader then returns
                                // to the next entry. Example: a field of 0x40 reads bytes 0x41 to
                                // 0x48.
                                iRecordLocation = (ushort)(brd.BaseStream.Position);
                                dtTNEF = System.DateTime.Now;
                                brd.BaseStream.Position = iCurrRead + 0x01;
                                iOutDate = brd.ReadUInt64();

                                try
                                {
                                    // The time is converted only when the 8-byte value lies within
                                    // the blob. Otherwise dtTNEF keeps the DateTime.Now set just
                                    // above.
                                    if ((brd.BaseStream.Length - (iCurrRead + 0x01)) >= 8)
                                        dtTNEF = System.DateTime.FromFileTime((Int64)iOutDate);
                                }
                                catch (Exception ex)
                                { }

                                brd.BaseStream.Position = iRecordLocation;
                            }
                            else if (iptid == 0x4848)
                            {
                                // Types 0x4848 and 0x5050 are both string records decoded with the
                                // item's code page, so the 2013 loader's CodePage column applies
                                // here.
                                EdbHelper.ReadRecord(p_btData, iCurrRead, m_oCalendar.InternetCodepage, out readVal);
                            }
                            else if (iptid == 0x5050)
                            {
                                EdbHelper.ReadRecord(p_btData, iCurrRead, m_oCalendar.InternetCodepage, out readVal);
                            }

                            // Tags are looked up in the map by their decimal text, and a non-empty
                            // mapped value is parsed as a decimal tag. Example: tag 0x8003 is
                            // looked up as 32771, and a mapped value of 33330 turns it into
                            // 0x8232. A bad mapped value throws inside the inner try and the
                            // original tag is kept.
                            if (m_curLookup.m_extendedPropertyNameMapping != null && m_curLookup.m_extendedPropertyNameMapping.ContainsKey(iptag.ToString()))
                            {
                                try
                                {
                                    string opName = m_curLookup.m_extendedPropertyNameMapping[iptag.ToString()] as string;

                                    if (!string.IsNullOrEmpty(opName))
                                        iptag = Convert.ToUInt16(opName);
                                }
                                catch (Exception ex) { }
                            }

                            switch (iptag)
                            {
                                // The recurrence string is taken only when an earlier entry
                                // already marked the item recurring, so this tag must come after
                                // one of the tags that set IsRecurring.
                                case 0x8232:
                                    if (m_oCalendar.IsRecurring)
                                        m_oCalendar.RecurrenceString = readVal;
                                    break;
                                // The raw bytes at the offset become RecurrenceState as hex text;
                                // a non-null RecurrenceState triggers setRecuurence after the
                                // loop.
                                case 0x8216:
                                    p_strAttendees = null;
                                    EdbHelper.ReadRecord(p_btData, iCurrRead, out p_strAttendees);
                                    if (p_strAttendees != null)
                                    {
                                        m_oCalendar.RecurrenceState = BitConverter.ToString(p_strAttendees).Replace("-", "");
                                        m_oCalendar.IsRecurring = true;
                                    }
                                    break;
                                // 0x8234 and 0x8066 both write TimeZone from readVal.
                                case 0x8234:
                                    m_oCalendar.TimeZone = readVal;
                                    break;
                                // 0x825E and 0x825F store the raw bytes at their offsets as hex
                                // text in StartTimeZone and EndTimeZone.
                                case 0x825E:
                                    p_strAttendees = null;
                                    EdbHelper.ReadRecord(p_btData, iCurrRead, out p_strAttendees);
                                    if (p_strAttendees != null)
                                    {
                                        m_oCalendar.StartTimeZone = BitConverter.ToString(p_strAttendees).Replace("-", "");
                                    }
                                    break;
                                case 0x825F:
                                    p_strAttendees = null;
                                    EdbHelper.ReadRecord(p_btData, iCurrRead, out p_strAttendees);
                                    if (p_strAttendees != null)
                                    {
                                        m_oCalendar.EndTimeZone = BitConverter.ToString(p_strAttendees).Replace("-", "");
                                    }
                                    break;
                                case 0x8066:
                                    m_oCalendar.TimeZone = readVal;
                                    break;
                                // SentOn takes the last FILETIME read.
                                case 0x8081:
                                    m_oCalendar.SentOn = dtTNEF;
                                    break;
                                // The inline value selects the pattern: 1 daily, 2 weekly, 3
                                // monthly, 4 yearly. Any other value leaves the pattern unset but
                                // is still copied to RecurrenceType, and the item is still marked
                                // recurring.
                                case 0x8231:
                                    objRecurrence.RecurreneType = ptval.ToString();
                                    m_oCalendar.RecurrenceType = (int)ptval;
                                    switch (ptval)
                                    {
                                        case 1: //Day
                                            objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Daily;
                                            break;
                                        case 2: //Week
                                            objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Weekly;
                                            break;
                                        case 3: //Month
                                            objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Monthly;
                                            break;
                                        case 4: //Year
                                            objRecurrence.RecurrencePattern = TORTEZA.SysMessagingItems.RecType.Yearly;
                                            break;
                                    }
                                    m_oCalendar.IsRecurring = true;
                                    break;
                                // 0x8021 and 0x8075 use the last FILETIME read, which is the
                                // current time if that entry's date did not fit inside the blob.
                                case 0x8021:
                                    objRecurrence.RecurrenceStartDate = dtTNEF;
                                    m_oCalendar.IsRecurring = true;
                                    break;
                                case 0x8075:
                                    objRecurrence.RecurrenceEndDate = dtTNEF;
                                    m_oCalendar.IsRecurring = true;
                                    break;
                                // 0x0037 always writes Subject, while 0x0e1d only fills an empty
                                // one, so 0x0037 wins whichever comes first.
                                case 0x0037:
                                    m_oCalendar.Subject = readVal;
                                    break;
                                case 0x0e1d:
                                    if (string.IsNullOrEmpty(m_oCalendar.Subject))
                                        m_oCalendar.Subject = readVal;
                                    break;
                                case 0x8208:
                                    m_oCalendar.Location = readVal;
                                    break;
                                // Only an inline value of 1 sets ResponseRequested; any other
                                // value clears it.
                                case 0x63:
                                    if (ptval == 1)
                                        m_oCalendar.ResponseRequested = true;
                                    else
                                        m_oCalendar.ResponseRequested = false;
                                    break;
                                // 0x60 and 0x61 set Start and End, and 0x8235 and 0x8236 set
                                // ClipStart and ClipEnd, all from the last FILETIME read.
                                case 0x60:
                                    m_oCalendar.Start = dtTNEF;
                                    break;
                                case 0x61:
                                    m_oCalendar.End = dtTNEF;
                                    break;
                                case 0x8235:
                                    m_oCalendar.ClipStart = dtTNEF;
                                    break;
                                case 0x8236:
                                    m_oCalendar.ClipEnd = dtTNEF;
                                    break;
                                case 0x0c1a:
                                    m_oCalendar.SenderName = readVal;
                                    break;
                                case 0x0c1e:
                                    m_oCalendar.SenderEmailType = readVal;
                                    break;
                                case 0x0c1f:
                                    m_oCalendar.SenderEmailAddress = readVal;
                                    break;
                                case 0x3FF8: //Organizer
                                    m_oCalendar.Organizer = readVal;
                                    break;
                                // Flags, ReminderMinutesBeforeStart, BusyStatus, MeetingStatus,
                                // ResponseStatus and Duration take the inline value cast to int,
                                // so a value with the top bit set becomes negative.
                                case 0x4019:
                                    m_oCalendar.Flags = (int)ptval;
                                    break;
                                case 0x8002:
                                    m_oCalendar.Categories = readVal;
                                    break;
                                // ReminderTime, CommonStart and CommonEnd take the last FILETIME
                                // read.
                                case 0x8502:
                                    m_oCalendar.ReminderTime = dtTNEF;
                                    break;
                                case 0x8501:
                                    m_oCalendar.ReminderMinutesBeforeStart = (int)ptval;
                                    break;
                                case 0x8516:
                                    m_oCalendar.CommonStart = dtTNEF;
                                    break;
                                case 0x8517:
                                    m_oCalendar.CommonEnd = dtTNEF;
                                    break;
                                case 0x8205:
                                    {
                                        m_oCalendar.BusyStatus = (int)ptval;
                                        break;
                                    }
                                case 0x8217:
                                    m_oCalendar.MeetingStatus = (int)ptval;
                                    break;
                                case 0x8218:
                                    m_oCalendar.ResponseStatus = (int)ptval;
                                    break;
                                case 0x8213:
                                    m_oCalendar.Duration = (int)ptval;
                                    break;
                                // Sets IsRecurring from the inline value, so any value other than
                                // 1 clears a flag set by earlier recurrence tags, and later tags
                                // such as 0x8232 see the new state.
                                case 0x8223:
                                    if (ptval == 1) //Recurring
                                        m_oCalendar.IsRecurring = true;
                                    else
                                        m_oCalendar.IsRecurring = false;
                                    break;
                            }
                            iPropCount--;
                        }
                        catch (Exception ex)
                        {
                            ObjectHolder.m_objLogFile.Error("in loop");
                            ObjectHolder.m_objLogFile.Error(ex.Message);
                            ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                        }
                    }
                    // Runs once per blob, after all entries, and only when a recurrence state was
                    // found. With both blob columns present it can run twice on the same item.
                    objReader2CommanMethods = new SysReader2CommanMethods();
                    if (m_oCalendar.RecurrenceState != null)
                        objReader2CommanMethods.setRecuurence((GenericMessageItem)m_oCalendar);
                    p_strAttendees = null;
                    shStrm = null;
                    brd = null;
                }

            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return bRetVal;
        }
        #endregion
    }
}

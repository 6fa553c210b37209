/*
 * Finds the page size and a header value of an EDB database file, scans every page to record leaf
 * pages by owning FDP and key, and supplies decoders for compressed message bodies plus small
 * record readers. ProcessAdvanceScan is the scan entry point: it calls AdvanceScan, which builds
 * one byte range and runs Scan over it, and Scan passes each qualifying leaf page through
 * getFinalKey and AddToCollection into the leaf-page and long-value hashtables held in the shared
 * application variables. After the page scan the catalog table is read first, then the mailbox and
 * folder tables, with progress raised through updateScanStatus at fixed percentages. The page size
 * stored in the application variables must be set before GetEdbPageInstance or the scan can turn
 * page numbers into file offsets. Writes to the shared collections and progress counters happen
 * under the EdbHelper_locker lock.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;

using Oyster.Math;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Class which contains helper functions to find Message Table of the EDB File
    /// and Generates a list of all the Leaf pages containing references to messages.
    /// </summary>
    internal class EdbHelper
    {
        #region Variables and delegate
        // to store amount of bytes that read at a time
        private byte[] m_readOneMBBufferData = null;
        // to calculate the percentage of scanning
        private EdbEngine.ApplicationVariables m_appVariables = null;
        // to update the percentage of scanning
        public delegate void ScanStatusUpdateHandler(int p_intPercent);
        /// <summary>
        /// Raised with a percentage; AdvanceScan subscribes each inner helper's event to
        /// EdbEngine_UpdateScanStatus, so progress reported by Scan reaches whoever subscribed to
        /// this instance.
        /// </summary>
        public event ScanStatusUpdateHandler updateScanStatus;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_appVariables">Application variables of the current scan</param> 
        internal EdbHelper(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = null;

            // Scan, AddToCollection and getFinalKey read the page size, stop flag and collections
            // from this object without checking it for null, so a null argument makes them fail on
            // first use.
            m_appVariables = p_appVariables;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Scans the EDB file to determine the page size being used throughout the database
        /// </summary>
        /// <param name="p_strPath">Path of the EDB file</param>
        /// <returns>Page Size in bytes</returns>
        /// 

        internal static int FindCopyOfFileHeader(string p_strPath)
        {
            // Two readers are used: binread over the file and m_BinaryReader over an in-memory
            // copy of its start; the finally block closes both, whichever were created.
            BinaryReader binread = null;
            BinaryReader m_BinaryReader = null;
            byte[] l_bytData = null;
            // Hex text of the four-byte marker; the search runs over a hex string, so each byte of
            // the file takes two characters of this pattern.
            String m_strPageSizeString = "EFCDAB89";

            int m_intReturn = 0;

            try
            {
                try
                {
                    // A failure to open is reported as 0xE0000001 so callers can tell a missing or
                    // locked file apart from a file whose header cannot be found (0xE0000002).
                    binread = new BinaryReader(new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                }
                catch (Exception e) //File does not exist
                {
                    throw new EdbException(0xE0000001u, "Could not open file"); //[R01r02] Error code added to distinguish database corrupt and not exist cases
                }

                // A file shorter than 65536 bytes yields a shorter array; a later seek past its
                // end then makes ReadInt32 throw, which the general catch turns into 0xE0000003.
                l_bytData = binread.ReadBytes(65536); //Read first 65536 bytes only

                Stream memstream = new MemoryStream(l_bytData);
                m_BinaryReader = new BinaryReader(memstream);
                // Collects the byte offsets of every marker match within the first 64 KiB.
                ArrayList m_alindex = new ArrayList();
                UInt32 offset = 0; String in_hex; int pos;

                //"EFCDAB89" is after checksum field which is 8 bytes long. So we are seaching in the whole file for EFCDAB89 which means we are
                //searching for all cheksums since the page header info starts just after 8 bytes.
                in_hex = BitConverter.ToString(l_bytData);
                // BitConverter.ToString gives dash-separated pairs such as "EF-CD-AB-89"; removing
                // the dashes makes every character index exactly twice the byte offset.
                in_hex = in_hex.Replace("-", "");
                pos = 0;

                // Each match is stored as pos / 2, and the search resumes 8 characters later, just
                // past the match. For example, a match at character 8200 is recorded as byte
                // offset 4100.
                while (in_hex.IndexOf(m_strPageSizeString, pos) != -1)
                {
                    pos = in_hex.IndexOf(m_strPageSizeString, pos);
                    m_alindex.Add(pos / 2);
                    pos = pos + 8;
                }

                // No marker anywhere in the first 64 KiB means no page header can be read,
                // reported as 0xE0000002.
                if (m_alindex.Count == 0)
                {
                    throw new EdbException(0xE0000002u, "File header not found");
                    /*No chksum found at all in first 64Kb. But there may be some other pages first pages 
                     * which are seeemed to be valid.*/ 
                } 
                bool isPageSizeDetected = false;

                //read page size from each chksum value ( this value is present at offset 232 from chksum & is of 4 bytes)
                foreach (Object obj in m_alindex)
                {
                    // The ArrayList holds boxed ints, so each entry is converted back before use.
                    int off = Convert.ToInt32(obj); 
                    // With this test a match at byte 4 is ignored while a match at byte 4100 is
                    // examined.
                    if (off < 2048)
                    {
                        /*[R01r03] This means it is a redundant copy. Copies of 2K size are kept at a fixed offset in EDB file.
                         * So ignore this page and check other chksum. We don't need to check variour copies.*/
                        continue;
                    }
                    // The candidate page size is the little-endian Int32 found 232 bytes after the
                    // match offset.
                    m_BinaryReader.BaseStream.Seek(off + 232, SeekOrigin.Begin);
                    int pagesize = m_BinaryReader.ReadInt32();
                    // Values that are multiples of 4096 and at most 32768 are accepted, e.g. 8192;
                    // 0 also meets both conditions. The loop does not stop on success, so the last
                    // qualifying match in the first 64 KiB decides the returned size.
                    if (pagesize <= 32768 && pagesize % 4096 == 0)
                    {
                        m_intReturn = pagesize;
                        isPageSizeDetected = true;
                    }
                    else
                        continue;
                }
                // Matches existed but none gave an acceptable size, so the same 0xE0000002 error
                // as the no-match case is raised.
                if (!isPageSizeDetected)
                {
                    throw new EdbException(0xE0000002u, "File header not found");
                }
            }
            catch (EdbException p_objError)
            {
                // Rethrowing with the same code and message keeps 0xE0000001 and 0xE0000002
                // intact; an exception raised inside a catch block is not caught by the sibling
                // handler below.
                throw new EdbException(p_objError.m_uintErrorCode, p_objError.m_strErrorMsg);
            }
            catch (Exception p_objError)
            {
                // Any other failure, such as reading past the end of a short buffer, becomes
                // 0xE0000003.
                throw new EdbException(0xE0000003u, "Error occurred while reading file header");
            }
            finally
            {
                if (binread != null)
                {
                    binread.Close();
                    binread = null;
                }

                if (m_BinaryReader != null)
                {
                    m_BinaryReader.Close();
                    m_BinaryReader = null;
                }
            }

            // Returns only after a size was accepted; every failure path above throws instead of
            // returning 0.
            return m_intReturn;
        }

        /// <summary>
        /// Reads the header of the EDB file to determine the last modified page number
        /// </summary>
        /// <param name="p_strPath">Path of the EDB File</param>
        /// <returns>Last modified page number</returns>
        internal static int ReadFileHeader(string p_strPath)
        {
            // Result is the UInt32 stored 236 bytes into the page that starts at byte offset
            // pageSize, cast to int, so values above int.MaxValue come back negative.
            int m_intReturn = 0;
            BinaryReader m_BinaryReader = null;
            int m_intPageSize = 0;

            // Runs before the try, so errors 0xE0000001 and 0xE0000002 from the header search
            // reach the caller unchanged.
            m_intPageSize = FindCopyOfFileHeader(p_strPath);
            byte[] m_btData = null;
            bool fileHeaderRead = false;

            try
            {
                m_BinaryReader = new BinaryReader(new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                // The page size doubles as the byte offset of the page read here; with 8192 the
                // two seeks land on byte 8428.
                m_BinaryReader.BaseStream.Seek(m_intPageSize,SeekOrigin.Begin);
                m_BinaryReader.BaseStream.Seek(236, SeekOrigin.Current);

                m_intReturn = (int)m_BinaryReader.ReadUInt32();
                fileHeaderRead = true;
            }
            catch (Exception p_objError)
            {
                // Any open, seek or read failure, including a file too short to hold the field, is
                // reported as 0xE0000003.
                throw new EdbException(0xE0000003u, "Error occurred while reading file header");
            }
            finally
            {
                if (m_BinaryReader != null)
                {
                    m_BinaryReader.Close();
                    m_BinaryReader = null;
                }
            }

            return m_intReturn;
        }

        /// <summary>
        /// Reads the header off the EDB File to determine the size of the pages and the last modified page
        /// </summary>
        /// <param name="p_strPath">Path of the EDB File</param>
        /// <param name="p_pageSize">Variable to retrive page size</param>
        /// <returns>Last modified page number</returns>
        internal static int ReadFileHeader(string p_strPath, out int p_pageSize)
        {
            // Same read as the single-argument overload, but the page size found along the way is
            // also handed back to the caller.
            int m_intReturn = 0;
            BinaryReader m_BinaryReader = null;
            int m_intPageSize = 0;
            // Called outside the try, so header-search errors keep their own codes.
            m_intPageSize = FindCopyOfFileHeader(p_strPath);
            try
            {
                m_BinaryReader = new BinaryReader(new FileStream(p_strPath, FileMode.Open, FileAccess.Read, FileShare.Read));
                // Reads the field at pageSize + 236, as in the other overload.
                m_BinaryReader.BaseStream.Seek(m_intPageSize, SeekOrigin.Begin);
                m_BinaryReader.BaseStream.Seek(236, SeekOrigin.Current);

                m_intReturn = (int)m_BinaryReader.ReadUInt32();
            }
            catch (Exception p_objError)
            {
                // Because the exception leaves the method here, p_pageSize is never assigned on a
                // failed read.
                throw new EdbException(0xE0000003u, "Error occurred while reading file header");
            }
            finally
            {
                if (m_BinaryReader != null)
                {
                    m_BinaryReader.Close();
                    m_BinaryReader = null;
                }
            }
            // Assigned only after the reader is closed and the read succeeded.
            p_pageSize = m_intPageSize;
            return m_intReturn;
        }

        /// <summary>
        /// Searches a stream for a sequence of values held in parallel SearchCriteria arrays, one
        /// entry per value, each giving the value, whether it is read as 16 bits or one byte, the
        /// direction and whether to reset the position first. p_memStrm and p_binRead must wrap the
        /// same stream, since positions are set on one and reads are made through the other.
        /// Returns true only when the last entry matches; lPosfound holds the offset where each
        /// entry matched, or -1 after a mismatch.
        /// </summary>
        internal static bool searchSpecifiedChars(ref Stream p_memStrm, ref BinaryReader p_binRead, ref SearchCriteria p_searchParam)
        {
            bool isResultFound = false;
            //Validate incoming input argument
            if (p_memStrm == null && p_binRead == null && p_searchParam.bResetPos == null && p_searchParam.i16charsTosearch == null && p_searchParam.bsearchDir == null
                && p_searchParam.bIsUnicodeChar == null && (p_searchParam.i16charsTosearch.Length != p_searchParam.bsearchDir.Length) && (p_searchParam.bsearchDir.Length != p_searchParam.bIsUnicodeChar.Length)
                && (p_searchParam.bIsUnicodeChar.Length != p_searchParam.bResetPos.Length))
                return isResultFound;

            // Index of the entry currently being looked for; it only grows, so entries are matched
            // strictly in order.
            int m_intFoundCount = 0;//this shows the number of result found
            int m_intReadSize = 0;//this shows how many bytes are read from the specified position
            Int16 m_i16CharFromBlock;
            bool isCurPosUpdated = false;
            // Replaced on every call, with one slot per search value.
            p_searchParam.lPosfound = new long[p_searchParam.i16charsTosearch.Length];
            // Starts at byte 0 because the entry index is still 0 here.
            p_memStrm.Position = m_intFoundCount;

            while (m_intFoundCount < p_searchParam.i16charsTosearch.Length)
            {
                // A forward entry with the reset flag starts again from byte 0 of the stream.
                if (p_searchParam.bResetPos[m_intFoundCount] && p_searchParam.bsearchDir[m_intFoundCount])//reset stream to begining of buffer
                    p_memStrm.Position = 0;
                else if (p_searchParam.bResetPos[m_intFoundCount] && !p_searchParam.bsearchDir[m_intFoundCount] && !isCurPosUpdated)
                {
                    // A backward entry jumps to the last two bytes once; isCurPosUpdated stops a
                    // repeat jump until a match clears it for the next entry.
                    p_memStrm.Seek(-2, SeekOrigin.End);//for backward search reset stream to end and read two bytes. 
                    isCurPosUpdated = true;
                }

                // A 16-bit read needs two bytes left, while a one-byte read needs Position + 1 <
                // Length, that is at least two bytes left; otherwise the search ends with false.
                if (p_searchParam.bIsUnicodeChar[m_intFoundCount] && ((p_memStrm.Position + 2) <= p_memStrm.Length))//read 2 bytes if byte to search is Unicode
                {
                    // Reads little-endian, so the bytes 0x41 0x00 compare equal to a value of
                    // 0x0041.
                    m_i16CharFromBlock = (Int16)p_binRead.ReadUInt16();
                    m_intReadSize += 2;
                }
                else if (!p_searchParam.bIsUnicodeChar[m_intFoundCount] && ((p_memStrm.Position + 1) < p_memStrm.Length))//read one byte if byte to search is not Unicode
                {
                    m_i16CharFromBlock = p_binRead.ReadByte();
                    m_intReadSize += 1;
                }
                else
                {
                    isResultFound = false;
                    break;
                }

                if (m_i16CharFromBlock == p_searchParam.i16charsTosearch[m_intFoundCount])//compare the bytes read from blocks and result set to search
                {

                    // Records the offset where the matched value started: two bytes back for a
                    // 16-bit value, one byte back for a single byte.
                    p_searchParam.lPosfound[m_intFoundCount] = p_searchParam.bIsUnicodeChar[m_intFoundCount] ? p_memStrm.Position - 2 : p_memStrm.Position - 1;
                    //seek to 2 position before
                    isCurPosUpdated = false;

                    // The final entry matched, so the whole sequence has been found in order.
                    if ((m_intFoundCount + 1) == p_searchParam.i16charsTosearch.Length)
                    {
                        isResultFound = true;
                        break;
                    }

                    // Moves to the next entry; the direction and width checks below then use the
                    // new entry's settings.
                    m_intFoundCount += 1;
                }
                else
                    p_searchParam.lPosfound[m_intFoundCount] = -1;

                // The direction of the entry now current decides whether the lower bound applies.
                if (!p_searchParam.bsearchDir[m_intFoundCount])//for seek backward set backward within valid range
                {
                    // A backward search gives up once the position is 3 or less.
                    if (((p_memStrm.Position) <= 3) )//backward serach cant goes beyond 0 index
                        break;
                }

                // A forward 16-bit read moves the position 2 bytes on; stepping back 1 means the
                // next window starts one byte later, e.g. a read at 10-11 leaves 12, and the next
                // read starts at 11.
                if (p_searchParam.bIsUnicodeChar[m_intFoundCount] && p_searchParam.bsearchDir[m_intFoundCount])
                    p_memStrm.Position -= 1;//move the seek position to 1
                else if (p_searchParam.bIsUnicodeChar[m_intFoundCount] && !p_searchParam.bsearchDir[m_intFoundCount] && ((p_memStrm.Position - 3) > 0))
                    p_memStrm.Position -= 3;//move the seek position to 3 to make byte seek one step from bottom

            }
            return isResultFound;
        }

        /// <summary>
        /// Returns the page data from the page number specified. It builds an EdbPage 
        /// which contains the header information of the Page and also the content from which the Leaf and Internal
        /// Nodes can be retrieved.
        /// </summary>
        /// <param name="p_intPgNum">Page Number which is retrived</param>
        /// <param name="m_appVariables">Application variables holding the EDB path and page size</param>
        /// <returns>EdbPage</returns>
        internal static EdbPage GetEdbPageInstance(
                                            int p_intPgNum, EdbEngine.ApplicationVariables m_appVariables)
        {
            // This empty page is what callers receive when the stop flag is set or the read fails.
            EdbPage m_objOPage = new EdbPage();
            byte[] m_btHdrX = null;
            byte[] m_btPgBdyX = null;
            BinaryReader m_BinaryReader = null;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return m_objOPage;

                // Page p sits at file offset (p + 1) × page size, e.g. page 5 with 8192-byte pages
                // starts at 49152. Widening to Int64 before the multiply avoids int overflow in
                // files beyond 2 GB.
                Int64 m_intFilePointer = (Int64)(p_intPgNum + 1)
                                            * m_appVariables.m_intPageSize;
                m_BinaryReader = new BinaryReader(new FileStream(m_appVariables.m_strEdbPath,
                                            FileMode.Open, FileAccess.Read, FileShare.Read));
                m_BinaryReader.BaseStream.Seek(m_intFilePointer, SeekOrigin.Begin);
                // The header and body are read back to back, so together they cover exactly one
                // page; near the end of the file ReadBytes may return shorter arrays.
                m_btHdrX = m_BinaryReader.ReadBytes(m_appVariables.m_intHeaderSize);
                m_btPgBdyX = m_BinaryReader.ReadBytes(m_appVariables.m_intPageSize
                                                                        - m_appVariables.m_intHeaderSize);

                // The header bytes are pinned so Marshal.PtrToStructure can copy them into
                // EdbPage.Header; the handle is freed as soon as the copy is made.
                GCHandle pinnedPacket = GCHandle.Alloc(m_btHdrX, GCHandleType.Pinned);
                // The page is sized to the body length, page size minus header size.
                m_objOPage = new EdbPage(m_appVariables.m_intPageSize
                                                    - m_appVariables.m_intHeaderSize);
                m_objOPage.m_pgHead
                    = (EdbPage.Header)Marshal.PtrToStructure(pinnedPacket.AddrOfPinnedObject(), typeof(EdbPage.Header));
                pinnedPacket.Free();
                // The page keeps a reference to the body array, so the nulling in the finally
                // block below does not affect it.
                m_objOPage.pageBody = m_btPgBdyX;
            }
            catch (Exception objError)
            {
                // Errors are logged instead of thrown, so callers must treat a page without a body
                // as a failed read.
                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
            }
            finally
            {
                if (m_BinaryReader != null)
                {
                    m_BinaryReader.Close();
                    m_BinaryReader = null;
                }
                m_btPgBdyX = null;
                m_btHdrX = null;
            }
            return m_objOPage;
        }

        /// <summary>
        /// Function to convert Hex string to byte array.
        /// </summary>
        internal static byte[] HexStringToByteArray(string Hex)
        {
            // Each pair of hex characters becomes one byte; an odd-length string makes the last
            // iteration index past the end and throw.
            byte[] bytes = new byte[Hex.Length / 2];
            // Looked up by the upper-cased character minus '0', so the digits map to 0-9 and the
            // letters A-F, which sit 17 to 22 above '0', map to 0x0A-0x0F.
            int[] hexValue = new int[] { 0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                                     0x00, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F };

            for (int x = 0, i = 0; i < Hex.Length; i += 2, x += 1)
            {
                // The first character gives the high nibble and the second the low; for "3C", '3'
                // gives 3 and 'C' (index 19) gives 0x0C, producing 0x3C.
                bytes[x] = (byte)((hexValue[Char.ToUpper(Hex[i + 0]) - '0'] << 4) |
                                   hexValue[Char.ToUpper(Hex[i + 1]) - '0']);
            }
            return bytes;
        }

        /// <summary>
        /// Method to generate a unique temporary path for eml file.
        /// </summary>
        /// <returns></returns>
        internal static string GenerateEmlPath()
        {
            // Returns a path only; no file is created, just the temp folder beside the executing
            // assembly.
            string strEmlFile = "";

            try
            {
                strEmlFile = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                strEmlFile += "\\temp";

                // CreateDirectory does nothing if the folder already exists, so repeated calls are
                // harmless.
                System.IO.Directory.CreateDirectory(strEmlFile);
                // A new GUID name gives each call a distinct file name within the folder.
                strEmlFile = strEmlFile +"\\" +Guid.NewGuid().ToString()+".eml";
            }
            catch (Exception p_objError)
            {
                // On failure the partial value built so far, possibly just the folder path, is
                // returned after logging.
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.StackTrace.ToString());
            }
            return strEmlFile;
        }


        /// <summary>
        /// Method for ASCII 7(de)compression
        /// </summary>
        internal static string AsciiDeCompressionAlgorithm(ref byte[] p_btData)
        {  
            // Unpacks text stored as 7-bit characters packed into consecutive bytes. The first
            // byte of the array is skipped, and an exception leaves the result as an empty string.
            string lstrData = "";
            try
            {
                // iShift counts how many high bits of the previous byte are still owed to the next
                // character; iPrev holds those bits.
                byte iCur = 0x0;
                byte iShift = 0x0;
                byte iPrev = 0x0;
                byte iOut = 0x0;
                byte iTemp = 0x0;
                System.Text.StringBuilder strBuff = new System.Text.StringBuilder();

                // Starts at index 1, so arrays of 0 or 1 bytes give an empty string.
                for (int i = 1; i < p_btData.Length; i++)
                {
                    iCur = p_btData[i];

                    iOut = iPrev;
                    // After seven input bytes the carried bits form a whole character, which is
                    // emitted without consuming input; i-- makes the same byte be read again on
                    // the next pass.
                    if (iShift == 7)
                    {
                        strBuff.Append(Char.ConvertFromUtf32(iOut));
                        iPrev = 0;
                        iShift = 0;
                        i--;
                    }
                    else
                    {
                        // Keeps the low (7 - iShift) bits of the current byte and moves them above
                        // the carried bits. For the bytes 0xC8 0x32: 0xC8 gives 0x48 'H' and
                        // carries 1; 0x32 gives 0x64, OR 1 = 0x65 'e'.
                        iTemp = (byte)(iCur << (iShift + 1));
                        iTemp >>= iShift + 1;
                        iTemp <<= iShift;
                        iOut |= iTemp;
                        iShift++;
                        // The top iShift bits of the current byte carry over to the next
                        // character.
                        iPrev = (byte)(iCur >> (8 - iShift));

                        strBuff.Append(Char.ConvertFromUtf32(iOut));
                    }
                    iCur = 0;
                    iTemp = 0;
                    iOut = 0;
                }
                // If the input ends exactly when seven bits are carried, they form one last
                // character.
                if (iShift == 7) strBuff.Append(Char.ConvertFromUtf32(iPrev));

                lstrData = strBuff.ToString();
            }
            catch (Exception e)
            {
                
            }
            return lstrData;
        }


        /// <summary>
        /// Decompresses an LZ-style buffer: skip one byte, read a 16-bit output size, then process
        /// 32-bit control words. Each control bit, taken from the high end first, selects a literal
        /// byte or a back-reference. Returns false if any index runs out of range; outputBuffer
        /// then holds whatever was decoded so far.
        /// </summary>
        internal static Boolean DecompressWin2k3(ref byte[] inputData, out Byte[] outputBuffer)
        {
            UInt32 inputOffset = 0;
            UInt32 outputOffset = 0;
            UInt32 control = 0;
            UInt32 tagMask = 0;
            UInt32 flag = 0;
            UInt32 length = 0;
            UInt32 nibbleOffset = 0;
            UInt32 messageSize = 0;
            MemoryStream memStrm = null;
            BinaryReader binRead = null;
            byte[] data;
            bool isSuccess = false;

            outputBuffer = null;

            try
            {
                memStrm = new MemoryStream(inputData);
                binRead = new BinaryReader(memStrm);
                // The byte at position 0 is skipped; bytes 1-2 give the expected output size.
                binRead.BaseStream.Position += 1;
                messageSize = binRead.ReadUInt16();
                // data excludes the three header bytes, so every inputOffset below indexes from
                // the start of the compressed stream.
                data = binRead.ReadBytes(inputData.Length - 3);
                outputBuffer = new byte[messageSize];

                while (outputOffset < messageSize)
                {
                    if (tagMask == 0x00)
                    {
                        // Control words are read little-endian, four bytes at a time, whenever the
                        // previous word's 32 bits are used up.
                        control = (UInt32)(data[inputOffset + 3] << 24 | data[inputOffset + 2] << 16 | data[inputOffset + 1] << 8 | data[inputOffset]);

                        inputOffset += 4;
                        // tagMask counts down from 31 to 0, so the most significant control bit
                        // governs the first item.
                        tagMask = 0x20;
                    }
                    tagMask = tagMask - 1;
                    if (((control >> (Int32)(tagMask)) & 1) == 0x00)
                    {
                        // A 0 bit copies one input byte to the output unchanged.
                        outputBuffer[outputOffset] = data[inputOffset];
                        inputOffset++;
                        outputOffset++;
                    }
                    else
                    {
                        // A 1 bit reads a 16-bit little-endian token: the low 3 bits give a length
                        // code and the remaining 13 bits the back distance.
                        length = (UInt32)(data[inputOffset + 1] << 8 | data[inputOffset]);
                        inputOffset += 2;
                        flag = (UInt32)(length / 8);
                        length = length % 8;

                        // Length code 7 means an extended length follows. Two extended tokens
                        // share one byte: the first takes its low nibble and records where it is,
                        // the next takes its high nibble and clears the record.
                        if (length == 0x07)
                        {
                            if (nibbleOffset == 0x00)
                            {
                                nibbleOffset = inputOffset;
                                length = (UInt32)(data[inputOffset] % 16);
                                inputOffset++;
                            }
                            else
                            {
                                length = (UInt32)(data[nibbleOffset] / 16);
                                nibbleOffset = 0x00;
                            }
                            // A nibble of 15 makes the next byte the length; a byte of 255 makes
                            // the next 16-bit value the length, less 0x16.
                            if (length == 0x0f)
                            {
                                length = data[inputOffset];
                                inputOffset++;
                                if (length == 0xff)
                                {
                                    length = (UInt32)(data[inputOffset + 1] << 8 | data[inputOffset]);
                                    inputOffset += 2;
                                    length -= 0x16;
                                }
                                length += 0x0f;
                            }
                            // The added constants build the final count; for a 16-bit value of 100
                            // the count is 100 - 22 + 15 + 7 + 3 = 103 bytes.
                            length += 0x07;
                        }
                        // Every reference copies at least 3 bytes; a token of 0x0010 has distance
                        // code 2 and length code 0, so it copies 3 bytes starting 3 positions
                        // back.
                        length += 0x03;
                        while (length != 0)
                        {
                            // Copies one byte at a time, so a reference overlapping the bytes
                            // being written repeats them, e.g. "ab" plus a distance-1 reference of
                            // 4 gives "ababab". A copy running past messageSize throws and the
                            // method returns false.
                            outputBuffer[outputOffset] = outputBuffer[(outputOffset - flag) - 0x01];
                            outputOffset++;
                            length--;
                        }
                    }
                }

                isSuccess = true;
            }
            catch (Exception e)
            {
                isSuccess = false;
            }
            finally
            {
                if (binRead != null)
                {
                    binRead.Close();
                    binRead = null;
                }
            }

            return isSuccess;
        }

		 /// <summary>
		 /// True only when the third 32-bit field of the 16-byte header equals the magic value
		 /// checked in LzfuDecoderVersion2; inputs under 16 bytes throw inside the try and give
		 /// false.
		 /// </summary>
		 public static bool isLzfuDecoderVersion2Data(byte[] p_InBufferArr)
            {
                MemoryStream Inpu = new MemoryStream(p_InBufferArr);
                BinaryReader binaryReader = new BinaryReader(Inpu);
                try
                {
                    Int32 compressedSize = binaryReader.ReadInt32();
                    Int32 uncompressedSize = binaryReader.ReadInt32();
                    Int32 magicNumber = binaryReader.ReadInt32(); // 0x75465a4c "LZFu"
                    Int32 checksum = binaryReader.ReadInt32();

                    if (magicNumber == 0x75465A4C)
                    {
                        // Returning from inside the try still runs the finally block, so both
                        // streams are closed on every path.
                        return true;
                    }

                }
                catch (Exception e)
                {
                }
                finally
                {
                      if (binaryReader != null)
                    {
                        binaryReader.Close();
                        binaryReader = null;
                    }
                    if (Inpu != null)
                    {
                        Inpu.Close();
                        Inpu =null;
                    }
                }
                return false;
            }

        /// <summary>
        /// Decodes a buffer that starts with a 16-byte header of compressed size, uncompressed
        /// size, magic and checksum. With the "LZFu" magic the body is decompressed through a
        /// 4096-byte ring dictionary preloaded with fixed RTF text; with "MELA" the body is taken
        /// as stored. Both results are decoded as UTF-8 and give true; any other magic or an
        /// exception gives false with p_StrValue left null.
        /// </summary>
        public static bool LzfuDecoderVersion2(byte[] p_InBufferArr, out string p_StrValue)
        {

            p_StrValue = null;
            byte[] outBuffer = null;
            byte[] lzfuInitDict = null;

            // Ring dictionary that back-references index into; it is filled with the preset text
            // and then with every output byte.
            byte[] buffer = new byte[4096];

            // The preset text is all ASCII, so its character count equals its UTF-8 byte count,
            // which the copy below relies on.
            string lzfu_init_data = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscript \\fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\\colortbl\\red0\\green0\\blue0\r\n\\par \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";
                
            MemoryStream Inpu = new MemoryStream(p_InBufferArr);
            BinaryReader binaryReader = new BinaryReader(Inpu);
            try
            {
                Int32 compressedSize = binaryReader.ReadInt32();
                Int32 uncompressedSize = binaryReader.ReadInt32();
                Int32 magicNumber = binaryReader.ReadInt32(); // 0x75465a4c "LZFu"
                Int32 checksum = binaryReader.ReadInt32();

                if (magicNumber == 0x75465A4C)
                {
                    // each token reads at least one input byte and yields at most 17 output bytes
                    long maxUncompressedSize = (long)(p_InBufferArr.Length - 16) * 17;
                    // The allocation is capped at (input length - 16) × 17; e.g. a 116-byte input
                    // allows at most 1700 output bytes whatever the header says. A negative header
                    // size makes the allocation throw, which ends in false.
                    outBuffer = new byte[(int)Math.Min((long)uncompressedSize, maxUncompressedSize)];
                    int outPos = 0;

                    //copy initial dictionary
                    int writePos = 0;
                    try
                    {
                        lzfuInitDict = System.Text.Encoding.UTF8.GetBytes(lzfu_init_data);

                        Array.Copy(lzfuInitDict, 0, buffer, 0, lzfu_init_data.Length);
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }

                    // New dictionary bytes are written right after the preset text, wrapping at
                    // 4096.
                    writePos = lzfu_init_data.Length;

                    //decode
                    int readPos = 16;
                    // Decoding stops when output is full or fewer than three input bytes remain
                    // before the end.
                    while (readPos < p_InBufferArr.Length - 2 && outPos < outBuffer.Length)
                    {
                        // Each flag byte governs the next eight items, starting with its lowest
                        // bit.
                        int flags = p_InBufferArr[readPos++] & 0xff;
                        for (int i = 0; i < 8 && outPos < outBuffer.Length; i++)
                        {
                            bool isDict = ((flags & 1) == 1);
                            flags = flags >> 1;
                            if (isDict)
                            {
                                // Two bytes form a reference: 12 bits of dictionary offset and a
                                // 4-bit length plus 2. Bytes 0x12 0x34 give offset 0x123 and 6
                                // bytes to copy.
                                int token = p_InBufferArr[readPos++] & 0xff;
                                int token_1 = p_InBufferArr[readPos++] & 0xff;


                                // ref offset in dict
                                int dictionaryOffset = (token << 4) | (token_1 >> 4);
                                // 2 to 17 bytes of the dictionary can be copied
                                int dictionarySize = (token_1 & 0xf) + 2;
                                              
                                try
                                {
                                    int ptr = dictionaryOffset;
                                    // Each copied byte goes both to the output and back into the
                                    // dictionary, so a reference that overlaps the write position
                                    // repeats recently produced bytes.
                                    for (int j = 0; j < dictionarySize && outPos < outBuffer.Length; j++)
                                    {
                                        outBuffer[outPos++] = buffer[ptr];
                                        buffer[writePos] = buffer[ptr];
                                        writePos++;
                                        // Both indexes wrap modulo 4096, keeping every access
                                        // inside the ring.
                                        writePos %= 4096;
                                        ptr++;
                                        ptr %= 4096;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                                }
                            }
                            else
                            {
                                // A literal is written to the dictionary as well as the output so
                                // later references can find it; reading past the input end here
                                // throws and ends in false.
                                buffer[writePos] = p_InBufferArr[readPos];
                                writePos++;
                                writePos %= 4096;

                                outBuffer[outPos++] = p_InBufferArr[readPos++];
                            }
                        }
                    }
                    // A size mismatch is only logged; the text is still returned with true, and
                    // unfilled bytes at the end of outBuffer decode as NUL characters.
                    if (!(outPos == uncompressedSize))
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Error decompressing RTF! Expected " + uncompressedSize + " bytes, got " + outPos + "bytes");
                    }
                    p_StrValue = System.Text.Encoding.UTF8.GetString(outBuffer);
                    return true;
                }
                else if (magicNumber == 0x414C454D) // 0x414C454D "MELA"
                {
                    // The stored body is everything after the 16-byte header.
                    outBuffer = new byte[p_InBufferArr.Length - 16];
                    Array.Copy(p_InBufferArr, 16, outBuffer, 0, p_InBufferArr.Length - 16);
                    p_StrValue = System.Text.Encoding.UTF8.GetString(outBuffer);
                    return true;
                }

            }
            catch (Exception e)
            {

            }
                finally
                {
                    if (binaryReader != null)
                    {
                        binaryReader.Close();
                        binaryReader = null;
                    }
                    if (Inpu != null)
                    {
                        Inpu.Close();
                        Inpu = null;
                    }
                    // Only local references are cleared; p_StrValue already holds its own string.
                    outBuffer = null;
                     lzfuInitDict =null;
                     buffer = null;
                }
            return false;
        }

        #region LzfuDecoder
        /// <summary>
        /// Older decoder for the same compressed RTF format, driven by the header's compressed size
        /// rather than the array length. It appends "}}" and a NUL, converts the bytes as
        /// ISO-8859-1, and returns true even when decoding throws, leaving p_StrValue null in that
        /// case.
        /// </summary>
        internal static unsafe Boolean lzfuDecoder(byte[] p_InBufferArr, out string p_StrValue)
        {
            p_StrValue = null;
            byte[] buffer = new byte[4096];

            UInt32 posInOutputBuffer = 0;
            lzfuheader head;
            head = new lzfuheader();
            UInt32 outPos = 0;
            string ldecoderString = "{\\rtf1\\ansi\\mac\\deff0\\deftab720{\\fonttbl;}";
            ldecoderString += "{\\f0\\fnil \\froman \\fswiss \\fmodern \\fscrip";
            ldecoderString += "t \\fdecor MS Sans SerifSymbolArialTimes New Rom";
            ldecoderString += "anCourier{\\colortbl\\red0\\green0\\blue0\r\n\\p";
            ldecoderString += "ar \\pard\\plain\\f0\\fs20\\b\\i\\u\\tab\\tx";


            // Each character is stored as one byte; the preset is ASCII, so nothing is lost by the
            // cast.
            for (int iTem = 0; iTem < ldecoderString.Length; iTem++)
            {
                buffer[iTem] = (byte)ldecoderString[iTem];
            }

            // Header fields are read with BitConverter, in machine byte order, from offsets 0, 4,
            // 8 and 12; dwMagic and dwCRC are not checked afterwards.
            head.cbSize = BitConverter.ToUInt32(p_InBufferArr, 0);
            head.cbRawSize = BitConverter.ToUInt32(p_InBufferArr, 4);
            head.dwMagic = BitConverter.ToUInt32(p_InBufferArr, 8);
            head.dwCRC = BitConverter.ToUInt32(p_InBufferArr, 12);

            UInt32 dwPrevious = 207;
            try
            {
                fixed (byte* pIn = p_InBufferArr)
                {
                    // Dictionary writes begin at position 207 and wrap modulo 4096.
                    posInOutputBuffer = dwPrevious;
                    // each token reads at least one input byte and yields at most 17 output bytes
                    long maxRawSize = (long)(p_InBufferArr.Length - 16) * 17;
                    // Output is capped as in LzfuDecoderVersion2, with 20 spare bytes for the
                    // three closing bytes appended after decoding.
                    byte[] pOut = new byte[Math.Min((long)head.cbRawSize, maxRawSize) + 20];
                    UInt32 iMax = 0x00;
                    UInt32 iPos = 0;
                    // iPos counts bytes after the 16-byte header, so every input read adds 16; the
                    // loop is bounded by cbSize from the header, not by the array length.
                    while (iPos + 17 < head.cbSize)
                    {
                        byte ControlByte = p_InBufferArr[iPos + 16];
                        ++iPos;
                        // The mask walks 1, 2, 4 ... 128; shifting 128 left overflows the byte to
                        // 0, ending the loop after eight items.
                        for (byte i = 1; i != 0 && iPos + 17 < head.cbSize; i <<= 1)
                        {
                            if ((ControlByte & i) == i)
                            {
                                UInt16 wControl = BitConverter.ToUInt16(p_InBufferArr, (int)(iPos + 16));

                                iPos += 2;

                                // Swaps the two bytes so the first input byte becomes the high
                                // byte: input 0x12 0x34 gives 0x1234, offset 0x123 and length 6.
                                wControl = (UInt16)(((wControl & 0xFF00) >> 8) + ((wControl & 0x00FF) << 8));

                                //     //calculate the pointer 
                                UInt16 wOffset = (UInt16)((wControl & 0xFFF0) >> 4);
                                //     //get the length
                                UInt16 wLength = (UInt16)((wControl & 0x000F) + 2);
                                for (iMax = 0; iMax < wLength; iMax++)
                                {
                                    // Reads from the dictionary at offset + k modulo 4096 while
                                    // writing each byte back at the write position, so overlapping
                                    // references repeat bytes.
                                    byte uZw = buffer[((wOffset + iMax) % 4096)];
                                    buffer[posInOutputBuffer] = uZw;
                                    posInOutputBuffer = (posInOutputBuffer + 1) % 4096;

                                    pOut[outPos++] = uZw;
                                }

                            }
                            else
                            {
                                // A clear bit copies one input byte to the output and to the
                                // dictionary.
                                byte uZw = p_InBufferArr[iPos + 16];
                                iPos += 1;
                                buffer[posInOutputBuffer] = uZw;
                                posInOutputBuffer = (posInOutputBuffer + 1) % 4096;

                                pOut[outPos++] = uZw;
                            }
                        }
                    }
                    // The appended braces close the RTF groups and the NUL marks the end of the
                    // text; the unused zero bytes after it are trimmed below.
                    pOut[outPos++] = (byte)'}';
                    pOut[outPos++] = (byte)'}';
                    pOut[outPos++] = (byte)'\0';
                    // Each byte is read as an ISO-8859-1 character, so bytes 0x80-0xFF become the
                    // matching Latin-1 characters instead of invalid UTF-8.
                    p_StrValue = System.Text.Encoding.UTF8.GetString(
                        System.Text.Encoding.Convert(
                        System.Text.Encoding.GetEncoding("iso-8859-1"),
                        System.Text.Encoding.UTF8, pOut));

                    // Removes the NUL terminator and any unused zero bytes at the end of the
                    // oversized buffer.
                    p_StrValue = p_StrValue.TrimEnd('\0');
                }
            }
            catch (Exception e)
            { 
            }
            return true;
        }

        #endregion
        #region "Method for scanning all pages"

        /// <summary>
        /// Overall progress which includes progress of scanning all the pages of
        /// the Edb, parsing Msysobject table, reading table leaf pages of Mailbox,
        /// updating Public folder heirarchy and reading the leaf pages of Folders
        /// table.
        /// </summary>
        public bool ProcessAdvanceScan()
        {
            // Overwritten by each table read below, so the returned value reflects the last step
            // that ran.
            bool isSuccess = false;

            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> hshLeafPagesIDs = null;

            ArrayList m_alArraylistEdbMessages = new ArrayList();

            int i = 0;

            int j = 0;

            int intPgNo = 0;

            IntX m_ixKey;

            int Fdp;

            try
            {
                // Fills m_hshLeafPages and m_hshLongValuePages; its return value is not checked,
                // only the stop flag.
                AdvanceScan();
                if (m_appVariables.isStopEventRaised)
                    return false;

                // Sorting all the leaf pages LeafId wise.
                EdbEngine.ObjectHolder.SortAllKeysArrayLists(m_appVariables.m_hshLeafPages, m_appVariables);
                // Both collections are sorted before any table is read from them.
                EdbEngine.ObjectHolder.SortAllKeysArrayLists(m_appVariables.m_hshLongValuePages, m_appVariables);

                #region To Reading the Msysobjects Table first for Mailbox and folders

                // Reading MSysObject parent table to find out Mailbox and Folders
                hshLeafPagesIDs = (LeafNodeDictionaryCollection<IntX, int>)m_appVariables.m_hshLeafPages[2];//Table entry into root page

                // Walks the per-key lists in order; a null slot marks the end of the filled lists.
                for (i = 0; i < hshLeafPagesIDs.g_iTotalCollectionCount; i++)
                {
                    if (m_appVariables.isStopEventRaised)
                        return false;

                    if (hshLeafPagesIDs.m_arlLocalKeys != null)
                    {
                        if (hshLeafPagesIDs.m_arlLocalKeys[i] == null)
                        {
                            //no more leafpages for table. break the loop and read the pages
                            break;
                        }
                        else
                        {
                            for (j = 0; j < hshLeafPagesIDs.m_arlLocalKeys[i].Count; j++)
                            {
                                m_ixKey = (IntX)hshLeafPagesIDs.m_arlLocalKeys[i][j];
                                // Search turns each stored key back into the page number it was
                                // recorded with.
                                hshLeafPagesIDs.Search(m_ixKey, out intPgNo, out Fdp);
                                m_alArraylistEdbMessages.Add(intPgNo);
                            }
                        }
                    }
                    else
                    {
                        // Without local key lists the collection supplies every leaf page
                        // directly, replacing anything gathered so far.
                        m_alArraylistEdbMessages = hshLeafPagesIDs.GetAllLeafPages();
                        break;
                    }
                }

                if (m_alArraylistEdbMessages != null && m_alArraylistEdbMessages.Count > 0)
                {
                    try
                    {
                        EdbTable objCatalogTable = new EdbTable(m_appVariables);
                        objCatalogTable.m_strTableName = "MSysObjects";
                        objCatalogTable.Init(m_alArraylistEdbMessages);

                        // A failed catalog read is only logged; isSuccess is still set to true
                        // below.
                        if (!objCatalogTable.ReadLeafPagesForTable(ref m_alArraylistEdbMessages))
                            EdbEngine.ObjectHolder.m_objLogFile.Error("Error in reading msysobject");

                        isSuccess = true;
                    }
                    catch (Exception objError)
                    {
                        isSuccess = false;

                        EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
                    }
                }
             
                //For Public Folder
                if (!m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                    m_appVariables.isPublicFolderScan = true;
                else
                    m_appVariables.isPublicFolderScan = false;
                 
                // 45 percent once the catalog has been read; the page scan itself reports 0 to 40.
                if (updateScanStatus!= null)
                    updateScanStatus(45);
                #endregion

                #region to Call Function to read leaf nodes for Mailbox and Folder tables

                // The mode flag set just above depends only on whether m_hshTabNameMap has a
                // "Mailbox" entry.
                if (!m_appVariables.isPublicFolderScan)
                {
                    if (m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
                    {
                        // Reading leaf pages of Mailbox Table to find out the Mailbox GUIDs.
                        if (EdbEngine.ObjectHolder.ReadTableLeafPages(
                        "Mailbox", m_appVariables))
                            isSuccess = true;
                        else
                            isSuccess = false;
                    }
                    else
                    {
                        // Aborts the rest of the method through the outer catch, which returns
                        // false.
                        throw new EdbException(0xE0000033u, "Could find Mailbox repository");
                    }
                }

                // MAILBOX_TABLE table value
                if (updateScanStatus != null)
                    updateScanStatus(48);
                // This check for public folder
                if (m_appVariables.isPublicFolderScan)
                {
                    // Public Folder //Its a Constructor
                    EDBPublicFolder m_EDBPublicFolder
                            = new EDBPublicFolder(m_appVariables);
                    // The public folder object is stored under key 0.
                    m_appVariables.hshEDBPublicFolder[0] = m_EDBPublicFolder;
                }

                // Folder table names depend on the format version: version 17 uses "Folders-" plus
                // the id in the form GetFormattedId returns, while version 20 uses "Folder_" plus
                // the id as stored. Mailboxes without a matching table name are skipped.
                if (m_appVariables.m_formatVersion == 17)
                {
                    if (m_appVariables.hshMailbox.Count != 0)
                    {
                        foreach (string strKey in m_appVariables.hshMailbox.Keys) //Key is mailbox guids.
                        {
                            // Stopping here ends the mailbox loop, but the remaining "Folders"
                            // read below still runs.
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }   

                            EdbMailbox objMailbox = (EdbMailbox)(m_appVariables.hshMailbox[strKey]);

                            //We need mailbox is with curly bracket; hence put member in broucket function to get full value.
                            string strMailBoxId = EdbMailbox.GetFormattedId(objMailbox.strMailBoxId);
                            if (m_appVariables.m_hshTabNameMap.ContainsKey("Folders-" + strMailBoxId))
                            {
                                if (EdbEngine.ObjectHolder.ReadTableLeafPages(
                                "Folders-" + strMailBoxId, m_appVariables))
                                    isSuccess = true;
                                else
                                    isSuccess = false;
                            }
                        }
                    }
                }
                else if (m_appVariables.m_formatVersion == 20)
                {
                    if (m_appVariables.hshMailbox.Count != 0)
                    {
                        foreach (string strKey in m_appVariables.hshMailbox.Keys) //Key is mailbox guids.
                        {
                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }   
                            EdbMailbox objMailbox = (EdbMailbox)(m_appVariables.hshMailbox[strKey]);

                            string strMailBoxId = "Folder_" + objMailbox.strMailBoxId;
                            if (m_appVariables.m_hshTabNameMap.ContainsKey(strMailBoxId))
                            {
                                if (EdbEngine.ObjectHolder.ReadTableLeafPages(
                                strMailBoxId, m_appVariables))
                                    isSuccess = true;
                                else
                                    isSuccess = false;
                            }
                        }
                    }
                }
                
                // Re-reading Folders table leaf pages to pick up new leaf pages.
                if (EdbEngine.ObjectHolder.ReadTableLeafPages(
                "Folders", m_appVariables))
                    isSuccess = true;
                else
                    isSuccess = false;

                // FOLDERS_TABLE_VALUES
                if (updateScanStatus != null)
                    updateScanStatus(50);
                #endregion
            }
            catch (Exception p_objError)
            {
                // Any exception, including the missing-mailbox error above, is logged and reported
                // as false.
                isSuccess = false;
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.StackTrace);
            }
            finally
            {
                hshLeafPagesIDs = null;
                if (m_alArraylistEdbMessages != null)
                {
                    // Only the local list of page numbers is cleared; the shared collections in
                    // m_appVariables stay filled.
                    m_alArraylistEdbMessages.Clear();
                    m_alArraylistEdbMessages = null;
                }
            }

            // Without an exception this is the result of the final "Folders" table read, whatever
            // earlier steps returned.
            return isSuccess;
        }

        /// <summary>
        /// Page by page progress which is from 1 percent to 40 percent
        /// Scanning the Edb file will be done here.
        /// </summary>
        private bool AdvanceScan()
        {
            // Splits the file into byte ranges and scans each with Scan. intMaxThreads is 1, so
            // there is exactly one range and Scan runs on the calling thread.
            bool isSuccess = false;

            Int64 m_lngStartOffset = 0;

            Int64 m_lngMinimumProgress = 0;

            Int64 m_lngMaximumProgress = 0;

            Int64 m_lngStartOffset_Header = 0;

            Int64 m_lngEndOffset_Header = 0;

            int intThreads = 0;

            int intMaxThreads = 1;

            // One done event per range; Scan sets it in its finally block, so WaitAll below
            // returns once every range has finished.
            ManualResetEvent[] objManualResetEvent
                = new ManualResetEvent[intMaxThreads];

            AdvScanThreadParam objAdvScanThreadParam = null;

            FileStream[] p_streamArr = new FileStream[intMaxThreads];

            FileStream p_mainStream = null;

            // Opened outside the try only to read the file length; an open failure propagates to
            // ProcessAdvanceScan's catch.
            p_mainStream = new FileStream(m_appVariables.m_strEdbPath,
                                             FileMode.Open, FileAccess.Read, FileShare.Read);

            try
            {
                // The shared page counter restarts at 0 before scanning. Total pages are the file
                // length divided by the page size, e.g. 81,920,000 / 8192 = 10,000; a page size of
                // 0 throws, which ends in false.
                m_appVariables.m_intCurrentPage = 0;

                // Calculating total size of EDB
                m_lngEndOffset_Header = p_mainStream.Length;

                if (p_mainStream != null)
                {
                    p_mainStream.Close();
                    p_mainStream = null;
                }

                // Finding total no. of Pages in the EdbFile
                m_appVariables.m_lngTotalNoOfPages = m_lngEndOffset_Header / m_appVariables.m_intPageSize;

                //Number of pages to be scanned by each thread
                m_appVariables.m_lngPagesPerThread = m_appVariables.m_lngTotalNoOfPages / intMaxThreads;

                // Offset to be passed to each thread
                m_lngStartOffset = m_appVariables.m_lngPagesPerThread * m_appVariables.m_intPageSize;

                #region GetFilePointerLocation

                // Scanning the Edb with each thread
                intThreads = 0;
                // With one range it starts at 2 × page size and ends at the file length, so the
                // first two pages of the file are never scanned.
                while (intThreads < intMaxThreads)
                {
                    try
                    {
                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        objManualResetEvent[intThreads] = new ManualResetEvent(false);

                        if (intThreads == 0)
                            m_lngMinimumProgress = m_appVariables.m_intPageSize * 2;//for header start
                        else
                            m_lngMinimumProgress = intThreads * m_lngStartOffset;

                        if (intThreads == intMaxThreads - 1)
                            m_lngMaximumProgress = m_lngEndOffset_Header; //for header end
                        else
                            m_lngMaximumProgress = (intThreads + 1) * m_lngStartOffset;

                        // The memory-mapped reader is handed to Scan, which disposes it when it
                        // finishes.
                        global::TORTEZA.Reader.CMemoryMappedFile mmObj = new global::TORTEZA.Reader.CMemoryMappedFile(m_appVariables.m_strEdbPath, "");
                        
                        objAdvScanThreadParam
                                = new AdvScanThreadParam(m_lngMinimumProgress,
                                            m_lngMaximumProgress, mmObj,
                                            objManualResetEvent[intThreads]);

                        // A separate helper per range shares the same application variables; its
                        // progress event is forwarded through EdbEngine_UpdateScanStatus to this
                        // instance's subscribers.
                        EdbHelper objEdbHelper = new EdbHelper(m_appVariables);
                        objEdbHelper.updateScanStatus += new ScanStatusUpdateHandler(EdbEngine_UpdateScanStatus);

                        // Scanning page by page
                        objEdbHelper.Scan(objAdvScanThreadParam);
                    }
                    catch (Exception objError)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error("Thread " + intThreads + " failed.");
                        EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
                        // Sets the event on failure so WaitAll does not wait for a range that
                        // never ran.
                        objManualResetEvent[intThreads].Set();
                    }
                    intThreads++;
                }

                ManualResetEvent[] doneEvents = objManualResetEvent;

                // If the stop flag ended the loop before an event was created, the array still
                // holds null, WaitAll throws, and the catch below returns false.
                WaitHandle.WaitAll(doneEvents);

                isSuccess = true;

                #endregion
            }
            catch (Exception objError)
            {
                isSuccess = false;

                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
            }
            finally
            {
                try
                {
                    intThreads = 0;
                    for (; intThreads < intMaxThreads; intThreads++)
                    {
                        if (p_streamArr[intThreads] != null)
                            p_streamArr[intThreads].Close();
                    }
                    // Every created event is closed even when the scan failed partway.
                    for (int j = 0; j < objManualResetEvent.Length; j++)
                    {
                        if (objManualResetEvent[j] != null)
                        {
                            objManualResetEvent[j].Close();
                            objManualResetEvent[j] = null;
                        }
                    }
                    if (p_mainStream != null)
                    {
                        p_mainStream.Close();
                        p_mainStream = null;
                    }
                }
                catch (Exception objError)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Forwards progress from an inner helper to this instance's subscribers; exceptions thrown
        /// by a subscriber are swallowed so they cannot end the scan.
        /// </summary>
        internal void EdbEngine_UpdateScanStatus(int p_intPer)
        {
            try
            {                
                if (updateScanStatus != null)
                    updateScanStatus(p_intPer);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Call to Sacn function is made in threads with 1 thread in Advance Scan 
        /// process
        /// </summary>
        /// <param name="p_ThreadParam">Thread parameters are set in the class object</param>
        public void Scan(Object p_ThreadParam)
        {
            // The parameter is typed object but must be an AdvScanThreadParam; any other type
            // throws before the try.
            AdvScanThreadParam objATAdvScanThreadParam
                                        = (AdvScanThreadParam)p_ThreadParam;

            BinaryReader binaryRead = null;

            // File offset of the next 1 MiB chunk to read; it advances a whole chunk at a time.
            Int64 lngStartingOffset = objATAdvScanThreadParam.StartOffset;
            Int64 p_lngTrackFilePointerLocation
                                    = objATAdvScanThreadParam.StartOffset;

            Int64 endOffset = objATAdvScanThreadParam.EndOffset;

            Int64 filePointerLoc = p_lngTrackFilePointerLocation;

            int percentage = 0;

            int percent = 0;
            // Page numbers are recorded as file page index minus one, matching
            // GetEdbPageInstance's (p + 1) × page size. With 8192-byte pages and a start of 16384,
            // the first scanned page is recorded as page 1.
            int p_lngTrackPageNo = (int)(p_lngTrackFilePointerLocation / m_appVariables.m_intPageSize) - 1;

            int pageno = 0;
            // Pages are copied out of 1 MiB chunks; posCounter is the byte position of the next
            // page within the current chunk, and 0 means a new chunk must be read.
            int ReadOneMB = 1048576;
            int posCounter = 0;
            Int16 usItemType = 0;
            Int16 pageTag = 0;
            try
            {
                pageno = 1;
                // Runs while chunks remain or the page counter has not passed the total page
                // count; the breaks inside end the scan at the file end.
                while (lngStartingOffset < endOffset || pageno <= m_appVariables.m_lngTotalNoOfPages)
                {
                    // A fresh zeroed buffer per page, so a failed copy leaves zeros rather than
                    // the previous page.
                    byte[] m_tempBuff = new byte[m_appVariables.m_intPageSize];
                    byte[] m_btData;

                    try
                    {
                        if (posCounter == 0)
                        {
                            m_readOneMBBufferData = null;
                            // Reaching the end offset exactly means every chunk has been consumed.
                            if (lngStartingOffset == endOffset)
                            {
                                break;
                            }
                            long pos = 0;
                            ((AdvScanThreadParam)p_ThreadParam).m_fileStream.ReadData(
                                out m_readOneMBBufferData, lngStartingOffset,
                            ReadOneMB, out pos);
                            // The first page of a new chunk is copied now, and posCounter moves to
                            // the second.
                            Array.Copy(m_readOneMBBufferData, 0, m_tempBuff, 0,
                                            m_appVariables.m_intPageSize);
                            lngStartingOffset += ReadOneMB;
                            posCounter += (int)m_appVariables.m_intPageSize;

                        }

                        else
                        {
                            // A short final chunk is used up when posCounter reaches its length,
                            // which ends the scan.
                            if (m_readOneMBBufferData.Length == posCounter)
                            {
                                break;
                            }
                            Array.Copy(m_readOneMBBufferData, posCounter, m_tempBuff, 0,
                                            m_appVariables.m_intPageSize);
                            posCounter += (int)m_appVariables.m_intPageSize;
                            // Reaching exactly 1 MiB makes the next pass read a fresh chunk.
                            if (posCounter == ReadOneMB)
                                posCounter = 0;
                        }
                    }

                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                        // Move past the chunk that could not be used so the next pass reads a new one.
                        if (posCounter == 0)
                            lngStartingOffset += ReadOneMB;
                        // A failed copy forces the next pass to start a fresh chunk.
                        posCounter = 0;
                    }

                    // Each page is parsed through its own reader over the page buffer, so
                    // positions below are offsets within the page.
                    binaryRead = new BinaryReader(new MemoryStream(m_tempBuff));

                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    m_btData = null;
                    byte[] NonChecksumLength = new byte[4];
                    byte[] ChecksumLength = new byte[4];
                    Int64 currentFilepointer = 0;
                    Oyster.Math.IntX intOneByteValue = (Oyster.Math.IntX)0;
                    Oyster.Math.IntX intFinalKey = (Oyster.Math.IntX)0;

                    Int16 cbCommonKey = 0;
                    Int32 FDP = 0;
                    Int32 PageFlags = 0; 
                    Int16 cbPrefix = 0;
                    Int16 srcSize = 0;
                    string strPram = "";
                    string densStr = "";
                    
                    // When the check passes, 24 header bytes are skipped and the next Int32, at
                    // page offset 24, is taken as the FDP number.
                    if (binaryRead.BaseStream.Position + m_appVariables.m_intPageSize <= endOffset)
                        binaryRead.BaseStream.Seek(24, SeekOrigin.Current);
                    else if (binaryRead.BaseStream.Position == endOffset)
                        break;

                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }

                    FDP = binaryRead.ReadInt32();
                    EdbEngine.ObjectHolder.m_objLogFile.Debug("f_intFDPNo = " + FDP + "\t pageno = " + pageno); 
                    // Skips 8 more bytes so the page flags are read from offset 36.
                    binaryRead.BaseStream.Seek(8, SeekOrigin.Current);

                    // A page counts as a leaf when flags 2 and 2048 (0x802) are both set and 8, 32
                    // and 64 are all clear; 0x802 qualifies, 0x822 does not.
                    PageFlags = binaryRead.ReadInt32();
                    //Page Flag & 2050 is 2050 in leaf nodes AND
                    //Page Flag & 32/64/8 is 0 for all the case in leaf nodes
                    if (((PageFlags & 2050) == 2050) && (PageFlags & 32) != 32 && (PageFlags & 64) != 64 && (PageFlags & 8) != 8)
                    {
                        try
                        {
                            NonChecksumLength = null;
                            ChecksumLength = null;
                            intOneByteValue = (Oyster.Math.IntX)(-1);
                            intFinalKey = (Oyster.Math.IntX)(-1);
                            currentFilepointer = 0;
                            // The last 8 bytes of the page are two 4-byte tag entries; the entry
                            // from the final 4 bytes locates the common key and the one before it
                            // locates the first record.
                            binaryRead.BaseStream.Seek((m_appVariables.m_intPageSize -8), SeekOrigin.Begin);
                            NonChecksumLength = binaryRead.ReadBytes(4);
                            ChecksumLength = binaryRead.ReadBytes(4);

                            if (m_appVariables.isStopEventRaised)
                            {
                                break;
                            }

                            // ScanPageTag decodes a tag into an offset (usItemType), flags
                            // (pageTag) and a size; a decode failure skips the page with only an
                            // informational log.
                            if (EdbTable.ScanPageTag(ref ChecksumLength, out usItemType,
                                        out pageTag, out srcSize, m_appVariables.m_intPageSize))
                            {
                                long lngCheckSumOffSet =
                                        -m_appVariables.m_intPgBodySize + usItemType;

                                // After reading the tags the position is the page size, so this
                                // relative seek lands at page size - m_intPgBodySize + usItemType.
                                binaryRead.BaseStream.Seek(lngCheckSumOffSet,
                                    SeekOrigin.Current);
                                
                                if (srcSize > 0)
                                {
                                    // The common key bytes become upper-case hex text, two
                                    // characters per byte, which getFinalKey uses for the shared
                                    // prefix.
                                    densStr = BitConverter.ToString(binaryRead.ReadBytes(srcSize)).Replace
                                            ("-", "");
                                }

                                if (densStr != "")
                                    intOneByteValue = (Oyster.Math.IntX.Parse(densStr, 16));//convert HEX value to Decimal value
                                intOneByteValue = null;

                                if (m_appVariables.isStopEventRaised)
                                {
                                    break;
                                }

                                // The second tag gives the first record's offset, its flags in
                                // pageTag and its length in cbPrefix.
                                if (EdbTable.ScanPageTag(ref NonChecksumLength, out usItemType,
                                    out pageTag, out cbPrefix, m_appVariables.m_intPageSize))
                                {
                                    // no need to touch the file pointer if the usItemType is -32768 which is the 
                                    // case for the second item in anycase we don't need it from this EDB reading 
                                    // viewpoint.
                                    if (usItemType >= 0)
                                    {
                                        // The record starts at usItemType + m_intHeaderSize; the
                                        // difference from the current position is turned into a
                                        // relative seek, e.g. a target of 140 from position 60
                                        // seeks +80.
                                        currentFilepointer = binaryRead.BaseStream.Position;

                                        // to reset the file pointer to the value of usItemType
                                        Int64 NonCheckSumOffSet =
                                            (((Int64)(usItemType + m_appVariables.m_intHeaderSize)) - (currentFilepointer));

                                        if (NonCheckSumOffSet != 0)
                                        {
                                            binaryRead.BaseStream.Seek(NonCheckSumOffSet, SeekOrigin.Current);
                                        }
                                    }

                                    // The record bytes, cbPrefix long, carry the key data that
                                    // getFinalKey decodes.
                                    m_btData = binaryRead.ReadBytes(cbPrefix);
                                    // A copy of the flags is passed by reference, since
                                    // getFinalKey may replace them for 16K and 32K pages.
                                    cbCommonKey = pageTag;
                                    if (m_btData != null)
                                        strPram = getFinalKey(ref m_btData, ref cbCommonKey, ref densStr);
                                    else
                                        strPram = "";
                                    m_btData = null;
                                    // An empty key leaves intFinalKey at -1, and the page is still
                                    // recorded under that key.
                                    if (strPram != "")
                                        intFinalKey = (Oyster.Math.IntX.Parse(strPram, 16));//convert HEX value to Decimal value
                                    if (m_appVariables.isStopEventRaised)
                                    {
                                        break;
                                    }
                                    // Flag 128 sends the page to the long-value collection; all
                                    // other leaf pages go to the leaf-page collection.
                                    if ((PageFlags & 128) == 128) // for long value items
                                    { 
                                        // Held around AddToCollection because the hashtables are
                                        // shared through m_appVariables.
                                        lock (m_appVariables.EdbHelper_locker)
                                        {
                                            if (!AddToCollection(p_lngTrackPageNo, FDP, intFinalKey,
                                                    ref m_appVariables.m_hshLongValuePages))
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Error in adding record in collection for long leaf page : " + p_lngTrackPageNo);
                                        }
                                    }
                                    else
                                    {
                                        lock (m_appVariables.EdbHelper_locker)
                                        {
                                            if (!AddToCollection(p_lngTrackPageNo, FDP, intFinalKey,
                                                    ref m_appVariables.m_hshLeafPages))
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Error in adding record in collection for leaf page : " + p_lngTrackPageNo);
                                        }
                                    }
                                }
                                else
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Error in reading page tag for local key");
                                }

                            }
                            else
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("Error in reading page tag for common key");
                            }

                        }
                        catch (Exception ex)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                        }


                    }

                    // Seeking forward by page size minus the current position lands exactly on the
                    // end of the page buffer.
                    currentFilepointer = binaryRead.BaseStream.Position;
                    binaryRead.BaseStream.Seek((m_appVariables.m_intPageSize - currentFilepointer),
                                                            SeekOrigin.Current);

                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    // Position is expected to be a whole multiple of the page size here; anything
                    // else is logged.
                    if (binaryRead.BaseStream.Position % m_appVariables.m_intPageSize != 0)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Base stream position is incorrect..." + binaryRead.BaseStream.Position);
                        Int64 resSeek = binaryRead.BaseStream.Position % m_appVariables.m_intPageSize;
                        binaryRead.BaseStream.Seek((resSeek), SeekOrigin.Current);
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Base stream position is corrected , new position : " + resSeek);
                    }

                    if (m_appVariables.isStopEventRaised)
                    {
                        break;
                    }
                    lock (m_appVariables.EdbHelper_locker)
                    {
                        // Counters advance for every page read, whether or not it was recorded.
                        p_lngTrackPageNo++;
                        p_lngTrackFilePointerLocation = p_lngTrackFilePointerLocation +
                                                            m_appVariables.m_intPageSize;
                        filePointerLoc = p_lngTrackFilePointerLocation;

                        // Initialising objects for parsing
                        NonChecksumLength = null;
                        ChecksumLength = null;

                        m_appVariables.m_intCurrentPage = m_appVariables.m_intCurrentPage + 1;

                        // Progress is scaled to 0-40 percent; page 5000 of 10,000 gives 20.
                        m_appVariables.m_lngNewPercentage = (m_appVariables.m_intCurrentPage * 40) /
                                                                    m_appVariables.m_lngTotalNoOfPages;

                        if (m_appVariables.isStopEventRaised)
                        {
                            break;
                        }

                        if (updateScanStatus != null)
                        {
                            // The event fires only when the integer percentage changes, not once
                            // per page.
                            if (percentage != (int)m_appVariables.m_lngNewPercentage)
                                updateScanStatus((int)m_appVariables.m_lngNewPercentage);

                            percentage = (int)m_appVariables.m_lngNewPercentage;
                        }
                    }

                    // Forces a garbage collection once every 20,000 pages to release the per-page
                    // buffers and readers.
                    if (pageno - percent >= 20000 )
                    {
                        lock (m_appVariables.EdbHelper_locker)
                        {
                            System.GC.Collect();
                        }
                        percent = pageno; 
                    }
                    pageno++;  

                }//while
            }
            catch (Exception p_objError)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.StackTrace);
            }
            finally
            {
                if (binaryRead != null)
                {
                    binaryRead.Close();
                    binaryRead = null;
                }

                // The memory-mapped reader belongs to this range and is disposed here, whether the
                // scan ended normally or not.
                if (((AdvScanThreadParam)p_ThreadParam).m_fileStream != null)
                {
                    ((AdvScanThreadParam)p_ThreadParam).m_fileStream.Dispose();
                    ((AdvScanThreadParam)p_ThreadParam).m_fileStream = null;
                }

                // Set on every exit path so AdvanceScan's WaitAll can return.
                objATAdvScanThreadParam.DoneEvent.Set();
                if (m_readOneMBBufferData != null)
                    m_readOneMBBufferData = null;
                // Reports 40 percent at the end even when the scan was stopped or failed.
                if (updateScanStatus != null)
                    updateScanStatus(40);
            }

        }

        /// <summary>
        /// Function to parse Local key and common key and form overall key
        /// </summary>
        /// <param name="f_btRec">Local Key in byte array</param>
        /// <param name="p_i16TagFlg">Value of the leaf page flag record</param>
        /// <param name="m_strCommonKey">Common key of the page</param>
        /// <returns></returns>
        private String getFinalKey(ref byte[] f_btRec, ref short p_i16TagFlg, ref String m_strCommonKey)
        {
            // Builds a key as hex text from the first record: the first cbPrefix bytes of the
            // common key followed by the record's own key bytes. Errors are logged, and the text
            // built so far, often empty, is returned.
            String strLocalKeyProper = "";
            String strKeyToUse = "";
            Int16 cbPrefix = 0;
            Int16 cbKey = 0;
            byte[] f_btRecData = null;
            MemoryStream memStrmLokal = null;
            BinaryReader binRead = null;

            try
            {
                // An empty record gives an empty key, which Scan leaves as -1.
                if (f_btRec.Length != 0)
                {
                    memStrmLokal = new MemoryStream(f_btRec);
                    binRead = new BinaryReader(memStrmLokal);

                    //Get Flag manually and reset stream position for 16K and 32K database.
                    if (m_appVariables.m_intPageSize == EdbConstants.GP_32K || m_appVariables.m_intPageSize == EdbConstants.GP_16K)
                    {
                        // For 16K and 32K pages the flags come from the record's first 16-bit word
                        // and overwrite the caller's value; the stream then steps back so the same
                        // word is read again as a size below.
                        UInt16 intVersionPage = binRead.ReadUInt16();
                        p_i16TagFlg = (short)EdbTable.GetPageTagFlag(ref intVersionPage);
                        binRead.BaseStream.Position = binRead.BaseStream.Position - 2;
                    }

                    // Flag bit 4 means the record starts with a 16-bit prefix length; only its low
                    // 13 bits count.
                    if ((Int16)(p_i16TagFlg & 4) == 4)
                        cbPrefix = (Int16)(binRead.ReadInt16() & 0x1FFF);

                    // The key length uses the low 13 bits of the next 16-bit word.
                    cbKey = (Int16)(binRead.ReadInt16() & 0x1FFF);

                    if (cbKey < EdbConstants.ZERO)
                        throw new EdbException(0xE0000004u, "Invalid key-size value in record");

                    if (cbKey != EdbConstants.ZERO)
                    {
                        f_btRecData = binRead.ReadBytes(cbKey);
                        // The local key becomes hex text the same way as the common key, so both
                        // can be joined as strings.
                        strLocalKeyProper = BitConverter.ToString(f_btRecData);
                        strLocalKeyProper = strLocalKeyProper.Replace("-", "");
                    }

                    // cbPrefix counts bytes while the common key is hex text, hence the factor of
                    // 2; a prefix longer than the common key is dropped. With common key "0A0B0C",
                    // cbPrefix 2 and local key "FF", the result is "0A0BFF".
                    if (cbPrefix != EdbConstants.ZERO && !(cbPrefix * 2 > m_strCommonKey.Length))
                        strKeyToUse = m_strCommonKey.Substring(0, cbPrefix * 2);

                    strKeyToUse += strLocalKeyProper;
                }
            }
            catch (EdbException p_objError)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error("Error :" + p_objError.m_uintErrorCode + " " + p_objError.m_strErrorMsg);
                EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.StackTrace.ToString());
            }
            catch (Exception objError)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
            }
            finally
            {
                if (binRead != null)
                {
                    binRead.Close();
                    binRead = null;
                }
            }
            return strKeyToUse;
        }

        /// <summary>
        /// Collecting Page IDs with the help of the Keys
        /// </summary>
        /// <param name="p_intPageNumber">Actual Leaf Page number</param>
        /// <param name="p_intFDPNo">FDP number of the table owning the page</param>
        /// <param name="p_ixFinalKey">Key to identify on the Leaf page number</param>
        /// <param name="p_hshTableIDs">Collection of leaf pages per FDP</param>
        /// <returns></returns>
        private bool AddToCollection(int p_intPageNumber, int p_intFDPNo, IntX p_ixFinalKey,
                                                ref Hashtable p_hshTableIDs)
        {
            // Hashtable layout: FDP number → collection mapping each final key to its page number.
            // Returns true only when a new key was stored; a key already present is left alone and
            // false is returned.
            bool m_blnReturn = false;

            LeafNodeDictionaryCollection<Oyster.Math.IntX, int> objCollection = null;
            try
            {
                // Stopping makes the page be treated as not added.
                if (m_appVariables.isStopEventRaised)
                    return false;

                // The first leaf page seen for an FDP creates its collection.
                if (!p_hshTableIDs.ContainsKey(p_intFDPNo))//Check FDB exist in hash table or not
                {
                    try
                    {
                        // If the Key is not available, create a new key and 
                        // insert the page number for it.
                        objCollection
                            = new LeafNodeDictionaryCollection<Oyster.Math.IntX, int>(m_appVariables);

                        if (!objCollection.ContainsKey(p_ixFinalKey))
                        {
                            objCollection.Add(p_intFDPNo, p_ixFinalKey, p_intPageNumber);
                        }
                        // The new collection is stored under the FDP whether or not the key was
                        // added.
                        p_hshTableIDs.Add(p_intFDPNo, objCollection);
                        m_blnReturn = true;
                    }
                    catch (Exception p_objError)
                    {

                        EdbEngine.ObjectHolder.m_objLogFile.Error("Error updating leaf page collection");

                        EdbEngine.ObjectHolder.m_objLogFile.Error(p_objError.StackTrace);
                    }
                }
                else
                {
                    try
                    {
                        // The Key is available, insert the page number into its collection.
                        objCollection = (LeafNodeDictionaryCollection<Oyster.Math.IntX, int>)p_hshTableIDs[p_intFDPNo];

                        if (objCollection != null)
                        {
                            // For an existing FDP only unseen keys are added, so each key keeps
                            // the page number recorded first.
                            if (!objCollection.ContainsKey(p_ixFinalKey))
                            {
                                if (objCollection.Add(p_intFDPNo, p_ixFinalKey, p_intPageNumber))
                                {
                                    m_blnReturn = true;
                                }
                                else
                                {
                                    m_blnReturn = false;
                                    EdbEngine.ObjectHolder.m_objLogFile.Error("Error updating leaf page collection");
                                }
                            }
                            //  Since the key is available do not make duplicate entry for
                            //  the key, hence disregarding it is enough.
                        }
                    }
                    catch (Exception objError)
                    {
                        m_blnReturn = false;

                        EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
                    }
                }
            }
            catch (Exception objError)
            {
                m_blnReturn = false;

                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(objError.StackTrace);
            }
            finally
            {
                if (objCollection != null)
                    objCollection = null;
            }
            // Callers hold EdbHelper_locker while calling this, so the Hashtable and its
            // collections are never changed by two scans at once.
            return m_blnReturn;
        }

        /// <summary>
        /// Builds a property string of "7F80", zero padding and the record index, padded to 10
        /// characters or 18 for attachments. Index "1a2b" gives 10 - (4 + 4) = 2 zeros, so
        /// "7F80001a2b". An index too long to pad gets no zeros, and a null or empty index returns
        /// an empty string.
        /// </summary>
        public static string GetEdb2013RecordIndex(string recordIndex, bool p_isAttachment)
        {
            // 0x7f80, type indicator
            // A zero-filled buffer
            // The record index in lowercase hexadecimal
            int syntheticPropertyLength = 10;
            string recordIndexData = string.Empty;
            if (!string.IsNullOrEmpty(recordIndex))
            {
                if (p_isAttachment)
                    syntheticPropertyLength = 18;

                int difference = syntheticPropertyLength - (recordIndex.Length + 4);
                while (difference > 0)
                {
                    recordIndexData += "0";
                    difference--;
                }

                recordIndexData = "7F80" + recordIndexData + recordIndex;
            }

            return recordIndexData;
        }

        /// <summary>
        /// Reads a list of short values from a record starting at p_intRecordLocation: a 0xC9
        /// marker, a count, then for each value one skipped byte, a length byte and that many bytes
        /// decoded as UTF-7. Values are joined with commas. A marker other than 0xC9 leaves
        /// p_strData null, and a start position at or past the end throws.
        /// </summary>
        internal static void ReadMultivaluedData_2013(byte[] p_btData, uint p_intRecordLocation, out string p_strData)
        {
            MemoryStream objMemoryStream = new MemoryStream(p_btData);
            System.IO.BinaryReader objBinaryReader = new System.IO.BinaryReader(objMemoryStream);
            short noOfBytesInHeader = 0;
            short iterator = 0;
            short multivaluedDataSize = 0;
            p_strData = null;

            objMemoryStream.Position = p_intRecordLocation;

            noOfBytesInHeader = (short)(objBinaryReader.ReadByte());

            if (0xC9 == noOfBytesInHeader)
            {
                // The count is a single byte, so at most 255 values are read.
                iterator = (short)objBinaryReader.ReadByte();

                while (iterator > 0)
                {
                    // The byte before each length is skipped without being checked.
                    objMemoryStream.Position = objMemoryStream.Position + 0x01;

                    if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                        multivaluedDataSize = (short)objBinaryReader.ReadByte();

                    // A value longer than the remaining bytes is left out instead of throwing. For
                    // C9 02 xx 03 'a' 'b' 'c' xx 01 'd' the result is "abc,d".
                    if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= multivaluedDataSize)
                        p_strData += Encoding.UTF7.GetString(objBinaryReader.ReadBytes(multivaluedDataSize)) + ",";

                    iterator--;
                }
                // Drops the comma left after the last value.
                if (p_strData != null && p_strData.EndsWith(","))
                    p_strData = p_strData.Remove(p_strData.Length - 1);
            }
        }

        /// <summary>
        /// Skips forward over 8-byte groups whose first two bytes read as 0x5050 and returns the
        /// offset of the first group that does not start that way. From a start of 0, a group at 0
        /// starting with 0x5050 and one at 8 starting with 0x1234 give 8. If every remaining group
        /// matches, ReadUInt16 eventually throws EndOfStreamException.
        /// </summary>
        public static Int64 GetNextValidPosition(BinaryReader p_objReader)
        {
            Int64 m_intPosition = 0;
            UInt16 m_intButeData = 0;
            while (true)
            {
                m_intButeData = p_objReader.ReadUInt16();
                if (m_intButeData != 0x5050)
                {
                    // as we have read two ute flags, 2 bytes are to be 
                    // substracted to the file postion, hence resetting it.
                    m_intPosition = p_objReader.BaseStream.Position - 2;
                    break;
                }

                // The two bytes already read plus 6 more move past the whole 8-byte group.
                p_objReader.BaseStream.Position = p_objReader.BaseStream.Position + 6;
            }

            return m_intPosition;
        }

        /// <summary>
        /// Reads a length-prefixed byte record at p_intPosition: one byte that is read but not
        /// used, then a length byte, then that many bytes. p_byteRecord stays null when the record
        /// does not fit in the array or the position is past its end.
        /// </summary>
        internal static void ReadRecord(byte[] p_btData, uint p_intPosition, out byte[] p_byteRecord)
        {
            p_byteRecord = null;
            Int16 m_iPrefixOffset = 0;
            Int16 m_iSuffixOffset = 0;


            MemoryStream objMemoryStream = new MemoryStream(p_btData);
            System.IO.BinaryReader objBinaryReader = new System.IO.BinaryReader(objMemoryStream);
            objBinaryReader.BaseStream.Position = p_intPosition;

            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                m_iPrefixOffset = (Int16)(objBinaryReader.ReadByte());

            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                m_iSuffixOffset = (Int16)(objBinaryReader.ReadByte());

            // The length comes from a single byte, so a record holds at most 255 bytes.
            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= m_iSuffixOffset)
                p_byteRecord = objBinaryReader.ReadBytes(m_iSuffixOffset);
        }

        /// <summary>
        /// Same layout as the byte[] overload, decoded as ASCII; the result is an empty string when
        /// the record does not fit.
        /// </summary>
        internal static void ReadRecord(byte[] p_btData, uint p_intPosition, out string p_strRecord)
        {
            p_strRecord = "";
            Int16 m_iPrefixOffset = 0;
            Int16 m_iSuffixOffset = 0;


            MemoryStream objMemoryStream = new MemoryStream(p_btData);
            System.IO.BinaryReader objBinaryReader = new System.IO.BinaryReader(objMemoryStream);
            objBinaryReader.BaseStream.Position = p_intPosition;

            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                m_iPrefixOffset = (Int16)(objBinaryReader.ReadByte());

            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                m_iSuffixOffset = (Int16)(objBinaryReader.ReadByte());

            // ASCII decoding turns any byte above 0x7F into '?'.
            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= m_iSuffixOffset)
                p_strRecord = Encoding.ASCII.GetString(objBinaryReader.ReadBytes(m_iSuffixOffset));
        }

        /// <summary>
        /// Same layout, decoded with the given code page; an unknown code page number makes
        /// Encoding.GetEncoding throw to the caller.
        /// </summary>
        internal static void ReadRecord(byte[] p_btData, uint p_intPosition, int p_internetCodePage, out string p_strRecord)
        {
            p_strRecord = "";
            Int16 m_iPrefixOffset = 0;
            Int16 m_iSuffixOffset = 0;


            MemoryStream objMemoryStream = new MemoryStream(p_btData);
            System.IO.BinaryReader objBinaryReader = new System.IO.BinaryReader(objMemoryStream);
            objBinaryReader.BaseStream.Position = p_intPosition;

            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                m_iPrefixOffset = (Int16)(objBinaryReader.ReadByte());

            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= 0x01)
                m_iSuffixOffset = (Int16)(objBinaryReader.ReadByte());

            // Decoding happens only when the declared length fits in the remaining bytes;
            // otherwise the empty default is kept.
            if (objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position >= m_iSuffixOffset)
                p_strRecord = Encoding.GetEncoding(p_internetCodePage).GetString(objBinaryReader.ReadBytes(m_iSuffixOffset));
        }
        #endregion

        #endregion
    }
}

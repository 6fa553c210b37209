/*
 * Decodes recipient lists (To, CC and BCC) from raw recipient blobs. Three entry points share one
 * row layout: a count and size header, a start position chosen from the result of
 * EdbHelper.searchSpecifiedChars, then rows each holding a type byte, a size and a flag byte. The
 * flag decides how the row body is cut out, and TraverseRecord turns that body into a name and an
 * address. The three differ only in where results go: EdbRecipient lists, a Mail item, or three
 * caller-owned strings. ExtractRecepients2013 and ReadRecipient_2013 read another layout of
 * counted, size-prefixed property rows and build one display string per recipient.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb
{
    //N67b4 - starts
    class EdbDecoder
    {
        //b66b4 - Starts
        internal static bool ExtractRecipients(ref byte[] p_btData, out ArrayList p_alstTo, out ArrayList p_alstCC, out ArrayList p_alstBCC)
        {
            // Returns true once at least one row has been decoded by TraverseRecord, even when its
            // type byte matched none of To, CC or BCC. An exception is logged and ends parsing:
            // the lists stay null if it comes before they are created, and otherwise keep every
            // recipient added before it.
            bool bSuccess = false;
            p_alstTo = null;
            p_alstCC = null;
            p_alstBCC = null;
            Stream stmDT = null;
            BinaryReader binReader = null;
            try
            {
                stmDT = new MemoryStream(p_btData);
                binReader = new BinaryReader(stmDT);
                p_alstTo = new ArrayList();
                p_alstCC = new ArrayList();
                p_alstBCC = new ArrayList();
                // The header is two Int16 values at offsets 0 and 2, so the stream sits at offset
                // 4 afterwards; the row size is read only to move past it.
                short numOfRecipient = binReader.ReadInt16(); // No. of Recipients
                short recipSpecSize = binReader.ReadInt16(); // Size of recipient row & properties
                // The criteria hold one Int16 value, 1252, with single Unicode, direction and
                // reset flags; EdbHelper.searchSpecifiedChars fills lPosfound, and only its first
                // entry is used to place the stream.
                SearchCriteria objSearchCriteria = new SearchCriteria();
                objSearchCriteria.i16charsTosearch = new Int16[] { 1252 };    //1252
                objSearchCriteria.bIsUnicodeChar = new bool[] { true };
                objSearchCriteria.bsearchDir = new bool[] { true };
                objSearchCriteria.bResetPos = new bool[] { false };
                objSearchCriteria.lPosfound = null;
                EdbHelper.searchSpecifiedChars(ref stmDT, ref binReader, ref objSearchCriteria);
                Int32 intRecordSeekValue = 0;
                if (objSearchCriteria.lPosfound != null && objSearchCriteria.lPosfound[0] != -1)
                {
                    // Rows start one byte before the reported position, measured from the start of
                    // the blob; a hit at 20 puts the first type byte at 19.
                    intRecordSeekValue = (Int32)objSearchCriteria.lPosfound[0] - 1;
                    binReader.BaseStream.Seek(intRecordSeekValue, System.IO.SeekOrigin.Begin);
                }
                else if (objSearchCriteria.lPosfound != null && objSearchCriteria.lPosfound[0] == -1)
                {
                    // When the search reports -1, the Int16 at offset 4 counts 4-byte units to
                    // skip from offset 6, so a value of 3 moves to offset 18. When lPosfound stays
                    // null neither branch runs, and rows are read from offset 4.
                    stmDT.Position = 4;
                    intRecordSeekValue = binReader.ReadInt16() * 4;
                    binReader.BaseStream.Seek(intRecordSeekValue, System.IO.SeekOrigin.Current);
                }

                // Each row is a type byte, two skipped bytes, an Int16 size and a flag byte. The
                // size covers the flag byte and everything after it, which is why each branch
                // below subtracts 1 for the flag from the bytes it reads.
                for (int intCounter = 0; intCounter < numOfRecipient; intCounter++)
                {
                    byte p_intRecType = binReader.ReadByte();
                    binReader.BaseStream.Seek(2, System.IO.SeekOrigin.Current);
                    short p_intSpecSize = binReader.ReadInt16();
                    byte p_intFlag = binReader.ReadByte();
                    byte[] binRecRowData = null;
                    bool bKnownFlag = true;
                    switch (p_intFlag)
                    {
                        case 0xD1:
                        case 0xB1:
                        case 0x91:
                            // Three bytes after the flag are skipped, so a size of 40 leaves 36
                            // bytes of body for TraverseRecord.
                            binReader.BaseStream.Seek(3, System.IO.SeekOrigin.Current);
                            binRecRowData = binReader.ReadBytes(p_intSpecSize - 3 - 1);
                            break;

                        case 0xBB:
                        case 0xDB:
                        case 0x10:
                        case 0x9B:
                        case 0x30:
                            {
                                // One byte after the flag is consumed as a check byte and not
                                // passed on, so the body is the size minus 2.
                                Byte p_intFlagCheck = binReader.ReadByte();
                                // Because && binds tighter than ||, the flag becomes 0xD1 for a
                                // 0xDB row with check byte 0x01, or for any flag in this group
                                // with check byte 0x05; TraverseRecord then reads that body with
                                // the name-then-address layout instead of the address-only one.
                                if (p_intFlag == 0xDB && p_intFlagCheck == 0x01 || p_intFlagCheck == 0x05)
                                {
                                    p_intFlag = 0xD1;
                                }
                                binRecRowData = binReader.ReadBytes(p_intSpecSize - 1 - 1);
                            }
                            break;

                        case 0x18:
                            {
                                // Bytes are consumed up to and including the first zero, and Count
                                // counts them all: two nonzero bytes and the zero give Count 3 and
                                // a body of the size minus 4.
                                byte bt = binReader.ReadByte();
                                int Count = 1;
                                while (bt != 0x00)
                                {
                                    bt = binReader.ReadByte();
                                    Count++;
                                }
                                binRecRowData = binReader.ReadBytes(p_intSpecSize - Count - 1);
                            }
                            break;
                        default:
                            bKnownFlag = false;
                            break;
                    }
                    // An unrecognised flag ends the loop, so every later row is skipped while rows
                    // already added stay in the lists.
                    if (!bKnownFlag)
                        break;
                    EdbRecipient objRec = null;
                    string p_strName = "";
                    string p_strEmail = "";
                    // binRecRowData is assigned for every recognised flag, so TraverseRecord
                    // always sees this row's body, together with the flag as possibly rewritten
                    // above.
                    if (TraverseRecord(ref binRecRowData, ref p_intFlag, out p_strName, out p_strEmail))
                    {
                        objRec = new EdbRecipient();
                        objRec.strName = p_strName;
                        objRec.strEmail = p_strEmail;
                        // Type bytes 1, 2 and 3 select To, CC and BCC; any other value still
                        // decodes the row and counts toward a true result, but stores nothing.
                        switch (p_intRecType)
                        {
                            case 0x01:
                                p_alstTo.Add(objRec);
                                break;
                            case 0x02:
                                p_alstCC.Add(objRec);
                                break;
                            case 0x03:
                                p_alstBCC.Add(objRec);
                                break;
                        }
                        bSuccess = true;
                    }
                }
            }
            catch (Exception exptn)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.StackTrace);
            }
            finally
            {
                if (stmDT != null)
                {
                    // Both the stream and the reader are closed on every path, including after a
                    // caught exception.
                    stmDT.Close();
                    stmDT = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }
            return bSuccess;
        }
        //b66b4 - Ends

        //b66b6 --> 2013, 2016 - Starts
        public static void ExtractRecepients2013(ref Byte[] p_btData, ref string p_strTo, ref string p_strCC, ref string p_strBCC)
        {
            // Appends each recipient as text followed by ";" to the string for its type, after
            // whatever the caller passed in. Types other than 1, 2 and 3 are dropped, including
            // the 0 that ReadRecipient_2013 returns when no type property was seen. Nothing here
            // catches exceptions, so a ReadByte or ReadUInt16 past the end of the blob raises
            // EndOfStreamException to the caller.
            string p_strRecepient = "";
            Int16 MultiRecCount = 0;
            UInt16 RecSize = 0;
            Int16 p_intRecType = 0;
            byte[] RecData;

            MemoryStream msApplicationData = null;
            BinaryReader binReader = null;
            msApplicationData = new MemoryStream(p_btData);
            binReader = new BinaryReader(msApplicationData);

            //Multi-value count present in 1 byte
            //Save this value in MultiRecCount
            msApplicationData.Position += 1;
            // The count is the single byte at offset 1, so at most 255 recipients are read, and a
            // count of 0 skips the loop.
            MultiRecCount = Convert.ToInt16(binReader.ReadByte());

            while (MultiRecCount > 0)
            {
                // Only the low four bits of the lead byte choose the width of the size field that
                // follows: 0x12 gives 2, so a 2-byte size is read. Any other value leaves RecSize
                // unchanged, reusing the previous recipient's size, or 0 for the first.
                int num = 15 & Convert.ToInt16(binReader.ReadByte().ToString());
                switch (num)
                {
                    case 1:
                        RecSize = Convert.ToUInt16(binReader.ReadByte());
                        break;
                    case 2:
                        RecSize = binReader.ReadUInt16();
                        break;
                    case 4:
                        // The cast keeps only the low 16 bits of a 4-byte size, so a value of
                        // 65536 becomes 0.
                        RecSize = (UInt16) binReader.ReadUInt32();
                        break;
                }

                //SIZE of a single recepient
                RecData = new Byte[RecSize];

                //Read the recepient into a byte Array
                RecData = binReader.ReadBytes(RecSize);

                //Extract the Reicpient value, stored in byte Array
                p_intRecType = ReadRecipient_2013(RecData, out p_strRecepient);

                // ReadRecipient_2013 works on a separate array holding only this recipient's
                // bytes; ReadBytes returns a shorter array when the blob ends early, so the last
                // recipient may be parsed from fewer bytes than RecSize.
                switch (p_intRecType)
                {
                    case 0x01:
                        p_strTo += (p_strRecepient + ";");
                        break;
                    case 0x02:
                        p_strCC += (p_strRecepient + ";");
                        break;
                    case 0x03:
                        p_strBCC += (p_strRecepient + ";");
                        break;
                }
                MultiRecCount--;
            }
        }

        /// <summary>
        /// Walks one recipient's property list and returns its type value. Values carry across
        /// iterations: p_intValData holds the last value read for a 0x1818 tag and inboxRule the
        /// last string read for a 0x4848 tag. Each type code takes whichever of these is current,
        /// so the tag supplying a value must come in the same property as, or before, the type that
        /// uses it.
        /// </summary>
        private static Int16 ReadRecipient_2013(byte[] p_btRecord, out string p_strRecepient)
        {
            Int16 p_intRecType = 0;
            MemoryStream msApplicationData = null;
            BinaryReader binReader = null;

            UInt16 p_intCount = 0;
            UInt16 p_intValTag = 0;
            UInt16 p_intValType = 0;
            UInt16 p_intValKey = 0;
            UInt32 p_intValData = 0;
            DateTime dtRecord = DateTime.Now;
            Recurrence secretaryData = new Recurrence();
            string inboxRule = "";
            string emalAddr = "";
            string dispName = "";

            msApplicationData = new MemoryStream(p_btRecord);
            binReader = new BinaryReader(msApplicationData);
            p_strRecepient = "";

            //Stream Position -> 6 
            msApplicationData.Position += 6;

            // Property "Count" Type --> 2 Byte
            p_intCount = binReader.ReadUInt16();

            // Each pass handles one property; an exception inside it is logged and the loop goes
            // on, so one unreadable property does not lose the rest.
            while (p_intCount > 0)
            {
                try
                {
                    // Property Value
                    msApplicationData.Position = EdbHelper.GetNextValidPosition(binReader);

                    // Every property is three UInt16 fields, tag, type and key, read after moving
                    // to the position returned by EdbHelper.GetNextValidPosition.
                    p_intValTag = binReader.ReadUInt16();

                    // Datatype
                    p_intValType = binReader.ReadUInt16();

                    // Property Key
                    p_intValKey = binReader.ReadUInt16();

                    if (p_intValTag == 0x1818)
                    {
                        // For a 0x1818 tag the key and the two bytes after it are re-read together
                        // as one UInt32 value, leaving the stream 2 bytes past the key.
                        binReader.BaseStream.Position -= 2;
                        p_intValData = binReader.ReadUInt32();
                    }

                    else if (p_intValTag == 0x4848)
                    {
                        // For a 0x4848 tag the key and the whole record go to
                        // EdbHelper.ReadRecord, and the string it returns is what the type switch
                        // below stores.
                        EdbHelper.ReadRecord(p_btRecord, (uint)p_intValKey, out inboxRule);
                    }

                    switch (p_intValType)
                    {
                        // RecType
                        case 0x0c15:
                            // The type is the low 16 bits of the last 0x1818 value, and 0 if none
                            // has been read yet.
                            p_intRecType = (Int16)p_intValData;
                            break;

                        //Display Name
                        case 0x3001:
                        case 0x3A20:
                            // 0x3001 and 0x3A20 both feed the display name, so a later one of
                            // either overwrites an earlier one.
                            dispName = inboxRule;
                            break;

                        //Email Address
                        case 0x39FE:
                            emalAddr = inboxRule;
                            break;
                    }
                }
                catch (Exception exptn)
                {
                    EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.Message);
                    EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.StackTrace);
                }

                // Other tags are followed by 2 bytes skipped here; a 0x1818 property already
                // consumed them in its UInt32 read, so both cases end 2 bytes past the key.
                if (p_intValTag != 0x1818)
                    msApplicationData.Position += 2;
                p_intCount--;
            }

            // Only a name gives the name, only an address gives the address, and both give the
            // name followed by the address in angle brackets; with neither, the result stays
            // empty.
            if (!string.IsNullOrEmpty(dispName))
                p_strRecepient = dispName;

            if (!string.IsNullOrEmpty(emalAddr))
            {
                if (string.IsNullOrEmpty(dispName))
                    p_strRecepient = emalAddr;
                else
                    p_strRecepient += ("<" + emalAddr + ">");
            }

            return p_intRecType;
        }
        //b66b6 --> 2013, 2016 - Ends

        internal static bool ExtractRecipientsEmailItem(ref byte[] p_btData, ref Mail p_emailItem)
        {
            // Uses the same row parsing as ExtractRecipients but appends directly to the To, CC
            // and BCC fields of p_emailItem, each entry followed by ";". The address is preferred
            // and the name is used only when the address is empty; a row with neither adds nothing
            // yet still makes the result true.
            bool bSuccess = false;
            Stream stmDT = null;
            BinaryReader binReader = null;
            byte[] binRecRowData = null;
            try
            {
                stmDT = new MemoryStream(p_btData);
                
                binReader = new BinaryReader(stmDT);
                Int16 numOfRecipient = binReader.ReadInt16(); // No. of Recipients
                Int16 recipSpecSize = binReader.ReadInt16(); // Size of recipient row & properties
                SearchCriteria objSearchCriteria = new SearchCriteria();
                objSearchCriteria.i16charsTosearch = new Int16[] { 1252 };    //1252
                objSearchCriteria.bIsUnicodeChar = new bool[] { true };
                objSearchCriteria.bsearchDir = new bool[] { true };
                objSearchCriteria.bResetPos = new bool[] { false };
                objSearchCriteria.lPosfound = null;
                EdbHelper.searchSpecifiedChars(ref stmDT, ref binReader, ref objSearchCriteria);
                Int32 intRecordSeekValue = 0;
                // Same start-of-rows rule as ExtractRecipients: one byte before the search hit, or
                // a count of 4-byte units after the Int16 at offset 4 when the search reports -1.
                if (objSearchCriteria.lPosfound != null && objSearchCriteria.lPosfound[0] != -1)
                {
                    intRecordSeekValue = (Int32)objSearchCriteria.lPosfound[0] - 1;
                    binReader.BaseStream.Seek(intRecordSeekValue, System.IO.SeekOrigin.Begin);
                }
                else if (objSearchCriteria.lPosfound != null && objSearchCriteria.lPosfound[0] == -1)
                {
                    stmDT.Position = 4;
                    intRecordSeekValue = binReader.ReadInt16() * 4;
                    binReader.BaseStream.Seek(intRecordSeekValue, System.IO.SeekOrigin.Current);
                }

                for (int intCounter = 0; intCounter < numOfRecipient; intCounter++)
                {
                    byte p_intRecType = binReader.ReadByte();
                    binReader.BaseStream.Seek(2, System.IO.SeekOrigin.Current);
                    Int16 p_intSpecSize = binReader.ReadInt16();
                    byte p_intFlag = binReader.ReadByte();
                    bool bKnownFlag = true;
                    switch (p_intFlag)
                    {
                        case 0xD1:
                        case 0xB1:
                        case 0x91:
                            binReader.BaseStream.Seek(3, System.IO.SeekOrigin.Current);
                            binRecRowData = binReader.ReadBytes(p_intSpecSize - 3 - 1);
                            break;

                        case 0xBB:
                        case 0xDB:
                        case 0x10:
                        case 0x9B:
                        case 0x30:
                            {
                                Byte p_intFlagCheck = binReader.ReadByte();
                                // As in ExtractRecipients, the flag becomes 0xD1 for 0xDB with
                                // check byte 0x01, or for any flag in this group with check byte
                                // 0x05.
                                if (p_intFlag == 0xDB && p_intFlagCheck == 0x01 || p_intFlagCheck == 0x05)
                                {
                                    p_intFlag = 0xD1;
                                }
                                binRecRowData = binReader.ReadBytes(p_intSpecSize - 1 - 1);
                            }
                            break;

                        case 0x18:
                            {
                                byte bt = binReader.ReadByte();
                                int Count = 1;
                                while (bt != 0x00)
                                {
                                    bt = binReader.ReadByte();
                                    Count++;
                                }
                                binRecRowData = binReader.ReadBytes(p_intSpecSize - Count - 1);
                            }
                            break;
                        default:
                            bKnownFlag = false;
                            break;
                    }
                    // An unknown flag stops all further rows, keeping what was already appended to
                    // the mail item.
                    if (!bKnownFlag)
                        break;
                    EdbRecipient objRec = null;
                    string p_strName = "";
                    string p_strEmail = "";
                    if (TraverseRecord(ref binRecRowData, ref p_intFlag, out p_strName, out p_strEmail))
                    {
                        objRec = new EdbRecipient();
                        objRec.strName = p_strName;
                        objRec.strEmail = p_strEmail;
                        switch (p_intRecType)
                        {
                            case 0x01:
                                // The address wins over the name; an entry with both empty is
                                // skipped, leaving the field unchanged.
                                if (!string.IsNullOrEmpty(objRec.strEmail))
                                {
                                    p_emailItem.To += objRec.strEmail + ";";
                                }
                                else if (!string.IsNullOrEmpty(objRec.strName))
                                {
                                    p_emailItem.To += objRec.strName + ";";
                                }
                                break;
                            case 0x02:
                                if (!string.IsNullOrEmpty(objRec.strEmail))
                                {
                                    p_emailItem.CC += objRec.strEmail + ";";
                                }
                                else if (!string.IsNullOrEmpty(objRec.strName))
                                {
                                    p_emailItem.CC += objRec.strName + ";";
                                }
                                break;
                            case 0x03:
                                if (!string.IsNullOrEmpty(objRec.strEmail))
                                {
                                    p_emailItem.BCC += objRec.strEmail + ";";
                                }
                                else if (!string.IsNullOrEmpty(objRec.strName))
                                {
                                    p_emailItem.BCC += objRec.strName + ";";
                                }
                                break;
                        }
                        bSuccess = true;
                    }
                }
            }
            catch (Exception exptn)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.StackTrace);
            }
            finally
            {
                if (stmDT != null)
                {
                    stmDT.Close();
                    stmDT = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
                binRecRowData = null;
            }
            return bSuccess;
        }

        internal static bool ExtractRecipientsObject(ref byte[] p_btData, ref string p_sTo, ref string p_sCC, ref string p_sBCC)
        {
            // Same parsing as ExtractRecipientsEmailItem, but entries go to three caller-owned
            // strings, so text already in them is kept and new entries follow it.
            bool bSuccess = false;
            Stream stmDT = null;
            BinaryReader binReader = null;
            byte[] binRecRowData = null;
            try
            {
                stmDT = new MemoryStream(p_btData);
                
                binReader = new BinaryReader(stmDT);
                Int16 numOfRecipient = binReader.ReadInt16(); // No. of Recipients
                Int16 recipSpecSize = binReader.ReadInt16(); // Size of recipient row & properties
                SearchCriteria objSearchCriteria = new SearchCriteria();
                objSearchCriteria.i16charsTosearch = new Int16[] { 1252 };    //1252
                objSearchCriteria.bIsUnicodeChar = new bool[] { true };
                objSearchCriteria.bsearchDir = new bool[] { true };
                objSearchCriteria.bResetPos = new bool[] { false };
                objSearchCriteria.lPosfound = null;
                EdbHelper.searchSpecifiedChars(ref stmDT, ref binReader, ref objSearchCriteria);
                Int32 intRecordSeekValue = 0;
                // Positioning and row cutting here match ExtractRecipients step for step, so a
                // change to the row layout has to be repeated in all three copies.
                if (objSearchCriteria.lPosfound != null && objSearchCriteria.lPosfound[0] != -1)
                {
                    intRecordSeekValue = (Int32)objSearchCriteria.lPosfound[0] - 1;
                    binReader.BaseStream.Seek(intRecordSeekValue, System.IO.SeekOrigin.Begin);
                }
                else if (objSearchCriteria.lPosfound != null && objSearchCriteria.lPosfound[0] == -1)
                {
                    stmDT.Position = 4;
                    intRecordSeekValue = binReader.ReadInt16() * 4;
                    binReader.BaseStream.Seek(intRecordSeekValue, System.IO.SeekOrigin.Current);
                }

                for (int intCounter = 0; intCounter < numOfRecipient; intCounter++)
                {
                    byte p_intRecType = binReader.ReadByte();
                    binReader.BaseStream.Seek(2, System.IO.SeekOrigin.Current);
                    Int16 p_intSpecSize = binReader.ReadInt16();
                    byte p_intFlag = binReader.ReadByte();
                    bool bKnownFlag = true;
                    switch (p_intFlag)
                    {
                        case 0xD1:
                        case 0xB1:
                        case 0x91:
                            binReader.BaseStream.Seek(3, System.IO.SeekOrigin.Current);
                            binRecRowData = binReader.ReadBytes(p_intSpecSize - 3 - 1);
                            break;

                        case 0xBB:
                        case 0xDB:
                        case 0x10:
                        case 0x9B:
                        case 0x30:
                            {
                                Byte p_intFlagCheck = binReader.ReadByte();
                                if (p_intFlag == 0xDB && p_intFlagCheck == 0x01 || p_intFlagCheck == 0x05)
                                {
                                    p_intFlag = 0xD1;
                                }
                                binRecRowData = binReader.ReadBytes(p_intSpecSize - 1 - 1);
                            }
                            break;

                        case 0x18:
                            {
                                byte bt = binReader.ReadByte();
                                int Count = 1;
                                while (bt != 0x00)
                                {
                                    bt = binReader.ReadByte();
                                    Count++;
                                }
                                binRecRowData = binReader.ReadBytes(p_intSpecSize - Count - 1);
                            }
                            break;
                        default:
                            bKnownFlag = false;
                            break;
                    }
                    // An unknown flag ends the loop; the strings keep every entry appended so far.
                    if (!bKnownFlag)
                        break;
                    EdbRecipient objRec = null;
                    string p_strName = "";
                    string p_strEmail = "";

                    if (TraverseRecord(ref binRecRowData, ref p_intFlag, out p_strName, out p_strEmail))
                    {
                        objRec = new EdbRecipient();
                        objRec.strName = p_strName;
                        objRec.strEmail = p_strEmail;
                        // Type 1, 2 or 3 picks the target string; the address is used when
                        // present, otherwise the name, and other type values add nothing.
                        switch (p_intRecType)
                        {
                            case 0x01:
                                if (!string.IsNullOrEmpty(objRec.strEmail))
                                    p_sTo += objRec.strEmail + ";";
                                else if (!string.IsNullOrEmpty(objRec.strName))
                                    p_sTo += objRec.strName + ";";
                                break;
                            case 0x02:
                                if (!string.IsNullOrEmpty(objRec.strEmail))
                                    p_sCC += objRec.strEmail + ";";
                                else if (!string.IsNullOrEmpty(objRec.strName))
                                    p_sCC += objRec.strName + ";";
                                break;
                            case 0x03:
                                if (!string.IsNullOrEmpty(objRec.strEmail))
                                    p_sBCC += objRec.strEmail + ";";
                                else if (!string.IsNullOrEmpty(objRec.strName))
                                    p_sBCC += objRec.strName + ";";
                                break;
                        }
                        bSuccess = true;
                    }
                }
            }
            catch (Exception exptn)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.StackTrace);
            }
            finally
            {
                if (stmDT != null)
                {
                    stmDT.Close();
                    stmDT = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
                binRecRowData = null;
            }
            return bSuccess;
        }
        #region "TraverseRecord"

        /// <summary>
        /// True only when every char is below 0x80, since any other char, including either half of
        /// a surrogate pair, takes more than one UTF-8 byte and pushes the byte count above the
        /// length; an empty string counts as ASCII.
        /// </summary>
        private static bool IsASCII(string value)
        {
            return Encoding.UTF8.GetByteCount(value) == value.Length;
        }

        //b66b4 - 2007
        private static bool TraverseRecord(ref byte[] p_btRec, ref byte p_intFlag, out string p_strName, out string p_strEmail)
        {
            // Decodes one row body by flag. The 0xD1 group holds a single-byte name, a UTF-16 name
            // and an address found through fallbacks, while the other recognised flags hold a
            // UTF-16 address with a single-byte fallback and no name. An unknown flag returns
            // false with both outputs empty; an exception before success is set returns false,
            // keeping anything already assigned.
            bool bSuccess = false;
            p_strName = "";
            p_strEmail = "";
            Stream stmDTRec = null;
            BinaryReader binReader = null;
            try
            {
                stmDTRec = new MemoryStream(p_btRec);
                binReader = new BinaryReader(stmDTRec);
                switch (p_intFlag)
                {
                    case 0xD1:
                    case 0xB1:
                    case 0x91:
                        {
                            StringBuilder sbName = new StringBuilder();
                            // Each byte is taken as the code point of the same value until a zero
                            // byte or the end of the body; a byte read at the very end is not
                            // appended.
                            byte bt = binReader.ReadByte();
                            while (bt != 0x00 && stmDTRec.Position < stmDTRec.Length)
                            {
                                sbName.Append(Char.ConvertFromUtf32(bt));
                                bt = binReader.ReadByte();
                            }
                            p_strName = sbName.ToString();
                            sbName.Length = 0;
                            Int16 z = binReader.ReadInt16();
                            while (z != 0x00 && stmDTRec.Position < stmDTRec.Length-1)
                            {
                                // Each Int16 is taken as one UTF-16 code unit, so surrogate pairs
                                // are kept as read.
                                sbName.Append((char)z);
                                z = binReader.ReadInt16();
                            }
                            string strName = sbName.ToString();
                            // The UTF-16 name replaces the single-byte one whenever IsASCII
                            // accepts it, which includes the empty string, so an empty UTF-16 run
                            // clears the name.
                            if (IsASCII(strName))
                            {
                                p_strName = strName;
                            }
                            // Success is fixed here, so nothing in the address search below can
                            // make the result false; its exceptions are logged at Info level by
                            // the inner catch.
                            bSuccess = true;
                            #region Find Email Address
                            try
                            {
                                // lngPos marks the point just after the UTF-16 name and is the
                                // base for the last fallback below.
                                long lngPos = binReader.BaseStream.Position;

                                if (stmDTRec.Position < stmDTRec.Length-1)
                                    z = binReader.ReadInt16();
                            
                                // The address block is expected to open with the value 0xC; if the
                                // next unit is anything else, one more zero-terminated UTF-16 run
                                // is skipped and the unit after it is tested.
                                if (z != 0xC)
                                {
                                    while (z != 0x00 && stmDTRec.Position < stmDTRec.Length - 1)
                                    {
                                        z = binReader.ReadInt16();
                                    }
                                    if (stmDTRec.Position < stmDTRec.Length-1)
                                        z = binReader.ReadInt16();
                                }
                                if (z == 0xC)
                                {
                                    // Nine bytes after the 0xC marker are skipped, but only while
                                    // more than 8 bytes remain, and the UTF-16 run that follows is
                                    // read as the address.
                                    if (stmDTRec.Position < stmDTRec.Length - 8)
                                        binReader.BaseStream.Seek(9, System.IO.SeekOrigin.Current);
                                    sbName.Length = 0;
                                    if (stmDTRec.Position < stmDTRec.Length - 1)
                                        z = binReader.ReadInt16();
                                    while (z != 0x00 && stmDTRec.Position < stmDTRec.Length - 1)
                                    {
                                        sbName.Append((char)z);
                                        z = binReader.ReadInt16();
                                    }
                                    p_strEmail = sbName.ToString();

                                    // Without an '@' the first run is discarded and the run right
                                    // after it is tried instead.
                                    if (!p_strEmail.Contains("@"))
                                    {
                                        sbName.Length = 0;
                                        z = binReader.ReadInt16();
                                        while (z != 0x00 && stmDTRec.Position < stmDTRec.Length - 1)
                                        {
                                            sbName.Append((char)z);
                                            z = binReader.ReadInt16();
                                        }
                                        p_strEmail = sbName.ToString();
                                    }

                                    // The address is lower-cased and kept only if it contains '@'.
                                    p_strEmail = p_strEmail.ToLower();
                                    if (!p_strEmail.Contains("@"))
                                    {
                                        p_strEmail = "";
                                    }
                                }

                                // Last fallback: at lngPos plus 7 an Int16 gives a number of bytes
                                // to skip, and the UTF-16 run after them becomes the address if it
                                // contains '@', without lower-casing. With lngPos 30 and a length
                                // of 10, the length is read at 37 and the run starts at 49.
                                if (p_strEmail == "")
                                {
                                    binReader.BaseStream.Position = lngPos;
                                    binReader.BaseStream.Position = binReader.BaseStream.Position + 7;
                                    Int32 intLen = 0;
                                    if (stmDTRec.Position < stmDTRec.Length - 1)
                                        intLen = (Int32)binReader.ReadInt16();
                                    binReader.BaseStream.Position = binReader.BaseStream.Position + intLen;
                                    if (stmDTRec.Position < stmDTRec.Length - 1)
                                        z = binReader.ReadInt16();
                                    sbName.Length = 0;
                                    while (z != 0x00 && stmDTRec.Position < stmDTRec.Length - 1)
                                    {
                                        sbName.Append((char)z);
                                        z = binReader.ReadInt16();
                                    }
                                    p_strEmail = sbName.ToString();
                                    if (!p_strEmail.Contains("@"))
                                    {
                                        p_strEmail = "";
                                    }
                                }
                            }
                            catch (Exception exptn)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info(exptn.Message);
                                EdbEngine.ObjectHolder.m_objLogFile.Info(exptn.StackTrace.ToString());
                            }
                            #endregion
                        }
                        break;
                    case 0x18:
                    case 0xBB:
                    case 0xDB:
                    case 0x10:
                    case 0x9B:
                    case 0x30:
                        {
                            // The body opens directly with a UTF-16 address ending at a zero unit;
                            // it is lower-cased only when it holds an '@', and p_strName stays
                            // empty on this path.
                            StringBuilder sbEmail = new StringBuilder();
                            Int64 lngPos = binReader.BaseStream.Position;
                            Int16 z = -1;
                            if (stmDTRec.Position < stmDTRec.Length - 1)
                                z = binReader.ReadInt16();
                            while (z != 0x00 && stmDTRec.Position < stmDTRec.Length - 1)
                            {
                                sbEmail.Append((char)z);
                                z = binReader.ReadInt16();
                            }
                            p_strEmail = sbEmail.ToString();
                            if (p_strEmail.Contains("@"))
                                p_strEmail = p_strEmail.ToLower();
                            // Two searches from the current position look for the value 64, the
                            // code of '@', first as a UTF-16 unit and then as a single byte; their
                            // first results gate the single-byte fallback below.
                            SearchCriteria objSearchCriteria = new SearchCriteria();
                            objSearchCriteria.i16charsTosearch = new Int16[] { 64 };
                            objSearchCriteria.bIsUnicodeChar = new bool[] { true };
                            objSearchCriteria.bsearchDir = new bool[] { true };
                            objSearchCriteria.bResetPos = new bool[] { false };
                            objSearchCriteria.lPosfound = null;
                            EdbHelper.searchSpecifiedChars(ref stmDTRec, ref binReader, ref objSearchCriteria);
                            SearchCriteria objSearchCriteria1 = new SearchCriteria();
                            objSearchCriteria1.i16charsTosearch = new Int16[] { 64 };
                            objSearchCriteria1.bIsUnicodeChar = new bool[] { false };
                            objSearchCriteria1.bsearchDir = new bool[] { true };
                            objSearchCriteria1.bResetPos = new bool[] { false };
                            objSearchCriteria1.lPosfound = null;
                            EdbHelper.searchSpecifiedChars(ref stmDTRec, ref binReader, ref objSearchCriteria1);

                            // When the UTF-16 read gave no '@' and neither search reported -1, the
                            // body is re-read from its start as single-byte characters up to a
                            // zero byte, and that text, lower-cased, becomes the address even if
                            // it holds no '@'.
                            if (!p_strEmail.Contains("@") && (objSearchCriteria.lPosfound[0] != -1 && objSearchCriteria1.lPosfound[0] != -1))
                            {
                                binReader.BaseStream.Position = lngPos;
                                sbEmail.Length = 0;
                                byte b = 0;
                                if (stmDTRec.Position < stmDTRec.Length)
                                    b = binReader.ReadByte();
                                while (b != 0x00 && stmDTRec.Position < stmDTRec.Length)
                                {
                                    sbEmail.Append(Char.ConvertFromUtf32(b));
                                    b = binReader.ReadByte();
                                }
                                p_strEmail = sbEmail.ToString();
                                p_strEmail = p_strEmail.ToLower();
                            }
                            // Once this layout is reached without an exception it reports success,
                            // even with an empty address.
                            bSuccess = true;
                        }
                        break;
                }
            }
            catch (Exception exptn)
            {
                // Reaching this catch means the layout failed before success was set, so the
                // result is false and the error is logged.
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(exptn.StackTrace);
            }
            finally
            {
                if (stmDTRec != null)
                {
                    stmDTRec.Close();
                    stmDTRec = null;
                }
                if (binReader != null)
                {
                    binReader.Close();
                    binReader = null;
                }
            }
            return bSuccess;
        }
        #endregion
    }
    //N67b4 - ends
}

/*
 * Builds an in-memory note record from one row of an EDB message table, which arrives as a map
 * from column keys to value lists, and then files a one-row summary of that note into a per-folder
 * DataTable. There are three loaders, one for each column layout. SetMessageTableFields and
 * SetMessageTableFields_2010 switch on coded column keys. SetMessageTableFields_2013 reads named
 * columns and passes property blobs to SetProperties_2013, which walks a binary record table. Each
 * loader starts by creating a new NoteItem in m_oNoteItem, so running one discards whatever an
 * earlier run set there. AddItemToGlobalHash then uses strFolderId to find or create the folder's
 * table in the shared application variables; only the two older loaders set strFolderId.
 */
using TORTEZA.SysMessagingItems;
using EdbEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Holds two things: the NoteItem passed on to the messaging layer, and a set of summary
    /// properties (note id, folder id, subject, date, type, attachment flag) that
    /// SetDatatableValues copies into a folder listing row.
    /// </summary>
    public class EdbNote
    {
        /// <summary>
        /// Supplies the mailbox map read by SetProperties_2013 and the folder-to-DataTable map used
        /// by AddItemToGlobalHash, and is passed through to EdbAttachment.GetAttachment.
        /// </summary>
        EdbEngine.ApplicationVariables m_appVariables;
        /// <summary>
        /// Stays null until one of the loaders runs; each loader replaces it with a new NoteItem
        /// before reading any column.
        /// </summary>
        public NoteItem m_oNoteItem;
        /// <summary>
        /// One Hashtable shared by every instance, created once by the static constructor before
        /// the class is first used.
        /// </summary>
        internal static Hashtable f_hshNoteMap;
        static EdbNote()
        {
            f_hshNoteMap = new Hashtable();
        }
        internal EdbMessageOffset m_edbMessageOffset;
        /// <summary>
        /// Only read in this class, never assigned: attachment offsets and the 2013 MessageId case
        /// copy it. It must therefore be set before a loader runs, or those values carry null.
        /// </summary>
        internal string m_messageID;
        /// <summary>
        /// A loader replaces this with a new list whenever the attachment-id column yields an id
        /// array. It then gets one entry for each attachment that loaded, in the same order as
        /// m_oNoteItem.Attachments.
        /// </summary>
        internal ArrayList m_attachOffsetList;

        /// <summary>
        /// Leaves m_oNoteItem null; no column data is read until a loader is called.
        /// </summary>
        public EdbNote(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_oNoteItem = null;
            m_appVariables = p_appVariables;
        }

        public EdbAttachment[] objNoteAttachment;

        private string m_strFolderId;
        public string strFolderId
        {
            get { return m_strFolderId; }
            internal set { m_strFolderId = value; }
        }

        private int m_iColor;
        public int Color
        {
            get { return m_iColor; }
            internal set { m_iColor = value; }
        }

        private string m_mailBoxID;
        public string strMailBoxID
        {
            get { return m_mailBoxID; }
            internal set { m_mailBoxID = value; }
        }

        private string m_strCategories;
        public string Categories
        {
            get { return m_strCategories; }
            internal set { m_strCategories = value; }
        }

        /// <summary>
        /// Filled from column N67b0 by the two older loaders and written to the "Id" column of the
        /// listing row.
        /// </summary>
        private string m_strNoteId;
        public string strNoteId
        {
            get { return m_strNoteId; }
            internal set { m_strNoteId = value; }
        }

        private string m_strFrom;
        public string strFrom
        {
            get { return m_strFrom; }
            internal set { m_strFrom = value; }
        }

        private string m_strSubject;
        /// <summary>
        /// This is the only summary property with a public setter; the loaders put the subject on
        /// m_oNoteItem, not here.
        /// </summary>
        public string strSubject
        {
            get { return m_strSubject; }
            set { m_strSubject = value; }
        }

        private bool m_boolHasAttachment;
        public bool boolHasAttachment
        {
            get { return m_boolHasAttachment; }
            internal set { m_boolHasAttachment = value; }
        }

        private string m_strDate;
        public string strDate
        {
            get { return m_strDate; }
            internal set { m_strDate = value; }
        }

        /// <summary>
        /// Filled from an HTML body column that is a byte array; the two older loaders treat an
        /// empty value here as the signal to fall back to the compressed RTF column.
        /// </summary>
        private string m_strBody;
        public string strBody
        {
            get { return m_strBody; }
            internal set { m_strBody = value; }
        }

        private string m_strType;
        public string strType
        {
            get { return m_strType; }
            internal set { m_strType = value; }
        }

        private EdbRecipient[] m_objTo;
        public EdbRecipient[] To
        {
            get { return m_objTo; }
            internal set { m_objTo = value; }
        }

        private string m_strRTFBody;
        public string strRTFBody
        {
            get { return m_strRTFBody; }
            internal set { m_strRTFBody = value; }
        }

        private EdbRecipient[] m_objCC;
        public EdbRecipient[] CC
        {
            get { return m_objCC; }
            internal set { m_objCC = value; }
        }

        private EdbRecipient[] m_objBCC;
        public EdbRecipient[] BCC
        {
            get { return m_objBCC; }
            internal set { m_objBCC = value; }
        }

        /// <summary>
        /// Reads every column in the map into a new NoteItem and the summary properties, then fills
        /// RTFBody from column N1009 when strBody is still empty. The return is true even if some
        /// columns fail, because each column has its own catch that logs and moves on. It is false
        /// only when setup or the fallback block throws outside those catches, for example when
        /// N1009 holds an empty list. The map is passed by ref but is never replaced.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            bool blnReturn = false;
            try
            {
                m_oNoteItem = new NoteItem();
                m_oNoteItem.m_objIPMClassType = IPMClassType.oNote;
                // Keys are visited in dictionary order. When two keys feed the same field, such as
                // Se1d and S70 for Subject, or N1013 and S1000 for HTMLBody, the key enumerated
                // last wins.
                foreach (string strColumnKey in p_dictColVal.Keys)
                {
                    ArrayList objColumnValue = p_dictColVal[strColumnKey];
                    try
                    {
                        // A null list or a null first value skips the column. An empty list makes
                        // the index throw ArgumentOutOfRangeException, which the per-column catch
                        // logs as an error.
                        if (objColumnValue != null && objColumnValue[0] != null)
                        {
                            switch (strColumnKey)
                            {
                                // All three keys write Color. Int32.Parse throws on non-integer
                                // text such as "red", which is logged, and Color keeps its earlier
                                // value.
                                case "L8223"://PR_NOTE_COLOR
                                case "L8213":
                                case "L8228":
                                    m_oNoteItem.Color = Int32.Parse(objColumnValue[0].ToString()); break;
                                case "S42"://PR_NOTE_SENDER_EMAIL_ADDRESS
                                    m_oNoteItem.SenderEmailAddress = objColumnValue[0].ToString(); break;
                                case "Se1d"://PR_SUBJECT_W
                                case "S70"://PR_SUBJECT_A
                                    m_oNoteItem.Subject = objColumnValue[0].ToString(); break;
                                case "Q6748"://PR_FOLDER_ID
                                    strFolderId = objColumnValue[0].ToString(); break;
                                case "N67b0"://PR_NOTE_ID
                                    strNoteId = objColumnValue[0].ToString(); break;
                                // The comparison is exact and case-sensitive, so "True" or "1"
                                // gives false.
                                case "Be1b"://PR_NOTE_HASATTACH
                                    if (objColumnValue[0].ToString() == "true")
                                        boolHasAttachment = true;
                                    else
                                        boolHasAttachment = false;
                                    break;
                                case "N1013"://PR_BODY_HTML
                                    string strMessageBody = null;
                                    byte[] objMessage = null;

                                    try
                                    {
                                        if (objColumnValue[0] != null)
                                        {
                                            // A byte array is recognised by its runtime type name.
                                            // Any other value is stored with ToString and does not
                                            // touch strBody.
                                            if (objColumnValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                ASCIIEncoding objEn = new ASCIIEncoding();
                                                // ASCIIEncoding turns bytes above 0x7F into '?', so
                                                // bytes 0x48 0x69 give "Hi" while 0xE9 gives "?".
                                                // strBody and HTMLBody get the same text.
                                                strBody = objEn.GetString((byte[])objColumnValue[0]);
                                                m_oNoteItem.HTMLBody = objEn.GetString((byte[])objColumnValue[0]);
                                            }
                                            else
                                                m_oNoteItem.HTMLBody = objColumnValue[0].ToString();
                                        }


                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    // These two locals are only cleared here and are not read
                                    // anywhere in this case.
                                    strMessageBody = null;
                                    objMessage = null;
                                    break;
                                case "MS80db":
                                case "MS8008":
                                case "MS8025":
                                    m_oNoteItem.Categories = objColumnValue[0].ToString(); break;
                                // Despite going to HTMLBody like N1013, this value also sets
                                // strBody when it is a byte array, which then stops the RTF
                                // fallback below.
                                case "S1000"://PR_BODY
                                    if (objColumnValue[0] != null)
                                    {
                                        if (objColumnValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            ASCIIEncoding objEn = new ASCIIEncoding();
                                            strBody = objEn.GetString((byte[])objColumnValue[0]);
                                            m_oNoteItem.HTMLBody = objEn.GetString((byte[])objColumnValue[0]);
                                        }
                                        else
                                            m_oNoteItem.HTMLBody = objColumnValue[0].ToString();
                                    }
                                    break;
                                case "T39"://PR_CLIENT_SUBMIT_TIME
                                    try
                                    {
                                        // The column holds a FILETIME count of 100-nanosecond
                                        // ticks since 1601 UTC. Convert.ToInt64 throws on
                                        // non-numeric text and FromFileTime throws on negative
                                        // values; both are logged and leave strDate unchanged.
                                        Int64 tempInt64Time = Convert.ToInt64(objColumnValue[0].ToString());
                                        DateTime time = DateTime.FromFileTime(tempInt64Time);
                                        // The date is stored as local time, formatted by the
                                        // current culture, so the same column gives different text
                                        // on machines with different settings.
                                        strDate = time.ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "S1a"://PR_MESSAGE_CLASS
                                    // The same class string goes to both the summary strType,
                                    // shown in the "Type" listing column, and the NoteItem.
                                    strType = objColumnValue[0].ToString();
                                    m_oNoteItem.MessageClass = objColumnValue[0].ToString();
                                    break;
                                case "N67b4":
                                    {
                                        string from = null;
                                        try
                                        {
                                            string to = null;
                                            string cc = null;
                                            string bcc = null;
                                            from = null;
                                            from = objColumnValue[0].ToString();
                                            // GetRecepients splits the one recipient column into
                                            // separate to, cc and bcc strings. They go onto the
                                            // NoteItem, not onto this class's To, CC and BCC
                                            // arrays.
                                            EdbRecipient.GetRecepients(from, ref to, ref cc, ref bcc);
                                            m_oNoteItem.To = to;
                                            m_oNoteItem.CC = cc;
                                            m_oNoteItem.BCC = bcc;
                                            from = null;
                                            to = null;
                                            cc = null;
                                            bcc = null;
                                        }
                                        catch (Exception ex)
                                        {
                                            ObjectHolder.m_objLogFile.Info(ex.Message);
                                            ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                        break;
                                    }
                                case "N67b3":
                                    ArrayList objAttachKeyNdColumnVlue = null;
                                    string[] strAttachmentArr = null;
                                    Attachment objNewAttach = null;
                                    try
                                    {
                                        // The list is fetched again from the map by key; it is the
                                        // same list as objColumnValue in this iteration.
                                        objAttachKeyNdColumnVlue = p_dictColVal["N67b3"];
                                        if (objAttachKeyNdColumnVlue[0] != null)
                                        {
                                            string strValue = objAttachKeyNdColumnVlue[0].ToString();
                                            strAttachmentArr = null;
                                            // When GetAttachmentIds returns false or a null array,
                                            // neither Attachments nor m_attachOffsetList is
                                            // replaced, so both keep their earlier values (null on
                                            // a fresh NoteItem).
                                            if (EdbAttachment.GetAttachmentIds(strValue, out strAttachmentArr))
                                            {
                                                if (strAttachmentArr != null)
                                                {
                                                    m_oNoteItem.Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iToalAttach = 0; iToalAttach < strAttachmentArr.Length; iToalAttach++)
                                                    {
                                                        objNewAttach = null;
                                                        // Each id is fetched from the same table. A null
                                                        // result is logged and skipped, so three ids with
                                                        // one failure give two attachments and two offset
                                                        // entries.
                                                        EdbAttachment.GetAttachment(strAttachmentArr[iToalAttach], false, p_strTableName, out objNewAttach, m_appVariables);
                                                        if (objNewAttach != null)
                                                        {
                                                            // Only the last of the five AttachmentID parts
                                                            // carries data, the attachment id from the column;
                                                            // the other four are empty strings.
                                                            objNewAttach.Attachment_ID = new AttachmentID("", "", "", "", strAttachmentArr[iToalAttach]);
                                                            m_oNoteItem.Attachments.Add(objNewAttach);
                                                            // Records the table, attachment id, message id and
                                                            // file name, so the attachment can be located again
                                                            // later from m_attachOffsetList.
                                                            AttachmentOffset objAttachOffset = new AttachmentOffset(
                                                                        p_strTableName,
                                                                        strAttachmentArr[iToalAttach],
                                                                        m_messageID,
                                                                        objNewAttach.FileName);
                                                            m_attachOffsetList.Add(objAttachOffset);
                                                        }
                                                        else
                                                        {
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }

                                        }

                                    }
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                        objAttachKeyNdColumnVlue = null;
                                        strAttachmentArr = null;
                                        objNewAttach = null;
                                    }
                                    break;
                                default: break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }

                }
                // Runs only when no body text reached strBody. A string-valued N1013 sets only
                // HTMLBody, so this RTF fallback still runs in that case.
                if (this.strBody == null || this.strBody == "")
                {
                    ArrayList objColumnValue = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        objColumnValue = p_dictColVal["N1009"];

                        // An empty list here throws outside the inner try and ends the method
                        // through the outer catch, returning false.
                        if (objColumnValue[0] != null)
                        {
                            try
                            {
                                byte[] strComressedRTF = null;
                                if (objColumnValue[0] != null)
                                {
                                    // A byte array is taken as the compressed data itself; any
                                    // other value is treated as hex text and converted to bytes,
                                    // so "0A1B" gives 0x0A 0x1B.
                                    if (objColumnValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    {
                                        strComressedRTF = (byte[])objColumnValue[0];
                                    }
                                    else
                                        strComressedRTF = EdbHelper.HexStringToByteArray(
                                            objColumnValue[0].ToString());

                                    if (strComressedRTF != null)
                                    {
                                        string uncompressedRTF;
                                        // RTFBody is set only when the decoder reports success; a
                                        // failed decode leaves it unset, and the empty catch below
                                        // hides any exception.
                                        if(EdbHelper.LzfuDecoderVersion2(strComressedRTF,out uncompressedRTF))
                                        {
                                            m_oNoteItem.RTFBody = uncompressedRTF;
                                            uncompressedRTF = null;
                                        }
                                    }
                                }

                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // Reached after every column has been tried, whatever happened in the per-column
                // catches.
                blnReturn = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blnReturn;
        }

        /// <summary>
        /// Works like SetMessageTableFields with these differences: there are no color keys;
        /// categories come only from MS8003; a string-valued N1013 also sets strBody, which skips
        /// the RTF fallback; and a byte-array S1000 sets only HTMLBody, leaving strBody empty.
        /// </summary>
        internal bool SetMessageTableFields_2010(ref Dictionary<string, ArrayList> p_dictColVal
            , ref string p_strTableName)
        {
            bool blnReturn = false;
            try
            {
                m_oNoteItem = new NoteItem();
                m_oNoteItem.m_objIPMClassType = IPMClassType.oNote;
                foreach (string strColumnKey in p_dictColVal.Keys)
                {
                    ArrayList objColumnValue = p_dictColVal[strColumnKey];
                    try
                    {
                        // As in the first loader, a null list or null first value skips the
                        // column, and an empty list throws into the per-column catch.
                        if (objColumnValue != null && objColumnValue[0] != null)
                        {
                            switch (strColumnKey)
                            {
                                case "S42"://PR_NOTE_SENDER_EMAIL_ADDRESS
                                    m_oNoteItem.SenderEmailAddress = objColumnValue[0].ToString(); break;
                                case "Se1d"://PR_SUBJECT_W
                                case "S70"://PR_SUBJECT_A
                                    m_oNoteItem.Subject = objColumnValue[0].ToString(); break;
                                case "Q6748"://PR_FOLDER_ID
                                    strFolderId = objColumnValue[0].ToString(); break;
                                case "MS8003":
                                    m_oNoteItem.Categories = objColumnValue[0].ToString(); break;
                                case "N67b0"://PR_NOTE_ID
                                    strNoteId = objColumnValue[0].ToString(); break;
                                case "Be1b"://PR_NOTE_HASATTACH
                                    if (objColumnValue[0].ToString() == "true")
                                        boolHasAttachment = true;
                                    else
                                        boolHasAttachment = false;
                                    break;
                                case "N1013"://PR_BODY_HTML
                                    string strMessageBody = null;
                                    byte[] objMessage = null;
                                    // Declared in this switch section, but its scope is the whole
                                    // switch block, so the S1000 section below can reuse it after
                                    // assigning it.
                                    ASCIIEncoding objEn = null;
                                    try
                                    {
                                        if (objColumnValue[0] != null)
                                        {
                                            if (objColumnValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                objEn = new ASCIIEncoding();
                                                // ASCII decoding turns any byte above 0x7F into '?';
                                                // strBody and HTMLBody get the same text.
                                                strBody = objEn.GetString((byte[])objColumnValue[0]);
                                                m_oNoteItem.HTMLBody = objEn.GetString((byte[])objColumnValue[0]);
                                            }
                                            else
                                            {
                                                // Unlike the first loader, a string value also fills
                                                // strBody here, so a note with string HTML skips the
                                                // RTF fallback.
                                                strBody = objColumnValue[0].ToString();
                                                m_oNoteItem.HTMLBody = objColumnValue[0].ToString();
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
                                        strMessageBody = null;
                                        objMessage = null;
                                        objEn = null;
                                    }
                                    break;
                                case "S1000"://PR_BODY
                                    if (objColumnValue[0] != null)
                                    {
                                        if (objColumnValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            // The S1000 section assigns the shared variable before
                                            // using it, because C# does not count an assignment in
                                            // another switch section as definite.
                                            objEn = null;
                                            objEn = new ASCIIEncoding();
                                            // A byte-array plain body goes to HTMLBody only.
                                            // strBody stays empty, so the RTF fallback below can
                                            // still overwrite RTFBody.
                                            m_oNoteItem.HTMLBody = objEn.GetString((byte[])objColumnValue[0]);
                                        }
                                        else
                                            m_oNoteItem.HTMLBody = objColumnValue[0].ToString();
                                    }
                                    break;
                                case "T39"://PR_CLIENT_SUBMIT_TIME
                                    try
                                    {
                                        // The value is treated as FILETIME ticks as in the first
                                        // loader; non-numeric or negative values are logged and
                                        // leave strDate unchanged.
                                        Int64 tempInt64Time = Convert.ToInt64(objColumnValue[0].ToString());
                                        DateTime time = DateTime.FromFileTime(tempInt64Time);
                                        strDate = time.ToString();
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "S1a"://PR_MESSAGE_CLASS
                                    strType = objColumnValue[0].ToString();
                                    m_oNoteItem.MessageClass = objColumnValue[0].ToString();
                                    break;
                                case "N67b4":
                                    try
                                    {
                                        string to = null;
                                        string cc = null;
                                        string bcc = null;
                                        // ToString on the first value gives the raw recipient text
                                        // that GetRecepients splits into the three strings.
                                        string strRecepient = objColumnValue[0].ToString();
                                        EdbRecipient.GetRecepients(strRecepient, ref to, ref cc, ref bcc);
                                        m_oNoteItem.To = to;
                                        m_oNoteItem.CC = cc;
                                        m_oNoteItem.BCC = bcc;
                                        strRecepient = null;
                                        to = null;
                                        cc = null;
                                        bcc = null;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                case "N67b3":
                                    ArrayList objAttachKeyNdColumnVlue = null;
                                    string[] strAttachmentArr = null;
                                    TORTEZA.SysMessagingItems.Attachment objNewAttach = null;
                                    try
                                    {
                                        objAttachKeyNdColumnVlue = p_dictColVal["N67b3"];
                                        if (objAttachKeyNdColumnVlue[0] != null)
                                        {
                                            string strValue = objAttachKeyNdColumnVlue[0].ToString();
                                            strAttachmentArr = null;
                                            // A false result or a null id array leaves Attachments
                                            // and m_attachOffsetList as they were.
                                            if (EdbAttachment.GetAttachmentIds(strValue, out strAttachmentArr))
                                            {
                                                if (strAttachmentArr != null)
                                                {
                                                    m_oNoteItem.Attachments = new ArrayList();
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int iToalAttach = 0; iToalAttach < strAttachmentArr.Length; iToalAttach++)
                                                    {
                                                        objNewAttach = null;
                                                        // Attachments that fail to load are logged and
                                                        // skipped, so the two lists can be shorter than the
                                                        // id array.
                                                        EdbAttachment.GetAttachment(strAttachmentArr[iToalAttach], false, p_strTableName, out objNewAttach, m_appVariables);
                                                        if (objNewAttach != null)
                                                        {
                                                            objNewAttach.Attachment_ID = new AttachmentID("", "", "", "", strAttachmentArr[iToalAttach]);
                                                            m_oNoteItem.Attachments.Add(objNewAttach);
                                                            AttachmentOffset objAttachOffset = new AttachmentOffset(
                                                                        p_strTableName,
                                                                        strAttachmentArr[iToalAttach],
                                                                        m_messageID,
                                                                        objNewAttach.FileName);
                                                            m_attachOffsetList.Add(objAttachOffset);
                                                        }
                                                        else
                                                        {
                                                            ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }

                                        }

                                    }
                                    catch (Exception)
                                    {
                                    }
                                    finally
                                    {
                                        objAttachKeyNdColumnVlue = null;
                                        strAttachmentArr = null;
                                        objNewAttach = null;
                                    }

                                    break;
                                default: break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }
                // This fallback runs only when no HTML body column filled strBody, which in this
                // loader means no N1013 value at all.
                if (this.strBody == null || this.strBody == "")
                {
                    ArrayList objColumnValue = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        objColumnValue = p_dictColVal["N1009"];

                        if (objColumnValue[0] != null)
                        {
                            try
                            {
                                byte[] strComressedRTF = null;
                                if (objColumnValue[0] != null)
                                {
                                    if (objColumnValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    {
                                        strComressedRTF = (byte[])objColumnValue[0];
                                    }
                                    else
                                        strComressedRTF = EdbHelper.HexStringToByteArray(objColumnValue[0].ToString());

                                    if (strComressedRTF != null)
                                    {
                                        string uncompressedRTF;
                                        // On a failed decode RTFBody is left unset.
                                        if (EdbHelper.LzfuDecoderVersion2(strComressedRTF, out uncompressedRTF))
                                        {
                                            m_oNoteItem.RTFBody = uncompressedRTF;
                                        }
                                    }
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
                // True even if individual columns were logged as failures.
                blnReturn = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blnReturn;
        }

        /// <summary>
        /// Reads named columns: dates, read state, size, importance and sensitivity, ids, native
        /// body, recipients, and property blobs passed to SetProperties_2013. CodePage and BodyType
        /// are read before the loop because NativeBody decoding and the string records read in
        /// SetProperties_2013 depend on InternetCodepage and BodyFormat, and dictionary order would
        /// not guarantee they come first. It sets none of the summary properties that
        /// SetDatatableValues copies.
        /// </summary>
        internal bool SetMessageTableFields_2013(ref Dictionary<string, ArrayList> p_dictColVal
            , ref string p_strTableName
            , string p_strMailBoxID)
        {
            bool blnReturn = false;
            // Filled by the MessageId and FolderId columns; FolderId links the folder part into
            // msgOwnID.
            NoteID msgOwnID = new NoteID();
            FolderID msgOwnFID = new FolderID();
            // These defaults are used only when a column is present but unparsable; when a column
            // is missing, the NoteItem field is not assigned at all.
            int intCodePage = 1252;
            int intBodyType = 3;
            byte[] btPropertyBlob = null;
            try
            {
                m_oNoteItem = new NoteItem();
                m_oNoteItem.m_objIPMClassType = IPMClassType.oNote;

                // A missing "CodePage" or "BodyType" column leaves its default in place.
                ArrayList objColumnValueLoc = p_dictColVal.ContainsKey("CodePage") ? p_dictColVal["CodePage"] : null;
                // When the column exists, InternetCodepage is always assigned: "abc" or a null
                // first value falls back to 1252.
                if (objColumnValueLoc != null)
                {
                    try
                    {
                        intCodePage = Convert.ToInt32(objColumnValueLoc[0].ToString());
                    }
                    catch (Exception)
                    {
                        intCodePage = 1252;
                    }
                    m_oNoteItem.InternetCodepage = intCodePage;
                }

                objColumnValueLoc = p_dictColVal.ContainsKey("BodyType") ? p_dictColVal["BodyType"] : null;
                // An unparsable value becomes 3, which sends the native body to HTMLBody in the
                // NativeBody switch below.
                if (objColumnValueLoc != null)
                {
                    try
                    {
                        intBodyType = Convert.ToInt32(objColumnValueLoc[0].ToString());
                    }
                    catch (Exception)
                    {
                        intBodyType = 3;
                    }
                    m_oNoteItem.BodyFormat = intBodyType;
                }

                foreach (string strColumnKey in p_dictColVal.Keys)
                {
                    ArrayList objColumnValue = p_dictColVal[strColumnKey];
                    try
                    {
                        // A null list or null first value skips the column; an empty list throws
                        // into the per-column catch.
                        if (objColumnValue != null && objColumnValue[0] != null)
                        {
                            switch (strColumnKey)
                            {
                                case "DateSent":
                                    // DateTime.Parse follows the current culture, so "03/04/2020"
                                    // means March or April depending on the machine; a
                                    // FormatException is logged and only this column is lost.
                                    m_oNoteItem.SentOn = DateTime.Parse(objColumnValue[0].ToString());
                                    break;

                                case "DateReceived":
                                    m_oNoteItem.ReceivedTime = DateTime.Parse(objColumnValue[0].ToString());
                                    break;

                                case "IsRead":
                                    // The match ignores case: "True" or "TRUE" marks the note
                                    // read. Any other text, including "false" or "1", marks it
                                    // unread.
                                    if (objColumnValue[0].ToString().ToLower().Equals("true"))
                                        m_oNoteItem.UnRead = false;
                                    else
                                        m_oNoteItem.UnRead = true;
                                    break;

                                case "Size":
                                    // int.Parse throws for text beyond Int32 range or with
                                    // decimals, which the per-column catch logs.
                                    m_oNoteItem.Size = int.Parse(objColumnValue[0].ToString());
                                    break;

                                case "Importance":
                                    try
                                    {
                                        m_oNoteItem.Importance = int.Parse(objColumnValue[0].ToString());
                                        // The stored value is one higher than the column, so 0
                                        // becomes 1 and 2 becomes 3.
                                        m_oNoteItem.Importance = m_oNoteItem.Importance + 1;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "Sensitivity":
                                    try
                                    {
                                        // Stored as parsed, with no offset; a parse failure is
                                        // logged and Sensitivity stays unset.
                                        m_oNoteItem.Sensitivity = int.Parse(objColumnValue[0].ToString());
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;

                                case "MessageId":
                                    {
                                        // Takes the id from the m_messageID field, not from the
                                        // column value.
                                        msgOwnID.strNoteID = m_messageID;
                                        break;
                                    }
                                case "FolderId":
                                    {
                                        // The column text becomes the folder id, and the folder
                                        // object is attached to msgOwnID.
                                        msgOwnFID.m_strFolderID = objColumnValue[0].ToString();
                                        msgOwnID.m_objFolderID = msgOwnFID;
                                        break;
                                    }

                                case "NativeBody":
                                    // Starts empty, so a missing or undecodable blob still writes
                                    // an empty string to the chosen body field.
                                    string strMessageBody = "";
                                    btPropertyBlob = null;
                                    if (objColumnValue[0] != null)
                                    {
                                        // For a byte array, ToString returns its type name,
                                        // "System.Byte[]", which matches after upper-casing. Any
                                        // other value is taken as hex text.
                                        if (objColumnValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            btPropertyBlob = (Byte[])objColumnValue[0];
                                        }
                                        else
                                        {
                                            btPropertyBlob = EdbHelper.HexStringToByteArray(objColumnValue[0].ToString());
                                        }
                                    }
                                    {
                                        if (btPropertyBlob != null)
                                        {
                                            // The decoder's success flag is not checked;
                                            // strMessageBody holds whatever the decoder produced.
                                            if (EdbHelper.isLzfuDecoderVersion2Data(btPropertyBlob))
                                                EdbHelper.LzfuDecoderVersion2(btPropertyBlob, out strMessageBody);
                                            else
                                            {
                                                // Blobs that are not LZFu version 2 are split on
                                                // their first byte. An empty array throws here, and
                                                // the per-column catch logs it, so no body is set.
                                                if (btPropertyBlob[0] == (char)0x18)
                                                {
                                                    byte[] decompressBase64Blob = null;
                                                    EdbHelper.DecompressWin2k3(ref btPropertyBlob, out decompressBase64Blob);
                                                    if (decompressBase64Blob != null)
                                                        strMessageBody = BitConverter.ToString(decompressBase64Blob).Replace("-", "");
                                                }
                                                else
                                                {
                                                    // The code page comes from the CodePage column, or
                                                    // the NoteItem's own default if that column was
                                                    // missing. Encoding.GetEncoding throws on an unknown
                                                    // code page, and that is logged by the per-column
                                                    // catch.
                                                    Encoding enc = Encoding.GetEncoding(m_oNoteItem.InternetCodepage);
                                                    if (enc != null)
                                                        strMessageBody = enc.GetString(btPropertyBlob);
                                                }
                                            }
                                        }
                                    }
                                    // Uses the NoteItem's BodyFormat, which reflects the BodyType
                                    // column only when that column exists. Format 1 goes to Body,
                                    // 2 to RTFBody, and anything else, including the fallback 3,
                                    // to HTMLBody.
                                    switch (m_oNoteItem.BodyFormat)
                                    {
                                        case 1:
                                            m_oNoteItem.Body = strMessageBody;
                                            break;

                                        case 2:
                                            m_oNoteItem.RTFBody = strMessageBody;
                                            break;

                                        default:
                                            m_oNoteItem.HTMLBody = strMessageBody;
                                            break;
                                    }
                                    break;

                                case "PropertyBlob":
                                    // The blob variable is shared across cases, so it is cleared
                                    // first to drop the previous column's bytes.
                                    btPropertyBlob = null;
                                    if (objColumnValue[0] != null)
                                    {
                                        if (objColumnValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            btPropertyBlob = (Byte[])objColumnValue[0];
                                        }
                                        else
                                        {
                                            btPropertyBlob = EdbHelper.HexStringToByteArray(objColumnValue[0].ToString());
                                        }
                                    }
                                    // Blobs are parsed only when a mailbox id was supplied;
                                    // SetProperties_2013 needs that mailbox's property-id mapping.
                                    if (btPropertyBlob != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                        SetProperties_2013(btPropertyBlob, p_strMailBoxID);
                                    break;

                                case "OffPagePropertyBlob":
                                    // Cleared again for the same reason as in PropertyBlob.
                                    btPropertyBlob = null;
                                    if (objColumnValue[0] != null)
                                    {
                                        if (objColumnValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            btPropertyBlob = (Byte[])objColumnValue[0];
                                        }
                                        else
                                        {
                                            btPropertyBlob = EdbHelper.HexStringToByteArray(objColumnValue[0].ToString());
                                        }
                                    }
                                    // Parsed with the same routine as PropertyBlob, so fields set
                                    // by both blobs end up holding whichever was enumerated later.
                                    if (btPropertyBlob != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                        SetProperties_2013(btPropertyBlob, p_strMailBoxID);
                                    break;

                                case "RecipientList":
                                    try
                                    {
                                        string to = null;
                                        string cc = null;
                                        string bcc = null;
                                        string strRecepient = null;
                                        strRecepient = objColumnValue[0].ToString();
                                        // GetRecepients splits the list into separate to, cc and
                                        // bcc strings for the NoteItem.
                                        EdbRecipient.GetRecepients(strRecepient, ref to, ref cc, ref bcc);
                                        m_oNoteItem.To = to;
                                        m_oNoteItem.CC = cc;
                                        m_oNoteItem.BCC = bcc;
                                        strRecepient = null;
                                        to = null;
                                        cc = null;
                                        bcc = null;
                                    }
                                    catch (Exception ex)
                                    {
                                        ObjectHolder.m_objLogFile.Info(ex.Message);
                                        ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                    }
                                    break;
                                default: break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ObjectHolder.m_objLogFile.Error(ex.Message);
                        ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }
                // Reached after all columns have been tried, whether or not individual columns
                // failed.
                blnReturn = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blnReturn;
        }

        /// <summary>
        /// Walks a property blob and copies subject and note geometry onto m_oNoteItem. It skips a
        /// 6-byte header and reads a 16-bit record count, then 8-byte records of type, id and a
        /// 32-bit value. For time and double records that value is an offset, and the data sits at
        /// offset plus one. Each id is first remapped through the mailbox's extended property name
        /// mapping. If the mailbox is not in hshMailbox, nothing is read.
        /// </summary>
        internal bool SetProperties_2013(byte[] p_btData, string p_strMailboxId)
        {
            bool blnReturn = false;
            MemoryStream objMemoryStream = new MemoryStream(p_btData);
            BinaryReader objBinaryReader = new BinaryReader(objMemoryStream);
            UInt16 wRecords = 0;
            UInt32 dwValue32 = 0;
            UInt16 wPropId = 0;
            UInt16 wPropType = 0;
            UInt32 ulValue32 = 0;
            UInt64 _ulValue = 0UL;
            DateTime dt = DateTime.Now;
            string strValue = "";
            UInt16 current_offset = 0;
            double dblValue = 0;
            byte[] btColorBlockData = null;
            try
            {
                EdbMailbox objMailbox = m_appVariables.hshMailbox[p_strMailboxId] as EdbMailbox;
                if (objMailbox != null)
                {
                    // The first 2 and next 4 bytes of the header are skipped; the record count
                    // starts at byte 6.
                    objMemoryStream.Position += 2;
                    objMemoryStream.Position += 4;
                    wRecords = objBinaryReader.ReadUInt16();
                    // The loop stops after the stated record count or when fewer than 8 bytes
                    // remain. A 20-byte blob, for example, has an 8-byte header and one record
                    // ending at byte 16, leaving 4 bytes, so the loop stops.
                    while ((wRecords > 0) && (!((objBinaryReader.BaseStream.Length - objBinaryReader.BaseStream.Position) < 8)))
                    {
                        // BinaryReader reads little-endian, so the bytes 0x18 0x18 give type
                        // 0x1818.
                        wPropType = objBinaryReader.ReadUInt16();
                        wPropId = objBinaryReader.ReadUInt16();
                        dwValue32 = objBinaryReader.ReadUInt32();
                        // For these two types the 32-bit field is the value itself, not an offset.
                        if (wPropType == 0x1818 || wPropType == 0x0808)// long
                        {
                            ulValue32 = dwValue32;
                        }
                        else if (wPropType == 0x3838)// time
                        {
                            // Saves the record position so reading the out-of-line value does not
                            // break the record walk.
                            current_offset = (UInt16)objBinaryReader.BaseStream.Position;
                            dt = DateTime.Now;
                            // ReadUInt64 throws EndOfStreamException when the offset lies too
                            // close to the end, and the outer catch then ends the whole walk.
                            objBinaryReader.BaseStream.Position = dwValue32 + 1;
                            _ulValue = objBinaryReader.ReadUInt64();
                            try
                            {
                                // The conversion only runs when the 8-byte value lies within the
                                // blob, and a bad FILETIME leaves dt at the current time.
                                if (!((objBinaryReader.BaseStream.Length - (dwValue32 + 1)) < 8))
                                    dt = DateTime.FromFileTime((Int64)_ulValue);
                            }
                            catch (Exception)
                            {
                            }
                            // Restores the position just after this record's 8 bytes.
                            objBinaryReader.BaseStream.Position = current_offset;
                        }
                        else if (wPropType == 0xC8C8)// multi-valued string
                        {
                            // Reads from the whole blob at the given offset, not from the reader's
                            // current position.
                            EdbHelper.ReadMultivaluedData_2013(p_btData, dwValue32, out strValue);
                        }
                        else if (wPropType == 0x4848)// string
                        {
                            // Strings are decoded with the NoteItem's code page, which
                            // SetMessageTableFields_2013 sets before any blob column is parsed.
                            EdbHelper.ReadRecord(p_btData, dwValue32, this.m_oNoteItem.InternetCodepage, out strValue);
                        }
                        else if (wPropType == 0x5050)// string
                        {
                            EdbHelper.ReadRecord(p_btData, dwValue32, this.m_oNoteItem.InternetCodepage, out strValue);
                        }
                        else if (wPropType == 0x3030)// double
                        {
                            // Saves the position, reads the double at offset plus one, then
                            // returns, as for time records.
                            current_offset = (UInt16)objBinaryReader.BaseStream.Position;
                            ulValue32 = 0;
                            objBinaryReader.BaseStream.Position = dwValue32 + 1;
                            dblValue = objBinaryReader.ReadDouble();
                            objBinaryReader.BaseStream.Position = current_offset;
                        }
                        else
                        { }

                        // strValue and ulValue32 keep their last assigned values across records,
                        // so each case below reads whatever the most recent record of that kind
                        // left there. The mapping is keyed by the id's decimal text, so 0x8005 is
                        // looked up as "32773".
                        if (objMailbox.m_extendedPropertyNameMapping != null
                            && objMailbox.m_extendedPropertyNameMapping.ContainsKey(wPropId.ToString()))
                        {
                            try
                            {
                                string strMapValue = objMailbox.m_extendedPropertyNameMapping[wPropId.ToString()] as string;
                                // The mapped value is parsed as decimal; text that does not parse,
                                // or exceeds 65535, throws and is ignored, and the original id is
                                // kept.
                                if (!string.IsNullOrEmpty(strMapValue))
                                    wPropId = Convert.ToUInt16(strMapValue);
                            }
                            catch (Exception)
                            {

                            }
                        }

                        switch (wPropId)
                        {
                            case 0x0037:// Subject
                                this.m_oNoteItem.Subject = strValue;
                                break;
                            // The normalized subject is used only when Subject is still empty, so
                            // an 0x0037 record wins whichever comes first.
                            case 0x0e1d:// Normalized Subject
                                if (string.IsNullOrEmpty(m_oNoteItem.Subject))
                                    this.m_oNoteItem.Subject = strValue;
                                break;
                            case 0x8B00:// PidLidNoteColor
                                // Casting the 32-bit value to int wraps values above
                                // Int32.MaxValue to negatives; the same applies to width, height,
                                // left and top.
                                this.m_oNoteItem.Color = (int)ulValue32;
                                break;
                            case 0x8B02:// PidLidNoteWidth
                                this.m_oNoteItem.Width = (int)ulValue32;
                                break;
                            case 0x8B03:// PidLidNoteHeight
                                this.m_oNoteItem.Height = (int)ulValue32;
                                break;
                            case 0x8B04:// PidLidNoteX
                                this.m_oNoteItem.Left = (int)ulValue32;
                                break;
                            case 0x8B05:// PidLidNoteY
                                this.m_oNoteItem.Top = (int)ulValue32;
                                break;
                            case 0x8B01:// PidLidNoteColorBlock
                                // The color block record is matched but not stored.
                                break;
                            default:
                                break;

                        }
                        // Counts down one record; the length check above can end the loop earlier.
                        wRecords--;
                    }
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blnReturn;
        }

        /// <summary>
        /// Adds eight string columns to an empty table. SetDatatableValues fills seven of them;
        /// "Posted on" stays DBNull.
        /// </summary>
        private bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            bool blnReturn = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("FolderID");
                p_dtabFolderItems.Columns.Add("Posted on");
                blnReturn = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blnReturn;
        }

        /// <summary>
        /// Appends one row built from the summary properties. The attachment flag is stored as
        /// "True" or "False", the text of bool.ToString.
        /// </summary>
        private bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            bool blnReturn = false;
            try
            {
                DataRow myNewRow = p_dtabFolderItems.NewRow();
                myNewRow["Id"] = strNoteId;
                myNewRow["From"] = strFrom;
                myNewRow["Subject"] = strSubject;
                myNewRow["Type"] = strType;
                myNewRow["Date"] = strDate;
                myNewRow["FolderID"] = strFolderId;
                myNewRow["Has Attachment"] = boolHasAttachment.ToString();
                p_dtabFolderItems.Rows.Add(myNewRow);
                blnReturn = true;
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return blnReturn;
        }

        /// <summary>
        /// Adds this note's summary row to the folder table for strFolderId, creating and
        /// registering a new table on first use. A new table is stored only after its columns and
        /// first row were added. A null strFolderId makes Hashtable.Contains throw
        /// ArgumentNullException, which is logged and gives false.
        /// </summary>
        internal bool AddItemToGlobalHash()
        {
            bool blnReturn = false;
            DataTable objCHashItemList = null;
            try
            {
                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {
                    // The stored table is changed in place by adding the row; the write-back below
                    // puts the same reference under the same key again.
                    objCHashItemList = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    blnReturn = SetDatatableValues(ref objCHashItemList);
                    if (blnReturn)
                        m_appVariables.hshFidDatatableMap[strFolderId] = objCHashItemList;
                }
                else
                {
                    // Only the first note seen for a folder reaches here; later notes for that
                    // folder take the branch above.
                    objCHashItemList = new DataTable();
                    blnReturn = InitializeDatatable(ref objCHashItemList);
                    if (blnReturn)
                        blnReturn = SetDatatableValues(ref objCHashItemList);
                    if (blnReturn)
                        m_appVariables.hshFidDatatableMap[strFolderId] = objCHashItemList;
                }
            }
            catch (Exception ex)
            {
                ObjectHolder.m_objLogFile.Error(ex.Message);
                ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return blnReturn;
        }
    }
}

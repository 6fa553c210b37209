/*
 * Builds one mail item from the column values of a database row and records it in shared result
 * tables. Callers pass a dictionary that maps column names to lists, and only each list's first
 * element is read. SetFields, SetFields_2013 and SetContactFields_2013 copy header-like columns
 * into properties. SetMessageTableFields or its _2013 twin then fills bodies, flags, attachments,
 * recipients and sender, either column by column or by extracting an embedded EML stream and
 * loading it with Chilkat; compressed RTF bodies are expanded by an in-class dictionary decoder.
 * AddItemToGlobalHash or AddItemToGlobalHash_2013 turns the gathered properties into a DataTable
 * row held in the shared ApplicationVariables maps, so they must run after the fields are set.
 */
using System;
using System.IO;
using System.Text;
using System.Data;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
//using PrinoVex.Logger;
//using PrinoVex.MessagingHelper;

namespace PrinoVex.Recovery.Edb
{
    public class EdbMessage
    {
        /// <summary>
        /// Compared with the third 32-bit word of an RTF blob's 16-byte header in
        /// LzfuDecoderVersion2. A match selects the branch that expands dictionary references; the
        /// word is read little-endian by BinaryReader.
        /// </summary>
        private const int MAGIC_COMPRESSED = 0x75465A4C;
        /// <summary>
        /// A match on the same header word selects the branch that copies every byte after the
        /// 16-byte header unchanged. Any other value makes LzfuDecoderVersion2 return false with a
        /// null output string.
        /// </summary>
        private const int MAGIC_UNCOMPRESSED = 0x414C454D;
        /// <summary>
        /// Size of the circular dictionary in LzfuDecoderVersion2. Read and write positions wrap
        /// modulo this value, and a 12-bit reference offset (0 to 4095) always falls inside it.
        /// </summary>
        private const int CSIZE = 4096;

        /// <summary>
        /// Shared run state supplied at construction. The methods read the format version, stm path
        /// and stop flag from it, and they add rows and mappings to its folder and mailbox maps, so
        /// every message built with the same object feeds the same tables.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables = null;

        bool f_boolReturn = true;
        /// <summary>
        /// Shared by all instances. Only the per-key catch in SetFields writes here; the other
        /// methods log through EdbEngine.ObjectHolder.m_objLogFile.
        /// </summary>
        internal static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("EDB Engine");

        /// <summary>
        /// Kept as the raw text of the C17 or Le08 column and copied unchanged into the Size column
        /// by SetValues; no unit conversion happens in this class.
        /// </summary>
        private string m_Size;
        public string Size
        {
            get { return m_Size; }
            internal set { m_Size = value; }
        }

        /// <summary>
        /// Assembled from several columns: Se1d appends, C8 or S3d prepend, and C4 and S70 assign.
        /// The constructor's empty start value lets the concatenation begin cleanly and lets the
        /// S70 fallback detect that nothing was set.
        /// </summary>
        private string m_strSubject;
        public string strSubject
        {
            get { return m_strSubject; }
            internal set { m_strSubject = value; }
        }

        /// <summary>
        /// Stays -1 until SetFields parses L3fde. The sender parse in the message-table methods
        /// reads L3fde again from the dictionary and does not use this property.
        /// </summary>
        private int m_intInternetCodePageID;
        public int InternetCodePageID
        {
            get { return m_intInternetCodePageID; }
            internal set { m_intInternetCodePageID = value; }
        }

        /// <summary>
        /// Passed unchanged to EdbAttachment.GetAttachment for every attachment id. Within this
        /// class only the constructor assigns it, to false.
        /// </summary>
        private bool m_boolIsPartial;
        internal bool IsPartial
        {
            get { return m_boolIsPartial; }
            set { m_boolIsPartial = value; }
        }

        private string m_strSenderDisplayName;
        public string strSenderDisplayName
        {
            get { return m_strSenderDisplayName; }
            internal set { m_strSenderDisplayName = value; }
        }

        /// <summary>
        /// Key into hshFidDatatableMap in AddItemToGlobalHash. It is also one of the three values
        /// that must all be non-empty before SetValues_2013 adds a row.
        /// </summary>
        private string m_strFolderId;
        public string strFolderId
        {
            get { return m_strFolderId; }
            internal set { m_strFolderId = value; }
        }

        /// <summary>
        /// Filled either from the loaded email in ConvertEmlToEdbMsgObj or through the backing
        /// field passed by ref to EdbRecipient.GetRecepients. An array stays null when neither
        /// source supplies recipients of that kind.
        /// </summary>
        private EdbRecipient[] m_objTo;
        public EdbRecipient[] To
        {
            get { return m_objTo; }
            internal set { m_objTo = value; }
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
        /// Set by ConvertEmlToEdbMsgObj or by the N67b6 parse in the message-table methods. A
        /// non-empty name already present here before the N67b6 parse replaces the parsed name.
        /// </summary>
        private EdbRecipient m_objFrom;
        public EdbRecipient From
        {
            get { return m_objFrom; }
            internal set { m_objFrom = value; }
        }

        /// <summary>
        /// Written to the Id column of both table layouts. In format version 20 it holds the
        /// record-index string derived from a decimal column value; otherwise it holds the raw
        /// column text.
        /// </summary>
        private string m_strMessageIndexId;
        public string strMessageIndexId
        {
            get { return m_strMessageIndexId; }
            internal set { m_strMessageIndexId = value; }
        }

        /// <summary>
        /// Only SetFields_2013 sets this. SetValues_2013 adds no row while it is empty.
        /// </summary>
        private string m_strLocalPageKey;
        public string strLocalPageKey
        {
            get { return m_strLocalPageKey; }
            internal set { m_strLocalPageKey = value; }
        }

        private string m_strSenderEmail;
        public string strSenderEmail
        {
            get { return m_strSenderEmail; }
            internal set { m_strSenderEmail = value; }
        }

        /// <summary>
        /// Filled from S1035 in SetFields, with a hex-based record index in format version 20, or
        /// from the MessageID cell of a view row. SetValues copies it only when it is not null.
        /// </summary>
        private string m_strMessageID;
        public string strMessageID
        {
            get { return m_strMessageID; }
            internal set { m_strMessageID = value; }
        }

        /// <summary>
        /// Read from S7d after either body path has run, so it is filled for stm-based and
        /// column-based messages alike.
        /// </summary>
        private string m_strTransportHeader;
        public string strTransportHeader
        {
            get { return m_strTransportHeader; }
            internal set { m_strTransportHeader = value; }
        }

        /// <summary>
        /// SetValues replaces it with IPM.Note when it is null or not in the accepted list, so
        /// after a row is added it always holds an accepted value.
        /// </summary>
        private string m_strType;
        public string strType
        {
            get { return m_strType; }
            internal set { m_strType = value; }
        }

        private bool m_boolHasAttachment;
        public bool boolHasAttachment
        {
            get { return m_boolHasAttachment; }
            internal set { m_boolHasAttachment = value; }
        }

        /// <summary>
        /// Holds the default DateTime (year 1) until a date column parses. SetFields falls back to
        /// ReceivedTime for years outside 1900 to 2030, and SetPropertiesFromViewTable only fills
        /// it while the year is below 1950.
        /// </summary>
        private DateTime m_SentOn;
        public DateTime SentOn
        {
            get { return m_SentOn; }
            set { m_SentOn = value; }
        }

        private DateTime m_ReceivedTime;
        public DateTime ReceivedTime
        {
            get { return m_ReceivedTime; }
            set { m_ReceivedTime = value; }
        }

        /// <summary>
        /// Holds decompressed RTF text in the column paths. ConvertEmlToEdbMsgObj, however, stores
        /// the email's plain-text body here.
        /// </summary>
        private string m_strRTFBody;
        public string RTFBody
        {
            get { return m_strRTFBody; }
            set { m_strRTFBody = value; }
        }

        /// <summary>
        /// Set from S8027 in SetFields, and from S8027 and then S802a in the message-table methods,
        /// where the later key wins when both hold text.
        /// </summary>
        private string m_strFlagRequest;
        public string FlagRequest
        {
            get { return m_strFlagRequest; }
            internal set { m_strFlagRequest = value; }
        }

        private string m_strSensitivity;
        public string strSensitivity
        {
            get { return m_strSensitivity; }
            set { m_strSensitivity = value; }
        }

        /// <summary>
        /// Starts at 1. The message-table methods store the L26 value plus one, so an L26 of 0
        /// becomes 1 and an L26 of 2 becomes 3.
        /// </summary>
        private int m_iImportance;
        public int Importance
        {
            get { return m_iImportance; }
            set { m_iImportance = value; }
        }

        /// <summary>
        /// The message-table methods read four flag-status columns in a fixed order, so the last
        /// present, non-empty one decides the stored value.
        /// </summary>
        private int m_iFlagStatus;
        public int FlagStatus
        {
            get { return m_iFlagStatus; }
            set { m_iFlagStatus = value; }
        }

        /// <summary>
        /// Set only from Le07: false for the string "2", true for any other non-null value, and
        /// left unchanged when the list holds a null.
        /// </summary>
        private bool m_boolReadUnread;
        public bool boolReadUnread
        {
            get { return m_boolReadUnread; }
            internal set { m_boolReadUnread = value; }
        }

        /// <summary>
        /// Raw N1013 bytes. Once set, they keep the HTML, ASCII and RTF body fallbacks in the
        /// message-table methods from running.
        /// </summary>
        internal byte[] m_btMessageBody;
        public byte[] bytArrMessageBody
        {
            get { return m_btMessageBody; }
            internal set { m_btMessageBody = value; }
        }

        /// <summary>
        /// HTML or ASCII body text. After an EML load it is the HTML body, padded so that it
        /// contains both an opening and a closing html tag.
        /// </summary>
        internal string m_strMessageBody;

        /// <summary>
        /// Gets / Sets the Message Body.
        /// </summary>
        public string MessageBody
        {
            get { return m_strMessageBody; }
            internal set { m_strMessageBody = value; }
        }

        /// <summary>
        /// Filled directly in the attachment-id loop and through Attachments elsewhere. A slot
        /// stays null when GetAttachment produces no object for its id.
        /// </summary>
        internal EdbAttachment[] objAttachment;
        public EdbAttachment[] Attachments
        {
            get { return objAttachment; }
            internal set { objAttachment = value; }
        }

        #region Constructors
        /// <summary>
        /// Stores the shared run state and sets the start values the parsers rely on: empty strings
        /// so that subject concatenation and the S70 empty check work and the IsNullOrEmpty checks
        /// in SetValues_2013 see blanks, -1 as the unknown code page, and Importance 1.
        /// </summary>
        public EdbMessage(EdbEngine.ApplicationVariables p_appVariables)
        {
            m_appVariables = null;
            m_appVariables = p_appVariables;
            strSubject = "";
            strSenderDisplayName = "";
            strFolderId = "";
            strMessageIndexId = "";
            InternetCodePageID = -1;
            Importance = 1;
            IsPartial = false;
        }
        #endregion Constructors

        /// <summary>
        /// Fills SentOn and strMessageID from a view-table row, taking Date only while SentOn's
        /// year is below 1950, for example the default year 1. Both assignments share one try. A
        /// missing column throws, and a DBNull cell turns into an empty string that DateTime.Parse
        /// rejects. In either case MessageID is skipped as well, and the empty catch hides the
        /// failure.
        /// </summary>
        internal void SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            try
            {
                if (p_dtRow != null)
                {
                    if (SentOn.Year < 1950 && p_dtRow["Date"] != null) { SentOn = DateTime.Parse(p_dtRow["Date"].ToString()); }
                    if (p_dtRow["MessageID"] != null) strMessageID = p_dtRow["MessageID"].ToString();
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks every key but acts only on C4, which replaces the subject; C3 is matched with no
        /// effect. A failure on one key is logged and the loop goes on. The method returns true
        /// unless the walk itself throws, as it does for a null dictionary.
        /// </summary>
        internal bool SetContactFields_2013(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool boolReturn = false;
            try
            {
                foreach (string i_strKey in p_dictColVal.Keys)
                {
                    ArrayList chkNullValue = p_dictColVal[i_strKey];
                    try
                    {

                        // Indexing [0] throws on an empty list. The inner catch logs that error
                        // and moves on to the next key.
                        if (chkNullValue != null && chkNullValue[0] != null)
                        {
                            switch (i_strKey)
                            {
                                case "C3":
                                    break;

                                case "C4":
                                    strSubject = chkNullValue[0].ToString();
                                    break;
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                    }
                }
                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Reads three 2013-layout columns by name instead of walking all keys. MessageDocumentId
        /// becomes a record-index string: its decimal text is parsed, formatted as uppercase hex
        /// and passed to EdbHelper.GetEdb2013RecordIndex, so 255 is passed as FF. Values that
        /// contain M or equal 0 are skipped, which leaves strLocalPageKey unset so that
        /// SetValues_2013 adds no row.
        /// </summary>
        internal bool SetFields_2013(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool boolReturn = false;
            ArrayList chkNullValue = null;
            try
            {

                if (p_dictColVal.ContainsKey("MessageDocumentId"))
                {
                    chkNullValue = p_dictColVal["MessageDocumentId"];
                    // Non-numeric text makes Convert.ToInt32 throw. The outer catch then logs the
                    // error and returns false, and FolderId and MessageId are not read.
                    if (chkNullValue != null && chkNullValue[0] != null) { if (!chkNullValue[0].ToString().Contains("M") && chkNullValue[0].ToString() != "0") strLocalPageKey = EdbHelper.GetEdb2013RecordIndex(Convert.ToInt32(chkNullValue[0].ToString()).ToString("X"), false); }
                }

                if (p_dictColVal.ContainsKey("FolderId"))
                {
                    chkNullValue = p_dictColVal["FolderId"];
                    if (chkNullValue != null && chkNullValue[0] != null) strFolderId = chkNullValue[0].ToString();

                }

                if (p_dictColVal.ContainsKey("MessageId"))
                {
                    chkNullValue = p_dictColVal["MessageId"];
                    if (chkNullValue != null && chkNullValue[0] != null) strMessageIndexId = chkNullValue[0].ToString();
                }
                boolReturn = true;

            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Walks every column key and copies the recognized ones into properties; the switch
        /// matches whole key strings. Each key has its own try, so one bad value is logged and
        /// skipped while the rest still load. After the loop an implausible SentOn is replaced, and
        /// the method returns true unless the walk itself throws.
        /// </summary>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            bool boolReturn = false;
            try
            {
                foreach (string i_strKey in p_dictColVal.Keys)
                {
                    try
                    {
                        ArrayList chkNullValue = p_dictColVal[i_strKey];

                        if (chkNullValue != null && chkNullValue[0] != null)
                        {
                            //Pick up values which are needed
                            switch (i_strKey)
                            {
                                case "L3fde":
                                    // int.Parse throws on non-numeric text; the per-key catch logs
                                    // it and InternetCodePageID keeps -1.
                                    InternetCodePageID = int.Parse(chkNullValue[0].ToString());
                                    break;

                                case "S1a":
                                    strType = chkNullValue[0].ToString();
                                    break;

                                case "S42":
                                    strSenderDisplayName = chkNullValue[0].ToString();
                                    break;

                                case "S4031":
                                    strSenderEmail = chkNullValue[0].ToString();
                                    break;

                                // In format version 20 the value must be a boxed int, because it
                                // is unboxed by a cast before being formatted as uppercase hex and
                                // turned into a record index. A value of any other type throws
                                // InvalidCastException, which the per-key catch logs, and
                                // strMessageID stays unchanged.
                                case "S1035":
                                    if (m_appVariables.m_formatVersion == 20)
                                    {
                                        strMessageID =  EdbHelper.GetEdb2013RecordIndex(((int)chkNullValue[0]).ToString("X"), false);
                                    }
                                    else
                                    {
                                        strMessageID = chkNullValue[0].ToString();                                        
                                    }
                                    break;

                                // Se1d appends while C8 and S3d prepend, so the result does not
                                // depend on key order. With S3d "RE: " and Se1d "Hi", either order
                                // gives "RE: Hi": "" becomes "Hi" and then "RE: Hi", or "RE: "
                                // becomes "RE: Hi".
                                case "Se1d":
                                    strSubject += chkNullValue[0].ToString();
                                    break;

                                case "Le07":
                                    // Equals compares as object, so only a string element "2"
                                    // counts as unread; any other non-null value, including a
                                    // boxed number 2, sets true.
                                    if (chkNullValue.Contains(null))
                                    {

                                    }
                                    else if (chkNullValue[0].Equals("2"))
                                    {
                                        boolReadUnread = false;
                                    }
                                    else
                                    {
                                        boolReadUnread = true;
                                    }
                                    break;

                                case "S8027":
                                    if (!chkNullValue.Contains(null))
                                        FlagRequest = chkNullValue[0].ToString();
                                    break;

                                case "Q6748":
                                    strFolderId = chkNullValue[0].ToString();
                                    break;

                                // All three keys write the same property, so when several are
                                // present the last one in dictionary order wins. In version 20,
                                // text such as 4096 is parsed and passed as 1000; text that
                                // contains M or equals 0 leaves the property as it was.
                                case "C23":
                                case "C24":
                                case "N67b0":
                                    if (m_appVariables.m_formatVersion == 20)
                                    {
                                        if (!chkNullValue[0].ToString().Contains("M") && chkNullValue[0].ToString() != "0")
                                            strMessageIndexId = EdbHelper.GetEdb2013RecordIndex(Convert.ToInt32(chkNullValue[0].ToString()).ToString("X"), false);
                                    }
                                    else
                                    {
                                        strMessageIndexId = chkNullValue[0].ToString();
                                    }
                                    break;

                                // Only the exact lowercase text "true" marks an attachment; every
                                // other value, including an empty string, sets false.
                                case "C12":
                                case "Be1b":
                                    if (chkNullValue[0].ToString() == "true")
                                        boolHasAttachment = true;
                                    else
                                    {
                                        boolHasAttachment = false;
                                    }
                                    break;

                                // The text is parsed as a FILETIME tick count (100-nanosecond
                                // units since 1601 UTC) and converted to local time. A parse error
                                // or an out-of-range count throws, and the empty catch keeps the
                                // previous ReceivedTime.
                                case "T6709":
                                    try
                                    {
                                        string l_strTmp = chkNullValue[0].ToString();
                                        ReceivedTime = DateTime.FromFileTime(Int64.Parse(l_strTmp));
                                    }
                                    catch (Exception) { }
                                    break;


                                case "T39":
                                    try
                                    {
                                        string l_strTmp = chkNullValue[0].ToString();
                                        SentOn = DateTime.FromFileTime(Int64.Parse(l_strTmp));
                                    }
                                    catch (Exception) { }
                                    break;

                                // T39 and Te06 both write SentOn, so when both are present the
                                // result depends on the order in which the Dictionary returns its
                                // keys.
                                case "Te06":
                                    try
                                    {
                                        string l_strTmp = chkNullValue[0].ToString();
                                        SentOn = DateTime.FromFileTime(Int64.Parse(l_strTmp));
                                    }
                                    catch (Exception) { }
                                    break;
                                // Prepends to whatever subject text already exists; see the Se1d
                                // case for how the parts combine.
                                case "C8":
                                case "S3d":
                                    strSubject = chkNullValue[0].ToString() + strSubject;
                                    break;

                                // The outer condition already ensures a non-null element, so Size
                                // always takes the element's text here.
                                case "C17":
                                case "Le08":
                                    if (chkNullValue[0] != null)
                                        Size = chkNullValue[0].ToString();
                                    break;
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        m_objLogFile.Error(e.Message);
                        m_objLogFile.Error(e.StackTrace);
                    }
                }
                // Years outside 1900 to 2030 are treated as unset. With no T39 or Te06, SentOn
                // keeps the default year 1 and is replaced by ReceivedTime, which is itself year 1
                // when T6709 was also missing.
                try
                {
                    int l_intYear = int.Parse(this.SentOn.Year.ToString());
                    if ((l_intYear < 1900) || (l_intYear > 2030))
                    {
                        this.SentOn = this.ReceivedTime;
                    }
                }
                catch (Exception)
                { }


                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Writes the raw bytes to a temporary .eml file through CreateEml, loads it with
        /// Chilkat.Email and copies attachments, recipients, sender, date, subject and bodies into
        /// this object. When the load succeeds, the file is deleted but its path is still returned.
        /// When the load fails, the file stays and nothing is copied. Any exception is swallowed,
        /// so fields set before it remain set.
        /// </summary>
        private string ConvertEmlToEdbMsgObj(object p_objEmldata)
        {
            string l_strTempEMLPath = null;
            int i = 0;
            int l_intSize = 0;
            try
            {
                l_strTempEMLPath = CreateEml(p_objEmldata, true);
                Chilkat.Email objChilkatEmail = new Chilkat.Email();
                if (objChilkatEmail.LoadEml(l_strTempEMLPath))
                {
                    //get attachments
                    l_intSize = objChilkatEmail.NumAttachments;
                    // Each array is sized to Chilkat's count and replaced only when the count is
                    // positive, so an email with no attachments leaves any earlier Attachments
                    // array in place. Each attachment keeps its file name, data and content id
                    // from the same index.
                    if (l_intSize > 0)
                    {
                        this.Attachments = new EdbAttachment[l_intSize];
                        for (i = 0; i < l_intSize; i++)
                        {
                            Attachments[i] = new EdbAttachment(m_appVariables);
                            Attachments[i].m_strAttachmentFileName = objChilkatEmail.GetAttachmentFilename(i);
                            Attachments[i].m_btAttachmentData = objChilkatEmail.GetAttachmentData(i);
                            Attachments[i].m_strContentId = objChilkatEmail.GetAttachmentContentID(i);
                        }
                    }
                    //Get Bcc
                    l_intSize = objChilkatEmail.NumBcc;
                    if (l_intSize > 0)
                    {
                        // Recipients built here carry only an address; strName stays unset for To,
                        // CC and BCC.
                        this.BCC = new EdbRecipient[l_intSize];
                        for (i = 0; i < l_intSize; i++)
                        {
                            this.BCC[i] = new EdbRecipient();
                            BCC[i].strEmail = objChilkatEmail.GetBcc(i);
                        }
                    }
                    //Get CC
                    l_intSize = objChilkatEmail.NumCC;
                    if (l_intSize > 0)
                    {
                        this.CC = new EdbRecipient[l_intSize];
                        for (i = 0; i < l_intSize; i++)
                        {
                            this.CC[i] = new EdbRecipient();
                            CC[i].strEmail = objChilkatEmail.GetCC(i);
                        }
                    }
                    //Get To
                    l_intSize = objChilkatEmail.NumTo;
                    if (l_intSize > 0)
                    {
                        this.To = new EdbRecipient[l_intSize];
                        for (i = 0; i < l_intSize; i++)
                        {
                            this.To[i] = new EdbRecipient();
                            To[i].strEmail = objChilkatEmail.GetTo(i);
                        }
                    }
                    //Get From
                    if (!string.IsNullOrEmpty(objChilkatEmail.From))
                    {
                        // From is created only when the From header is non-empty, and FromAddress
                        // goes to both strSenderEmail and From.strEmail in one chained assignment.
                        this.From = new EdbRecipient();
                        this.strSenderEmail = this.From.strEmail = objChilkatEmail.FromAddress;
                        this.From.strName = objChilkatEmail.FromName;
                    }
                    //Date
                    if (p_objEmldata != null)
                        this.SentOn = objChilkatEmail.EmailDate;
                    //Subject
                    this.strSubject = objChilkatEmail.Subject;
                    // The plain-text body is stored in RTFBody, replacing anything a NativeBody
                    // decode put there earlier in SetMessageTableFields_2013.
                    if (objChilkatEmail.HasPlainTextBody()) this.RTFBody = objChilkatEmail.GetPlainTextBody();
                    //Body
                    if (objChilkatEmail.HasHtmlBody())
                    {
                        // The HTML body gets whichever html tags it lacks. For example, "<p>x</p>"
                        // becomes "<html><p>x</p></html>", and a body that already has both tags
                        // is unchanged. The check is a plain substring test, so an uppercase
                        // <HTML> tag does not count.
                        this.MessageBody = objChilkatEmail.GetHtmlBody();
                        if (this.MessageBody != null)
                        {
                            if (!this.MessageBody.Contains("<html>"))
                                this.MessageBody = "<html>" + this.MessageBody;
                            if (!this.MessageBody.Contains("</html>"))
                                this.MessageBody += "</html>";
                        }
                    }

                    // The temporary file is removed only inside the successful-load branch.
                    if (File.Exists(l_strTempEMLPath)) File.Delete(l_strTempEMLPath);
                }
            }
            catch (Exception)
            {

            }
            return l_strTempEMLPath;
        }

        /// <summary>
        /// Fills bodies, flags, attachments, dates, recipients and sender from one message-table
        /// row. When F6659 holds data, the message is rebuilt from the extracted EML and the
        /// column-by-column branch is skipped entirely; otherwise each group runs in its own try,
        /// so one failure does not stop the next. S7d is read in both cases. p_strEmlPath returns
        /// the temporary EML path on the F6659 branch and stays empty otherwise.
        /// </summary>
        internal bool SetMessageTableFields(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName, out string p_strEmlPath)
        {
            bool boolReturn = false;
            string l_strTotalFileBytes = "";
            p_strEmlPath = "";
            ASCIIEncoding objAsciiEncoding = new ASCIIEncoding();
            UnicodeEncoding objUnicodeEncoding = new UnicodeEncoding();
            ArrayList chkNullValue = null;

            //test for F6659
            EdbEngine.ObjectHolder.m_objLogFile.Info("New 1");
            // Checked before the try because every later step indexes the dictionary; a null
            // dictionary returns false without logging an error.
            if (p_dictColVal == null)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info("Dictionary is null in SetMessageTableFields()");
                return false;
            }

            try
            {

                if (p_dictColVal.ContainsKey("F6659"))
                {
                    chkNullValue = p_dictColVal["F6659"];

                    if ((chkNullValue != null) && (chkNullValue[0] != null))
                    {
                        // The type name is compared as text, so only a byte array is hex-encoded.
                        // BitConverter gives "0A-FF" for the bytes 0A and FF, and removing the
                        // dashes leaves "0AFF". Any other value is used through ToString.
                        if (chkNullValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                            l_strTotalFileBytes = BitConverter.ToString((byte[])chkNullValue[0]).Replace("-", "");
                        else
                            l_strTotalFileBytes = chkNullValue[0].ToString();
                    }
                }

                #region extract stm
                // F6659.Init parses the hex text. Stm.ExtractEml receives that parsed object and
                // the stm path and produces a byte array, which ConvertEmlToEdbMsgObj treats as
                // EML data. A non-empty F6659 therefore decides the whole message, and none of the
                // body, flag, date or sender columns below are read.
                if (l_strTotalFileBytes != "")
                {
                    /* Add conversion to EML and conversion to Object*/
                    F6659 l_objF6659Detail = new F6659();
                    l_objF6659Detail.Init(l_strTotalFileBytes);
                    byte[] l_objDecompressedFile = null;
                    p_dictColVal.TryGetValue("T836e", out chkNullValue);
                    Stm.ExtractEml(ref l_objF6659Detail, out l_objDecompressedFile, m_appVariables.strStmPath);
                    p_strEmlPath = ConvertEmlToEdbMsgObj(l_objDecompressedFile);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Message In Stm!!!");
                }
                #endregion extract stm
                else
                {
                    #region Message Body and attachments
                    string l_strTempData = "";

                    // N1013 may arrive as bytes or as hex text; both end up as bytes in
                    // bytArrMessageBody. An exception here leaves the property null, so the text
                    // fallbacks below still run.
                    if (p_dictColVal.ContainsKey("N1013"))
                    {
                        try
                        {
                            chkNullValue = null;
                            chkNullValue = p_dictColVal["N1013"];
                            if (chkNullValue[0] != null)
                            {
                                if (chkNullValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    bytArrMessageBody = (Byte[])chkNullValue[0];
                                else
                                    bytArrMessageBody = EdbHelper.HexStringToByteArray(chkNullValue[0].ToString());
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    try
                    {
                        // Body sources are tried in a fixed order, and each later one runs only if
                        // the earlier ones left nothing: N1013 bytes, then S1000 HTML text, then
                        // N827b ASCII bytes, then N1009 compressed RTF. For example, when S1000
                        // and N1009 are both present, only MessageBody is set and RTFBody stays
                        // null.
                        if (bytArrMessageBody == null) //Only if attachment body is not present
                        {
                            if (p_dictColVal.ContainsKey("S1000"))
                            {
                                ArrayList l_objtBodyHTML = null;
                                l_objtBodyHTML = p_dictColVal["S1000"];
                                if (l_objtBodyHTML[0] != null)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Ascii Html");
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(l_objtBodyHTML[0].ToString());
                                    MessageBody = l_objtBodyHTML[0].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // ASCIIEncoding turns every byte above 7F into a question mark, so
                        // non-ASCII text in N827b does not survive this decode.
                        if (bytArrMessageBody == null && (MessageBody == null || MessageBody == ""))    //only if HTML Body is not present
                        {
                            #region Ascii Body
                            if (p_dictColVal.ContainsKey("N827b"))
                            {
                                ArrayList l_objtBodyAscii = null;
                                l_objtBodyAscii = p_dictColVal["N827b"];
                                if (l_objtBodyAscii[0] != null)
                                {
                                    try
                                    {
                                        Byte[] l_btData = null;
                                        if (l_objtBodyAscii[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            l_btData = (Byte[])l_objtBodyAscii[0];
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_objtBodyAscii[0].ToString());
                                        if (l_btData != null)
                                            MessageBody = objAsciiEncoding.GetString(l_btData);
                                    }
                                    catch (Exception)
                                    { }
                                }
                            }
                            #endregion Ascii Body
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // The RTF fallback still checks MessageBody but writes RTFBody, so
                        // MessageBody stays empty when only N1009 is present.
                        if (bytArrMessageBody == null && (MessageBody == null || MessageBody == ""))    //only if HTML body is not present
                        {
                            #region RTF Body
                            if (p_dictColVal.ContainsKey("N1009"))
                            {
                                ArrayList l_objtBodyRTF = null;
                                l_objtBodyRTF = p_dictColVal["N1009"];
                                if (l_objtBodyRTF[0] != null)
                                {
                                    try
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("RTF");
                                        Byte[] l_btData = null;
                                        if (l_objtBodyRTF[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            l_btData = (Byte[])l_objtBodyRTF[0];
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_objtBodyRTF[0].ToString());
                                        // The decoder returns false for an unknown header word and
                                        // for a buffer too short to hold the 16-byte header;
                                        // RTFBody is then left unchanged.
                                        if (LzfuDecoderVersion2(l_btData, out l_strTempData))
                                            RTFBody = l_strTempData;
                                    }
                                    catch (Exception)
                                    { }
                                }
                            }
                            #endregion RTF Body
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Message Body and attachments

                    try
                    {
                        // S70 is used only while strSubject is still empty, so subject parts
                        // gathered earlier by SetFields on this object take precedence.
                        if (p_dictColVal.ContainsKey("S70"))
                        {
                            ArrayList objSKC = null;
                            objSKC = p_dictColVal["S70"];
                            if (objSKC[0] != null && strSubject == "")
                            {
                                l_strTempData = objSKC[0].ToString();
                                strSubject = l_strTempData;
                                EdbEngine.ObjectHolder.m_objLogFile.Error("subject : " + strSubject);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    #region Importance and Flag status
                    ArrayList l_objLImportance = null;

                    //Importance
                    try
                    {
                        l_objLImportance = null;
                        // TryGetValue returns false for a missing key, so [0] is reached only when
                        // the column exists. A null element makes ToString throw, and the catch
                        // leaves Importance at its previous value.
                        if (p_dictColVal.TryGetValue("L26", out l_objLImportance))
                        {
                            string l_strImportance = l_objLImportance[0].ToString();
                            if (l_strImportance != null && l_strImportance != "")
                            {
                                Importance = int.Parse(l_strImportance);
                                Importance = Importance + 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    //Flagstatus

                    //normal
                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        // The four flag-status columns are read one after another, and each
                        // non-empty value replaces the previous one. With L8076 "1" and L8146 "2",
                        // FlagStatus ends as 2. Non-numeric text throws inside that column's own
                        // try, so it cannot stop the others.
                        if (p_dictColVal.TryGetValue("L8076", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        if (p_dictColVal.TryGetValue("L80cb", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        if (p_dictColVal.TryGetValue("L8120", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        if (p_dictColVal.TryGetValue("L8146", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Importance and Flag status

                    #region Flag request
                    //Flag Request
                    try
                    {
                        ArrayList l_objLFlagReqAscii = null;
                        // S8027 is read first and S802a second, so S802a wins when both hold text.
                        if (p_dictColVal.TryGetValue("S8027", out l_objLFlagReqAscii))
                        {
                            if (l_objLFlagReqAscii[0] != null)
                            {
                                l_strTempData = l_objLFlagReqAscii[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagRequest = l_strTempData;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagReqAscii = null;
                        if (p_dictColVal.TryGetValue("S802a", out l_objLFlagReqAscii))
                        {
                            if (l_objLFlagReqAscii[0] != null)
                            {
                                l_strTempData = l_objLFlagReqAscii[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagRequest = l_strTempData;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Flag request

                    #region Attachments
                    try
                    {
                        // EdbAttachment.GetAttachmentIds splits the N67b3 text into ids. The array
                        // is sized to the id count before any lookup, so a failed lookup leaves a
                        // null slot and does not shorten the array. An exception partway through
                        // also leaves the later slots null.
                        if (p_dictColVal.ContainsKey("N67b3"))
                        {
                            ArrayList objAttchmentIds = null;
                            objAttchmentIds = p_dictColVal["N67b3"];
                            if (objAttchmentIds[0] != null)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("N67b3 attachments");
                                l_strTempData = objAttchmentIds[0].ToString();
                                string[] l_strAttachmentIDs = null;
                                if (EdbAttachment.GetAttachmentIds(l_strTempData, out l_strAttachmentIDs))
                                {
                                    if (l_strAttachmentIDs != null)
                                    {
                                        this.objAttachment = new EdbAttachment[l_strAttachmentIDs.Length];
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment cnt " + l_strAttachmentIDs.Length);
                                        for (int inttemp = 0; inttemp < l_strAttachmentIDs.Length; inttemp++)
                                        {
                                            EdbAttachment l_attach = null;
                                            // A table named Msg is looked up under "1-23"; any
                                            // other table is looked up under its own name.
                                            if (p_strTableName == "Msg")
                                                EdbAttachment.GetAttachment(l_strAttachmentIDs[inttemp], IsPartial, "1-23", out l_attach);
                                            else
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("get attachments " + p_strTableName);
                                                EdbAttachment.GetAttachment(l_strAttachmentIDs[inttemp], IsPartial, p_strTableName, out l_attach);
                                            }
                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Iteration");
                                            if (l_attach == null) EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                            this.Attachments[inttemp] = l_attach;
                                        }
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Return from attachment");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Attachments

                    #region Date
                    //Date
                    if (p_dictColVal.TryGetValue("T836e", out chkNullValue))
                    {
                        try
                        {
                            // T836e is a FILETIME tick count, as in SetFields. This assignment
                            // replaces whatever SentOn held before, and a year whose digits start
                            // with 8 is only logged, not corrected. A parse failure logs the
                            // message and the unchanged SentOn.
                            l_strTempData = chkNullValue[0].ToString();
                            this.SentOn = DateTime.FromFileTime(Int64.Parse(l_strTempData));
                            int l_intDateYear = SentOn.Year;
                            if (l_intDateYear.ToString().StartsWith("8"))
                            { EdbEngine.ObjectHolder.m_objLogFile.Info("wrong date"); }
                            else
                            { EdbEngine.ObjectHolder.m_objLogFile.Info("date"); }
                        }
                        catch (Exception eMsgCD)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(eMsgCD.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error("Sent on " + SentOn.ToString());
                        }
                    }
                    #endregion Date

                    #region To Cc Bcc
                    // The recipient blob is turned into hex text as F6659 is. Text that is empty
                    // or starts with 0000 is skipped; otherwise EdbRecipient.GetRecepients fills
                    // To, CC and BCC through their backing fields.
                    if (p_dictColVal.ContainsKey("N67b4"))  //To,Cc,bcc
                    {
                        try
                        {
                            ArrayList objToCcBcc = null;
                            objToCcBcc = p_dictColVal["N67b4"];
                            if (objToCcBcc[0] != null)
                            {
                                if (objToCcBcc[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    l_strTempData = BitConverter.ToString((byte[])objToCcBcc[0]).Replace("-", "");
                                else
                                    l_strTempData = objToCcBcc[0].ToString();
                                if (!l_strTempData.StartsWith("0000") && l_strTempData != "")
                                {
                                    EdbRecipient.GetRecepients(l_strTempData, ref m_objTo, ref m_objCC, ref m_objBCC);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    #endregion To Cc Bcc

                    #region From
                    try
                    {
                        string l_strOverrideFromName = "";
                        string l_strOverrideFromEmail = "";

                        // Captures the name that From held before this call, for instance one set
                        // from the loaded email, so that it can replace the parsed name
                        // afterwards.
                        if (this.From != null) { l_strOverrideFromName = this.From.strName; l_strOverrideFromEmail = this.From.strEmail; }

                        if (p_dictColVal.ContainsKey("N67b6"))  //N67b6 //From
                        {
                            ArrayList objFrom = null;
                            objFrom = p_dictColVal["N67b6"];
                            if (objFrom[0] != null)
                            {
                                EdbRecipient objRecFrom = null;
                                ArrayList chkNullValue_L = null;
                                int intFromCodePage = -1;
                                Byte[] l_btData = null;

                                if (objFrom[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    l_btData = (Byte[])objFrom[0];
                                else
                                    l_btData = EdbHelper.HexStringToByteArray(objFrom[0].ToString());

                                // The code page is read with TryGetValue. If L3fde is absent,
                                // the default code page of -1 is used.
                                p_dictColVal.TryGetValue("L3fde", out chkNullValue_L);
                                if (chkNullValue_L != null && chkNullValue_L[0] != null)
                                {
                                    // Non-numeric L3fde text throws here, and the catch then skips
                                    // the whole From section.
                                    intFromCodePage = int.Parse(chkNullValue_L[0].ToString());
                                }

                                // When the parse succeeds, From.strName takes the parsed email if
                                // there is one and the parsed name otherwise, and From.strEmail
                                // always takes the parsed email. A non-empty earlier name then
                                // wins: with a prior name N and a parsed email E, the name is
                                // first set to E and then back to N.
                                if (N67b6.GetFromValueWithCodePage(l_btData, out objRecFrom, intFromCodePage))
                                {
                                    if (From == null)
                                        From = new EdbRecipient();
                                    if (objRecFrom.strEmail != "")
                                        From.strName = objRecFrom.strEmail;
                                    else
                                        From.strName = objRecFrom.strName;
                                    From.strEmail = objRecFrom.strEmail;

                                    if (l_strOverrideFromName != "" && l_strOverrideFromName != From.strName) From.strName = l_strOverrideFromName;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion From
                }
                try
                {
                    // The transport header is read after both branches, so it is also kept for
                    // messages rebuilt from F6659.
                    if (p_dictColVal.ContainsKey("S7d"))
                    {
                        ArrayList objSKC = null;
                        objSKC = p_dictColVal["S7d"];
                        if (objSKC[0] != null)
                        {
                            this.strTransportHeader = objSKC[0].ToString();
                        }
                    }

                }
                catch
                {
                }

                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Asks EdbHelper for a new EML path and has ChilkatManager.CreateEml write this message
        /// there. The new path is returned only when both steps succeed; otherwise the path passed
        /// in is returned unchanged.
        /// </summary>
        private string ConvertEdbMsgToEML(string p_strEmlPath)
        {
            string sEmlPath = EdbHelper.GenerateEmlPath();
            if (sEmlPath != "")
                if (ChilkatManager.CreateEml(sEmlPath, this))
                    p_strEmlPath = sEmlPath;
            return p_strEmlPath;
        }

        /// <summary>
        /// Follows the same flow as SetMessageTableFields, with one extra first step that decodes a
        /// NativeBody column into RTFBody. That step runs before everything else, so a later N1009
        /// decode, or the plain-text body copied by ConvertEmlToEdbMsgObj on the F6659 branch,
        /// overwrites it.
        /// </summary>
        internal bool SetMessageTableFields_2013(ref Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName, out string p_strEmlPath)
        {
            bool boolReturn = false;
            string l_strTotalFileBytes = "";
            p_strEmlPath = "";
            ASCIIEncoding objAsciiEncoding = new ASCIIEncoding();
            UnicodeEncoding objUnicodeEncoding = new UnicodeEncoding();
            ArrayList chkNullValue = null;

            //test for F6659
            EdbEngine.ObjectHolder.m_objLogFile.Info("New 1");
            if (p_dictColVal == null)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Info("Dictionary is null in SetMessageTableFields_2013()");
                return false;
            }

            try
            {
                #region Native Body
                if (p_dictColVal.ContainsKey("NativeBody"))
                {
                     ArrayList l_objNativeBody = null;
                     l_objNativeBody = p_dictColVal["NativeBody"];
                     if (l_objNativeBody[0] != null)
                     {
                         string sResult = "";
                         // The value may be a byte array or hex text, and the is test picks the
                         // conversion. EdbHelper's decoder is used here instead of this class's
                         // own. Its output is kept only when it contains \rtf, so other decoded
                         // text is dropped.
                         EdbHelper.LzfuDecoderVersion2(l_objNativeBody[0] is Byte[] ? (Byte[])l_objNativeBody[0] : EdbHelper.HexStringToByteArray(l_objNativeBody[0].ToString()), out sResult);
                         if (sResult != null && sResult.Contains("\\rtf"))    // {\rtf1\ansi\ansicpg1252\uc1 etc.
                             RTFBody = sResult;
                     }
                 }
                #endregion Native Body
                
                // A non-empty F6659 value sends the row down the EML branch below; bytes are
                // hex-encoded first, as in SetMessageTableFields.
                if (p_dictColVal.ContainsKey("F6659"))
                {
                    chkNullValue = p_dictColVal["F6659"];

                    if ((chkNullValue != null) && (chkNullValue[0] != null))
                    {
                        if (chkNullValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                            l_strTotalFileBytes = BitConverter.ToString((byte[])chkNullValue[0]).Replace("-", "");
                        else
                            l_strTotalFileBytes = chkNullValue[0].ToString();
                    }
                }
                
                #region extract stm
                // The EML branch replaces all column-by-column parsing except NativeBody, which
                // has already run, and S7d, which runs afterwards.
                if (l_strTotalFileBytes != "")
                {
                    /* Add conversion to EML and conversion to Object*/
                    F6659 l_objF6659Detail = new F6659();
                    l_objF6659Detail.Init(l_strTotalFileBytes);
                    byte[] l_objDecompressedFile = null;
                    p_dictColVal.TryGetValue("T836e", out chkNullValue);
                    Stm.ExtractEml(ref l_objF6659Detail, out l_objDecompressedFile, m_appVariables.strStmPath);
                    p_strEmlPath = ConvertEmlToEdbMsgObj(l_objDecompressedFile);
                    EdbEngine.ObjectHolder.m_objLogFile.Info("Message In Stm!!!");
                }
                #endregion extract stm
                else
                {
                    #region Message Body and attachments
                    string l_strTempData = "";

                    if (p_dictColVal.ContainsKey("N1013"))
                    {
                        try
                        {
                            chkNullValue = null;
                            chkNullValue = p_dictColVal["N1013"];
                            if (chkNullValue[0] != null)
                            {
                                if (chkNullValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    bytArrMessageBody = (Byte[])chkNullValue[0];
                                else
                                    bytArrMessageBody = EdbHelper.HexStringToByteArray(chkNullValue[0].ToString());
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }

                    try
                    {
                        // The N1013 bytes gate the HTML, ASCII and RTF fallbacks exactly as in
                        // SetMessageTableFields.
                        if (bytArrMessageBody == null) //Only if attachment body is not present
                        {
                            if (p_dictColVal.ContainsKey("S1000"))
                            {
                                ArrayList l_objtBodyHTML = null;
                                l_objtBodyHTML = p_dictColVal["S1000"];
                                if (l_objtBodyHTML[0] != null)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Info("Ascii Html");
                                    EdbEngine.ObjectHolder.m_objLogFile.Info(l_objtBodyHTML[0].ToString());
                                    MessageBody = l_objtBodyHTML[0].ToString();
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        if (bytArrMessageBody == null && (MessageBody == null || MessageBody == ""))    //only if HTML Body is not present
                        {
                            #region Ascii Body
                            if (p_dictColVal.ContainsKey("N827b"))
                            {
                                ArrayList l_objtBodyAscii = null;
                                l_objtBodyAscii = p_dictColVal["N827b"];
                                if (l_objtBodyAscii[0] != null)
                                {
                                    try
                                    {
                                        Byte[] l_btData = null;
                                        if (l_objtBodyAscii[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            l_btData = (Byte[])l_objtBodyAscii[0];
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_objtBodyAscii[0].ToString());
                                        if (l_btData != null)
                                            MessageBody = objAsciiEncoding.GetString(l_btData);
                                    }
                                    catch (Exception)
                                    { }
                                }
                            }
                            #endregion Ascii Body
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // The RTF written here replaces any NativeBody result, because this runs
                        // later in the method.
                        if (bytArrMessageBody == null && (MessageBody == null || MessageBody == ""))    //only if HTML body is not present
                        {
                            #region RTF Body
                            if (p_dictColVal.ContainsKey("N1009"))
                            {
                                ArrayList l_objtBodyRTF = null;
                                l_objtBodyRTF = p_dictColVal["N1009"];
                                if (l_objtBodyRTF[0] != null)
                                {
                                    try
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("RTF");
                                        Byte[] l_btData = null;
                                        if (l_objtBodyRTF[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            l_btData = (Byte[])l_objtBodyRTF[0];
                                        else
                                            l_btData = EdbHelper.HexStringToByteArray(l_objtBodyRTF[0].ToString());
                                        if (LzfuDecoderVersion2(l_btData, out l_strTempData))
                                            RTFBody = l_strTempData;
                                    }
                                    catch (Exception)
                                    { }
                                }
                            }
                            #endregion RTF Body
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Message Body and attachments

                    try
                    {
                        if (p_dictColVal.ContainsKey("S70"))
                        {
                            ArrayList objSKC = null;
                            objSKC = p_dictColVal["S70"];
                            // The subject falls back to S70 only when every earlier call left
                            // strSubject empty.
                            if (objSKC[0] != null && strSubject == "")
                            {
                                l_strTempData = objSKC[0].ToString();
                                strSubject = l_strTempData;
                                EdbEngine.ObjectHolder.m_objLogFile.Error("subject : " + strSubject);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    #region Importance and Flag status
                    ArrayList l_objLImportance = null;

                    //Importance
                    try
                    {
                        l_objLImportance = null;
                        // Stores L26 plus one, so an L26 of 1 becomes 2; a missing key or a null
                        // element leaves Importance unchanged.
                        if (p_dictColVal.TryGetValue("L26", out l_objLImportance))
                        {
                            string l_strImportance = l_objLImportance[0].ToString();
                            if (l_strImportance != null && l_strImportance != "")
                            {
                                Importance = int.Parse(l_strImportance);
                                Importance = Importance + 1;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    //Flagstatus

                    //normal
                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        // As in SetMessageTableFields, the last of the four status columns with
                        // non-empty numeric text decides FlagStatus.
                        if (p_dictColVal.TryGetValue("L8076", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        if (p_dictColVal.TryGetValue("L80cb", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        if (p_dictColVal.TryGetValue("L8120", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagStatus = null;
                        if (p_dictColVal.TryGetValue("L8146", out l_objLFlagStatus))
                        {
                            if (l_objLFlagStatus[0] != null)
                            {
                                l_strTempData = l_objLFlagStatus[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagStatus = int.Parse(l_strTempData);
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Importance and Flag status

                    #region Flag request
                    //Flag Request
                    try
                    {
                        ArrayList l_objLFlagReqAscii = null;
                        // S802a overrides S8027 when both carry text.
                        if (p_dictColVal.TryGetValue("S8027", out l_objLFlagReqAscii))
                        {
                            if (l_objLFlagReqAscii[0] != null)
                            {
                                l_strTempData = l_objLFlagReqAscii[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagRequest = l_strTempData;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        ArrayList l_objLFlagReqAscii = null;
                        if (p_dictColVal.TryGetValue("S802a", out l_objLFlagReqAscii))
                        {
                            if (l_objLFlagReqAscii[0] != null)
                            {
                                l_strTempData = l_objLFlagReqAscii[0].ToString();
                                if (!string.IsNullOrEmpty(l_strTempData))
                                    FlagRequest = l_strTempData;
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Flag request

                    #region Attachments
                    try
                    {
                        // Slots are allocated up front, so an id with no attachment leaves a null
                        // entry. The Msg table name is mapped to "1-23" before each lookup.
                        if (p_dictColVal.ContainsKey("N67b3"))
                        {
                            ArrayList objAttchmentIds = null;
                            objAttchmentIds = p_dictColVal["N67b3"];
                            if (objAttchmentIds[0] != null)
                            {
                                EdbEngine.ObjectHolder.m_objLogFile.Info("N67b3 attachments");
                                l_strTempData = objAttchmentIds[0].ToString();
                                string[] l_strAttachmentIDs = null;
                                if (EdbAttachment.GetAttachmentIds(l_strTempData, out l_strAttachmentIDs))
                                {
                                    if (l_strAttachmentIDs != null)
                                    {
                                        this.objAttachment = new EdbAttachment[l_strAttachmentIDs.Length];
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment cnt " + l_strAttachmentIDs.Length);
                                        for (int inttemp = 0; inttemp < l_strAttachmentIDs.Length; inttemp++)
                                        {
                                            EdbAttachment l_attach = null;
                                            if (p_strTableName == "Msg")
                                                EdbAttachment.GetAttachment(l_strAttachmentIDs[inttemp], IsPartial, "1-23", out l_attach);
                                            else
                                            {
                                                EdbEngine.ObjectHolder.m_objLogFile.Info("get attachments " + p_strTableName);
                                                EdbAttachment.GetAttachment(l_strAttachmentIDs[inttemp], IsPartial, p_strTableName, out l_attach);
                                            }
                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Iteration");
                                            if (l_attach == null) EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                            this.Attachments[inttemp] = l_attach;
                                        }
                                        EdbEngine.ObjectHolder.m_objLogFile.Info("Return from attachment");
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion Attachments

                    #region Date
                    //Date
                    if (p_dictColVal.TryGetValue("T836e", out chkNullValue))
                    {
                        try
                        {
                            // The parsed T836e date overrides SentOn; an unparsable value keeps
                            // the old one and is logged.
                            l_strTempData = chkNullValue[0].ToString();
                            this.SentOn = DateTime.FromFileTime(Int64.Parse(l_strTempData));
                            int l_intDateYear = SentOn.Year;
                            if (l_intDateYear.ToString().StartsWith("8"))
                            { EdbEngine.ObjectHolder.m_objLogFile.Info("wrong date"); }
                            else
                            { EdbEngine.ObjectHolder.m_objLogFile.Info("date"); }
                        }
                        catch (Exception eMsgCD)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error(eMsgCD.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error("Sent on " + SentOn.ToString());
                        }
                    }
                    #endregion Date

                    #region To Cc Bcc
                    // GetRecepients receives the backing fields by ref, so it can replace the To,
                    // CC and BCC arrays directly.
                    if (p_dictColVal.ContainsKey("N67b4"))  //To,Cc,bcc
                    {
                        try
                        {
                            ArrayList objToCcBcc = null;
                            objToCcBcc = p_dictColVal["N67b4"];
                            if (objToCcBcc[0] != null)
                            {
                                if (objToCcBcc[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    l_strTempData = BitConverter.ToString((byte[])objToCcBcc[0]).Replace("-", "");
                                else
                                    l_strTempData = objToCcBcc[0].ToString();
                                if (!l_strTempData.StartsWith("0000") && l_strTempData != "")
                                {
                                    EdbRecipient.GetRecepients(l_strTempData, ref m_objTo, ref m_objCC, ref m_objBCC);
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    #endregion To Cc Bcc

                    #region From
                    try
                    {
                        string l_strOverrideFromName = "";
                        string l_strOverrideFromEmail = "";

                        // The earlier From name is saved first so that it can replace the parsed
                        // name after decoding.
                        if (this.From != null) { l_strOverrideFromName = this.From.strName; l_strOverrideFromEmail = this.From.strEmail; }

                        if (p_dictColVal.ContainsKey("N67b6"))  //N67b6 //From
                        {
                            ArrayList objFrom = null;
                            objFrom = p_dictColVal["N67b6"];
                            if (objFrom[0] != null)
                            {
                                EdbRecipient objRecFrom = null;
                                ArrayList chkNullValue_L = null;
                                int intFromCodePage = -1;
                                Byte[] l_btData = null;

                                if (objFrom[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    l_btData = (Byte[])objFrom[0];
                                else
                                    l_btData = EdbHelper.HexStringToByteArray(objFrom[0].ToString());

                                p_dictColVal.TryGetValue("L3fde", out chkNullValue_L);
                                if (chkNullValue_L != null && chkNullValue_L[0] != null)
                                {
                                    intFromCodePage = int.Parse(chkNullValue_L[0].ToString());
                                }
                                
                                // The code page stays -1 unless L3fde holds a number. The naming
                                // rule that follows matches SetMessageTableFields: the parsed
                                // email is preferred, and then any earlier name replaces it.
                                if (N67b6.GetFromValueWithCodePage(l_btData, out objRecFrom, intFromCodePage))
                                {
                                    if (From == null)
                                        From = new EdbRecipient();
                                    if (objRecFrom.strEmail != "")
                                        From.strName = objRecFrom.strEmail;
                                    else
                                        From.strName = objRecFrom.strName;
                                    From.strEmail = objRecFrom.strEmail;

                                    if (l_strOverrideFromName != "" && l_strOverrideFromName != From.strName) From.strName = l_strOverrideFromName;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                    #endregion From
                }
                try
                {
                    // Read regardless of which body branch ran.
                    if (p_dictColVal.ContainsKey("S7d"))
                    {
                        ArrayList objSKC = null;
                        objSKC = p_dictColVal["S7d"];
                        if (objSKC[0] != null)
                        {
                            this.strTransportHeader = objSKC[0].ToString();
                        }
                    }

                }
                catch
                {
                }

                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Expands a compressed RTF blob into text. It reads a 16-byte header of four little-endian
        /// ints (compressed size, uncompressed size, header word and check value) and then decodes
        /// flag-driven literals and back-references through a 4096-byte ring dictionary that starts
        /// filled with a fixed RTF prefix. It returns true with UTF-8 text for either recognized
        /// header word, and false when the header word is unknown or an exception escapes.
        /// </summary>
        private bool LzfuDecoderVersion2(Byte[] p_InBufferArr, out string p_StrValue)
        {
            p_StrValue = null;
            string l_strRTFHeader = @"{\rtf1\ansi\mac\deff0\deftab720{\fonttbl;}{\f0\fnil \froman \fswiss \fmodern \fscript \fdecor MS Sans SerifSymbolArialTimes New RomanCourier{\colortbl\red0\green0\blue0" + "\r\n" + @"\par \pard\plain\f0\fs20\b\i\u\tab\tx";
            Byte[] l_btUnCompBuf = null;
            Byte[] l_InDictArr = new Byte[4096];
            Byte[] l_ASCBuf = null;

            MemoryStream lStrm = new MemoryStream(p_InBufferArr);
            BinaryReader lreader = new BinaryReader(lStrm);
            try
            {
                // A buffer shorter than 16 bytes makes a ReadInt32 throw; the outer catch turns
                // that into a false return.
                int l_intCompSize = lreader.ReadInt32();     /* Get compressed size */

                int l_iLenUncom = lreader.ReadInt32();
                int l_iMagic = lreader.ReadInt32();
                int l_iCrc = lreader.ReadInt32();

                if (l_iMagic == MAGIC_COMPRESSED)
                {
                    // Caps the declared output length at eight bytes for every input byte after
                    // the header, so a corrupt size cannot force a huge allocation. For example, a
                    // 116-byte buffer allows at most (116 - 16) * 8 = 800 bytes.
                    long l_lngMaxUncom = Math.Max(0L, ((long)p_InBufferArr.Length - 16) * 8);
                    if (l_iLenUncom > l_lngMaxUncom)
                        l_iLenUncom = (int)l_lngMaxUncom;
                    l_btUnCompBuf = new Byte[l_iLenUncom];

                    int l_iHeadPos = 0;
                    int l_iHeadWritePos;

                    try
                    {
                        // The prefix is all ASCII, so its UTF-8 byte count equals its character
                        // count and the copy length matches. The first write position then starts
                        // just after the prefix.
                        l_ASCBuf = System.Text.Encoding.UTF8.GetBytes(l_strRTFHeader);
                        Array.Copy(l_ASCBuf, 0, l_InDictArr, 0, l_strRTFHeader.Length);
                    }
                    catch (Exception e)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                    }

                    l_iHeadWritePos = l_strRTFHeader.Length;
                    // Input is read from offset 16. The loop stops two bytes before the end of the
                    // input or once the output buffer is full, whichever comes first.
                    for (int l_iInDatapos = 16; (l_iInDatapos < p_InBufferArr.Length - 2) && (l_iHeadPos < l_btUnCompBuf.Length); )
                    {
                        // Each tag byte governs the next eight items, starting with its least
                        // significant bit; the tag is shifted right after each item.
                        int l_iTag = (p_InBufferArr[l_iInDatapos++] & 0xFF);

                        for (int l_iCurbit = 0; (l_iCurbit < 8) && (l_iHeadPos < l_btUnCompBuf.Length); ++l_iCurbit, l_iTag >>= 1)
                        {
                            bool l_boolReference = ((l_iTag & 0x01) == 0x01);
                            if (l_boolReference)
                            {
                                int l_intByte1 = p_InBufferArr[l_iInDatapos++] & 0xFF;
                                int l_intByte2 = p_InBufferArr[l_iInDatapos++] & 0xFF;

                                // A reference packs a 12-bit dictionary offset and a 4-bit length
                                // into two bytes. For the bytes 12 and 34 (hex), the offset is
                                // 0x123 = 291 and the length is 4 + 2 = 6, so lengths run from 2
                                // to 17.
                                int l_iOffset = (l_intByte1 << 4) | (l_intByte2 >> 4);
                                int l_iLenDict = (l_intByte2 & 0xF) + 2;

                                try
                                {
                                    int l_iTmpDictAddr = l_iOffset;

                                    for (int l_iTmppos = 0; (l_iTmppos < l_iLenDict) && (l_iHeadPos < l_btUnCompBuf.Length); ++l_iTmppos)
                                    {
                                        l_btUnCompBuf[l_iHeadPos++] = l_InDictArr[l_iTmpDictAddr];

                                        // Each copied byte is also written back into the
                                        // dictionary, so a reference may overlap its own output
                                        // and repeat a short run. Both positions wrap at CSIZE.
                                        l_InDictArr[l_iHeadWritePos] = l_InDictArr[l_iTmpDictAddr];
                                        l_iHeadWritePos++;
                                        l_iHeadWritePos %= CSIZE;

                                        l_iTmpDictAddr++;
                                        l_iTmpDictAddr %= CSIZE;
                                    }
                                }
                                catch (Exception e)
                                {
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                                    EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                                }
                            }
                            else
                            {
                                // A literal byte goes both to the dictionary, so that later
                                // references can reach it, and to the output.
                                l_InDictArr[l_iHeadWritePos] = p_InBufferArr[l_iInDatapos];
                                l_iHeadWritePos++;
                                l_iHeadWritePos %= CSIZE;

                                l_btUnCompBuf[l_iHeadPos++] = p_InBufferArr[l_iInDatapos++];
                            }
                        }
                    }

                    // A length mismatch is only logged and the method still returns true. Unfilled
                    // output bytes stay zero and appear as NUL characters in the decoded text.
                    if (!(l_iHeadPos == l_iLenUncom))
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Error decompressing RTF! Expected " + l_iLenUncom + " bytes, got " + l_iHeadPos + "bytes");
                    }
                    p_StrValue = System.Text.Encoding.UTF8.GetString(l_btUnCompBuf);
                    return true;
                }
                else if (l_iMagic == MAGIC_UNCOMPRESSED)
                {

                    // The uncompressed form is the rest of the buffer after the header; the
                    // declared sizes are not checked.
                    l_btUnCompBuf = new Byte[p_InBufferArr.Length - 16];
                    Array.Copy(p_InBufferArr, 16, l_btUnCompBuf, 0, (p_InBufferArr.Length - 16));
                    p_StrValue = System.Text.Encoding.UTF8.GetString(l_btUnCompBuf);
                    //RTF is not compressed
                    return true;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // The reader and stream are closed on every exit path, including the early returns
                // above.
                if (lreader != null)
                {
                    lreader.Close();
                    lreader = null;
                }
                if (lStrm != null)
                {
                    lStrm.Close();
                    lStrm = null;
                }
                l_btUnCompBuf = null;
                l_ASCBuf = null;
                l_InDictArr = null;
            }
            return false;
        }

        /// <summary>
        /// An older RTF decoder using the same scheme as LzfuDecoderVersion2, with four
        /// differences. It takes its loop limit from the header's compressed size, it reads each
        /// reference big-endian through a byte swap, it appends three fixed bytes to the output,
        /// and it converts the result from ISO-8859-1 to UTF-8. It returns true on every path, so a
        /// null p_StrValue is the only sign of failure.
        /// </summary>
        unsafe private bool lzfuDecoder(byte[] p_InBufferArr, out string p_StrValue)
        {
            p_StrValue = null;
            byte[] l_InDictArr = new byte[4096];
            uint l_iHeadWritePos = 0;
            lzfuheader l_objLzfu = new lzfuheader();
            byte l_iTag;
            byte l_iCurbit;
            uint l_iTmppos;
            byte[] l_btUnCompBuf = null;
            uint l_iCounter;
            uint l_iHeadPos = 0;
            string l_strRTFHeader = @"{\rtf1\ansi\mac\deff0\deftab720{\fonttbl;}";
            l_strRTFHeader += @"{\f0\fnil \froman \fswiss \fmodern \fscrip";
            l_strRTFHeader += @"t \fdecor MS Sans SerifSymbolArialTimes New Rom";
            l_strRTFHeader += @"anCourier{\colortbl\red0\green0\blue0" + "\r\n" + @"\p";
            l_strRTFHeader += @"ar \pard\plain\f0\fs20\b\i\u\tab\tx";

            uint l_intHeaderLength;
            for (int i = 0; i < l_strRTFHeader.Length; i++)
            {
                l_InDictArr[i] = (byte)l_strRTFHeader[i];
            }
            // BitConverter uses the machine's byte order, which matches the little-endian header
            // on common hardware. A buffer shorter than 16 bytes throws here, before the try.
            l_objLzfu.cbSize = BitConverter.ToUInt32(p_InBufferArr, 0);
            l_objLzfu.cbRawSize = BitConverter.ToUInt32(p_InBufferArr, 4);
            l_objLzfu.dwMagic = BitConverter.ToUInt32(p_InBufferArr, 8);
            l_objLzfu.dwCRC = BitConverter.ToUInt32(p_InBufferArr, 12);
            // Caps the raw size at eight times the payload length, the same bound used in
            // LzfuDecoderVersion2.
            long l_lngMaxRawSize = Math.Max(0L, ((long)p_InBufferArr.Length - 16) * 8);
            if (l_objLzfu.cbRawSize > l_lngMaxRawSize)
                l_objLzfu.cbRawSize = (uint)l_lngMaxRawSize;
            l_intHeaderLength = (uint)l_strRTFHeader.Length;

            try
            {
                fixed (Byte* p = p_InBufferArr)
                {
                    l_iHeadWritePos = l_intHeaderLength;
                    // Twenty spare bytes are added beyond the raw size; the three appended bytes
                    // at the end use part of this room.
                    l_btUnCompBuf = new byte[l_objLzfu.cbRawSize + 20];
                    l_iCounter = 0;

                    // The loop counter indexes the payload after the 16-byte header and stops one
                    // byte before the compressed size that the header declares.
                    while (l_iCounter + 16 + 1 < l_objLzfu.cbSize)
                    {
                        l_iTag = p_InBufferArr[l_iCounter + 16];
                        l_iCounter++;
                        // The mask walks 1, 2, 4 up to 128. Shifting 128 in a byte wraps to 0,
                        // which ends the inner loop after eight items.
                        l_iCurbit = 1;

                        while (l_iCurbit != 0 && (l_iCounter + 16 + 1) < l_objLzfu.cbSize)
                        {
                            if ((l_iCurbit & l_iTag) == l_iCurbit)
                            {
                                UInt16 temp = BitConverter.ToUInt16(p_InBufferArr, (int)l_iCounter + 16);
                                l_iCounter += 2;

                                // Swaps the two bytes read little-endian, so the bytes 12 and 34
                                // (hex) become 0x1234, giving offset 0x123 and length 4 + 2 = 6,
                                // exactly as in LzfuDecoderVersion2.
                                temp = (UInt16)(((temp & 0xFF00) >> 8) + ((temp & 0xFF) << 8));
                                int l_iOffset = (temp & 0xFFF0) >> 4, l_iLenDict = (temp & 0xF) + 2;

                                for (l_iTmppos = 0; l_iTmppos < l_iLenDict; l_iTmppos++)
                                {
                                    byte l_btbyte = l_InDictArr[(l_iOffset + l_iTmppos) % 4096];
                                    l_InDictArr[l_iHeadWritePos] = l_btbyte;
                                    l_iHeadWritePos = (l_iHeadWritePos + 1) % 4096;
                                    l_btUnCompBuf[l_iHeadPos++] = l_btbyte;
                                }
                            }
                            else
                            {
                                byte l_btbyte = p_InBufferArr[l_iCounter + 16];
                                l_iCounter++;
                                l_InDictArr[l_iHeadWritePos] = l_btbyte;
                                l_iHeadWritePos = (l_iHeadWritePos + 1) % 4096;
                                l_btUnCompBuf[l_iHeadPos++] = l_btbyte;
                            }

                            l_iCurbit <<= 1;
                        }
                    }

                    //the size of uncompressed buffer is n+2 hence the below statements are needed..OE requirement.
                    l_btUnCompBuf[l_iHeadPos++] = 125;
                    l_btUnCompBuf[l_iHeadPos++] = 125;
                    l_btUnCompBuf[l_iHeadPos++] = 0;
                    // ISO-8859-1 maps each byte to the code point with the same value, so the
                    // conversion keeps all 256 byte values as characters. Trailing NULs, including
                    // the appended zero byte, are trimmed afterwards.
                    p_StrValue = Encoding.UTF8.GetString(Encoding.Convert(Encoding.GetEncoding("iso-8859-1"), Encoding.UTF8, l_btUnCompBuf));

                    p_StrValue = p_StrValue.TrimEnd('\0');
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// Adds this message as a row in the DataTable that hshFidDatatableMap keeps for
        /// strFolderId, creating and storing a new table with the full column set the first time a
        /// folder id appears. It returns false when the stop flag is set or a step fails, and in
        /// that case a new table is not stored.
        /// </summary>
        internal bool AddItemToGlobalHash()
        {
            bool boolReturn = false;
            DataTable dtabFolderItems = null;
            try
            {
                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {
                    dtabFolderItems = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    boolReturn = SetValues(ref dtabFolderItems);
                    // The table object is changed in place, so storing it back writes the same
                    // reference into the map again.
                    if (boolReturn) m_appVariables.hshFidDatatableMap[strFolderId] = dtabFolderItems;
                }
                else
                {
                    dtabFolderItems = new DataTable();
                    boolReturn = InitializeDatatable(ref dtabFolderItems);
                    if (boolReturn) boolReturn = SetValues(ref dtabFolderItems);
                    if (boolReturn) m_appVariables.hshFidDatatableMap[strFolderId] = dtabFolderItems;
                }
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            return boolReturn;
        }

        /// <summary>
        /// Records a property-number-to-dispid pair in the mailbox's extended-property map. The
        /// pair is skipped when the mailbox id or either value is empty, or when the dispid is the
        /// text NULL in any letter case. The first pair for a number is kept and later duplicates
        /// are ignored. boolReturn is never set to true, so the method returns false on every path
        /// and its effect is the map update alone.
        /// </summary>
        internal bool AddPropertyMappingToGlobalHash_2013(ref Dictionary<string, ArrayList> p_dictColVal, string f_strMailboxId)
        {
            bool boolReturn = false;
            ArrayList chkNullValue = null;
            string propNumber = null;
            string propDispId = null;
            Hashtable htExtendedPropertyNameMapping = null;
            try
            {
                if (p_dictColVal.ContainsKey("PropNumber"))
                {
                    chkNullValue = p_dictColVal["PropNumber"];
                    if (chkNullValue != null && chkNullValue[0] != null) propNumber = chkNullValue[0].ToString();
                }
                
                if (p_dictColVal.ContainsKey("PropDispId"))
                {
                    chkNullValue = p_dictColVal["PropDispId"];
                    if (chkNullValue != null && chkNullValue[0] != null) propDispId = chkNullValue[0].ToString();
                }

                // ToUpper makes the NULL test case-insensitive, so "null" and "Null" are skipped
                // as well.
                if (!string.IsNullOrEmpty(f_strMailboxId) && !string.IsNullOrEmpty(propNumber) && !string.IsNullOrEmpty(propDispId) && propDispId.ToUpper() != "NULL")
                {
                    if ((m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox) != null && (m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox).m_extendedPropertyNameMapping != null)
                    {
                        htExtendedPropertyNameMapping = (m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox).m_extendedPropertyNameMapping;
                        if (htExtendedPropertyNameMapping != null && !htExtendedPropertyNameMapping.ContainsKey(propNumber))
                            htExtendedPropertyNameMapping.Add(propNumber, propDispId);
                        
                    }
                    else
                    {
                        htExtendedPropertyNameMapping = new Hashtable();
                        htExtendedPropertyNameMapping.Add(propNumber, propDispId);
                        (m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox).m_extendedPropertyNameMapping = htExtendedPropertyNameMapping;
                    }
                }
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            return boolReturn;
        }

        /// <summary>
        /// Adds this message's index, page key and folder id to the mailbox's 2013 item table,
        /// creating the three-column table the first time. An existing table is changed in place
        /// through its stored reference. An empty mailbox id does nothing and returns false.
        /// </summary>
        internal bool AddItemToGlobalHash_2013(string f_strMailboxId)
        {
            bool boolReturn = false;
            DataTable dtabFolderItems = null;
            try
            {
                if (!string.IsNullOrEmpty(f_strMailboxId))
                {
                    if ((m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox) != null && (m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox).m_dtabItems != null)
                    {

                        dtabFolderItems = (m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox).m_dtabItems;
                        boolReturn = SetValues_2013(ref dtabFolderItems, f_strMailboxId);
                    }
                    else
                    {
                        dtabFolderItems = new DataTable();
                        boolReturn = InitializeDatatable_2013(ref dtabFolderItems);
                        if (boolReturn) boolReturn = SetValues_2013(ref dtabFolderItems, f_strMailboxId);
                        if (boolReturn) (m_appVariables.hshMailbox[f_strMailboxId] as EdbMailbox).m_dtabItems = dtabFolderItems;
                    }
                }
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace.ToString());
            }
            return boolReturn;
        }

        /// <summary>
        /// Builds a row from the gathered properties and appends it to the given table; the column
        /// names must match InitializeDatatable. Null optional fields leave their cells empty. A
        /// stop request returns false before any row is added, and AddItemToGlobalHash then does
        /// not store a newly created table.
        /// </summary>
        private bool SetValues(ref DataTable p_dtabFolderItems)
        {
            bool boolReturn = false;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return false;

                if (p_dtabFolderItems != null)
                {
                    DataRow dtr = p_dtabFolderItems.NewRow();
                    dtr["Size"] = this.Size;
                    dtr["Id"] = this.strMessageIndexId;
                    dtr["From"] = this.strSenderDisplayName;
                    dtr["Subject"] = this.strSubject;
                    if (this.strType != null) dtr["Type"] = this.strType;
                    dtr["Date"] = this.SentOn;
                    dtr["FolderID"] = this.strFolderId;
                    dtr["Has Attachment"] = this.boolHasAttachment.ToString();
                    dtr["Read"] = this.boolReadUnread.ToString();
                    if (this.FlagRequest != null) dtr["FollowUp"] = this.FlagRequest;
                    dtr["Importance"] = this.Importance.ToString();
                    if (this.strSensitivity != null) dtr["Sensitivity"] = this.strSensitivity.ToString();
                    if (this.strMessageID != null) dtr["MessageID"] = this.strMessageID;
                    if (this.strType != null)
                    { 
                        // Only these exact type names, or any name containing IPM.Document, are
                        // kept. Anything else, for example IPM.Note.Custom, is stored as IPM.Note,
                        // and this object's strType is changed to match.
                        if ((this.strType == "IPM.Note") || (this.strType == "IPM.Appointment") || (this.strType == "IPM.Post") || (this.strType == "IPM.Activity") || (this.strType == "IPM.Contact") || (this.strType == "IPM.Task") || (this.strType == "IPM.Journal") || (this.strType == "IPM.Sharing") || (this.strType.Contains("IPM.Document")))
                            p_dtabFolderItems.Rows.Add(dtr);
                        else
                        { 
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Type different : " + this.strType);
                            this.strType = "IPM.Note";
                            dtr["Type"] = "IPM.Note";
                            p_dtabFolderItems.Rows.Add(dtr);
                        }
                    }
                    else
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Type null : " + this.strType);
                        this.strType = "IPM.Note";
                        dtr["Type"] = "IPM.Note";
                        p_dtabFolderItems.Rows.Add(dtr);
                    }
                }
                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Adds a row only when the index id, folder id and local page key are all non-empty. It
        /// still returns true when it skips the row, so a caller cannot tell a skip from an add.
        /// </summary>
        private bool SetValues_2013(ref DataTable p_dtabFolderItems, string p_strMailboxId)
        {
            bool boolReturn = false;
            try
            {
                if (m_appVariables.isStopEventRaised)
                    return false;

                if (p_dtabFolderItems != null)
                {
                    // The value order Id, LocalPageKey, FolderID matches the column order created
                    // by InitializeDatatable_2013.
                    if (!string.IsNullOrEmpty(strMessageIndexId) && !string.IsNullOrEmpty(strFolderId) && !string.IsNullOrEmpty(strLocalPageKey))
                        p_dtabFolderItems.Rows.Add(new object[] { strMessageIndexId, strLocalPageKey, strFolderId });
                }
                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Creates the column set that SetValues fills by name. Columns are added without a type,
        /// so each one defaults to string and a value of another type is converted when it is
        /// assigned.
        /// </summary>
        private bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            bool boolReturn = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("FolderID");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("Read");
                p_dtabFolderItems.Columns.Add("Importance");
                p_dtabFolderItems.Columns.Add("FollowUp");
                p_dtabFolderItems.Columns.Add("Sensitivity");
                p_dtabFolderItems.Columns.Add("MessageID");
                p_dtabFolderItems.Columns.Add("Size");
                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Creates the three columns, in the order that SetValues_2013 passes its values.
        /// </summary>
        private bool InitializeDatatable_2013(ref DataTable p_dtabFolderItems)
        {
            bool boolReturn = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("LocalPageKey");
                p_dtabFolderItems.Columns.Add("FolderID");
                boolReturn = true;
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Writes raw bytes to a new temporary path from EdbHelper.GenerateEmlPath and returns that
        /// path. Null data still creates an empty file. When p_boolIsRaw is false, nothing is
        /// written and the empty path is returned. An exception, such as a value that is not a byte
        /// array, is logged and also yields the empty path.
        /// </summary>
        private string CreateEml(object p_objEmlData, bool p_boolIsRaw)
        {
            string l_strTempmsgPath = "";
            try
            {
                if (p_boolIsRaw)
                {
                    Byte[] l_btData = (byte[])p_objEmlData;
                    l_strTempmsgPath = EdbHelper.GenerateEmlPath();
                    FileStream objMailStream = new FileStream(l_strTempmsgPath, FileMode.Create);
                    BinaryWriter objMailWriter = new BinaryWriter(objMailStream);
                    if (l_btData != null)
                        objMailWriter.Write(l_btData);
                    // Closing the BinaryWriter also closes the FileStream beneath it, so the file
                    // is complete before Chilkat opens it.
                    objMailWriter.Close();
                }
            }
            catch (Exception e)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(e.StackTrace);
                l_strTempmsgPath = "";
            }
            return l_strTempmsgPath;
        }
    }
}

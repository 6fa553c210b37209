/*
 * Turns one attachment record into an EdbAttachment and, in some overloads, also an Attachment
 * object; the record arrives as a dictionary from column name to value list, and there are
 * separate SetFields variants for the plain, 2010 and 2013 layouts. The bytes come from an F3701
 * stream, an N3701 column or a Content column. Embedded messages are resolved through
 * EdbTable.FindRecord: a placeholder is stored in the shared message map under the id first, and
 * the finished object is taken back out afterwards. The static GetAttachment methods follow the
 * same take-and-remove pattern with the shared attachment map and clear the embedded-attachment
 * map when they finish. Small helpers split id strings, parse the 2013 sub-object blob, and write
 * the data to a file under temp2.
 */
using System;
using System.IO;
using TORTEZA.SysMessagingItems;
using PrinoVex.Recovery.Edb;
using System.Collections;
//using PrinoVex.Recovery.Edb.Reader2.Stm;
using System.Collections.Generic;
using SelriVel.ESEDBViewer;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// EDB Attachment
    /// </summary>
    public class EdbAttachment
    {
        /// <summary>
        /// Engine-wide state shared with the rest of the recovery code. It holds the stop flag, the
        /// STM path, the page size, the table-name map, and the message, attachment and
        /// embedded-attachment maps with their lock objects. Every lookup in this class reads or
        /// writes those maps, so instances built with the same object also see each other's
        /// entries.
        /// </summary>
        EdbEngine.ApplicationVariables m_appVariables = null;

        /// <summary>
        /// File name of the attachment.
        /// </summary>
        public string m_strAttachmentFileName;

        /// <summary>
        /// Id of the attachment.
        /// </summary>
        internal string m_strAttachmentId;

        /// <summary>
        /// Attachment extension.
        /// </summary>
        public string m_strExtention;

        /// <summary>
        /// Attachment content Id.
        /// </summary>
        public string m_strContentId;

        /// <summary>
        /// Attachment hidden status.
        /// </summary>
        public bool IsHidden;

        /// <summary>
        /// Whether attachment contact photo.
        /// </summary>
        public bool AttachmentContactPhoto;

        /// <summary>
        /// Item type used when looking up an embedded message.
        /// </summary>
        public String strType;

        /// <summary>
        /// Messgae object
        /// </summary>
        public EdbMessage Message;

        /// <summary>
        /// Attachment method, whether embedded or not.
        /// </summary>
        private bool m_IsEmbedded;

        /// <summary>
        /// Attachment method, whether embedded or not.
        /// </summary>
        public bool IsEmbedded
        {
            get
            {
                return this.m_IsEmbedded;
            }
            // Only code in this assembly may set the flag. The SetFields variants raise it when
            // the L3705 or AttachmentMethod column holds "5". The plain and 2010 SetFields read it
            // after their column loop to choose between the embedded-message path and the raw-data
            // path.
            internal set
            {
                this.m_IsEmbedded = value;
            }
        }

        /// <summary>
        /// Attachment data as a byte array.
        /// </summary>
        public byte[] m_btAttachmentData;
        /// <summary>
        /// When true, the F3701 case skips stream extraction, so only the N3701 fallback after the
        /// loop can fill m_btAttachmentData. The constructor starts it at false.
        /// </summary>
        internal bool m_IsPartial;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="p_appVariables"></param>
        internal EdbAttachment(EdbEngine.ApplicationVariables p_appVariables)
        {
            this.m_appVariables = null;
            this.m_appVariables = p_appVariables;
            this.m_IsPartial = false;
            // IsHidden and AttachmentContactPhoto start false and change only in the SetFields
            // column cases.
            this.IsHidden = false;
            this.AttachmentContactPhoto = false;
            IsEmbedded = false;
            this.Message = null;

            // An empty type makes the embedded-message lookups substitute "IPM.Note" before
            // calling FindRecord. The 2010 overloads may replace it from the S1a column before
            // that happens.
            this.strType = "";
        }

        /// <summary>
        /// Method sets attachment object fields.
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <returns></returns>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal)
        {
            // Reads each column of one attachment record into this object's fields. After the loop
            // it either loads the embedded message or fills the raw bytes. The result is true when
            // no exception reached the outer catch; a failure on a single column is logged by the
            // inner catch and does not change the result.
            bool boolRetVal = false;
            F3701 f3701 = null;
            string propDate = "";
            try
            {
                foreach (string strName in p_dictColVal.Keys)
                {
                    ArrayList lstValue = p_dictColVal[strName];
                    try
                    {
                        // Only index 0 of each value list is read. A null list or a null first
                        // entry skips the key. An empty list throws at lstValue[0] and is logged
                        // by the inner catch, so one bad column never stops the rest.
                        if (lstValue != null && lstValue[0] != null)
                        {
                            // // Set all the attachment attributes.
                            switch (strName)
                            {
                                case "B7fff":
                                    try
                                    {
                                        // The flag is raised only here. Any value whose text is
                                        // not exactly "True" leaves it at false. A boxed bool
                                        // prints as "True" or "False", so a true value passes this
                                        // test.
                                        if (lstValue[0].ToString() == "True")
                                            AttachmentContactPhoto = true;
                                    }
                                    catch (Exception) { }
                                    break;

                                case "S3707":
                                    m_strAttachmentFileName = lstValue[0].ToString();
                                    break;

                                case "Q3f88":
                                    // This id text is the key under which the embedded path later
                                    // records this attachment in the shared embedded-attachment
                                    // map.
                                    this.m_strAttachmentId = lstValue[0].ToString();
                                    break;

                                case "S3703":
                                    this.m_strExtention = lstValue[0].ToString();
                                    break;

                                case "S3712":

                                    this.m_strContentId = lstValue[0].ToString();
                                    // Any non-empty content id marks the attachment hidden and an
                                    // empty one clears the flag.
                                    if (this.m_strContentId != null && this.m_strContentId != "")
                                        this.IsHidden = true;
                                    else
                                        this.IsHidden = false;
                                    break;

                                // Only the exact text "5" marks the attachment as embedded. No
                                // other value clears the flag once it is set.
                                case "L3705":
                                    //If 5 embedded attachment
                                    if (lstValue[0].ToString() == "5")
                                    {
                                        this.IsEmbedded = true;
                                    }
                                    break;

                                case "F3701":
                                    f3701 = new F3701();
                                    if (!m_IsPartial)
                                    {
                                        lstValue = p_dictColVal["F3701"];
                                        if (lstValue != null && lstValue[0] != null)
                                        {
                                            string strStreamData = "";
                                            // The stream reference may arrive as raw bytes or as
                                            // text. Bytes become an unseparated hex string so
                                            // F3701.Init always gets the same text form; for
                                            // example {0x0A, 0xFF} gives "0A-FF" and then "0AFF".
                                            // The type test compares the upper-cased runtime type
                                            // name.
                                            if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                strStreamData = BitConverter.ToString((byte[])lstValue[0]).Replace("-", "");
                                            else
                                                strStreamData = lstValue[0].ToString();
                                            f3701.Init(strStreamData);
                                            byte[] btData = null;
                                            // Extraction reads from the STM file whose path is
                                            // held in the shared engine state. Whatever comes back
                                            // in btData, null included, becomes this attachment's
                                            // data. A null result is what later lets the N3701
                                            // column be used.
                                            Stm.ExtractAttachment(ref f3701, out btData, m_appVariables.strStmPath);
                                            m_btAttachmentData = btData;
                                        }
                                    }
                                    break;

                                case "Te06":
                                    // The raw text is kept until after the loop. There it is
                                    // parsed as a 64-bit Windows file time and used for the
                                    // embedded message's sent and received times.
                                    propDate = lstValue[0].ToString();
                                    break;
                                default:
                                    break;
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                // // Check if it is an embedded email message.
                // // If yes, read the embeded email message details object in an EdbMessage object for this attachment.
                if (this.IsEmbedded)
                {
                    // The embedded path needs the N67b0 column, which holds the id of the message
                    // record. Without it nothing more is done for an embedded attachment, and its
                    // data stays whatever the F3701 case produced.
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        ArrayList lstValue = p_dictColVal["N67b0"];
                        if (lstValue != null && lstValue[0] != null)
                        {
                            string strEmbeddedMsgId = lstValue[0].ToString();
                            EdbMessage objMsg;
                            // The lookup runs in the "Msg" table and goes through the shared
                            // message map. The output is null when the record is not found or the
                            // map entry is not an EdbMessage.
                            GetEmbeddedAttachment(strEmbeddedMsgId, "Msg", out objMsg);
                            Message = objMsg;
                            // The name is chosen in this order: S3707 from the loop, then S3704.
                            // If both are empty, the message subject becomes the name. Otherwise
                            // the name is written into the subject, so name and subject end up
                            // equal either way.
                            if (m_strAttachmentFileName == null || m_strAttachmentFileName == "")
                            {
                                if (p_dictColVal.ContainsKey("S3704"))
                                {
                                    lstValue = p_dictColVal["S3704"];
                                    if (lstValue != null && lstValue[0] != null)
                                    {
                                        m_strAttachmentFileName = lstValue[0].ToString();
                                    }
                                }
                            }
                            if (m_strAttachmentFileName == null || m_strAttachmentFileName == "")
                                m_strAttachmentFileName = Message.strSubject;
                            else
                                Message.strSubject = m_strAttachmentFileName;
                            try
                            {
                                // When no Te06 column was seen, Int64.Parse throws on the empty
                                // string and the empty catch leaves both times unchanged. A parsed
                                // value is read by DateTime.FromFileTime as 100-nanosecond ticks
                                // since the start of 1601 UTC and returned as local time. The same
                                // value fills both fields.
                                Message.SentOn = DateTime.FromFileTime(Int64.Parse(propDate));
                                Message.ReceivedTime = DateTime.FromFileTime(Int64.Parse(propDate));
                            }
                            catch
                            {

                            }
                            if (objMsg != null)
                            {
                                EdbAttachment objAtt = this;
                                // The attachment itself is recorded in the shared
                                // embedded-attachment map under m_strAttachmentId, overwriting any
                                // entry with the same id. The static GetAttachment methods clear
                                // that map in their finally blocks.
                                m_appVariables.m_hshEmbeddedAttachment[m_strAttachmentId] = objAtt;
                            }
                        }
                    }
                }
                else
                {
                    // N3701 is used only when F3701 extraction produced nothing. A byte array is
                    // used as it is. Any other value is treated as a hex string and converted by
                    // EdbHelper.HexStringToByteArray.
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            ArrayList lstValue = p_dictColVal["N3701"];
                            if (lstValue != null && lstValue[0] != null)
                            {
                                if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    m_btAttachmentData = (byte[])lstValue[0];
                                else
                                    m_btAttachmentData = EdbHelper.HexStringToByteArray(lstValue[0].ToString());
                            }
                        }
                    }
                }
                // Reached only when nothing after the loop threw. An exception there skips this
                // line, and the method returns false after logging.
                boolRetVal = true;
            }
            catch (Exception expDate2)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.StackTrace);
            }

            return boolRetVal;
        }
        /// <summary>
        /// Method sets attachment object fields.
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_attachment">Attachment object.</param>
        /// <returns></returns>
        internal bool SetFields(ref Dictionary<string, ArrayList> p_dictColVal, out Attachment p_attachment)
        {
            // Handles columns the same way as the overload above, but writes every value both to
            // this object and to a new Attachment returned through p_attachment; the chained
            // assignments keep the two in step. The Attachment is created before the try, so the
            // caller gets an object even when the method returns false.
            bool boolRetVal = false;
            F3701 f3701 = null;
            p_attachment = new Attachment();
            string propDate = "";
            try
            {
                foreach (string strName in p_dictColVal.Keys)
                {

                    // The stop flag is checked before each column. When it is raised, the method
                    // returns false at once, and p_attachment holds only the columns handled so
                    // far.
                    if (m_appVariables.isStopEventRaised) return false;
                    ArrayList lstValue = p_dictColVal[strName];
                    try
                    {
                        if (lstValue != null && lstValue[0] != null)
                        {
                            // // Set all the attachment attributes.
                            switch (strName)
                            {
                                case "B7fff":
                                    try
                                    {
                                        if (lstValue[0].ToString() == "True")
                                            p_attachment.AttachmentContactPhoto = this.AttachmentContactPhoto = true;
                                    }
                                    catch (Exception) { }
                                    break;

                                case "S3707":
                                    p_attachment.FileName = this.m_strAttachmentFileName = lstValue[0].ToString();
                                    break;

                                case "Q3f88":

                                    this.m_strAttachmentId = lstValue[0].ToString();
                                    try
                                    {
                                        // The attachment id is also kept as an integer link id.
                                        // int.Parse throws on text that is not a decimal integer,
                                        // such as "1A". The empty catch then leaves
                                        // AttachmentLinkID at its default while m_strAttachmentId
                                        // still holds the text.
                                        p_attachment.AttachmentLinkID = int.Parse(this.m_strAttachmentId);
                                    }
                                    catch
                                    {
                                    }
                                    break;

                                case "S3703":
                                    p_attachment.Extension = this.m_strExtention = lstValue[0].ToString();
                                    break;

                                case "S3712":

                                    p_attachment.ContentID = this.m_strContentId = lstValue[0].ToString();
                                    if (this.m_strContentId != null && this.m_strContentId != "")
                                        p_attachment.Hidden = this.IsHidden = true;
                                    else
                                        p_attachment.Hidden = this.IsHidden = false;
                                    break;

                                case "L3705":
                                    //If 5 embedded attachment
                                    if (lstValue[0].ToString() == "5")
                                    {
                                        p_attachment.IsEmbeded = this.IsEmbedded = true;
                                    }
                                    break;

                                case "F3701":
                                    f3701 = new F3701();
                                    if (!m_IsPartial)
                                    {
                                        lstValue = p_dictColVal["F3701"];
                                        if (lstValue != null && lstValue[0] != null)
                                        {
                                            string strStreamData = "";
                                            if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                strStreamData = BitConverter.ToString((byte[])lstValue[0]).Replace("-", "");
                                            else
                                                strStreamData = lstValue[0].ToString();
                                            f3701.Init(strStreamData);
                                            byte[] btData = null;
                                            Stm.ExtractAttachment(ref f3701, out btData, m_appVariables.strStmPath);
                                            // The extracted bytes go to both the Attachment and
                                            // this object. The field assignment matters because
                                            // the check after the loop tests m_btAttachmentData,
                                            // not AsArray, before trying N3701.
                                            p_attachment.AsArray = m_btAttachmentData = btData;
                                        }
                                    }
                                    break;

                                case "Te06":
                                    propDate = lstValue[0].ToString();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex2.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex2.StackTrace.ToString());
                    }
                }

                // // Check if it is an embedded email message.
                // // If yes, read the embeded email message details object in an EdbMessage object for this attachment.
                if (this.IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        ArrayList lstValue = p_dictColVal["N67b0"];
                        if (lstValue != null && lstValue[0] != null)
                        {
                            string strEmbeddedMsgId = lstValue[0].ToString();
                            EmailItemWorker objMsg;
                            // This call resolves to the overload with an EmailItemWorker out
                            // parameter, so the map entry is cast to that type. The table name is
                            // "Msg", as in the other SetFields overload.
                            GetEmbeddedAttachment(strEmbeddedMsgId, "Msg", out objMsg);
                            p_attachment.EmbeddedMessage = objMsg;
                            // The name is chosen in this order: S3707, then S3704, then S3001.
                            // Each is tried only while the name is still empty, and each one found
                            // is written to both the field and the Attachment.
                            if (m_strAttachmentFileName == null || m_strAttachmentFileName == "")
                            {
                                if (p_dictColVal.ContainsKey("S3704"))
                                {
                                    lstValue = p_dictColVal["S3704"];
                                    if (lstValue != null && lstValue[0] != null)
                                    {
                                        p_attachment.FileName = this.m_strAttachmentFileName = lstValue[0].ToString();
                                    }
                                }

                                if (string.IsNullOrEmpty(m_strAttachmentFileName))
                                {
                                    if (p_dictColVal.ContainsKey("S3001"))
                                    {
                                        lstValue = p_dictColVal["S3001"];
                                        if (lstValue != null && lstValue[0] != null)
                                        {
                                            p_attachment.FileName = this.m_strAttachmentFileName = lstValue[0].ToString();
                                        }
                                    }
                                }
                            }

                            // If the Attachment's FileName is still empty, it is copied from the
                            // field. This covers a name that was set on this object only.
                            if (string.IsNullOrEmpty(p_attachment.FileName)) p_attachment.FileName = this.m_strAttachmentFileName;

                            try
                            {
                                // If the name is still empty, it becomes the embedded mail's
                                // subject with NUL characters turned into spaces; an empty subject
                                // is in turn filled from the name. A null objMsg or m_oMail makes
                                // the first access throw, and the catch then skips every line
                                // below, including the ".eml" extension and the dates.
                                if (string.IsNullOrEmpty(p_attachment.FileName)) p_attachment.FileName = objMsg.m_oMail.Subject.Replace('\0', ' ');

                                if (string.IsNullOrEmpty(objMsg.m_oMail.Subject)) objMsg.m_oMail.Subject = m_strAttachmentFileName;
                                // The extension is forced to ".eml" for an embedded message,
                                // whatever S3703 held, as long as the lines above did not throw.
                                p_attachment.Extension = ".eml";
                                // The file time is parsed as in the other overload. The extension
                                // is already set at this point, so an empty propDate skips only
                                // the two times.
                                objMsg.m_oMail.SentOn = DateTime.FromFileTime(Int64.Parse(propDate));
                                objMsg.m_oMail.ReceivedDateTime = DateTime.FromFileTime(Int64.Parse(propDate));
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                else
                {
                    // In this overload the N3701 bytes go only to the Attachment, not to
                    // m_btAttachmentData. The test still uses the field, which F3701 extraction
                    // fills together with AsArray.
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            ArrayList lstValue = p_dictColVal["N3701"];
                            if (lstValue != null && lstValue[0] != null)
                            {
                                if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    p_attachment.AsArray = (byte[])lstValue[0];
                                else
                                    p_attachment.AsArray = EdbHelper.HexStringToByteArray(lstValue[0].ToString());
                            }
                        }
                    }

                    // An extension missing from S3703 is taken from the file name; for example
                    // "report.pdf" gives ".pdf". A name without a dot gives an empty string.
                    if (string.IsNullOrEmpty(p_attachment.Extension) && !string.IsNullOrEmpty(p_attachment.FileName))
                    {
                        p_attachment.Extension = System.IO.Path.GetExtension(p_attachment.FileName);
                    }
                }
                boolRetVal = true;
            }
            catch (Exception expDate2)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.StackTrace);
            }

            return boolRetVal;
        }

        #region 2013 RECORD CHANGE
        /// <summary>
        /// Handles the layout whose columns have readable names: Content, AttachmentMethod, Size,
        /// Name, ContentId and SubobjectsBlob; any other column is ignored. There is no step after
        /// the loop here. The bytes come straight from Content, and embedded objects are resolved
        /// inside the SubobjectsBlob case, which parses the blob for record ids and looks each one
        /// up in the mailbox's Attachment_ table.
        /// </summary>
        internal bool SetFields_2013(ref Dictionary<string, ArrayList> p_dictColVal, string p_strMailboxID, out Attachment p_attachment)
        {
            bool boolRetVal = false;
            p_attachment = new Attachment();
            string propDate = "";
            try
            {
                foreach (string strName in p_dictColVal.Keys)
                {
                    if (m_appVariables.isStopEventRaised) return false;

                    ArrayList lstValue = p_dictColVal[strName];
                    try
                    {
                        if (lstValue != null && lstValue[0] != null)
                        {
                            switch (strName)
                            {
                                case "Content":
                                {
                                    if (lstValue[0] != null)
                                    {
                                        // Content may be raw bytes or a hex string. Either way it
                                        // becomes AsArray directly, and nothing is stored in
                                        // m_btAttachmentData.
                                        if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            p_attachment.AsArray = (byte[])lstValue[0];
                                        else
                                            p_attachment.AsArray = EdbHelper.HexStringToByteArray(lstValue[0].ToString());
                                    }
                                    break;
                                }
                                case "AttachmentMethod":
                                {
                                    if (lstValue[0] != null)
                                    {
                                        if (lstValue[0].ToString() == "5")
                                        {
                                            this.IsEmbedded = true;
                                        }
                                    }
                                    break;
                                }
                                case "Size":
                                {
                                    // Convert.ToInt32 throws on text that is not an integer or
                                    // lies outside the Int32 range. The inner catch logs it and
                                    // FileSize stays 0.
                                    p_attachment.FileSize = Convert.ToInt32(lstValue[0].ToString());
                                    break;
                                }
                                case "Name":
                                {
                                    p_attachment.FileName = this.m_strAttachmentFileName = lstValue[0].ToString();
                                    break;
                                }
                                case "ContentId":
                                {
                                    // The ContentId column is stored into ContentID. A non-empty
                                    // content id marks the attachment hidden.
                                    p_attachment.ContentID = this.m_strContentId = lstValue[0].ToString();
                                    p_attachment.Hidden = this.IsHidden = !string.IsNullOrEmpty(this.m_strContentId);
                                    break;
                                }
                                case "SubobjectsBlob":
                                {
                                    ArrayList lstColumnValue = null;
                                    string[] attachID = null;
                                    try
                                    {
                                        lstColumnValue = p_dictColVal["SubobjectsBlob"];

                                        if (lstColumnValue[0] != null)
                                        {
                                            string subObjectString = string.Empty;
                                            // This test compares the value's own text, not its
                                            // type name. A byte array's ToString returns its type
                                            // name, so bytes are still found and hex-encoded as in
                                            // the F3701 cases.
                                            if (lstColumnValue[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                                subObjectString = BitConverter.ToString((byte[])lstColumnValue[0]).Replace("-", "");
                                            else
                                                subObjectString = lstColumnValue[0].ToString();

                                            attachID = null;
                                            // Finding the ids of the embeded objects in byte array
                                            if (!string.IsNullOrEmpty(subObjectString))
                                                GetAttachmentIds_2013(subObjectString, out attachID);

                                            if (attachID != null)
                                            {
                                                for (int subjectIndex = 0; subjectIndex < attachID.Length; subjectIndex++)
                                                {
                                                    EmailItemWorker oEmbeddedObject = null;

                                                    // Each id is looked up in this mailbox's
                                                    // "Attachment_" table, and the mailbox id is also
                                                    // part of the message-map key. Every pass overwrites
                                                    // EmbeddedMessage, so with several ids the
                                                    // Attachment keeps only the last result, which may
                                                    // be null.
                                                    GetEmbeddedAttachment_2013(attachID[subjectIndex], p_strMailboxID, "Attachment_" + p_strMailboxID, out oEmbeddedObject);
                                                    p_attachment.IsEmbeded = true;
                                                    p_attachment.EmbeddedMessage = oEmbeddedObject;
                                                    if (oEmbeddedObject != null && oEmbeddedObject.m_oMail != null && oEmbeddedObject.m_oMail.Size == 0)
                                                    {
                                                        oEmbeddedObject.m_oMail.Size = p_attachment.FileSize;
                                                    }
                                                    // FileName is copied from the field, which holds the
                                                    // Name column only if that key came earlier in the
                                                    // enumeration. If Name comes later, its case sets
                                                    // both values again.
                                                    p_attachment.FileName = m_strAttachmentFileName;
                                                }
                                            }

                                        }
                                    }
                                    catch (Exception expEmbeddedAttach)
                                    {
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(expEmbeddedAttach.Message);
                                        EdbEngine.ObjectHolder.m_objLogFile.Error(expEmbeddedAttach.StackTrace);
                                    }
                                    finally
                                    {
                                        lstColumnValue = null;
                                        attachID = null;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex2.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex2.StackTrace.ToString());
                    }
                }
                boolRetVal = true;
            }
            catch (Exception expDate2)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.StackTrace);
            }

            return boolRetVal;
        }
        #endregion

        /// <summary>
        /// This function gets an EdbMessage based on the Message Id.
        /// </summary>
        /// <param name="p_strId"></param>
        /// <param name="p_strAttachmentTable"></param>
        /// <param name="p_objMsg"></param>
        /// <returns></returns>
        private bool GetEmbeddedAttachment(string p_strId, string p_strAttachmentTable, out EdbMessage p_objMsg)
        {
            // Looks up an embedded message id in the shared message map. If the id is not there, a
            // placeholder enum value is stored under it, EdbTable.FindRecord runs on the given
            // table, and the entry is read back, cast to EdbMessage and removed. If the id is
            // already present, its entry is taken and removed without a lookup. Either way the
            // entry is used up, so a second call for the same id searches again.
            bool boolRetVal = false;
            string strMessageType = null;

            p_objMsg = null;
            try
            {
                // A raised stop flag returns false with a null message before the map is touched.
                if (m_appVariables.isStopEventRaised) return false;
                if (!m_appVariables.m_hshMessageMap.Contains(p_strId))
                {
                    MsgParam objParam = new MsgParam();
                    objParam.boolIsPartial = false;
                    try
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The placeholder goes under the bare id before FindRecord runs. The
                            // code after the search expects this entry to hold the recovered
                            // EdbMessage by then.
                            m_appVariables.m_hshMessageMap.Add(p_strId, enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ);
                        }
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Find Record for Embedded Attachments");
                        #region Type 1-2
                        // strType is passed by ref, so whatever FindRecord leaves in it stays in
                        // this object's field and is used by later lookups on the same attachment.
                        // An empty type first defaults to "IPM.Note".
                        if (strType == null || strType == "")
                            strType = "IPM.Note";
                        boolRetVal = EdbTable.FindRecord(p_strAttachmentTable, p_strId, ref objParam, ref strType, m_appVariables);
                        #endregion

                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            // The entry is taken only when FindRecord reported success and the id
                            // is still present. If the entry is not an EdbMessage, the cast throws
                            // and the empty catch swallows it. The output then stays null while
                            // the result from FindRecord is still returned.
                            if (boolRetVal && m_appVariables.m_hshMessageMap.Contains(p_strId))
                            {
                                p_objMsg = (EdbMessage)m_appVariables.m_hshMessageMap[p_strId];
                                m_appVariables.m_hshMessageMap.Remove(p_strId);
                                boolRetVal = true;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    // An id that was already mapped is handed out and removed without a lookup,
                    // and its value is cast to EdbMessage.
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        p_objMsg = (EdbMessage)m_appVariables.m_hshMessageMap[p_strId];
                        m_appVariables.m_hshMessageMap.Remove(p_strId);
                    }
                    boolRetVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }
        #region 2013 RECORD CHANGE
        internal bool GetEmbeddedAttachment_2013(string p_strId, string p_mailBoxId, string p_strAttachmentTable, out EmailItemWorker p_emailItemWorker)
        {
            // Uses the same map pattern as the other embedded lookups, but the map key is the
            // record id followed by the mailbox id, while FindRecord searches with the bare record
            // id. For example, id "A1" and mailbox "105" use the key "A1105". This method does not
            // check the stop flag.
            bool boolRetVal = false;
            p_emailItemWorker = null;
            try
            {
                if (!m_appVariables.m_hshMessageMap.Contains(p_strId + p_mailBoxId))
                {
                    MsgParam objParam = new MsgParam();
                    objParam.boolIsPartial = false;
                    try
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap[p_strId + p_mailBoxId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }

                        if (strType == null || strType == "")
                            strType = "IPM.Note";
                        // The type defaults to "IPM.Note" when empty and is passed by ref, so a
                        // value changed by FindRecord stays in the field for later lookups.
                        boolRetVal = EdbTable.FindRecord(p_strAttachmentTable, p_strId, ref objParam, ref strType, m_appVariables);
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            if (boolRetVal && m_appVariables.m_hshMessageMap.Contains(p_strId + p_mailBoxId))
                            {
                                p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strId + p_mailBoxId];
                                m_appVariables.m_hshMessageMap.Remove(p_strId + p_mailBoxId);
                                boolRetVal = true;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strId + p_mailBoxId];
                        m_appVariables.m_hshMessageMap.Remove(p_strId + p_mailBoxId);
                    }
                    boolRetVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }
        #endregion

        internal bool GetEmbeddedAttachment(string p_strId, string p_strAttachmentTable, out EmailItemWorker p_emailItemWorker)
        {
            // Works like the EdbMessage overload, with three differences: the entry is cast to
            // EmailItemWorker on the way out, the placeholder is written with the indexer instead
            // of Add, and there is no stop-flag check.
            bool boolRetVal = false;
            string strMessageType = null;

            p_emailItemWorker = null;
            try
            {
                if (!m_appVariables.m_hshMessageMap.Contains(p_strId))
                {
                    MsgParam objParam = new MsgParam();
                    objParam.boolIsPartial = false;
                    try
                    {
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            m_appVariables.m_hshMessageMap[p_strId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
                        }
                        EdbEngine.ObjectHolder.m_objLogFile.Info("Find Record for Embedded Attachments");
                        #region Type 1-2
                        if (strType == null || strType == "")
                            strType = "IPM.Note";
                        boolRetVal = EdbTable.FindRecord(p_strAttachmentTable, p_strId, ref objParam, ref strType, m_appVariables);
                        #endregion
                        lock (m_appVariables.lock_hshMessageMap)
                        {
                            if (boolRetVal && m_appVariables.m_hshMessageMap.Contains(p_strId))
                            {
                                p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strId];
                                m_appVariables.m_hshMessageMap.Remove(p_strId);
                                boolRetVal = true;
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    lock (m_appVariables.lock_hshMessageMap)
                    {
                        p_emailItemWorker = (EmailItemWorker)m_appVariables.m_hshMessageMap[p_strId];
                        m_appVariables.m_hshMessageMap.Remove(p_strId);
                    }
                    boolRetVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Method sets attachment object fields for the 2010 record layout.
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_objTable"></param>
        /// <returns></returns>
        internal bool SetFields_2010(ref Dictionary<string, ArrayList> p_dictColVal, EdbTable p_objTable)
        {
            // Reads the 2010 record layout. Here the name comes from S3001, the id from Q674a, the
            // message type from S1a and the date from T39, and every key and value is logged at
            // Info level. After the loop it follows the same embedded-or-data split as SetFields,
            // except that the embedded message is looked up in the table the record came from.
            bool boolRetVal = false;
            F3701 f3701 = null;
            EdbEngine.ObjectHolder.m_objLogFile.Info("In Set attachment fields");
            string propDate = "";
            try
            {
                foreach (string strName in p_dictColVal.Keys)
                {
                    ArrayList lstValue = p_dictColVal[strName];
                    try
                    {
                        if (lstValue != null && lstValue[0] != null)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Key " + strName);
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Value " + lstValue[0]);

                            // // Set all the attachment attributes.
                            switch (strName)
                            {
                                case "B7fff":
                                    try
                                    {
                                        if (lstValue[0].ToString() == "True")
                                            AttachmentContactPhoto = true;
                                    }
                                    catch (Exception) { }
                                    break;

                                case "S3001":
                                    m_strAttachmentFileName = lstValue[0].ToString();
                                    break;

                                case "Q674a":
                                    this.m_strAttachmentId = lstValue[0].ToString();
                                    break;

                                case "S3703":
                                    this.m_strExtention = lstValue[0].ToString();
                                    break;

                                case "S3712":

                                    this.m_strContentId = lstValue[0].ToString();
                                    if (this.m_strContentId != null && this.m_strContentId != "")
                                        IsHidden = true;
                                    else
                                        IsHidden = false;
                                    break;

                                case "S1a":
                                    // The S1a value replaces strType, which the embedded lookup
                                    // after the loop passes to FindRecord instead of the
                                    // "IPM.Note" default.
                                    strType = lstValue[0].ToString();
                                    break;

                                case "T39":
                                    propDate = lstValue[0].ToString();
                                    break;
                                default:
                                    break;
                            }

                        }
                        else
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                // // Check if it is an embedded email message.
                // // If yes, read the embeded email message details object in an EdbMessage object for this attachment.
                if (this.IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        ArrayList lstValue = p_dictColVal["N67b0"];
                        if (lstValue != null && lstValue[0] != null)
                        {
                            string strEmbeddedMsgId = lstValue[0].ToString();
                            EdbMessage objMsg;
                            // The table name comes from p_objTable, so the embedded record is
                            // searched in the same table as the attachment record.
                            GetEmbeddedAttachment(strEmbeddedMsgId, p_objTable.m_strTableName, out objMsg);
                            Message = objMsg;

                            // Unlike SetFields, the subject is overwritten by the attachment name
                            // every time, even when the name is empty.
                            Message.strSubject = m_strAttachmentFileName;
                            try
                            {
                                Message.SentOn = DateTime.FromFileTime(Int64.Parse(propDate));
                                Message.ReceivedTime = DateTime.FromFileTime(Int64.Parse(propDate));
                            }
                            catch
                            {

                            }
                            if (objMsg != null)
                            {
                                EdbAttachment objAtt = this;
                                // The attachment is recorded in the shared embedded-attachment map
                                // under the Q674a id, as in SetFields, overwriting any earlier
                                // entry with that id.
                                m_appVariables.m_hshEmbeddedAttachment[m_strAttachmentId] = objAtt;
                            }
                        }
                    }
                }
                else
                {
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            ArrayList lstValue = p_dictColVal["N3701"];
                            if (lstValue != null && lstValue[0] != null)
                            {
                                if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    m_btAttachmentData = (byte[])lstValue[0];
                                else
                                    m_btAttachmentData = EdbHelper.HexStringToByteArray(lstValue[0].ToString());
                            }
                        }
                    }
                }
                boolRetVal = true;
            }
            catch (Exception expDate2)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.StackTrace);
            }
            // The final name is logged whether or not the method succeeded.
            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment name " + this.m_strAttachmentFileName);
            return boolRetVal;
        }

        /// <summary>
        /// Method sets attachment object fields for the 2010 record layout.
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_objTable"></param>
        /// <param name="p_attachment">Attachment object.</param>
        /// <returns></returns>
        internal bool SetFields_2010(ref Dictionary<string, ArrayList> p_dictColVal, EdbTable p_objTable, out Attachment p_attachment)
        {
            // Does the same as the 2010 overload above, and also fills an Attachment, checks the
            // stop flag before each column, and reads an Le08 size column. In the embedded case it
            // stores the finished Attachment in the shared attachment map under the attachment id.
            // That is the map the static GetAttachment methods read after their FindRecord calls.
            bool boolRetVal = false;
            F3701 f3701 = null;
            p_attachment = new Attachment();
            EdbEngine.ObjectHolder.m_objLogFile.Info("In Set attachment fields");
            string propDate = "";
            try
            {
                foreach (string strName in p_dictColVal.Keys)
                {

                    if (m_appVariables.isStopEventRaised) return false;
                    ArrayList lstValue = p_dictColVal[strName];
                    try
                    {
                        if (lstValue != null && lstValue[0] != null)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Key " + strName);
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment Value " + lstValue[0]);

                            // // Set all the attachment attributes.
                            switch (strName)
                            {
                                case "B7fff":
                                    try
                                    {
                                        if (lstValue[0].ToString() == "True")
                                            p_attachment.AttachmentContactPhoto = AttachmentContactPhoto = true;
                                    }
                                    catch (Exception) { }
                                    break;

                                case "S3001":
                                    p_attachment.FileName = m_strAttachmentFileName = lstValue[0].ToString();
                                    break;

                                case "Q674a":

                                    this.m_strAttachmentId = lstValue[0].ToString();
                                    try
                                    {
                                        p_attachment.AttachmentLinkID = int.Parse(this.m_strAttachmentId);
                                    }
                                    catch
                                    {
                                    }
                                    break;

                                case "S3703":
                                    p_attachment.Extension = m_strExtention = lstValue[0].ToString();
                                    break;

                                case "S3712":

                                    p_attachment.ContentID = m_strContentId = lstValue[0].ToString();
                                    if (m_strContentId != null && m_strContentId != "")
                                        p_attachment.Hidden = IsHidden = true;
                                    else
                                        p_attachment.Hidden = IsHidden = false;
                                    break;

                                case "S1a":
                                    strType = lstValue[0].ToString();
                                    break;

                                case "T39":
                                    propDate = lstValue[0].ToString();
                                    break;

                                case "Le08":
                                    {
                                        try
                                        {
                                            if (lstValue[0] != null)
                                                p_attachment.FileSize = Convert.ToInt32(lstValue[0].ToString());
                                        }
                                        catch
                                        {

                                        }
                                        break;
                                    }
                                default:
                                    break;
                            }

                        }
                        else
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
                    }
                }

                // // Check if it is an embedded email message.
                // // If yes, read the embeded email message details object in an EdbMessage object for this attachment.
                if (this.IsEmbedded)
                {
                    if (p_dictColVal.ContainsKey("N67b0"))
                    {
                        ArrayList lstValue = p_dictColVal["N67b0"];
                        if (lstValue != null && lstValue[0] != null)
                        {
                            string strEmbeddedMsgId = lstValue[0].ToString();
                            EmailItemWorker objMsg;
                            GetEmbeddedAttachment(strEmbeddedMsgId, p_objTable.m_strTableName, out objMsg);
                            // IsEmbeded on the Attachment is set whenever an N67b0 id is present,
                            // even when the lookup returns null.
                            p_attachment.IsEmbeded = true;
                            p_attachment.EmbeddedMessage = objMsg;
                            if (objMsg != null && objMsg.m_oMail != null && objMsg.m_oMail.Size == 0)
                            {
                                // An embedded mail of size 0 takes the Le08 size, which the loop
                                // has already read by this point; if there was no Le08 column, it
                                // takes 0.
                                objMsg.m_oMail.Size = p_attachment.FileSize;
                            }
                            // FileName is overwritten by the field even when the field is empty.
                            // The try below then falls back to the mail subject.
                            p_attachment.FileName = m_strAttachmentFileName;
                            try
                            {
                                // A null objMsg throws at the first m_oMail access. The catch then
                                // skips the subject and both times, but not the map entry written
                                // below.
                                if (string.IsNullOrEmpty(p_attachment.FileName)) p_attachment.FileName = objMsg.m_oMail.Subject.Replace('\0', ' ');
                                if (string.IsNullOrEmpty(objMsg.m_oMail.Subject)) objMsg.m_oMail.Subject = m_strAttachmentFileName;
                                objMsg.m_oMail.SentOn = DateTime.FromFileTime(Int64.Parse(propDate));
                                objMsg.m_oMail.ReceivedDateTime = DateTime.FromFileTime(Int64.Parse(propDate));
                            }
                            catch
                            {

                            }
                            // The Attachment is stored under m_strAttachmentId, inside the
                            // attachment map's lock. GetAttachment looks up that same id in this
                            // map after its FindRecord call returns.
                            lock (m_appVariables.lock_hshAttachmentMap)
                            {
                                m_appVariables.m_hshAttachmentMap[m_strAttachmentId] = p_attachment;
                            }
                        }
                    }
                }
                else
                {
                    if (m_btAttachmentData == null)
                    {
                        if (p_dictColVal.ContainsKey("N3701"))
                        {
                            ArrayList lstValue = p_dictColVal["N3701"];
                            if (lstValue != null && lstValue[0] != null)
                            {
                                if (lstValue[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                    p_attachment.AsArray = (byte[])lstValue[0];
                                else
                                    p_attachment.AsArray = EdbHelper.HexStringToByteArray(lstValue[0].ToString());
                            }
                        }
                    }
                }
                boolRetVal = true;
            }
            catch (Exception expDate2)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(expDate2.StackTrace);
            }
            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment name " + this.m_strAttachmentFileName);
            return boolRetVal;
        }


        /// <summary>
        /// This function gets an attachment object based on the attachment id.
        /// </summary>
        /// <param name="p_strAttachmentId"></param>
        /// <param name="p_blIsPartial"></param>
        /// <param name="p_strAttachmentTable"></param>
        /// <param name="p_objAttachment"></param>
        /// <returns></returns>
        internal static bool GetAttachment(string p_strAttachmentId, bool p_blIsPartial, string p_strAttachmentTable, out EdbAttachment p_objAttachment)
        {
            bool boolRetVal = false;
            p_objAttachment = null;

            string strMessageType = null;
            return boolRetVal;
        }

        /// <summary>
        /// This function gets an attachment object based on the attachment id for 2013.
        /// </summary>
        /// <param name="p_strAttachmentId"></param>
        /// <param name="p_mailBoxId"></param>
        /// <param name="p_blIsPartial"></param>
        /// <param name="p_strAttachmentTable"></param>
        /// <param name="p_Attachment"></param>
        /// <param name="m_appVariables"></param>
        /// <returns></returns>
        internal static bool GetAttachment_2013(string p_strAttachmentId, string p_mailBoxId, bool p_blIsPartial, string p_strAttachmentTable, out Attachment p_Attachment, EdbEngine.ApplicationVariables m_appVariables)
        {
            // Fetches a 2013-layout attachment by id and mailbox. The map key is the id followed
            // by the mailbox id, while FindRecord searches the given table with the bare id. The
            // found Attachment is taken from the shared attachment map and removed. If the key is
            // already in the map before the search, nothing is read and the method returns false
            // with a null attachment.
            bool boolRetVal = false;
            p_Attachment = null;

            string strMessageType = null;
            try
            {
                #region Type 1-2
                if (!m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId + p_mailBoxId))
                {
                    MsgParam objParam = new MsgParam();
                    objParam.boolIsPartial = p_blIsPartial;
                    try
                    {
                        //Search in Attachment_?? table
                        boolRetVal = EdbTable.FindRecord(p_strAttachmentTable, p_strAttachmentId, ref objParam, ref strMessageType, m_appVariables);
                        //Found
                        if (boolRetVal && m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId + p_mailBoxId))
                        {
                            lock (m_appVariables.lock_hshAttachmentMap)
                            {
                                p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId + p_mailBoxId];
                                m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId + p_mailBoxId);
                            }
                            boolRetVal = true;
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // FileSize is set from the data length whenever there is data, replacing any
                    // size read from a column.
                    if (p_Attachment != null && p_Attachment.AsArray != null)
                        p_Attachment.FileSize = p_Attachment.AsArray.Length;
                }
                #endregion
            }
            catch (Exception ex)
            {
                boolRetVal = false;
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                // The finally clears the shared embedded-attachment map on every exit, including
                // failed or skipped lookups, so nothing added to it during this call carries over
                // to the next.
                if (m_appVariables.m_hshEmbeddedAttachment.Count > 0)
                    m_appVariables.m_hshEmbeddedAttachment.Clear();
            }
            return boolRetVal;
        }
        /// <summary>
        /// This function gets an attachment object based on the attachment id.
        /// </summary>
        /// <param name="p_strAttachmentId"></param>
        /// <param name="p_blIsPartial"></param>
        /// <param name="p_strAttachmentTable"></param>
        /// <param name="p_Attachment"></param>
        /// <param name="m_appVariables"></param>
        /// <returns></returns>
        internal static bool GetAttachment(string p_strAttachmentId, bool p_blIsPartial, string p_strAttachmentTable, out Attachment p_Attachment, EdbEngine.ApplicationVariables m_appVariables)
        {
            // Gets an attachment by id, first from the shared attachment map and otherwise by
            // searching tables in turn; the entry it hands out is removed from the map. The first
            // search uses the caller's table when the page size is 16384 or 32768, otherwise
            // "1-23" or "1-24" if the table-name map lists them. If nothing is found by then,
            // "1-A" is tried last. FileSize is set from the data length at the end, and the
            // embedded-attachment map is cleared in the finally block.
            bool boolRetVal = false;
            p_Attachment = null;

            string strMessageType = null;
            try
            {
                #region Type 1-2
                if (!m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                {
                    MsgParam objParam = new MsgParam();
                    objParam.boolIsPartial = p_blIsPartial;
                    try
                    {
                        //Search in Attachment_?? table
                        if (m_appVariables.m_intPageSize == 16384 || m_appVariables.m_intPageSize == 32768)
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Error("Find Record for Attachments");
                            boolRetVal = EdbTable.FindRecord(p_strAttachmentTable, p_strAttachmentId, ref objParam, ref strMessageType, m_appVariables);
                        }
                        else if (m_appVariables.m_hshTabNameMap.Contains("1-23"))
                        {
                            boolRetVal = EdbTable.FindRecord("1-23", p_strAttachmentId, ref objParam, ref strMessageType, m_appVariables);
                        }
                        else if (m_appVariables.m_hshTabNameMap.Contains("1-24"))
                        {
                            boolRetVal = EdbTable.FindRecord("1-24", p_strAttachmentId, ref objParam, ref strMessageType, m_appVariables);
                        }
                        else
                        {
                            EdbEngine.ObjectHolder.m_objLogFile.Info("Niether 1-23 nor 1-24 present");
                        }

                        // The else branches bind to the inner if, so they run only when the first
                        // search succeeded. An id not in the attachment map is then sought in the
                        // embedded-attachment map, and after that by a second search in "1-24",
                        // even if "1-24" was the table just searched.
                        if (boolRetVal)
                            if (m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                            {
                                lock (m_appVariables.lock_hshAttachmentMap)
                                {
                                    p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                                    m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                                }
                                boolRetVal = true;
                            }
                            else if (m_appVariables.m_hshEmbeddedAttachment.Contains(p_strAttachmentId))
                            {
                                // An entry found in the embedded-attachment map is cast to
                                // Attachment, removed, and returned without another search.
                                p_Attachment = (Attachment)m_appVariables.m_hshEmbeddedAttachment[p_strAttachmentId];
                                m_appVariables.m_hshEmbeddedAttachment.Remove(p_strAttachmentId);
                                boolRetVal = true;
                            }
                            else
                            {
                                boolRetVal = EdbTable.FindRecord("1-24", p_strAttachmentId, ref objParam, ref strMessageType, m_appVariables);
                                lock (m_appVariables.lock_hshAttachmentMap)
                                {
                                    if (boolRetVal && m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                                    {
                                        p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                                        m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                                        boolRetVal = true;
                                    }
                                }
                            }
                    }
                    catch (Exception)
                    {
                    }

                    try
                    {
                        // "1-A" is searched whenever nothing before succeeded. That includes the
                        // case where the first search threw, because this try is separate from the
                        // one above.
                        if (!boolRetVal)
                        {
                            boolRetVal = EdbTable.FindRecord("1-A", p_strAttachmentId, ref objParam, ref strMessageType, m_appVariables);
                            lock (m_appVariables.lock_hshAttachmentMap)
                            {
                                if (boolRetVal && m_appVariables.m_hshAttachmentMap.Contains(p_strAttachmentId))
                                {
                                    p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                                    m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                                    boolRetVal = true;
                                }
                            }
                        }
                    }
                    catch (Exception)
                    { }
                }
                else
                {
                    // An entry already in the map is returned and removed without any search.
                    p_Attachment = (Attachment)m_appVariables.m_hshAttachmentMap[p_strAttachmentId];
                    m_appVariables.m_hshAttachmentMap.Remove(p_strAttachmentId);
                    boolRetVal = true;
                }
                #endregion
                // The data length replaces any column size here, for cached and freshly found
                // attachments alike.
                if (p_Attachment != null && p_Attachment.AsArray != null)
                    p_Attachment.FileSize = p_Attachment.AsArray.Length;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            finally
            {
                try
                {
                    if (m_appVariables.m_hshEmbeddedAttachment.Count > 0)
                        m_appVariables.m_hshEmbeddedAttachment.Clear();
                }
                catch { }
            }
            return boolRetVal;
        }

        /// <summary>
        /// this function extracts Attachments IDs from byte string and populates list of string
        /// </summary>
        /// <param name="p_subObjectsData">Subobject hex data</param>
        /// <param name="p_attachIDList">Attachments</param>
        /// <returns>true if done with creation. False when some end.</returns>
        public static bool GetAttachmentIds_2013(string p_subObjectsData, out string[] p_attachIDList)
        {
            // Parses a hex-encoded sub-object blob for the record ids of embedded objects. The
            // count comes from hex characters 4 and 5, and the first id is located from the first
            // "182" in the hex text. Each id is a 1-, 2- or 4-byte little-endian integer whose
            // width is the low four bits of the byte before it. Each number is turned into
            // upper-case hex and passed to EdbHelper.GetEdb2013RecordIndex. The result is true
            // only when at least one id was read without an exception.
            bool retStatus = false;

            int nNoOfEmbeded = 0;
            int subjectIndex = 0;

            byte[] aSubObjectData = null;
            string subObjectsIndicator = "182";
            int nextByteIndex = 0;
            int subObjectIndex = 0;

            p_attachIDList = null;
            try
            {
                if (!string.IsNullOrEmpty(p_subObjectsData))
                {
                    // The hex text is converted to bytes once. The reader works over those bytes,
                    // while positions are worked out from character indexes in the text.
                    aSubObjectData = EdbHelper.HexStringToByteArray(p_subObjectsData);
                    if (aSubObjectData != null)
                    {
                        System.IO.BinaryReader reader = new System.IO.BinaryReader(new MemoryStream(aSubObjectData));
                        // IndexOf counts hex characters, not bytes, and returns the first match
                        // anywhere in the text. The halving below turns that index into a byte
                        // index, rounding an odd one down.
                        subObjectIndex = p_subObjectsData.IndexOf(subObjectsIndicator);

                        if (subObjectIndex != -1)
                        {
                            // The count is the third byte of the blob, read as two hex characters;
                            // for example, text beginning "010003" gives 3. Substring throws on
                            // text shorter than six characters, and the catch logs it.
                            string subObjectIndicator = p_subObjectsData.Substring(4, 2);

                            // Finding the number of embeded object in byte array
                            nNoOfEmbeded = getNumberFromHexString(subObjectIndicator);

                            // The array is sized to the count before any id is read. If a later
                            // read fails, the out parameter holds this array with its unread slots
                            // null while the method returns false. A count of 0 gives an empty
                            // array and false.
                            p_attachIDList = new string[nNoOfEmbeded];

                            // bytes found processing
                            if (nNoOfEmbeded > 0)
                            {
                                // First Embedded Object
                                // set pointer to next('PR_ATTACHMENT_UNIQUE_ID' tag length) byte of subObjectsIndicator
                                reader.BaseStream.Position = (subObjectIndex / 2) + 1;
                                nextByteIndex = Convert.ToInt16(reader.ReadByte().ToString()) & 15;

                                subObjectIndex = getLocalPageKey(nextByteIndex, reader);
                                //Write embeded message ID
                                p_attachIDList[subjectIndex] = EdbHelper.GetEdb2013RecordIndex(subObjectIndex.ToString("X"), true);
                                subjectIndex++;

                                if (nNoOfEmbeded > 1)
                                {
                                    // Other embedded objects if exist
                                    while (subjectIndex != nNoOfEmbeded)
                                    {
                                        // Between ids the reader skips one byte, then one more
                                        // while subjectIndex is at most 127, or two more from 128
                                        // on, before reading the next width byte. Each later id is
                                        // therefore expected after a two- or three-byte gap.
                                        reader.BaseStream.Position += 1;
                                        if (subjectIndex <= 127)
                                            reader.BaseStream.Position += 1;
                                        else
                                            reader.BaseStream.Position += 2;

                                        nextByteIndex = Convert.ToInt16(reader.ReadByte().ToString()) & 15;

                                        subObjectIndex = getLocalPageKey(nextByteIndex, reader);
                                        //Write embeded message ID
                                        p_attachIDList[subjectIndex] = EdbHelper.GetEdb2013RecordIndex(subObjectIndex.ToString("X"), true);
                                        subjectIndex++;
                                    }
                                }

                                retStatus = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return retStatus;
        }

        /// <summary>
        /// Reads the next value from the reader with a width chosen by the indicator. An indicator
        /// of 1 reads an unsigned byte (0 to 255), 2 a signed little-endian 16-bit value, and 4 a
        /// signed 32-bit value. Any other indicator returns 0 without moving the stream. Reading
        /// past the end throws EndOfStreamException to the caller.
        /// </summary>
        private static int getLocalPageKey(int f_nextByteToReadIndicator, System.IO.BinaryReader f_binaryReader)
        {
            switch (f_nextByteToReadIndicator)
            {
                case 1:
                    return Convert.ToInt16(f_binaryReader.ReadByte().ToString());
                case 2:
                    return f_binaryReader.ReadInt16();
                case 4:
                    return f_binaryReader.ReadInt32();
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Converts a hex string to a number according to its byte length. One byte is parsed
        /// directly as hex; for example, "0A" gives 10. Two or four bytes are read by BitConverter
        /// in the machine's byte order. Any other length, or a null conversion result, gives 0.
        /// </summary>
        private static int getNumberFromHexString(string f_tempNo)
        {
            int nNoOfEmbeded = 0;
            byte[] bytes = EdbHelper.HexStringToByteArray(f_tempNo);
            if (bytes != null)
            {
                switch (bytes.Length)
                {
                    case 1:
                        {
                            nNoOfEmbeded = int.Parse(f_tempNo, System.Globalization.NumberStyles.HexNumber);
                            break;
                        }
                    case 2:
                        {
                            nNoOfEmbeded = BitConverter.ToInt16(bytes, 0);
                            break;
                        }
                    case 4:
                        {
                            nNoOfEmbeded = BitConverter.ToInt32(bytes, 0);
                            break;
                        }
                    default:
                        break;
                }
            }
            return nNoOfEmbeded;
        }
        /// <summary>
        /// This function gets attachment ids based on the attachment ids string.
        /// </summary>
        /// <param name="p_strN67b3"></param>
        /// <param name="p_strAttachmentIds"></param>
        /// <returns></returns>
        internal static bool GetAttachmentIds(string p_strN67b3, out string[] p_strAttachmentIds)
        {
            // Splits an id string into 24-character blocks and keeps the first 16 characters of
            // each. For example, a 48-character string gives two ids, from characters 0–15 and
            // 24–39. An empty string, or a length not divisible by 24, leaves the output null and
            // returns false. A null string throws, is logged, and also returns false.
            p_strAttachmentIds = null;
            int intAttachmentCount = 0;
            bool boolRetVal = false;
            try
            {
                if (p_strN67b3.Length % 24 == 0 && p_strN67b3.Length != 0)
                {
                    int startIndex = 0;
                    p_strAttachmentIds = new string[p_strN67b3.Length / 24];
                    intAttachmentCount = p_strN67b3.Length / 24;
                    for (int i = 0; i < intAttachmentCount; i++)
                    {
                        p_strAttachmentIds[i] = p_strN67b3.Substring(startIndex, 24);
                        p_strAttachmentIds[i] = p_strAttachmentIds[i].Substring(0, 16);
                        startIndex = startIndex + 24;
                    }
                    boolRetVal = true;
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolRetVal;
        }

        /// <summary>
        /// Writes m_btAttachmentData to a file named after the attachment in a temp2 folder under
        /// the current directory. It returns the full path, or an empty string when the name is
        /// empty, the path falls outside temp2, or the file cannot be opened.
        /// </summary>
        internal string CreateAttachmentFile()
        {
            string strFileToReturn = "";
            string strPathToSave = "";
            try
            {
                strPathToSave = System.Environment.CurrentDirectory + "\\temp2";
                if (m_strAttachmentFileName != "")
                {
                    // The base folder is normalised and given one trailing separator so the prefix
                    // test below matches only paths inside it. For example, "...\temp2\a.txt"
                    // passes while "...\temp2x\a.txt" does not.
                    string strBaseFolder = Path.GetFullPath(strPathToSave).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                    strPathToSave = Path.GetFullPath(strPathToSave + "\\" + this.m_strAttachmentFileName);
                    // A name such as "..\a.txt" resolves to the parent of temp2 and fails the
                    // prefix test. The method then logs and returns an empty string without
                    // creating a file. The comparison ignores case.
                    if (!strPathToSave.StartsWith(strBaseFolder, StringComparison.OrdinalIgnoreCase))
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error("Attachment file name does not resolve to a file inside the temp2 folder: " + this.m_strAttachmentFileName);
                        return strFileToReturn;
                    }
                    // FileMode.Create overwrites any existing file of the same name. The folder is
                    // not created here, so a missing temp2 makes the constructor throw, and the
                    // outer catch returns an empty string.
                    FileStream objFileStreamNew = new FileStream(@strPathToSave, System.IO.FileMode.Create);
                    BinaryWriter objBWout = new BinaryWriter(objFileStreamNew);
                    try
                    {
                        // A null data array makes Write throw ArgumentNullException, which the
                        // catch logs.
                        objBWout.Write(m_btAttachmentData);
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                    finally
                    {
                        objBWout.Close();
                        // The path is assigned in the finally, so it is returned even when the
                        // write failed and the file is empty or partial. Closing the writer also
                        // closes the underlying FileStream.
                        strFileToReturn = strPathToSave;
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return strFileToReturn;
        }
    }
}

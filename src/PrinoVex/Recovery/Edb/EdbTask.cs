/*
 * Turns one row of task columns read from an EDB table into a TaskItem held in m_oTaskItem, and
 * adds a summary row for it to a per-folder DataTable. The caller picks one of three
 * SetMessageTableFields variants. The first two switch on column names and parse each value's
 * text. The one ending in 2013 reads named columns and hands property blobs to SetProperties_2013,
 * which walks a packed list of typed properties. Each variant replaces m_oTaskItem, so one must
 * run before AddItemToGlobalHash, which reads m_oTaskItem and the ids stored on this object into a
 * table kept in the shared application variables.
 */
using System;
using System.Collections;
using System.Data;
using TORTEZA.Reader.Reader2;

using TORTEZA.SysMessagingItems;

namespace PrinoVex.Recovery.Edb
{
    /// <summary>
    /// Edb Task Item
    /// </summary>
    public class EdbTask
    {
        #region private variables
        /// <summary>
        /// Engine settings passed in by the constructor. The parsers read its page size to choose
        /// which recurrence and date columns count. SetProperties_2013 looks up mailboxes in it,
        /// and AddItemToGlobalHash keeps its per-folder DataTables in it.
        /// </summary>
        private EdbEngine.ApplicationVariables m_appVariables;

        /// <summary>
        /// The task being built. It stays null until a SetMessageTableFields variant runs. Each
        /// variant assigns a fresh TaskItem, so nothing set by an earlier call on the same instance
        /// carries over into it.
        /// </summary>
        public TORTEZA.SysMessagingItems.TaskItem m_oTaskItem;

        internal EdbEngine.EdbMessageOffset m_edbMessageOffset = null;
        /// <summary>
        /// Copied into every attachment offset record and, in the 2013 variant, into the TaskID
        /// when a MessageId column is present. The parsers only read it, so it has to be assigned
        /// before one of them is called.
        /// </summary>
        internal string m_messageID = null;
        /// <summary>
        /// Gets one AttachmentOffset per resolved attachment. It is recreated each time an
        /// attachment-id column is handled, so it only reflects the last such column processed.
        /// </summary>
        internal ArrayList m_attachOffsetList = null;
        /// <summary>
        /// Static, so every EdbTask instance in the process shares this one map.
        /// </summary>
        internal static Hashtable m_hshTaskMap = new Hashtable();

        /// <summary>
        /// Sized to the number of attachment ids found by the 2010 and 2013 variants.
        /// </summary>
        public EdbAttachment[] objTaskAttachment = null;

        #region appointment Variables
        /// <summary>
        /// Backing fields for the properties below. The parsers store some values here, such as
        /// status, ids, body, message class and recurrence, and write the rest straight onto
        /// m_oTaskItem, so a property here can be empty while the TaskItem holds the value.
        /// </summary>
        private DateTime m_StartDate;
        private string m_mailBoxID;
        private DateTime m_EndDate;
        private string m_strBillingInfo;
        private string m_strCategories;
        private string m_strCompany;
        private string m_strFlagRequest;
        private int m_iImportance;
        private string m_strMileage;
        private string m_strOwner;
        private EdbRecipient[] m_objTo = null;
        private EdbRecipient[] m_objCC = null;
        private EdbRecipient[] m_objBCC = null;
        private int m_iPercentComplete;
        private int m_iTaskStatus;
        private DateTime m_dueDate;
        private string m_strFolderId;
        private string m_strTaskId;
        private string m_strFrom;
        private string m_strSubject;
        private bool m_boolHasAttachment;
        private string m_strRTFBody;
        /// <summary>
        /// Raw body bytes from an N1013 column. They are either taken as-is or decoded from hex
        /// text. The field is internal so other engine code can read it directly.
        /// </summary>
        internal byte[] m_btMessageBody = null;
        private string m_strBody;
        private string m_strSentDate;
        private string m_strType;
        private string m_strStartDate;
        private string m_strDueDate;
        private string m_strRecurrence;
        private DateTime m_StartTime;
        private DateTime m_EndTime;
        #endregion

        #endregion

        #region Getter-Setters

        /// <summary>
        /// StartDate, EndDate, StartTime and EndTime have public setters. Every other property here
        /// can only be set from inside the assembly.
        /// </summary>
        public DateTime StartDate
        {
            get { return m_StartDate; }
            set { m_StartDate = value; }
        }

        public string strMailBoxID
        {
            get { return m_mailBoxID; }
            internal set { m_mailBoxID = value; }
        }
        public DateTime EndDate
        {
            get { return m_EndDate; }
            set { m_EndDate = value; }
        }
        public string BillingInformation
        {
            get { return m_strBillingInfo; }
            internal set { m_strBillingInfo = value; }
        }
        public string Categories
        {
            get { return m_strCategories; }
            internal set { m_strCategories = value; }
        }
        public string Companies
        {
            get { return m_strCompany; }
            internal set { m_strCompany = value; }
        }
        public string FlagRequest
        {
            get { return m_strFlagRequest; }
            internal set { m_strFlagRequest = value; }
        }
        /// <summary>
        /// Starts at 1 from the constructor. The parsers write m_oTaskItem.Importance and never
        /// this property, so the two can differ.
        /// </summary>
        public int Importance
        {
            get { return m_iImportance; }
            internal set { m_iImportance = value; }
        }
        public string Mileage
        {
            get { return m_strMileage; }
            internal set { m_strMileage = value; }
        }
        public string Owner
        {
            get { return m_strOwner; }
            internal set { m_strOwner = value; }
        }
        public EdbRecipient[] To
        {
            get { return m_objTo; }
            internal set { m_objTo = value; }
        }
        public EdbRecipient[] CC
        {
            get { return m_objCC; }
            internal set { m_objCC = value; }
        }
        public EdbRecipient[] BCC
        {
            get { return m_objBCC; }
            internal set { m_objBCC = value; }
        }
        public int PercentComplete
        {
            get { return m_iPercentComplete; }
            internal set { m_iPercentComplete = value; }
        }
        /// <summary>
        /// Holds the raw integer from the last status column parsed by the first two variants. This
        /// includes values outside 0 to 4 that match no Status.
        /// </summary>
        public int TaskStatus
        {
            get { return m_iTaskStatus; }
            internal set { m_iTaskStatus = value; }
        }
        public DateTime DueDate
        {
            get { return m_dueDate; }
            internal set { m_dueDate = value; }
        }
        /// <summary>
        /// Key that AddItemToGlobalHash uses to pick the folder's DataTable. It is set from the
        /// Q6748 column in the first two variants and must be non-null by the time that method
        /// runs.
        /// </summary>
        public string strFolderId
        {
            get { return m_strFolderId; }
            internal set { m_strFolderId = value; }
        }
        public string strTaskId
        {
            get { return m_strTaskId; }
            internal set { m_strTaskId = value; }
        }
        /// <summary>
        /// The first variant sets this from S42 and then resets it to null, so after that case it
        /// is null when SetDatatableValues copies it into the From cell.
        /// </summary>
        public string strFrom
        {
            get { return m_strFrom; }
            internal set { m_strFrom = value; }
        }
        public string strSubject
        {
            get { return m_strSubject; }
            internal set { m_strSubject = value; }
        }
        public bool boolHasAttachment
        {
            get { return m_boolHasAttachment; }
            internal set { m_boolHasAttachment = value; }
        }
        public string strRTFBody
        {
            get { return m_strRTFBody; }
            internal set { m_strRTFBody = value; }
        }
        public byte[] bytArrMessageBody
        {
            get { return m_btMessageBody; }
            internal set { m_btMessageBody = value; }
        }
        /// <summary>
        /// Besides holding the text, this is the test for the body fallback. When it is still null
        /// or empty after a column loop, the N1009 column is decoded into the RTF body. Because it
        /// is a field, a body from an earlier call on the same instance also counts.
        /// </summary>
        public string strBody
        {
            get { return m_strBody; }
            internal set { m_strBody = value; }
        }
        public string strSentDate
        {
            get { return m_strSentDate; }
            internal set { m_strSentDate = value; }
        }
        public string strType
        {
            get { return m_strType; }
            internal set { m_strType = value; }
        }
        public string strStartDate
        {
            get { return m_strStartDate; }
            internal set { m_strStartDate = value; }
        }
        public string strDueDate
        {
            get { return m_strDueDate; }
            internal set { m_strDueDate = value; }
        }
        /// <summary>
        /// Raw text of the recurrence column accepted last. In the first variant the page-size
        /// checks decide which columns may set it.
        /// </summary>
        public string Recurrence
        {
            get { return m_strRecurrence; }
            internal set { m_strRecurrence = value; }
        }

        public DateTime StartTime
        {
            get { return m_StartTime; }
            set { m_StartTime = value; }
        }

        public DateTime EndTime
        {
            get { return m_EndTime; }
            set { m_EndTime = value; }
        }
        #endregion
        /// <summary>
        /// Constructor.
        /// </summary> 
        /// <param name="p_appVariables">ApplicationVariables</param>
        internal EdbTask(EdbEngine.ApplicationVariables p_appVariables)
        {
            // m_oTaskItem stays null until a SetMessageTableFields variant runs. If
            // AddItemToGlobalHash is called first, SetDatatableValues throws on
            // m_oTaskItem.Subject; the exception is caught and logged and the call returns false.
            m_appVariables = null;
            m_oTaskItem = null;
            m_appVariables = p_appVariables;
            // Sets this object's Importance, not m_oTaskItem's, which the parsers fill separately
            // with an offset of one.
            this.Importance = 1;
        }

        /// <summary>
        /// Activity param column indormation
        /// </summary>
        /// <param name="colName"></param>
        /// <param name="p_dictColVal"></param>
        private void addColValues(string colName, ref System.Collections.Generic.Dictionary<string, ArrayList> p_dictColVal)
        {
            // Writes one column's first value, read as a Windows file time, to a CSV file named
            // after the column under the fixed directory in the path. For example, colName D8121
            // targets D8121.csv in that directory.
            ArrayList list = null;
            System.IO.StreamWriter w = null;
            // Creates the file empty when it does not exist yet, then closes the writer so the
            // append below can open it again.
            if (!System.IO.File.Exists(@"D:\Column  Information\" + colName + ".csv"))
            {
                // Create a new file 
                w = System.IO.File.CreateText(@"D:\Column  Information\" + colName + ".csv");
                w.Close();
            }

            // Appends an empty line and then the local date made by DateTime.FromFileTime. Nothing
            // is written if the column is missing or its first value is null. An empty list makes
            // list[0] throw, and non-numeric text makes long.Parse throw; neither is caught here.
            using (w = System.IO.File.AppendText(@"D:\Column  Information\" + colName + ".csv"))
            {
                if (p_dictColVal.TryGetValue(colName, out list))
                    if (list[0] != null)
                    {
                        w.WriteLine("");
                        string s = list[0].ToString();
                        DateTime date = DateTime.FromFileTime(long.Parse(s));
                        w.WriteLine(date.ToString());
                    }
                w.Close();
            }
        }

        
        /// <summary>
        /// Gets the column values
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_strTableName"></param>
        /// <returns></returns>
        internal bool SetMessageTableFields(ref System.Collections.Generic.Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            // Returns true once the column loop and the body fallback finish, even if single
            // columns failed, because those errors are caught per column. It returns false only
            // when something outside that per-column try throws, such as an empty N1009 list in
            // the fallback.
            bool boolReturn = false;
            try
            {
                // A new TaskItem per call, marked as a task through its IPM class type. Anything
                // on the previous m_oTaskItem is dropped.
                m_oTaskItem = new TORTEZA.SysMessagingItems.TaskItem();
                m_oTaskItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.IPMTask;


                // Columns are handled in the dictionary's enumeration order. Several column names
                // feed the same property, for example three percent-complete columns and four
                // status columns. When more than one is present, the last one enumerated wins.
                foreach (string colName in p_dictColVal.Keys)
                {
                    ArrayList colVal = p_dictColVal[colName];
                    try
                    {
                        // Only the first element of each list is used. A null list or a null first
                        // value skips the column. An empty list makes colVal[0] throw, which the
                        // per-column catch logs as an error before the loop moves on.
                        if (colVal != null && colVal[0] != null)
                        {
                            switch (colName)
                            {
                                // Percent complete arrives as a fraction: "0.5" parses to 0.5 and
                                // times 100 gives 50. Results above 100 or below 0 are reset to 0,
                                // so "1.5" gives 150 and then 0. float.Parse uses the current
                                // culture, and a parse failure is swallowed, leaving any earlier
                                // value in place.
                                case "D8121":
                                    {
                                        string str = null;
                                        try
                                        {
                                            str = colVal[0].ToString();
                                            // The cast truncates toward zero, so "0.333" gives
                                            // 33.3 and then 33.
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(str)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;
                                // Same conversion and range reset as D8121, applied to a different
                                // column.
                                case "D8147":
                                    {
                                        try
                                        {
                                            string str = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(str)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;
                                // A third percent-complete column with the same conversion.
                                // Whichever of these three is enumerated last sets the result.
                                case "D815e":
                                    {
                                        try
                                        {
                                            string str = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(str)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete <0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;
                                // int.Parse runs outside the inner try, so non-integer text is
                                // caught by the per-column handler and logged as an error. The raw
                                // number is kept in TaskStatus. Values 0 to 4 map to Status
                                // values; any other number leaves m_oTaskItem.Status as it was.
                                case "L8120":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            // Example: a value of 2 gives Status.Completed and 3
                                            // gives WaitingOnOthers, while 7 matches no case and
                                            // sets nothing.
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;
                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;
                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;
                                // Same parsing and 0 to 4 mapping as L8120, taken from another
                                // column.
                                case "L8133":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;
                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;
                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;
                                // Same mapping again. Here the enum is named through the namespace
                                // import rather than fully qualified, which does not change the
                                // result.
                                case "L8146":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = Status.Completed;
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = Status.WaitingOnOthers;
                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;
                                // The fourth status column with the same mapping. When several
                                // status columns are present, the one enumerated last decides the
                                // Status.
                                case "L815d":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = Status.InProgress;
                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = Status.Completed;
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = Status.WaitingOnOthers;
                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = Status.Deferred;
                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;
                                    
                                    
                                // The stored importance is shifted up by one, so a raw 0 becomes
                                // 1, 1 becomes 2 and 2 becomes 3. A non-numeric value is logged at
                                // Info level and leaves the TaskItem's importance unchanged.
                                case "L26": // PidTagImportance :
                                    {
                                        try
                                        {
                                            m_oTaskItem.Importance = System.Convert.ToInt32(colVal[0].ToString());
                                            m_oTaskItem.Importance = m_oTaskItem.Importance + 1;
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                
                                // Each of these three keyword columns sets Categories to the
                                // value's text unchanged.
                                case "MS80db": // PidNameKeywords _2007 :
                                case "MS8008": // PidNameKeywords_1
                                case "MS8025": // PidNameKeywords_2010 :
                                    {
                                        m_oTaskItem.Categories = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Either contacts column sets Companies to the value's text.
                                case "MS813a": // PidNameContacts_2007 :
                                case "MS800c": // PidNameContacts :
                                    {
                                        m_oTaskItem.Companies = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Both columns set Owner. S801b can also set Owner when the page
                                // size is not 4096, so the result depends on which of them is
                                // enumerated last.
                                case "S8122":
                                case "S8037": // PidLidTaskOwner_Var1 :
                                    {
                                        m_oTaskItem.Owner = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Recipient text that starts with "0000" or is empty is skipped,
                                // and To, CC and BCC keep whatever the new TaskItem starts with.
                                // Otherwise EdbRecipient.GetRecepients splits the text into three
                                // strings through ref parameters. All three are assigned even if
                                // it leaves some of them null.
                                case "N67b4":
                                    {
                                        try
                                        {
                                            string toRecepient = null;
                                            string ccRecepient = null;
                                            string bccRecepient = null;
                                            string strRecipient = colVal[0].ToString();
                                            if (!strRecipient.StartsWith("0000")&&strRecipient!="")
                                            {
                                                EdbRecipient.GetRecepients(strRecipient, ref toRecepient, ref ccRecepient, ref bccRecepient);
                                                m_oTaskItem.To = toRecepient;
                                                m_oTaskItem.CC = ccRecepient;
                                                m_oTaskItem.BCC = bccRecepient;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // Recurrence columns are chosen by database page size. N8136,
                                // N818d and N818b only count when the page size is 4096, and
                                // N8017, N8172, N815b and N81ae only when it is 8192. Any other
                                // page size leaves Recurrence unset here. The text is stored on
                                // this object, not on m_oTaskItem.
                                case "N8136":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 4096)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // Another recurrence column that only counts on 4096-byte pages.
                                // The last accepted one enumerated wins.
                                case "N818d":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 4096)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // The third 4096-byte-page recurrence column, handled the same
                                // way.
                                case "N818b":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 4096)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;


                                // Recurrence column that only counts on 8192-byte pages. On
                                // 4096-byte pages it is ignored even when present.
                                case "N8017":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // Another 8192-byte-page recurrence column with the same handling.
                                case "N8172":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                   
                                // Another 8192-byte-page recurrence column. If several are
                                // present, the last one enumerated sets Recurrence.
                                case "N815b":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // The fourth 8192-byte-page recurrence column.
                                case "N81ae":
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 8192)
                                            {
                                                string strRecurrence = colVal[0].ToString();
                                                if (strRecurrence != null)
                                                    this.Recurrence = strRecurrence;

                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // Behaviour depends on page size. At 4096 the TaskItem gets this
                                // object's own BillingInformation property and ignores the column
                                // text. At any other size the column text goes to Owner instead.
                                case "S801b": // PidNameBillingInformation :
                                    {
                                        if (m_appVariables.m_intPageSize == 4096)
                                        {
                                            m_oTaskItem.BillingInformation = this.BillingInformation;
                                        }
                                        else
                                        {
                                            m_oTaskItem.Owner = colVal[0].ToString();
                                        }
                                    }
                                    break;
                                    
                                // Copies this object's BillingInformation and ignores the column
                                // value. The column only needs to be present with a non-null first
                                // value to trigger the copy.
                                case "S800b":
                                case "S808b":
                                    {
                                        m_oTaskItem.BillingInformation = this.BillingInformation;
                                    }
                                    break;
                                    
                                // The flag request is stored as text, unlike SetProperties_2013,
                                // which stores an integer in Flags.
                                case "S802a": // PidNameFlagRequest :
                                    {
                                        m_oTaskItem.FlagRequest = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Copies this object's Mileage property rather than the column
                                // text, as S816e does below.
                                case "S814a": // PidNameMileage :
                                    {
                                        m_oTaskItem.Mileage = this.Mileage;
                                    }
                                    break;
                                    
                                case "S816e": // PidNameMileage_2010 :
                                    {
                                        m_oTaskItem.Mileage = this.Mileage;
                                    }
                                    break;
                                    
                                // strFrom only holds the value long enough to copy it to the
                                // TaskItem and is then reset. As a result the From cell that
                                // SetDatatableValues writes does not receive this address.
                                case "S42": // PidTagSenderEmailAddress 
                                    {
                                        strFrom = colVal[0].ToString();
                                        m_oTaskItem.SenderEmailAddress = strFrom;
                                        strFrom = null;
                                    }
                                    break;
                                    
                                // Se1d and S70 both set Subject, so when both are present the one
                                // enumerated later wins.
                                case "Se1d": // PidTagNormalizedSubject :
                                    {
                                        m_oTaskItem.Subject = colVal[0].ToString();
                                    }
                                    break;
                                    
                                case "S70": // PidTagSubject :
                                    {
                                        m_oTaskItem.Subject = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Stored on this object because AddItemToGlobalHash uses it as the
                                // key for the folder's DataTable.
                                case "Q6748": // PidTagFolderId :
                                    {
                                        strFolderId = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Task id kept on this object. SetDatatableValues writes it to the
                                // Id cell.
                                case "N67b0":
                                    {
                                        strTaskId = colVal[0].ToString();
                                    }
                                    break;

                                // Only the exact lowercase text "true" sets the flag. "True" or
                                // any other text clears it.
                                case "Be1b":
                                    {
                                        if (colVal[0].ToString() == "true")
                                        {
                                            boolHasAttachment = true;
                                        }
                                        else
                                            boolHasAttachment = false;
                                    }
                                    break;

                                // The body may arrive as a byte array or as hex text, and hex text
                                // is converted with EdbHelper.HexStringToByteArray. The bytes are
                                // decoded as ASCII, so any byte above 127 becomes '?'. Because
                                // strBody is set here, the N1009 fallback after the loop is
                                // skipped.
                                case "N1013":
                                    {
                                        try
                                        {
                                            // The check compares the runtime type name, so only an
                                            // actual byte[] is cast. Any other value is passed
                                            // through ToString as hex text.
                                            if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                bytArrMessageBody = (byte[])colVal[0];
                                            }
                                            else
                                            {
                                                bytArrMessageBody = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                            }
                                            System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
                                            strBody = ascii.GetString(bytArrMessageBody);
                                            m_oTaskItem.Body = strBody;
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // A byte array is decoded as ASCII, and any other value is used
                                // through ToString. strBody is set either way, so a non-empty
                                // value here also suppresses the N1009 fallback.
                                case "S1000": // PidTagBody :
                                    {
                                        if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            byte[] btBody = (byte[])colVal[0];
                                            if (btBody != null)
                                            {
                                                System.Text.ASCIIEncoding _encoding = new System.Text.ASCIIEncoding();
                                                strBody = _encoding.GetString(btBody);
                                            }
                                        }
                                        else
                                            strBody = colVal[0].ToString();
                                        m_oTaskItem.Body = strBody;
                                    }
                                    break;

                                // The number is a Windows file time that DateTime.FromFileTime
                                // turns into local time. Non-numeric or negative values throw and
                                // are logged at Info level, and SentOn is left unset.
                                case "T39": // PidTagClientSubmitTime :
                                    {
                                        try
                                        {
                                            Int64 intTime = System.Convert.ToInt64(colVal[0].ToString());
                                            m_oTaskItem.SentOn = DateTime.FromFileTime(intTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // The message class is kept both here and on the TaskItem.
                                // SetDatatableValues writes the copy held here to the Type cell.
                                case "S1a": //PidTagMessageClass :
                                    {
                                        strType = colVal[0].ToString();
                                        m_oTaskItem.MessageClass = strType;
                                    }
                                    break;

                                // Three start-date columns share one handler. Empty text is
                                // skipped; otherwise the file time is converted as for T39. A
                                // failed parse is logged and leaves StartDate unset.
                                case "T811e":
                                case "T8144":
                                case "T81cd":
                                    {
                                        try
                                        {
                                            String startDate = colVal[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                this.m_oTaskItem.StartDate = DateTime.FromFileTime(long.Parse(startDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // Three due-date columns handled the same way as the start dates,
                                // writing DueDate instead.
                                case "T811f":
                                case "T8145":
                                case "T81cc":
                                    {
                                        try
                                        {
                                            String strDueDate = colVal[0].ToString();
                                            if (strDueDate != null && strDueDate != "")
                                            {
                                                this.m_oTaskItem.DueDate = DateTime.FromFileTime(long.Parse(strDueDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // Attachment ids are parsed from this column's text.
                                // GetAttachmentIds must return true with a non-null array before
                                // any attachment work starts. Only then are the TaskItem's
                                // attachment list and m_attachOffsetList replaced, so a failed
                                // parse keeps whatever they held.
                                case "N67b3": 
                                    {
                                        ArrayList colList = null;
                                        string strKeys = null;
                                        string[] attachIds = null;
                                        TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                                        try
                                        {
                                            colList = null;
                                            // This is the same list as colVal, fetched again by
                                            // name. Any exception in this block is swallowed, and
                                            // attachments added before it stay in place.
                                            colList = p_dictColVal["N67b3"];
                                            
                                            if (colList[0] != null)
                                            {
                                                strKeys = colList[0].ToString();
                                                attachIds = null;
                                                if (EdbAttachment.GetAttachmentIds(strKeys, out attachIds))
                                                {
                                                    if (attachIds != null)
                                                    {
                                                        m_oTaskItem.Attachments = new System.Collections.ArrayList();
                                                        m_attachOffsetList = new ArrayList();
                                                        // Each id is looked up in the same table as the
                                                        // message. A null result is logged and skipped, so
                                                        // the number of attachments can be lower than the
                                                        // number of ids. Each kept attachment gets an
                                                        // AttachmentID carrying only the id, plus an offset
                                                        // record that ties the table, id, m_messageID and
                                                        // file name together.
                                                        for (int kounter = 0; kounter < attachIds.Length; kounter++)
                                                        {
                                                            objAttachment = null;
                                                            EdbAttachment.GetAttachment(attachIds[kounter], false,
                                                        p_strTableName, out objAttachment, m_appVariables);
                                                            if (objAttachment != null)
                                                            {
                                                                objAttachment.Attachment_ID = new AttachmentID("", "", "", "", attachIds[kounter]);
                                                                m_oTaskItem.Attachments.Add(objAttachment);
                                                                EdbEngine.AttachmentOffset _attOffset = new EdbEngine.AttachmentOffset(p_strTableName, attachIds[kounter], m_messageID,objAttachment.FileName);
                                                                m_attachOffsetList.Add(_attOffset);
                                                            }
                                                            else
                                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    break;
                                    
                                    
                            }

                        }
                    }
                    catch (Exception ex)
                    {
                        // An error from one column is logged here, and the loop continues with the
                        // next column.
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                // Fallback for when neither N1013 nor S1000 produced text. N1009 is read as bytes
                // or hex text and passed to EdbHelper.lzfuDecoder. On success the result becomes
                // the RTF body; otherwise both bodies stay empty. Exceptions inside the try are
                // swallowed.
                if (strBody == null || strBody == "")
                {
                    ArrayList arrNBody = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        arrNBody = p_dictColVal["N1009"];
                        // This index runs outside the inner try, so an empty N1009 list throws
                        // here. The outer catch then logs it and the method returns false.
                        if (arrNBody[0] != null)
                        {
                            try
                            {
                                byte[] btBytes = null;
                                if (arrNBody[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    btBytes = (byte[])arrNBody[0];
                                }
                                else
                                    btBytes = EdbHelper.HexStringToByteArray(arrNBody[0].ToString());
                                string strRawBody;
                                if (EdbHelper.lzfuDecoder(btBytes, out strRawBody))
                                {
                                    m_oTaskItem.RTFBody = strRawBody;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }

                }
                // Reached even when single columns failed, because those failures are caught
                // inside the loop.
                boolReturn = true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Sets the column values
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_strTableName"></param>
        /// <returns></returns>
        internal bool SetMessageTableFields_2010(ref System.Collections.Generic.Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName)
        {
            // Same flow as SetMessageTableFields but with a different set of column names.
            // Recurrence has no page-size check, two extra date columns only count on 32768-byte
            // pages, and the N1009 fallback uses LzfuDecoderVersion2.
            bool boolReturn = false;
            try
            {
                // A new TaskItem per call, so nothing from an earlier parse on this instance
                // carries over into it.
                m_oTaskItem = new TORTEZA.SysMessagingItems.TaskItem();
                m_oTaskItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.IPMTask;


                // Columns are handled in enumeration order. Five percent-complete columns, four
                // status columns and several date columns overlap, so the last one enumerated for
                // each property wins.
                foreach (string colName in p_dictColVal.Keys)
                {
                    ArrayList colVal = p_dictColVal[colName];
                    try
                    {
                        if (colVal != null && colVal[0] != null)
                        {
                            switch (colName)
                            {
                                // Only the exact lowercase text "true" sets the flag; anything
                                // else clears it.
                                case "Be1b":
                                    {
                                        if (colVal[0].ToString() == "true")
                                        {
                                            boolHasAttachment = true;
                                        }
                                        else
                                            boolHasAttachment = false;

                                    }
                                    break;

                                // Five percent-complete columns share this conversion. The value
                                // is scaled by 100, truncated, and reset to 0 outside 0 to 100.
                                // For example "0.25" gives 25, and "-1" gives -100 and then 0.
                                // Parse failures are swallowed.
                                case "D808d":
                                    {
                                        try
                                        {
                                            string strPercentComplete = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(strPercentComplete)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;

                                // Same conversion as D808d, from another column.
                                case "D80cd":
                                    {
                                        try
                                        {
                                            string strPercentComplete = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(strPercentComplete)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;

                                // Same conversion again. Whichever percent column comes last in
                                // enumeration sets the value.
                                case "D8147":
                                    {
                                        try
                                        {
                                            string strPercentComplete = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(strPercentComplete)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;

                                // Same conversion as D808d.
                                case "D8121":
                                    {
                                        try
                                        {
                                            string strPercentComplete = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(strPercentComplete)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;

                                // The fifth percent-complete column, with the same scaling and
                                // range reset.
                                case "D8098":
                                    {
                                        try
                                        {
                                            string strPercentComplete = colVal[0].ToString();
                                            m_oTaskItem.PercentComplete = (int)((float.Parse(strPercentComplete)) * 100);
                                            if (m_oTaskItem.PercentComplete > 100 || m_oTaskItem.PercentComplete<0)
                                            {
                                                m_oTaskItem.PercentComplete = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    break;

                                // Four status columns map 0 to 4 onto Status in the same way as
                                // the first variant. The raw number stays in TaskStatus.
                                // Unparseable text throws before the inner try and is logged by
                                // the per-column catch.
                                case "L808b":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;

                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;
                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;
                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;

                                // Same status mapping from another column. A value outside 0 to 4
                                // leaves Status unchanged.
                                case "L8076":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;

                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;

                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;

                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;

                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;

                                // Same status mapping as L808b.
                                case "L80cb":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;

                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;

                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;

                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;

                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;

                                // The fourth status column. The last one enumerated decides the
                                // Status.
                                case "L8084":
                                    {
                                        TaskStatus = int.Parse(colVal[0].ToString());
                                        try
                                        {
                                            switch (TaskStatus)
                                            {
                                                case 0:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;

                                                    }
                                                    break;
                                                case 1:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;

                                                    }
                                                    break;
                                                case 2:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;

                                                    }
                                                    break;
                                                case 3:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;

                                                    }
                                                    break;
                                                case 4:
                                                    {
                                                        m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;

                                                    }
                                                    break;
                                            }

                                        }
                                        catch (Exception e)
                                        {
                                            
                                        }
                                    }
                                    break;

                                // Raw importance plus one: 0 becomes 1 and 2 becomes 3. A
                                // conversion error is logged and the previous value is kept.
                                case "L26": // PidTagImportance :
                                    {
                                        try
                                        {
                                            m_oTaskItem.Importance = System.Convert.ToInt32(colVal[0].ToString());
                                            m_oTaskItem.Importance = m_oTaskItem.Importance + 1;
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // Either keyword column sets Categories to its text.
                                case "MS8003": // PidNameKeywords_2010 :
                                case "MS800e": // PidNameKeywords :
                                    {
                                        m_oTaskItem.Categories = colVal[0].ToString();
                                    }
                                    break;

                                // The contacts column sets Companies to its text.
                                case "MS8007": //  PidNameContacts_2010 :
                                    {
                                        m_oTaskItem.Companies = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Decoded as in the first variant: the value is taken as bytes or
                                // hex text, read as ASCII, and stored in strBody and Body. In this
                                // variant it is the only column that sets strBody, so it is the
                                // only one that suppresses the N1009 fallback.
                                case "N1013":
                                    {
                                        string strhex = null;
                                        byte[] byteVal = null;
                                        System.Text.ASCIIEncoding ascii = null;
                                        try
                                        {
                                            if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                byteVal = (byte[])colVal[0];
                                            }
                                            else
                                            {
                                                // Text values are treated as hex and converted to
                                                // bytes before decoding.
                                                strhex = colVal[0].ToString();
                                                byteVal = EdbHelper.HexStringToByteArray(strhex);
                                            }
                                            ascii = new System.Text.ASCIIEncoding();
                                            strBody = ascii.GetString(byteVal);
                                            m_oTaskItem.Body = strBody;
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                case "N67b0":
                                    {
                                        strTaskId = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Handled like the first variant's attachment column, with one
                                // addition: objTaskAttachment is sized to the number of ids found.
                                // Missing attachments are logged and skipped, and any exception in
                                // the block is swallowed.
                                case "N67b3":
                                    {
                                        ArrayList colList = null;
                                        string strKeys = null;
                                        string[] attachIds = null;
                                        TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                                        try
                                        {
                                            colList = p_dictColVal["N67b3"];
                                            if (colList[0] != null)
                                            {
                                                strKeys = colList[0].ToString();
                                                attachIds = null;

                                                if (EdbAttachment.GetAttachmentIds(strKeys, out attachIds))
                                                {
                                                    if (attachIds != null)
                                                    {
                                                        m_oTaskItem.Attachments = new System.Collections.ArrayList();
                                                        objTaskAttachment = new EdbAttachment[attachIds.Length];
                                                        m_attachOffsetList = new ArrayList();
                                                        for (int kounter = 0; kounter < attachIds.Length; kounter++)
                                                        {
                                                            objAttachment = null;
                                                            EdbAttachment.GetAttachment(attachIds[kounter], false,
                                                        p_strTableName, out objAttachment, m_appVariables);
                                                            if (objAttachment != null)
                                                            {
                                                                objAttachment.Attachment_ID = new AttachmentID("", "", "", "", attachIds[kounter]);
                                                                m_oTaskItem.Attachments.Add(objAttachment);
                                                                EdbEngine.AttachmentOffset _attOffset = new EdbEngine.AttachmentOffset(p_strTableName, attachIds[kounter],m_messageID,objAttachment.FileName);
                                                                m_attachOffsetList.Add(_attOffset);
                                                            }
                                                            else
                                                                EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    break;
                                     
                                // Recipient text starting with "0000", or empty text, is skipped.
                                // Otherwise the three recipient strings from GetRecepients replace
                                // To, CC and BCC.
                                case "N67b4":
                                    {
                                        try
                                        {
                                            string toRecepient = null;
                                            string ccRecepient = null;
                                            string bccRecepient = null;
                                            string strRecipient = colVal[0].ToString();
                                            if (!strRecipient.StartsWith("0000") && strRecipient != "")
                                            {
                                                EdbRecipient.GetRecepients(strRecipient, ref toRecepient, ref ccRecepient, ref bccRecepient);
                                                m_oTaskItem.To = toRecepient;
                                                m_oTaskItem.CC = ccRecepient;
                                                m_oTaskItem.BCC = bccRecepient;
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // Both recurrence columns store their text on this object with no
                                // page-size check. When both are present, the one enumerated later
                                // wins.
                                case "N809d": //  PidLidTaskRecurrence :
                                    {
                                        try
                                        {
                                            this.Recurrence = colVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    break;

                                case "N80c4": // PidLidTaskRecurrenceAlt
                                    {
                                        try
                                        {
                                            this.Recurrence = colVal[0].ToString();
                                        }
                                        catch (Exception ex)
                                        {
                                        }
                                    }
                                    break;
                                    
                                // The folder id is stored on this object for AddItemToGlobalHash.
                                case "Q6748": // PidTagFolderId :
                                    {
                                        strFolderId = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // The message class goes to both this object and the TaskItem.
                                case "S1a": //PidTagMessageClass :
                                    {
                                        strType = colVal[0].ToString();
                                        m_oTaskItem.MessageClass = strType;
                                    }
                                    break;
                                    
                                // Copies this object's own BillingInformation rather than the
                                // column text. The column's presence alone triggers the copy.
                                case "S8006": // PidLidBillingInformation_2010 :
                                    {
                                        m_oTaskItem.BillingInformation = this.BillingInformation;
                                    }
                                    break;
                                    
                                // Unlike the first variant, the address is stored only on the
                                // TaskItem, and strFrom is left untouched.
                                case "S42": // PidTagSenderEmailAddress 
                                    {
                                        m_oTaskItem.SenderEmailAddress = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // S8016 and S801f both set Owner from the column text. The later
                                // one enumerated wins.
                                case "S8016": // PidLidTaskOwner_Var1_2010 :
                                    {
                                        m_oTaskItem.Owner = colVal[0].ToString();
                                    }
                                    break;
                                    
                                case "S801f": // PidTagOwner_Var1 :
                                    {
                                        m_oTaskItem.Owner = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Here mileage comes from the column text, whereas the first
                                // variant copies this object's Mileage property.
                                case "S8125": // PidLidMileage :
                                    {
                                        m_oTaskItem.Mileage = colVal[0].ToString();
                                    }
                                    break;
                                    
                                case "S8196": // PidLidMileage_2010 :
                                    {
                                        m_oTaskItem.Mileage = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Sets Body only. strBody is not touched, so the N1009 fallback
                                // can still run and set RTFBody alongside this text.
                                case "S1000": // PidTagBody :
                                    {
                                        if (colVal[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            byte[] btBodyOtherToRecipients = (byte[])colVal[0];
                                            System.Text.ASCIIEncoding _encoding = new System.Text.ASCIIEncoding();
                                            m_oTaskItem.Body = _encoding.GetString(btBodyOtherToRecipients);
                                        }
                                        else
                                            m_oTaskItem.Body = colVal[0].ToString();
                                    }
                                    break;
                                    
                                // Windows file time converted to local time. Bad values are logged
                                // at Info level and SentOn stays unset.
                                case "T39": // PidTagClientSubmitTime :
                                    {
                                        try
                                        {
                                            Int64 intTime = System.Convert.ToInt64(colVal[0].ToString());
                                            m_oTaskItem.SentOn = DateTime.FromFileTime(intTime);
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // Start date from a file time. Empty text is skipped, and parse
                                // errors are logged.
                                case "T8081": // PidLidTaskStartDate :
                                    {
                                        try
                                        {
                                            String startDate = colVal[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                this.m_oTaskItem.StartDate = DateTime.FromFileTime(long.Parse(startDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // Due date converted the same way as the start dates.
                                case "T8082": // PidLidTaskDueDate :
                                    {
                                        try
                                        {
                                            String strDueDate = colVal[0].ToString();
                                            if (strDueDate != null && strDueDate != "")
                                            {
                                                this.m_oTaskItem.DueDate = DateTime.FromFileTime(long.Parse(strDueDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                // A second start-date column. It shares StartDate with T8081 and
                                // T8088, so the last one enumerated wins.
                                case "T80aa": // PidLidTaskStartDate :
                                    {
                                        try
                                        {
                                            String startDate = colVal[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                this.m_oTaskItem.StartDate = DateTime.FromFileTime(long.Parse(startDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                                    
                                    
                                // A second due-date column sharing DueDate with T8082 and T8087.
                                case "T80a9": // PidLidTaskDueDate :
                                    {
                                        try
                                        {
                                            String strDueDate = colVal[0].ToString();
                                            if (strDueDate != null && strDueDate != "")
                                            {
                                                this.m_oTaskItem.DueDate = DateTime.FromFileTime(long.Parse(strDueDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // A third due-date column with the same conversion.
                                case "T8087": // PidLidTaskDueDate_2010 :
                                    {
                                        try
                                        {
                                            String strDueDate = colVal[0].ToString();
                                            if (strDueDate != null && strDueDate != "")
                                            {
                                                this.m_oTaskItem.DueDate = DateTime.FromFileTime(long.Parse(strDueDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // A third start-date column with the same conversion.
                                case "T8088": // PidLidTaskStartDate_2010 :
                                    {
                                        try
                                        {
                                            String startDate = colVal[0].ToString();
                                            if (startDate != null && startDate != "")
                                            {
                                                this.m_oTaskItem.StartDate = DateTime.FromFileTime(long.Parse(startDate));
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // Only used on 32768-byte pages. At other page sizes the column is
                                // ignored even when present.
                                case "T8093": // start date, 32k pages :
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 32768)
                                            {
                                                String startDate = colVal[0].ToString();
                                                if (startDate != null && startDate != "")
                                                {
                                                    this.m_oTaskItem.StartDate = DateTime.FromFileTime(long.Parse(startDate));
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // The due-date counterpart of T8093, also limited to 32768-byte
                                // pages.
                                case "T8094": // due date, 32k pages :
                                    {
                                        try
                                        {
                                            if (m_appVariables.m_intPageSize == 32768)
                                            {
                                                String strDueDate = colVal[0].ToString();
                                                if (strDueDate != null && strDueDate != "")
                                                {
                                                    this.m_oTaskItem.DueDate = DateTime.FromFileTime(long.Parse(strDueDate));
                                                }
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }

                // The same fallback as the first variant, but the bytes go to
                // EdbHelper.LzfuDecoderVersion2. An empty N1009 list throws outside the inner try
                // and makes the method return false.
                if (strBody == null || strBody == "")
                {
                    ArrayList arrNBody = null;
                    if (p_dictColVal.ContainsKey("N1009"))
                    {
                        arrNBody = p_dictColVal["N1009"];
                        if (arrNBody[0] != null)
                        {
                            try
                            {
                                byte[] btBytes = null;
                                if (arrNBody[0].GetType().ToString().ToUpper() == "SYSTEM.BYTE[]")
                                {
                                    btBytes = (byte[])arrNBody[0];
                                }
                                else
                                    btBytes = EdbHelper.HexStringToByteArray(arrNBody[0].ToString());
                                string strRawBody;
                                if (EdbHelper.LzfuDecoderVersion2(btBytes, out strRawBody))
                                {
                                    m_oTaskItem.RTFBody = strRawBody;

                                }
                                btBytes = null;
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                }
                // Reached even when single columns failed inside the loop.
                boolReturn = true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Sets the column values
        /// </summary>
        /// <param name="p_dictColVal"></param>
        /// <param name="p_strTableName"></param>
        /// <param name="p_strMailBoxID"></param>
        /// <returns></returns>
        internal bool SetMessageTableFields_2013(ref System.Collections.Generic.Dictionary<string, ArrayList> p_dictColVal, ref string p_strTableName, string p_strMailBoxID)
        {
            // Reads named columns rather than coded ones. Code page and body type are set first,
            // and the loop then fills dates, flags, the native body, attachments and recipients.
            // Two blob columns are handed to SetProperties_2013 for the remaining task properties.
            // The TaskID built during the loop is attached at the end.
            bool boolReturn = false;
            // Built up across the loop from the MessageId and FolderId columns, then assigned to
            // the TaskItem once the loop finishes.
            TORTEZA.SysMessagingItems.TaskID _taskId = new TORTEZA.SysMessagingItems.TaskID();
            TORTEZA.SysMessagingItems.FolderID _folderID = new TORTEZA.SysMessagingItems.FolderID();

            // Defaults used when a CodePage or BodyType value cannot be converted: code page 1252
            // and body format 3.
            int intCodePage = 1252;
            int intBodyFormat = 3;
            byte[] btData = null;

            try
            {
                m_oTaskItem = new TORTEZA.SysMessagingItems.TaskItem();
                m_oTaskItem.m_objIPMClassType = TORTEZA.SysMessagingItems.IPMClassType.IPMTask;

                // CodePage and BodyType are read before the loop because the NativeBody handler
                // and SetProperties_2013 take InternetCodepage and BodyFormat from the TaskItem.
                // Both keys must exist. A dictionary without one throws KeyNotFoundException, the
                // outer catch logs it, and the method returns false.
                ArrayList cols = p_dictColVal["CodePage"];
                if (cols != null)
                {
                    try
                    {
                        // An unconvertible value or an empty list falls back to 1252. If the list
                        // itself is null, InternetCodepage keeps the TaskItem's initial value.
                        intCodePage = System.Convert.ToInt32(cols[0].ToString());
                    }
                    catch (Exception) { intCodePage = 1252; }
                    m_oTaskItem.InternetCodepage = intCodePage;
                }
                cols = p_dictColVal["BodyType"];
                if (cols != null)
                {
                    try
                    {
                        // An unconvertible value falls back to format 3, which the NativeBody
                        // switch sends to HTMLBody.
                        intBodyFormat = System.Convert.ToInt32(cols[0].ToString());
                    }
                    catch (Exception) { intBodyFormat = 3; }
                    m_oTaskItem.BodyFormat = intBodyFormat;
                }
                // Enumeration order matters here as well. Properties set by the two blob columns
                // can overwrite each other, and the last one processed wins.
                foreach (string colName in p_dictColVal.Keys)
                {
                    ArrayList colVal = p_dictColVal[colName];
                    try
                    {
                        if (colVal != null && colVal[0] != null)
                        {
                            switch (colName)
                            {
                                // DateTime.Parse reads the text in the current culture. An
                                // unparseable date throws and is logged by the per-column catch.
                                case "DateSent":
                                    m_oTaskItem.SentOn = DateTime.Parse(colVal[0].ToString());
                                    break;
                                case "DateReceived":
                                    m_oTaskItem.ReceivedTime = DateTime.Parse(colVal[0].ToString());
                                    break;
                                // Compared after ToLower, so "True" and "true" both mark the task
                                // read. Any other text marks it unread.
                                case  "IsRead":
                                    if (colVal[0].ToString().ToLower().Equals("true"))
                                    {
                                        m_oTaskItem.UnRead = false;
                                    }
                                    else
                                        m_oTaskItem.UnRead = true;

                                    break;
                                // Ignores the column value and uses m_messageID, which has to be
                                // assigned beforehand for the TaskID to carry an id.
                                case "MessageId":
                                    _taskId.strTaskID = m_messageID;
                                    break;
                                // Wraps the folder id text in a FolderID and links it to the
                                // TaskID.
                                case "FolderId":
                                    _folderID.m_strFolderID = colVal[0].ToString();
                                    _taskId.m_objFolderID = _folderID;
                                    break;
                                // Only the exact lowercase "true" sets the flag, unlike IsRead,
                                // which lowercases first.
                                case "HasAttachments":
                                    if (colVal[0].ToString() == "true")
                                    {
                                        this.boolHasAttachment = true;
                                    }
                                    else
                                        this.boolHasAttachment = false;
                                    break;
                                // int.Parse throws on non-integer text or values beyond the int
                                // range. The per-column catch logs this and Size stays unset.
                                case "Size":
                                    m_oTaskItem.Size = int.Parse(colVal[0].ToString());
                                    break;
                                // Raw importance plus one, as in the other variants. For example,
                                // a stored 1 becomes 2.
                                case "Importance": // PidTagImportance :
                                    {
                                        try
                                        {
                                            m_oTaskItem.Importance = System.Convert.ToInt32(colVal[0].ToString());
                                            m_oTaskItem.Importance = m_oTaskItem.Importance + 1;
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                // Sensitivity is stored as the raw integer. Conversion errors are
                                // logged at Info level.
                                case "Sensitivity": //  PidTagSensitivity :
                                    {
                                        try
                                        {
                                            m_oTaskItem.Sensitivity = System.Convert.ToInt32(colVal[0].ToString());
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;

                                 // Chooses a decoder from the data. Bytes accepted by
                                 // EdbHelper.isLzfuDecoderVersion2Data go to LzfuDecoderVersion2.
                                 // A first byte of 0x18 goes to DecompressWin2k3. Anything else is
                                 // decoded as text in the TaskItem's code page. If nothing
                                 // decodes, the empty string is still assigned below.
                                 case "NativeBody":
                                    string strHex = "";
                                    btData = null;
                                    if (colVal[0] != null)
                                    {
                                        // Compares the value's ToString with the type name. An
                                        // actual byte[] prints as System.Byte[] and is cast; any
                                        // other value is treated as hex text.
                                        if (colVal[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                        {
                                            btData = (byte[])colVal[0];
                                        }
                                        else
                                        {
                                            btData = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                        }
                                    }
                                    if (btData != null)
                                    {
                                        if (EdbHelper.isLzfuDecoderVersion2Data(btData))
                                            EdbHelper.LzfuDecoderVersion2(btData, out strHex);
                                        else if (btData[0] == 0x18)
                                        {
                                            byte[] btDecomData = null;
                                            // The decompressed bytes are stored as uppercase hex
                                            // without dashes. BitConverter.ToString gives "0A-1B",
                                            // which becomes "0A1B".
                                            EdbHelper.DecompressWin2k3(ref btData, out btDecomData);
                                            if (btDecomData != null)
                                                strHex = BitConverter.ToString(btDecomData).Replace("-", "");
                                        }
                                        else
                                        {
                                            // Encoding.GetEncoding with a code page the platform
                                            // does not support throws. The per-column catch logs
                                            // it and no body is set.
                                            System.Text.Encoding encoding;
                                            encoding = System.Text.Encoding.GetEncoding(m_oTaskItem.InternetCodepage);
                                            if (encoding != null)
                                                strHex = encoding.GetString(btData);
                                        }  
                                    }
                                    // BodyFormat picks the target: 1 goes to Body, 2 to RTFBody,
                                    // and 3 or any other value to HTMLBody. For example, a
                                    // BodyType of 2 puts the decoded text in RTFBody.
                                    switch (m_oTaskItem.BodyFormat)
                                    {
                                        case 1:
                                            m_oTaskItem.Body = strHex;
                                            break;
                                        case 2:
                                            m_oTaskItem.RTFBody = strHex;
                                            break;
                                        default:
                                            m_oTaskItem.HTMLBody = strHex;
                                            break;
                                    }
                                    break;
                                 // The blob is taken as bytes or hex text. It is passed to
                                 // SetProperties_2013 only when a mailbox id was supplied; with an
                                 // empty id, the blob's properties are skipped.
                                 case "PropertyBlob":
                                    {
                                        btData = null;
                                        if (colVal[0] != null)
                                        {
                                            if (colVal[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                btData = (byte[])colVal[0];
                                            }
                                            else
                                            {
                                                btData = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                            }
                                        }
                                        if (btData != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                            this.SetProperties_2013(btData, p_strMailBoxID);
                                    }
                                    break;
                                 // Decoded and passed on exactly like PropertyBlob. If both blobs
                                 // are present, values from the one processed later overwrite
                                 // shared properties.
                                 case "OffPagePropertyBlob":
                                    {
                                        btData = null;
                                        if (colVal[0] != null)
                                        {
                                            if (colVal[0].ToString().ToUpper() == "SYSTEM.BYTE[]")
                                            {
                                                btData = (byte[])colVal[0];
                                            }
                                            else
                                            {
                                                btData = EdbHelper.HexStringToByteArray(colVal[0].ToString());
                                            }
                                        }
                                        if (btData != null && !string.IsNullOrEmpty(p_strMailBoxID))
                                            this.SetProperties_2013(btData, p_strMailBoxID);
                                    }
                                    break;
                                 // Attachment ids come from GetAttachmentIds_2013, whose result is
                                 // not checked; a non-null id array is enough to proceed.
                                 // Attachments are read from a table named Attachment_ followed by
                                 // the mailbox id, so mailbox id 101 gives Attachment_101. That
                                 // name is also stored in each offset record.
                                 case "SubobjectsBlob":
                                    {
                                        ArrayList colList = null;
                                        string strKeys = null;
                                        string[] attachIds = null;
                                        TORTEZA.SysMessagingItems.Attachment objAttachment = null;
                                        try
                                        {
                                            colList = p_dictColVal["SubobjectsBlob"];
                                            if (colList[0] != null)
                                            {
                                                strKeys = colList[0].ToString();
                                                attachIds = null;
                                                EdbAttachment.GetAttachmentIds_2013(strKeys, out attachIds);
                                                if (attachIds != null)
                                                {
                                                    m_oTaskItem.Attachments = new System.Collections.ArrayList();
                                                    objTaskAttachment = new EdbAttachment[attachIds.Length];
                                                    m_attachOffsetList = new ArrayList();
                                                    for (int kounter = 0; kounter < attachIds.Length; kounter++)
                                                    {
                                                        objAttachment = null;
                                                        string strTableName = "Attachment_" + p_strMailBoxID;
                                                        EdbAttachment.GetAttachment_2013(attachIds[kounter], p_strMailBoxID, false,
                                                     strTableName, out objAttachment, m_appVariables);
                                                        if (objAttachment != null)
                                                        {
                                                            objAttachment.Attachment_ID = new AttachmentID("", "", "", "", attachIds[kounter]);
                                                            m_oTaskItem.Attachments.Add(objAttachment);
                                                            EdbEngine.AttachmentOffset _attOffset = new EdbEngine.AttachmentOffset(strTableName, attachIds[kounter], m_messageID, objAttachment.FileName);
                                                            m_attachOffsetList.Add(_attOffset);
                                                        }
                                                        else
                                                            EdbEngine.ObjectHolder.m_objLogFile.Info("Attachment object null");
                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }
                                    break;
                                // Unlike the N67b4 handlers, there is no check for empty or
                                // "0000"-prefixed text here. The text always goes to
                                // GetRecepients, and all three recipient fields are overwritten.
                                case "RecipientList":
                                    {
                                        try
                                        {
                                            string toRecepient = null;
                                            string ccRecepient = null;
                                            string bccRecepient = null;
                                            string strRecipient = colVal[0].ToString();
                                            EdbRecipient.GetRecepients(strRecipient, ref toRecepient, ref ccRecepient, ref bccRecepient);
                                            m_oTaskItem.To = toRecepient;
                                            m_oTaskItem.CC = ccRecepient;
                                            m_oTaskItem.BCC = bccRecepient;
                                        }
                                        catch (Exception ex)
                                        {
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.Message);
                                            EdbEngine.ObjectHolder.m_objLogFile.Info(ex.StackTrace);
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                        EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                    }
                }
                // Assigned even when neither MessageId nor FolderId was present. In that case the
                // TaskID carries no id and no folder.
                m_oTaskItem.Task_ID = _taskId;
                boolReturn = true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }

            return boolReturn;
        }

        /// <summary>
        /// Reads a packed property list. It skips 6 header bytes, reads a 16-bit count, then reads
        /// each entry as a 16-bit type, a 16-bit id and a 32-bit offset, little-endian as
        /// BinaryReader reads them. The type decides how the value is fetched, and the id, after
        /// any mailbox remapping, decides which TaskItem property receives it.
        /// </summary>
        internal bool SetProperties_2013(byte[] p_btData, string p_strMailboxId)
        {
            // Never set to true, so the method returns false on every path and callers cannot tell
            // from the result whether anything was read.
            bool boolReturn = false;
            System.IO.MemoryStream memStr = new System.IO.MemoryStream(p_btData);
            System.IO.BinaryReader binReader = new System.IO.BinaryReader(memStr);
            UInt16 propCount = 0;
            UInt32 propValOffset = 0;
            UInt16 propId = 0;
            UInt16 propType = 0;
            // intVal and strVal are not cleared between entries. A case that expects an integer or
            // a string reads whatever an earlier entry left when the current entry's type branch
            // set neither.
            UInt32 intVal = 0;
            string strVal = "";
            TORTEZA.SysMessagingItems.Recurrence _recObj = new TORTEZA.SysMessagingItems.Recurrence();
            // Reset to the current time before every date read. A date that fails to convert
            // therefore becomes the time of parsing.
            DateTime _propDate = DateTime.Now;
            UInt16 intPosMark = 0;
            UInt64 u64Date = 0;
            double dblPercentComplete = 0.0d;
            byte[] tempHex = null;

            try
            {
                // The mailbox must be in the shared mailbox table. For an unknown id the Hashtable
                // yields null and the blob is left unread.
                EdbMailbox mailbox = m_appVariables.hshMailbox[p_strMailboxId] as EdbMailbox;
                if (mailbox != null)
                {
                    // Skips the six header bytes before the count.
                    memStr.Position = memStr.Position + 6;
                    propCount = binReader.ReadUInt16();
                    // Each entry header needs 8 bytes, so the loop stops early when fewer remain.
                    // This cuts short a count that is larger than the data. The count drops only
                    // after an entry is processed without an exception.
                    while (propCount > 0)
                    {
                        if ((binReader.BaseStream.Length - binReader.BaseStream.Position) < 8)
                            break;
                        try
                        {
                            propType = binReader.ReadUInt16();
                            propId = binReader.ReadUInt16();
                            propValOffset = binReader.ReadUInt32();
                            // For these two type codes the value sits in the offset field itself,
                            // so no seek is needed.
                            if (propType == 6168 || propType == 2056)
                            {
                                intVal = propValOffset;
                            }
                            else if (propType == 14392)
                            {
                                // The date lives elsewhere in the blob at offset plus one. The
                                // current position is saved, the reader jumps there, and it comes
                                // back afterwards so the next header is read in order. For
                                // example, an offset of 40 reads the eight bytes from position 41.
                                intPosMark = (UInt16)binReader.BaseStream.Position;
                                _propDate = DateTime.Now;
                                binReader.BaseStream.Position = propValOffset + 1;
                                u64Date = binReader.ReadUInt64();
                                try
                                {
                                    // The conversion only happens when the eight-byte value lies
                                    // within the blob, so a date in its last eight bytes is kept.
                                    if ((binReader.BaseStream.Length - (propValOffset + 1)) >= 8)
                                        _propDate = DateTime.FromFileTime((Int64)u64Date);
                                }
                                catch (Exception)
                                {
                                }
                                binReader.BaseStream.Position = intPosMark;
                            }
                            else if (propType == 51400)
                            {
                                // Multi-valued data at the offset is flattened into one string by
                                // the helper.
                                EdbHelper.ReadMultivaluedData_2013(p_btData, propValOffset, out strVal);
                            }
                            else if (propType == 18504)
                            {
                                // Both of these type codes read a record at the offset, decoded
                                // with the code page set from the CodePage column before the blob
                                // was parsed.
                                EdbHelper.ReadRecord(p_btData, propValOffset, m_oTaskItem.InternetCodepage, out strVal);
                            }
                            else if (propType == 20560)
                            {
                                EdbHelper.ReadRecord(p_btData, propValOffset, m_oTaskItem.InternetCodepage, out strVal);
                            }
                            else if (propType == 12336)
                            {
                                // A double stored at offset plus one is later scaled by 100 for
                                // percent complete. intVal is zeroed so the integer cases do not
                                // see an older value.
                                intPosMark = (UInt16)binReader.BaseStream.Position;
                                intVal = 0;
                                binReader.BaseStream.Position = propValOffset + 1;
                                dblPercentComplete = binReader.ReadDouble();
                                binReader.BaseStream.Position = intPosMark;
                            }
                            // The mailbox can map a stored id, as decimal text, to another id. For
                            // example, key "40000" mapped to "33026" makes the entry count as
                            // percent complete. Missing, empty or unconvertible mappings keep the
                            // original id.
                            if (mailbox.m_extendedPropertyNameMapping != null && mailbox.m_extendedPropertyNameMapping.ContainsKey(propId.ToString()))
                            {
                                try
                                {
                                    string tempTag = mailbox.m_extendedPropertyNameMapping[propId.ToString()] as string;
                                    if (!string.IsNullOrEmpty(tempTag))
                                        propId = System.Convert.ToUInt16(tempTag);
                                }
                                catch (Exception)
                                {
                                }
                            }
                            switch (propId)
                            {
                                // The record at the offset is read as raw bytes and stored as
                                // uppercase hex without dashes, so bytes 01 AB become "01AB".
                                case 33046:
                                    tempHex = null;
                                    EdbHelper.ReadRecord(p_btData, propValOffset, out tempHex);
                                    if (tempHex != null)
                                    {
                                        m_oTaskItem.RecurrenceState = BitConverter.ToString(tempHex).Replace("-", "");
                                    }
                                    break;
                                // Owner is also set by id 16376 below, so whichever entry comes
                                // later in the blob wins.
                                case 33055: // PidLidTaskOwner :
                                    m_oTaskItem.Owner = strVal;
                                    break;
                                // Only an integer of exactly 1 means true; any other value,
                                // including 2, gives false.
                                case 33062: // PidLidTaskFRecurring :
                                    if (intVal == 1)
                                        m_oTaskItem.IsRecurring = true;
                                    else
                                        m_oTaskItem.IsRecurring = false;
                                    break;
                                // The integer taken from the entry's offset field is stored
                                // unchanged as ActualWork, and TotalWork below is handled the same
                                // way.
                                case 33040: // PidLidTaskActualEffort :
                                    m_oTaskItem.ActualWork = (int)intVal;
                                    break;
                                case 33041: // PidLidTaskEstimatedEffort :
                                    m_oTaskItem.TotalWork = (int)intVal;
                                    break;
                                case 34101: // PidLidBillingInformation :
                                    m_oTaskItem.BillingInformation = strVal;
                                    break;
                                case 34105: // PidLidContacts :
                                    m_oTaskItem.Companies = strVal;
                                    break;
                                case 32770: // PidLidLabel :
                                    m_oTaskItem.Categories = strVal;
                                    break;
                                // Values 0 to 4 map onto Status, as in the column-based variants.
                                // Other values leave it unchanged. Id 33025 below applies the same
                                // mapping, so the later entry wins.
                                case 32965:// PidLidTaskStatus :
                                    switch (intVal)
                                    {
                                        case 0:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                            }
                                            break;
                                        case 1:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;
                                            }
                                            break;
                                        case 2:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                                            }
                                            break;
                                        case 3:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;
                                            }
                                            break;
                                        case 4:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                // Exactly 1 marks the task complete; any other value clears it.
                                case 33052: // PidLidTaskComplete :
                                    if (intVal == 1)
                                        m_oTaskItem.Complete = true;
                                    else
                                        m_oTaskItem.Complete = false;
                                    break;
                                // Same raw-hex handling as id 33046, writing RecurrenceState, so
                                // the later of the two entries wins.
                                case 33302:
                                    tempHex = null;
                                    EdbHelper.ReadRecord(p_btData, propValOffset, out tempHex);
                                    if (tempHex != null)
                                    {
                                        m_oTaskItem.RecurrenceState = BitConverter.ToString(tempHex).Replace("-", "");
                                    }
                                    break;

                                // The date from this entry becomes SentOn.
                                case 32897: // PidLidLogStart :
                                    m_oTaskItem.SentOn = _propDate;
                                    break;
                                // The integer is stored as the TaskItem's recurrence type. Values
                                // 1 to 4 also select Daily, Weekly, Monthly or Yearly on the local
                                // Recurrence object; other values set no pattern.
                                case 33329: // PidLidAppointmentRecur :
                                    _recObj.RecurreneType = intVal.ToString();
                                    
                                    m_oTaskItem.RecurrenceType = (int)intVal;
                                    switch (intVal)
                                    {  
                                        case 1:
                                            {
                                                _recObj.RecurrencePattern = RecType.Daily;
                                            }
                                            break;
                                        case 2:
                                            {
                                                _recObj.RecurrencePattern = RecType.Weekly;
                                            }
                                            break;
                                        case 3:
                                            {
                                                _recObj.RecurrencePattern = RecType.Monthly;
                                            }
                                            break;
                                        case 4:
                                            {
                                                _recObj.RecurrencePattern = RecType.Yearly;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                // The start and end dates go to the local Recurrence object, not
                                // to the TaskItem.
                                case 32801: // PidLidAppointmentStartWhole :
                                    _recObj.RecurrenceStartDate = _propDate;
                                    break;
                                case 32885: // PidLidAppointmentEndWhole :
                                    _recObj.RecurrenceEndDate = _propDate;
                                    break;
                                // Id 55 always overwrites the subject, while 3613 only fills an
                                // empty one. When both appear, the id 55 value wins whatever their
                                // order.
                                case 55: // PidTagSubject :
                                    m_oTaskItem.Subject = strVal;
                                    break;
                                case 3613: // PidTagMessageSubject :
                                    if (string.IsNullOrEmpty(m_oTaskItem.Subject))
                                        m_oTaskItem.Subject = strVal;
                                    break;
                                // Id 96 sets StartDate, and id 97 sets EndDate. DueDate is set
                                // separately by id 33029.
                                case 96: // PidLidTaskStartDate :
                                    m_oTaskItem.StartDate = _propDate;
                                    break;
                                case 97: // PidLidTaskDueDate :
                                    m_oTaskItem.EndDate = _propDate;
                                    break;
                                case 3098: // PidTagSenderName :
                                    m_oTaskItem.SenderName = strVal;
                                    break;
                                case 3102: // PidTagSenderEmailType :
                                    m_oTaskItem.SenderEmailType = strVal;
                                    break;
                                case 3103: // PidTagSenderEmailAddress :
                                    m_oTaskItem.SenderEmailAddress = strVal;
                                    break;
                                case 16376: // PidLidTaskAssigner :
                                    m_oTaskItem.Owner = strVal;
                                    break;
                                // Stored as an integer in Flags, unlike the column-based S802a,
                                // which stores text in FlagRequest.
                                case 16409: // PidLidFlagRequest :
                                    m_oTaskItem.Flags = (int)intVal;
                                    break;
                                case 34050: // PidLidReminderSignalTime :
                                    m_oTaskItem.ReminderTime = _propDate;
                                    break;
                                case 34049: // PidLidReminderDelta :
                                    // Minutes are taken as the integer stored in the entry.
                                    m_oTaskItem.ReminderMinutesBeforeStart = (int)intVal;
                                    break;                          
                                case 34070: // PidLidCommonStart
                                    m_oTaskItem.CommonStart = _propDate;
                                    break;
                                case 34071: // PidLidCommonEnd :
                                    m_oTaskItem.CommonEnd = _propDate;
                                    break;
                                // Same 0 to 4 mapping as id 32965; other values leave Status as it
                                // was.
                                case 33025://PidLidTaskStatus :
                                    int _status = (int)intVal;
                                    switch (_status)
                                    {
                                        case 0:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.NotStarted;
                                            }
                                            break;
                                        case 1:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.InProgress;
                                            }
                                            break;
                                        case 2:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Completed;
                                            }
                                            break;
                                        case 3:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.WaitingOnOthers;
                                            }
                                            break;
                                        case 4:
                                            {
                                                m_oTaskItem.Status = TORTEZA.SysMessagingItems.Status.Deferred;
                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                    break;
                                case 33026://PidLidTaskPercentComplete :
                                    // For example, a stored 0.5 gives 50. Unlike the column-based
                                    // variants, there is no reset for values outside 0 to 100.
                                    m_oTaskItem.PercentComplete = (int)(dblPercentComplete * 100);
                                    break;        
                                case 33027://PidLidTaskFTeamTask :
                                    // Exactly 1 marks a team task; any other value clears it.
                                    // TaskAccepted below follows the same rule.
                                    if (intVal == 1)
                                        m_oTaskItem.TeamTask = true;
                                    else
                                        m_oTaskItem.TeamTask = false;
                                    break;       
                                // Shares StartDate with id 96, so the later entry in the blob
                                // wins.
                                case 33028: //PidLidTaskStartDate :
                                    m_oTaskItem.StartDate = _propDate;
                                    break;       
                                case 33029://PidLidTaskDueDate :
                                    m_oTaskItem.DueDate = _propDate;
                                    break;   
                                case 33032://PidLidTaskFAccepted :
                                    if (intVal == 1)
                                        m_oTaskItem.TaskAccepted = true;
                                    else
                                        m_oTaskItem.TaskAccepted = false;
                                    break;  
                                case 33039://PidLidTaskDateCompleted :
                                    m_oTaskItem.DateCompleted = _propDate;
                                    break;
                                case 34100: //PidLidMileage :
                                    m_oTaskItem.Mileage = strVal;
                                    break;
                                default:
                                    break;
                            }
                            // Counted only after the entry was handled without an exception.
                            propCount--;
                        }
                        catch (Exception ex)
                        {
                            // A failed entry is logged and the loop continues from wherever the
                            // reader stopped. The remaining-length check at the top ends the loop
                            // when the data runs out.
                            EdbEngine.ObjectHolder.m_objLogFile.Error("in loop");
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                            EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolReturn;
        }

        /// <summary>
        /// Initializes Datatable
        /// </summary>
        /// <param name="p_dtabFolderItems"></param>
        /// <returns></returns>
        private bool InitializeDatatable(ref DataTable p_dtabFolderItems)
        {
            // Adds ten columns with no type given, so they hold strings, under the names
            // SetDatatableValues writes to. Renaming one here without renaming it there makes the
            // row assignment throw. SetDatatableValues never writes Posted on, so it stays DBNull
            // in every row.
            bool boolReturn = false;
            try
            {
                p_dtabFolderItems.Columns.Add("Id");
                p_dtabFolderItems.Columns.Add("Has Attachment");
                p_dtabFolderItems.Columns.Add("From");
                p_dtabFolderItems.Columns.Add("Subject");
                p_dtabFolderItems.Columns.Add("Date");
                p_dtabFolderItems.Columns.Add("Start Date");
                p_dtabFolderItems.Columns.Add("Due Date");
                p_dtabFolderItems.Columns.Add("Type");
                p_dtabFolderItems.Columns.Add("FolderID");
                p_dtabFolderItems.Columns.Add("Posted on");
                boolReturn = true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolReturn;
        }

        /// <summary>
        /// Sets datatable values.
        /// </summary>
        /// <param name="p_dtabFolderItems"></param>
        /// <returns></returns>
        private bool SetDatatableValues(ref DataTable p_dtabFolderItems)
        {
            // Start Date and Due Date are written only when their text is non-empty, so they stay
            // DBNull otherwise. Has Attachment holds "True" or "False" from bool.ToString. A null
            // m_oTaskItem makes the Subject read throw, which is logged and returns false.
            bool boolReturn = false;
            try
            {
                DataRow drow = p_dtabFolderItems.NewRow();
                drow["Id"] = strTaskId;
                drow["From"] = strFrom;
                drow["Subject"] = m_oTaskItem.Subject;
                drow["Date"] = strSentDate;
                if (strStartDate != null && strStartDate != "")
                {
                    drow["Start Date"] = strStartDate;
                }
                if (strDueDate != null && strDueDate != "")
                {
                    drow["Due Date"] = strDueDate;
                }
                drow["Type"] = strType;
                drow["FolderID"] = strFolderId;
                drow["Has Attachment"] = boolHasAttachment.ToString();

                // The row is added only after all its cells are assigned, so a failure above
                // leaves the table unchanged.
                p_dtabFolderItems.Rows.Add(drow);
                boolReturn = true;
            }
            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace);
            }
            return boolReturn;
        }

        /// <summary>
        /// Adds an Item to GlobalHash.
        /// </summary>
        /// <returns></returns>
        internal bool AddItemToGlobalHash()
        {
            // Keeps one DataTable per folder id in the shared map. The first task for a folder
            // creates the table and its columns, and later tasks only append rows. strFolderId
            // must already hold the folder key; a null key makes Hashtable.Contains throw, which
            // is logged, and the method returns false.
            bool boolReturn = false;
            DataTable dtbladd = null;
            try
            {
                if (m_appVariables.hshFidDatatableMap.Contains(strFolderId))
                {
                    dtbladd = (DataTable)m_appVariables.hshFidDatatableMap[strFolderId];
                    // DataTable is a reference type, so the row is added to the table already in
                    // the map, and storing it back keeps the same object.
                    boolReturn = SetDatatableValues(ref dtbladd);
                    if (boolReturn)
                        m_appVariables.hshFidDatatableMap[strFolderId] = dtbladd;
                }
                else
                {
                    // A new table is stored only when both creating its columns and adding the row
                    // succeeded.
                    dtbladd = new DataTable();
                    boolReturn = InitializeDatatable(ref dtbladd);
                    if (boolReturn)
                        boolReturn = SetDatatableValues(ref dtbladd);
                    if (boolReturn)
                        m_appVariables.hshFidDatatableMap[strFolderId] = dtbladd;
                }
            }

            catch (Exception ex)
            {
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.Message);
                EdbEngine.ObjectHolder.m_objLogFile.Error(ex.StackTrace.ToString());
            }
            return boolReturn;
        }
        
        /// <summary>
        /// Sets property from View table
        /// </summary>
        /// <param name="p_dtRow"></param>
        /// <returns></returns>
        internal bool SetPropertiesFromViewTable(DataRow p_dtRow)
        {
            // Copies only the Subject column into this object's strSubject, not into m_oTaskItem.
            // A missing column throws and is swallowed. boolReturn is never set to true, so the
            // method returns false on every path.
            bool boolReturn = false;
            try
            {
                strSubject = p_dtRow["Subject"].ToString();
            }
            catch
            { }
            return boolReturn;
        }
    }
}

using System;
using System.Text;
using TORTEZA.SysMessagingItems;
using log4net;

using System.Security.Cryptography;


namespace SelriVel.ESEDBViewer
{
    /// <summary>
    /// Builds duplicate-detection fingerprints for mailbox items. No public method throws: any
    /// exception is logged and the string built so far is returned, which may be empty. Only the
    /// mail fingerprint is an MD5 digest; the others are plain comma-joined field text.
    /// </summary>
    class HashCodeCalculator
    {
        public static log4net.ILog m_objLog4Net = null;

        static HashCodeCalculator()
        {
              // All instances share this one logger under a fixed name.
              m_objLog4Net = log4net.LogManager.GetLogger("DeDupeDuplicateManagerClass");
        }

        public HashCodeCalculator()
        {
        }

        #region getMailHashCode
        /// <summary>
        /// This function is used to generate a mail hashcode
        /// </summary>
        /// <param name="p_objMail">Mail object</param>
        /// <returns>string Hashcode </returns>
        public string getMailHashCode(Mail p_objMail)
        {
            // Layout before hashing: sender, subject, received time, attachment count, attachment
            // names, then one digest per body form present. Changing any field, its order or its
            // normalising makes stored fingerprints stop matching.
            string strSubject = "";
            string strSenderEmailAddress = "";
            string strDate="";
            string strAttachmentList = "";
            string strAttachment = "";
            string strBody="";

            string strHashCode="";

            try
            {
                if (string.IsNullOrEmpty(p_objMail.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objMail.Subject;
                    strSubject=strSubject.Trim();
                    // Single quotes are doubled, e.g. O'Neil becomes O''Neil, as in the other item
                    // methods. Removing this changes every fingerprint that contains a quote.
                    strSubject = strSubject.Replace("'", "''"); 
                } 

                if (string.IsNullOrEmpty(p_objMail.SenderEmailAddress))
                {
                    strSenderEmailAddress = "";

                }
                else
                {
                    strSenderEmailAddress = p_objMail.SenderEmailAddress;
                    strSenderEmailAddress = strSenderEmailAddress.Replace("'", "''"); 
                }
                if (p_objMail.ReceivedDateTime != null)
                {
                    strDate = p_objMail.ReceivedDateTime.ToString();
                   // createDateTime takes day, month, second, minute, hour, year in that order,
                   // not year first.
                   strDate = createDateTime(p_objMail.ReceivedDateTime.Day, p_objMail.ReceivedDateTime.Month, p_objMail.ReceivedDateTime.Second, p_objMail.ReceivedDateTime.Minute, p_objMail.ReceivedDateTime.Hour, p_objMail.ReceivedDateTime.Year); 
                }
                else
                {
                    strDate ="";
                }
                if (p_objMail.Attachments != null)
                {
                    // Names are joined with "-" and the trailing dash is trimmed afterwards, e.g.
                    // "a.txt-b.pdf". A null file name adds only the dash.
                    for (int i = 0; i < p_objMail.Attachments.Count; i++)
                    {
                        strAttachment = ((Attachment)(p_objMail.Attachments[i])).FileName;
                        strAttachmentList = strAttachmentList + strAttachment+"-";
                    }
                }

                if (!System.String.IsNullOrEmpty(strAttachmentList))
                    strAttachmentList = strAttachmentList.TrimEnd(new char[] { '-' });

                // AttachmentCount is written apart from the name list, e.g.
                // "sender,subject,time,2,a.txt-b.pdf". Both the count and the names take part in
                // the match.
                strHashCode = strSenderEmailAddress.Trim() +","+ strSubject.Trim() +","+ strDate.Trim() +","+ p_objMail.AttachmentCount.ToString() + "," + strAttachmentList.Trim();

                // The RTF, plain and HTML bodies are each trimmed, stripped of spaces and hashed
                // on their own. A missing form adds nothing, so mails that differ only in which
                // body forms exist hash differently. Only the space character is removed; tabs and
                // line breaks still count.
                if (p_objMail.RTFBody != null)
                {
                    strBody = p_objMail.RTFBody.Trim();
                    strHashCode = strHashCode + "," + createMD5Hash(strBody.Replace(" ", string.Empty));
                }
                if (p_objMail.Body != null)
                {
                    strBody = p_objMail.Body.Trim();
                    strHashCode = strHashCode + "," + createMD5Hash(strBody.Replace(" ", string.Empty));
                }
                if (p_objMail.HTMLBody != null)
                {
                    strBody = p_objMail.HTMLBody.Trim();
                    strHashCode = strHashCode + "," + createMD5Hash(strBody.Replace(" ", string.Empty));
                }
                // The whole joined string is hashed once more, so a successful result is always 32
                // hex characters.
                strHashCode = createMD5Hash(strHashCode);
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getMailHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }

            return strHashCode;
        }
        #endregion


        #region getContactHashCode
        /// <summary>
        /// This function is used to generate a contact hashcode
        /// </summary>
        /// <param name="p_objContact">Contact object</param>
        /// <returns>string Hashcode </returns>
        public string getContactHashCode(ContactItem p_objContact)
        {
            // Contact fingerprint: full name, first e-mail address and file-as text, comma-joined
            // and not hashed.
            string strFullName = "";
            string strEmailAddress = "";
            string strFileAs = "";
            string strHashCode = "";
            try
            {
                if (string.IsNullOrEmpty(p_objContact.FullName))
                {
                    strFullName = "";
                }
                else
                {
                    strFullName = p_objContact.FullName;
                    strFullName = strFullName.Replace("'", "''"); 
                }
                if (string.IsNullOrEmpty(p_objContact.Email1Address))
                {
                    strEmailAddress = "";
                }
                else
                {
                    strEmailAddress = p_objContact.Email1Address;
                    strEmailAddress = strEmailAddress.Replace("'", "''"); 
                }
                if (string.IsNullOrEmpty(p_objContact.FileAs))
                {
                    strFileAs = "";
                }
                else
                {
                    strFileAs = p_objContact.FileAs;
                    strFileAs = strFileAs.Replace("'", "''"); 
                }
                strHashCode = strFullName.Trim() + "," + strEmailAddress.Trim() +"," + strFileAs.Trim();
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getContactHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }
            return strHashCode;
        }
        #endregion

        #region getCalenderHashCode
        /// <summary>
        /// This function is used to generate a Calender hashcode
        /// </summary>
        /// <param name="p_objCalender">Calender object</param>
        /// <returns>string Hashcode </returns>
        public string getCalenderHashCode(AppointmentItem p_objCalender)
        {
            // Appointment fingerprint: location, start time and subject.
            string strSubject = null;
            string strLocation = null;
            string strHashCode = "";
          
            try
            {
                if (string.IsNullOrEmpty(p_objCalender.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objCalender.Subject;
                    strSubject = strSubject.Trim();
                    strSubject = strSubject.Replace("'", "''"); 
                }
                if (string.IsNullOrEmpty(p_objCalender.Location))
                {
                    strLocation = "";
                }
                else
                {
                    strLocation = p_objCalender.Location;
                    strLocation = strLocation.Replace("'", "''");
                }

                // Start is taken to the second, so appointments with the same location, subject
                // and start second count as duplicates.
                DateTime dtmSatrt = p_objCalender.Start;
                string strStartTime = ANSIDateFormat(dtmSatrt.Year, dtmSatrt.Month, dtmSatrt.Day, dtmSatrt.Hour, dtmSatrt.Minute, dtmSatrt.Second, false);
                // Location is not trimmed here, unlike subject, so leading or trailing spaces in
                // it change the fingerprint.
                strHashCode = strLocation + "," + strStartTime + "," + strSubject.Trim();  
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getCalenderHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }
            return strHashCode;
        }
        #endregion

        #region getJournalHashCode
        /// <summary>
        /// This function is used to generate a Journal hashcode
        /// </summary>
        /// <param name="p_objJournal">Journal object</param>
        /// <returns>string Hashcode </returns>
        public string getJournalHashCode(JournalItem p_objJournal)
        {
            // Journal fingerprint: subject, type and start to the second. Only the subject gets
            // quote doubling.
            string strSubject = "";
            string strType = "";
            string strHashCode = "";

            try
            {
                if (string.IsNullOrEmpty(p_objJournal.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objJournal.Subject;
                    strSubject = strSubject.Replace("'", "''"); 
                }

                if (string.IsNullOrEmpty(p_objJournal.Type))
                {
                    strType = "";
                }
                else
                {
                    strType = p_objJournal.Type;
                }
                DateTime dtmStart = p_objJournal.Start;
                DateTime dtmSatrt = dtmStart.AddSeconds(0);
                string dtStartTime = ANSIDateFormat(dtmSatrt.Year, dtmSatrt.Month, dtmSatrt.Day, dtmSatrt.Hour, dtmSatrt.Minute, dtmSatrt.Second, false);
                strHashCode = strSubject.Trim() +','+ strType.Trim() +","+ dtStartTime;
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getJournalHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }
            return strHashCode;
        }
        #endregion

        #region getTaskHashCode
        /// <summary>
        /// This function is used to generate a Task hashcode
        /// </summary>
        /// <param name="p_objTask">Task object</param>
        /// <returns>string Hashcode </returns>

        public string getTaskHashCode(TaskItem p_objTask)
        {
            // Task fingerprint: subject, categories, owner and start date to the second. Only the
            // subject gets quote doubling.
            string strSubject = "";
            string strCategories = "";
            string strOwner = "";
            string strHashCode = "";

            try
            {
                if (string.IsNullOrEmpty(p_objTask.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objTask.Subject;
                    strSubject= strSubject.Replace("'", "''"); 
                }
                if (string.IsNullOrEmpty(p_objTask.Categories))
                {
                    strCategories = "";
                }
                else
                {
                    strCategories = p_objTask.Categories;
                }
                if (string.IsNullOrEmpty(p_objTask.Owner))
                {
                    strOwner = "";
                }
                else
                {
                    strOwner = p_objTask.Owner;
                }
                DateTime dtmStart = p_objTask.StartDate;
                DateTime dtmSatrt = dtmStart.AddSeconds(0);
                string dtStartTime = ANSIDateFormat(dtmSatrt.Year, dtmSatrt.Month, dtmSatrt.Day, dtmSatrt.Hour, dtmSatrt.Minute, dtmSatrt.Second, false);
                strHashCode = strSubject.Trim() +","+ strCategories.Trim() +","+ strOwner.Trim() +","+ dtStartTime;
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getTaskHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }

            return strHashCode;
        }
        #endregion

        #region getNoteHashCode
        /// <summary>
        /// This function is used to generate a Note hashcode
        /// </summary>
        /// <param name="p_objNote">Note object</param>
        /// <returns>string Hashcode </returns>
        public string getNoteHashCode(NoteItem p_objNote)
        {
            // Note fingerprint: received time then subject. The time written has its second raised
            // by one, e.g. a note received at 09:05:30 gives "09:05:31".
            int ireceivedDateTimeD = 0;
            int ireceivedDateTimeM = 0;
            int ireceivedDateTimeMin = 0;
            int ireceivedDateTimeS = 0;
            int ireceivedDateTimeS11 = 0;
            int ireceivedDateTimeS12 = 0;
            int ireceivedDateTimeH = 0;
            string strSubject = "";
            string receivedTimeH = "";
            string receivedTimeS = "";
            string receivedTimeM = "";
            string receivedTimeMin = "";
            string receivedTimeMin12 = "";
            string receivedTimeD = "";
            string receivedTimeMo = "";
            string receivedTime1 = "";
            string receivedTime2 = "";
            string receivedTime = "";
            string strHashCode = "";
            try
            {
                if (string.IsNullOrEmpty(p_objNote.Subject))
                {
                    strSubject = "";
                }
                else
                {
                    strSubject = p_objNote.Subject;
                    strSubject = strSubject.Replace("'", "''"); 
                }
                ireceivedDateTimeD = p_objNote.ReceivedTime.Day;
                ireceivedDateTimeM = p_objNote.ReceivedTime.Month;
                ireceivedDateTimeMin = p_objNote.ReceivedTime.Minute;
                ireceivedDateTimeS = p_objNote.ReceivedTime.Second;
                ireceivedDateTimeH = p_objNote.ReceivedTime.Hour;
                if (ireceivedDateTimeH < 10)
                {
                    receivedTimeH = "0" + ireceivedDateTimeH.ToString();
                }
                else
                {
                    receivedTimeH = ireceivedDateTimeH.ToString();
                }
                if (ireceivedDateTimeMin < 10)
                {
                    receivedTimeMin = "0" + ireceivedDateTimeMin.ToString();
                }
                else
                {
                    receivedTimeMin = ireceivedDateTimeMin.ToString();
                }
                if (ireceivedDateTimeS > 0)
                {
                    ireceivedDateTimeS11 = ireceivedDateTimeS - 1;
                    if (ireceivedDateTimeS11 < 10)
                    {
                        receivedTimeS = "0" + ireceivedDateTimeS11.ToString();
                    }
                    else
                    {
                        receivedTimeS = ireceivedDateTimeS11.ToString();
                    }
                }
                else
                {
                    ireceivedDateTimeS11 = ireceivedDateTimeS;
                    receivedTimeS = "0" + ireceivedDateTimeS11.ToString();
                }
                if (ireceivedDateTimeS < 59)
                {
                    ireceivedDateTimeS12 = ireceivedDateTimeS + 1;

                    if (ireceivedDateTimeS12 < 10)
                    {
                        receivedTimeMin12 = "0" + ireceivedDateTimeS12.ToString();
                    }
                    else
                    {
                        receivedTimeMin12 = ireceivedDateTimeS12.ToString();
                    }
                }
                else
                {
                    ireceivedDateTimeS11 = ireceivedDateTimeS;
                    receivedTimeMin12 = "0" + ireceivedDateTimeS12.ToString();
                }
                if (ireceivedDateTimeD < 10)
                {
                    receivedTimeD = "0" + ireceivedDateTimeD.ToString();
                }
                else
                {
                    receivedTimeD = ireceivedDateTimeD.ToString();
                }
                if (ireceivedDateTimeM < 10)
                {
                    receivedTimeMo = "0" + ireceivedDateTimeM.ToString();
                }
                else
                {
                    receivedTimeMo = ireceivedDateTimeM.ToString();
                }

                StringBuilder objReceivedDateTime1 = new StringBuilder(100);
                StringBuilder objReceivedDateTime2 = new StringBuilder(100);

                objReceivedDateTime1.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", p_objNote.ReceivedTime.Year, receivedTimeMo, receivedTimeD, receivedTimeH, receivedTimeMin, receivedTimeS);
                objReceivedDateTime2.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", p_objNote.ReceivedTime.Year, receivedTimeMo, receivedTimeD, receivedTimeH, receivedTimeMin, receivedTimeMin12);

                receivedTime1 = objReceivedDateTime1.ToString();
                receivedTime2 = objReceivedDateTime2.ToString();
                receivedTime = objReceivedDateTime2.ToString();

                strHashCode = receivedTime + ","+ strSubject.Trim();
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getNoteHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }
            return strHashCode;

        }
        #endregion

        #region getDistListHashCode
        /// <summary>
        /// This fuction is used to generate DistributeList hash code
        /// </summary>
        /// <param name="p_objDistListItem">DistList Object</param>
        /// <returns>Hash code as string</returns>
        public string getDistListHashCode(DistListItem p_objDistListItem)
        {
            // Distribution-list fingerprint: department name, then ",name,+email" for each member
            // in list order. The same members in another order give a different fingerprint.
            string strHashCode = "";

            try
            {
                if (!string.IsNullOrEmpty(p_objDistListItem.DepartmentName))
                {
                    strHashCode = p_objDistListItem.DepartmentName;
                }
                // If Members is null this throws, and the result is the department name alone or
                // an empty string.
                if (p_objDistListItem.Members.Count > 0)
                {
                    foreach (DistListEntry objDist in p_objDistListItem.Members)
                    {
                        strHashCode = strHashCode + "," + objDist.Name + ",+" + objDist.EmailID;
                    }

                }
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> getDistListHashCode" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }

            return strHashCode;
        }
        #endregion


        #region cretae datetime
        /// <summary>
        /// This fuction is used to generate datetime from different formate
        /// </summary>
        /// <param name="p_iDay"></param>
        /// <param name="p_iMonth"></param>
        /// <param name="p_iSec"></param>
        /// <param name="p_iMin"></param>
        /// <param name="p_iHr"></param>
        /// <param name="p_iYear"></param>
        /// <returns>String datetime</returns>
        private string createDateTime(int p_iDay, int p_iMonth, int p_iSec, int p_iMin, int p_iHr, int p_iYear)
        {
            // Formats as year-month-day hour:minute:second with two-digit padding for every part
            // but the year.
            int iReceivedTimeD = 0;
            int iReceivedTimeMo = 0;
            int iReceivedTimeSec = 0;
            int iReceivedTimeMin = 0;
            int iReceivedTimeHr = 0;
            int iReceivedTimeYear = 0;
            string receivedTimeSec11 = "";
            string receivedTimeMin = "";
            string receivedTimeHr = "";
            string receivedTimeYear = "";
            string receivedTimeD = "";
            string receivedTimeMo = "";
            string receivedTime = "";
            string strReceivedDateTime = "";
            try
            {
                iReceivedTimeD = p_iDay;
                iReceivedTimeMo = p_iMonth;
                iReceivedTimeSec = p_iSec;
                iReceivedTimeMin = p_iMin;
                iReceivedTimeHr = p_iHr;
                receivedTimeYear = p_iYear.ToString();
                // When the second is zero and the minute is above zero, the minute is lowered by
                // one: 10:05:00 becomes "10:04:00", while 10:00:00 stays as it is. Hour and day
                // are never adjusted.
                if (iReceivedTimeSec > 0)
                {
                    int ireceivedDateTimeS11 = 0;
                    ireceivedDateTimeS11 = (int)iReceivedTimeSec;
                    if (ireceivedDateTimeS11 < 10)
                    {
                        receivedTimeSec11 = "0" + ireceivedDateTimeS11.ToString();
                    }
                    else
                    {
                        receivedTimeSec11 = ireceivedDateTimeS11.ToString();
                    }
                }
                else
                {
                    int ireceivedDateTimeS11 = 0;
                    ireceivedDateTimeS11 = (int)iReceivedTimeSec;
                    if (iReceivedTimeMin > 0)
                    {
                        iReceivedTimeMin = iReceivedTimeMin - 1;
                    }
                    receivedTimeSec11 = "0" + ireceivedDateTimeS11.ToString();
                }
                if (iReceivedTimeMin < 10)
                {
                    receivedTimeMin = "0" + iReceivedTimeMin.ToString();
                }
                else
                {
                    receivedTimeMin = iReceivedTimeMin.ToString();
                }
                if (iReceivedTimeHr < 10)
                {
                    receivedTimeHr = "0" + iReceivedTimeHr.ToString();
                }
                else
                {
                    receivedTimeHr = iReceivedTimeHr.ToString();
                }
                if (iReceivedTimeD < 10)
                {
                    receivedTimeD = "0" + iReceivedTimeD.ToString();
                }
                else
                {
                    receivedTimeD = iReceivedTimeD.ToString();
                }
                if (iReceivedTimeMo < 10)
                {
                    receivedTimeMo = "0" + iReceivedTimeMo.ToString();
                }
                else
                {
                    receivedTimeMo = iReceivedTimeMo.ToString();
                }

                StringBuilder objReceivedDateTime = new StringBuilder(100);
                objReceivedDateTime.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", receivedTimeYear, receivedTimeMo, receivedTimeD, receivedTimeHr, receivedTimeMin, receivedTimeSec11);
                strReceivedDateTime = objReceivedDateTime.ToString();
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> createDateTime" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }
            return strReceivedDateTime;
        }
        #endregion

        #region Function to create MD5 hash
        /// <summary>
        /// This fuction is used to create md5 hash
        /// </summary>
        /// <param name="input"></param>
        /// <returns>Hash as string</returns>
        private  string createMD5Hash(string input)
        {
            // Returns the MD5 digest as uppercase hex, or an empty string if hashing fails.
            // Encoding.ASCII turns each non-ASCII character into '?', so inputs differing only in
            // such characters give the same digest.
            StringBuilder sb = new StringBuilder();
            try
            { 
                // Create a new instance of the MD5 object.
                MD5 md5Hasher = MD5.Create();

                // Convert the input string to a byte array using an ASCII encoder.
                byte[] data = System.Text.Encoding.ASCII.GetBytes(input);
                
                // Compute the hash value of the input data.
                byte[] hash = md5Hasher.ComputeHash(data);

                for (int i = 0; i < hash.Length; i++)
                {
                    // "X2" writes each byte as two uppercase digits, e.g. 10 becomes "0A"; 16
                    // bytes give 32 characters.
                    sb.Append(hash[i].ToString("X2"));
                }
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> createMD5Hash" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }
            return sb.ToString();
        }
        #endregion

        #region dateToString

        /// <summary>
        /// Formats as yyyy-MM-dd HH:mm:ss, or yyyy-MM-dd when OnlyDate is set. Each part below 10
        /// gets a leading zero, e.g. hour 9 becomes "09"; the year is not padded.
        /// </summary>
        private string ANSIDateFormat(int p_iYear, int p_iMonth, int p_iDay, int p_iHr, int p_iMin, int p_iSec, bool OnlyDate)
        {
            int iDay = 0;
            int iMonth = 0;

            int iHour = 0;
            int iMin = 0;
            string strSec=""; int iSec = 0;

            string strMonth = "";
            string strDay = "";

            string strHour = "";
            string strMin = "";
            

            string strYear = "";

            string strDate = "";

            try
            {
                iMonth = p_iMonth;
                iDay = p_iDay;
                iHour = p_iHr;
                iMin = p_iMin;
                iSec = p_iSec;
                strYear = p_iYear.ToString();

                if (iMonth < 10)
                {
                    strMonth = "0" + iMonth.ToString();
                }
                else
                {
                    strMonth = iMonth.ToString();
                }

                if (iDay < 10)
                {
                    strDay = "0" + iDay.ToString();
                }
                else
                {
                    strDay = iDay.ToString();
                }

                if (iHour < 10)
                {
                    strHour = "0" + iHour.ToString();
                }
                else
                {
                    strHour = iHour.ToString();
                }

                if (iMin < 10)
                {
                    strMin = "0" + iMin.ToString();
                }
                else
                {
                    strMin = iMin.ToString();
                }
                if (iSec < 10)
                {
                    strSec = "0" + iSec.ToString();
                }
                else
                {
                    strSec = iSec.ToString();
                }
                StringBuilder objDate = new StringBuilder(100);
                if (OnlyDate)
                {
                    objDate.AppendFormat("{0}-{1}-{2}", strYear, strMonth, strDay);
                }
                else
                {
                    objDate.AppendFormat("{0}-{1}-{2} {3}:{4}:{5}", strYear, strMonth, strDay, strHour, strMin, strSec);
                }
                strDate = objDate.ToString();
            }
            catch (Exception exp)
            {
                m_objLog4Net.Error("HashCodeCalculator -> ANSIDateFormat" + exp.Message);
                m_objLog4Net.Error("StackTrace" + exp.StackTrace);
            }

            return strDate;
        }



        #endregion dateToString
    }
}

using System;
using System.IO;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.SysReader2Helper
{
	/// <summary>
	/// Kind of item a filter is applied to; each reader spells the kinds its own way.
	/// </summary>
	public enum MailItemType
	{
		MAIL, ipm_Mail = MAIL, Mail = MAIL,
		CALENDAR, ipm_Appointment = CALENDAR, Appointment = CALENDAR,
		TASK, ipm_Task = TASK, Task = TASK
	}

	/// <summary>
	/// Which kinds of item a scan reports.
	/// </summary>
	[Serializable]
	public class scanObject
	{
		public bool m_bMail;
		public bool m_bCalendar;
		public bool m_bContact;
		public bool m_bNote;
		public bool m_bJournal;
		public bool m_bTask;
		public bool m_bDistList;
	}

	/// <summary>
	/// Methods the IReader2 readers share: scan settings, filters, recurrence, time zone and the
	/// iCalendar file of an appointment.
	/// </summary>
	public class SysReader2CommanMethods
	{
		private static readonly string[] m_arrDayNames = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday" };

		/// <summary>
		/// Sets the scan flags from the kinds ticked; with no list, or "all" ticked, every kind is scanned.
		/// </summary>
		public void GetScanObject(CheckItemType p_ObjScanObjectList, ref scanObject objScanObject)
		{
			if (objScanObject == null)
				objScanObject = new scanObject();
			bool bAll = p_ObjScanObjectList == null || p_ObjScanObjectList.bChkAll;
			objScanObject.m_bMail = bAll || p_ObjScanObjectList.bCkhMail;
			objScanObject.m_bCalendar = bAll || p_ObjScanObjectList.bCkhCalendar;
			objScanObject.m_bContact = bAll || p_ObjScanObjectList.bCkhContact;
			objScanObject.m_bNote = bAll || p_ObjScanObjectList.bCkhNote;
			objScanObject.m_bJournal = bAll || p_ObjScanObjectList.bCkhJournal;
			objScanObject.m_bTask = bAll || p_ObjScanObjectList.bCkhTask;
			objScanObject.m_bDistList = bAll || p_ObjScanObjectList.bCkhDistList;
		}

		/// <summary>
		/// bIsResult is true when the item is of a kind the filter lets through and its date lies in
		/// that kind's range (an unset bound leaves that side open).
		/// </summary>
		public void applyFilter(ref bool bIsResult, GetParams p_oGetParams, GenericMessageItem objGenericMsgItem, MailItemType p_enumItemType)
		{
			bIsResult = true;
			FilterOption objFilter = p_oGetParams == null ? null : p_oGetParams.ObjectFilter;
			if (objFilter == null || objGenericMsgItem == null)
				return;
			CheckItemType objKinds = objFilter.ObjChkItemType;
			switch (p_enumItemType)
			{
				case MailItemType.MAIL:
					Mail objMail = objGenericMsgItem as Mail;
					bIsResult = (objKinds == null || objKinds.bChkAll || objKinds.bCkhMail)
						&& (objMail == null || InRange(objMail.ReceivedDateTime != DateTime.MinValue ? objMail.ReceivedDateTime : objMail.SentOn, objFilter.ObjDateMailFrom, objFilter.ObjDateMailTo));
					break;
				case MailItemType.CALENDAR:
					AppointmentItem objAppointment = objGenericMsgItem as AppointmentItem;
					bIsResult = (objKinds == null || objKinds.bChkAll || objKinds.bCkhCalendar)
						&& (objAppointment == null || InRange(objAppointment.Start, objFilter.ObjDateCalFrom, objFilter.ObjDateCalTo));
					break;
				case MailItemType.TASK:
					TaskItem objTask = objGenericMsgItem as TaskItem;
					bIsResult = (objKinds == null || objKinds.bChkAll || objKinds.bCkhTask)
						&& (objTask == null || InRange(objTask.StartDate, objFilter.ObjDateTaskFrom, objFilter.ObjDateTaskTo));
					break;
			}
		}

		private static bool InRange(DateTime p_dtValue, DateTime p_dtFrom, DateTime p_dtTo)
		{
			return (p_dtFrom == DateTime.MinValue || p_dtValue >= p_dtFrom) && (p_dtTo == DateTime.MinValue || p_dtValue <= p_dtTo);
		}

		#region Recurrence
		/// <summary>
		/// The recurrence blob of an appointment or task (RecurrenceState, hex) read into its
		/// recurrence type and a readable description (RecurrenceString of an appointment).
		/// </summary>
		public void setRecuurence(GenericMessageItem l_oReturnCalendar)
		{
			AppointmentItem objAppointment = l_oReturnCalendar as AppointmentItem;
			TaskItem objTask = l_oReturnCalendar as TaskItem;
			string strState = objAppointment != null ? objAppointment.RecurrenceState : (objTask != null ? objTask.RecurrenceState : null);
			RecurrencePattern objPattern = RecurrencePattern.Parse(strState);
			if (objPattern == null)
				return;
			if (objAppointment != null)
			{
				objAppointment.IsRecurring = true;
				objAppointment.RecurrenceType = objPattern.m_iType;
				objAppointment.RecurrenceString = objPattern.Describe();
			}
			else
			{
				objTask.IsRecurring = true;
				objTask.RecurrenceType = objPattern.m_iType;
			}
		}

		/// <summary>
		/// Recurrence pattern of [MS-OXOCAL] 2.2.1.44.1, as stored in the appointment and task
		/// recurrence properties.
		/// </summary>
		private class RecurrencePattern
		{
			internal int m_iType;			// 1 daily, 2 weekly, 3 monthly, 4 yearly
			internal int m_iPatternType;
			internal uint m_uPeriod;
			internal uint m_uDays;
			internal uint m_uDayOfMonth;
			internal uint m_uEndType;
			internal uint m_uCount;
			internal DateTime m_dtStart;
			internal DateTime m_dtEnd;

			internal static RecurrencePattern Parse(string p_strHex)
			{
				if (string.IsNullOrEmpty(p_strHex) || p_strHex.Length < 44 || p_strHex.Length % 2 != 0)
					return null;
				byte[] arrData = new byte[p_strHex.Length / 2];
				for (int i = 0; i < arrData.Length; i++)
				{
					if (!byte.TryParse(p_strHex.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out arrData[i]))
						return null;
				}
				try
				{
					BinaryReader objReader = new BinaryReader(new MemoryStream(arrData));
					objReader.ReadUInt32();		// reader and writer version
					int iFrequency = objReader.ReadUInt16();
					if (iFrequency < 0x200A || iFrequency > 0x200D)
						return null;
					RecurrencePattern objPattern = new RecurrencePattern();
					objPattern.m_iType = iFrequency - 0x200A + 1;
					objPattern.m_iPatternType = objReader.ReadUInt16();
					objReader.ReadUInt16();		// calendar type
					objReader.ReadUInt32();		// first date time
					objPattern.m_uPeriod = objReader.ReadUInt32();
					objReader.ReadUInt32();		// sliding flag
					switch (objPattern.m_iPatternType)
					{
						case 1:
							objPattern.m_uDays = objReader.ReadUInt32();
							break;
						case 2: case 4: case 0xA: case 0xC:
							objPattern.m_uDayOfMonth = objReader.ReadUInt32();
							break;
						case 3: case 0xB:
							objPattern.m_uDays = objReader.ReadUInt32();
							objPattern.m_uDayOfMonth = objReader.ReadUInt32();
							break;
					}
					objPattern.m_uEndType = objReader.ReadUInt32();
					objPattern.m_uCount = objReader.ReadUInt32();
					objReader.ReadUInt32();		// first day of week
					objReader.ReadBytes(4 * (int)objReader.ReadUInt32());	// deleted instances
					objReader.ReadBytes(4 * (int)objReader.ReadUInt32());	// modified instances
					DateTime dtBase = new DateTime(1601, 1, 1);
					objPattern.m_dtStart = dtBase.AddMinutes(objReader.ReadUInt32());
					objPattern.m_dtEnd = dtBase.AddMinutes(objReader.ReadUInt32());
					return objPattern;
				}
				catch (EndOfStreamException)
				{
					return null;
				}
			}

			internal string Describe()
			{
				StringBuilder objText = new StringBuilder();
				switch (m_iType)
				{
					case 1:
						objText.Append(m_iPatternType == 1 ? "Occurs every weekday" : "Occurs every " + (m_uPeriod / 1440) + " day(s)");
						break;
					case 2:
						objText.Append("Occurs every " + m_uPeriod + " week(s) on " + string.Join(", ", DayNames()));
						break;
					case 3:
						objText.Append(m_iPatternType == 3 ? "Occurs the " + Nth() + " " + string.Join(", ", DayNames()) + " of every " + m_uPeriod + " month(s)" : "Occurs day " + m_uDayOfMonth + " of every " + m_uPeriod + " month(s)");
						break;
					default:
						objText.Append("Occurs every " + (m_uPeriod / 12) + " year(s)");
						break;
				}
				objText.Append(" effective " + m_dtStart.ToString("yyyy-MM-dd"));
				if (m_uEndType == 0x2021)
					objText.Append(" until " + m_dtEnd.ToString("yyyy-MM-dd"));
				else if (m_uEndType == 0x2022)
					objText.Append(" for " + m_uCount + " occurrence(s)");
				return objText.ToString();
			}

			internal string ToRRule()
			{
				string[] arrFrequency = { "DAILY", "WEEKLY", "MONTHLY", "YEARLY" };
				StringBuilder objRule = new StringBuilder("FREQ=" + arrFrequency[m_iType - 1]);
				uint uInterval = m_iType == 1 ? (m_iPatternType == 1 ? 1 : m_uPeriod / 1440) : (m_iType == 4 ? m_uPeriod / 12 : m_uPeriod);
				objRule.Append(";INTERVAL=" + Math.Max(1, uInterval));
				if (m_uDays != 0)
				{
					string strDays = string.Join(",", Array.ConvertAll(DayNames(), d => d.Substring(0, 2).ToUpperInvariant()));
					objRule.Append((m_iPatternType == 3 ? ";BYSETPOS=" + (m_uDayOfMonth == 5 ? -1 : (int)m_uDayOfMonth) : string.Empty) + ";BYDAY=" + strDays);
				}
				else if (m_uDayOfMonth != 0)
					objRule.Append(";BYMONTHDAY=" + m_uDayOfMonth);
				if (m_uEndType == 0x2021)
					objRule.Append(";UNTIL=" + m_dtEnd.ToString("yyyyMMdd"));
				else if (m_uEndType == 0x2022)
					objRule.Append(";COUNT=" + m_uCount);
				return objRule.ToString();
			}

			private string[] DayNames()
			{
				System.Collections.Generic.List<string> lstDays = new System.Collections.Generic.List<string>();
				for (int i = 0; i < 7; i++)
				{
					if ((m_uDays & (1u << i)) != 0)
						lstDays.Add(m_arrDayNames[i]);
				}
				return lstDays.ToArray();
			}

			private string Nth()
			{
				string[] arrNth = { "first", "second", "third", "fourth", "last" };
				return m_uDayOfMonth >= 1 && m_uDayOfMonth <= 5 ? arrNth[m_uDayOfMonth - 1] : m_uDayOfMonth.ToString();
			}
		}
		#endregion

		/// <summary>
		/// Fills the time-zone fields an appointment left empty: its zone defaults to this
		/// machine's, and the start and end in their own zones to the start and end.
		/// </summary>
		public void setTimeZone(ref AppointmentItem objCalItem)
		{
			if (objCalItem == null)
				return;
			if (string.IsNullOrEmpty(objCalItem.TimeZone))
				objCalItem.TimeZone = TimeZoneInfo.Local.DisplayName;
			if (objCalItem.StartInStartTimeZone == DateTime.MinValue)
				objCalItem.StartInStartTimeZone = objCalItem.Start;
			if (objCalItem.EndInEndTimeZone == DateTime.MinValue)
				objCalItem.EndInEndTimeZone = objCalItem.End;
		}

		/// <summary>
		/// Writes the appointment as an iCalendar (.ics) file into the destination folder and keeps
		/// its path in AbsoluteFilePath.
		/// </summary>
		public void CreateIcsFile(ref AppointmentItem objCalItem, string p_strDestFolderPath)
		{
			if (objCalItem == null || string.IsNullOrEmpty(p_strDestFolderPath))
				return;
			string strName = objCalItem.Appointment_ID != null && objCalItem.Appointment_ID.m_objFolderID != null ? objCalItem.Appointment_ID.GetUniqueID() : Guid.NewGuid().ToString();
			StringBuilder objIcs = new StringBuilder();
			objIcs.Append("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nPRODID:-//TORTEZA//SysReader2Helper//EN\r\nBEGIN:VEVENT\r\n");
			objIcs.Append("UID:" + strName + "\r\n");
			objIcs.Append("DTSTAMP:" + DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
			objIcs.Append("DTSTART:" + objCalItem.Start.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
			objIcs.Append("DTEND:" + objCalItem.End.ToUniversalTime().ToString("yyyyMMdd'T'HHmmss'Z'") + "\r\n");
			objIcs.Append("SUMMARY:" + Escape(objCalItem.Subject) + "\r\n");
			if (!string.IsNullOrEmpty(objCalItem.Location))
				objIcs.Append("LOCATION:" + Escape(objCalItem.Location) + "\r\n");
			if (!string.IsNullOrEmpty(objCalItem.Body))
				objIcs.Append("DESCRIPTION:" + Escape(objCalItem.Body) + "\r\n");
			if (!string.IsNullOrEmpty(objCalItem.SenderEmailAddress))
				objIcs.Append("ORGANIZER:mailto:" + objCalItem.SenderEmailAddress + "\r\n");
			RecurrencePattern objPattern = RecurrencePattern.Parse(objCalItem.RecurrenceState);
			if (objPattern != null)
				objIcs.Append("RRULE:" + objPattern.ToRRule() + "\r\n");
			objIcs.Append("END:VEVENT\r\nEND:VCALENDAR\r\n");
			string strPath = Path.Combine(p_strDestFolderPath, strName + ".ics");
			File.WriteAllText(strPath, objIcs.ToString());
			objCalItem.AbsoluteFilePath = strPath;
		}

		private static string Escape(string p_strText)
		{
			return (p_strText ?? string.Empty).Replace("\\", "\\\\").Replace(";", "\\;").Replace(",", "\\,").Replace("\r\n", "\\n").Replace("\n", "\\n");
		}
	}
}

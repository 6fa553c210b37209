using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
	[Serializable]
	public class AppointmentItem : GenericMessageItem
	{
		public string RecurrenceState { get; set; }
		public bool IsRecurring { get; set; }
		public AppointmentID Appointment_ID { get; set; }
		public string FolderPath { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string EntryID { get; set; }
		public string To { get; set; }
		public int RecurrenceType { get; set; }
		public int Importance { get; set; }
		public string Categories { get; set; }
		public string RTFBody { get; set; }
		public string HTMLBody { get; set; }
		public string MessageClass { get; set; }
		public string Body { get; set; }
		public string Subject { get; set; }
		public string Location { get; set; }
		public string SenderEmailAddress { get; set; }
		public string TimeZone { get; set; }
		public DateTime SentOn { get; set; }
		public DateTime ClipStart { get; set; }
		public DateTime ClipEnd { get; set; }
		public bool HidePaperClip { get; set; }
		public string SenderName { get; set; }
		public DateTime LastModificationTime { get; set; }
		public bool AllDayEvent { get; set; }
		public DateTime EndInEndTimeZone { get; set; }
		public DateTime StartInStartTimeZone { get; set; }
		public string RecurrenceString { get; set; }
		public int ReminderMinutesBeforeStart { get; set; }
		public int InternetCodepage { get; set; }
		public int BodyFormat { get; set; }
		public DateTime ReceivedTime { get; set; }
		public bool UnRead { get; set; }
		public int Size { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
		public string StartTimeZone { get; set; }
		public string EndTimeZone { get; set; }
		public bool ResponseRequested { get; set; }
		public string SenderEmailType { get; set; }
		public string Organizer { get; set; }
		public int Flags { get; set; }
		public DateTime ReminderTime { get; set; }
		public DateTime CommonStart { get; set; }
		public DateTime CommonEnd { get; set; }
		public int BusyStatus { get; set; }
		public int MeetingStatus { get; set; }
		public int ResponseStatus { get; set; }
		public int Duration { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}

	[Serializable]
	public class ContactItem : GenericMessageItem
	{
		public ContactID Contact_ID { get; set; }
		public string FoldePath { get; set; }
		public DateTime Anniversary { get; set; }
		public string AssistantName { get; set; }
		public DateTime Birthday { get; set; }
		public string BusinessTelephoneNumber { get; set; }
		public string PrimaryTelephoneNumber { get; set; }
		public string Body { get; set; }
		public string CompanyName { get; set; }
		public string FileAs { get; set; }
		public string FullName { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public string LastName { get; set; }
		public int Gender { get; set; }
		public string HomeAddressCity { get; set; }
		public string HomeAddressCountry { get; set; }
		public string Email1Address { get; set; }
		public string Fax1OriginalDisplayName { get; set; }
		public string HomeTelephoneNumber { get; set; }
		public string HomeAddressState { get; set; }
		public string HomeAddressStreet { get; set; }
		public string WebPage { get; set; }
		public string HomeAddressPostalCode { get; set; }
		public string JobTitle { get; set; }
		public string EntryID { get; set; }
		public string Spouse { get; set; }
		public string NickName { get; set; }
		public string MobileTelephoneNumber { get; set; }
		public string OtherTelephoneNumber { get; set; }
		public string CompanyMainTelephoneNumber { get; set; }
		public string BusinessAddress { get; set; }
		public string HomeAddress { get; set; }
		public string BusinessAddressPostOfficeBox { get; set; }
		public string BusinessAddressCity { get; set; }
		public string BusinessAddressState { get; set; }
		public string BusinessAddressCountry { get; set; }
		public string BusinessAddressPostalCode { get; set; }
		public int Importance { get; set; }
		public string PersonalHomePage { get; set; }
		public int InternetCodepage { get; set; }
		public string Children { get; set; }
		public string Mileage { get; set; }
		public string Location { get; set; }
		public string ComputerNetworkName { get; set; }
		public string BillingInformation { get; set; }
		public string ContactAccount { get; set; }
		public string Title { get; set; }
		public string Suffix { get; set; }
		public string RadioTelephoneNumber { get; set; }
		public string Business2TelephoneNumber { get; set; }
		public string Home2TelephoneNumber { get; set; }
		public string OtherAddressCity { get; set; }
		public string OtherAddressPostalCode { get; set; }
		public string OtherAddressState { get; set; }
		public string OtherAddressStreet { get; set; }
		public string BusinessAddressStreet { get; set; }
		public string Companies { get; set; }
		public string Department { get; set; }
		public string Profession { get; set; }
		public string ManagerName { get; set; }
		public string PagerNumber { get; set; }
		public string CarTelephoneNumber { get; set; }
		public string ISDNNumber { get; set; }
		public string InternetFreeBusyAddress { get; set; }
		public string HomeFaxNumber { get; set; }
		public string BusinessFaxNumber { get; set; }
		public string OtherFaxNumber { get; set; }
		public string Email2Address { get; set; }
		public string Email3Address { get; set; }
		public string Email2DisplayName { get; set; }
		public string Email3DisplayName { get; set; }
		public string IMAddress { get; set; }
		public string MessageClass { get; set; }
		public string HTMLBody { get; set; }
		public string RTFBody { get; set; }
		public string Language { get; set; }
		public string Email1DisplayName { get; set; }
		public string OrganizationalIDNumber { get; set; }
		public string CallbackTelephoneNumber { get; set; }
		public string TelexNumber { get; set; }
		public string Hobby { get; set; }
		public string ReferredBy { get; set; }
		public string TTYTDDTelephoneNumber { get; set; }
		public string OtherAddressCountry { get; set; }
		public string AssistantTelephoneNumber { get; set; }
		public int BodyFormat { get; set; }
		public DateTime SentOn { get; set; }
		public DateTime ReceivedTime { get; set; }
		public bool UnRead { get; set; }
		public int Size { get; set; }
		public bool HasPicture { get; set; }
		public string OfficeLocation { get; set; }
		public string HomeAddressPostOfficeBox { get; set; }
		public string OtherAddressPostOfficeBox { get; set; }
		public string Email1AddressType { get; set; }
		public string Email2AddressType { get; set; }
		public string Email3AddressType { get; set; }
		public string SenderName { get; set; }
		public string SenderEmailAddress { get; set; }
		public string SenderEmailType { get; set; }
		public string Initials { get; set; }
		public string OtherAddress { get; set; }
		public string Subject { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}

	[Serializable]
	public class DistListItem : GenericMessageItem
	{
		public List<DistListEntry> Members { get; set; }
		public string DepartmentName { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}

	[Serializable]
	public class JournalItem : GenericMessageItem
	{
		public JournalID Journal_ID { get; set; }
		public string FolderPath { get; set; }
		public int Importance { get; set; }
		public int Duration { get; set; }
		public string SenderEmailAddress { get; set; }
		public string Subject { get; set; }
		public string EntryID { get; set; }
		public string Companies { get; set; }
		public string Categories { get; set; }
		public string Body { get; set; }
		public DateTime Start { get; set; }
		public DateTime End { get; set; }
		public string MessageClass { get; set; }
		public string RTFBody { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
		public int InternetCodepage { get; set; }
		public int BodyFormat { get; set; }
		public DateTime SentOn { get; set; }
		public DateTime ReceivedTime { get; set; }
		public bool UnRead { get; set; }
		public string HTMLBody { get; set; }
		public int Size { get; set; }
		public int Sensitivity { get; set; }
		public bool DocPosted { get; set; }
		public bool DocSaved { get; set; }
		public bool DocRouted { get; set; }
		public bool DocPrinted { get; set; }
		public string SenderName { get; set; }
		public DateTime CommonStart { get; set; }
		public DateTime CommonEnd { get; set; }
		public string Type { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}

	[Serializable]
	public class Mail : GenericMessageItem
	{
		public string ReplyTo { get; set; }
		public MailID m_objMailID;
		public string m_strEMLFilePath;
		public string m_strFolderPath;
		/// <summary>
		/// Another name of m_objMailID: the readers set one and read the other.
		/// </summary>
		public MailID m_objMail_ID
		{
			get { return m_objMailID; }
			set { m_objMailID = value; }
		}
		public int Size { get; set; }
		public string Subject { get; set; }
		public DateTime SentOn { get; set; }
		public DateTime ReceivedDateTime { get; set; }
		public string HTMLBody { get; set; }
		public string Body { get; set; }
		public string ConversationTopic { get; set; }
		public string SenderEmailAddress { get; set; }
		public string SenderName { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
		public string FolderPath { get; set; }
		public byte[] ByteArrHtmlBody { get; set; }
		public string TransportMessageHeader { get; set; }
		public string RTFBody { get; set; }
		public int Importance { get; set; }
		public int FlagStatus { get; set; }
		public string FlagRequest { get; set; }
		public int InternetCodepage { get; set; }
		public string InternetMessageID { get; set; }
		public int BodyFormat { get; set; }
		public bool UnRead { get; set; }
		public int Flags { get; set; }
		public string MessageClass { get; set; }
		public string SenderEmailType { get; set; }
		public DateTime CreationTime { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}

	[Serializable]
	public class NoteItem : GenericMessageItem
	{
		public NoteID Note_ID { get; set; }
		public string FolderPath { get; set; }
		public int Color { get; set; }
		public string SenderEmailAddress { get; set; }
		public string Subject { get; set; }
		public string HTMLBody { get; set; }
		public string Categories { get; set; }
		public string MessageClass { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
		public string RTFBody { get; set; }
		public int InternetCodepage { get; set; }
		public int BodyFormat { get; set; }
		public DateTime SentOn { get; set; }
		public DateTime ReceivedTime { get; set; }
		public bool UnRead { get; set; }
		public int Size { get; set; }
		public int Importance { get; set; }
		public int Sensitivity { get; set; }
		public string Body { get; set; }
		public int Width { get; set; }
		public int Height { get; set; }
		public int Left { get; set; }
		public int Top { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}

	[Serializable]
	public class TaskItem : GenericMessageItem
	{
		public TaskID Task_ID { get; set; }
		public string FolderPath { get; set; }
		public int PercentComplete { get; set; }
		public int Importance { get; set; }
		public string Categories { get; set; }
		public string Companies { get; set; }
		public string Owner { get; set; }
		public string To { get; set; }
		public string CC { get; set; }
		public string BCC { get; set; }
		public string BillingInformation { get; set; }
		public string FlagRequest { get; set; }
		public string Mileage { get; set; }
		public string SenderEmailAddress { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }
		public DateTime SentOn { get; set; }
		public string MessageClass { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime DueDate { get; set; }
		public string RTFBody { get; set; }
		public int InternetCodepage { get; set; }
		public int BodyFormat { get; set; }
		public DateTime ReceivedTime { get; set; }
		public bool UnRead { get; set; }
		public int Size { get; set; }
		public int Sensitivity { get; set; }
		public string HTMLBody { get; set; }
		public string RecurrenceState { get; set; }
		public bool IsRecurring { get; set; }
		public int ActualWork { get; set; }
		public int TotalWork { get; set; }
		public bool Complete { get; set; }
		public int RecurrenceType { get; set; }
		public DateTime EndDate { get; set; }
		public string SenderName { get; set; }
		public string SenderEmailType { get; set; }
		public int Flags { get; set; }
		public DateTime ReminderTime { get; set; }
		public int ReminderMinutesBeforeStart { get; set; }
		public DateTime CommonStart { get; set; }
		public DateTime CommonEnd { get; set; }
		public bool TeamTask { get; set; }
		public bool TaskAccepted { get; set; }
		public DateTime DateCompleted { get; set; }
		public Status Status { get; set; }

		public override bool Clone(object source)
		{
			return ItemCopier.Copy(source, this);
		}
	}
	[Serializable]
	public class DistListEntry
	{
		public string Name { get; set; }
		public string EmailID { get; set; }
	}

	/// <summary>
	/// A mailbox of a store as the readers report it.
	/// </summary>
	[Serializable]
	public class Mailbox
	{
		public MailboxID m_objMailboxID;
		public string m_strMailboxName;
		public bool m_isPublicStore;

		public Mailbox()
		{
		}

		public Mailbox(MailboxID p_objMailboxID, string p_strMailboxName)
		{
			m_objMailboxID = p_objMailboxID;
			m_strMailboxName = p_strMailboxName;
		}
	}

	/// <summary>
	/// Attachment of a mail or of another item.
	/// </summary>
	[Serializable]
	public class Attachment : IDisposable
	{
		public AttachmentID Attachment_ID { get; set; }
		public string FileName { get; set; }
		public string DisplayName { get; set; }
		public string Extension { get; set; }
		public string ContentID { get; set; }
		public int FileSize { get; set; }
		public byte[] AsArray { get; set; }
		public bool IsEmbeded { get; set; }
		public object EmbeddedMessage { get; set; }
		public bool Hidden { get; set; }
		public bool AttachmentContactPhoto { get; set; }
		public int AttachmentLinkID { get; set; }

		public void Dispose()
		{
			AsArray = null;
			IDisposable objEmbedded = EmbeddedMessage as IDisposable;
			if (objEmbedded != null)
				objEmbedded.Dispose();
			EmbeddedMessage = null;
		}
	}

	[Serializable]
	public class AttachmentID
	{
		public MailID m_objItemID;
		public IPMClassType m_objItemType;
		public string m_strAttachmentID;

		public AttachmentID()
		{
		}

		public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, string p_strAttachmentID)
			: this(p_strReaderID, p_strMailboxID, p_strFolderID, p_strItemID, p_strAttachmentID, IPMClassType.NOTE)
		{
		}

		public AttachmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strItemID, string p_strAttachmentID, IPMClassType p_objItemType)
		{
			m_objItemID = new MailID(p_strReaderID, p_strMailboxID, p_strFolderID, p_strItemID);
			m_strAttachmentID = p_strAttachmentID;
			m_objItemType = p_objItemType;
		}
	}

	public enum RecType
	{
		Daily,
		Weekly,
		Monthly,
		Yearly
	}

	/// <summary>
	/// Status of a task, in the order of the task status property (0 not started to 4 deferred).
	/// </summary>
	public enum Status
	{
		NotStarted,
		InProgress,
		Completed,
		WaitingOnOthers,
		Deferred
	}

	/// <summary>
	/// Recurrence of an appointment or a task.
	/// </summary>
	[Serializable]
	public class Recurrence
	{
		public string RecurreneType { get; set; }
		public DateTime RecurrenceStartDate { get; set; }
		public DateTime RecurrenceEndDate { get; set; }
		public RecType RecurrencePattern { get; set; }
	}

	/// <summary>
	/// Daily recurrence settings, beside Weekly, Monthly and Yearly.
	/// </summary>
	[Serializable]
	public class Daily
	{
	}

	internal static class ItemCopier
	{
		/// <summary>
		/// Copies every readable and writable property of source into target when both are of the
		/// same type; false otherwise.
		/// </summary>
		internal static bool Copy(object source, object target)
		{
			if (source == null || source.GetType() != target.GetType())
				return false;
			foreach (System.Reflection.PropertyInfo objProperty in target.GetType().GetProperties())
			{
				if (objProperty.CanRead && objProperty.CanWrite && objProperty.GetIndexParameters().Length == 0)
					objProperty.SetValue(target, objProperty.GetValue(source, null), null);
			}
			return true;
		}
	}
}

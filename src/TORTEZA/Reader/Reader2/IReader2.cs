using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
	public delegate void CalendarFound(AppointmentItem p_objCalendarItem);
	public delegate void ContactFound(ContactItem p_objContactItem);
	public delegate void TaskFound(TaskItem p_objTaskItem);
	public delegate void NoteFound(NoteItem p_objNoteItem);
	public delegate void JournalFound(JournalItem p_objJournalItem);
	public delegate void DistributionListFound(DistListItem p_objDistListItem);

	/// <summary>
	/// The second reader interface: every kind of item besides mail, read with the filters of
	/// GetParams.
	/// </summary>
	public interface IReader2
	{
		event ContactFound eventContactFound;
		event CalendarFound eventCalendarFound;
		event TaskFound eventTaskFound;
		event NoteFound eventNoteFound;
		event JournalFound eventJournalFound;
		event DistributionListFound eventDistListFound;

		uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds);
		Mail GetMail(GetParams p_objGetParams, MailID p_objMailId);
		uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId);
		ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID);
		uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs);
		AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID);
		uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs);
		TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID);
		uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs);
		NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID);
		uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs);
		JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID);
		uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs);
		DistListItem GetDistributionList(GetParams p_objGetParams, DistributionListID p_objDistributionListID);
		uint GetDistributionItemsList(GetParams p_objGetParams, DistributionListID[] p_objMailId);
	}

	/// <summary>
	/// Creates the reader of a store; the key must be the one the readers know.
	/// </summary>
	public abstract class IReaderFactory2
	{
		public abstract IReader CreateInstance(string p_strEdbPath, string p_strDestFolderPath, string p_strkey);
		public abstract IReader CreateInstance(string p_strEdbPath, string p_strDestFolderPath, string p_strFileType, string p_strkey);
		public abstract IReader CreateInstance(DeSerialiseParams p_objDeSerialiseParams, string p_strkey);
		public abstract IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey);
	}
}

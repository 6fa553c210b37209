namespace TORTEZA.SysMessagingItems
{
	/// <summary>
	/// Kind of a folder. Each reader spells the kinds its own way; every spelling is an alias of
	/// the one value of its kind. The numbers are those FolderID.GetFolderObject reads back.
	/// </summary>
	public enum FolderType
	{
		Unidentified = 0, ipm_Notes = Unidentified, UNKNOWN = Unidentified, IPF_UNKNOWN = Unidentified,
		CalFolder = 1, ipm_Appointment = CalFolder, CALENDAR = CalFolder, IPF_APPOINTMENT = CalFolder, Appointment = CalFolder, Calendar = CalFolder, CALENDER = CalFolder,
		JournalFolder = 3, ipm_Journal = JournalFolder, JOURNAL = JournalFolder, IPF_JOURNAL = JournalFolder, Journal = JournalFolder,
		MailFolder = 4, ipm_Message = MailFolder, MAIL = MailFolder, IPF_NOTE = MailFolder, Email = MailFolder, EMAIL = MailFolder, Other = MailFolder,
		NoteFolder = 5, ipm_StickyNote = NoteFolder, NOTE = NoteFolder, IPF_NOTE_COLOR = NoteFolder, Notes = NoteFolder,
		TaskFolder = 6, ipm_Task = TaskFolder, TASK = TaskFolder, IPF_TASK = TaskFolder, Tasks = TaskFolder,
		ContactFolder = 7, ipm_Contact = ContactFolder, CONTACT = ContactFolder, IPF_CONTACT = ContactFolder, Contact = ContactFolder, Contacts = ContactFolder,
		DistributionFolder = 8, DISTRIBUTION_LIST = DistributionFolder,
		StoreFolder = 9
	}

	/// <summary>
	/// Kind of an item, every reader's spelling an alias of the one value of its kind.
	/// </summary>
	public enum IPMClassType
	{
		NOTE, ipmNote = NOTE, IPM_NOTE = NOTE, Email = NOTE, ipmMail = NOTE,
		JOURNAL, ipmJournal = JOURNAL, IPM_JOURNAL = JOURNAL, Journal = JOURNAL,
		TASK, ipmTask = TASK, IPM_TASK = TASK, TaskItem = TASK, IPMTask = TASK,
		APPOINTMENT, ipmAppointment = APPOINTMENT, IPM_APPOINTMENT = APPOINTMENT, Appointment = APPOINTMENT, IPM_Appointment = APPOINTMENT,
		CONTACT, ipmContact = CONTACT, IPM_CONTACT = CONTACT, Contact = CONTACT, ipcIPF_Contact = CONTACT,
		STICKYNOTE, StickyNote = STICKYNOTE, oNote = STICKYNOTE,
		DISTLIST,
		IPM_RECALL
	}

	public enum ObjectType
	{
		DOCUMENT = 10
	}

	public enum FileType
	{
	}

	public enum RecSubType
	{
	}

	public enum Months
	{
	}

	public enum Weeks
	{
	}

	public enum WeekDays
	{
	}

	/// <summary>
	/// Extra properties of a folder or document; no member is read.
	/// </summary>
	[System.Serializable]
	public class ProeprtyData
	{
	}
}

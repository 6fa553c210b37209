using System;
using System.Collections.Generic;
using System.Linq;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace Start
{
	/// <summary>
	/// Prints one line per thing a reader's events report, and keeps the folders and item ids
	/// reported so the commands can read the folders and fetch the items again.
	/// </summary>
	internal class Printer
	{
		internal readonly List<Mailbox> m_lstMailboxes = new List<Mailbox>();
		internal readonly List<FolderID> m_lstFolders = new List<FolderID>();
		internal readonly List<object> m_lstItemIds = new List<object>();
		/// <summary>Ids of the attachments reported (an attached message's own parts left out).</summary>
		internal readonly List<AttachmentID> m_lstAttachmentIds = new List<AttachmentID>();
		internal int m_iCount;
		/// <summary>True where the reader reports attachments through their own event, so a mail line does not list them again.</summary>
		private bool m_bAttachmentEvents;
		/// <summary>Deepens the attachment lines of an attached message's own parts.</summary>
		private string m_strIndent = string.Empty;

		internal void Attach(IReader p_objReader)
		{
			p_objReader.eGetMailbox += Mailbox;
			p_objReader.eGetFolder += Folder;
			p_objReader.eGetMail += Mail;
			p_objReader.eGetAttachment += Attachment;
			m_bAttachmentEvents = true;
			IReader2 objReader2 = p_objReader as IReader2;
			if (objReader2 == null)
				return;
			objReader2.eventContactFound += Contact;
			objReader2.eventCalendarFound += Calendar;
			objReader2.eventTaskFound += Task;
			objReader2.eventNoteFound += Note;
			objReader2.eventJournalFound += Journal;
		}

		private void Line(string p_strText)
		{
			m_iCount++;
			Console.WriteLine(p_strText);
		}

		internal void Mailbox(object p_objMailbox)
		{
			Mailbox objMailbox = (Mailbox)p_objMailbox;
			m_lstMailboxes.Add(objMailbox);
			Line("mailbox: " + objMailbox.m_strMailboxName + (objMailbox.m_isPublicStore ? " (public)" : string.Empty));
		}

		internal void Folder(object p_objFolder)
		{
			Folder objFolder = (Folder)p_objFolder;
			if (!m_lstFolders.Contains(objFolder.m_objFolderID))
				m_lstFolders.Add(objFolder.m_objFolderID);
			Line("folder: " + (string.IsNullOrEmpty(objFolder.m_folderPath) ? objFolder.m_strFolderName : objFolder.m_folderPath) + (string.IsNullOrEmpty(objFolder.m_folderPath) || string.IsNullOrEmpty(objFolder.m_strFolderName) || objFolder.m_folderPath.EndsWith(@"\" + objFolder.m_strFolderName, StringComparison.Ordinal) ? string.Empty : " (" + objFolder.m_strFolderName + ")") + " [" + (FolderType)objFolder.m_objFolderID.m_FolderType + "]");
		}

		internal void Mail(Mail p_objMail)
		{
			m_lstItemIds.Add(p_objMail.m_objMailID);
			int iAttachments = p_objMail.Attachments == null ? 0 : p_objMail.Attachments.Count;
			Line("mail: from " + p_objMail.SenderEmailAddress + " | to " + p_objMail.To + (string.IsNullOrEmpty(p_objMail.CC) ? string.Empty : " | cc " + p_objMail.CC) + " | subject " + p_objMail.Subject + " | body " + (p_objMail.Body ?? string.Empty).Length + " chars" + (p_objMail.ByteArrHtmlBody == null ? string.Empty : " | html " + p_objMail.ByteArrHtmlBody.Length + " bytes") + " | attachments " + iAttachments);
			if (!m_bAttachmentEvents && p_objMail.Attachments != null && p_objMail.Attachments.OfType<Attachment>().Any(a => a.AsArray != null || a.EmbeddedMessage is Mail))
			{
				foreach (Attachment objAttachment in p_objMail.Attachments)
					Attachment(objAttachment);
			}
		}

		internal void Attachment(Attachment p_objAttachment)
		{
			if (m_strIndent.Length == 0)
				m_lstAttachmentIds.Add(p_objAttachment.Attachment_ID);
			Mail objEmbedded = p_objAttachment.EmbeddedMessage as Mail;
			// An attached message fetched by id has no name or size of its own: its mail's subject and size stand for them
			Line("  " + m_strIndent + "attachment: " + (p_objAttachment.FileName ?? (objEmbedded != null ? objEmbedded.Subject : null)) + " | " + (p_objAttachment.AsArray != null ? p_objAttachment.AsArray.Length : (objEmbedded != null && p_objAttachment.FileSize == 0 ? objEmbedded.Size : p_objAttachment.FileSize)) + " bytes" + (p_objAttachment.Hidden ? " | inline" : string.Empty) + (p_objAttachment.IsEmbeded ? " | embedded" : string.Empty));
			if (objEmbedded == null || objEmbedded.Attachments == null)
				return;
			m_strIndent += "  ";
			foreach (Attachment objInner in objEmbedded.Attachments)
				Attachment(objInner);
			m_strIndent = m_strIndent.Substring(2);
		}

		internal void Contact(ContactItem p_objContact)
		{
			m_lstItemIds.Add(p_objContact.Contact_ID);
			Line("contact: " + p_objContact.FullName + " | " + p_objContact.Email1Address + Phone("business", p_objContact.BusinessTelephoneNumber) + Phone("mobile", p_objContact.MobileTelephoneNumber) + Phone("home", p_objContact.HomeTelephoneNumber));
		}

		private static string Phone(string p_strKind, string p_strNumber)
		{
			return string.IsNullOrEmpty(p_strNumber) ? string.Empty : " | " + p_strKind + " " + p_strNumber;
		}

		internal void Calendar(AppointmentItem p_objAppointment)
		{
			m_lstItemIds.Add(p_objAppointment.Appointment_ID);
			Line("calendar: " + p_objAppointment.Subject + " | " + p_objAppointment.Start.ToString("yyyy-MM-dd HH:mm") + " - " + p_objAppointment.End.ToString("yyyy-MM-dd HH:mm") + " | " + p_objAppointment.Location + (p_objAppointment.IsRecurring ? " | " + p_objAppointment.RecurrenceString : string.Empty));
		}

		internal void Task(TaskItem p_objTask)
		{
			m_lstItemIds.Add(p_objTask.Task_ID);
			Line("task: " + p_objTask.Subject + " | due " + p_objTask.DueDate.ToString("yyyy-MM-dd") + " | " + p_objTask.Status + " | " + p_objTask.PercentComplete + "%");
		}

		internal void Note(NoteItem p_objNote)
		{
			m_lstItemIds.Add(p_objNote.Note_ID);
			Line("note: colour " + p_objNote.Color + " | " + (string.IsNullOrEmpty(p_objNote.Body) ? p_objNote.HTMLBody : p_objNote.Body));
		}

		internal void Journal(JournalItem p_objJournal)
		{
			m_lstItemIds.Add(p_objJournal.Journal_ID);
			Line("journal: " + (p_objJournal.Type ?? p_objJournal.EntryID) + " | " + p_objJournal.Subject + " | " + p_objJournal.Start.ToString("yyyy-MM-dd HH:mm") + " | " + p_objJournal.Duration + " min");
		}
	}
}

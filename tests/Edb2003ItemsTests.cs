using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using TORTEZA.SysReader2Helper;
using Tests.EdbGen;
using Xunit;

namespace Tests
{
	/// <summary>Contacts, appointments, tasks, notes and journal entries of a generated Exchange 2003 store, fetched again by id, and the public-folder store, read through EDBFactory as the start's edb command does.</summary>
	public class Edb2003ItemsTests : StoreTest
	{
		/// <summary>Everything a reader's events report, in order.</summary>
		private class Events
		{
			public IReader2 Reader;
			public readonly List<Mailbox> Mailboxes = new List<Mailbox>();
			public readonly List<Folder> Folders = new List<Folder>();
			public readonly List<object> Items = new List<object>();
		}

		/// <summary>Scans the store and reads every folder reported.</summary>
		private Events Read(string p_strPath)
		{
			IReader l_objReader = new EdbEngine.EDBFactory().CreateInstance(p_strPath, m_strFolder, c_strReaderKey);
			Events l_objEvents = new Events { Reader = (IReader2)l_objReader };
			l_objReader.eGetMailbox += m => l_objEvents.Mailboxes.Add((Mailbox)m);
			l_objReader.eGetFolder += f => l_objEvents.Folders.Add((Folder)f);
			l_objReader.eGetMail += l_objEvents.Items.Add;
			l_objReader.eGetAttachment += l_objEvents.Items.Add;
			l_objEvents.Reader.eventContactFound += l_objEvents.Items.Add;
			l_objEvents.Reader.eventCalendarFound += l_objEvents.Items.Add;
			l_objEvents.Reader.eventTaskFound += l_objEvents.Items.Add;
			l_objEvents.Reader.eventNoteFound += l_objEvents.Items.Add;
			l_objEvents.Reader.eventJournalFound += l_objEvents.Items.Add;
			Assert.True(l_objReader.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, m_objGetParams)));
			foreach (Folder l_objFolder in l_objEvents.Folders.ToList())
				l_objEvents.Reader.GetFolderItems(m_objGetParams, l_objFolder.m_objFolderID);
			return l_objEvents;
		}

		private static string Line(object p_objItem)
		{
			ContactItem l_objContact = p_objItem as ContactItem;
			AppointmentItem l_objAppointment = p_objItem as AppointmentItem;
			TaskItem l_objTask = p_objItem as TaskItem;
			NoteItem l_objNote = p_objItem as NoteItem;
			JournalItem l_objJournal = p_objItem as JournalItem;
			if (l_objContact != null)
				return string.Join("|", "contact", l_objContact.FullName, l_objContact.Email1Address, l_objContact.BusinessTelephoneNumber, l_objContact.MobileTelephoneNumber, l_objContact.HomeTelephoneNumber);
			if (l_objAppointment != null)
				return string.Join("|", "calendar", l_objAppointment.Subject, l_objAppointment.Start.ToString("yyyy-MM-dd HH:mm"), l_objAppointment.End.ToString("yyyy-MM-dd HH:mm"), l_objAppointment.Location, l_objAppointment.IsRecurring, l_objAppointment.RecurrenceType, l_objAppointment.RecurrenceString);
			if (l_objTask != null)
				return string.Join("|", "task", l_objTask.Subject, l_objTask.DueDate.ToString("yyyy-MM-dd"), l_objTask.Status, l_objTask.PercentComplete);
			if (l_objNote != null)
				return string.Join("|", "note", l_objNote.Subject, l_objNote.Color, l_objNote.HTMLBody);
			if (l_objJournal != null)
				return string.Join("|", "journal", l_objJournal.EntryID, l_objJournal.Subject, l_objJournal.Start.ToString("yyyy-MM-dd HH:mm"), l_objJournal.Duration);
			Mail l_objMail = p_objItem as Mail;
			if (l_objMail != null)
				return string.Join("|", "mail", l_objMail.m_objMailID.m_objFolderID.m_strFolderID, l_objMail.Subject, l_objMail.SenderEmailAddress);
			Attachment l_objAttachment = (Attachment)p_objItem;
			return string.Join("|", "attachment", l_objAttachment.FileName, l_objAttachment.AsArray.Length);
		}

		private static readonly string[] s_arrItemLines =
		{
			"contact|Bob Baker|bob.baker@example.com|+1 555 0100|+1 555 0101|",
			"contact|Carol Clark|carol@example.com|||+44 20 7946 0000",
			"calendar|Weekly team meeting|2024-01-08 09:00|2024-01-08 10:00|Room 4|True|2|Occurs every 1 week(s) on Monday, Wednesday effective 2024-01-08 for 10 occurrence(s)",
			"calendar|Dentist|2024-02-14 15:30|2024-02-14 16:15|Main Street 12|False|-1|",
			"task|Prepare budget|2024-03-01|InProgress|25",
			"task|Book flights|2024-02-20|Completed|100",
			"note|Call the printer service|3|Call the printer service on Monday",
			"note|Wi-Fi code|1|Wi-Fi code: 4711-2024",
			"journal|Phone call|Phone call with Bob|2024-01-15 14:00|25",
			"journal|Meeting|Budget meeting|2024-01-16 10:30|60",
		};

		[Fact]
		public void FactoryReportsEachItemKindWithItsFields()
		{
			Events l_objEvents = Read(Edb2003ItemsStore.Write(m_strFolder));

			Assert.Equal(new[] { Edb2003Store.MailboxName }, l_objEvents.Mailboxes.Select(m => m.m_strMailboxName));
			Assert.Equal(Edb2003ItemsStore.Folders.Select(f => "\\\\Alice Example\\" + f[0]), l_objEvents.Folders.Select(f => f.m_folderPath));
			Assert.Equal(new[] { FolderType.ipm_Contact, FolderType.ipm_Appointment, FolderType.ipm_Task, FolderType.ipm_StickyNote, FolderType.ipm_Journal }.Cast<int>(), l_objEvents.Folders.Select(f => (int)f.m_FolderType));
			Assert.Equal(s_arrItemLines, l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void ItemsAndAttachmentsAreFetchedAgainByIdAndListsRaiseOneEventPerId()
		{
			Events l_objItems = Read(Edb2003ItemsStore.Write(m_strFolder));
			object[] l_arrFirst = l_objItems.Items.ToArray();
			IReader2 l_objReader = l_objItems.Reader;
			l_objItems.Items.Clear();
			Assert.Equal(s_arrItemLines, l_arrFirst.Select(i => Line(Again(l_objReader, i))));
			Assert.All(l_objItems.Items, i => Assert.IsType<Attachment>(i));

			ContactID[] l_arrContacts = l_arrFirst.OfType<ContactItem>().Select(c => c.Contact_ID).ToArray();
			AppointmentID[] l_arrAppointments = l_arrFirst.OfType<AppointmentItem>().Select(a => a.Appointment_ID).ToArray();
			TaskID[] l_arrTasks = l_arrFirst.OfType<TaskItem>().Select(t => t.Task_ID).ToArray();
			NoteID[] l_arrNotes = l_arrFirst.OfType<NoteItem>().Select(n => n.Note_ID).ToArray();
			JournalID[] l_arrJournals = l_arrFirst.OfType<JournalItem>().Select(j => j.Journal_ID).ToArray();
			Assert.Equal(new uint[] { 2, 2, 2, 2, 2 }, new[] { l_objReader.GetContactList(m_objGetParams, l_arrContacts), l_objReader.GetCalendarList(m_objGetParams, l_arrAppointments),
				l_objReader.GetTaskList(m_objGetParams, l_arrTasks), l_objReader.GetNoteList(m_objGetParams, l_arrNotes), l_objReader.GetJournalList(m_objGetParams, l_arrJournals) });
			Assert.Equal(s_arrItemLines, l_objItems.Items.Select(Line));

			Events l_objMails = Read(Edb2003Store.Write(m_strFolder));
			l_arrFirst = l_objMails.Items.ToArray();
			l_objMails.Items.Clear();
			Assert.Equal(l_arrFirst.OfType<Mail>().Select(Line), l_arrFirst.OfType<Mail>().Select(m => Line(Again(l_objMails.Reader, m))));
			Assert.Equal(l_arrFirst.OfType<Attachment>().Select(Line), l_arrFirst.OfType<Attachment>().Select(a => Line(Again(l_objMails.Reader, a))));
			l_objMails.Items.Clear();
			Assert.Equal(3u, l_objMails.Reader.GetMailList(m_objGetParams, l_arrFirst.OfType<Mail>().Select(m => m.m_objMailID).ToArray()));
			Assert.Equal(l_arrFirst.OfType<Mail>().Select(Line), l_objMails.Items.OfType<Mail>().Select(Line));
			l_objMails.Items.Clear();
			Assert.Equal(2u, ((IReader)l_objMails.Reader).GetAttachmentsFromAttachmentIds(l_arrFirst.OfType<Attachment>().Select(a => a.Attachment_ID).ToArray()));
			Assert.Equal(l_arrFirst.OfType<Attachment>().Select(Line), l_objMails.Items.Select(Line));
		}

		/// <summary>The item fetched by the id of one reported, after checking it carries that id.</summary>
		private object Again(IReader2 p_objReader, object p_objItem)
		{
			object l_objId, l_objAgain, l_objAgainId;
			if (p_objItem is ContactItem)
				l_objAgainId = ((ContactItem)(l_objAgain = p_objReader.GetContact(m_objGetParams, (ContactID)(l_objId = ((ContactItem)p_objItem).Contact_ID)))).Contact_ID;
			else if (p_objItem is AppointmentItem)
				l_objAgainId = ((AppointmentItem)(l_objAgain = p_objReader.GetCalendar(m_objGetParams, (AppointmentID)(l_objId = ((AppointmentItem)p_objItem).Appointment_ID)))).Appointment_ID;
			else if (p_objItem is TaskItem)
				l_objAgainId = ((TaskItem)(l_objAgain = p_objReader.GetTask(m_objGetParams, (TaskID)(l_objId = ((TaskItem)p_objItem).Task_ID)))).Task_ID;
			else if (p_objItem is NoteItem)
				l_objAgainId = ((NoteItem)(l_objAgain = p_objReader.GetNote(m_objGetParams, (NoteID)(l_objId = ((NoteItem)p_objItem).Note_ID)))).Note_ID;
			else if (p_objItem is JournalItem)
				l_objAgainId = ((JournalItem)(l_objAgain = p_objReader.GetJournal(m_objGetParams, (JournalID)(l_objId = ((JournalItem)p_objItem).Journal_ID)))).Journal_ID;
			else if (p_objItem is Mail)
				l_objAgainId = ((Mail)(l_objAgain = p_objReader.GetMail(m_objGetParams, (MailID)(l_objId = ((Mail)p_objItem).m_objMailID)))).m_objMailID;
			else
				l_objAgainId = ((Attachment)(l_objAgain = ((IReader)p_objReader).GetAttachment((AttachmentID)(l_objId = ((Attachment)p_objItem).Attachment_ID)))).Attachment_ID;
			Assert.Same(l_objId, l_objAgainId);
			return l_objAgain;
		}

		[Fact]
		public void StoreWithoutMailboxTableIsReadAsThePublicFolders()
		{
			Events l_objEvents = Read(Edb2003ItemsStore.WritePublic(m_strFolder));

			Assert.Equal(new[] { "Public folder|True|0000000000000000" }, l_objEvents.Mailboxes.Select(m => m.m_strMailboxName + "|" + m.m_isPublicStore + "|" + m.m_objMailboxID.m_strMailboxID));
			Assert.Equal(new[] { "\\\\Public folder\\IPM_SUBTREE|0100000000000006", "\\\\Public folder\\IPM_SUBTREE\\Announcements|0100000000000021",
				"\\\\Public folder\\NON_IPM_SUBTREE|0100000000000009", "\\\\Public folder\\NON_IPM_SUBTREE\\Archive|0100000000000022" },
				l_objEvents.Folders.Select(f => f.m_folderPath + "|" + f.m_objFolderID.m_strFolderID));
			Assert.Equal(new[] { "mail|0100000000000021|Quarterly report|bob.baker@example.com", "mail|0100000000000022|Re: Quarterly report|alice@example.com" },
				l_objEvents.Items.OfType<Mail>().Select(Line));
			Assert.Equal(new[] { "attachment|report.pdf|6000", "attachment|notes.txt|34" }, l_objEvents.Items.OfType<Attachment>().Select(Line));
		}

		[Fact]
		public void DistributionListsAreNotSupported()
		{
			IReader2 l_objReader = (IReader2)new EdbEngine.EDBFactory().CreateInstance(Edb2003ItemsStore.Write(m_strFolder), m_strFolder, c_strReaderKey);
			Assert.Throws<NotSupportedException>(() => l_objReader.GetDistributionList(m_objGetParams, new DistributionListID()));
			Assert.Throws<NotSupportedException>(() => l_objReader.GetDistributionItemsList(m_objGetParams, new[] { new DistributionListID() }));
		}

		[Fact]
		public void ItemsMissingTheirOptionalFieldsAreReportedAndAnAppointmentWithoutEndIsPassedOver()
		{
			List<EseTable> l_lstTables = Edb2003ItemsStore.Tables();
			List<Dictionary<string, object>> l_lstRows = l_lstTables.First(t => t.Name == "Msg").Rows.Select(r => r.Value).ToList();
			foreach (string l_strColumn in new[] { "S3a06", "S801f", "S3a09" })
				l_lstRows[1].Remove(l_strColumn);
			l_lstRows[2].Remove("T10c4");
			l_lstRows[3].Remove("S810c");
			foreach (string l_strColumn in new[] { "T811f", "L8120", "D8121" })
				l_lstRows[5].Remove(l_strColumn);
			l_lstRows[7].Remove("L8223");
			foreach (string l_strColumn in new[] { "S829e", "L8227" })
				l_lstRows[9].Remove(l_strColumn);

			Events l_objEvents = Read(Edb2003ItemsStore.Write(m_strFolder, l_lstTables));

			Assert.Equal(new[] {
				s_arrItemLines[0],
				"contact|Clark||||",
				"calendar|Dentist|2024-02-14 15:30|2024-02-14 16:15||False|-1|",
				s_arrItemLines[4],
				"task|Book flights|0001-01-01|NotStarted|0",
				s_arrItemLines[6],
				"note|Wi-Fi code|0|Wi-Fi code: 4711-2024",
				s_arrItemLines[8],
				"journal||Budget meeting|2024-01-16 10:30|0",
			}, l_objEvents.Items.Select(Line));
		}

		[Theory]
		[InlineData(0x200A, 0, 2880, 0, 0, 0x2021, 0, "2024-03-01", "2024-03-31", 1, "Occurs every 2 day(s) effective 2024-03-01 until 2024-03-31")]
		[InlineData(0x200A, 1, 1, 0x3E, 0, 0x2023, 0, "2024-01-01", "4500-08-31", 1, "Occurs every weekday effective 2024-01-01")]
		[InlineData(0x200C, 3, 1, 0x04, 3, 0x2022, 6, "2024-01-16", "2024-06-18", 3, "Occurs the third Tuesday of every 1 month(s) effective 2024-01-16 for 6 occurrence(s)")]
		[InlineData(0x200C, 2, 2, 15, 0, 0x2023, 0, "2024-01-15", "4500-08-31", 3, "Occurs day 15 of every 2 month(s) effective 2024-01-15")]
		[InlineData(0x200D, 2, 12, 24, 0, 0x2023, 0, "2024-12-24", "4500-08-31", 4, "Occurs every 1 year(s) effective 2024-12-24")]
		[InlineData(0x2010, 0, 1440, 0, 0, 0x2023, 0, "2024-01-01", "4500-08-31", 0, null)]
		public void RecurrenceBlobReadsBackAsItsPattern(int p_iFrequency, int p_iPatternType, int p_iPeriod, int p_iPatternValue, int p_iPatternValue2, int p_iEndType, int p_iCount, string p_strStart, string p_strEnd, int p_iType, string p_strText)
		{
			AppointmentItem l_objAppointment = new AppointmentItem { RecurrenceState = BitConverter.ToString(Edb2003ItemsStore.Recurrence(p_iFrequency, p_iPatternType, p_iPeriod, p_iPatternValue, p_iPatternValue2,
				p_iEndType, p_iCount, DateTime.Parse(p_strStart), DateTime.Parse(p_strEnd), 600, 630)).Replace("-", "") };
			new SysReader2CommanMethods().setRecuurence(l_objAppointment);
			Assert.Equal(p_iType + "|" + (p_strText != null) + "|" + p_strText, l_objAppointment.RecurrenceType + "|" + l_objAppointment.IsRecurring + "|" + l_objAppointment.RecurrenceString);
		}
	}
}

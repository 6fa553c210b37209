using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SelriVel.ESEDBViewer;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Tests.EdbGen;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Reads generated Windows Live databases with Edb2007: through EDBFactory with type "2007" under the state the
	/// start's edb command sets (as EDBAnalyser does), and through EDBAnalyser as the Windows Live Mail reader drives it.
	/// In the EMLAnalyser collection: the folder mapping it reads and the readers' item maps are shared by the process.
	/// </summary>
	[Collection("EMLAnalyser")]
	public class WindowsLiveEdbTests : StoreTest
	{
		public override void Dispose()
		{
			foreach (KeyValuePair<string, string> l_objFolder in WindowsLiveStores.StoreFolders)
				FolderMapper.FolderMappedDictionary.Remove(l_objFolder.Key);
			base.Dispose();
		}

		private static string Contact(ContactItem p_objContact)
		{
			return string.Join("|", p_objContact.Contact_ID.strContactID, p_objContact.FullName, p_objContact.Email1Address, p_objContact.MobileTelephoneNumber);
		}

		private static string Appointment(AppointmentItem p_objAppointment)
		{
			return string.Join("|", p_objAppointment.Appointment_ID.strCalendarID, p_objAppointment.Subject, p_objAppointment.Location,
				p_objAppointment.Start.ToString("s"), p_objAppointment.End.ToString("s"), p_objAppointment.IsRecurring, p_objAppointment.RecurrenceString);
		}

		private static IEnumerable<string> Expected(IEnumerable<ContactSpec> p_lstContacts)
		{
			return p_lstContacts.Select(c => string.Join("|", c.RowId, c.FullName, c.Email, c.Phone));
		}

		private static IEnumerable<string> Expected(IEnumerable<AppointmentSpec> p_lstAppointments)
		{
			return p_lstAppointments.Select(a => string.Join("|", a.Id, a.Subject, a.Location, a.Start.ToString("s"), a.End.ToString("s"), a.Recurrence != null, a.Recurrence));
		}

		/// <summary>Scans a database through EDBFactory with type "2007" after the start's preparation for the kind; returns the items reported.</summary>
		private List<string> ScanAsTheStart(string p_strPath, bool p_bCalendar)
		{
			IReader l_objReader = new EdbEngine.EDBFactory().CreateInstance(p_strPath, m_strFolder, "2007", c_strReaderKey);
			List<string> l_lstItems = new List<string>();
			((IReader2)l_objReader).eventContactFound += c => l_lstItems.Add(Contact(c));
			((IReader2)l_objReader).eventCalendarFound += a => l_lstItems.Add(Appointment(a));
			typeof(EdbEngine.EDBFactory).Assembly.GetType("Start.Program").GetMethod("SetWindowsLiveScan", BindingFlags.Static | BindingFlags.NonPublic)
				.Invoke(null, new object[] { p_bCalendar });
			GetParams l_objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };
			l_objReader.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, l_objGetParams));
			l_lstItems.Sort(StringComparer.Ordinal);
			return l_lstItems;
		}

		[Fact]
		public void Factory2007ReadsWindowsLiveContactsAndCalendar()
		{
			string l_strContacts = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "contacts.edb"), WindowsLiveStores.ContactTables());
			string l_strCalendar = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "calendar.edb"), WindowsLiveStores.CalendarTables());

			Assert.Equal(Expected(WindowsLiveStores.Contacts), ScanAsTheStart(l_strContacts, false));
			Assert.Equal(Expected(WindowsLiveStores.Appointments), ScanAsTheStart(l_strCalendar, true));
		}

		[Fact]
		public void TheStartsGetPrintsEachContactAndCalendarItemAgain()
		{
			string l_strContacts = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "contacts.edb"), WindowsLiveStores.ContactTables());
			string l_strCalendar = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "calendar.edb"), WindowsLiveStores.CalendarTables());

			foreach (string l_strPath in new[] { l_strContacts, l_strCalendar })
			{
				string[] l_arrLines = RunStart("edb", l_strPath, m_strFolder, "2007", "get");
				string[] l_arrItems = l_arrLines.TakeWhile(l => l != "get:").ToArray();
				Assert.Equal(l_strPath == l_strContacts ? WindowsLiveStores.Contacts.Length : WindowsLiveStores.Appointments.Length, l_arrItems.Length);
				Assert.Equal(l_arrItems, l_arrLines.Skip(l_arrItems.Length + 1).Take(l_arrItems.Length));
				// The list call counts the items it reports.
				Assert.Contains((l_strPath == l_strContacts ? "contact" : "calendar") + " list: " + l_arrItems.Length, l_arrLines);
				Assert.Equal("exit 0", l_arrLines.Last());
			}
		}

		[Fact]
		public void AContactRepeatedUnderAnotherRowIdIsReportedOnce()
		{
			List<EseTable> l_lstTables = WindowsLiveStores.ContactTables();
			ContactSpec l_objBob = WindowsLiveStores.Contacts[0];
			l_lstTables[0].Row(WindowsLiveStores.Key(9), "RowId", 9, "FirstName", l_objBob.FirstName, "LastName", l_objBob.LastName, "HomeEmail", l_objBob.Email, "MobilePhone", "+1 555 0199");
			string l_strContacts = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "contacts.edb"), l_lstTables);

			Assert.Equal(Expected(WindowsLiveStores.Contacts), ScanAsTheStart(l_strContacts, false));
		}

		/// <summary>A mailbox and an analyser with the events attached as WindowsLiveMailAnalyser attaches them (its progress adds 80).</summary>
		private class AnalyserRun
		{
			public readonly EDBAnalyser Analyser;
			public readonly List<Folder> Folders = new List<Folder>();
			public readonly List<ContactItem> Contacts = new List<ContactItem>();
			public readonly List<AppointmentItem> Appointments = new List<AppointmentItem>();
			public readonly List<int> Progress = new List<int>();
			public readonly List<string> Completions = new List<string>();
			public bool Result;

			public AnalyserRun(string[] p_arrContactDirs, string p_strCalendarDir, string p_strDest)
			{
				Mailbox l_objMailbox = new Mailbox(new MailboxID { m_strMailboxID = Guid.NewGuid().ToString() }, "Other Folders");
				Analyser = new EDBAnalyser(p_arrContactDirs, p_strCalendarDir, Guid.NewGuid(), p_strDest, l_objMailbox);
				Analyser.FolderFound += f => Folders.Add(f);
				Analyser.ContactItemFound += c => Contacts.Add(c);
				Analyser.CalenderItemFound += a => Appointments.Add(a);
				Analyser.eUpdatePercentage += p => Progress.Add(80 + p);
				Analyser.eFolderItemCompletionForContact += c => Completions.Add("contacts " + c.m_uiFolderItemsCnt);
				Analyser.eFolderItemCompletionForCalender += c => Completions.Add("calendar " + c.m_uiFolderItemsCnt);
				Result = Analyser.Scan();
			}
		}

		[Fact]
		public void AnalyserBuildsContactsAndCalendarFoldersAndFindsTheItemsById()
		{
			string l_strContactDir = Path.Combine(m_strFolder, "Contacts"), l_strCalendarDir = Path.Combine(m_strFolder, "Calendars");
			WindowsLiveStores.WriteDatabase(Path.Combine(l_strContactDir, "account", "contacts.edb"), WindowsLiveStores.ContactTables());
			WindowsLiveStores.WriteDatabase(Path.Combine(l_strCalendarDir, "calendar.edb"), WindowsLiveStores.CalendarTables());
			File.WriteAllText(Path.Combine(l_strCalendarDir, "calendar.edb.log"), "not a database");

			AnalyserRun l_objRun = new AnalyserRun(new[] { l_strContactDir }, l_strCalendarDir, m_strFolder);

			Assert.True(l_objRun.Result);
			Assert.Equal(new[] { @"Contacts|\Other Folders\Contact", @"Calendar|\Other Folders\Calendar" }, l_objRun.Folders.Select(f => f.m_strFolderName + "|" + f.m_folderPath));
			Assert.Equal(new[] { (int)FolderType.Contacts, (int)FolderType.Calendar }, l_objRun.Folders.Select(f => f.m_objFolderID.m_FolderType));
			Assert.Equal(Expected(WindowsLiveStores.Contacts), l_objRun.Contacts.Select(Contact).OrderBy(s => s, StringComparer.Ordinal));
			Assert.Equal(Expected(WindowsLiveStores.Appointments), l_objRun.Appointments.Select(Appointment).OrderBy(s => s, StringComparer.Ordinal));
			Assert.All(l_objRun.Contacts, c => Assert.Same(l_objRun.Folders[0].m_objFolderID, c.Contact_ID.m_objFolderID));
			Assert.All(l_objRun.Appointments, a => Assert.Same(l_objRun.Folders[1].m_objFolderID, a.Appointment_ID.m_objFolderID));
			Assert.Equal(new[] { 90, 100 }, l_objRun.Progress);
			Assert.Equal(new[] { "contacts 3", "calendar 2" }, l_objRun.Completions);

			foreach (ContactItem l_objContact in l_objRun.Contacts)
				Assert.Same(l_objContact, l_objRun.Analyser.GetContactItemFromSysContactId(new ContactID { m_objFolderID = l_objRun.Folders[0].m_objFolderID, strContactID = l_objContact.Contact_ID.strContactID }));
			foreach (AppointmentItem l_objAppointment in l_objRun.Appointments)
				Assert.Same(l_objAppointment, l_objRun.Analyser.GetCalendarItemFromSysCalenderId(new AppointmentID { m_objFolderID = l_objRun.Folders[1].m_objFolderID, strCalendarID = l_objAppointment.Appointment_ID.strCalendarID }));
			Assert.Null(l_objRun.Analyser.GetContactItemFromSysContactId(new ContactID { m_objFolderID = l_objRun.Folders[1].m_objFolderID, strContactID = "1" }));
		}

		[Fact]
		public void AnalyserBuiltWithoutArgumentsScansTheContactPathItsPropertySets()
		{
			string l_strContactDir = Path.Combine(m_strFolder, "Contacts");
			WindowsLiveStores.WriteDatabase(Path.Combine(l_strContactDir, "contacts.edb"), WindowsLiveStores.ContactTables());
			EDBAnalyser l_objAnalyser = new EDBAnalyser { EDB_CONTACT_PATH = new[] { l_strContactDir }, ReaderGUID = Guid.NewGuid(), OUTPUT_DESTINATION_PATH = m_strFolder,
				Common_MailBox_Id = new Mailbox(new MailboxID { m_strMailboxID = Guid.NewGuid().ToString() }, "Other Folders") };
			List<ContactItem> l_lstContacts = new List<ContactItem>();
			l_objAnalyser.ContactItemFound += c => l_lstContacts.Add(c);

			Assert.True(l_objAnalyser.Scan());

			Assert.Equal(Expected(WindowsLiveStores.Contacts), l_lstContacts.Select(Contact).OrderBy(s => s, StringComparer.Ordinal));
		}

		[Fact]
		public void AnalyserRaisesNoFolderForAMissingOrEmptyDirectory()
		{
			string l_strContactDir = Path.Combine(m_strFolder, "Contacts");
			WindowsLiveStores.WriteDatabase(Path.Combine(l_strContactDir, "contacts.edb"), WindowsLiveStores.ContactTables());
			Directory.CreateDirectory(Path.Combine(m_strFolder, "Empty"));

			AnalyserRun l_objRun = new AnalyserRun(new[] { Path.Combine(m_strFolder, "Empty"), l_strContactDir }, Path.Combine(m_strFolder, "Missing"), m_strFolder);

			Assert.Equal(new[] { "Contacts" }, l_objRun.Folders.Select(f => f.m_strFolderName));
			Assert.Equal(WindowsLiveStores.Contacts.Length, l_objRun.Contacts.Count);
			Assert.Empty(l_objRun.Appointments);
			Assert.Equal(new[] { 90 }, l_objRun.Progress);
		}

		[Fact]
		public void StoreScanMapsEachFolderPathToItsName()
		{
			string l_strStore = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "Mail.MSMessageStore"), WindowsLiveStores.FolderStoreTables());

			Assert.True(new EDBAnalyser(l_strStore).Scan());

			Assert.Equal(new[] { "Inbox", "Sent items", "Archive 2023" }, WindowsLiveStores.StoreFolders.Select(f => FolderMapper.FolderMappedDictionary[f.Key]));
		}

		[Fact]
		public void StoreScanKeepsTheFirstNameOfAPathAndSkipsAnEmptyName()
		{
			List<EseTable> l_lstTables = WindowsLiveStores.FolderStoreTables();
			l_lstTables[0].Row(WindowsLiveStores.Key(7), "FLDCOL_ID", 7, "FLDCOL_PATH", WindowsLiveStores.StoreFolders[1].Key, "FLDCOL_NAMEW", "Outbox");
			l_lstTables[0].Rows.RemoveAt(2);
			l_lstTables[0].Row(WindowsLiveStores.Key(8), "FLDCOL_ID", 8, "FLDCOL_PATH", WindowsLiveStores.StoreFolders[2].Key, "FLDCOL_NAMEW", "");
			string l_strStore = WindowsLiveStores.WriteDatabase(Path.Combine(m_strFolder, "Mail.MSMessageStore"), l_lstTables);

			new EDBAnalyser(l_strStore).Scan();

			Assert.Equal("Sent items", FolderMapper.FolderMappedDictionary[WindowsLiveStores.StoreFolders[1].Key]);
			Assert.False(FolderMapper.FolderMappedDictionary.ContainsKey(WindowsLiveStores.StoreFolders[2].Key));
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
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
	/// Each test lays out a Windows Live Mail store and creates its reader as the start's wlm command
	/// does: the host's internal factory reached by its name, CreateInstance(CreateParam, key), events
	/// attached, Scan, then the reads by mailbox, folder and id.
	/// </summary>
	[Collection("EMLAnalyser")]
	public class WindowsLiveMailTests : StoreTest
	{
		private readonly string m_strRoot;
		private readonly string m_strDest;
		private readonly List<Mailbox> m_lstMailboxes = new List<Mailbox>();
		private readonly List<Folder> m_lstFolders = new List<Folder>();
		private readonly List<Mail> m_lstMails = new List<Mail>();
		private readonly List<ContactItem> m_lstContacts = new List<ContactItem>();
		private readonly List<AppointmentItem> m_lstAppointments = new List<AppointmentItem>();

		public WindowsLiveMailTests()
		{
			m_strRoot = Path.Combine(m_strFolder, "store");
			m_strDest = Path.Combine(m_strFolder, "dest");
			Directory.CreateDirectory(m_strDest);
			Write("acct/x.oeaccount", "<?xml version=\"1.0\"?>\n<MessageAccount><SMTP_Email_Address>alice@example.com</SMTP_Email_Address></MessageAccount>\n");
			Write("acct/inbox/lunch.eml", "From: Bob <bob@example.com>\nTo: alice@example.com\nSubject: Lunch\nMIME-Version: 1.0\nContent-Type: multipart/mixed; boundary=\"b\"\n\n"
				+ "--b\nContent-Type: text/plain\n\nLunch at noon?\n--b\nContent-Type: text/plain; name=\"menu.txt\"\nContent-Disposition: attachment; filename=\"menu.txt\"\n\nsoup\n--b--\n");
			Write("acct/sent/reply.eml", "From: alice@example.com\nTo: bob@example.com\nSubject: Re: Lunch\n\nYes.\n");
			Write("loose/old.eml", "From: frank@example.com\nTo: alice@example.com\nSubject: Old news\n\nOld.\n");
		}

		public override void Dispose()
		{
			foreach (KeyValuePair<string, string> objFolder in WindowsLiveStores.StoreFolders)
				FolderMapper.FolderMappedDictionary.Remove(objFolder.Key);
			base.Dispose();
		}

		private void Write(string p_strPath, string p_strText)
		{
			string strPath = Path.Combine(m_strRoot, p_strPath);
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			File.WriteAllText(strPath, p_strText);
		}

		private static IReaderFactory2 Factory()
		{
			return (IReaderFactory2)Activator.CreateInstance(Type.GetType("SelriVel.WinDowsLiveMailReader.WindowsLiveMailFactoryClass, Start"), true);
		}

		/// <summary>The reader built as the start builds it, its events gathered by the test.</summary>
		private IReader2 Create(params string[] p_arrExtraFolders)
		{
			CreateParam objParam = new CreateParam { m_strSourcePath = m_strRoot, m_strDestinationPath = m_strDest, m_ExtraFilesPath = p_arrExtraFolders.Length > 0 ? new ArrayList(p_arrExtraFolders) : null };
			IReader2 objReader = Factory().CreateInstance(objParam, c_strReaderKey);
			((IReader)objReader).eGetMailbox += o => m_lstMailboxes.Add((Mailbox)o);
			((IReader)objReader).eGetFolder += o => m_lstFolders.Add((Folder)o);
			((IReader)objReader).eGetMail += m_lstMails.Add;
			objReader.eventContactFound += m_lstContacts.Add;
			objReader.eventCalendarFound += m_lstAppointments.Add;
			return objReader;
		}

		/// <summary>The calendar folder (calendar.edb) and the contacts folder (contacts.edb one level down), as Windows Live keeps them.</summary>
		private string[] WriteDatabases()
		{
			string strCalendars = Path.Combine(m_strFolder, "Calendars"), strContacts = Path.Combine(m_strFolder, "Contacts");
			WindowsLiveStores.WriteDatabase(Path.Combine(strCalendars, "calendar.edb"), WindowsLiveStores.CalendarTables());
			WindowsLiveStores.WriteDatabase(Path.Combine(strContacts, "account", "contacts.edb"), WindowsLiveStores.ContactTables());
			return new[] { strCalendars, strContacts };
		}

		private static GetParams Params()
		{
			return new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };
		}

		private static bool Scan(IReader2 p_objReader)
		{
			return ((IReader)p_objReader).Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, Params()));
		}

		/// <summary>GetAllMailBoxes, GetAllFolders of each mailbox and GetFolderItems of each folder, as the start reads them.</summary>
		private Dictionary<string, uint> ReadBack(IReader2 p_objReader)
		{
			m_lstMailboxes.Clear();
			m_lstFolders.Clear();
			m_lstMails.Clear();
			m_lstContacts.Clear();
			m_lstAppointments.Clear();
			Dictionary<string, uint> dictCounts = new Dictionary<string, uint> { { "mailboxes", ((IReader)p_objReader).GetAllMailBoxes() } };
			foreach (Mailbox objMailbox in m_lstMailboxes.ToArray())
				dictCounts[objMailbox.m_strMailboxName] = ((IReader)p_objReader).GetAllFolders(objMailbox.m_objMailboxID);
			foreach (Folder objFolder in m_lstFolders.ToArray())
				dictCounts[objFolder.m_folderPath] = p_objReader.GetFolderItems(Params(), objFolder.m_objFolderID);
			return dictCounts;
		}

		[Fact]
		public void MailAloneIsReadThroughTheFactory()
		{
			IReader2 objReader = Create();
			Assert.True(Scan(objReader));
			Dictionary<string, uint> dictCounts = ReadBack(objReader);
			Assert.Equal(new[] { "alice@example.com", "Other Folders" }, m_lstMailboxes.Select(m => m.m_strMailboxName));
			Assert.Equal(new Dictionary<string, uint> { { "mailboxes", 2 }, { "alice@example.com", 2 }, { "Other Folders", 2 },
				{ @"\alice@example.com\inbox", 1 }, { @"\alice@example.com\sent", 1 }, { @"\Other Folders\store", 0 }, { @"\Other Folders\store\loose", 1 } }, dictCounts);
			Assert.Equal(new[] { "Lunch", "Old news", "Re: Lunch" }, m_lstMails.Select(m => m.Subject).OrderBy(s => s));
			Assert.All(m_lstFolders, f => Assert.Equal(FolderType.EMAIL, (FolderType)f.m_objFolderID.m_FolderType));
		}

		[Fact]
		public void StoreWithContactsAndCalendarIsReadThroughTheFactory()
		{
			IReader2 objReader = Create(WriteDatabases());
			Assert.True(Scan(objReader));
			Dictionary<string, uint> dictCounts = ReadBack(objReader);
			Assert.Equal(new Dictionary<string, uint> { { "mailboxes", 2 }, { "alice@example.com", 2 }, { "Other Folders", 4 },
				{ @"\alice@example.com\inbox", 1 }, { @"\alice@example.com\sent", 1 }, { @"\Other Folders\store", 0 }, { @"\Other Folders\store\loose", 1 },
				{ @"\Other Folders\Contact", 3 }, { @"\Other Folders\Calendar", 2 } }, dictCounts);
			Assert.Equal(new[] { (int)FolderType.CONTACT, (int)FolderType.CALENDER }, m_lstFolders.Skip(4).Select(f => f.m_objFolderID.m_FolderType));
			Assert.Equal(new[] { "Lunch", "Old news", "Re: Lunch" }, m_lstMails.Select(m => m.Subject).OrderBy(s => s));
			Assert.Equal(WindowsLiveStores.Contacts.Select(c => c.FullName + "|" + c.Email).OrderBy(s => s), m_lstContacts.Select(c => c.FullName + "|" + c.Email1Address).OrderBy(s => s));
			Assert.Equal(WindowsLiveStores.Appointments.Select(a => a.Subject + "|" + a.Start).OrderBy(s => s), m_lstAppointments.Select(a => a.Subject + "|" + a.Start).OrderBy(s => s));
			Assert.Equal(2u, ((IReader)objReader).GetFolderItems(m_lstFolders[5].m_objFolderID));
		}

		[Fact]
		public void ItemsAreFetchedAgainById()
		{
			IReader2 objReader = Create(WriteDatabases());
			Scan(objReader);
			ReadBack(objReader);
			MailID[] arrIds = m_lstMails.Select(m => m.m_objMailID).ToArray();
			Mail objLunch = m_lstMails.Single(m => m.Subject == "Lunch");
			m_lstMails.Clear();
			Assert.Equal("Lunch", objReader.GetMail(Params(), objLunch.m_objMailID).Subject);
			Assert.Equal(3u, objReader.GetMailList(Params(), arrIds));
			Assert.Equal(new[] { "Lunch", "Old news", "Re: Lunch" }, m_lstMails.Select(m => m.Subject).OrderBy(s => s));
			Attachment objMenu = ((IReader)objReader).GetAttachment(((Attachment)objLunch.Attachments[0]).Attachment_ID);
			Assert.Equal("menu.txt", objMenu.FileName);
			Assert.Equal("soup", Encoding.ASCII.GetString(objMenu.AsArray));
			Assert.All(m_lstContacts, c => Assert.Same(c, objReader.GetContact(Params(), c.Contact_ID)));
			Assert.All(m_lstAppointments, a => Assert.Same(a, objReader.GetCalendar(Params(), a.Appointment_ID)));
			Assert.Equal(3, m_lstContacts.Count);
		}

		[Fact]
		public void AReaderResetAndScannedAgainReadsItsContactsAndCalendarAgain()
		{
			IReader2 objReader = Create(WriteDatabases());
			Scan(objReader);
			((IReader)objReader).Reset();
			m_lstContacts.Clear();
			m_lstAppointments.Clear();
			Assert.True(Scan(objReader));
			Assert.Equal(3, m_lstContacts.Count);
			Assert.Equal(2, m_lstAppointments.Count);
		}

		[Fact]
		public void ASecondScanOfTheSameReaderReportsItsMailboxesAgain()
		{
			IReader2 objReader = Create();
			Scan(objReader);
			m_lstMailboxes.Clear();
			Assert.True(Scan(objReader));
			Assert.Equal(new[] { "alice@example.com", "Other Folders" }, m_lstMailboxes.Select(m => m.m_strMailboxName));
		}

		[Fact]
		public void FolderLinesShowTheNamesOfTheWindowsMailStore()
		{
			WindowsLiveStores.WriteDatabase(Path.Combine(m_strRoot, "Mail.MSMessageStore"), WindowsLiveStores.FolderStoreTables());
			Write("acct/fol0002/fol0003/old.eml", "From: bob@example.com\nSubject: Archived\n\nOld.\n");
			string strPrinted = string.Join("\n", RunStart("wlm", m_strRoot, m_strDest));
			Assert.Contains(@"folder: \alice@example.com\fol0002 (Sent items) [", strPrinted);
			Assert.Contains(@"folder: \alice@example.com\fol0002\fol0003 (Archive 2023) [", strPrinted);
			Assert.Contains(@"folder: \alice@example.com\inbox [", strPrinted);
		}

		[Fact]
		public void FactoryRefusesAnEmptyKeyAndAStoreWithoutDestination()
		{
			Assert.Throws<ArgumentNullException>(() => Factory().CreateInstance(m_strRoot, m_strDest, string.Empty));
			Assert.Null(Factory().CreateInstance(new CreateParam { m_strSourcePath = m_strRoot }, c_strReaderKey));
		}
	}
}

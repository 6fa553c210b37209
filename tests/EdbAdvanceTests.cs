using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Tests.EdbGen;
using Xunit;

namespace Tests
{
	/// <summary>The EDB jobs beyond a plain read, on generated Exchange 2003 stores: advance scan, .eml output, save and resume.</summary>
	public class EdbAdvanceTests : StoreTest
	{
		/// <summary>The store's mails and thirty short notes in the Inbox, so that Msg takes several leaf pages under a branch page.</summary>
		internal static readonly MailSpec[] ManyMails = Edb2003Store.Mails.Concat(Enumerable.Range(1, 30).Select(i => new MailSpec {
			Folder = "Inbox", Subject = "Note " + i, FromName = "Dave Dean", From = "dave@example.org", To = "alice@example.com", Cc = "bob.baker@example.com",
			Body = string.Concat(Enumerable.Repeat("Note " + i + ": the room is booked for the review. ", 6)) })).ToArray();

		/// <summary>Writes DIR/priv1.edb holding ManyMails, with the branch page over the Msg table's leaves overwritten by zeros.</summary>
		internal static string WriteDamagedStore(string p_strDir)
		{
			string l_strPath = Path.Combine(p_strDir, "priv1.edb");
			EseWriter l_objWriter = new EseWriter(4096, 40);
			l_objWriter.Write(l_strPath, Edb2003Store.Tables(ManyMails));
			using (FileStream l_objFile = File.OpenWrite(l_strPath))
			{
				l_objFile.Position = (l_objWriter.RootPages["Msg"] + 1) * 4096L;
				l_objFile.Write(new byte[4096], 0, 4096);
			}
			return l_strPath;
		}

		/// <summary>Opens the store as the start's edb command does, scans it and reads each folder reported unless the scan is an advance scan (which reads them itself).</summary>
		private static List<Mail> Read(IReader p_objReader, ScanType p_eScanType, Mode p_eMode)
		{
			List<Mail> l_lstMails = new List<Mail>();
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			p_objReader.eGetFolder += f => l_lstFolderIds.Add(((Folder)f).m_objFolderID);
			p_objReader.eGetMail += m => l_lstMails.Add(m);
			GetParams l_objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = p_eMode };
			Assert.True(p_objReader.Scan(new ScanParams(p_eScanType, 1, p_eMode, new CheckItemType { bChkAll = true }, l_objGetParams)));
			if (p_eScanType != ScanType.AdvanceScan)
				foreach (FolderID l_objFolderID in l_lstFolderIds.ToList())
					((IReader2)p_objReader).GetFolderItems(l_objGetParams, l_objFolderID);
			return l_lstMails;
		}

		private static IEnumerable<string> Lines(IEnumerable<Mail> p_lstMails)
		{
			return p_lstMails.Select(m => string.Join("|", m.SenderEmailAddress, m.Subject, m.To, m.CC, m.Body, m.Attachments == null ? 0 : m.Attachments.Count)).OrderBy(s => s);
		}

		private static IEnumerable<string> Lines(IEnumerable<MailSpec> p_lstMails)
		{
			return p_lstMails.Select(m => string.Join("|", m.From, m.Subject, m.To, m.Cc, m.Body, m.Attachments.Length)).OrderBy(s => s);
		}

		[Fact]
		public void AdvanceScanReadsTheMailsPastADamagedBranchPage()
		{
			string l_strStore = WriteDamagedStore(m_strFolder);
			List<Mail> l_lstPlain = Read(new EdbEngine.EDBFactory().CreateInstance(l_strStore, m_strFolder, c_strReaderKey), ScanType.QuickScan, Mode.Object);
			Assert.Empty(l_lstPlain);

			List<Mail> l_lstAdvance = Read(new EdbEngine.EDBFactory().CreateInstance(l_strStore, m_strFolder, c_strReaderKey), ScanType.AdvanceScan, Mode.Object);
			Assert.Equal(Lines(ManyMails), Lines(l_lstAdvance));
		}

		/// <summary>DEST is given relative to the current folder, as a user types it: the readers' DEST\name is used as it is.</summary>
		[Fact]
		public void EmlModeWritesOneOpenableEmlPerMail()
		{
			string l_strDest = Path.Combine(Path.GetFileName(m_strFolder), "out");
			Directory.CreateDirectory(l_strDest);
			Read(new EdbEngine.EDBFactory().CreateInstance(Edb2003Store.Write(m_strFolder), l_strDest, c_strReaderKey), ScanType.QuickScan, Mode.ObjectAndEmlFile);

			List<MimeMessage> l_lstMessages = Directory.GetFiles(l_strDest, "*.eml").Select(f => MimeMessage.Load(f)).ToList();
			Directory.Delete(Path.GetFileName(m_strFolder), true);
			Assert.Equal(Edb2003Store.Mails.Select(m => string.Join("|", m.From, m.To.Replace(';', ','), m.Cc, m.Subject, m.Body.Replace("\r\n", "\n").TrimEnd(), string.Join(",", m.Attachments.Select(a => a.Key + ":" + Convert.ToBase64String(a.Value))))).OrderBy(s => s),
				l_lstMessages.Select(m => string.Join("|", string.Join(",", m.From.Mailboxes.Select(a => a.Address)), string.Join(",", m.To.Mailboxes.Select(a => a.Address)),
					string.Join(",", m.Cc.Mailboxes.Select(a => a.Address)), m.Subject, m.TextBody.Replace("\r\n", "\n").TrimEnd(),
					string.Join(",", m.Attachments.OfType<MimePart>().Select(a => a.FileName + ":" + Convert.ToBase64String(Content(a)))))).OrderBy(s => s));
		}

		[Fact]
		public void EmlKeepsTheBytesOfATextAttachmentWithBareLineFeeds()
		{
			byte[] l_arrLog = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Range(1, 40).Select(i => "day " + i + ": backup ok\n")));
			Mail l_objMail = new Mail { Subject = "Logs", Attachments = new ArrayList { new Attachment { FileName = "year.log", AsArray = l_arrLog } } };
			string l_strEml = Path.Combine(m_strFolder, "logs.eml");
			new TORTEZA.MessagingHelper.MailManipulator().convertEmailItemToEml(ref l_objMail, l_strEml, m_strFolder);
			Assert.Equal(l_arrLog, Content(MimeMessage.Load(l_strEml).Attachments.OfType<MimePart>().Single()));
		}

		/// <summary>A mail whose body is only HTML (N1013, in the mail's code page 1252): the start's mail line gives its size and the .eml, in a DEST that the start makes, holds it.</summary>
		[Fact]
		public void StartShowsAndWritesAnHtmlBody()
		{
			const string c_strHtml = "<p>Gr\u00fc\u00dfe aus M\u00fcnchen, caf\u00e9 at ten.</p>";
			List<EseTable> l_lstTables = Edb2003Store.Tables();
			l_lstTables.First(t => t.Name == "Msg").Col(261, "N1013", JetType.LongBinary).Rows[1].Value["N1013"] = Encoding.GetEncoding(1252).GetBytes(c_strHtml);
			Assert.Contains("subject Lunch on Friday? | body 0 chars | html " + c_strHtml.Length + " bytes | attachments 0", string.Join("\n", RunStart("edb", Edb2003Store.Write(m_strFolder, l_lstTables), m_strFolder + "/new", "eml")));
			Assert.Contains(c_strHtml, string.Concat(Directory.GetFiles(m_strFolder + "/new", "*.eml").Select(f => MimeMessage.Load(f).HtmlBody)));
		}

		private static byte[] Content(MimePart p_objPart)
		{
			MemoryStream l_objData = new MemoryStream();
			p_objPart.Content.DecodeTo(l_objData);
			return l_objData.ToArray();
		}

		[Fact]
		public void ResumedSessionReportsTheSameMailboxesFoldersAndMails()
		{
			string l_strSession = Path.Combine(m_strFolder, "session.bin");
			IReader l_objFirst = new EdbEngine.EDBFactory().CreateInstance(Edb2003Store.Write(m_strFolder), m_strFolder, c_strReaderKey);
			List<string> l_lstFirst = new List<string>();
			Listen(l_objFirst, l_lstFirst);
			Read(l_objFirst, ScanType.QuickScan, Mode.Object);
			Assert.True(l_objFirst.Serialize(l_strSession));

			DeSerialiseParams l_objParams = new DeSerialiseParams { m_strDeserialiseFilePath = l_strSession, m_strDestinationPath = m_strFolder, m_strType = "2003" };
			IReader l_objResumed = new EdbEngine.EDBFactory().CreateInstance(l_objParams, c_strReaderKey);
			List<string> l_lstResumed = new List<string>();
			List<Mailbox> l_lstMailboxes = new List<Mailbox>();
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			Listen(l_objResumed, l_lstResumed);
			l_objResumed.eGetMailbox += m => l_lstMailboxes.Add((Mailbox)m);
			l_objResumed.eGetFolder += f => l_lstFolderIds.Add(((Folder)f).m_objFolderID);
			Assert.Equal(1u, l_objResumed.GetAllMailBoxes());
			Assert.Equal((uint)Edb2003Store.FolderNames.Length, l_objResumed.GetAllFolders(l_lstMailboxes[0].m_objMailboxID));
			foreach (FolderID l_objFolderID in l_lstFolderIds)
				((IReader2)l_objResumed).GetFolderItems(new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object }, l_objFolderID);

			Assert.Equal(l_lstFirst, l_lstResumed);
			Assert.Equal(Edb2003Store.Mails.Length + Edb2003Store.FolderNames.Length + 1, l_lstResumed.Count);
			Assert.Equal(l_objFirst.GetReaderGuid(), l_objResumed.GetReaderGuid());
			l_objParams.m_strType = "2016";
			Assert.Null(new EdbEngine.EDBFactory().CreateInstance(l_objParams, c_strReaderKey));
		}

		[Fact]
		public void SessionOfAnAdvanceScanKeepsTheRebuiltLeafPages()
		{
			string l_strSession = Path.Combine(m_strFolder, "session.bin"), l_strStore = WriteDamagedStore(m_strFolder);
			IReader l_objFirst = new EdbEngine.EDBFactory().CreateInstance(l_strStore, m_strFolder, c_strReaderKey);
			Read(l_objFirst, ScanType.AdvanceScan, Mode.Object);
			Assert.True(l_objFirst.Serialize(l_strSession));

			IReader l_objResumed = new EdbEngine.EDBFactory().CreateInstance(new DeSerialiseParams { m_strDeserialiseFilePath = l_strSession, m_strDestinationPath = m_strFolder, m_strType = "2003" }, c_strReaderKey);
			List<Mail> l_lstMails = new List<Mail>();
			List<Mailbox> l_lstMailboxes = new List<Mailbox>();
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			l_objResumed.eGetMailbox += m => l_lstMailboxes.Add((Mailbox)m);
			l_objResumed.eGetFolder += f => l_lstFolderIds.Add(((Folder)f).m_objFolderID);
			l_objResumed.eGetMail += m => l_lstMails.Add(m);
			l_objResumed.GetAllMailBoxes();
			foreach (Mailbox l_objMailbox in l_lstMailboxes)
				l_objResumed.GetAllFolders(l_objMailbox.m_objMailboxID);
			foreach (FolderID l_objFolderID in l_lstFolderIds)
				((IReader2)l_objResumed).GetFolderItems(new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object }, l_objFolderID);
			Assert.Equal(Lines(ManyMails), Lines(l_lstMails));
		}

		private static void Listen(IReader p_objReader, List<string> p_lstEvents)
		{
			p_objReader.eGetMailbox += m => p_lstEvents.Add("mailbox " + ((Mailbox)m).m_strMailboxName);
			p_objReader.eGetFolder += f => p_lstEvents.Add("folder " + ((Folder)f).m_folderPath);
			p_objReader.eGetMail += m => p_lstEvents.Add("mail " + string.Join("|", m.SenderEmailAddress, m.Subject, m.To, m.CC, m.Body, m.Attachments == null ? 0 : m.Attachments.Count));
		}
	}
}

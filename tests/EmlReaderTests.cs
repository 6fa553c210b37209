using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using SelriVel.EMLReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test lays out a folder tree as Windows Live Mail and Outlook Express keep .eml files and
	/// drives EMLAnalyser the way the start's eml command does (path, destination, reader id; events
	/// attached; Scan; the on-demand reads with the host's copy flag).
	/// </summary>
	[Collection("EMLAnalyser")]
	public class EmlReaderTests : IDisposable
	{
		private readonly string m_strTemp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly string m_strRoot;
		private readonly string m_strDest;
		private readonly List<Mailbox> m_lstMailboxes = new List<Mailbox>();
		private readonly List<Folder> m_lstFolders = new List<Folder>();
		private readonly List<Mail> m_lstMails = new List<Mail>();
		private readonly Dictionary<string, uint> m_dictCompleted = new Dictionary<string, uint>();
		private int m_iPercent = -1;

		private const string REPORT = "From: Alice Sender <alice@example.com>\nTo: Bob <bob@example.com>, carol@example.com\nCc: Dave <dave@example.com>\n"
			+ "Reply-To: replies@example.com\nDate: Tue, 02 Jan 2024 10:00:00 +0000\n"
			+ "Received: from mx.example.com by in.example.com; Tue, 02 Jan 2024 10:05:00 +0000\nSubject: Quarterly report\nMIME-Version: 1.0\n"
			+ "Content-Type: multipart/mixed; boundary=\"mixed\"\n\n--mixed\nContent-Type: multipart/alternative; boundary=\"alt\"\n\n"
			+ "--alt\nContent-Type: text/plain; charset=utf-8\n\nSee the chart.\n--alt\nContent-Type: multipart/related; boundary=\"rel\"\n\n"
			+ "--rel\nContent-Type: text/html; charset=utf-8\n\n<html><body><p>See the chart.</p><img src=\"cid:chart@example\"></body></html>\n"
			+ "--rel\nContent-Type: image/png; name=\"chart.png\"\nContent-Transfer-Encoding: base64\nContent-ID: <chart@example>\n"
			+ "Content-Disposition: inline; filename=\"chart.png\"\n\niVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNk+M9QDwADhgGAWjR9awAAAABJRU5ErkJggg==\n"
			+ "--rel--\n--alt--\n--mixed\nContent-Type: text/plain; name=\"notes.txt\"\nContent-Disposition: attachment; filename=\"notes.txt\"\n\n"
			+ "line one\nline two\n--mixed\nContent-Type: message/rfc822; name=\"forwarded.eml\"\nContent-Disposition: attachment; filename=\"forwarded.eml\"\n\n"
			+ "From: Erin <erin@example.com>\nTo: alice@example.com\nSubject: Original plan\nDate: Mon, 01 Jan 2024 09:00:00 +0000\nMIME-Version: 1.0\n"
			+ "Content-Type: multipart/mixed; boundary=\"inner\"\n\n--inner\nContent-Type: multipart/related; boundary=\"innerrel\"\n\n"
			+ "--innerrel\nContent-Type: text/html\n\n<p>Plan <img src=\"cid:logo@example\"></p>\n--innerrel\nContent-Type: image/gif; name=\"logo.gif\"\n"
			+ "Content-ID: <logo@example>\nContent-Transfer-Encoding: base64\n\nR0lGODlhAQABAAAAACw=\n--innerrel--\n"
			+ "--inner\nContent-Type: text/plain; name=\"plan.txt\"\nContent-Disposition: attachment; filename=\"plan.txt\"\n\nstep one\n--inner--\n--mixed--\n";

		public EmlReaderTests()
		{
			m_strRoot = Path.Combine(m_strTemp, "store");
			m_strDest = Path.Combine(m_strTemp, "dest");
			Directory.CreateDirectory(m_strDest);
			Write("acct/x.oeaccount", "<?xml version=\"1.0\"?>\n<MessageAccount><SMTP_Display_Name>Alice Sender</SMTP_Display_Name>"
				+ "<SMTP_Email_Address>alice@example.com</SMTP_Email_Address></MessageAccount>\n");
			Write("acct/inbox/report.eml", REPORT);
			Write("acct/inbox/short.eml", Plain("bob@example.com", "Lunch", "Wed, 03 Jan 2024 08:00:00 +0000"));
			Write("acct/sent/reply.eml", Plain("Alice Sender <alice@example.com>", "Re: Lunch", "Wed, 03 Jan 2024 08:30:00 +0000"));
			Write("loose/old.eml", Plain("Frank <frank@example.com>", "Old news", "Thu, 04 Jan 2024 12:00:00 +0000"));
			Write("loose/sub/deep.eml", Plain("grace@example.com", "Deep", "Thu, 04 Jan 2024 13:00:00 +0000"));
			Write("top.eml", Plain("Heidi <heidi@example.com>", "At the root", "Fri, 05 Jan 2024 07:00:00 +0000"));
		}

		public void Dispose()
		{
			Directory.Delete(m_strTemp, true);
		}

		private static string Plain(string p_strFrom, string p_strSubject, string p_strDate)
		{
			return "From: " + p_strFrom + "\nTo: alice@example.com\nDate: " + p_strDate + "\nSubject: " + p_strSubject + "\n\n" + p_strSubject + " text\n";
		}

		private void Write(string p_strPath, string p_strText)
		{
			string strPath = Path.Combine(m_strRoot, p_strPath);
			Directory.CreateDirectory(Path.GetDirectoryName(strPath));
			File.WriteAllText(strPath, p_strText);
		}

		private EMLAnalyser Scan()
		{
			EMLAnalyser objAnalyser = new EMLAnalyser(m_strRoot, m_strDest, Guid.NewGuid());
			objAnalyser.MailboxFound += m_lstMailboxes.Add;
			objAnalyser.FolderFound += m_lstFolders.Add;
			objAnalyser.MailFound += m_lstMails.Add;
			objAnalyser.eUpdatePercentage += i => m_iPercent = i;
			objAnalyser.eFolderItemCompletion += c => m_dictCompleted.Add(((FolderID)c.m_objFolderID).m_strFolderID, c.m_uiFolderItemsCnt);
			objAnalyser.Scan();
			return objAnalyser;
		}

		private Folder FolderAt(string p_strPath)
		{
			return m_lstFolders.Single(f => f.m_folderPath == p_strPath);
		}

		private string[] SubjectsIn(Folder p_objFolder)
		{
			return m_lstMails.Where(m => m.m_objMailID.m_objFolderID.m_strFolderID == p_objFolder.m_objFolderID.m_strFolderID).Select(m => m.Subject).OrderBy(s => s).ToArray();
		}

		private static Attachment Part(Mail p_objMail, string p_strName)
		{
			return p_objMail.Attachments.Cast<Attachment>().Single(a => a.FileName == p_strName);
		}

		[Fact]
		public void ScanReportsMailboxesFoldersAndMailsWithTheirAttachments()
		{
			Scan();
			Assert.Equal(new[] { "alice@example.com", "Other Folders" }, m_lstMailboxes.Select(m => m.m_strMailboxName));
			Assert.Equal(new[] { @"\Other Folders\store", @"\Other Folders\store\loose", @"\Other Folders\store\loose\sub", @"\alice@example.com\inbox", @"\alice@example.com\sent" },
				m_lstFolders.Select(f => f.m_folderPath).OrderBy(p => p, StringComparer.Ordinal));
			Assert.Equal(m_lstMailboxes[0].m_objMailboxID, FolderAt(@"\alice@example.com\sent").m_objFolderID.m_objMailboxId);
			Assert.Equal(m_lstMailboxes[1].m_objMailboxID, FolderAt(@"\Other Folders\store\loose\sub").m_objFolderID.m_objMailboxId);
			Assert.Equal(new[] { "Lunch", "Quarterly report" }, SubjectsIn(FolderAt(@"\alice@example.com\inbox")));
			Assert.Equal(new[] { "At the root" }, SubjectsIn(FolderAt(@"\Other Folders\store")));
			Assert.Equal(new[] { "Deep" }, SubjectsIn(FolderAt(@"\Other Folders\store\loose\sub")));
			Assert.Equal(2u, m_dictCompleted[FolderAt(@"\alice@example.com\inbox").m_objFolderID.m_strFolderID]);
			Assert.Equal(80, m_iPercent);

			Mail objMail = m_lstMails.Single(m => m.Subject == "Quarterly report");
			Assert.Equal("Alice Sender <alice@example.com>", objMail.SenderEmailAddress);
			Assert.Equal("Alice Sender", objMail.SenderName);
			Assert.Equal("Bob <bob@example.com>; carol@example.com", objMail.To);
			Assert.Equal("Dave <dave@example.com>", objMail.CC);
			Assert.Equal("replies@example.com", objMail.ReplyTo);
			Assert.Equal("See the chart.", objMail.Body.Trim());
			Assert.Contains("cid:chart@example", objMail.HTMLBody);
			Assert.Equal(new DateTime(2024, 1, 2, 10, 0, 0, DateTimeKind.Utc).ToLocalTime(), objMail.SentOn);
			Assert.Equal(new DateTime(2024, 1, 2, 10, 5, 0, DateTimeKind.Utc).ToLocalTime(), objMail.ReceivedDateTime);
			Mail objShort = m_lstMails.Single(m => m.Subject == "Lunch");
			Assert.Equal(objShort.SentOn, objShort.ReceivedDateTime);

			Assert.Equal(3, objMail.Attachments.Count);
			Attachment objNotes = Part(objMail, "notes.txt");
			Assert.Equal("line one\nline two", Encoding.ASCII.GetString(objNotes.AsArray));
			Assert.False(objNotes.Hidden || objNotes.IsEmbeded);
			Attachment objChart = Part(objMail, "chart.png");
			Assert.Equal(70, objChart.FileSize);
			Assert.Equal("chart@example", objChart.ContentID);
			Assert.True(objChart.Hidden);
			Assert.False(objChart.IsEmbeded);
			Attachment objForwarded = Part(objMail, "forwarded.eml");
			Assert.True(objForwarded.IsEmbeded);
			Mail objInner = Assert.IsType<Mail>(objForwarded.EmbeddedMessage);
			Assert.Equal("Original plan", objInner.Subject);
			Assert.Equal("Erin <erin@example.com>", objInner.SenderEmailAddress);
			Assert.Equal("step one", Encoding.ASCII.GetString(Part(objInner, "plan.txt").AsArray));
			Assert.False(Part(objInner, "plan.txt").Hidden);
			Assert.True(Part(objInner, "logo.gif").Hidden);
		}

		[Fact]
		public void OnDemandReadsGiveTheSameMailAttachmentsAndFolderItems()
		{
			EMLAnalyser objAnalyser = Scan();
			Mail objScanned = m_lstMails.Single(m => m.Subject == "Quarterly report");
			List<Attachment> lstScanned = objScanned.Attachments.Cast<Attachment>().Concat(((Mail)Part(objScanned, "forwarded.eml").EmbeddedMessage).Attachments.Cast<Attachment>()).ToList();

			Mail objMail = objAnalyser.getMailOnDemand(objScanned.m_objMailID, true);
			Assert.Equal(new object[] { objScanned.Subject, objScanned.SenderEmailAddress, objScanned.Body, objScanned.HTMLBody, objScanned.SentOn, objScanned.ReceivedDateTime, objScanned.CC },
				new object[] { objMail.Subject, objMail.SenderEmailAddress, objMail.Body, objMail.HTMLBody, objMail.SentOn, objMail.ReceivedDateTime, objMail.CC });
			Assert.Equal("Bob <bob@example.com>;carol@example.com", objMail.To);
			Assert.Equal(File.ReadAllBytes(Path.Combine(m_strRoot, "acct/inbox/report.eml")), File.ReadAllBytes(objMail.m_strEMLFilePath));
			List<Attachment> lstOnDemand = objMail.Attachments.Cast<Attachment>().Concat(((Mail)Part(objMail, "forwarded.eml").EmbeddedMessage).Attachments.Cast<Attachment>()).ToList();
			Assert.Equal(lstScanned.Select(a => a.Attachment_ID.m_strAttachmentID + a.FileName + a.Hidden), lstOnDemand.Select(a => a.Attachment_ID.m_strAttachmentID + a.FileName + a.Hidden));

			foreach (Attachment objScannedPart in lstScanned)
			{
				Attachment objPart = objAnalyser.getAttachmentOnDemand(objScannedPart.Attachment_ID);
				Assert.Equal(objScannedPart.AsArray, objPart.AsArray);
				Assert.Equal(objScannedPart.Hidden, objPart.Hidden);
				Assert.Equal(objScannedPart.IsEmbeded, objPart.IsEmbeded);
			}
			Mail objFetched = Assert.IsType<Mail>(objAnalyser.getAttachmentOnDemand(Part(objScanned, "forwarded.eml").Attachment_ID).EmbeddedMessage);
			Assert.Equal(new object[] { "Original plan", false, true }, new object[] { objFetched.Subject, Part(objFetched, "plan.txt").Hidden, Part(objFetched, "logo.gif").Hidden });

			Folder objInbox = FolderAt(@"\alice@example.com\inbox");
			string[] arrIds = m_lstMails.Where(m => m.m_objMailID.m_objFolderID == objInbox.m_objFolderID).Select(m => m.m_objMailID.m_strMailID).OrderBy(s => s).ToArray();
			m_lstMails.Clear();
			Assert.Equal(2u, objAnalyser.GetFolderItemsOnDemand(objInbox.m_objFolderID, true));
			Assert.Equal(2u, objAnalyser.GetFolderItemsOnDemand(objInbox.m_objFolderID, true));
			Assert.Equal(arrIds.Concat(arrIds).OrderBy(s => s), m_lstMails.Select(m => m.m_objMailID.m_strMailID).OrderBy(s => s));
			Assert.Equal(1u, objAnalyser.GetFolderItemsOnDemand(FolderAt(@"\alice@example.com\sent").m_objFolderID, true));
		}

		[Fact]
		public void AnAttachedMessageFetchedByIdIsPrintedWithItsSubjectAndSize()
		{
			int iSize = REPORT.IndexOf("\n--mixed--") - REPORT.IndexOf("From: Erin");
			Assert.Contains("  attachment: Original plan | " + iSize + " bytes | embedded", Tests.EdbGen.StoreTest.RunStart("eml", m_strRoot, m_strDest, "get"));
		}

		[Fact]
		public void AnAttachedMessageHasTheSizeItHasInTheFile()
		{
			string strReport = REPORT.Replace("\n", "\r\n");
			Write("acct/inbox/report.eml", strReport);
			Scan();
			Mail objInner = (Mail)Part(m_lstMails.Single(m => m.Subject == "Quarterly report"), "forwarded.eml").EmbeddedMessage;
			Assert.Equal(strReport.IndexOf("\r\n--mixed--") - strReport.IndexOf("From: Erin"), objInner.Size);
		}

		[Fact]
		public void FilesThatAreNotMailsAndEmptyFoldersArePassedOver()
		{
			File.WriteAllBytes(Path.Combine(m_strRoot, "loose", "broken.eml"), new byte[] { 0, 1, 2, 0xFF, 0xFE, 10 });
			File.WriteAllText(Path.Combine(m_strRoot, "loose", "readme.txt"), "not a mail\n");
			Directory.CreateDirectory(Path.Combine(m_strRoot, "loose", "empty"));
			Scan();
			Folder objLoose = FolderAt(@"\Other Folders\store\loose");
			Assert.Equal(new[] { "Old news" }, SubjectsIn(objLoose));
			Assert.Equal(1u, m_dictCompleted[objLoose.m_objFolderID.m_strFolderID]);
			Assert.Equal(0u, m_dictCompleted[FolderAt(@"\Other Folders\store\loose\empty").m_objFolderID.m_strFolderID]);
			Assert.Equal(new[] { "Deep" }, SubjectsIn(FolderAt(@"\Other Folders\store\loose\sub")));
			Assert.Equal(6, m_lstMails.Count);
		}

		[Fact]
		public void AccountFileWithoutAnAddressLeavesItsFolderUnderOtherFolders()
		{
			Write("acct/x.oeaccount", "<?xml version=\"1.0\"?>\n<MessageAccount><Account_Name>Example</Account_Name></MessageAccount>\n");
			Scan();
			Assert.Equal(new[] { "Other Folders" }, m_lstMailboxes.Select(m => m.m_strMailboxName));
			Assert.Equal(new[] { "Lunch", "Quarterly report" }, SubjectsIn(FolderAt(@"\Other Folders\store\acct\inbox")));
			Assert.Empty(SubjectsIn(FolderAt(@"\Other Folders\store\acct")));
		}
	}
}

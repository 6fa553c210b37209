using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Tests.EdbGen;
using Xunit;

namespace Tests
{
	/// <summary>Reads a generated Exchange 2003 store through EDBFactory as the start's edb command does.</summary>
	public class Edb2003Tests : StoreTest
	{
		[Fact]
		public void FactoryReportsMailboxFoldersMailsAndAttachments()
		{
			IReader l_objReader = new EdbEngine.EDBFactory().CreateInstance(Edb2003Store.Write(m_strFolder), m_strFolder, c_strReaderKey);
			List<string> l_lstMailboxes = new List<string>(), l_lstFolders = new List<string>(), l_lstMails = new List<string>(), l_lstBodies = new List<string>(), l_lstAttachments = new List<string>();
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			l_objReader.eGetMailbox += m => l_lstMailboxes.Add(((Mailbox)m).m_strMailboxName);
			l_objReader.eGetFolder += f => { l_lstFolderIds.Add(((Folder)f).m_objFolderID); l_lstFolders.Add(((Folder)f).m_strFolderName); };
			l_objReader.eGetMail += m => { l_lstMails.Add(string.Join("|", m.SenderEmailAddress, m.Subject, m.To, m.CC, m.Attachments == null ? 0 : m.Attachments.Count)); l_lstBodies.Add(m.Body.Length + "|" + m.Body); };
			l_objReader.eGetAttachment += a => l_lstAttachments.Add(a.FileName + "|" + a.FileSize);
			GetParams l_objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };

			Assert.True(l_objReader.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, l_objGetParams)));
			foreach (FolderID l_objFolderID in l_lstFolderIds.ToList())
				((IReader2)l_objReader).GetFolderItems(l_objGetParams, l_objFolderID);

			Assert.Equal(new[] { Edb2003Store.MailboxName }, l_lstMailboxes);
			Assert.Equal(Edb2003Store.FolderNames, l_lstFolders);
			Assert.Equal(Edb2003Store.Mails.Select(m => string.Join("|", m.From, m.Subject, m.To, m.Cc, m.Attachments.Length)), l_lstMails);
			Assert.Equal(Edb2003Store.Mails.Select(m => m.Body.Length + "|" + m.Body), l_lstBodies);
			Assert.Equal(Edb2003Store.Mails.SelectMany(m => m.Attachments).Select(a => a.Key + "|" + a.Value.Length), l_lstAttachments);
		}

		[Theory]
		[InlineData(4096, 40, "2003")]
		[InlineData(8192, 40, "2007")]
		[InlineData(16384, 80, "2010")]
		[InlineData(32768, 80, "2013")]
		public void FactoryChoosesTheVersionByPageSize(int p_iPageSize, int p_iHeaderSize, string p_strVersion)
		{
			string l_strPath = Path.Combine(m_strFolder, "priv1.edb");
			new EseWriter(p_iPageSize, p_iHeaderSize).Write(l_strPath, Edb2003Store.Tables());
			Assert.Equal(p_strVersion, new EdbEngine.EDBFactory().CreateInstance(l_strPath, m_strFolder, c_strReaderKey).GetReaderSubType());
		}

		[Fact]
		public void FactoryRefusesAWrongKeyAndAFileThatIsNoStore()
		{
			string l_strStore = Edb2003Store.Write(m_strFolder);
			Assert.Null(new EdbEngine.EDBFactory().CreateInstance(l_strStore, m_strFolder, "{00000000-0000-0000-0000-000000000000}"));
			string l_strText = Path.Combine(m_strFolder, "text.edb");
			File.WriteAllText(l_strText, "not a database");
			Assert.Null(new EdbEngine.EDBFactory().CreateInstance(l_strText, m_strFolder, c_strReaderKey));
		}

		[Fact]
		public void TheStartReportsAFileItCannotReadWithATypeButNotAStoreWithNothingInIt()
		{
			string l_strText = Path.Combine(m_strFolder, "text.edb"), l_strEmpty = Path.Combine(m_strFolder, "empty.edb");
			File.WriteAllText(l_strText, "not a database");
			new EseWriter(4096, 40).Write(l_strEmpty, new List<EseTable>());

			foreach (string l_strType in new[] { "2003", "2007", "2010", "2013" })
			{
				Assert.Equal(new[] { "could not open " + l_strText, "exit 1" }, RunStart("edb", l_strText, m_strFolder, l_strType));
				Assert.Equal(new[] { "count: 0", "exit 0" }, RunStart("edb", l_strEmpty, m_strFolder, l_strType));
			}
		}

		[Fact]
		public void TheStartReadsAStoreWhoseTreesHaveBranchPagesBetweenRootAndLeaves()
		{
			string l_strPath = Path.Combine(m_strFolder, "deep.edb");
			new EseWriter(4096, 40) { NodesPerPage = 2 }.Write(l_strPath, Edb2003Store.Tables());

			Assert.Equal(RunStart("edb", Edb2003Store.Write(m_strFolder), m_strFolder), RunStart("edb", l_strPath, m_strFolder));
		}

		[Fact]
		public void ARecipientAddressWithACharacterAboveU8000IsKept()
		{
			MailSpec l_objMail = new MailSpec { Folder = "Inbox", Subject = "Order", FromName = "Eve", From = "eve@example.com", To = "\u90f5\u4fbf@example.jp", Cc = "carol@example.com", Body = "Sent." };
			string[] l_arrLines = RunStart("edb", Edb2003Store.Write(m_strFolder, Edb2003Store.Tables(new[] { l_objMail })), m_strFolder);

			Assert.Contains(l_arrLines, l => l.StartsWith("mail: from eve@example.com | to " + l_objMail.To + " | cc carol@example.com"));
		}

		[Fact]
		public void MailWithoutItsBodyColumnIsStillRead()
		{
			List<EseTable> l_lstTables = Edb2003Store.Tables();
			l_lstTables.First(t => t.Name == "Msg").Rows[1].Value.Remove("S1000");
			IReader l_objReader = new EdbEngine.EDBFactory().CreateInstance(Edb2003Store.Write(m_strFolder, l_lstTables), m_strFolder, c_strReaderKey);
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			List<Mail> l_lstMails = new List<Mail>();
			l_objReader.eGetFolder += f => l_lstFolderIds.Add(((Folder)f).m_objFolderID);
			l_objReader.eGetMail += m => l_lstMails.Add(m);
			GetParams l_objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };
			l_objReader.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, l_objGetParams));
			foreach (FolderID l_objFolderID in l_lstFolderIds.ToList())
				((IReader2)l_objReader).GetFolderItems(l_objGetParams, l_objFolderID);
			Assert.Equal(Edb2003Store.Mails.Select(m => m.Subject), l_lstMails.Select(m => m.Subject));
			Assert.True(string.IsNullOrEmpty(l_lstMails[1].Body));
			Assert.Equal(Edb2003Store.Mails[1].To, l_lstMails[1].To);
			Assert.Equal(Edb2003Store.Mails[2].Body, l_lstMails[2].Body);
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.EdbGen
{
	/// <summary>One mail of a generated store, as the reader should give it back.</summary>
	internal class MailSpec
	{
		public string Folder, Subject, FromName, From, To, Cc, Body;
		public KeyValuePair<string, byte[]>[] Attachments = new KeyValuePair<string, byte[]>[0];
	}

	/// <summary>
	/// An Exchange 2003 private store (4 KB pages, 40-byte page headers): table Mailbox with one mailbox, Folders with
	/// two mail folders, a view table per folder (named from the folder id, "1-21" and "1-22"), Msg with the mails
	/// (found by key 7F + message index + 08) and 1-23 with the attachments (key 7F + attachment id + 08).
	/// </summary>
	internal static class Edb2003Store
	{
		public const string MailboxName = "Mailbox - Alice Example";
		public static readonly string[] FolderNames = { "Inbox", "Sent Items" };

		/// <summary>A body longer than a page, kept in the Msg table's long-value tree.</summary>
		public static readonly string LongBody = string.Concat(Enumerable.Range(1, 60)
			.Select(i => "Line " + i.ToString("D2") + ": the quarterly figures are attached; please read them before Monday.\r\n"));

		public static readonly MailSpec[] Mails =
		{
			new MailSpec { Folder = "Inbox", Subject = "Quarterly report", FromName = "Bob Baker", From = "bob.baker@example.com",
				To = "alice@example.com", Cc = "carol@example.com", Body = LongBody,
				Attachments = new[] {
					new KeyValuePair<string, byte[]>("report.pdf", Enumerable.Range(0, 6000).Select(i => (byte)(i * 7 % 251 + 1)).ToArray()),
					new KeyValuePair<string, byte[]>("notes.txt", Encoding.ASCII.GetBytes("Remember to bring the projector.\r\n")) } },
			new MailSpec { Folder = "Inbox", Subject = "Lunch on Friday?", FromName = "Carol Clark", From = "carol@example.com",
				To = "alice@example.com;bob.baker@example.com", Cc = "dave@example.org", Body = "Shall we meet at noon at the usual place?\r\nCarol" },
			new MailSpec { Folder = "Sent Items", Subject = "Re: Quarterly report", FromName = "Alice Example", From = "alice@example.com",
				To = "bob.baker@example.com", Cc = "carol@example.com", Body = "Thanks Bob, the figures look fine.\r\nAlice" },
		};

		/// <summary>An 8-byte id as the store keeps it (its hex text is what the reader reports).</summary>
		public static byte[] Id(int p_iNumber)
		{
			return EseWriter.BigEndian(0x0100000000000000L | (uint)p_iNumber, 8);
		}

		private static byte[] Key(byte[] p_arrId)
		{
			return new byte[] { 0x7F }.Concat(p_arrId).Concat(new byte[] { 0x08 }).ToArray();
		}

		/// <summary>Writes the store (the tables of Tables(), or those given) as DIR/priv1.edb and returns its path.</summary>
		public static string Write(string p_strDir, List<EseTable> p_lstTables = null)
		{
			string l_strPath = Path.Combine(p_strDir, "priv1.edb");
			new EseWriter(4096, 40).Write(l_strPath, p_lstTables ?? Tables());
			return l_strPath;
		}

		/// <summary>The store's tables: Mailbox, Folders, Msg, 1-23 and the view tables 1-21 and 1-22, holding Mails or the mails given.</summary>
		public static List<EseTable> Tables(IEnumerable<MailSpec> p_lstMails = null)
		{
			byte[] l_arrMailbox = Id(0x10);
			EseTable l_objMailbox = new EseTable("Mailbox").Col(1, "Q6764", JetType.Binary, 8).Col(128, "S3001", JetType.Text)
				.Row(Key(l_arrMailbox), "Q6764", l_arrMailbox, "S3001", MailboxName);
			EseTable l_objFolders = new EseTable("Folders").Col(1, "Q6748", JetType.Binary, 8).Col(2, "Q6749", JetType.Binary, 8)
				.Col(3, "Q6764", JetType.Binary, 8).Col(128, "S3001", JetType.Text).Col(256, "S3613", JetType.Text);
			EseTable l_objMsg = new EseTable("Msg").Col(1, "N67b0", JetType.Binary, 8).Col(256, "S1000", JetType.LongText)
				.Col(257, "N67b3", JetType.LongBinary).Col(258, "N67b4", JetType.LongBinary).Col(259, "N67b6", JetType.LongBinary).Col(260, "L3fde", JetType.Long);
			EseTable l_objAttachments = new EseTable("1-23").Col(1, "Q3f88", JetType.Binary, 8).Col(2, "L3705", JetType.Long)
				.Col(256, "S3707", JetType.Text).Col(257, "N3701", JetType.LongBinary);
			List<EseTable> l_lstTables = new List<EseTable> { l_objMailbox, l_objFolders, l_objMsg, l_objAttachments };

			int l_iMessage = 0x100, l_iAttachment = 0x200;
			for (int l_iFolder = 0; l_iFolder < FolderNames.Length; l_iFolder++)
			{
				byte[] l_arrFolder = Id(0x21 + l_iFolder);
				l_objFolders.Row(Key(l_arrFolder), "Q6748", l_arrFolder, "Q6749", l_arrMailbox, "Q6764", l_arrMailbox, "S3001", FolderNames[l_iFolder], "S3613", "IPF.Note");
				EseTable l_objView = new EseTable("1-" + (0x21 + l_iFolder).ToString("X")).Col(1, "Be1b", JetType.Bit).Col(2, "Q6748", JetType.Binary, 8)
					.Col(3, "N67b0", JetType.Binary, 8).Col(128, "Se1d", JetType.Text).Col(129, "S42", JetType.Text).Col(256, "S1a", JetType.Text);
				l_lstTables.Add(l_objView);
				foreach (MailSpec l_objMail in (p_lstMails ?? Mails).Where(m => m.Folder == FolderNames[l_iFolder]))
				{
					byte[] l_arrIndex = Id(++l_iMessage);
					l_objView.Row(Key(l_arrIndex), "Be1b", l_objMail.Attachments.Length > 0, "Q6748", l_arrFolder, "N67b0", l_arrIndex,
						"Se1d", l_objMail.Subject, "S42", l_objMail.FromName, "S1a", "IPM.Note");
					MemoryStream l_objList = new MemoryStream();
					foreach (KeyValuePair<string, byte[]> l_objAttachment in l_objMail.Attachments)
					{
						byte[] l_arrAttachment = Id(++l_iAttachment);
						l_objList.Write(l_arrAttachment, 0, 8);
						l_objList.Write(new byte[4], 0, 4);
						l_objAttachments.Row(Key(l_arrAttachment), "Q3f88", l_arrAttachment, "L3705", 1, "S3707", l_objAttachment.Key, "N3701", l_objAttachment.Value);
					}
					l_objMsg.Row(Key(l_arrIndex), "N67b0", l_arrIndex, "S1000", l_objMail.Body, "N67b3", l_objList.Length > 0 ? l_objList.ToArray() : null,
						"N67b4", Recipients(l_objMail), "N67b6", Sender(l_objMail), "L3fde", 1252);
				}
			}
			return l_lstTables;
		}

		/// <summary>
		/// N67b4: recipient count and a word; then per recipient its kind (1 To, 2 CC), code page 1252, the size of
		/// the rest, flag 0x10 and a zero byte, and the address in UTF-16 ending in a zero character.
		/// </summary>
		private static byte[] Recipients(MailSpec p_objMail)
		{
			List<KeyValuePair<int, string>> l_lstRecipients = p_objMail.To.Split(';').Select(a => new KeyValuePair<int, string>(1, a))
				.Concat(p_objMail.Cc.Split(';').Select(a => new KeyValuePair<int, string>(2, a))).ToList();
			MemoryStream l_objData = new MemoryStream();
			l_objData.Write(BitConverter.GetBytes((short)l_lstRecipients.Count), 0, 2);
			l_objData.Write(new byte[2], 0, 2);
			foreach (KeyValuePair<int, string> l_objRecipient in l_lstRecipients)
			{
				byte[] l_arrAddress = Encoding.Unicode.GetBytes(l_objRecipient.Value + "\0");
				l_objData.WriteByte((byte)l_objRecipient.Key);
				l_objData.Write(BitConverter.GetBytes((short)1252), 0, 2);
				l_objData.Write(BitConverter.GetBytes((short)(l_arrAddress.Length + 2)), 0, 2);
				l_objData.WriteByte(0x10);
				l_objData.WriteByte(0);
				l_objData.Write(l_arrAddress, 0, l_arrAddress.Length);
			}
			return l_objData.ToArray();
		}

		/// <summary>N67b6: four bytes, then the name and the address, each after its length byte.</summary>
		private static byte[] Sender(MailSpec p_objMail)
		{
			byte[] l_arrName = Encoding.GetEncoding(1252).GetBytes(p_objMail.FromName), l_arrAddress = Encoding.ASCII.GetBytes(p_objMail.From);
			return new byte[4].Concat(new[] { (byte)l_arrName.Length }).Concat(l_arrName).Concat(new[] { (byte)l_arrAddress.Length }).Concat(l_arrAddress).ToArray();
		}
	}
}

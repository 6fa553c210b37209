using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.EdbGen
{
	/// <summary>
	/// An Exchange 2010 private store (32 KB pages, 80-byte page headers) as Edb2010 reads it: table Mailbox with two
	/// mailboxes; per mailbox "Folders-&lt;id&gt;" (the id as EdbMailbox.GetFormattedId gives it, e.g. "1-10"), the view table
	/// "MsgHeader-&lt;id&gt;" of all its items (routed to their folder by Q6748) and "Body-&lt;id&gt;" holding the items, found by
	/// key 7F + index (no 08 on 32 KB pages), and the attachments (L3705 = 1, Q674a the attachment id).
	/// </summary>
	internal static class Edb2010Store
	{
		public static readonly string[] MailboxNames = { "Mailbox - Alice Example", "Mailbox - Bob Baker" };

		/// <summary>The mailbox ids and the table-name form of each (the first two bytes swapped, leading zeros dropped).</summary>
		public static readonly long[] MailboxIds = { 0x0100000000000010L, 0x0102000000000011L };
		public static readonly string[] MailboxTableIds = { "1-10", "201-11" };

		/// <summary>Folders: mailbox (index into MailboxNames), name, id and container class.</summary>
		public static readonly object[][] Folders =
		{
			new object[] { 0, "Inbox", 0x21, "IPF.Note" }, new object[] { 0, "Contacts", 0x22, "IPF.Contact" },
			new object[] { 0, "Calendar", 0x23, "IPF.Appointment" }, new object[] { 1, "Inbox", 0x24, "IPF.Note" },
			new object[] { 1, "Sent Items", 0x25, "IPF.Note" },
		};

		public static readonly MailSpec[] Mails =
		{
			new MailSpec { Folder = "Alice Example/Inbox", Subject = "Quarterly report", FromName = "Bob Baker", From = "bob.baker@example.com",
				To = "alice@example.com", Cc = "carol@example.com", Body = Edb2003Store.LongBody,
				Attachments = new[] { new KeyValuePair<string, byte[]>("report.pdf", Enumerable.Range(0, 6000).Select(i => (byte)(i * 7 % 251 + 1)).ToArray()) } },
			new MailSpec { Folder = "Alice Example/Inbox", Subject = "Lunch on Friday?", FromName = "Carol Clark", From = "carol@example.com",
				To = "alice@example.com;bob.baker@example.com", Cc = "dave@example.org", Body = "Shall we meet at noon at the usual place?\r\nCarol" },
			new MailSpec { Folder = "Bob Baker/Inbox", Subject = "Re: Quarterly report", FromName = "Alice Example", From = "alice@example.com",
				To = "bob.baker@example.com", Cc = "carol@example.com", Body = "Thanks Bob, the figures look fine.\r\nAlice" },
			new MailSpec { Folder = "Bob Baker/Sent Items", Subject = "Projector", FromName = "Bob Baker", From = "bob.baker@example.com",
				To = "alice@example.com", Cc = "carol@example.com", Body = "Please bring the projector on Monday.\r\nBob",
				Attachments = new[] { new KeyValuePair<string, byte[]>("notes.txt", Encoding.ASCII.GetBytes("Remember to bring the projector.\r\n")) } },
		};

		/// <summary>The contact (in Alice's Contacts): first name, last name, e-mail, business phone.</summary>
		public static readonly string[] Contact = { "Carol", "Clark", "carol@example.com", "+1 555 0100" };

		/// <summary>The appointment (in Alice's Calendar): subject, location, start and end.</summary>
		public const string AppointmentSubject = "Budget review", AppointmentLocation = "Room 4";
		public static readonly DateTime AppointmentStart = new DateTime(2024, 3, 4, 10, 0, 0, DateTimeKind.Local), AppointmentEnd = new DateTime(2024, 3, 4, 11, 30, 0, DateTimeKind.Local);

		private static byte[] Key(byte[] p_arrId)
		{
			return new byte[] { 0x7F }.Concat(p_arrId).ToArray();
		}

		/// <summary>Writes the store (the tables of Tables(), or those given) as DIR/mailbox.edb with 32 KB pages and returns its path.</summary>
		public static string Write(string p_strDir, List<EseTable> p_lstTables = null)
		{
			string l_strPath = Path.Combine(p_strDir, "mailbox.edb");
			new EseWriter(32768, 80).Write(l_strPath, p_lstTables ?? Tables());
			return l_strPath;
		}

		/// <summary>Mailbox, then per mailbox Folders-, MsgHeader- and Body- tables.</summary>
		public static List<EseTable> Tables()
		{
			EseTable l_objMailbox = new EseTable("Mailbox").Col(1, "Q6764", JetType.Binary, 8).Col(128, "S3001", JetType.Text);
			List<EseTable> l_lstTables = new List<EseTable> { l_objMailbox };
			int l_iMessage = 0x100, l_iAttachment = 0x200;
			for (int l_iMailbox = 0; l_iMailbox < MailboxNames.Length; l_iMailbox++)
			{
				byte[] l_arrMailbox = EseWriter.BigEndian(MailboxIds[l_iMailbox], 8);
				string l_strId = MailboxTableIds[l_iMailbox];
				l_objMailbox.Row(Key(l_arrMailbox), "Q6764", l_arrMailbox, "S3001", MailboxNames[l_iMailbox]);
				EseTable l_objFolders = new EseTable("Folders-" + l_strId).Col(1, "Q6748", JetType.Binary, 8).Col(2, "Q6749", JetType.Binary, 8)
					.Col(3, "Q6764", JetType.Binary, 8).Col(128, "S3001", JetType.Text).Col(256, "S3613", JetType.Text);
				EseTable l_objView = new EseTable("MsgHeader-" + l_strId).Col(1, "Q6748", JetType.Binary, 8).Col(2, "N67b0", JetType.Binary, 8).Col(3, "Be1b", JetType.Bit)
					.Col(128, "Se1d", JetType.Text).Col(129, "S42", JetType.Text).Col(256, "S1a", JetType.Text).Col(257, "T803d", JetType.DateTime).Col(258, "T803e", JetType.DateTime);
				EseTable l_objBody = new EseTable("Body-" + l_strId).Col(1, "N67b0", JetType.Binary, 8).Col(2, "L3705", JetType.Long).Col(3, "Q674a", JetType.Binary, 8)
					.Col(256, "S1000", JetType.LongText).Col(257, "N67b3", JetType.LongBinary).Col(258, "N67b4", JetType.LongBinary).Col(259, "N67b6", JetType.LongBinary)
					.Col(260, "L3fde", JetType.Long).Col(261, "S3001", JetType.Text).Col(262, "N3701", JetType.LongBinary).Col(263, "Se1d", JetType.Text)
					.Col(264, "S3a06", JetType.Text).Col(265, "S3a11", JetType.Text).Col(266, "S8028", JetType.Text).Col(267, "S3a08", JetType.Text)
					.Col(268, "T803d", JetType.DateTime).Col(269, "T803e", JetType.DateTime).Col(270, "S8004", JetType.Text);
				l_lstTables.AddRange(new[] { l_objFolders, l_objView, l_objBody });

				foreach (object[] l_arrFolder in Folders.Where(f => (int)f[0] == l_iMailbox))
				{
					byte[] l_arrFolderId = Edb2003Store.Id((int)l_arrFolder[2]);
					l_objFolders.Row(Key(l_arrFolderId), "Q6748", l_arrFolderId, "Q6749", l_arrMailbox, "Q6764", l_arrMailbox, "S3001", l_arrFolder[1], "S3613", l_arrFolder[3]);
					string l_strFolder = MailboxNames[l_iMailbox].Substring("Mailbox - ".Length) + "/" + l_arrFolder[1];
					foreach (MailSpec l_objMail in Mails.Where(m => m.Folder == l_strFolder))
					{
						byte[] l_arrIndex = Edb2003Store.Id(++l_iMessage);
						l_objView.Row(Key(l_arrIndex), "Q6748", l_arrFolderId, "N67b0", l_arrIndex, "Be1b", l_objMail.Attachments.Length > 0,
							"Se1d", l_objMail.Subject, "S42", l_objMail.FromName, "S1a", "IPM.Note");
						MemoryStream l_objList = new MemoryStream();
						foreach (KeyValuePair<string, byte[]> l_objAttachment in l_objMail.Attachments)
						{
							byte[] l_arrAttachment = Edb2003Store.Id(++l_iAttachment);
							l_objList.Write(l_arrAttachment, 0, 8);
							l_objList.Write(new byte[4], 0, 4);
							l_objBody.Row(Key(l_arrAttachment), "L3705", 1, "Q674a", l_arrAttachment, "S3001", l_objAttachment.Key, "N3701", l_objAttachment.Value);
						}
						l_objBody.Row(Key(l_arrIndex), "N67b0", l_arrIndex, "L3705", 0, "S1000", l_objMail.Body, "N67b3", l_objList.Length > 0 ? l_objList.ToArray() : null,
							"N67b4", Edb2003Store.Recipients(l_objMail), "N67b6", Edb2003Store.Sender(l_objMail), "L3fde", 1252);
					}
					if ((string)l_arrFolder[3] == "IPF.Contact")
					{
						byte[] l_arrIndex = Edb2003Store.Id(++l_iMessage);
						string l_strName = Contact[0] + " " + Contact[1];
						l_objView.Row(Key(l_arrIndex), "Q6748", l_arrFolderId, "N67b0", l_arrIndex, "Se1d", l_strName, "S1a", "IPM.Contact");
						l_objBody.Row(Key(l_arrIndex), "N67b0", l_arrIndex, "L3705", 0, "Se1d", l_strName, "S3a06", Contact[0], "S3a11", Contact[1], "S8028", Contact[2], "S3a08", Contact[3]);
					}
					if ((string)l_arrFolder[3] == "IPF.Appointment")
					{
						byte[] l_arrIndex = Edb2003Store.Id(++l_iMessage);
						l_objView.Row(Key(l_arrIndex), "Q6748", l_arrFolderId, "N67b0", l_arrIndex, "Se1d", AppointmentSubject, "S1a", "IPM.Appointment",
							"T803d", AppointmentStart.ToFileTime(), "T803e", AppointmentEnd.ToFileTime());
						l_objBody.Row(Key(l_arrIndex), "N67b0", l_arrIndex, "L3705", 0, "Se1d", AppointmentSubject, "S8004", AppointmentLocation,
							"T803d", AppointmentStart.ToFileTime(), "T803e", AppointmentEnd.ToFileTime());
					}
				}
			}
			return l_lstTables;
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.EdbGen
{
	/// <summary>
	/// The compressed forms that EdbHelper decodes, written from how its decoders read: DecompressWin2k3 (0x18, the
	/// output size in two bytes, then groups of 32 items under a control word whose bits, high bit first, tell a literal
	/// byte (0) from a back-reference (1)) and AsciiDeCompressionAlgorithm (a header byte, then 7-bit characters packed
	/// low bit first).
	/// </summary>
	internal static class EseCompression
	{
		/// <summary>
		/// Greedy LZ77 for DecompressWin2k3. A back-reference is a 16-bit word: (distance - 1) * 8 plus the length less
		/// 3, where 7 means the length goes on in a nibble (the low half of a byte put after the word, the high half of
		/// that same byte for the next such reference), nibble 15 in a byte after it, and byte 255 in a 16-bit length
		/// less 3 after that. Distances reach 8192 bytes, outputs 65535.
		/// </summary>
		public static byte[] CompressXpress(byte[] p_arrData)
		{
			List<byte> l_lstOut = new List<byte> { 0x18, (byte)p_arrData.Length, (byte)(p_arrData.Length >> 8) };
			int l_iControl = 0, l_iItems = 0, l_iNibble = -1;
			uint l_uiControl = 0;
			for (int i = 0; i < p_arrData.Length;)
			{
				if (l_iItems % 32 == 0)
				{
					if (l_iItems > 0)
						PutControl(l_lstOut, l_iControl, l_uiControl);
					l_iControl = l_lstOut.Count;
					l_uiControl = 0;
					l_lstOut.AddRange(new byte[4]);
				}
				int l_iBest = 0, l_iDistance = 0;
				for (int j = Math.Max(0, i - 8192); j < i; j++)
				{
					int l_iLength = 0;
					while (i + l_iLength < p_arrData.Length && l_iLength < 65538 && p_arrData[j + l_iLength] == p_arrData[i + l_iLength])
						l_iLength++;
					if (l_iLength >= l_iBest)
					{
						l_iBest = l_iLength;
						l_iDistance = i - j;
					}
				}
				if (l_iBest < 3)
				{
					l_lstOut.Add(p_arrData[i++]);
				}
				else
				{
					l_uiControl |= 1u << (31 - l_iItems % 32);
					int l_iWord = (l_iDistance - 1) << 3 | Math.Min(l_iBest - 3, 7);
					l_lstOut.Add((byte)l_iWord);
					l_lstOut.Add((byte)(l_iWord >> 8));
					if (l_iBest >= 10)
					{
						int l_iRest = l_iBest - 10;
						if (l_iNibble < 0)
						{
							l_iNibble = l_lstOut.Count;
							l_lstOut.Add((byte)Math.Min(l_iRest, 15));
						}
						else
						{
							l_lstOut[l_iNibble] |= (byte)(Math.Min(l_iRest, 15) << 4);
							l_iNibble = -1;
						}
						if (l_iRest >= 15 && l_iRest - 15 < 255)
							l_lstOut.Add((byte)(l_iRest - 15));
						else if (l_iRest >= 15)
						{
							l_lstOut.Add(255);
							l_lstOut.Add((byte)(l_iBest - 3));
							l_lstOut.Add((byte)((l_iBest - 3) >> 8));
						}
					}
					i += l_iBest;
				}
				l_iItems++;
			}
			PutControl(l_lstOut, l_iControl, l_uiControl);
			return l_lstOut.ToArray();
		}

		private static void PutControl(List<byte> p_lstOut, int p_iAt, uint p_uiControl)
		{
			for (int i = 0; i < 4; i++)
				p_lstOut[p_iAt + i] = (byte)(p_uiControl >> (8 * i));
		}

		/// <summary>7-bit ASCII packing: header byte 0x08, then the characters' low seven bits one after the other, low bit first.</summary>
		public static byte[] Compress7Bit(string p_strText)
		{
			List<byte> l_lstOut = new List<byte> { 0x08 };
			int l_iBits = 0, l_iCount = 0;
			foreach (char l_chValue in p_strText)
			{
				l_iBits |= (l_chValue & 0x7F) << l_iCount;
				for (l_iCount += 7; l_iCount >= 8; l_iCount -= 8, l_iBits >>= 8)
					l_lstOut.Add((byte)l_iBits);
			}
			if (l_iCount > 0)
				l_lstOut.Add((byte)l_iBits);
			return l_lstOut.ToArray();
		}
	}

	/// <summary>
	/// An Exchange 2013 mailbox database (32 KB pages, 80-byte page headers, format revision 0x14) as Edb2013 reads it:
	/// table Mailbox (MailboxNumber, DisplayName); per mailbox number n, Folder_n (the folder named "Top of Information
	/// Store" hangs under the mailbox, the others under their parent), Message_n (listed by the fixed columns
	/// MessageDocumentId, FolderId and MessageId; found by the key 7F80 + document id; the rest in PropertyBlob,
	/// RecipientList, SubobjectsBlob and NativeBody), Attachment_n (found by 7F80 + Inid in nine bytes) and
	/// ExtendedPropertyNameMapping_n (PropNumber of a named property in this mailbox, PropDispId its standard id).
	/// </summary>
	internal static class Edb2013Store
	{
		public const int MailboxNumber = 101;
		public const string MailboxName = "Alice Example";

		/// <summary>Folders: name, id, parent id and container class (the top folder's parent is the root, which has no row).</summary>
		public static readonly object[][] Folders =
		{
			new object[] { "Top of Information Store", 0x12, 0x01, null }, new object[] { "Inbox", 0x21, 0x12, "IPF.Note" },
			new object[] { "Contacts", 0x22, 0x12, "IPF.Contact" }, new object[] { "Calendar", 0x23, 0x12, "IPF.Appointment" },
		};

		/// <summary>A body that compresses well: its lines repeat, one of them a long run.</summary>
		public static readonly string CompressedBody = "Shall we meet at noon at the usual place?\r\n" + new string('=', 300) + "\r\n"
			+ string.Concat(Enumerable.Range(1, 6).Select(i => "Agenda item " + i + ": the quarterly figures.\r\n")) + "Carol";

		public static readonly MailSpec[] Mails =
		{
			new MailSpec { Folder = "Inbox", Subject = "Quarterly report", FromName = "Bob Baker", From = "bob.baker@example.com",
				To = "alice@example.com", Cc = "carol@example.com", Body = "Hello Alice,\r\nthe quarterly report is attached.\r\nBob",
				Attachments = new[] { new KeyValuePair<string, byte[]>("report.pdf", Enumerable.Range(0, 6000).Select(i => (byte)(i * 7 % 251 + 1)).ToArray()) } },
			new MailSpec { Folder = "Inbox", Subject = "Lunch on Friday?", FromName = "Carol Clark", From = "carol@example.com",
				To = "alice@example.com;bob.baker@example.com", Cc = "dave@example.org", Body = CompressedBody },
		};

		/// <summary>The contact: full name, first name, last name, e-mail (a named property, 0x8010 in this mailbox), business phone.</summary>
		public static readonly string[] Contact = { "Carol Clark", "Carol", "Clark", "carol@example.com", "+1 555 0100" };

		/// <summary>The property number that the mailbox gives the named property Email1Address (standard id 0x8083).</summary>
		public const int Email1PropNumber = 0x8010;

		public const string AppointmentSubject = "Budget review", AppointmentLocation = "Room 4";
		public static readonly DateTime AppointmentStart = new DateTime(2024, 3, 4, 10, 0, 0, DateTimeKind.Local), AppointmentEnd = new DateTime(2024, 3, 4, 11, 30, 0, DateTimeKind.Local);

		/// <summary>The key of a Long value: 7F, then the value big-endian with its sign bit flipped.</summary>
		public static byte[] LongKey(int p_iValue, int p_iBytes)
		{
			return new byte[] { 0x7F }.Concat(EseWriter.BigEndian(p_iValue, p_iBytes)).Select((b, i) => i == 1 ? (byte)(b | 0x80) : b).ToArray();
		}

		/// <summary>Writes the store (the tables of Tables(), or those given) as DIR/mdb2013.edb with 32 KB pages and returns its path.</summary>
		public static string Write(string p_strDir, List<EseTable> p_lstTables = null)
		{
			string l_strPath = Path.Combine(p_strDir, "mdb2013.edb");
			new EseWriter(32768, 80) { FormatRevision = 0x14 }.Write(l_strPath, p_lstTables ?? Tables());
			return l_strPath;
		}

		/// <summary>Mailbox, Folder_101, Message_101, Attachment_101 and ExtendedPropertyNameMapping_101.</summary>
		public static List<EseTable> Tables()
		{
			string l_strNumber = MailboxNumber.ToString();
			EseTable l_objMailbox = new EseTable("Mailbox").Col(1, "MailboxNumber", JetType.Long).Col(128, "DisplayName", JetType.Text)
				.Row(LongKey(MailboxNumber, 4), "MailboxNumber", MailboxNumber, "DisplayName", MailboxName);
			EseTable l_objFolders = new EseTable("Folder_" + l_strNumber).Col(1, "FolderId", JetType.Binary, 8).Col(2, "ParentFolderId", JetType.Binary, 8)
				.Col(128, "DisplayName", JetType.Text).Col(256, "ContainerClass", JetType.Text);
			EseTable l_objMessages = new EseTable("Message_" + l_strNumber).Col(1, "MessageDocumentId", JetType.Long).Col(2, "FolderId", JetType.Binary, 8)
				.Col(3, "MessageId", JetType.Binary, 8).Col(4, "CodePage", JetType.Long).Col(5, "BodyType", JetType.Long).Col(256, "MessageClass", JetType.Text)
				.Col(257, "NativeBody", JetType.LongBinary).Col(258, "PropertyBlob", JetType.LongBinary).Col(259, "SubobjectsBlob", JetType.LongBinary)
				.Col(260, "RecipientList", JetType.LongBinary);
			EseTable l_objAttachments = new EseTable("Attachment_" + l_strNumber).Col(1, "Inid", JetType.Long).Col(2, "AttachmentMethod", JetType.Long)
				.Col(256, "Name", JetType.Text).Col(257, "Content", JetType.LongBinary);
			EseTable l_objMapping = new EseTable("ExtendedPropertyNameMapping_" + l_strNumber).Col(1, "PropNumber", JetType.Long).Col(2, "PropDispId", JetType.Long)
				.Row(LongKey(Email1PropNumber, 4), "PropNumber", Email1PropNumber, "PropDispId", 0x8083);
			foreach (object[] l_arrFolder in Folders)
			{
				byte[] l_arrId = Edb2003Store.Id((int)l_arrFolder[1]);
				l_objFolders.Row(new byte[] { 0x7F }.Concat(l_arrId).ToArray(), "FolderId", l_arrId, "ParentFolderId", Edb2003Store.Id((int)l_arrFolder[2]),
					"DisplayName", l_arrFolder[0], "ContainerClass", l_arrFolder[3]);
			}

			int l_iDocument = 0x30, l_iAttachment = 0;
			foreach (MailSpec l_objMail in Mails)
			{
				List<int> l_lstInids = new List<int>();
				foreach (KeyValuePair<string, byte[]> l_objAttachment in l_objMail.Attachments)
				{
					l_lstInids.Add(++l_iAttachment);
					l_objAttachments.Row(LongKey(l_iAttachment, 8), "Inid", l_iAttachment, "AttachmentMethod", 1, "Name", l_objAttachment.Key, "Content", l_objAttachment.Value);
				}
				byte[] l_arrBody = Encoding.GetEncoding(1252).GetBytes(l_objMail.Body);
				Message(l_objMessages, ++l_iDocument, "Inbox", "IPM.Note", PropertyBlob(0x0037, l_objMail.Subject, 0x0C1A, l_objMail.FromName, 0x0C1F, l_objMail.From),
					"NativeBody", l_objMail.Body == CompressedBody ? (object)new TaggedValue { Flag = 0x03, Data = EseCompression.CompressXpress(l_arrBody) } : l_arrBody,
					"RecipientList", RecipientList(l_objMail), "SubobjectsBlob", l_lstInids.Count > 0 ? SubobjectsBlob(l_lstInids) : null);
			}
			Message(l_objMessages, ++l_iDocument, "Contacts", "IPM.Contact", PropertyBlob(0x3001, Contact[0], 0x3A06, Contact[1], 0x3A11, Contact[2],
				Email1PropNumber, Contact[3], 0x3A08, Contact[4]));
			Message(l_objMessages, ++l_iDocument, "Calendar", "IPM.Appointment", PropertyBlob(0x0060, AppointmentStart, 0x0061, AppointmentEnd,
				0x0037, AppointmentSubject, 0x8208, AppointmentLocation));
			return new List<EseTable> { l_objMailbox, l_objFolders, l_objMessages, l_objAttachments, l_objMapping };
		}

		/// <summary>A Message_ row: document id, folder, message id (the document id in the form of the other 8-byte ids), class, blob and the columns given.</summary>
		private static void Message(EseTable p_objMessages, int p_iDocument, string p_strFolder, string p_strClass, byte[] p_arrBlob, params object[] p_arrNameValue)
		{
			byte[] l_arrFolder = Edb2003Store.Id((int)Folders.First(f => (string)f[0] == p_strFolder)[1]);
			p_objMessages.Row(LongKey(p_iDocument, 4), new object[] { "MessageDocumentId", p_iDocument, "FolderId", l_arrFolder, "MessageId", Edb2003Store.Id(0x100 + p_iDocument),
				"CodePage", 1252, "BodyType", 1, "MessageClass", p_strClass, "PropertyBlob", p_arrBlob }.Concat(p_arrNameValue).ToArray());
		}

		/// <summary>
		/// A property blob: six bytes, the property count, then per property its type, id and a 32-bit value that is an
		/// offset into the blob: 0x4848 a string (a byte, the length, the 1252 bytes), 0x3838 a FILETIME (a byte, eight
		/// bytes; the reader takes a date only with eight more bytes after it, so dates stand before the strings).
		/// </summary>
		public static byte[] PropertyBlob(params object[] p_arrIdValue)
		{
			MemoryStream l_objValues = new MemoryStream();
			List<byte[]> l_lstEntries = new List<byte[]>();
			int l_iStart = 8 + 8 * (p_arrIdValue.Length / 2);
			foreach (int i in Enumerable.Range(0, p_arrIdValue.Length / 2).OrderBy(i => p_arrIdValue[2 * i + 1] is DateTime ? 0 : 1))
			{
				object l_objValue = p_arrIdValue[2 * i + 1];
				int l_iType = l_objValue is DateTime ? 0x3838 : 0x4848;
				l_lstEntries.Add(BitConverter.GetBytes((short)l_iType).Concat(BitConverter.GetBytes((short)(int)p_arrIdValue[2 * i])).Concat(BitConverter.GetBytes(l_iStart + (int)l_objValues.Length)).ToArray());
				l_objValues.WriteByte(0);
				byte[] l_arrValue = l_objValue is DateTime ? BitConverter.GetBytes(((DateTime)l_objValue).ToFileTime()) : Encoding.GetEncoding(1252).GetBytes((string)l_objValue);
				if (!(l_objValue is DateTime))
					l_objValues.WriteByte((byte)l_arrValue.Length);
				l_objValues.Write(l_arrValue, 0, l_arrValue.Length);
			}
			return new byte[6].Concat(BitConverter.GetBytes((short)l_lstEntries.Count)).Concat(l_lstEntries.SelectMany(e => e)).Concat(l_objValues.ToArray()).ToArray();
		}

		/// <summary>
		/// RecipientList: 0xD1, the count, then per recipient a size byte (0x21: one byte follows) and the size, and a
		/// property record: six bytes, a count, the recipient type (0x0C15, inline 0x1818) and the SMTP address (0x39FE,
		/// 0x4848 pointing at a byte, the length and the ASCII text).
		/// </summary>
		private static byte[] RecipientList(MailSpec p_objMail)
		{
			List<KeyValuePair<int, string>> l_lstRecipients = p_objMail.To.Split(';').Select(a => new KeyValuePair<int, string>(1, a))
				.Concat(p_objMail.Cc.Split(';').Select(a => new KeyValuePair<int, string>(2, a))).ToList();
			List<byte> l_lstOut = new List<byte> { 0xD1, (byte)l_lstRecipients.Count };
			foreach (KeyValuePair<int, string> l_objRecipient in l_lstRecipients)
			{
				byte[] l_arrAddress = Encoding.ASCII.GetBytes(l_objRecipient.Value);
				byte[] l_arrRecord = new byte[6].Concat(BitConverter.GetBytes((short)2))
					.Concat(BitConverter.GetBytes((short)0x1818)).Concat(BitConverter.GetBytes((short)0x0C15)).Concat(BitConverter.GetBytes(l_objRecipient.Key))
					.Concat(BitConverter.GetBytes((short)0x4848)).Concat(BitConverter.GetBytes((short)0x39FE)).Concat(BitConverter.GetBytes(24))
					.Concat(new byte[] { 0, (byte)l_arrAddress.Length }).Concat(l_arrAddress).ToArray();
				l_lstOut.Add(0x21);
				l_lstOut.Add((byte)l_arrRecord.Length);
				l_lstOut.AddRange(l_arrRecord);
			}
			return l_lstOut.ToArray();
		}

		/// <summary>
		/// SubobjectsBlob: two bytes, the attachment count, 0x18, then per attachment a width byte (0x21: one byte
		/// follows) and its Inid, each further one after two more bytes.
		/// </summary>
		private static byte[] SubobjectsBlob(List<int> p_lstInids)
		{
			List<byte> l_lstOut = new List<byte> { 0, 0, (byte)p_lstInids.Count, 0x18 };
			foreach (int l_iInid in p_lstInids)
				l_lstOut.AddRange((l_lstOut.Count > 4 ? new byte[] { 0, 0x18 } : new byte[0]).Concat(new byte[] { 0x21, (byte)l_iInid }));
			return l_lstOut.ToArray();
		}
	}
}

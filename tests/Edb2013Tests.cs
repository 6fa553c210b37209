using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Tests.EdbGen;
using Xunit;

namespace Tests
{
	/// <summary>Reads a generated Exchange 2013 database (32 KB pages) through EDBFactory as the start's edb command does.</summary>
	public class Edb2013Tests : IDisposable
	{
		private const string c_strReaderKey = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
		private readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private readonly GetParams m_objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };

		public Edb2013Tests()
		{
			Directory.CreateDirectory(m_strFolder);
		}

		public void Dispose()
		{
			Directory.Delete(m_strFolder, true);
		}

		/// <summary>The reader, the mailboxes and folders it reported and the items and attachments, in order.</summary>
		private class Events
		{
			public IReader2 Reader;
			public readonly List<string> Mailboxes = new List<string>(), Folders = new List<string>();
			public readonly List<object> Items = new List<object>();
		}

		/// <summary>Opens the store (with the type given, else by its header), scans it and reads every folder reported.</summary>
		private Events Read(string p_strPath, string p_strType = null)
		{
			EdbEngine.EDBFactory l_objFactory = new EdbEngine.EDBFactory();
			IReader l_objReader = p_strType == null ? l_objFactory.CreateInstance(p_strPath, m_strFolder, c_strReaderKey) : l_objFactory.CreateInstance(p_strPath, m_strFolder, p_strType, c_strReaderKey);
			Events l_objEvents = new Events { Reader = (IReader2)l_objReader };
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			l_objReader.eGetMailbox += m => l_objEvents.Mailboxes.Add(((Mailbox)m).m_strMailboxName);
			l_objReader.eGetFolder += f => { l_lstFolderIds.Add(((Folder)f).m_objFolderID); l_objEvents.Folders.Add(((Folder)f).m_folderPath + "|" + ((Folder)f).m_objFolderID.m_FolderType); };
			l_objReader.eGetMail += l_objEvents.Items.Add;
			l_objReader.eGetAttachment += l_objEvents.Items.Add;
			l_objEvents.Reader.eventContactFound += l_objEvents.Items.Add;
			l_objEvents.Reader.eventCalendarFound += l_objEvents.Items.Add;
			Assert.True(l_objReader.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, m_objGetParams)));
			foreach (FolderID l_objFolderID in l_lstFolderIds)
				l_objEvents.Reader.GetFolderItems(m_objGetParams, l_objFolderID);
			return l_objEvents;
		}

		private static string Line(object p_objItem)
		{
			Mail l_objMail = p_objItem as Mail;
			ContactItem l_objContact = p_objItem as ContactItem;
			AppointmentItem l_objAppointment = p_objItem as AppointmentItem;
			if (l_objMail != null)
				return string.Join("|", "mail", l_objMail.SenderName, l_objMail.SenderEmailAddress, l_objMail.To, l_objMail.CC, l_objMail.Subject, l_objMail.Body, l_objMail.Attachments == null ? 0 : l_objMail.Attachments.Count);
			if (l_objContact != null)
				return string.Join("|", "contact", l_objContact.FullName, l_objContact.FirstName, l_objContact.LastName, l_objContact.Email1Address, l_objContact.BusinessTelephoneNumber);
			if (l_objAppointment != null)
				return string.Join("|", "calendar", l_objAppointment.Subject, l_objAppointment.Location, l_objAppointment.Start.ToString("yyyy-MM-dd HH:mm"), l_objAppointment.End.ToString("yyyy-MM-dd HH:mm"));
			Attachment l_objAttachment = (Attachment)p_objItem;
			return string.Join("|", "attachment", l_objAttachment.FileName, BitConverter.ToString(l_objAttachment.AsArray));
		}

		private static readonly string[] s_arrFolders =
		{
			"\\\\Alice Example\\Top of Information Store|" + (int)FolderType.Unidentified, "\\\\Alice Example\\Top of Information Store\\Inbox|" + (int)FolderType.MailFolder,
			"\\\\Alice Example\\Top of Information Store\\Contacts|" + (int)FolderType.ContactFolder, "\\\\Alice Example\\Top of Information Store\\Calendar|" + (int)FolderType.CalFolder,
		};

		/// <summary>The lines the store should read back as: the mails (each after its attachments), the contact, the appointment.</summary>
		private static IEnumerable<string> ExpectedItems()
		{
			foreach (MailSpec l_objMail in Edb2013Store.Mails)
			{
				foreach (KeyValuePair<string, byte[]> l_objAttachment in l_objMail.Attachments)
					yield return string.Join("|", "attachment", l_objAttachment.Key, BitConverter.ToString(l_objAttachment.Value));
				yield return string.Join("|", "mail", l_objMail.FromName, l_objMail.From, l_objMail.To, l_objMail.Cc, l_objMail.Subject, l_objMail.Body, l_objMail.Attachments.Length);
			}
			yield return "contact|" + string.Join("|", Edb2013Store.Contact);
			yield return string.Join("|", "calendar", Edb2013Store.AppointmentSubject, Edb2013Store.AppointmentLocation, "2024-03-04 10:00", "2024-03-04 11:30");
		}

		[Fact]
		public void FactoryChoosesEdb2013ByTheHeaderAndReportsMailboxFoldersMailsContactAndAppointment()
		{
			Events l_objEvents = Read(Edb2013Store.Write(m_strFolder));

			Assert.Equal("2013", ((IReader)l_objEvents.Reader).GetReaderSubType());
			Assert.Equal(new[] { Edb2013Store.MailboxName }, l_objEvents.Mailboxes);
			Assert.Equal(s_arrFolders, l_objEvents.Folders);
			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void TheType2013ReadsTheSame()
		{
			Events l_objEvents = Read(Edb2013Store.Write(m_strFolder), "2013");

			Assert.Equal(new[] { Edb2013Store.MailboxName }, l_objEvents.Mailboxes);
			Assert.Equal(s_arrFolders, l_objEvents.Folders);
			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void MailsAndAttachmentsAreFetchedAgainByTheirIds()
		{
			Events l_objEvents = Read(Edb2013Store.Write(m_strFolder));
			Mail[] l_arrMails = l_objEvents.Items.OfType<Mail>().ToArray();
			Attachment[] l_arrAttachments = l_objEvents.Items.OfType<Attachment>().ToArray();

			Assert.Equal(l_arrMails.Select(Line), l_arrMails.Select(m => Line(l_objEvents.Reader.GetMail(m_objGetParams, m.m_objMailID))));
			Assert.Equal(l_arrAttachments.Select(Line), l_arrAttachments.Select(a => Line(((IReader)l_objEvents.Reader).GetAttachment(a.Attachment_ID))));
		}

		/// <summary>
		/// The compressed body of the second mail in the other forms the reader decodes: in the record under the
		/// compressed flag as 7-bit ASCII; in the long-value tree with no compressed flag, where a NativeBody that does
		/// not start with 0x18 is taken as 7-bit ASCII; and in the long-value tree under flag 5, where one that starts
		/// with 0x18 (and is no longer than its size) is decompressed.
		/// </summary>
		[Theory]
		[InlineData(0x03, false, false)]
		[InlineData(0x04, true, false)]
		[InlineData(0x05, true, true)]
		public void ACompressedBodyIsReadInEachFormTheReaderDecodes(int p_iFlag, bool p_bApart, bool p_bXpress)
		{
			List<EseTable> l_lstTables = Edb2013Store.Tables();
			byte[] l_arrData = p_bXpress ? EseCompression.CompressXpress(Encoding.ASCII.GetBytes(Edb2013Store.CompressedBody)) : EseCompression.Compress7Bit(Edb2013Store.CompressedBody);
			l_lstTables.First(t => t.Name == "Message_101").Rows[1].Value["NativeBody"] = new TaggedValue { Flag = (byte)p_iFlag, Data = l_arrData, Apart = p_bApart };

			Events l_objEvents = Read(Edb2013Store.Write(m_strFolder, l_lstTables));

			Assert.Equal(Edb2013Store.CompressedBody, l_objEvents.Items.OfType<Mail>().ElementAt(1).Body);
		}

		[Fact]
		public void NamedPropertiesAreReadOnlyThroughTheMailboxsNameMapping()
		{
			List<EseTable> l_lstTables = Edb2013Store.Tables();
			l_lstTables.First(t => t.Name == "ExtendedPropertyNameMapping_101").Rows.Clear();

			Events l_objEvents = Read(Edb2013Store.Write(m_strFolder, l_lstTables));

			Assert.Equal("contact|" + string.Join("|", Edb2013Store.Contact.Select((v, i) => i == 3 ? null : v)), Line(l_objEvents.Items.OfType<ContactItem>().Single()));
		}

		/// <summary>The subject (0x0037) wins over the normalized subject (0x0E1D), and an SMTP sender address over an Exchange one (no '@'), in either order.</summary>
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void SubjectAndSmtpSenderAddressWinInEitherOrder(bool p_bReversed)
		{
			List<EseTable> l_lstTables = Edb2013Store.Tables();
			MailSpec l_objMail = Edb2013Store.Mails[0];
			object[][] l_arrProperties = { new object[] { 0x0E1D, "Normalized" }, new object[] { 0x0037, l_objMail.Subject }, new object[] { 0x0C1A, l_objMail.FromName },
				new object[] { 0x0C1F, "/O=EXAMPLE/OU=FIRST ADMINISTRATIVE GROUP/CN=RECIPIENTS/CN=BOB" }, new object[] { 0x5D01, l_objMail.From } };
			l_lstTables.First(t => t.Name == "Message_101").Rows[0].Value["PropertyBlob"] = Edb2013Store.PropertyBlob((p_bReversed ? Enumerable.Reverse(l_arrProperties) : l_arrProperties).SelectMany(p => p).ToArray());

			Events l_objEvents = Read(Edb2013Store.Write(m_strFolder, l_lstTables));

			Assert.Equal(ExpectedItems().ElementAt(1), Line(l_objEvents.Items.OfType<Mail>().First()));
		}
	}
}

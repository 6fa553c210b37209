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
	public class Edb2013Tests : StoreTest
	{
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
			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder));

			Assert.Equal("2013", ((IReader)l_objEvents.Reader).GetReaderSubType());
			Assert.Equal(new[] { Edb2013Store.MailboxName }, l_objEvents.Mailboxes);
			Assert.Equal(s_arrFolders, l_objEvents.Folders);
			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void TheType2013ReadsTheSame()
		{
			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder), "2013");

			Assert.Equal(new[] { Edb2013Store.MailboxName }, l_objEvents.Mailboxes);
			Assert.Equal(s_arrFolders, l_objEvents.Folders);
			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void MailsAndAttachmentsAreFetchedAgainByTheirIds()
		{
			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder));
			Mail[] l_arrMails = l_objEvents.Items.OfType<Mail>().ToArray();
			Attachment[] l_arrAttachments = l_objEvents.Items.OfType<Attachment>().ToArray();

			Assert.Equal(l_arrMails.Select(Line), l_arrMails.Select(m => Line(l_objEvents.Reader.GetMail(m_objGetParams, m.m_objMailID))));
			Assert.Equal(l_arrAttachments.Select(Line), l_arrAttachments.Select(a => Line(((IReader)l_objEvents.Reader).GetAttachment(a.Attachment_ID))));
		}

		[Fact]
		public void TheStartResumesASaved2013SessionWithTheSameMailboxFoldersAndItems()
		{
			string l_strSession = Path.Combine(m_strFolder, "session.bin");
			string[] l_arrScan = RunStart("edb", Edb2013Store.Write(m_strFolder), m_strFolder, "2013", "save", l_strSession);

			Assert.Equal("count: " + (1 + s_arrFolders.Length + ExpectedItems().Count()), l_arrScan[l_arrScan.Length - 2]);
			Assert.Equal(l_arrScan, RunStart("resume", l_strSession, m_strFolder, "2013"));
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

			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder, l_lstTables));

			Assert.Equal(Edb2013Store.CompressedBody, l_objEvents.Items.OfType<Mail>().ElementAt(1).Body);
		}

		[Fact]
		public void AMessageTableWithAVariableColumnListsItsItems()
		{
			List<EseTable> l_lstTables = Edb2013Store.Tables();
			EseTable l_objMessages = l_lstTables.First(t => t.Name == "Message_101").Col(128, "DisplayTo", JetType.Text);
			foreach (KeyValuePair<byte[], Dictionary<string, object>> l_objRow in l_objMessages.Rows)
				l_objRow.Value["DisplayTo"] = "Alice";

			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder, l_lstTables));

			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void NamedPropertiesAreReadOnlyThroughTheMailboxsNameMapping()
		{
			List<EseTable> l_lstTables = Edb2013Store.Tables();
			l_lstTables.First(t => t.Name == "ExtendedPropertyNameMapping_101").Rows.Clear();

			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder, l_lstTables));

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

			StoreEvents l_objEvents = ReadStore(Edb2013Store.Write(m_strFolder, l_lstTables));

			Assert.Equal(ExpectedItems().ElementAt(1), Line(l_objEvents.Items.OfType<Mail>().First()));
		}
	}
}

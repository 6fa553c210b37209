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
	/// <summary>Reads a generated Exchange 2010 store (32 KB pages) through EDBFactory with the type "2010", as the start's edb command does.</summary>
	public class Edb2010Tests : StoreTest
	{
		private static string Line(object p_objItem)
		{
			Mail l_objMail = p_objItem as Mail;
			ContactItem l_objContact = p_objItem as ContactItem;
			AppointmentItem l_objAppointment = p_objItem as AppointmentItem;
			if (l_objMail != null)
				return string.Join("|", "mail", l_objMail.SenderEmailAddress, l_objMail.To, l_objMail.CC, l_objMail.Subject, l_objMail.Body, l_objMail.Attachments == null ? 0 : l_objMail.Attachments.Count);
			if (l_objContact != null)
				return string.Join("|", "contact", l_objContact.FirstName, l_objContact.LastName, l_objContact.Email1Address, l_objContact.BusinessTelephoneNumber);
			if (l_objAppointment != null)
				return string.Join("|", "calendar", l_objAppointment.Subject, l_objAppointment.Location, l_objAppointment.Start.ToString("yyyy-MM-dd HH:mm"), l_objAppointment.End.ToString("yyyy-MM-dd HH:mm"));
			Attachment l_objAttachment = (Attachment)p_objItem;
			return string.Join("|", "attachment", l_objAttachment.FileName, BitConverter.ToString(l_objAttachment.AsArray));
		}

		/// <summary>The lines the store should read back as: per mailbox its folders' mails (each after its attachments), then Alice's contact and appointment.</summary>
		private static IEnumerable<string> ExpectedItems()
		{
			foreach (string l_strFolder in new[] { "Bob Baker/Inbox", "Bob Baker/Sent Items", "Alice Example/Inbox" })
				foreach (MailSpec l_objMail in Edb2010Store.Mails.Where(m => m.Folder == l_strFolder))
				{
					foreach (KeyValuePair<string, byte[]> l_objAttachment in l_objMail.Attachments)
						yield return string.Join("|", "attachment", l_objAttachment.Key, BitConverter.ToString(l_objAttachment.Value));
					yield return string.Join("|", "mail", l_objMail.From, l_objMail.To, l_objMail.Cc, l_objMail.Subject, l_objMail.Body, l_objMail.Attachments.Length);
				}
			yield return "contact|" + string.Join("|", Edb2010Store.Contact);
			yield return string.Join("|", "calendar", Edb2010Store.AppointmentSubject, Edb2010Store.AppointmentLocation, "2024-03-04 10:00", "2024-03-04 11:30");
		}

		[Fact]
		public void FactoryWithTheType2010ReportsMailboxesFoldersMailsContactAndAppointment()
		{
			StoreEvents l_objEvents = ReadStore(Edb2010Store.Write(m_strFolder), "2010");

			Assert.Equal(Enumerable.Reverse(Edb2010Store.MailboxNames), l_objEvents.Mailboxes);
			Assert.Equal(new[] { "\\\\Bob Baker\\Inbox|" + (int)FolderType.MailFolder, "\\\\Bob Baker\\Sent Items|" + (int)FolderType.MailFolder, "\\\\Alice Example\\Inbox|" + (int)FolderType.MailFolder,
				"\\\\Alice Example\\Contacts|" + (int)FolderType.ContactFolder, "\\\\Alice Example\\Calendar|" + (int)FolderType.CalFolder }, l_objEvents.Folders);
			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void MailsAndAttachmentsAreFetchedAgainByTheirIds()
		{
			StoreEvents l_objEvents = ReadStore(Edb2010Store.Write(m_strFolder), "2010");
			Mail[] l_arrMails = l_objEvents.Items.OfType<Mail>().ToArray();
			Attachment[] l_arrAttachments = l_objEvents.Items.OfType<Attachment>().ToArray();

			Assert.Equal(l_arrMails.Select(Line), l_arrMails.Select(m => Line(l_objEvents.Reader.GetMail(m_objGetParams, m.m_objMailID))));
			Assert.Equal(l_arrAttachments.Select(Line), l_arrAttachments.Select(a => Line(((IReader)l_objEvents.Reader).GetAttachment(a.Attachment_ID))));
		}

		[Fact]
		public void ContactAndCalendarListsCountTheItemsTheyReport()
		{
			StoreEvents l_objEvents = ReadStore(Edb2010Store.Write(m_strFolder), "2010");
			ContactID[] l_arrContacts = l_objEvents.Items.OfType<ContactItem>().Select(c => c.Contact_ID).ToArray();
			AppointmentID[] l_arrAppointments = l_objEvents.Items.OfType<AppointmentItem>().Select(a => a.Appointment_ID).ToArray();
			l_objEvents.Items.Clear();

			Assert.Equal(1u, l_objEvents.Reader.GetContactList(m_objGetParams, l_arrContacts));
			Assert.Equal(1u, l_objEvents.Reader.GetCalendarList(m_objGetParams, l_arrAppointments));
			Assert.Equal(ExpectedItems().Skip(ExpectedItems().Count() - 2), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void ABodyRowWithoutTheAttachMethodIsReadAsAnItem()
		{
			List<EseTable> l_lstTables = Edb2010Store.Tables();
			foreach (EseTable l_objBody in l_lstTables.Where(t => t.Name.StartsWith("Body-")))
				foreach (KeyValuePair<byte[], Dictionary<string, object>> l_objRow in l_objBody.Rows.Where(r => (int)r.Value["L3705"] == 0))
					l_objRow.Value.Remove("L3705");

			StoreEvents l_objEvents = ReadStore(Edb2010Store.Write(m_strFolder, l_lstTables), "2010");

			Assert.Equal(ExpectedItems(), l_objEvents.Items.Select(Line));
		}

		[Fact]
		public void OnLargePagesTheNodeFlagsInTheKeyWordMarkADeletedRow()
		{
			// Node flags stand in the top three bits of a record's key-length word on 32 KB pages, not in its tag:
			// the defunct flag (2) set on the view row of the second mail hides that mail.
			string l_strPath = Path.Combine(m_strFolder, "mailbox.edb");
			EseWriter l_objWriter = new EseWriter(32768, 80);
			l_objWriter.Write(l_strPath, Edb2010Store.Tables());
			byte[] l_arrFile = File.ReadAllBytes(l_strPath);
			byte[] l_arrNode = new byte[] { 9, 0, 0x7F }.Concat(EseWriter.BigEndian(0x0100000000000102L, 8)).ToArray();
			int l_iPage = (l_objWriter.RootPages["MsgHeader-1-10"] + 1) * 32768;
			int l_iNode = Enumerable.Range(l_iPage, 32768).First(i => l_arrNode.Select((b, j) => l_arrFile[i + j] == b).All(x => x));
			l_arrFile[l_iNode + 1] |= 0x40;
			File.WriteAllBytes(l_strPath, l_arrFile);

			StoreEvents l_objEvents = ReadStore(l_strPath, "2010");

			Assert.Equal(ExpectedItems().Where(l => !l.Contains(Edb2010Store.Mails[1].Subject)), l_objEvents.Items.Select(Line));
		}
	}
}

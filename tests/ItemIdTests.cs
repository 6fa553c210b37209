using System.Collections.Generic;
using ObjectConverter = TORTEZA.FileSystemItems.ObjectConverter;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Tests
{
	public class ItemIdTests
	{
		[Fact]
		public void FolderIdRoundTripsThroughItsUniqueString()
		{
			FolderID objFolder = new FolderID("r", "m", "f", FolderType.ContactFolder);
			string strUnique = objFolder.GetUniqueFolderID();
			Assert.Equal("r_m_f_7", strUnique);
			FolderID objBack = FolderID.GetFolderObject(strUnique);
			Assert.Equal(objFolder, objBack);
			Assert.Equal((int)FolderType.ContactFolder, objBack.m_FolderType);
			Assert.Null(FolderID.GetFolderObject("r_m_f"));
		}

		[Theory]
		[InlineData(1, IPMClassType.APPOINTMENT, typeof(AppointmentID))]
		[InlineData(3, IPMClassType.JOURNAL, typeof(JournalID))]
		[InlineData(4, IPMClassType.NOTE, typeof(MailID))]
		[InlineData(5, IPMClassType.STICKYNOTE, typeof(NoteID))]
		[InlineData(6, IPMClassType.TASK, typeof(TaskID))]
		[InlineData(7, IPMClassType.CONTACT, typeof(ContactID))]
		[InlineData(8, IPMClassType.DISTLIST, typeof(DistributionListID))]
		public void ItemIdTypeComesFromItsFolderType(int p_iFolderType, IPMClassType p_enumType, System.Type p_objIdType)
		{
			IPMClassType enumType;
			GenericItemID objId = FolderID.GetObjectIdAndTheType("r_m_f_" + p_iFolderType + "_i9", out enumType);
			Assert.Equal(p_enumType, enumType);
			Assert.IsType(p_objIdType, objId);
			Assert.Equal("f", objId.m_objFolderID.m_strFolderID);
			Assert.Equal(new MailboxID("r", "m"), objId.m_objFolderID.m_objMailboxId);
		}

		[Fact]
		public void ItemIdsRoundTripThroughTheirUniqueStrings()
		{
			TaskID objTask = TaskID.GetTaskIDObject(new TaskID("r", "m", "f", "t1").GetUniqueID());
			Assert.Equal("t1", objTask.strTaskID);
			Assert.Equal((int)FolderType.TaskFolder, objTask.m_objFolderID.m_FolderType);
			JournalID objJournal = JournalID.GetJournalIDObject(new JournalID("r", "m", "f", "j1").GetUniqueID());
			Assert.Equal("j1", objJournal.strJournalID);
			Assert.Equal((int)FolderType.JournalFolder, objJournal.m_objFolderID.m_FolderType);
			DistributionListID objList = DistributionListID.GetDistributionIDObject(new DistributionListID("r", "m", "f", "d1").GetUniqueID());
			Assert.Equal("d1", objList.strDistributionListID);
			DocumentID objDocument = DocumentID.GetDocumentIDObject(new DocumentID("r", "m", "f", "x1").GetUniqueDocumentId());
			Assert.Equal(new DocumentID("r", "m", "f", "x1"), objDocument);
			Assert.Null(TaskID.GetTaskIDObject("r_m_f_6"));
		}

		[Fact]
		public void MailboxAndContactIdsCompareByValue()
		{
			List<ContactID> lstIds = new List<ContactID> { new ContactID("r", "m", "f", "c1") };
			Assert.Contains(new ContactID("r", "m", "f", "c1"), lstIds);
			Assert.DoesNotContain(new ContactID("r", "m", "f", "c2"), lstIds);
			Assert.NotEqual(new MailboxID("r", "m"), new MailboxID("r", "n"));
		}

		[Fact]
		public void ObjectConverterRoundTripsAnObjectWithItsSourcePath()
		{
			ObjectConverter objConverter = new ObjectConverter();
			string strText = objConverter.ObjectToString("/tmp/store.edb", new MailboxID("r", "m"));
			Assert.StartsWith("/tmp/store.edb,torteza.sysmessagingitems.mailboxid,", strText);
			Assert.Equal("/tmp/store.edb", objConverter.GetSourceFilePath(strText));
			Assert.Equal(new MailboxID("r", "m"), objConverter.StringToObject(strText));
			Assert.Null(objConverter.ObjectToString("", new MailboxID("r", "m")));
			Assert.Null(objConverter.StringToObject(null));
		}
	}
}

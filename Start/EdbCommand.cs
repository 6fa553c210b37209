using System;
using System.Collections;
using System.Linq;
using EdbEngine;
using PrinoVex.Recovery.Edb;
using SelriVel.ESEDBViewer;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace Start
{
	internal static partial class Program
	{
		/// <summary>The reader key the readers' host passes to their constructors.</summary>
		private const string READER_KEY = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";

		/// <summary>edb FILE DEST [2003|2007|2010|2013] [advance] [eml] [get] [save SESSION]</summary>
		private static int Edb(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Start.exe edb FILE DEST [2003|2007|2010|2013] [advance] [eml] [get] [save SESSION]");
				return 2;
			}
			// The readers write their .eml files and work files into DEST.
			System.IO.Directory.CreateDirectory(args[2]);
			string strType = args.Skip(3).FirstOrDefault(a => a == "2003" || a == "2007" || a == "2010" || a == "2013");
			int iSave = Array.IndexOf(args, "save");
			EDBFactory objFactory = new EDBFactory();
			Func<IReader> fnCreate = () => strType == null ? objFactory.CreateInstance(args[1], args[2], READER_KEY) : objFactory.CreateInstance(args[1], args[2], strType, READER_KEY);
			IReader objReader = fnCreate();
			// With a type the factory builds the reader without opening the file: the file is tried as the form without a type tries it.
			if (objReader == null || strType != null && objFactory.CreateInstance(args[1], args[2], READER_KEY) == null)
			{
				Console.WriteLine("could not open " + args[1]);
				return 1;
			}
			Printer objPrinter = new Printer();
			objPrinter.Attach(objReader);
			GetParams objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = args.Contains("eml") ? Mode.ObjectAndEmlFile : Mode.Object };
			ScanParams objScanParams = new ScanParams(args.Contains("advance") ? ScanType.AdvanceScan : ScanType.QuickScan, 1, objGetParams.EnumMode, new CheckItemType { bChkAll = true }, objGetParams);
			bool bWindowsLive = objReader.GetReaderSubType() == "2007";
			if (bWindowsLive)
				SetWindowsLiveScan(false);
			objReader.Scan(objScanParams);
			if (bWindowsLive && objPrinter.m_iCount == 0)
			{
				// Nothing came as contacts: a new reader reads the file as a calendar database.
				SetWindowsLiveScan(true);
				objReader = fnCreate();
				objPrinter.Attach(objReader);
				objReader.Scan(objScanParams);
			}
			if (iSave > 0 && iSave + 1 < args.Length)
				objReader.Serialize(args[iSave + 1]);
			// An advance scan reads each folder's items itself.
			if (objScanParams.m_objScanType != ScanType.AdvanceScan)
				ReadFolders(objReader, objPrinter, objGetParams);
			if (args.Contains("get"))
				GetAgain((IReader2)objReader, objPrinter, objGetParams);
			Console.WriteLine("count: " + objPrinter.m_iCount);
			return 0;
		}

		/// <summary>
		/// Edb2007 reads Windows Live contact and calendar databases under the state that their host,
		/// EDBAnalyser, sets before each file: the kind of database, a folder for the item ids, the lists
		/// that drop repeated items, and the item maps emptied.
		/// </summary>
		internal static void SetWindowsLiveScan(bool p_bCalendar)
		{
			ID_Maintainer.m_IsScanForCalender = p_bCalendar;
			ID_Maintainer.m_objHashValueStorerForArrayList = new ArrayList();
			ID_Maintainer.m_objHashValueStorerForCalender = new ArrayList();
			ID_Maintainer.m_CurrentFolderMaintainer = new Folder { m_strFolderName = p_bCalendar ? "Calendar" : "Contacts",
				m_objFolderID = new FolderID { m_strFolderID = Guid.NewGuid().ToString(), m_FolderType = (int)(p_bCalendar ? FolderType.Calendar : FolderType.Contacts), m_objMailboxId = new MailboxID { m_strMailboxID = Guid.NewGuid().ToString() } } };
			EdbContact.m_hshContactMap.Clear();
			EdbCalendar.m_hshCalendarMap.Clear();
		}

		/// <summary>resume SESSION DEST TYPE: a saved session replayed, then its folders read again (the factory opens a session only of a type given).</summary>
		private static int Resume(string[] args)
		{
			if (args.Length < 4)
			{
				Console.Error.WriteLine("usage: Start.exe resume SESSION DEST 2003|2007|2010|2013");
				return 2;
			}
			DeSerialiseParams objParams = new DeSerialiseParams { m_strDeserialiseFilePath = args[1], m_strDestinationPath = args[2], m_strType = args[3] };
			IReader objReader = new EDBFactory().CreateInstance(objParams, READER_KEY);
			if (objReader == null)
			{
				Console.WriteLine("could not open " + args[1]);
				return 1;
			}
			Printer objPrinter = new Printer();
			objPrinter.Attach(objReader);
			objReader.GetAllMailBoxes();
			foreach (Mailbox objMailbox in objPrinter.m_lstMailboxes.ToArray())
				objReader.GetAllFolders(objMailbox.m_objMailboxID);
			ReadFolders(objReader, objPrinter, new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object });
			Console.WriteLine("count: " + objPrinter.m_iCount);
			return 0;
		}

		private static void ReadFolders(IReader p_objReader, Printer p_objPrinter, GetParams p_objGetParams)
		{
			foreach (FolderID objFolderID in p_objPrinter.m_lstFolders.ToArray())
				((IReader2)p_objReader).GetFolderItems(p_objGetParams, objFolderID);
		}

		/// <summary>
		/// Each item and attachment reported fetched again by its id and printed a second time; then the ids of each
		/// kind handed to its ...List call, whose events print the items once more, and the number it returns.
		/// </summary>
		private static void GetAgain(IReader2 p_objReader, Printer p_objPrinter, GetParams p_objGetParams)
		{
			object[] arrIds = p_objPrinter.m_lstItemIds.ToArray();
			AttachmentID[] arrAttachmentIds = p_objPrinter.m_lstAttachmentIds.ToArray();
			Console.WriteLine("get:");
			foreach (AttachmentID objAttachmentID in arrAttachmentIds)
				p_objPrinter.Attachment(((IReader)p_objReader).GetAttachment(objAttachmentID));
			GetEach(p_objReader, p_objPrinter, p_objGetParams, arrIds);
			Console.WriteLine("list:");
			Console.WriteLine("mail list: " + p_objReader.GetMailList(p_objGetParams, arrIds.OfType<MailID>().ToArray()));
			Console.WriteLine("attachment list: " + ((IReader)p_objReader).GetAttachmentsFromAttachmentIds(arrAttachmentIds));
			Console.WriteLine("contact list: " + p_objReader.GetContactList(p_objGetParams, arrIds.OfType<ContactID>().ToArray()));
			Console.WriteLine("calendar list: " + p_objReader.GetCalendarList(p_objGetParams, arrIds.OfType<AppointmentID>().ToArray()));
			Console.WriteLine("task list: " + p_objReader.GetTaskList(p_objGetParams, arrIds.OfType<TaskID>().ToArray()));
			Console.WriteLine("note list: " + p_objReader.GetNoteList(p_objGetParams, arrIds.OfType<NoteID>().ToArray()));
			Console.WriteLine("journal list: " + p_objReader.GetJournalList(p_objGetParams, arrIds.OfType<JournalID>().ToArray()));
		}

		/// <summary>Each item of the ids fetched again by its id and printed a second time.</summary>
		private static void GetEach(IReader2 p_objReader, Printer p_objPrinter, GetParams p_objGetParams, object[] p_arrIds)
		{
			foreach (object objId in p_arrIds)
			{
				if (objId is MailID)
					p_objPrinter.Mail(p_objReader.GetMail(p_objGetParams, (MailID)objId));
				else if (objId is ContactID)
					p_objPrinter.Contact(p_objReader.GetContact(p_objGetParams, (ContactID)objId));
				else if (objId is AppointmentID)
					p_objPrinter.Calendar(p_objReader.GetCalendar(p_objGetParams, (AppointmentID)objId));
				else if (objId is TaskID)
					p_objPrinter.Task(p_objReader.GetTask(p_objGetParams, (TaskID)objId));
				else if (objId is NoteID)
					p_objPrinter.Note(p_objReader.GetNote(p_objGetParams, (NoteID)objId));
				else if (objId is JournalID)
					p_objPrinter.Journal(p_objReader.GetJournal(p_objGetParams, (JournalID)objId));
			}
		}
	}
}

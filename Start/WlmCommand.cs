using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;

namespace Start
{
	internal static partial class Program
	{
		/// <summary>The host's factory of the Windows Live Mail reader, internal to its part, reached by its name.</summary>
		private const string WLM_FACTORY = "SelriVel.WinDowsLiveMailReader.WindowsLiveMailFactoryClass";

		/// <summary>
		/// wlm FOLDER DEST [CALENDAR_DIR [CONTACTS_DIR ...]] [get]: a Windows Live Mail store read by the
		/// reader its host's factory builds (calendar folder first, then the contacts folders), then its
		/// mailboxes, folders and folder items read again; with get, each item fetched again by id.
		/// </summary>
		private static int Wlm(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Start.exe wlm FOLDER DEST [CALENDAR_DIR [CONTACTS_DIR ...]] [get]");
				return 2;
			}
			Directory.CreateDirectory(args[2]);
			ArrayList lstExtra = new ArrayList(args.Skip(3).Where(a => a != "get").ToArray());
			CreateParam objCreateParam = new CreateParam { m_strSourcePath = args[1], m_strDestinationPath = args[2], m_ExtraFilesPath = lstExtra.Count > 0 ? lstExtra : null };
			IReaderFactory2 objFactory = (IReaderFactory2)Activator.CreateInstance(Type.GetType(WLM_FACTORY), true);
			IReader2 objReader = objFactory.CreateInstance(objCreateParam, READER_KEY);
			if (objReader == null)
			{
				Console.WriteLine("could not open " + args[1]);
				return 1;
			}
			IReader objReader1 = (IReader)objReader;
			Printer objPrinter = new Printer();
			objPrinter.Attach(objReader1);
			Dictionary<MailID, List<AttachmentID>> dictAttachmentIds = new Dictionary<MailID, List<AttachmentID>>();
			objReader1.eGetMail += objMail => dictAttachmentIds[objMail.m_objMailID] = AttachmentIds(objMail).ToList();
			GetParams objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };
			Console.WriteLine("scan: " + objReader1.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, objGetParams)));
			int iScanned = objPrinter.m_lstMailboxes.Count;
			List<Folder> lstFolders = new List<Folder>();
			objReader1.eGetFolder += objFolder => lstFolders.Add((Folder)objFolder);
			Console.WriteLine("mailboxes: " + objReader1.GetAllMailBoxes());
			foreach (Mailbox objMailbox in objPrinter.m_lstMailboxes.Skip(iScanned).ToArray())
				Console.WriteLine("folders of " + objMailbox.m_strMailboxName + ": " + objReader1.GetAllFolders(objMailbox.m_objMailboxID));
			int iScannedItems = objPrinter.m_lstItemIds.Count;
			foreach (Folder objFolder in lstFolders.ToArray())
				Console.WriteLine("items of " + objFolder.m_folderPath + ": " + objReader.GetFolderItems(objGetParams, objFolder.m_objFolderID));
			if (args.Contains("get"))
			{
				// The ids the folders handed out, each fetched again, then the mails as one list and their attachments
				object[] arrIds = objPrinter.m_lstItemIds.Skip(iScannedItems).ToArray();
				Console.WriteLine("get:");
				GetEach(objReader, objPrinter, objGetParams, arrIds);
				MailID[] arrMailIds = arrIds.OfType<MailID>().ToArray();
				Console.WriteLine("mail list: " + objReader.GetMailList(objGetParams, arrMailIds));
				foreach (Attachment objAttachment in arrMailIds.SelectMany(m => dictAttachmentIds[m]).Select(objReader1.GetAttachment).Where(a => a != null))
					objPrinter.Attachment(objAttachment);
			}
			Console.WriteLine("count: " + objPrinter.m_iCount);
			return 0;
		}
	}
}

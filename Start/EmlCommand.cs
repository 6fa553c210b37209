using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SelriVel.EMLReader;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace Start
{
	internal static partial class Program
	{
		/// <summary>
		/// eml FOLDER DEST [get]: a folder tree of .eml files scanned by the EML reader, created and
		/// driven as the Windows Live Mail reader drives it; with get, each mail, attachment and
		/// folder read again on demand.
		/// </summary>
		private static int Eml(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Start.exe eml FOLDER DEST [get]");
				return 2;
			}
			Directory.CreateDirectory(args[2]);
			EMLAnalyser objAnalyser = new EMLAnalyser(args[1], args[2], Guid.NewGuid());
			Printer objPrinter = new Printer();
			Dictionary<MailID, List<AttachmentID>> dictAttachmentIds = new Dictionary<MailID, List<AttachmentID>>();
			int iPercent = 0;
			objAnalyser.MailboxFound += objPrinter.Mailbox;
			objAnalyser.FolderFound += objPrinter.Folder;
			objAnalyser.MailFound += objMail => { objPrinter.Mail(objMail); dictAttachmentIds[objMail.m_objMailID] = AttachmentIds(objMail).ToList(); };
			objAnalyser.AttachmentFound += objPrinter.Attachment;
			objAnalyser.eUpdatePercentage += i => iPercent = i;
			objAnalyser.eFolderItemCompletion += objCompletion => Console.WriteLine("  folder done: " + objCompletion.m_uiFolderItemsCnt + " mails");
			objAnalyser.Scan();
			Console.WriteLine("progress: " + iPercent + "%");
			if (args.Contains("get"))
			{
				Console.WriteLine("get:");
				foreach (MailID objMailID in objPrinter.m_lstItemIds.ToArray())
				{
					objPrinter.Mail(objAnalyser.getMailOnDemand(objMailID, true));
					foreach (Attachment objAttachment in dictAttachmentIds[objMailID].Select(objAnalyser.getAttachmentOnDemand).Where(a => a != null))
						objPrinter.Attachment(objAttachment);
				}
				foreach (FolderID objFolderID in objPrinter.m_lstFolders.ToArray())
					Console.WriteLine("folder items: " + objAnalyser.GetFolderItemsOnDemand(objFolderID, true));
			}
			Console.WriteLine("count: " + objPrinter.m_iCount);
			return 0;
		}

		/// <summary>The ids of a mail's attachments, those of its attached messages' own parts included.</summary>
		private static IEnumerable<AttachmentID> AttachmentIds(Mail p_objMail)
		{
			foreach (Attachment objAttachment in p_objMail.Attachments ?? new System.Collections.ArrayList())
			{
				yield return objAttachment.Attachment_ID;
				Mail objEmbedded = objAttachment.EmbeddedMessage as Mail;
				if (objEmbedded != null)
					foreach (AttachmentID objInner in AttachmentIds(objEmbedded))
						yield return objInner;
			}
		}
	}
}

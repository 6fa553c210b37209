using System;
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
	// The readers raise the mailbox and folder events with an object (Edb200x) or with the typed
	// item (WindowsLiveMailAnalyser): object fits both.
	public delegate void MailboxFound(object p_objMailbox);
	public delegate void FolderFound(object p_objFolder);
	public delegate void MailFound(Mail p_objMail);
	public delegate void AttachmentFound(Attachment p_objAttachment);
	public delegate void UpdatePercentage(int p_iPercent);
	public delegate void FolderItemsCompletion(ClsFolderCompletion p_objFolderCompletion);

	/// <summary>
	/// A reader of one mail store: it scans the store, reports its mailboxes, folders and mails
	/// through its events and fetches single items again by their ids.
	/// </summary>
	public interface IReader
	{
		event MailboxFound eGetMailbox;
		event FolderFound eGetFolder;
		event MailFound eGetMail;
		event AttachmentFound eGetAttachment;
		event UpdatePercentage eGetPercentage;
		event FolderItemsCompletion eFolderItemsCompletion;

		Guid m_ReaderGuid { get; set; }
		string m_strDestFolderPath { get; set; }
		string m_strSrcFilePath { get; set; }

		bool Scan(ScanParams p_objScanParams);
		uint GetAllMailBoxes();
		uint GetAllFolders(MailboxID p_objMailBoxId);
		uint GetFolderItems(FolderID p_objFolderIds);
		Mail GetMail(MailID p_objMailId);
		uint GetMailList(MailID[] p_objMailId);
		Attachment GetAttachment(AttachmentID p_objAttachmentID);
		uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds);
		bool Serialize(string p_strSerialiseFilePath);
		bool DeSerialize(string p_strDeSerialiseFilePath);
		Guid GetReaderGuid();
		string GetReaderSubType();
		void Reset();
		bool StopProcess();
	}
}

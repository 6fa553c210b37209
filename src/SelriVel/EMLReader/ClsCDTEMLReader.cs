/*
 * Declares attachment kinds, callback delegate types for reporting mailboxes, folders, mails,
 * attachments and progress, and process-wide static state.
 */
using TORTEZA.MailExaminerCommon;
using TORTEZA.SysMessagingItems;

namespace SelriVel.EMLReader
{
	internal enum AttachmentType
	{
		NORMAL,
		INLINE,
		EMBEBED,
		EMBEBED_NORMAL,
		EMBEBED_INLINE
	}

	public delegate void OnFolderItemCompletion(ClsFolderCompletion p_objClsFldrComp);

	public delegate void OnMailboxFound(Mailbox p_objMailbox);

	public delegate void OnFolderFound(Folder p_objFolder);

	public delegate void OnMailFound(Mail p_objMail);

	public delegate void OnAttachmentFound(Attachment p_objAttachment);

	public delegate void UpdatePercentage(int p_iPercent);

	internal static class Constant_Holder
	{
		/// <summary>
		/// Static, so one count is shared across the process and keeps its value until code changes
		/// it.
		/// </summary>
		internal static int m_TotalEmlFound;

		/// <summary>
		/// Static flag that starts false and is shared across the process.
		/// </summary>
		internal static bool IsStopedProcess;
	}
}

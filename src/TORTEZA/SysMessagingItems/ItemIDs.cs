using System;

namespace TORTEZA.SysMessagingItems
{
	#region GenericItemID
	/// <summary>
	/// Base of every item ID: the folder that holds the item and the item's own ID.
	/// </summary>
	[Serializable]
	public class GenericItemID
	{
		public FolderID m_objFolderID;
		public string m_strGenericID;
	}
	#endregion

	#region MailboxID
	/// <summary>
	/// MailboxID is the unique ID of a mailbox within one reader.
	/// </summary>
	[Serializable]
	public class MailboxID
	{
		public string m_strReaderID;
		public string m_strMailboxID;

		public MailboxID()
		{
		}

		public MailboxID(MailboxID p_objMailboxId)
		{
			m_strReaderID = p_objMailboxId.m_strReaderID;
			m_strMailboxID = p_objMailboxId.m_strMailboxID;
		}

		public MailboxID(string p_strReaderID, string p_strMailboxID)
		{
			m_strReaderID = p_strReaderID;
			m_strMailboxID = p_strMailboxID;
		}

		public override bool Equals(object obj)
		{
			MailboxID objToBeComparedWith = obj as MailboxID;
			return objToBeComparedWith != null && m_strReaderID == objToBeComparedWith.m_strReaderID && m_strMailboxID == objToBeComparedWith.m_strMailboxID;
		}

		public override int GetHashCode()
		{
			return (m_strReaderID + "_" + m_strMailboxID).GetHashCode();
		}
	}
	#endregion

	#region MailID
	[Serializable]
	public class MailID : GenericItemID
	{
		public string m_strMailID;

		public MailID()
		{
		}

		public MailID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strMailID)
		{
			m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
			m_strGenericID = m_strMailID = p_strMailID;
		}
	}
	#endregion

	#region ContactID
	[Serializable]
	public class ContactID : GenericItemID
	{
		public string strContactID;

		public ContactID()
		{
		}

		public ContactID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strContactID)
		{
			m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
			m_objFolderID.m_FolderType = (int)FolderType.ContactFolder;
			m_strGenericID = strContactID = p_strContactID;
		}

		public string GetUniqueID()
		{
			return m_objFolderID.GetUniqueFolderID() + "_" + strContactID;
		}

		public override bool Equals(object obj)
		{
			ContactID objToBeComparedWith = obj as ContactID;
			return objToBeComparedWith != null && strContactID == objToBeComparedWith.strContactID && Equals(m_objFolderID, objToBeComparedWith.m_objFolderID);
		}

		public override int GetHashCode()
		{
			return (strContactID ?? string.Empty).GetHashCode();
		}
	}
	#endregion

	#region AppointmentID
	[Serializable]
	public class AppointmentID : GenericItemID
	{
		public string strCalendarID;

		public AppointmentID()
		{
		}

		public AppointmentID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strCalendarID)
		{
			m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
			m_objFolderID.m_FolderType = (int)FolderType.CalFolder;
			m_strGenericID = strCalendarID = p_strCalendarID;
		}

		public string GetUniqueID()
		{
			return m_objFolderID.GetUniqueFolderID() + "_" + strCalendarID;
		}
	}
	#endregion

	#region NoteID
	[Serializable]
	public class NoteID : GenericItemID
	{
		public string strNoteID;

		public NoteID()
		{
		}

		public NoteID(string p_strReaderID, string p_strMailboxID, string p_strFolderID, string p_strNoteID)
		{
			m_objFolderID = new FolderID(p_strReaderID, p_strMailboxID, p_strFolderID);
			m_objFolderID.m_FolderType = (int)FolderType.NoteFolder;
			m_strGenericID = strNoteID = p_strNoteID;
		}
	}
	#endregion
}

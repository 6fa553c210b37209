/*
 * Defines task and journal item IDs, each a GenericItemID that pairs a folder ID with an item
 * string. GetUniqueID appends the item string to the folder's four-part unique string, giving five
 * parts. The static parse methods accept exactly that shape, so GetUniqueID output round-trips
 * when no part holds an underscore. Each constructor writes the item string both to the class's
 * own field and to the inherited m_strGenericID.
 */
using System;
namespace TORTEZA.SysMessagingItems
{
	#region TaskID
	/// <summary>
	/// TaskItemID is the unique ID for Mailbox's each tasks.
	/// </summary>
	
	[Serializable]
	public class TaskID:GenericItemID
	{
		#region Public Variables

		public string strTaskID;
		
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public TaskID()
		{
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		public TaskID(TaskID p_objTaskID)
		{
			// The FolderID copy constructor keeps the source folder type; the next line sets it
			// again.
			m_objFolderID = new FolderID(p_objTaskID.m_objFolderID);
			m_objFolderID.m_FolderType = p_objTaskID.m_objFolderID.m_FolderType;
			// The chained assignment gives strTaskID and the inherited m_strGenericID the same
			// value.
			m_strGenericID = this.strTaskID = p_objTaskID.strTaskID;
		}
		/// <summary>
		/// Parameterized constructor
		/// </summary>

		public TaskID(string p_strReaderID,string p_strMailboxID,string p_strFolderID,string p_strTaskID)
		{
			// This four-string form always marks the folder as TaskFolder, while the next overload
			// takes the type from the caller.
			m_objFolderID = new FolderID(p_strReaderID,p_strMailboxID,p_strFolderID);
			m_objFolderID.m_FolderType = (int)FolderType.TaskFolder;
			m_strGenericID = this.strTaskID = p_strTaskID;
		}

		public TaskID(string p_strReaderID,string p_strMailboxID,string p_strFolderID,string p_strTaskID,FolderType p_objFolderType)
		{
			m_objFolderID = new FolderID(p_strReaderID,p_strMailboxID,p_strFolderID);
			m_objFolderID.m_FolderType = (int)p_objFolderType;
			m_strGenericID = this.strTaskID = p_strTaskID;
		}
		
        #endregion
		
		#region Public Methods
		public string GetUniqueID()
		{
			string strGetUniqueID = string.Empty;
			// Example: folder string R_M_F_6 and task ID T9 give R_M_F_6_T9. A task ID containing
			// an underscore yields six parts, which GetTaskIDObject rejects.
			strGetUniqueID = m_objFolderID.GetUniqueFolderID() + "_" + strTaskID;
			return strGetUniqueID;
		}

		/// <summary>
		/// Designed to create new TaskID object from string representation
		/// </summary>
		public static TaskID GetTaskIDObject(string p_strUniqueID)
		{
			TaskID objTaskID = null;
			char charDelimiter = '_';
			string strFolderUniqueID = string.Empty;

			// A null argument throws NullReferenceException here. A string without an underscore
			// returns null.
			if(p_strUniqueID.Contains(charDelimiter.ToString()) )
			{
				string[] arrGenericIDToken = p_strUniqueID.Split(charDelimiter);

				if(arrGenericIDToken.Length==5)
				{		
					objTaskID = new TaskID();
					strFolderUniqueID = p_strUniqueID.Substring(0,p_strUniqueID.LastIndexOf(charDelimiter));
					// A non-numeric type part makes GetFolderObject throw, and this method lets
					// the exception propagate. The type part is not checked against TaskFolder.
					objTaskID.m_objFolderID = FolderID.GetFolderObject(strFolderUniqueID);
					objTaskID.m_strGenericID = objTaskID.strTaskID = arrGenericIDToken[arrGenericIDToken.Length-1];
				}
			}
			return objTaskID;
		}

		#endregion
	}
	#endregion

	#region JournalID
	/// <summary>
	/// JournalID is the unique ID for Mailbox's each journal item.
	/// </summary>
	
	[Serializable]
	public class JournalID:GenericItemID
	{
		#region Public Variables

		public string strJournalID;
		
		#endregion

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public JournalID()
		{
		}
		/// <summary>
		/// Copy Constructor
		/// </summary>
		public JournalID(JournalID p_objJournalID)
		{
			// Deep-copies the folder ID, as TaskID does, so the two items do not share a FolderID.
			m_objFolderID = new FolderID(p_objJournalID.m_objFolderID);
			m_objFolderID.m_FolderType = p_objJournalID.m_objFolderID.m_FolderType;
			m_strGenericID = this.strJournalID = p_objJournalID.strJournalID; 
		}
		/// <summary>
		/// Parameterized constructor
		/// </summary>

		public JournalID(string p_strReaderID,string p_strMailboxID,string p_strFolderID,string p_strJournalID)
		{
			m_objFolderID = new FolderID(p_strReaderID,p_strMailboxID,p_strFolderID);
			// This overload always sets JournalFolder.
			m_objFolderID.m_FolderType = (int)FolderType.JournalFolder;
			m_strGenericID = this.strJournalID = p_strJournalID;
		}

		public JournalID(string p_strReaderID,string p_strMailboxID,string p_strFolderID, string p_strJournalID,FolderType p_objFolderType)
		{
			m_objFolderID = new FolderID(p_strReaderID,p_strMailboxID,p_strFolderID);
			m_objFolderID.m_FolderType = (int)p_objFolderType;
			m_strGenericID = this.strJournalID = p_strJournalID;
		}
		
        #endregion
		
		#region Public Methods
		public string GetUniqueID()
		{
			string strGetUniqueID = string.Empty;
			strGetUniqueID = m_objFolderID.GetUniqueFolderID() + "_" + strJournalID;
			return strGetUniqueID;
		}

		/// <summary>
		/// Designed to create new JournalID object from string representation
		/// </summary>
		public static JournalID GetJournalIDObject(string p_strUniqueID)
		{
			JournalID objJournalID = null;
			char charDelimiter = '_';
			string strFolderUniqueID = string.Empty;

			if(p_strUniqueID.Contains(charDelimiter.ToString()) )
			{
				string[] arrGenericIDToken = p_strUniqueID.Split(charDelimiter);

				if(arrGenericIDToken.Length==5)
				{		
					objJournalID = new JournalID();
					// Same five-part parsing as GetTaskIDObject, with the same null and underscore
					// rules.
					strFolderUniqueID = p_strUniqueID.Substring(0,p_strUniqueID.LastIndexOf(charDelimiter));
					objJournalID.m_objFolderID = FolderID.GetFolderObject(strFolderUniqueID);
					objJournalID.m_strGenericID = objJournalID.strJournalID = arrGenericIDToken[arrGenericIDToken.Length-1];
				}
			}
			return objJournalID;
		}
		#endregion
	}
	#endregion
}

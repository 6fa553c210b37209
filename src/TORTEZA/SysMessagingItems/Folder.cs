/*
 * Holds one mailbox folder's description: its FolderID, mailbox and folder names, parent ID, path,
 * type, an untyped reader object and a system-folder flag. Each constructor starts the item count
 * at -1. Equals treats two folders as the same when their FolderID objects are equal, and Clone
 * copies most fields from another Folder into this one, sharing rather than copying the ID object.
 */
using System;
namespace TORTEZA.SysMessagingItems
{
	[Serializable]
	public class Folder
	{
		#region Public Variables
		public string ExportType;
		public string m_strMailboxName;
		public string m_strFolderName;
		public string m_parentFolderID;
		public string m_folderPath;
		public FolderID m_objFolderID;
		public FolderType m_FolderType;
		/// <summary>
		/// Untyped holder: the class only stores it, and Clone passes on the same reference.
		/// </summary>
		public object m_FolderReaderProp;
		public bool m_isSystemFolder;
		
		#endregion

		#region Private Variables
		/// <summary>
		/// Each constructor sets this to -1 rather than 0, and Clone does not copy it.
		/// </summary>
		private int m_FolderItemCount;

		#endregion

		#region Properties
		/// <summary>
		/// Count property usefull to retreive folder item count with out iterating through reader
		/// </summary>
		public int FolderItemCount
		{
			get
			{
				return m_FolderItemCount;
			}
			set
			{
				m_FolderItemCount = value;
			}
		}
		#endregion

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ProeprtyData m_objPropertydata;
        public ProeprtyData Propertydata
        {
            get
            {
                return this.m_objPropertydata;
            }
            set
            {
                this.m_objPropertydata = value;
            }
        }

        #region Constructors
        public Folder()
		{
			m_isSystemFolder = false;
			m_FolderItemCount = -1;
			m_strMailboxName = string.Empty;
			m_strFolderName = string.Empty;
			m_parentFolderID = string.Empty;
			m_FolderReaderProp = null;
		}

		/// <summary>
		/// Leaves m_folderPath and m_FolderReaderProp at their null defaults, while the
		/// parameterless constructor sets the name fields to empty strings.
		/// </summary>
		public Folder(FolderID p_objFolderID,string p_strMailboxName,string p_parentFolderID,string p_strFolderName )
		{
			m_isSystemFolder = false;
			m_FolderItemCount = -1;
			m_objFolderID = p_objFolderID;
			m_strMailboxName = p_strMailboxName;
			m_parentFolderID = p_parentFolderID;
			m_strFolderName = p_strFolderName;
		}

		public Folder(FolderID p_objFolderID,string p_strMailboxName,string p_parentFolderID,string p_strFolderName,bool p_isSystemFolder)
		{
			m_isSystemFolder = false;
			m_FolderItemCount = -1;
			m_objFolderID = p_objFolderID;
			m_strMailboxName = p_strMailboxName;
			m_parentFolderID = p_parentFolderID;
			m_strFolderName = p_strFolderName;
			m_isSystemFolder = p_isSystemFolder;
		}
		#endregion
		/// <summary>
		/// Folders compare equal on FolderID alone, so two instances with different names or
		/// mailboxes but equal IDs match. A null or non-Folder argument gives false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(obj is Folder)
			{
				Folder objFolder = obj as Folder;
				if(m_objFolderID.Equals(objFolder.m_objFolderID))
					return true;
			}
			return false;
		}
		/// <summary>
		/// Copies the fields of the passed folder into this one. The passed object is cast to Folder.
		/// </summary>
		public bool Clone(object source)
		{
			try
			{
				// A null source casts to null and returns false below. A non-Folder source throws
				// InvalidCastException, which the catch rethrows.
				Folder objSource = (Folder) source;
				if(objSource == null)
					return false;
				
				m_strMailboxName = objSource.m_strMailboxName;
				m_strFolderName = objSource.m_strFolderName;
				m_parentFolderID = objSource.m_parentFolderID;
				m_folderPath = objSource.m_folderPath;
				// Copies the reference, so both folders then share one FolderID object. Item
				// count, ExportType and Propertydata are left as they were.
				m_objFolderID = objSource.m_objFolderID;
				m_FolderType = objSource.m_FolderType;
				m_isSystemFolder = objSource.m_isSystemFolder;
				m_FolderReaderProp = objSource.m_FolderReaderProp;

				return true;
			}
			catch(Exception ex)
			{
				throw ex;
			}
		}

	}
}

/*
 * Identifies a folder by reader ID, mailbox ID (held in a MailboxID), folder ID string and a
 * numeric folder type, and converts that identity to and from underscore-separated strings.
 * GetUniqueFolderID writes four parts, and GetFolderObject parses exactly four parts back into a
 * FolderID. GetObjectIdAndTheType parses a five-part item string: it hands the first four parts to
 * GetFolderObject and uses the fourth part to pick which item ID class to build. Equals compares
 * only mailbox and folder ID, so neither the folder type nor the unique-folder-ID string plays a
 * part in equality.
 */
using System;
using System.Text;

namespace TORTEZA.SysMessagingItems
{
	/// <summary>
	/// FolderID is the unique ID for Mailbox's each folder.
	/// </summary>
	[Serializable]
	public class FolderID
	{
		#region Public Variables
		public MailboxID m_objMailboxId;
		public string m_strFolderID;
		/// <summary>
		/// Set only by the copy constructor and the four-string constructor. GetUniqueFolderID
		/// builds its string afresh and never reads this field.
		/// </summary>
		public string m_strUniqueFolderID;
		/// <summary>
		/// Stored as an int. Constructors without a type argument set MailFolder.
		/// </summary>
		public int m_FolderType;
		#endregion Public Variables
		
		#region Constructor
		/// <summary>
		/// Default constructor
		/// </summary>
		public FolderID()
		{
			m_FolderType=(int)FolderType.MailFolder;
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		public FolderID(FolderID p_objFolderID)
		{
			// The source folder type and unique folder ID are copied along with the other parts.
			m_FolderType = p_objFolderID.m_FolderType;
			// Builds a new MailboxID from the source's, so the copy does not share that object
			// with the source.
			m_objMailboxId = new MailboxID(p_objFolderID.m_objMailboxId);
			m_strFolderID = p_objFolderID.m_strFolderID;
			m_strUniqueFolderID = p_objFolderID.m_strUniqueFolderID;
		}
		/// <summary>
		/// Parameterized Constructor
		/// </summary>
		public FolderID(string p_strReaderID,string p_strMailboxID,string p_strFolderID)
		{
			m_FolderType = (int)FolderType.MailFolder;
			m_objMailboxId = new MailboxID(p_strReaderID,p_strMailboxID);
			m_strFolderID = p_strFolderID;
		}
		public FolderID(string p_strReaderID,string p_strMailboxID,string p_strFolderID,FolderType p_strFolderType)
		{
			m_FolderType = (int)FolderType.MailFolder;
			m_objMailboxId = new MailboxID(p_strReaderID,p_strMailboxID);
			m_strFolderID = p_strFolderID;
			m_FolderType  = (int)p_strFolderType;
		}

		/// <summary>
		/// Parameterized Constructor
		/// </summary>
		public FolderID(string p_strReaderID,string p_strMailboxID,string p_strFolderID,string p_strUniqueFolderID)
		{
			m_FolderType = (int)FolderType.MailFolder;
			m_objMailboxId = new MailboxID(p_strReaderID,p_strMailboxID);
			m_strFolderID = p_strFolderID;
			m_strUniqueFolderID = p_strUniqueFolderID;
		}

		#endregion Constructor
		
		#region Public Function
		public override bool Equals(object obj)
		{
			// Requires the exact FolderID type, so an instance of a derived class never compares
			// equal, even with the same fields.
			if(obj == null || obj.GetType() != typeof(FolderID))
				return false;
			else
			{
				FolderID objToBeComparedWith = (FolderID)obj;
				// Folder type is not compared, so two IDs that differ only in type are equal.
				if(m_objMailboxId.Equals(objToBeComparedWith.m_objMailboxId)&&
					objToBeComparedWith.m_strFolderID.Equals(this.m_strFolderID))
					return true;
				else
					return false;
			}
		}

		public string GetUniqueFolderID()
		{
			// Example: reader R1, mailbox M1, folder F1 and a type value of 6 give R1_M1_F1_6. An
			// underscore inside any part adds parts, and GetFolderObject would then no longer find
			// four.
			StringBuilder strGetUniqueFolderID = new StringBuilder(m_objMailboxId.m_strReaderID);
			strGetUniqueFolderID.Append("_");
			strGetUniqueFolderID.Append(m_objMailboxId.m_strMailboxID);
			strGetUniqueFolderID.Append("_");
			strGetUniqueFolderID.Append(m_strFolderID);
			strGetUniqueFolderID.Append("_");
			strGetUniqueFolderID.Append(m_FolderType.ToString());
			return strGetUniqueFolderID.ToString();
		}


		public static FolderID GetFolderObject(string p_str)
		{
			FolderID objFolderID = null;
			string[] objStrArr = null;
			char c = '_';
			int folderType = 0;

			// Null or empty input returns null before any split.
			if(String.IsNullOrEmpty(p_str))
				return null;

			objStrArr = p_str.Split(c);
			// Any other part count, such as one caused by an underscore inside an ID, returns
			// null.
			if(objStrArr.Length == 4)
			{
				objFolderID = new FolderID(objStrArr[0],objStrArr[1],objStrArr[2]);
				// A non-numeric last part throws FormatException here, and this method does not
				// catch it.
				folderType = Convert.ToInt32(objStrArr[3]);
				// Numbers without a case, such as 2, keep the MailFolder type set by the
				// constructor. m_strUniqueFolderID is left unset in every case.
				switch(folderType)
				{
					case 1:
						objFolderID.m_FolderType = (int)FolderType.CalFolder;
						break;
						
					case 3:
						objFolderID.m_FolderType = (int)FolderType.JournalFolder;
						break;
					case 4:
						objFolderID.m_FolderType = (int)FolderType.MailFolder;
						break;
					case 5:
						objFolderID.m_FolderType = (int)FolderType.NoteFolder;
						break;
					case 6:
						objFolderID.m_FolderType = (int)FolderType.TaskFolder;
						break;
					case 7:
						objFolderID.m_FolderType = (int)FolderType.ContactFolder;
						break;
					case 8:
						objFolderID.m_FolderType = (int)FolderType.DistributionFolder;
						break;
					case 9:
						objFolderID.m_FolderType = (int)FolderType.StoreFolder;
						break;
				}
			}
			return objFolderID;
		}

		/// <summary>
		/// Example: R_M_F_6_T9 splits into five parts. R_M_F_6 becomes the FolderID via
		/// GetFolderObject, its last part 6 selects the TaskID branch, and T9 becomes that ID's own
		/// item string. The out type starts as NOTE and keeps that value when nothing is built.
		/// </summary>
		public static GenericItemID GetObjectIdAndTheType(string p_strUniqueID, out IPMClassType p_oItemType)
		{
			GenericItemID objItemID = null;
			char charDelimiter = '_';
			string strFolderUniqueID = string.Empty;
			string strFolderType = null;
			p_oItemType = IPMClassType.NOTE;

			// Any exception, including one from a null string or a non-numeric type part, is
			// swallowed, and the method returns null.
			try
			{
				if(p_strUniqueID.Contains(charDelimiter.ToString()) )
				{
					string[] arrGenericIDToken = p_strUniqueID.Split(charDelimiter);

					if(arrGenericIDToken.Length==5)
					{		
						// Cuts at the last underscore to drop the item part, leaving the four-part
						// folder string.
						strFolderUniqueID = p_strUniqueID.Substring(0,p_strUniqueID.LastIndexOf(charDelimiter));
						strFolderType =	strFolderUniqueID.Substring(strFolderUniqueID.LastIndexOf(charDelimiter) + 1);

						switch(Convert.ToInt32(strFolderType))
						{
							case 1:					//appoinment
							{
								p_oItemType = IPMClassType.APPOINTMENT;
								AppointmentID objAppID = new AppointmentID();
								objAppID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objAppID.strCalendarID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objAppID;
								objAppID = null;
							}
								break;
							case 3:				//journal
							{
								p_oItemType = IPMClassType.JOURNAL;
								JournalID objJournalID = new JournalID();
								objJournalID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objJournalID.strJournalID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objJournalID;
								objJournalID = null;
							}
								break;
							case 4:			//mail
							{
								p_oItemType = IPMClassType.NOTE;
								MailID objMailID = new MailID();
								objMailID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objMailID.m_strMailID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objMailID;
								objMailID = null;
							}
								break;
							case 5:				//note
							{
								p_oItemType = IPMClassType.STICKYNOTE;
								NoteID objNoteID = new NoteID();
								objNoteID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objNoteID.strNoteID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objNoteID;
								objNoteID = null;
							}
								break;
							case 6:				//task
							{
								p_oItemType = IPMClassType.TASK;
								TaskID objTaskID = new TaskID();
								objTaskID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objTaskID.strTaskID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objTaskID;
								objTaskID = null;
							}
								break;
							case 7:				//contact
							{
								p_oItemType = IPMClassType.CONTACT;
								ContactID objContactID = new ContactID();
								objContactID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objContactID.strContactID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objContactID;
								objContactID = null;
							}
								break;
							case 8:				//distributionListItem
							{
								p_oItemType = IPMClassType.DISTLIST;
								DistributionListID objDistributionListID = new DistributionListID();
								objDistributionListID.m_objFolderID = GetFolderObject(strFolderUniqueID);
								objDistributionListID.strDistributionListID = arrGenericIDToken[arrGenericIDToken.Length-1];
								objItemID = objDistributionListID;
								objDistributionListID = null;
							}
								break;
							// A type of 9 and any unmatched number build nothing, so the method
							// returns null with the out type NOTE.
							case 9:				//storeid
								break;
						}
					}
				}
			}
			catch(Exception)
			{
				strFolderType = null;
				strFolderUniqueID = null;
			}
			
			return objItemID;
		}

		#endregion
	}
}

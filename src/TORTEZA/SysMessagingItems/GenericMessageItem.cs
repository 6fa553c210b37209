/*
 * Abstract base for message items. It holds the data they share: attachment and recipient lists
 * and tables, custom properties with their data types, class name and type, size, a delete flag,
 * and encryption and signing details. Most members are plain stored values with no checks. The
 * exceptions are AbsoluteFilePath, which also derives FileName, and Dispose, which releases
 * attachments. Derived classes must supply Clone.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
	/// <summary>
	/// Classes derived from this class can handle items such as Mail,Task,Note etc.
	/// </summary>
	[Serializable]
	public abstract class GenericMessageItem : GenericEntity ,IDisposable
	{
		#region Member Variables
		protected long m_msgID;
		/// <summary>
		/// No member here creates these tables, so they stay null until a derived class or caller
		/// sets them.
		/// </summary>
		protected System.Data.DataTable m_msgAttachments;
		protected System.Data.DataTable m_msgRecipients;
		protected string m_IPMClass;
		public bool m_IsDeleted;
		protected ArrayList	m_Attachments;
		protected ArrayList	m_Recipients;
		public Hashtable m_objCustomPropertiesHash;
        public Dictionary<string, int> m_objCustomPropertiesDataType;
        public IPMClassType m_objIPMClassType;
		public int AttachmentCount;
		public double m_ItemSize;

		private object m_ExtraMailProperties;
		private string m_strSourceFilePath;
		private bool m_isEncrypted;
		private bool m_IsAttach;
		private bool m_isDigitalSign;
		private string m_enum_encryptoinmethod;
		private string m_SignBy;
		private	string m_absolutePath;
		private string m_OriginalName;
		
		#endregion
		#region Constructor
		/// <summary>
		/// Lists and tables are not created here, so Attachments and Recipients are null until
		/// assigned.
		/// </summary>
		protected GenericMessageItem()
		{
			AttachmentCount =0;
			m_ExtraMailProperties = null;
			m_isEncrypted = false;
			m_IsAttach = false;
			m_isDigitalSign = false;
			m_enum_encryptoinmethod =string.Empty;
			m_SignBy = string.Empty;
			m_absolutePath = string.Empty;
			m_OriginalName = string.Empty;
		}
		#endregion

		/// <summary>
		/// Derived classes define how another item's data is copied in and what the bool result
		/// reports.
		/// </summary>
		public abstract bool Clone(object source);
		#region Properties

		public string SignBy
		{
			get
			{
				return m_SignBy;
			}
			set
			{
				m_SignBy = value;
			}
		}
		public bool IsEncrypted
		{
			get
			{
				return m_isEncrypted;
			}
			set
			{
				m_isEncrypted = value;
			}
		}

		public bool IsAttach
		{
			get
			{
				return m_IsAttach;
			}
			set
			{
				m_IsAttach = value;
			}
		}

		public bool IsDigitalSign
		{
			get
			{
				return m_isDigitalSign;
			}
			set
			{
				m_isDigitalSign = value;
			}
		}

		public string Encryptoinmethod
		{
			get
			{
				return m_enum_encryptoinmethod;
			}
			set
			{
				m_enum_encryptoinmethod = value;
			}
		}

		public object ExtraMailProperties
		{
			get
			{
				return m_ExtraMailProperties;
			}
			set
			{
				m_ExtraMailProperties = value;
			}
		}
		
		public string IPMClass
		{
			get
			{
				return m_IPMClass;
			}
			set
			{
				m_IPMClass = value;
			}
		}

		public bool IsDeleted
		{
			get
			{
				return m_IsDeleted;
			}
			set
			{
				m_IsDeleted = value;
			}
		}
		

		/// <summary>
		/// ArrayList of type Attachments holding all the attachements of the message
		/// </summary>	
		public ArrayList Attachments
		{
			get
			{
				return m_Attachments;
			}
			set
			{
				m_Attachments = value;
			}
		}

		/// <summary>
		/// ArrayList of type Recipients holding all the message recipients
		/// </summary>	
		public ArrayList Recipients
		{
			get
			{
				return m_Recipients;
			}
			set
			{
				m_Recipients = value;
			}
		}


		public string SourceFilePath
		{
			get
			{
				return m_strSourceFilePath;
			}
			set
			{
				m_strSourceFilePath = value;
			}
		}

		public string AbsoluteFilePath
		{
			get
			{
				return m_absolutePath;
			}
			set
			{
				// Example: setting C:\in\a.msg stores that path and sets FileName to a.msg. If
				// GetFileName throws, the exception is ignored and FileName keeps its earlier
				// value.
				m_absolutePath = value;
				try
				{
					m_OriginalName = System.IO.Path.GetFileName(value);
				}
				catch(Exception)
				{
				}
			}
		}
		public string FileName
		{
			get
			{
				return m_OriginalName;
			}
			set
			{
				// Writes the same field that the AbsoluteFilePath setter fills, so whichever of
				// the two is set last wins.
				m_OriginalName = value;
			}
		}


		#endregion
		
		public virtual void Dispose()
		{
			if(Attachments!=null)
			{
				// Entries that are not Attachment objects are skipped by the as cast below.
				for(int i=0;i<Attachments.Count;i++)
				{
					Attachment objAttach = Attachments[i] as Attachment;
					if(objAttach!=null)
						objAttach.Dispose();
				}
			}
			IPMClass = null;
			// The Attachments list itself is kept and still holds the disposed attachments. Only
			// IPMClass and Recipients are cleared.
			Recipients=null;
		}
	}
}

/*
 * Reads a mail store database page by page, discovers its mailboxes (or a single public store) and
 * their folder trees, and hands every mailbox, folder, item and attachment it recovers to
 * listeners through events. Scan either walks the catalog, mailbox and folder tables or runs the
 * helper's advance scan, and readMailboxFolders then recurses through each folder tree, raising
 * folder events and, in advance scan, reading every folder's rows through the processX methods. As
 * items are raised their record offsets are stored by id in two master tables, and the GetX and
 * GetXList methods use those tables to reload a single item or attachment later from its id. All
 * of this shares one ApplicationVariables instance that holds paths, table maps, scan options and
 * the stop flag every long loop polls; Serialize and DeSerialize save and restore it together with
 * the offset tables so a later reader can carry on from a finished scan.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using log4net;
using log4net.Config;
using System.Runtime.Serialization.Formatters.Binary;
using EdbEngine;
using SysReader2Helper = TORTEZA.SysReader2Helper;
namespace PrinoVex.Recovery.Edb
{
	/// <summary>
	/// The class is serializable, but the seven event backing fields below carry NonSerialized so
	/// that listener delegates are not written with the object; Serialize itself writes only the
	/// reader id, the two offset tables and the shared variables.
	/// </summary>
	[Serializable()]
	public class Edb2003 : IEDBEngine, TORTEZA.Reader.Reader2.IReader2, TORTEZA.Reader.IReader
	{
		/// <summary>
		/// Shared state handed to EdbHelper and used by tables, folders and attachment reads:
		/// source and destination paths, page geometry, table maps, scan options and the stop flag.
		/// It is the one object Serialize writes besides the id and the two offset tables, and
		/// DeSerialize swaps in the saved instance.
		/// </summary>
		private ApplicationVariables m_appVariables = new ApplicationVariables();
		/// <summary>
		/// Raised once per mailbox by GetAllMailBoxes and by readMailboxFolders or
		/// readPrivateStoreMailbox, unless the walk is a deserialize call.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event MailboxFound eGetMailbox;
		/// <summary>
		/// Raised by raiseFolderEvent for each folder reached; GetAllFolders attaches a temporary
		/// counting handler here for the length of one walk.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event FolderFound eGetFolder;
		/// <summary>
		/// Raised for mail items both during scans, through raiseEmailEvent, and when callers ask
		/// for mail by id through the GetMailList overloads.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event MailFound eGetMail;
		/// <summary>
		/// Raised once per attachment by the two raiseAttachment methods and by
		/// GetAttachmentsFromAttachmentIds.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event AttachmentFound eGetAttachment;
		/// <summary>
		/// Receives progress in percent: 40, 60 and 100 during a normal scan, the helper's own
		/// values and then 50 to 100 per folder during an advance scan.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event UpdatePercentage eGetPercentage;
		/// <summary>
		/// Raised when a folder's items have been processed, carrying the folder id and how many
		/// items were counted for it.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event FolderItemsCompletion eFolderItemsCompletion;
		/// <summary>
		/// Part of the second reader interface; the distribution list getters near the end of the
		/// class throw NotSupportedException.
		/// </summary>
		[field: NonSerialized()]
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event TORTEZA.Reader.Reader2.DistributionListFound eventDistListFound;
		/// <summary>
		/// Folder total that getTotalFolderCount builds before an advance walk;
		/// readFoldersForAdvanceScan divides by it to turn folders done into a percentage.
		/// </summary>
		internal int m_totalFoldersInEDB = 0;
		/// <summary>
		/// Folders finished so far during an advance walk, incremented once per folder after its
		/// completion event.
		/// </summary>
		internal int m_currentFolderCountInEDB = 0;
		/// <summary>
		/// Maps a message id string to its EdbMessageOffset. raiseGenericMsgEvent fills it as each
		/// scanned item is raised, and readMail and the other readX methods look an id up here to
		/// reread the record before the folder builds the item.
		/// </summary>
		internal Hashtable m_masterMessageOffsetHash = new Hashtable();
		/// <summary>
		/// Maps an attachment id string to either an AttachmentOffset or, for embedded messages, an
		/// EdbMessageOffset; GetAttachment tells the two apart by type name. The raiseAttachment
		/// methods add an id only when it is absent, so the first offset stored for an id is the
		/// one kept.
		/// </summary>
		internal Hashtable m_masterAttachmentOffsetHash = new Hashtable();
		/// <summary>
		/// Per-message scratch table rebuilt by checkEmbededAttachment: attachment id to the offset
		/// of an embedded message, read back by the raiseAttachment methods for that same message.
		/// </summary>
		internal Hashtable m_embededAttachmentOffset = null;
		/// <summary>
		/// Attachment filter taken from the scan parameters and applied to attachments raised
		/// during scanning; the GetX paths use the filter passed with each call instead.
		/// </summary>
		private TORTEZA.MailExaminerCommon.AttachFilterOptions m_AttachFilter = null;
		/// <summary>
		/// Source database path; Scan copies it into the shared variables before reading.
		/// </summary>
		public string m_strEdbPath = "";
		private bool g_bVerifyUnicode = true;
		internal EdbHelper m_objHelper = null;
		public bool VerifyUnicode
		{
			get { return g_bVerifyUnicode; }
			set { g_bVerifyUnicode = value; }
		}
		#region Constructor
		/// <summary>
		/// Accepts only the one fixed key literal: a null or empty key throws ArgumentNullException
		/// and any other value throws a plain Exception. This constructor sets no paths, page size
		/// or reader id, so it prepares only logging and the helper.
		/// </summary>
		public Edb2003(string p_strkey)
		{
			if (string.IsNullOrEmpty(p_strkey))
				throw new ArgumentNullException(p_strkey);
			if (!string.Equals("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}", p_strkey))
			{
				throw new Exception();
			}
			// With no arguments log4net reads its settings from the application configuration
			// file.
			XmlConfigurator.Configure();
			m_objHelper = new EdbHelper(m_appVariables);
		}
		/// <summary>
		/// Builds a reader for a fresh scan: it checks the key, creates a new reader id, copies the
		/// source and destination paths to both the properties and the shared variables, derives
		/// the companion STM path and sets the page geometry.
		/// </summary>
		public Edb2003(string p_strEdbPath, string p_strDestFolderPath, int p_edbPageSize, string p_strkey)
		{
			if (string.IsNullOrEmpty(p_strkey))
				throw new ArgumentNullException(p_strkey);
			if (!string.Equals("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}", p_strkey))
			{
				throw new Exception();
			}
			// A new id per instance; it is the first part of every mailbox, folder, item and
			// attachment id this reader raises and of every EML file name it writes.
			this.m_ReaderGuid = System.Guid.NewGuid();
			this.m_appVariables.m_ReaderGuid = this.m_ReaderGuid;
			this.m_appVariables.m_strDestFolderPath = p_strDestFolderPath;
			this.m_strDestFolderPath = p_strDestFolderPath;
			this.m_strEdbPath = p_strEdbPath;
			this.m_strSrcFilePath = p_strEdbPath;
			this.m_appVariables.m_strEdbPath = p_strEdbPath;
			string strD = Path.GetDirectoryName(p_strEdbPath);
			string strF = Path.GetFileName(p_strEdbPath);
			// The STM path is the source file name with its extension swapped, so "D:\x\priv1.edb"
			// gives "D:\x\priv1.stm". Only an all-lower or all-upper ".edb" is swapped, a name
			// such as "priv1.Edb" is kept unchanged, and Replace changes every occurrence in the
			// name, not only the end.
			if (strF.Contains(".edb"))
			{
				strF = strF.Replace(".edb", ".stm");
			}
			else if (strF.Contains(".EDB"))
			{
				strF = strF.Replace(".EDB", ".STM");
			}
			// Directory and name are joined with a backslash, so a bare file name whose directory
			// is empty yields "\priv1.stm".
			this.m_appVariables.strStmPath = strD + "\\" + strF;
			this.m_appVariables.m_intPageSize = p_edbPageSize;
			this.m_objHelper = new EdbHelper(m_appVariables);
			// The header size of 40 is taken off the page size to give the body size: a page size
			// of 8192 gives a body of 8152.
			this.m_appVariables.m_intHeaderSize = 40;
			this.m_appVariables.m_intPgBodySize = this.m_appVariables.m_intPageSize - this.m_appVariables.m_intHeaderSize;
            XmlConfigurator.Configure();
		}
		/// <summary>
		/// Rebuilds a reader from a file written by Serialize; non-empty source and destination
		/// paths in the parameters then replace the saved ones, and the properties are copied from
		/// the restored variables.
		/// </summary>
		public Edb2003(TORTEZA.MailExaminerCommon.DeSerialiseParams p_objDeSerialiseParams, int p_edbPageSize, string p_strkey)
		{
			if (string.IsNullOrEmpty(p_strkey))
				throw new ArgumentNullException(p_strkey);
			if (!string.Equals("{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}", p_strkey))
			{
				throw new Exception();
			}
			// These page values go to the instance that DeSerialize replaces with the saved one,
			// so after a successful restore the saved page values are the ones in effect.
			this.m_appVariables.m_intPageSize = p_edbPageSize;
			this.m_objHelper = new EdbHelper(m_appVariables);
			this.m_appVariables.m_intHeaderSize = 40;
			this.m_appVariables.m_intPgBodySize = this.m_appVariables.m_intPageSize - this.m_appVariables.m_intHeaderSize;
            XmlConfigurator.Configure();
			// DeSerialize clears m_appVariables before reading, so a failure while reading leaves
			// it null and this throws; an empty path or a missing file returns false before
			// anything is cleared, and construction then continues with the fresh variables.
			if (!this.DeSerialize(p_objDeSerialiseParams.m_strDeserialiseFilePath) && this.m_appVariables == null)
				throw new InvalidDataException("Unable to read the saved reader state.");
			// An empty destination in the parameters keeps the saved destination; the same holds
			// for the source path below.
			if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strDestinationPath))
				this.m_appVariables.m_strDestFolderPath = p_objDeSerialiseParams.m_strDestinationPath;
			this.m_strDestFolderPath = this.m_appVariables.m_strDestFolderPath;
			if (!string.IsNullOrEmpty(p_objDeSerialiseParams.m_strSourcePath))
				this.m_appVariables.m_strEdbPath = p_objDeSerialiseParams.m_strSourcePath;
			this.m_strSrcFilePath = this.m_appVariables.m_strEdbPath;
		}
		#endregion Constructor ends here

		#region Serialize De-Serialize
		/// <summary>
		/// Writes four objects with BinaryFormatter in a fixed order: reader id, message offset
		/// table, attachment offset table, shared variables. DeSerialize reads them back in that
		/// same order, so the two methods must change together. Returns false on an empty path or
		/// on any failure, which is logged.
		/// </summary>
		public bool Serialize(string f_filePath)
		{
			Stream stream = null;
			try
			{
				BinaryFormatter binFormatter = new BinaryFormatter();
				if (string.IsNullOrEmpty(f_filePath))
					return false;
				// FileMode.Create truncates an existing file, so each call replaces the previous
				// saved state.
				stream = File.Open(f_filePath, FileMode.Create);
				binFormatter.Serialize(stream, this.m_ReaderGuid);
				binFormatter.Serialize(stream, this.m_masterMessageOffsetHash);
				binFormatter.Serialize(stream, this.m_masterAttachmentOffsetHash);
				// The OLE DB objects are cleared before writing so they are not part of the saved
				// state; they stay cleared on this reader afterwards.
				this.m_appVariables.m_oleDbObjects = null;
				binFormatter.Serialize(stream, this.m_appVariables);
				return true;
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return false;
			}
			finally
			{
				// Closing in finally releases the file on both success and failure.
				if (stream != null)
					stream.Close();
			}
		}
		/// <summary>
		/// Restores the state written by Serialize and prepares the reader to run again: the stop
		/// flag is cleared and, for an advance scan, the leaf-page database connection is reopened.
		/// Returns false for an empty or missing path or on a read failure, which is logged.
		/// </summary>
		public bool DeSerialize(string f_filePath)
		{
			Stream stream = null;
			try
			{
				BinaryFormatter binFormatter = new BinaryFormatter();
				if (string.IsNullOrEmpty(f_filePath))
					return false;
				if (File.Exists(f_filePath) == false)
					return false;
				// The three fields are cleared before the file is opened, so a failure part way
				// through leaves every field not yet read as null instead of keeping old values.
				this.m_appVariables = null;
				this.m_masterMessageOffsetHash = null;
				this.m_masterAttachmentOffsetHash = null;

				stream = File.Open(f_filePath, FileMode.Open);

				this.m_ReaderGuid = (Guid)binFormatter.Deserialize(stream);
				m_masterMessageOffsetHash = (Hashtable)binFormatter.Deserialize(stream);
				m_masterAttachmentOffsetHash = (Hashtable)binFormatter.Deserialize(stream);
				m_appVariables = (ApplicationVariables)binFormatter.Deserialize(stream);

				// A saved state may carry a raised stop flag; clearing it here lets the next reads
				// run.
				raiseStopEvent(false);
				// The leaf-page connection is reopened only for an advance scan that recorded leaf
				// pages and whose database file still exists at DBPath.
				if (this.m_appVariables.m_bIsAdvanceScan)
				{
					if (this.m_appVariables.m_hshLeafPages.Count > 0)
					{
						if (File.Exists(this.m_appVariables.DBPath))
						{
							LeafNodeDictionaryCollection<Oyster.Math.IntX, int>.createDBConnetion(this.m_appVariables);
						}
					}
				}
				return true;
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return false;
			}
			finally
			{
				if (stream != null)
					stream.Close();
			}

		}
		#endregion Serialize De-Serialize ends here
		#region private properties
		/// <summary>
		/// Backed by m_GUID; assigned by the path constructor and by DeSerialize, and used to build
		/// every id this reader raises.
		/// </summary>
		public Guid m_ReaderGuid
		{
			get
			{
				return m_GUID;
			}
			set
			{
				m_GUID = value;
			}
		}
		internal Guid m_GUID;
		/// <summary>
		/// Wraps m_strFolderPath; readMail, processMail, raiseEmailEvent and the ICS writer build
		/// output paths from it, and Scan returns false while it is empty.
		/// </summary>
		public string m_strDestFolderPath
		{
			get
			{
				return m_strFolderPath;
			}
			set
			{
				m_strFolderPath = value;
			}
		}
		internal string m_strFolderPath;
		/// <summary>
		/// Wraps m_strSrcFile, set from the source path by the path and restore constructors.
		/// </summary>
		public string m_strSrcFilePath
		{
			get
			{
				return m_strSrcFile;
			}
			set
			{
				m_strSrcFile = value;
			}
		}
		internal string m_strSrcFile;
		#endregion private properties ends here
		#region IReader Interface Methods
		#region GetAllMailBoxes
		/// <summary>
		/// Raises one mailbox event per entry in hshMailbox, or a single one for the public store
		/// in a public folder scan, and returns how many were raised. With no listener attached
		/// nothing is raised and 0 is returned; it reads only what Scan or DeSerialize left in the
		/// shared variables.
		/// </summary>
		public uint GetAllMailBoxes()
		{
			uint muiMailBoxItemsCnt = 0;
			try
			{
				if (this.m_appVariables.isPublicFolderScan)
				{
					// Scan keeps the public store object under key 0 of hshEDBPublicFolder, so
					// that is where it is read from here.
					EDBPublicFolder publicfolder = (EDBPublicFolder)this.m_appVariables.hshEDBPublicFolder[0];
					if (publicfolder != null)
					{
						if ((eGetMailbox != null))
						{
							Mailbox _Mailbox = new Mailbox(new MailboxID(this.m_ReaderGuid.ToString(), publicfolder.strPublicFolderId), publicfolder.Name);
							// Flags the mailbox as the public store so listeners can tell it from
							// a private mailbox.
							_Mailbox.m_isPublicStore = true;
							eGetMailbox(_Mailbox);
							muiMailBoxItemsCnt += 1;
						}
					}
				}
				else
				{
					foreach (string key in this.m_appVariables.hshMailbox.Keys)
					{
						EdbMailbox _Mailbox = (EdbMailbox)this.m_appVariables.hshMailbox[key];
						if ((eGetMailbox != null))
						{
							TORTEZA.SysMessagingItems.Mailbox mailboxObj = new TORTEZA.SysMessagingItems.Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), _Mailbox.strMailBoxId), _Mailbox.strMailBoxName);
							eGetMailbox(mailboxObj);
							muiMailBoxItemsCnt += 1;
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			return muiMailBoxItemsCnt;
		}
		#endregion GetAllMailBoxes ends here
		#region GetAllFolders
		/// <summary>
		/// Counts folders by attaching a handler that increments a local counter to eGetFolder,
		/// walking the folder tree, then detaching it; the result is the number of folder events
		/// raised. The deserialize-call flag keeps readMailboxFolders from raising mailbox events
		/// and, for a private store, limits the walk to the given mailbox.
		/// </summary>
		public uint GetAllFolders(MailboxID p_objMailBoxId)
		{
			uint muiMailBoxItemsCnt = 0;
			// The lambda captures the local counter, so each eGetFolder raise during the walk adds
			// one: a mailbox with 3 top-level folders and 5 subfolders below them returns 8.
			FolderFound objCounter = f => muiMailBoxItemsCnt++;
			eGetFolder += objCounter;
			try
			{
				readMailboxFolders(this.m_appVariables.isPublicFolderScan, false, true, p_objMailBoxId.m_strMailboxID);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			// The handler is detached even after a logged failure, because the catch does not
			// return.
			eGetFolder -= objCounter;
			return muiMailBoxItemsCnt;
		}
		#endregion GetAllFolders end here
		#region GetAttachment
		/// <summary>
		/// Rebuilds one attachment from its offset in m_masterAttachmentOffsetHash, so it can
		/// return data only for ids recorded during a scan or restored from saved state. A null id,
		/// an unknown id or a raised stop flag gives null.
		/// </summary>
		public Attachment GetAttachment(AttachmentID p_attachmentID)
		{
			//'This signature gets the attachment
			Attachment objAttachment = null;
			try
			{
				if ((p_attachmentID != null))
				{
					object oAttachmentOffset;
					oAttachmentOffset = this.m_masterAttachmentOffsetHash[p_attachmentID.m_strAttachmentID];
					if ((oAttachmentOffset != null))
					{
						// The stored object's type name decides the read: an attachment offset
						// supplies its own record id and table, while a message offset, stored for
						// embedded messages, is read with the requested attachment id and the
						// offset's table name.
						switch (oAttachmentOffset.GetType().Name.ToUpper())
						{
							case "ATTACHMENTOFFSET":
								AttachmentOffset objAttachOffset = oAttachmentOffset as AttachmentOffset;
								if ((objAttachOffset != null))
								{
									if (m_appVariables.isStopEventRaised)
										return objAttachment;
									if (EdbAttachment.GetAttachment(objAttachOffset.m_attachmentId, false, objAttachOffset.m_TableName, out objAttachment, m_appVariables)== false)
									{
										objAttachment = null;
									}
								}
								break;
							case "EDBMESSAGEOFFSET":
								EdbMessageOffset objMesgOffset = oAttachmentOffset as EdbMessageOffset;
								if ((objMesgOffset != null))
								{
									// A message offset whose table is "Msg" is read from the table
									// named "1-23"; any other table name is passed through
									// unchanged.
									if (objMesgOffset.m_TableName == "Msg")
									{
										EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, "1-23", out objAttachment, m_appVariables);
									}
									else
									{
										EdbAttachment.GetAttachment(p_attachmentID.m_strAttachmentID, false, objMesgOffset.m_TableName, out objAttachment, m_appVariables);
									}
								}
								break;
						}
						// The result carries the caller's id; for an embedded message the worker
						// wrapper is replaced by its mail item and nested attachments are
						// unwrapped through checkEmbededAttachment.
						objAttachment.Attachment_ID = p_attachmentID;
						if (objAttachment.IsEmbeded)
						{
							objAttachment.EmbeddedMessage = ((EmailItemWorker)objAttachment.EmbeddedMessage).m_oMail;
							TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = objAttachment.EmbeddedMessage as TORTEZA.SysMessagingItems.GenericMessageItem;
							checkEmbededAttachment(ref genericMessageItem);
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			return objAttachment;
		}
		#endregion GetAttachment ends here
		#region GetAttachmentsFromAttachmentIds

		/// <summary>
		/// Reads each id through GetAttachment and raises eGetAttachment for the result, returning
		/// how many were raised. With no listener nothing is read and 0 is returned, as it is for a
		/// null or empty array.
		/// </summary>
		public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
		{
			uint muiAttachmentCount = 0;
			try
			{
				if ((eGetAttachment != null))
				{
					if ((p_objAttachmentIds != null))
					{
						if (p_objAttachmentIds.Length > 0)
						{
							foreach (AttachmentID attachmentID in p_objAttachmentIds)
							{
								// The stop flag is polled before each id; attachments already
								// raised still count in the result.
								if (m_appVariables.isStopEventRaised)
									break;
								if ((attachmentID != null))
								{
									try
									{
										Attachment objAttachment = null;
										objAttachment = GetAttachment(attachmentID);
										// GetAttachment returns null for ids it cannot resolve,
										// and that null is still raised and counted here.
										eGetAttachment(objAttachment);
										objAttachment = null;
										muiAttachmentCount += 1;
									}
									catch (Exception ex)
									{
										log.Error(ex.Message);
										log.Error(ex.StackTrace.ToString());
									}
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return 0;
			}
			finally
			{
			}
			return muiAttachmentCount;
		}
		#endregion GetAttachmentsFromAttachmentIds ends here
		#region GetJournal
		/// <summary>
		/// Loads one journal item by id: records the recovery mode in the journal map, rereads the
		/// record from a stored offset when one is known, lets the folder build the item under the
		/// message-map lock, then unwraps embedded attachments and raises attachments with the
		/// journal class type. Returns null for a null or incomplete id, a raised stop flag, a
		/// missing folder or when no item is built.
		/// </summary>
		private JournalItem readJournal(JournalID p_objJournalId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			TORTEZA.SysMessagingItems.JournalItem objJournalItem = null;
			string strMessageId = string.Empty;
			string strFolderId = string.Empty;
			string strMailBoxId = string.Empty;
			EdbMessageOffset objMsgOffset = null;
			EdbFolder objFolder = null;
			TORTEZA.MailExaminerCommon.AttachFilterOptions objAttachFilter = null;
			TORTEZA.SysMessagingItems.GenericMessageItem objGenericMsgItem = null;
			ArrayList arrattachmentOffset = null;
			try
			{
				if (p_oGetParams != null)
					objAttachFilter = p_oGetParams.AttachFilter;
				if ((p_objJournalId != null))
				{
					strMessageId = p_objJournalId.strJournalID;
					strFolderId = p_objJournalId.m_objFolderID.m_strFolderID;
					strMailBoxId = p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID;
					if (m_appVariables.isStopEventRaised)
						return objJournalItem;
					// All three id parts must be non-empty; otherwise nothing is read and null is
					// returned.
					if (!string.IsNullOrEmpty(strMessageId) & !string.IsNullOrEmpty(strFolderId) & !string.IsNullOrEmpty(strMailBoxId))
					{
						objMsgOffset = this.m_masterMessageOffsetHash[strMessageId] as EdbMessageOffset;
						// The recovery mode is written into the static journal map before
						// GetGenericMessage receives that same map by reference below.
						EdbJounal.m_hshJournalMap[strMessageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
						if ((objMsgOffset != null))
							getMessageFromOffset(objMsgOffset, strMessageId);
						objFolder = findFolder(strMailBoxId, strFolderId);
						if ((objFolder != null))
						{
							// GetGenericMessage runs under lock_hshMessageMap, the same lock
							// readMail holds while writing the shared message map, so item
							// building does not overlap across threads using these maps.
							lock (m_appVariables.lock_hshMessageMap)
							{
								MsgParam f_objParam = new MsgParam();
								objFolder.GetGenericMessage(strMessageId, ref objGenericMsgItem, ref objMsgOffset, ref arrattachmentOffset, ref f_objParam, ref EdbJounal.m_hshJournalMap, enmHashMap.JOURNAL);
							}
						}
						if (objGenericMsgItem == null)
							return null;
						checkEmbededAttachment(ref objGenericMsgItem);
						// Attachments are raised only when the folder returned an offset list;
						// doing so also records those offsets for later GetAttachment calls.
						if (((objFolder != null) & (arrattachmentOffset != null)))
						{
							raiseAttachmentEventObj(objGenericMsgItem, p_objJournalId.m_objFolderID.m_objMailboxId.m_strMailboxID, objFolder.strFolderID, strMessageId, arrattachmentOffset, IPMClassType.ipmJournal, objAttachFilter);
						}
						// This is a direct cast, so the built item must be a JournalItem; any
						// other type ends in the catch and null is returned.
						objJournalItem = (TORTEZA.SysMessagingItems.JournalItem)objGenericMsgItem;
						objJournalItem.Journal_ID = p_objJournalId;
						if ((objFolder != null))
							objJournalItem.FolderPath = objFolder.FolderPath;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				strMessageId = null;
				objMsgOffset = null;
				objFolder = null;
				objAttachFilter = null;
			}
			return objJournalItem;
		}
		#endregion GetJournal ends here
		#region getNote
		/// <summary>
		/// Sticky-note counterpart of readJournal using the note map and the note class type;
		/// unlike readTask, readCalendar and readMail, no object filter is applied here.
		/// </summary>
		private NoteItem readNote(NoteID p_objNoteId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			TORTEZA.SysMessagingItems.NoteItem objNoteItem = null;
			string strMessageId = string.Empty;
			string strFolderId = string.Empty;
			string strMailBoxId = string.Empty;
			EdbMessageOffset objMsgOffset = null;
			TORTEZA.SysMessagingItems.GenericMessageItem objGenericMsgItem = null;
			ArrayList arAttachmentOffset = null;
			EdbFolder objFolder = null;
			TORTEZA.MailExaminerCommon.AttachFilterOptions objAttachFilter = null;
			try
			{
				if (p_oGetParams != null)
					objAttachFilter = p_oGetParams.AttachFilter;
				if ((p_objNoteId != null))
				{
					strMessageId = p_objNoteId.strNoteID;
					strFolderId = p_objNoteId.m_objFolderID.m_strFolderID;
					strMailBoxId = p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID;
					if (m_appVariables.isStopEventRaised)
						return objNoteItem;
					if (!string.IsNullOrEmpty(strMessageId) & !string.IsNullOrEmpty(strFolderId) & !string.IsNullOrEmpty(strMailBoxId))
					{
						objMsgOffset = this.m_masterMessageOffsetHash[strMessageId] as EdbMessageOffset;
						EdbNote.f_hshNoteMap[strMessageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
						if ((objMsgOffset != null))
							getMessageFromOffset(objMsgOffset, strMessageId);
						objFolder = findFolder(strMailBoxId, strFolderId);
						if ((objFolder != null))
						{
							lock (m_appVariables.lock_hshMessageMap)
							{
								MsgParam f_objParam = new MsgParam();
								objFolder.GetGenericMessage(strMessageId, ref objGenericMsgItem, ref objMsgOffset, ref arAttachmentOffset, ref f_objParam, ref EdbNote.f_hshNoteMap, enmHashMap.NOTE);
							}
						}
						checkEmbededAttachment(ref objGenericMsgItem);
						if (((objFolder != null) & (arAttachmentOffset != null)))
						{
							raiseAttachmentEventObj(objGenericMsgItem, p_objNoteId.m_objFolderID.m_objMailboxId.m_strMailboxID, objFolder.strFolderID, strMessageId, arAttachmentOffset, IPMClassType.ipmNote, objAttachFilter);
						}
						// The built item is cast directly to NoteItem; a different type ends in
						// the catch and null is returned.
						objNoteItem = (TORTEZA.SysMessagingItems.NoteItem)objGenericMsgItem;
						objNoteItem.Note_ID = p_objNoteId;
						if ((objFolder != null))
							objNoteItem.FolderPath = objFolder.FolderPath;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				strMessageId = null;
				objMsgOffset = null;
				objFolder = null;
				objAttachFilter = null;
			}
			return objNoteItem;
		}
		#endregion getNote ends here
		#region GetTask
		/// <summary>
		/// Task counterpart of readJournal that also applies the object filter: when the parameters
		/// ask for it, applyFilter decides and a false result drops the item with null.
		/// </summary>
		private TaskItem readTask(TaskID p_objTaskId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			TORTEZA.SysMessagingItems.TaskItem objTaskItem = null;
			string strMessageId = string.Empty;
			string strFolderId = string.Empty;
			string strMailBoxId = string.Empty;
			EdbMessageOffset objMsgOffset = null;
			EdbFolder objFolder = null;
			TORTEZA.MailExaminerCommon.AttachFilterOptions objAttachFilter = null;
			TORTEZA.SysMessagingItems.GenericMessageItem objGenericMsgItem = null;
			ArrayList arrattachmentOffset = null;

			try
			{
				if ((p_objTaskId != null))
				{
					if (p_oGetParams != null)
						objAttachFilter = p_oGetParams.AttachFilter;
					strMessageId = p_objTaskId.strTaskID;
					strFolderId = p_objTaskId.m_objFolderID.m_strFolderID;
					strMailBoxId = p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID;
					if (!string.IsNullOrEmpty(strMessageId) & !string.IsNullOrEmpty(strFolderId) & !string.IsNullOrEmpty(strMailBoxId))
					{
						if (m_appVariables.isStopEventRaised)
							return objTaskItem;
						objMsgOffset = this.m_masterMessageOffsetHash[strMessageId] as EdbMessageOffset;
						EdbTask.m_hshTaskMap[strMessageId]= enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ; 
						if ((objMsgOffset != null))
							getMessageFromOffset(objMsgOffset, strMessageId);
						objFolder = findFolder(strMailBoxId, strFolderId);
						if ((objFolder != null))
						{
							lock (m_appVariables.lock_hshMessageMap)
							{
								MsgParam f_objParam = new MsgParam();
								objFolder.GetGenericMessage(strMessageId, ref objGenericMsgItem, ref objMsgOffset, ref arrattachmentOffset, ref f_objParam, ref EdbTask.m_hshTaskMap, enmHashMap.TASK);
							}
						}
						if (objGenericMsgItem == null)
							return null;
						try
						{
							// Filtering runs only when the parameters carry an object filter with
							// bIsEmailFilter set; a failure inside the filter is logged and the
							// item is kept.
							if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
							{
								Boolean bIsResult = false;
								SysReader2Helper.SysReader2CommanMethods obj = new SysReader2Helper.SysReader2CommanMethods();
								obj.applyFilter(ref bIsResult, p_oGetParams, objGenericMsgItem, SysReader2Helper.MailItemType.ipm_Task);
								if (bIsResult == false)
									return null;
							}
						}
						catch (Exception ex)
						{
							log.Error(ex.Message + "[GetMail:ApplyFilter]");
							log.Error(ex.StackTrace.ToString());
						}
						checkEmbededAttachment(ref objGenericMsgItem);
						if (((objFolder != null) & (arrattachmentOffset != null)))
						{
							raiseAttachmentEventObj(objGenericMsgItem, p_objTaskId.m_objFolderID.m_objMailboxId.m_strMailboxID, objFolder.strFolderID, strMessageId, arrattachmentOffset, IPMClassType.ipmTask, objAttachFilter);
						}
						objTaskItem = (TORTEZA.SysMessagingItems.TaskItem)objGenericMsgItem;
						objTaskItem.Task_ID = p_objTaskId;
						if ((objFolder != null))
							objTaskItem.FolderPath = objFolder.FolderPath;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				strMessageId = null;
				objMsgOffset = null;
				objFolder = null;
				objAttachFilter = null;
			}
			return objTaskItem;
		}
		/// <summary>
		/// Public entry for one task; anything thrown by readTask is swallowed and yields null.
		/// </summary>
		public TORTEZA.SysMessagingItems.TaskItem GetTask(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.TaskID p_objTaskID)
		{
			TORTEZA.SysMessagingItems.TaskItem objTask = null;
			try
			{
				objTask = readTask(p_objTaskID, p_objGetParams);
				return objTask;
			}
			catch 
			{
			}
			finally
			{
			}
			return objTask;
		}
		#endregion GetTask ends here

		#region GetCalendar
		/// <returns>null if failed</returns>
		private AppointmentItem readCalendar(AppointmentID p_objCalendarId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			// Appointment counterpart of readTask: besides filtering, it marks recurring items,
			// passes them to the helper for recurrence and time zone, raises attachments against
			// the appointment, and in EML mode writes an ICS file into the destination folder.
			// Returns null on the same early exits as readTask.
			AppointmentItem objCalItem = null;
			string strMessageId = string.Empty;
			string strFolderId = string.Empty;
			string strMailBoxId = string.Empty;
			GenericMessageItem objGenericMsgItem = null;
			EdbMessageOffset objMsgOffset = null;
			ArrayList arrattachmentOffset = null;
			EdbFolder objFolder = null;
			TORTEZA.MailExaminerCommon.AttachFilterOptions objAttachFilter = null;
			try
			{
				if (p_oGetParams != null)
					objAttachFilter = p_oGetParams.AttachFilter;
				if ((p_objCalendarId != null))
				{
					strMessageId = p_objCalendarId.strCalendarID;
					strFolderId = p_objCalendarId.m_objFolderID.m_strFolderID;
					strMailBoxId = p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID;
					if (m_appVariables.isStopEventRaised)
						return objCalItem;
					if (!string.IsNullOrEmpty(strMessageId) & !string.IsNullOrEmpty(strFolderId) & !string.IsNullOrEmpty(strMailBoxId))
					{
						objMsgOffset = this.m_masterMessageOffsetHash[strMessageId] as EdbMessageOffset;
						EdbCalendar.m_hshCalendarMap[strMessageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
						if ((objMsgOffset != null))
							getMessageFromOffset(objMsgOffset, strMessageId);
						objFolder = findFolder(strMailBoxId, strFolderId);
						if ((objFolder != null))
						{
							lock (m_appVariables.lock_hshMessageMap)
							{
								MsgParam f_objParam = new MsgParam();
								objFolder.GetGenericMessage(strMessageId, ref objGenericMsgItem, ref objMsgOffset, ref arrattachmentOffset, ref f_objParam, ref EdbCalendar.m_hshCalendarMap, enmHashMap.CALENDAR);
							}
						}
						if (objGenericMsgItem == null)
							return null;
						try
						{
							if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
							{
								Boolean bIsResult = false;
								SysReader2Helper.SysReader2CommanMethods obj = new SysReader2Helper.SysReader2CommanMethods();
								obj.applyFilter(ref bIsResult, p_oGetParams, objGenericMsgItem, SysReader2Helper.MailItemType.ipm_Appointment);
								if (bIsResult == false)
									return null;
							}
						}
						catch (Exception ex)
						{
							log.Error(ex.Message + "[GetMail:ApplyFilter]");
							log.Error(ex.StackTrace.ToString());
						}
						SysReader2Helper.SysReader2CommanMethods objHelper = null;
						if ((objHelper == null))
							objHelper = new SysReader2Helper.SysReader2CommanMethods();
						checkEmbededAttachment(ref objGenericMsgItem);
						objCalItem = objGenericMsgItem as AppointmentItem;
						if ((objCalItem != null))
						{
							// A non-null RecurrenceState marks the item recurring before
							// setRecuurence is called on it.
							if (objCalItem.RecurrenceState != null)
							{
								objCalItem.IsRecurring = true;
								objHelper.setRecuurence(objCalItem);
							}
							// setTimeZone runs for every appointment, recurring or not.
							objHelper.setTimeZone(ref objCalItem);
						}
						if (((objFolder != null) & (arrattachmentOffset != null)))
						{
							// Unlike the other readers this passes objCalItem, the AppointmentItem
							// view of the built item, to the attachment step.
							raiseAttachmentEventObj(objCalItem, p_objCalendarId.m_objFolderID.m_objMailboxId.m_strMailboxID, objFolder.strFolderID, strMessageId, arrattachmentOffset, IPMClassType.ipmAppointment, objAttachFilter);
						}
						if ((objCalItem != null))
							objCalItem.Appointment_ID = p_objCalendarId;
						if ((objFolder != null))
							objCalItem.FolderPath = objFolder.FolderPath;
						if (p_oGetParams != null && objCalItem != null)
						{
							// The ICS file is written only when the parameters request EML mode; a
							// null parameter set writes none.
							if (p_oGetParams.EnumMode.Equals(TORTEZA.MailExaminerCommon.Mode.EML))
							{
								objHelper = new SysReader2Helper.SysReader2CommanMethods();
								objHelper.CreateIcsFile(ref objCalItem, m_strDestFolderPath);
								objHelper = null;
							}
						}
					   objHelper = null;
					 }
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				strMessageId = null;
				objMsgOffset = null;
				objFolder = null;
				objAttachFilter = null;
			}
			return objCalItem;
		}
		#endregion GetCalendar ends here
		#region GetContact
		/// <summary>
		/// Contact counterpart of readJournal using the contact map and class type; no object
		/// filter applies, and the folder path goes to the contact's FoldePath property.
		/// </summary>
		private ContactItem readContact(ContactID p_objContactId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			TORTEZA.SysMessagingItems.ContactItem objContactItem = null;
			string strMessageId = string.Empty;
			string strFolderId = string.Empty;
			string strMailBoxId = string.Empty;

			EdbMessageOffset objMsgOffset;
			GenericMessageItem objGenericMsgItem = null;
			ArrayList arrattachmentOffset = null;
			EdbFolder objFolder;
			TORTEZA.MailExaminerCommon.AttachFilterOptions objAttachFilter = null;

			try
			{
				if (p_oGetParams != null)
					objAttachFilter = p_oGetParams.AttachFilter;
				if ((p_objContactId != null))
				{
					strMessageId = p_objContactId.strContactID;
					strFolderId = p_objContactId.m_objFolderID.m_strFolderID;
					strMailBoxId = p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID;
					if (m_appVariables.isStopEventRaised)
						return objContactItem;
					if (!string.IsNullOrEmpty(strMessageId) & !string.IsNullOrEmpty(strFolderId) & !string.IsNullOrEmpty(strMailBoxId))
					{
						objMsgOffset = this.m_masterMessageOffsetHash[strMessageId] as EdbMessageOffset;
						EdbContact.m_hshContactMap[strMessageId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
						if ((objMsgOffset != null))
							getMessageFromOffset(objMsgOffset, strMessageId);
						objFolder = findFolder(strMailBoxId, strFolderId);
						if ((objFolder != null))
						{
							lock (m_appVariables.lock_hshMessageMap)
							{
								MsgParam f_objParam = new MsgParam();
								objFolder.GetGenericMessage(strMessageId, ref objGenericMsgItem, ref objMsgOffset, ref arrattachmentOffset, ref f_objParam, ref EdbContact.m_hshContactMap, enmHashMap.CONTACT);
							}
						}
						if (objGenericMsgItem == null)
							return null;
						checkEmbededAttachment(ref objGenericMsgItem);
						if (((objFolder != null) & (arrattachmentOffset != null)))
						{
							raiseAttachmentEventObj(objGenericMsgItem, p_objContactId.m_objFolderID.m_objMailboxId.m_strMailboxID, objFolder.strFolderID, strMessageId, arrattachmentOffset, IPMClassType.ipmContact, objAttachFilter);
						}
						// The built item is cast directly to ContactItem; any other type ends in
						// the catch and null is returned.
						objContactItem = (TORTEZA.SysMessagingItems.ContactItem)objGenericMsgItem;
						objContactItem.Contact_ID = p_objContactId;
						if ((objFolder != null))
							objContactItem.FoldePath = objFolder.FolderPath;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				strMessageId = null;
				objMsgOffset = null;
				objFolder = null;
				objAttachFilter = null;
			}
			return objContactItem;
		}
		#endregion GetContact ends here
		#region GetMail
		/// <summary>
		/// Loads one mail by id and can write it as EML. It records the recovery mode in the shared
		/// message map under lock, rereads the record from a stored offset, builds the item through
		/// the folder, applies the object filter, sets the caller's folder type from the folder's
		/// container class and raises attachments. The EML file "&lt;dest&gt;\&lt;reader
		/// id&gt;_&lt;mail id&gt;.eml" is written when it does not yet exist and either EML mode is
		/// on or no parameters were given.
		/// </summary>
		private Mail readMail(MailID p_objMailId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			Mail objMail = null;
			string strEmlFilePath = string.Empty;
			string strMesgId = string.Empty;
			string strFolderId = string.Empty;
			string strMailBoxId = string.Empty;
			string strMailBoxName = string.Empty;
			EdbFolder objFolder = null;
			TORTEZA.MailExaminerCommon.AttachFilterOptions objAttachFilter = null;
			TORTEZA.SysMessagingItems.GenericMessageItem objGenericMsgItem = null;
			EdbMessageOffset objMsgOffset = null;
			ArrayList arMesgAttachment = null;
			try
			{
				if ((p_objMailId != null))
				{
					if (p_oGetParams != null)
						objAttachFilter = p_oGetParams.AttachFilter;
					strMesgId = p_objMailId.m_strMailID;
					strFolderId = p_objMailId.m_objFolderID.m_strFolderID;
					strMailBoxId = p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID;
					if (m_appVariables.isStopEventRaised)
						return objMail;
					if (!string.IsNullOrEmpty(strMesgId) & !string.IsNullOrEmpty(strFolderId) & !string.IsNullOrEmpty(strMailBoxId))
					{
						// The shared message map is written under the same lock that guards
						// GetGenericMessage below.
						lock (m_appVariables.lock_hshMessageMap)
						{
							this.m_appVariables.m_hshMessageMap[strMesgId] = enmMessageRecoveryAs.RECOVER_AS_EDB_MESSAGE_OBJ;
						}
						objMsgOffset = this.m_masterMessageOffsetHash[strMesgId] as EdbMessageOffset;
						if ((objMsgOffset != null))
							getMessageFromOffset(objMsgOffset, strMesgId);
						objFolder = findFolder(strMailBoxId, strFolderId);
						if ((objFolder != null))
						{
							lock (m_appVariables.lock_hshMessageMap)
							{
								MsgParam f_objParam = new MsgParam();
								objFolder.GetGenericMessage(strMesgId, ref objGenericMsgItem, ref objMsgOffset, ref arMesgAttachment, ref f_objParam, ref this.m_appVariables.m_hshMessageMap, enmHashMap.MAIL);
							}
						}
						if (objGenericMsgItem == null)
							return null;
						try
						{
							if (p_oGetParams != null && p_oGetParams.ObjectFilter != null && p_oGetParams.ObjectFilter.bIsEmailFilter)
							{
								Boolean bIsResult = false;
								SysReader2Helper.SysReader2CommanMethods obj = new SysReader2Helper.SysReader2CommanMethods();
								obj.applyFilter(ref bIsResult, p_oGetParams, objGenericMsgItem, SysReader2Helper.MailItemType.ipm_Mail);
								if (bIsResult == false)
									return null;
							}
						}
						catch (Exception ex)
						{
							log.Error(ex.Message + "[GetMail:ApplyFilter]");
							log.Error(ex.StackTrace.ToString());
						}
						// For reader id g, mail id 42 and destination D:\out this is
						// "D:\out\g_42.eml"; the path is set on the result whether or not the file
						// is written.
						strEmlFilePath = m_strDestFolderPath + "\\" + this.m_ReaderGuid.ToString() + "_" + strMesgId + ".eml";
						if (m_appVariables.isStopEventRaised)
							return objMail;
						// This changes m_FolderType on the caller's own MailID, mapping the
						// folder's container class; a class outside the six names gives ipm_Notes.
						switch (objFolder.strContainerClass)
						{
							case "IPF.Appointment":
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_Appointment;
								break;
							case "IPF.Contact":
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_Contact;
								break;
							case "IPF.Journal":
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_Journal;
								break;
							case "IPF.StickyNote":
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_StickyNote;
								break;
							case "IPF.Task":
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_Task;
								break;
							case "IPF.Note":
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_Message;
								break;
							default:
								p_objMailId.m_objFolderID.m_FolderType = (int)FolderType.ipm_Notes;
								break;
						}
						// Embedded attachments must be unwrapped and their offsets collected
						// first, because raiseAttachmentEvent reads embedded items as Mail and
						// looks their offsets up in the table this step fills.
						checkEmbededAttachment(ref objGenericMsgItem);
						if (arMesgAttachment != null)
							raiseAttachmentEvent(ref objGenericMsgItem, p_objMailId.m_objFolderID.m_objMailboxId.m_strMailboxID, objFolder.strFolderID, strMesgId, arMesgAttachment, objAttachFilter);
						// An existing EML file is left as it is, so asking for the same mail again
						// does not rewrite it.
						if ((File.Exists(strEmlFilePath) == false))
						{
							bool bForwardEml = false;
							if (p_oGetParams == null)
								bForwardEml = true;
							if (p_oGetParams != null && p_oGetParams.EnumMode.Equals(TORTEZA.MailExaminerCommon.Mode.EML))
								bForwardEml = true;
							if (bForwardEml)
							{
								TORTEZA.SysMessagingItems.Mail objMailItem = objGenericMsgItem as TORTEZA.SysMessagingItems.Mail;
								TORTEZA.MessagingHelper.MailManipulator objMailManp = new TORTEZA.MessagingHelper.MailManipulator();
								if (objMailItem != null)
									objMailManp.convertEmailItemToEml(ref objMailItem, strEmlFilePath, m_strDestFolderPath);
							}
						}
						objMail = objGenericMsgItem as TORTEZA.SysMessagingItems.Mail;
						objMail.m_objMailID = p_objMailId;
						objMail.m_strEMLFilePath = strEmlFilePath;
						objMail.m_strFolderPath = objFolder.FolderPath;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				strEmlFilePath = null;
				strMesgId = null;
				objMsgOffset = null;
				objFolder = null;
				objAttachFilter = null;
			}
			return objMail;
		}
		/// <summary>
		/// Reads with no parameters, which means no object or attachment filter and EML output by
		/// default.
		/// </summary>
		public TORTEZA.SysMessagingItems.Mail GetMail(MailID p_objMailId)
		{
			TORTEZA.SysMessagingItems.Mail mail = null;
			mail = readMail(p_objMailId, null);
			return mail;
		}
		#endregion GetMail ends here
		#region GetMailList
		/// <summary>
		/// Reads each mail and raises eGetMail for it, returning the number raised; a null or empty
		/// array gives 0, and mails that come back null are skipped.
		/// </summary>
		public uint GetMailList(TORTEZA.SysMessagingItems.MailID[] p_objMailId)
		{
			uint muiMailItemsCnt = 0;
			try
			{
				if ((p_objMailId != null))
				{
					if (p_objMailId.Length > 0)
					{
						foreach (TORTEZA.SysMessagingItems.MailID objMailId in p_objMailId)
						{
							try
							{
								if ((objMailId != null))
								{
									TORTEZA.SysMessagingItems.Mail _mailObj = GetMail(objMailId);
									// The stop flag is checked after each read, so a mail read
									// just as a stop arrives is not raised.
									if (m_appVariables.isStopEventRaised)
										break;
									if ((_mailObj != null))
									{
										if ((eGetMail != null))
										{
											eGetMail(_mailObj);
											muiMailItemsCnt += 1;
										}
									}
								}
							}
							catch (Exception ex)
							{
								// A failure on one mail is logged without ending the loop.
								log.Error(ex.Message);
								log.Error(ex.StackTrace.ToString());
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return 0;
			}
			finally
			{
			}
			return muiMailItemsCnt;
		}
		#endregion GetMailList

		#region GetFolderItems
		/// <summary>
		/// Resolves a folder id to its EdbFolder, processes the items through getFolder, then
		/// raises eFolderItemsCompletion with the count. The completion event fires even when the
		/// id is null or the folder is not found, then with a count of 0.
		/// </summary>
		private uint processFolderItems(TORTEZA.SysMessagingItems.FolderID p_objFolderIds, TORTEZA.MailExaminerCommon.GetParams p_oGetparams)
		{
			EdbFolder oFolder = null;
			uint MesgCount = 0;
			TORTEZA.MailExaminerCommon.ClsFolderCompletion objFolderCompletion = new TORTEZA.MailExaminerCommon.ClsFolderCompletion();
			try
			{
				if ((p_objFolderIds != null))
				{
					oFolder = findFolder(p_objFolderIds.m_objMailboxId.m_strMailboxID, p_objFolderIds.m_strFolderID);
					if ((oFolder != null))
					{
						ThreadParams obj = new ThreadParams(oFolder);
						MesgCount = getFolder(obj, p_oGetparams);
					}
				}
				objFolderCompletion.m_objFolderID = p_objFolderIds;
				objFolderCompletion.m_uiFolderItemsCnt = MesgCount;
				if ((eFolderItemsCompletion != null))
					eFolderItemsCompletion(objFolderCompletion);

				GC.Collect();
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return 0;
			}
			finally
			{
			}
			return MesgCount;
		}
		/// <summary>
		/// Uses no parameters, so no object filter applies and getFolder leaves the EML output
		/// setting as it is.
		/// </summary>
		public uint GetFolderItems(TORTEZA.SysMessagingItems.FolderID p_objFolderIds)
		{
			uint MesgCount = 0;
			try
			{
				MesgCount = processFolderItems(p_objFolderIds, null);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return 0;
			}
			finally
			{
			}
			return MesgCount;
		}
		#endregion GetFolderItems ends here

		#region findFolder
		/// <summary>
		/// Maps a mailbox id and folder id to the folder object, or null. For a public scan the
		/// mailbox id is ignored and only the first entry of hshEDBPublicFolder is searched;
		/// otherwise the mailbox is looked up first, and an unknown mailbox id throws inside, is
		/// logged and yields null.
		/// </summary>
		private EdbFolder findFolder(string p_mailboxID, string p_folderID)
		{
			EdbFolder retFolderObj = null;
			try
			{
				if (m_appVariables.isPublicFolderScan)
				{
					foreach (DictionaryEntry item in m_appVariables.hshEDBPublicFolder)
					{
						EDBPublicFolder _PublicfolderObj = (EDBPublicFolder)item.Value;
						retFolderObj = (EdbFolder)_PublicfolderObj.PublicFolders[p_folderID];
						break;
					}
				}
				else
				{
					EdbMailbox oEntity = (EdbMailbox)m_appVariables.hshMailbox[p_mailboxID];
					retFolderObj = (EdbFolder)oEntity.MailBoxFolders[p_folderID];
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			return retFolderObj;
		}
		#endregion findFolder ends here

		#region ProcessMsgTask
		/// <summary>
		/// Turns the rows of a folder's preloaded item table into task ids, taking each row's first
		/// column as the item id, and hands them to GetTaskList, which reads and raises each one.
		/// Returns the number raised, or 0 when stopped.
		/// </summary>
		private uint processMsgTask(DataTable p_messagesFound, string p_sMailboxId, string p_sFolderId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.TaskID[] arrTaskIds = null;
			object[] tableRowArray = null;
			int i = 0;
			try
			{
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				// (n - 1) + 1 is just the row count: 5 rows give an array of 5.
				arrTaskIds = new TORTEZA.SysMessagingItems.TaskID[(p_messagesFound.Rows.Count - 1) + 1];
				foreach (DataRow currMsgRow in p_messagesFound.Rows)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					tableRowArray = null;
					tableRowArray = currMsgRow.ItemArray;
					arrTaskIds[(i)] = new TORTEZA.SysMessagingItems.TaskID(this.m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, tableRowArray[0].ToString());
					i += 1;
				}
				// A stop during the loop leaves later array slots null; this check returns 0
				// before GetTaskList would see them.
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				uiMesgCnt = GetTaskList(p_oGetParams, arrTaskIds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message + " [ProcessMsgMail :] ");
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				arrTaskIds = null;
				tableRowArray = null;
			}
			return uiMesgCnt;
		}
		#endregion ProcessMsgTask end here
		#region ProcessMsgJournal
		/// <summary>
		/// Journal counterpart of processMsgTask: row ids become JournalIDs for GetJournalList.
		/// </summary>
		private uint processMsgJournal(DataTable p_messagesFound, string p_sMailboxId, string p_sFolderId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.JournalID[] arrJournalIds = null;
			object[] tableRowArray = null;
			int i = 0;
			try
			{
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				arrJournalIds = new TORTEZA.SysMessagingItems.JournalID[(p_messagesFound.Rows.Count - 1) + 1];
				foreach (DataRow currMsgRow in p_messagesFound.Rows)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					tableRowArray = null;
					tableRowArray = currMsgRow.ItemArray;
					arrJournalIds[(i)] = new TORTEZA.SysMessagingItems.JournalID(this.m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, tableRowArray[0].ToString());
					i += 1;
				}
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				uiMesgCnt = GetJournalList(p_oGetParams, arrJournalIds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message + " [ProcessMsgMail :] ");
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				arrJournalIds = null;
				tableRowArray = null;
			}
			return uiMesgCnt;
		}
		#endregion ProcessMsgJournal ends here
		#region ProcessMsgStickyNote
		/// <summary>
		/// Sticky-note counterpart of processMsgTask: row ids become NoteIDs for GetNoteList.
		/// </summary>
		private uint processMsgStickyNote(DataTable p_messagesFound, string p_sMailboxId, string p_sFolderId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.NoteID[] arrstickynoteIds = null;
			object[] tableRowArray = null;
			int i = 0;

			try
			{
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				arrstickynoteIds = new TORTEZA.SysMessagingItems.NoteID[(p_messagesFound.Rows.Count - 1) + 1];
				foreach (DataRow currMsgRow in p_messagesFound.Rows)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					tableRowArray = null;
					tableRowArray = currMsgRow.ItemArray;
					arrstickynoteIds[(i)] = new TORTEZA.SysMessagingItems.NoteID(this.m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, tableRowArray[0].ToString());
					i += 1;
				}
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				uiMesgCnt = GetNoteList(p_oGetParams, arrstickynoteIds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message + " [ProcessMsgMail :] ");
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				arrstickynoteIds = null;
				tableRowArray = null;
			}
			return uiMesgCnt;
		}
		#endregion ProcessMsgStickyNote end here
		#region ProcessMsgCalendar
		/// <summary>
		/// Appointment counterpart of processMsgTask: row ids become AppointmentIDs for
		/// GetCalendarList.
		/// </summary>
		private uint processMsgCalendar(DataTable p_messagesFound, string p_sMailboxId, string p_sFolderId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.AppointmentID[] arrCalendarIds = null;
			object[] tableRowArray = null;
			int i = 0;

			try
			{
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				arrCalendarIds = new TORTEZA.SysMessagingItems.AppointmentID[(p_messagesFound.Rows.Count - 1) + 1];
				foreach (DataRow currMsgRow in p_messagesFound.Rows)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					tableRowArray = null;
					tableRowArray = currMsgRow.ItemArray;
					arrCalendarIds[(i)] = new TORTEZA.SysMessagingItems.AppointmentID(this.m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, tableRowArray[0].ToString());
					i += 1;
				}
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				uiMesgCnt = GetCalendarList(p_oGetParams, arrCalendarIds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message + " [ProcessMsgMail :] ");
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				arrCalendarIds = null;
				tableRowArray = null;
			}
			return uiMesgCnt;
		}
		#endregion ProcessMsgCalendar end here
		#region ProcessMsgContact
		/// <summary>
		/// Contact counterpart of processMsgTask: row ids become ContactIDs for GetContactList.
		/// </summary>
		private uint processMsgContact(DataTable p_messagesFound, string p_sMailboxId, string p_sFolderId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.ContactID[] arrContactIds = null;
			object[] tableRowArray = null;
			int i = 0;

			try
			{

				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				arrContactIds = new TORTEZA.SysMessagingItems.ContactID[(p_messagesFound.Rows.Count - 1) + 1];
				foreach (DataRow currMsgRow in p_messagesFound.Rows)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					tableRowArray = null;
					tableRowArray = currMsgRow.ItemArray;
					arrContactIds[(i)] = new TORTEZA.SysMessagingItems.ContactID(this.m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, tableRowArray[0].ToString());
					i += 1;
				}
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				uiMesgCnt = GetContactList(p_oGetParams, arrContactIds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message + " [ProcessMsgMail :] ");
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				arrContactIds = null;
				tableRowArray = null;
			}
			return uiMesgCnt;
		}
		#endregion ProcessMsgContact end here
		#region ProcessMsgMail
		/// <summary>
		/// Mail counterpart of processMsgTask; the id array length again equals the row count.
		/// </summary>
		private uint processMsgMail(DataTable p_messagesFound, string p_sMailboxId, string p_sFolderId, TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.MailID[] arMailIds = null;
			object[] tableRowArray = null;
			int i = 0;

			try
			{

				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				arMailIds = new TORTEZA.SysMessagingItems.MailID[(p_messagesFound.Rows.Count - 1) + 1];
				foreach (DataRow currMsgRow in p_messagesFound.Rows)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					tableRowArray = null;
					tableRowArray = currMsgRow.ItemArray;
					arMailIds[(i)] = new TORTEZA.SysMessagingItems.MailID(this.m_ReaderGuid.ToString(), p_sMailboxId, p_sFolderId, tableRowArray[0].ToString());
					i += 1;
				}
				if (m_appVariables.isStopEventRaised)
					return uiMesgCnt;
				// With parameters the filtered GetMailList overload runs; without them the id-only
				// overload reads each mail with no parameters, which also turns on EML writing.
				if ((p_oGetParams != null))
					uiMesgCnt = GetMailList(p_oGetParams, arMailIds);
				else
					uiMesgCnt = GetMailList(arMailIds);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message + " [ProcessMsgMail :] ");
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				arMailIds = null;
				tableRowArray = null;
			}
			return uiMesgCnt;
		}
		#endregion ProcessMsgMail end here
		#region GetFolder
		/// <summary>
		/// Processes one folder's items and returns the count. When the folder already holds a
		/// non-empty m_dtabItems table, its rows go by container class to the processMsgX builders
		/// and the GetXList readers; otherwise the folder is read directly through
		/// readFolderMessages. Each item kind runs only when the scan object enables it, and a
		/// folder with no container class is treated as mail.
		/// </summary>
		private uint getFolder(object p_threadData,TORTEZA.MailExaminerCommon.GetParams p_oGetParams)
		{
			ThreadParams threadObj = (ThreadParams)p_threadData;
			EdbFolder oFolder = threadObj.edbFolder;
			uint mesgCount = 0;
			try
			{
				if ((oFolder != null))
				{
					if (m_appVariables.isStopEventRaised)
						return mesgCount;
					if ((oFolder.m_dtabItems != null) && (oFolder.m_dtabItems.Rows.Count > 0))
					{
						if (!string.IsNullOrEmpty(oFolder.strContainerClass))
						{
							// Container classes outside these six process nothing and return 0.
							switch (oFolder.strContainerClass)
							{
								case "IPF.Note":
									if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bMail)
										mesgCount = processMsgMail(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
									break;
								case "IPF.Appointment":
									if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bCalendar)
										mesgCount = processMsgCalendar(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
									break;
								case "IPF.Contact":
									if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bContact)
										mesgCount = processMsgContact(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
									break;
								case "IPF.StickyNote":
									if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bNote)
										mesgCount = processMsgStickyNote(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
									break;
								case "IPF.Journal":
									if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bJournal)
										mesgCount = processMsgJournal(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
									break;
								case "IPF.Task":
									if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bTask)
										mesgCount = processMsgTask(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
									break;
							}
						}
						else
						{
							if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bMail)
								mesgCount = processMsgMail(oFolder.m_dtabItems, oFolder.strMailboxId, oFolder.strFolderID, p_oGetParams);
						}
					}
					else
					{
						// EML mode in the parameters turns on EML output in the shared variables,
						// and it stays on for later reads by this reader.
						if(p_oGetParams!=null)
							if (p_oGetParams.EnumMode.Equals(TORTEZA.MailExaminerCommon.Mode.EML))
								m_appVariables.m_generateEmlFile = true;
						ThreadParams objThreadParams = new ThreadParams(oFolder);
						mesgCount = readFolderMessages(objThreadParams);
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
			}
			return mesgCount;
		}
		#endregion GetFolder ends here
		#region getMessageFromOffset
		/// <summary>
		/// Rereads one message record: the offset's table name maps to a table id, the id to its
		/// EdbTable, whose parameter object is replaced by a fresh MsgParam before the read. An
		/// unknown table name throws on the unboxing cast, which is logged, and nothing is read.
		/// </summary>
		private void getMessageFromOffset(EdbMessageOffset p_edbMsgOffset, string p_messageId)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				int tbl_id = (int)m_appVariables.m_hshTabNameMap[p_edbMsgOffset.m_TableName];
				EdbTable objTablePage = (EdbTable)m_appVariables.m_hshEDBTable[tbl_id];
				MsgParam objMsgParam = new MsgParam();
				objTablePage.m_objParam = objMsgParam;
				if (objTablePage != null)
					objTablePage.getMessageFromOffset(p_edbMsgOffset);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion getMessageFromOffset ends here
		public string GetReaderSubType()
		{
			// Sub-type tag this reader reports for itself.
			return "2003";
		}
		public Guid GetReaderGuid()
		{
			return this.m_ReaderGuid;
		}
		#endregion IReader Interface Method ends here

		#region Startup Scan Methods
		#region Scan
		/// <summary>
		/// Runs the startup scan and returns whether it completed. It needs a destination folder,
		/// takes the thread count, attachment filter, enabled item kinds and output mode from the
		/// parameters, then either runs the helper's advance scan, which also reads every folder's
		/// items, or reads only the catalog, mailbox and folder tables to build the folder tree.
		/// </summary>
		public bool Scan(TORTEZA.MailExaminerCommon.ScanParams p_objScanParams)
		{
			bool bScan = false;
			SysReader2Helper.SysReader2CommanMethods objSysReader2Helper = null;
			SysReader2Helper.scanObject objScanObject = null;
			try
			{
				if ((string.IsNullOrEmpty(m_strDestFolderPath)))
					return false;
				this.m_appVariables.m_strEdbPath = this.m_strEdbPath;
				this.m_appVariables.m_totalNumThreads = p_objScanParams.m_iNumOfThreadsInPool;
				objSysReader2Helper = new SysReader2Helper.SysReader2CommanMethods();
				objScanObject = new SysReader2Helper.scanObject();

				//Attachment Filter
				this.m_AttachFilter = null;
				if (p_objScanParams.m_objGetParams != null)
					this.m_AttachFilter = p_objScanParams.m_objGetParams.AttachFilter;

				// The requested object list becomes the scan object whose flags gate each item
				// kind in getFolder and readFolderMessages.
				objSysReader2Helper.GetScanObject(p_objScanParams.m_ObjScanObjectList, ref objScanObject);
				this.m_appVariables.m_oScanObject = objScanObject;
				objSysReader2Helper = null;

				if (p_objScanParams.m_objMode == TORTEZA.MailExaminerCommon.Mode.EML)
					this.m_appVariables.m_generateEmlFile = true;

				if (p_objScanParams.m_objScanType == TORTEZA.MailExaminerCommon.ScanType.ADVANCESCAN)
				{
					this.m_appVariables.m_bIsAdvanceScan = true;
					// The helper's status updates are forwarded to eGetPercentage through
					// EdbEngine_UpdateScanStatus while it runs.
					m_objHelper.updateScanStatus += EdbEngine_UpdateScanStatus;
					if (m_objHelper.ProcessAdvanceScan())
					{
                        log.Info("Before folder operation in advance scan");
                        bScan = true;
						// Once the helper succeeds, the folder walk counts folders, raises folder
						// events and reads each folder's items as it goes.
						readMailboxFolders(this.m_appVariables.isPublicFolderScan, true, false, null);
						if ((eGetPercentage != null))
							eGetPercentage(7 * 100 / 7);
						GC.Collect();
					}
					else
						bScan = false;
				}
				else
				{
					//scan with out advance scan
					//first get records for MSysObjects table-we need to access this table to decide whether we have to go for Private or Public scan
					EdbTable obj = new EdbTable(this.m_appVariables);
					// The catalog table is read from root page 4; after this read the table-name
					// map decides between a private and a public store scan.
					obj.m_strTableName = "MSysObjects";
					obj.m_i32RootPgNo = 4;
					obj.ReadTable(true);
					// 2 * 100 / 5 is 40 in integer arithmetic; the later steps report 60 and 100.
					if ((eGetPercentage != null))
						eGetPercentage(2 * 100 / 5);
					//Now find out which filestore scan to go for
					if(!this.m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox"))
						this.m_appVariables.isPublicFolderScan = true;
					else
						this.m_appVariables.isPublicFolderScan = false;
					if (this.m_appVariables.isPublicFolderScan)
					{
						EDBPublicFolder objPublicFolder = new EDBPublicFolder(this.m_appVariables);
						// The single public store object is kept under key 0, where findFolder,
						// GetAllMailBoxes and readMailboxFolders look for it.
						this.m_appVariables.hshEDBPublicFolder[0] = objPublicFolder;
					}

					if (this.m_appVariables.isPublicFolderScan == false)
					{
						//Find our the Mailbox object and Get Mailbox records in this object
						if ((this.m_appVariables.m_hshTabNameMap.ContainsKey("Mailbox")))
						{
							// The Mailbox table is read by its id from m_hshEDBTable; afterwards
							// the mailbox count is only logged, and zero mailboxes does not end
							// the scan.
							int oInt = (int)this.m_appVariables.m_hshTabNameMap["Mailbox"];
							if ((this.m_appVariables.m_hshEDBTable.ContainsKey(oInt)))
							{
								EdbTable objMailboxTab = (EdbTable)this.m_appVariables.m_hshEDBTable[oInt];
								objMailboxTab.ReadTable(true);
							}
						}
						else
						{
							// This and the missing-folders case below leave the scan through the
							// catch, returning false.
							throw new EdbException(0xE0000033, "Could find Mailbox repository");
						}
						if ((this.m_appVariables.hshMailbox.Count == 0))
						{
                            log.Info("No Mailboxes found");
						}
						else
						{
                            log.Info("Mailboxes " + this.m_appVariables.hshMailbox.Count);
						}
					}
					if ((eGetPercentage != null))
						eGetPercentage(3 * 100 / 5);
					//Find our the Folder object and Get Folder records in this object
					if ((this.m_appVariables.m_hshTabNameMap.ContainsKey("Folders")))
					{
						int oInt = (int)this.m_appVariables.m_hshTabNameMap["Folders"];

						if ((this.m_appVariables.m_hshEDBTable.ContainsKey(oInt)))
						{
							EdbTable objFolderTab = (EdbTable)this.m_appVariables.m_hshEDBTable[oInt];
							objFolderTab.ReadTable(true);
						}
					}
					else
					{
						throw new EdbException(0xE0000065, "Could find Folder repository");
					}

					// Without advance scan the walk raises mailbox and folder events but reads no
					// items; those come later through GetFolderItems.
					readMailboxFolders(this.m_appVariables.isPublicFolderScan, false, false, null);
					if ((eGetPercentage != null))
						eGetPercentage(5 * 100 / 5);
					bScan = true;
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				bScan = false;
			}
			finally
			{
			}
			return bScan;
		}
		#endregion Scan ends here
	   #region readMailboxFolders
		/// <summary>
		/// Walks the folder tree of the public store or of each mailbox, setting each folder's path
		/// and raising folder events; in advance scan it first counts all folders and reads each
		/// folder's items as it is reached. p_isDeserializeCall suppresses mailbox events and, for
		/// a private store, limits the walk to p_mailboxKey; the public walk ignores that key.
		/// </summary>
		public void readMailboxFolders(bool p_isPublicStore, bool p_isAdvanceScan, bool p_isDeserializeCall,string p_mailboxKey)
		{
			EDBPublicFolder publicFolders = null;
			TORTEZA.SysMessagingItems.Mailbox mailboxObj = null;
			EdbFolder folderObj = null;
			EdbFolder subFolderObj = null;
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (p_isAdvanceScan)
					getTotalFolderCount(p_isPublicStore);
				if (p_isPublicStore)
				{
					try
					{
						publicFolders = (EDBPublicFolder)this.m_appVariables.hshEDBPublicFolder[0];
						if (publicFolders != null)
						{
							if (m_appVariables.isStopEventRaised)
								return;
							if (p_isDeserializeCall == false)
							{
								if (eGetMailbox != null)
								{
									mailboxObj = new TORTEZA.SysMessagingItems.Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), publicFolders.strPublicFolderId), publicFolders.Name);
									mailboxObj.m_isPublicStore = true;
									eGetMailbox(mailboxObj);
								}
							}
							// Both fixed root keys must be present; the log names them IPM and
							// NON_IPM, and if either is missing the walk ends after at most the
							// mailbox event.
							if (!publicFolders.PublicFolders.Contains("0100000000000006"))
							{
                                log.Info("IPM Folder not found.");
								return;
							}
							if (!publicFolders.PublicFolders.Contains("0100000000000009"))
							{
                                log.Info("NON_IPM Folder not found.");
								return;
							}
							folderObj = (EdbFolder)publicFolders.PublicFolders["0100000000000006"];
							// Root paths take the form \\store\root, such as "\\Store\Top";
							// subfolder paths extend the parent path below.
							folderObj.FolderPath = "\\\\" + publicFolders.Name + "\\" + folderObj.strFolderName;
							// The two root folders get the store id as their parent id.
							raiseFolderEvent(folderObj, publicFolders.strPublicFolderId, publicFolders.Name, publicFolders.strPublicFolderId);
							if (p_isAdvanceScan)
								readFoldersForAdvanceScan(folderObj);
							addSubNodesForPublicFolders(folderObj.FolderPath, ref folderObj.alistSubFolderIds, folderObj.strFolderID, ref publicFolders, p_isAdvanceScan);
							subFolderObj = (EdbFolder)publicFolders.PublicFolders["0100000000000009"];
							subFolderObj.FolderPath = "\\\\" + publicFolders.Name + "\\" + subFolderObj.strFolderName;
							raiseFolderEvent(subFolderObj, publicFolders.strPublicFolderId, publicFolders.Name, publicFolders.strPublicFolderId);
							if (p_isAdvanceScan)
								readFoldersForAdvanceScan(subFolderObj);
							addSubNodesForPublicFolders(subFolderObj.FolderPath, ref subFolderObj.alistSubFolderIds, subFolderObj.strFolderID, ref publicFolders, p_isAdvanceScan);
						}
					}
					catch (Exception ex)
					{
						log.Error(ex.Message);
						log.Error(ex.StackTrace.ToString());
					}
				}
				else
				{
					if (p_isDeserializeCall == false)
					{
						foreach (string strKey in this.m_appVariables.hshMailbox.Keys)
						{
							readPrivateStoreMailbox(strKey, p_isAdvanceScan, p_isDeserializeCall);
						}
					}
					else
					{
						readPrivateStoreMailbox(p_mailboxKey, p_isAdvanceScan, p_isDeserializeCall);
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				publicFolders = null;
				mailboxObj = null;
				folderObj = null;
				subFolderObj = null;
			}
		}
		/// <summary>
		/// Read folders of each key and raise events to the widnow forms
		/// </summary>
		private void readPrivateStoreMailbox(string key, bool p_isAdvanceScan, bool p_isDeserializeCall)
		{
			try
			{
				string strMailBoxName;
				// Looks up the mailbox for the key, raises its mailbox event unless this is a
				// deserialize call, then walks each top-level folder under a cleaned display name.
				EdbMailbox mailboxObj = (EdbMailbox)this.m_appVariables.hshMailbox[key];
				if (m_appVariables.isStopEventRaised)
					return;
				if (p_isDeserializeCall == false)
				{
				   
					if (eGetMailbox != null)
					{
						TORTEZA.SysMessagingItems.Mailbox mailboxItem = new TORTEZA.SysMessagingItems.Mailbox(new TORTEZA.SysMessagingItems.MailboxID(m_ReaderGuid.ToString(), mailboxObj.strMailBoxId), mailboxObj.strMailBoxName);
						eGetMailbox(mailboxItem);
					}
				}
				// The name is cleaned for paths: with a NUL present the last character is dropped,
				// "Mailbox -" is removed and the rest trimmed, so "Mailbox - Sales\0" becomes
				// "Sales". The mailbox event above still gets the raw name.
				if (mailboxObj.strMailBoxName.Contains("\0") == true)
				{
					strMailBoxName = mailboxObj.strMailBoxName.Remove(mailboxObj.strMailBoxName.Length - 1);
				}
				else
					strMailBoxName = mailboxObj.strMailBoxName;
				strMailBoxName = strMailBoxName.Replace("Mailbox -", "");
				strMailBoxName = strMailBoxName.Trim();
				// Mailboxes whose cleaned name contains "/o" are skipped entirely: none of their
				// folders is raised or read.
				if (!strMailBoxName.Contains("/o") & !strMailBoxName.Contains("/ou"))
				{
					if (mailboxObj.alistSubFolderIds.Count > 0)
					{
						// Each top-level folder gets the path \\name\folder and the mailbox id as
						// its parent id, then its subtree is walked depth first.
						for (int i = 0; i <= mailboxObj.alistSubFolderIds.Count - 1; i++)
						{
							EdbFolder folderObj = (EdbFolder)mailboxObj.MailBoxFolders[mailboxObj.alistSubFolderIds[i].ToString()];
							if ((folderObj != null))
							{
								folderObj.FolderPath = "\\\\" + strMailBoxName + "\\" + folderObj.strFolderName;
								raiseFolderEvent(folderObj, mailboxObj.strMailBoxId, mailboxObj.strMailBoxName, mailboxObj.strMailBoxId);
								if (p_isAdvanceScan)
									readFoldersForAdvanceScan(folderObj);
								addSubNodes(folderObj.FolderPath, ref folderObj.alistSubFolderIds, strMailBoxName, folderObj.strFolderID, ref mailboxObj, p_isAdvanceScan);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}

		}
		#endregion readMailboxFolders ends here

		#region getTotalFolderCount
		/// <summary>
		/// Fills m_totalFoldersInEDB before an advance walk: the public store counts its two roots
		/// plus all their descendants, while each private mailbox counts its first top-level folder
		/// plus that folder's descendants. Errors are swallowed, leaving whatever was counted so
		/// far.
		/// </summary>
		public void getTotalFolderCount(bool p_isPublicStore)
		{
			try
			{
				if (p_isPublicStore)
				{
					try
					{
						EDBPublicFolder publicFolders = (EDBPublicFolder)this.m_appVariables.hshEDBPublicFolder[0];
						if (publicFolders != null)
						{
							if (publicFolders.PublicFolders.Contains("0100000000000006") == false)
								return;
							if (publicFolders.PublicFolders.Contains("0100000000000009") == false)
								return;
							EdbFolder ipmSubTree = (EdbFolder)publicFolders.PublicFolders["0100000000000006"];
							EdbFolder nonIpmSubTree = (EdbFolder)publicFolders.PublicFolders["0100000000000009"];
							m_totalFoldersInEDB += 1;
							m_totalFoldersInEDB += 1;
							addSubNodesForPublicFolders(ref ipmSubTree.alistSubFolderIds, ref publicFolders);
							addSubNodesForPublicFolders(ref nonIpmSubTree.alistSubFolderIds, ref publicFolders);
						}
					}
					catch
					{
					}
				}
				else
				{
					foreach (string strKey in this.m_appVariables.hshMailbox.Keys)
					{
						if (m_appVariables.isStopEventRaised)
							break;
						EdbMailbox mailboxObj = (EdbMailbox)this.m_appVariables.hshMailbox[strKey];
						try
						{
							if (mailboxObj.alistSubFolderIds.Count > 0)
							{
								EdbFolder folderObj = (EdbFolder)mailboxObj.MailBoxFolders[mailboxObj.alistSubFolderIds[0].ToString()];
								if ((folderObj != null))
								{
									m_totalFoldersInEDB += 1;
									addSubNodes(ref folderObj.alistSubFolderIds, ref mailboxObj);
								}
							}
						}
						catch
						{
						}

					}
				}
			}
			catch
			{
			}

		}
		/// <summary>
		/// Counting walk for public folders: adds one per child found in the store and recurses
		/// into its children; a failure on one entry skips that entry and moves on.
		/// </summary>
		public void addSubNodesForPublicFolders(ref ArrayList p_alistSubNodeIds, ref EDBPublicFolder p_objMailbox)
		{
			int i = 0;
			while (i < p_alistSubNodeIds.Count)
			{
				try
				{
					if (m_appVariables.isStopEventRaised)
						return;
					if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
					{
						EdbFolder subFolderObj = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];
						if ((subFolderObj != null))
						{
							m_totalFoldersInEDB += 1;
							if (subFolderObj.alistSubFolderIds.Count > 0)
								addSubNodesForPublicFolders(ref subFolderObj.alistSubFolderIds, ref p_objMailbox);
						}
					}
				}
				catch
				{
				}
				i += 1;
			}
		}
		/// <summary>
		/// Counting walk for mailbox folders; an exception stops the rest of this level, but the
		/// count reached so far stays.
		/// </summary>
		public void addSubNodes(ref ArrayList p_alistSubNodeIds, ref EdbMailbox p_objMailbox)
		{

			try
			{
				for (int i = 0; i <= p_alistSubNodeIds.Count - 1; i++)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
					{
						EdbFolder objFolder = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];
						if ((objFolder != null))
						{
							m_totalFoldersInEDB += 1;
							if (objFolder.alistSubFolderIds.Count > 0)
								addSubNodes(ref objFolder.alistSubFolderIds, ref p_objMailbox);
						}
					}
				}
			}
			catch
			{

			}

		}
		#endregion getTotalFolderCount end here

		#region addSubNodesForPublicFolders
		/// <param name="p_parentFolderId">pass in the id the top most folder. For Mailbox folder pass mailbox id</param>
		public void addSubNodesForPublicFolders(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, string p_parentFolderId, ref EDBPublicFolder p_objMailbox, bool p_isAdvanceScan)
		{
			// Raising walk for public folders: each child found in the store gets its path as
			// parent path plus name, a folder event with its parent's id, an item read in advance
			// scan, and then its own children, depth first. For parent path \\Store\Top and child
			// Inbox the path is \\Store\Top\Inbox.
			int i = 0;

			while (i < p_alistSubNodeIds.Count)
			{
				try
				{
					if (m_appVariables.isStopEventRaised)
						return;
					if (p_objMailbox.PublicFolders.Contains(p_alistSubNodeIds[i].ToString()))
					{
						EdbFolder subFolderObj = (EdbFolder)p_objMailbox.PublicFolders[p_alistSubNodeIds[i]];
						if ((subFolderObj != null))
						{
							subFolderObj.FolderPath = p_currentFolderPath + "\\" + subFolderObj.strFolderName;
							raiseFolderEvent(subFolderObj, p_objMailbox.strPublicFolderId, p_objMailbox.Name, p_parentFolderId);
							if (p_isAdvanceScan)
								readFoldersForAdvanceScan(subFolderObj);
							if (subFolderObj.alistSubFolderIds.Count > 0)
								addSubNodesForPublicFolders(subFolderObj.FolderPath, ref subFolderObj.alistSubFolderIds, subFolderObj.strFolderID, ref p_objMailbox, p_isAdvanceScan);
						}
					}
				}
				catch (Exception ex)
				{
					log.Error(ex.Message);
					log.Error(ex.StackTrace.ToString());
				}
				i += 1;
			}
		}
		/// <summary>
		/// Mailbox counterpart of the public raising walk; mailBoxName is passed down unchanged,
		/// and an exception ends the walk of the remaining siblings at this level after logging.
		/// </summary>
		public void addSubNodes(string p_currentFolderPath, ref ArrayList p_alistSubNodeIds, string mailBoxName, string p_parentFolderId, ref EdbMailbox p_objMailbox, bool p_isAdvanceScan)
		{
			try
			{
				for (int i = 0; i <= p_alistSubNodeIds.Count - 1; i++)
				{
					if (m_appVariables.isStopEventRaised)
						break;
					if (p_objMailbox.MailBoxFolders.Contains(p_alistSubNodeIds[i].ToString()))
					{
						EdbFolder subFolderObj = (EdbFolder)p_objMailbox.MailBoxFolders[p_alistSubNodeIds[i]];
						if ((subFolderObj != null))
						{
							subFolderObj.FolderPath = p_currentFolderPath + "\\" + subFolderObj.strFolderName;
							raiseFolderEvent(subFolderObj, p_objMailbox.strMailBoxId, p_objMailbox.strMailBoxName, p_parentFolderId);
							if (p_isAdvanceScan)
								readFoldersForAdvanceScan(subFolderObj);
							if (subFolderObj.alistSubFolderIds.Count > 0)
								addSubNodes(subFolderObj.FolderPath, ref subFolderObj.alistSubFolderIds, mailBoxName, subFolderObj.strFolderID, ref p_objMailbox, p_isAdvanceScan);
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion addSubNodesForPublicFolders ends here
		#region readFoldersForAdvanceScan
		/// <summary>
		/// Reads one folder's items during the advance walk, raises its completion event and
		/// reports progress in the upper half of the range as 50 plus current * 50 / total. With 3
		/// of 12 folders done that is 50 + 150 / 12 = 50 + 12 = 62.
		/// </summary>
		private void readFoldersForAdvanceScan(EdbFolder p_edbFolder)
		{
			ThreadParams obj = null;
			uint uiMessageCount = 0;
			try
			{
				if ((p_edbFolder != null))
				{
					try
					{
						obj = new ThreadParams(p_edbFolder);
						uiMessageCount = readFolderMessages(obj);
						TORTEZA.MailExaminerCommon.ClsFolderCompletion objFolderCompletion = new TORTEZA.MailExaminerCommon.ClsFolderCompletion();
						objFolderCompletion.m_objFolderID = new TORTEZA.SysMessagingItems.FolderID(this.m_ReaderGuid.ToString(), p_edbFolder.strMailboxId, p_edbFolder.strFolderID);
						objFolderCompletion.m_uiFolderItemsCnt = uiMessageCount;
						if (eFolderItemsCompletion != null)
							eFolderItemsCompletion(objFolderCompletion);
						m_currentFolderCountInEDB += 1;

						// A total of 0 makes this division throw; the inner catch logs it and no
						// progress value is sent for that folder.
						int intPer = (m_currentFolderCountInEDB * 50 / m_totalFoldersInEDB);
						if ((eGetPercentage != null))
							eGetPercentage(50 + intPer);
					}
					catch (Exception ex)
					{
						log.Error(ex.Message);
						log.Error(ex.StackTrace.ToString());
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				obj = null;
			}
		}
		#endregion readFoldersForAdvanceScan methods ends here
		#region raiseFolderEvent
		/// <summary>
		/// Builds the public Folder for an EdbFolder and raises eGetFolder; nothing is built
		/// without a listener or once the stop flag is up. The container class sets the folder type
		/// on both the folder and its id, with ipm_Notes for any other class.
		/// </summary>
		private void raiseFolderEvent(EdbFolder p_edbFolder, string p_mailboxID, string p_mailboxName,string p_parentFolderId)
		{
			TORTEZA.SysMessagingItems.Folder objFolder = null;
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eGetFolder != null)
				{
					objFolder = new TORTEZA.SysMessagingItems.Folder(new TORTEZA.SysMessagingItems.FolderID(this.m_ReaderGuid.ToString(), p_mailboxID, p_edbFolder.strFolderID), p_mailboxName, p_parentFolderId, p_edbFolder.strFolderName);
					objFolder.m_folderPath = p_edbFolder.FolderPath;
					switch (p_edbFolder.strContainerClass)
					{
						case "IPF.Appointment":
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_Appointment;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_Appointment;
							break;
						case "IPF.Contact":
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_Contact;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_Contact;
							break;
						case "IPF.Journal":
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_Journal;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_Journal;
							break;
						case "IPF.StickyNote":
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_StickyNote;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_StickyNote;
							break;
						case "IPF.Task":
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_Task;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_Task;
							break;
						case "IPF.Note":
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_Message;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_Message;
							break;
						default:
							objFolder.m_FolderType = TORTEZA.SysMessagingItems.FolderType.ipm_Notes;
							objFolder.m_objFolderID.m_FolderType = (int)TORTEZA.SysMessagingItems.FolderType.ipm_Notes;
							break;
					}
					eGetFolder(objFolder);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
				objFolder = null;
			}
		}
		#endregion raiseFolderEvent ends here

		/// <summary>
		/// Relays an object to eGetFolder listeners; listener errors are logged.
		/// </summary>
		private void f_objFolderTab_eGetFolder(object p_obj)
		{
			try
			{
				if (eGetFolder != null)
					eGetFolder(p_obj);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Relays a mailbox object to eGetMailbox unless the stop flag is raised; listener errors
		/// are logged.
		/// </summary>
		private void f_objMailboxTab_eGetMailbox(object p_obj)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eGetMailbox != null)
					eGetMailbox(p_obj);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace);
			}
		}

		/// <summary>
		/// Handler Scan attaches to the helper's updateScanStatus; listener errors are swallowed so
		/// progress reporting does not end the scan.
		/// </summary>
		internal void EdbEngine_UpdateScanStatus(int p_intPer)
		{
			try
			{
				if ((eGetPercentage != null))
					eGetPercentage(p_intPer);
			}
			catch 
			{

			}
		}
		#region raiseJournalEvent
		/// <summary>
		/// Stamps a scanned journal item with its id, folder path and folder type, then raises
		/// eventJournalFound; without a listener the item is left unstamped.
		/// </summary>
		private void raiseJournalEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.JournalItem p_JournalItem, string p_folderPath, string p_containerClass)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eventJournalFound != null)
				{
					p_JournalItem.Journal_ID = new TORTEZA.SysMessagingItems.JournalID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
					p_JournalItem.FolderPath = p_folderPath;
					TORTEZA.SysMessagingItems.FolderID objFolderID = p_JournalItem.Journal_ID.m_objFolderID;
					SetFolderTypeInFolderID(ref objFolderID, p_containerClass);
					if ((eventJournalFound != null))
						eventJournalFound(p_JournalItem);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raiseJournalEvent ends here
		#region raiseNoteEvent
		/// <summary>
		/// Sticky-note version: stamps id, folder path and folder type only when eventNoteFound has
		/// a listener, then raises it.
		/// </summary>
		private void raiseNoteEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.NoteItem p_NoteItem, string p_folderPath, string p_containerClass)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eventNoteFound != null)
				{
					p_NoteItem.Note_ID = new TORTEZA.SysMessagingItems.NoteID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
					p_NoteItem.FolderPath = p_folderPath;
					TORTEZA.SysMessagingItems.FolderID objFolderID = p_NoteItem.Note_ID.m_objFolderID;
					SetFolderTypeInFolderID(ref objFolderID, p_containerClass);
					if ((eventNoteFound != null))
						eventNoteFound(p_NoteItem);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raiseNoteEvent ends here
		#region raisetaskEvent
		/// <summary>
		/// Task version: the id is built from the reader id and the row's mailbox, folder and
		/// message ids before eventTaskFound is raised.
		/// </summary>
		private void raiseTaskEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.TaskItem p_TaskItem, string p_folderPath, string p_containerClass)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eventTaskFound != null)
				{
					p_TaskItem.Task_ID = new TORTEZA.SysMessagingItems.TaskID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
					p_TaskItem.FolderPath = p_folderPath;
					TORTEZA.SysMessagingItems.FolderID objFolderID = p_TaskItem.Task_ID.m_objFolderID;
					SetFolderTypeInFolderID(ref objFolderID, p_containerClass);
					if ((eventTaskFound != null))
						eventTaskFound(p_TaskItem);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raisetaskEvent ends here
		#region raiseCalendarEvent
		/// <summary>
		/// Appointment version; the folder type is set on the folder id held inside the new
		/// AppointmentID.
		/// </summary>
		private void raiseCalendarEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.AppointmentItem p_CalItem, string p_folderPath, string p_containerClass)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eventCalendarFound != null)
				{
					p_CalItem.Appointment_ID = new TORTEZA.SysMessagingItems.AppointmentID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
					p_CalItem.FolderPath = p_folderPath;
					TORTEZA.SysMessagingItems.FolderID objFolderID = p_CalItem.Appointment_ID.m_objFolderID;
					SetFolderTypeInFolderID(ref objFolderID, p_containerClass);
					if ((eventCalendarFound != null))
						eventCalendarFound(p_CalItem);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raiseCalendarEvent ends here
		#region raiseContactEvent
		/// <summary>
		/// Contact version; the path goes to the contact's FoldePath property before
		/// eventContactFound is raised.
		/// </summary>
		private void raiseContactEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.ContactItem p_ContactItem, string p_folderPath, string p_containerClass)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (eventContactFound != null)
				{
					p_ContactItem.Contact_ID = new TORTEZA.SysMessagingItems.ContactID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
					p_ContactItem.FoldePath = p_folderPath;
					TORTEZA.SysMessagingItems.FolderID objFolderID = p_ContactItem.Contact_ID.m_objFolderID;
					SetFolderTypeInFolderID(ref objFolderID, p_containerClass);
					if ((eventContactFound != null))
						eventContactFound(p_ContactItem);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raiseContactEvent ends here

		#region raiseEmailEvent
		/// <summary>
		/// Writes the EML file when EML output is on, then stamps the mail with its id, EML path
		/// and folder path and raises eGetMail. Unlike the other raise methods the writing and
		/// stamping happen even with no listener; an empty path is passed when EML output is off.
		/// </summary>
		private void raiseEmailEvent(string p_mailboxID, string p_folderId, string p_messageID, TORTEZA.SysMessagingItems.Mail p_emailItem, string p_emlFilePath, string p_folderPath, string p_containerClass)
		{
			try
			{
				if (m_appVariables.isStopEventRaised)
					return;
				if (p_emailItem != null)
				{
					if (m_appVariables.m_generateEmlFile)
					{
						TORTEZA.MessagingHelper.MailManipulator objMailManp = new TORTEZA.MessagingHelper.MailManipulator();
						if (p_emailItem != null)
							objMailManp.convertEmailItemToEml(ref p_emailItem, p_emlFilePath, this.m_strDestFolderPath);
					}
					p_emailItem.m_objMailID = new TORTEZA.SysMessagingItems.MailID(m_ReaderGuid.ToString(), p_mailboxID, p_folderId, p_messageID);
					p_emailItem.m_strEMLFilePath = p_emlFilePath;
					p_emailItem.m_strFolderPath = p_folderPath;
					// The folder type is set on the folder id read back from the mail.
					TORTEZA.SysMessagingItems.FolderID objFolderID = p_emailItem.m_objMail_ID.m_objFolderID;
					SetFolderTypeInFolderID(ref objFolderID, p_containerClass);
					if ((eGetMail != null))
						eGetMail(p_emailItem);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raiseEmailEvent ends here
		#region SetFolderTypeInFolderID
		/// <summary>
		/// This method will only work for standard message types.
		/// </summary>
		private static void SetFolderTypeInFolderID(ref TORTEZA.SysMessagingItems.FolderID p_objFolderID, string p_containerClass)
		{

			// Maps container classes to folder types, with ipm_Notes for any other non-empty
			// class; a null or empty class leaves the type unchanged.
			try
			{
				if (!string.IsNullOrEmpty(p_containerClass))
				{
					switch (p_containerClass)
					{
						case "IPF.Appointment":
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_Appointment));
							break;
						case "IPF.Contact":
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_Contact));
							break;
						case "IPF.Journal":
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_Journal));
							break;
						case "IPF.StickyNote":
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_StickyNote));
							break;
						case "IPF.Task":
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_Task));
							break;
						case "IPF.Note":
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_Message));
							break;
						default:
							p_objFolderID.m_FolderType = ((int)(TORTEZA.SysMessagingItems.FolderType.ipm_Notes));//'Maybe its not a message... Maybe Its a folder. folder datatype is not available
							break;
					}
				}

			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion SetFolderTypeInFolderID ends here

		#region readFolder Methods
		/// <summary>
		/// Reads a folder's item table and processes each row by container class, counting the
		/// items the processX methods report as read. Rows with an empty first column are skipped,
		/// a failing row is logged and the loop continues, and exceptions outside the row loop
		/// reach the caller because there is no catch here.
		/// </summary>
		private uint readFolderMessages(object p_threadDataObject)
		{
			uint iCount = 0;
			try
			{
				ThreadParams threadObj = (ThreadParams)p_threadDataObject;
				EdbFolder folderObj = threadObj.edbFolder;
				if ((folderObj != null))
				{
					if (m_appVariables.isStopEventRaised)
					{
						return iCount;
					}
					DataTable messageFolderItems = folderObj.GetFolderItems();
					if ((messageFolderItems != null) && (messageFolderItems.Rows != null))
					{
						foreach (DataRow currMsgRow in messageFolderItems.Rows)
						{
							bool mesgReadSuccess = false;
							try
							{
								if (this.m_appVariables.isStopEventRaised)
								{
									break;
								}
								object[] rowItems = currMsgRow.ItemArray;
								// The first column holds the item id, which becomes part of the
								// item id, the EML file name and the offset table key.
								if (rowItems[0] != null && !string.IsNullOrEmpty(rowItems[0].ToString()))
								{
									if (!string.IsNullOrEmpty(folderObj.strContainerClass))
									{
										switch (folderObj.strContainerClass)
										{
											case "IPF.Note":
												if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bMail)
												{
													mesgReadSuccess = processMail(folderObj, rowItems);
													if (mesgReadSuccess)
														iCount += 1;
												}
												break;
											case "IPF.Appointment":
												if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bCalendar)
												{
													mesgReadSuccess = processCalendar(folderObj, rowItems);

													if (mesgReadSuccess)
														iCount += 1;
												}
												break;
											case "IPF.Contact":
												if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bContact)
												{
													mesgReadSuccess = processContact(folderObj, rowItems);
													if (mesgReadSuccess)
														iCount += 1;
												}
												break;
											case "IPF.StickyNote":
												if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bNote)
												{
													mesgReadSuccess = processStickyNote(folderObj, rowItems);
													if (mesgReadSuccess)
														iCount += 1;
												}
												break;
											case "IPF.Journal":
												if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bJournal)
												{
													mesgReadSuccess = processJournal(folderObj, rowItems);
													if (mesgReadSuccess)
														iCount += 1;
												}
												break;
											case "IPF.Task":
												if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bTask)
												{
													mesgReadSuccess = processTask(folderObj, rowItems);
													if (mesgReadSuccess)
														iCount += 1;
												}
												break;
										}
									}
									else
									{
										if ((this.m_appVariables.m_oScanObject != null) && this.m_appVariables.m_oScanObject.m_bMail)
										{
											mesgReadSuccess = processMail(folderObj, rowItems);
											if (mesgReadSuccess)
												iCount += 1;
										}
									}
								}
								rowItems = null;
							}
							catch (Exception ex)
							{
								log.Error(ex.Message);
								log.Error(ex.StackTrace.ToString());
							}
						}
					}
				}
			}
			finally
			{
			}
			return iCount;
		}
		#endregion readFolder Methods ends here
		#region ProcessJournal
		/// <summary>
		/// Builds a journal item from a row through the folder, unwraps embedded attachments,
		/// raises attachments with the scan filter, then raises the item; a stop between steps
		/// returns false so the row is not counted.
		/// </summary>
		private bool processJournal(EdbFolder p_edbFolder, object[] p_itemArray)
		{
			bool suceess = false;
			TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = null;
			EdbMessageOffset edbMessageOffset = null;
			ArrayList attachmentOffsetList = null;
			try
			{
				suceess = p_edbFolder.GetJournal(p_itemArray, out genericMessageItem, out edbMessageOffset, out attachmentOffsetList);
				if (suceess == true)
				{
					if (this.m_appVariables.isStopEventRaised)
						return false;
					if ((genericMessageItem != null))
						checkEmbededAttachment(ref genericMessageItem);
					if ((attachmentOffsetList != null))
					{
						raiseAttachmentEventObj(genericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), attachmentOffsetList, IPMClassType.ipmJournal, m_AttachFilter);
					}
					if (this.m_appVariables.isStopEventRaised)
						return false;
					raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, genericMessageItem, edbMessageOffset);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
			}
			return suceess;
		}
		#endregion ProcessJournal ends here
		#region ProcessNote
		/// <summary>
		/// Sticky-note counterpart of processJournal using GetNote and the note class type.
		/// </summary>
		private bool processStickyNote(EdbFolder p_edbFolder, object[] p_itemArray)
		{
			bool suceess = false;
			TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = null;
			EdbMessageOffset edbMessageOffset = null;
			ArrayList attachmentOffsetList = null;
			try
			{
				suceess = p_edbFolder.GetNote(p_itemArray, out genericMessageItem, out edbMessageOffset, out attachmentOffsetList);
				if (suceess == true)
				{
					if (this.m_appVariables.isStopEventRaised)
						return false;
					if ((genericMessageItem != null))
						checkEmbededAttachment(ref genericMessageItem);
					if ((attachmentOffsetList != null))
					{
						raiseAttachmentEventObj(genericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), attachmentOffsetList, IPMClassType.ipmNote, m_AttachFilter);
					}
					if (this.m_appVariables.isStopEventRaised)
						return false;
					raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, genericMessageItem, edbMessageOffset);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
			}
			return suceess;
		}
		#endregion ProcessNote ends here
		#region ProcessTask
		/// <summary>
		/// Task counterpart of processJournal using GetTask and the task class type.
		/// </summary>
		private bool processTask(EdbFolder p_edbFolder, object[] p_itemArray)
		{
			bool suceess = false;
			TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = null;
			EdbMessageOffset edbMessageOffset = null;
			ArrayList attachmentOffsetList = null;
			try
			{
				suceess = p_edbFolder.GetTask(p_itemArray, out genericMessageItem, out edbMessageOffset, out attachmentOffsetList);
				if (suceess == true)
				{
					if (this.m_appVariables.isStopEventRaised)
						return false;
					if ((genericMessageItem != null))
						checkEmbededAttachment(ref genericMessageItem);
					if ((attachmentOffsetList != null))
					{
						raiseAttachmentEventObj(genericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), attachmentOffsetList, IPMClassType.ipmTask, m_AttachFilter);
					}
					if (this.m_appVariables.isStopEventRaised)
						return false;
					raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, genericMessageItem, edbMessageOffset);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
			}
			return suceess;
		}
		#endregion ProcessTask ends here
		#region ProcessCalendar
		/// <summary>
		/// Appointment counterpart of processJournal that also skips items with out-of-range dates
		/// and writes an ICS file when EML output is on.
		/// </summary>
		private bool processCalendar(EdbFolder p_edbFolder, object[] p_itemArray)
		{
			bool suceess = false;
			TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = null;
			EdbMessageOffset edbMessageOffset = null;
			ArrayList attachmentOffsetList = null;
			try
			{
				suceess = p_edbFolder.GetCalendar(p_itemArray, out genericMessageItem, out edbMessageOffset, out attachmentOffsetList);
				if (suceess == true)
				{
					if (this.m_appVariables.isStopEventRaised)
						return false;
					//Skip Calandar items with invalid start date and end date
					TORTEZA.SysMessagingItems.AppointmentItem calObj = genericMessageItem as TORTEZA.SysMessagingItems.AppointmentItem;
					if (calObj != null)
					{
						// A start or end in year 1 or 9999 skips the item without raising it, yet
						// returns true, so readFolderMessages still counts it. The
						// non-short-circuit | evaluates all four tests.
						if (calObj.Start.Year == 1 | calObj.End.Year == 1 | calObj.End.Year == 9999 | calObj.Start.Year == 9999)//checking end==9999 because of bug in restoring .ics file
							return true;
					}

					if ((genericMessageItem != null))
						checkEmbededAttachment(ref genericMessageItem);
					// The ICS file is written after embedded attachments are unwrapped and before
					// the attachments and the item are raised.
					if (((m_appVariables.m_generateEmlFile) && (calObj != null)))
					{
						SysReader2Helper.SysReader2CommanMethods objHelper = new SysReader2Helper.SysReader2CommanMethods();
						objHelper.CreateIcsFile(ref calObj, this.m_strDestFolderPath);
						objHelper = null;
					}
					if ((attachmentOffsetList != null))
					{
						raiseAttachmentEventObj(genericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), attachmentOffsetList, IPMClassType.ipmAppointment, m_AttachFilter);
					}
					if (this.m_appVariables.isStopEventRaised)
						return false;
					raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, genericMessageItem, edbMessageOffset);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
			}
			return suceess;
		}
		#endregion ProcessCalendar ends here
		#region ProcessContact
		/// <summary>
		/// Contact counterpart of processJournal using GetContact and the contact class type.
		/// </summary>
		private bool processContact(EdbFolder p_edbFolder, object[] p_itemArray)
		{
			bool suceess = false;
			TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = null;
			EdbMessageOffset edbMessageOffset = null;
			ArrayList arcontactAttachmentOffset = null;
			try
			{
				suceess = p_edbFolder.GetContact(p_itemArray, out genericMessageItem, out edbMessageOffset, out arcontactAttachmentOffset);
				if (suceess == true)
				{
					if (this.m_appVariables.isStopEventRaised)
						return false;
					if ((genericMessageItem != null))
						checkEmbededAttachment(ref genericMessageItem);
					if ((arcontactAttachmentOffset != null))
					{
						raiseAttachmentEventObj(genericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), arcontactAttachmentOffset, IPMClassType.ipmContact, m_AttachFilter);
					}
					if (this.m_appVariables.isStopEventRaised)
						return false;
					raiseGenericMsgEvent(p_edbFolder, p_itemArray, string.Empty, genericMessageItem, edbMessageOffset);
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			finally
			{
			}
			return suceess;
		}
		#endregion ProcessContact ends here
		#region ProcessMail
		/// <summary>
		/// Builds a mail from a row and raises its attachments and then the mail itself; the EML
		/// path, set only when EML output is on, is handed to raiseEmailEvent, which writes the
		/// file. Returns true only when an item was built and raised; any exception returns false
		/// without logging.
		/// </summary>
		private bool processMail(EdbFolder p_edbFolder, object[] p_itemArray)
		{
			string l_emlFilePath = string.Empty;
			TORTEZA.SysMessagingItems.GenericMessageItem genericMessageItem = null;
			EdbMessageOffset edbMessageOffset = null;
			ArrayList mesgAttachmentOffset = null;
			bool bSuccess = false;

			try
			{
				if (p_edbFolder.GetMessageAsObject(p_itemArray, true, out genericMessageItem, out edbMessageOffset, out mesgAttachmentOffset))
				{
					if ((genericMessageItem) != null)
					{
						// For reader id g and row id 42 under D:\out the path is
						// "D:\out\g_42.eml".
						if (m_appVariables.m_generateEmlFile)
							l_emlFilePath = m_strDestFolderPath + "\\" + this.m_ReaderGuid.ToString() + "_" + p_itemArray[0].ToString() + ".eml";
						if (m_appVariables.isStopEventRaised)
							return false;
						if ((genericMessageItem != null))
							checkEmbededAttachment(ref genericMessageItem);
						if ((mesgAttachmentOffset != null))
						{
							raiseAttachmentEvent(ref genericMessageItem, p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), mesgAttachmentOffset, m_AttachFilter);
						}
						if (m_appVariables.isStopEventRaised)
							return false;
						raiseGenericMsgEvent(p_edbFolder, p_itemArray, l_emlFilePath, genericMessageItem, edbMessageOffset);
						bSuccess = true;
					}
					else
						bSuccess = false;
				}
				else
					bSuccess = false;
			}
			catch 
			{
				bSuccess = false;
			}
			finally
			{
				l_emlFilePath = null;
				genericMessageItem = null;
			}
			return bSuccess;
		}
		#endregion ProcessMail ends here
		#region raisegenericMsgEvent
		/// <summary>
		/// Dispatches the built item to the matching raise method by its exact runtime type name in
		/// upper case, then records its offset under the row id in m_masterMessageOffsetHash so
		/// later GetX calls can reload it. A type outside the six names raises nothing but is still
		/// recorded; a null item throws before recording and is logged.
		/// </summary>
		private void raiseGenericMsgEvent(EdbFolder p_edbFolder, object[] p_itemArray, string f_emlFilePath, TORTEZA.SysMessagingItems.GenericMessageItem f_genericMessageItem, EdbMessageOffset f_edbMessageOffset)
		{
			try
			{

				switch (f_genericMessageItem.GetType().ToString().ToUpper())
				{
					case "TORTEZA.SYSMESSAGINGITEMS.MAIL":
						TORTEZA.SysMessagingItems.Mail emailItem = f_genericMessageItem as TORTEZA.SysMessagingItems.Mail;
						if ((emailItem != null))
							raiseEmailEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), emailItem, f_emlFilePath, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
						break;
					case "TORTEZA.SYSMESSAGINGITEMS.APPOINTMENTITEM":
						TORTEZA.SysMessagingItems.AppointmentItem CalItem = f_genericMessageItem as TORTEZA.SysMessagingItems.AppointmentItem;
						raiseCalendarEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), CalItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
						break;
					case "TORTEZA.SYSMESSAGINGITEMS.CONTACTITEM":
						TORTEZA.SysMessagingItems.ContactItem ContactItem = f_genericMessageItem as TORTEZA.SysMessagingItems.ContactItem;
						raiseContactEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), ContactItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
						break;
					case "TORTEZA.SYSMESSAGINGITEMS.TASKITEM":
						TORTEZA.SysMessagingItems.TaskItem taskItem = f_genericMessageItem as TORTEZA.SysMessagingItems.TaskItem;
						raiseTaskEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), taskItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
						break;
					case "TORTEZA.SYSMESSAGINGITEMS.JOURNALITEM":
						TORTEZA.SysMessagingItems.JournalItem JournalItem = f_genericMessageItem as TORTEZA.SysMessagingItems.JournalItem;
						raiseJournalEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), JournalItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
						break;
					case "TORTEZA.SYSMESSAGINGITEMS.NOTEITEM":
						TORTEZA.SysMessagingItems.NoteItem objNoteItem = f_genericMessageItem as TORTEZA.SysMessagingItems.NoteItem;
						raiseNoteEvent(p_edbFolder.strMailboxId, p_edbFolder.strFolderID, p_itemArray[0].ToString(), objNoteItem, p_edbFolder.FolderPath, p_edbFolder.strContainerClass);
						break;
				}
				// An earlier offset under the same id is overwritten, so the last row read for an
				// id wins.
				m_masterMessageOffsetHash[p_itemArray[0].ToString()] = f_edbMessageOffset;
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raisegenericMsgEvent ends here
		#region processEmbededAttachment
		/// <summary>
		/// Sums attachment sizes recursively while unwrapping embedded messages. Each embedded one
		/// must still be an EmailItemWorker: its offset goes into m_embededAttachmentOffset and the
		/// wrapper is replaced by its Mail, whose Size is added before its own attachments. Plain
		/// attachments add their byte count, so 100- and 200-byte files plus an embedded mail of
		/// Size 1000 holding a 50-byte file give 1350.
		/// </summary>
		private int processEmbededAttachment(TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericItem, int p_attachmentSize)
		{
			try
			{
				if ((p_oGenericItem.Attachments != null))
				{
					for (int cnt = 0; cnt <= p_oGenericItem.Attachments.Count - 1; cnt++)
					{
						TORTEZA.SysMessagingItems.Attachment objAttachment = (TORTEZA.SysMessagingItems.Attachment)p_oGenericItem.Attachments[cnt];
						if ((objAttachment != null))
						{
							if (objAttachment.IsEmbeded)
							{
								m_embededAttachmentOffset[objAttachment.Attachment_ID.m_strAttachmentID] = ((EmailItemWorker)objAttachment.EmbeddedMessage).m_edbMessageOffset;
								objAttachment.EmbeddedMessage = ((EmailItemWorker)objAttachment.EmbeddedMessage).m_oMail;
								TORTEZA.SysMessagingItems.Mail EmbeddedMail = (TORTEZA.SysMessagingItems.Mail)objAttachment.EmbeddedMessage;
								p_attachmentSize = p_attachmentSize + EmbeddedMail.Size;
								p_attachmentSize = processEmbededAttachment(EmbeddedMail, p_attachmentSize);
							}
							else
							{
								if (objAttachment.AsArray != null)
									p_attachmentSize = p_attachmentSize + objAttachment.AsArray.Length;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			return p_attachmentSize;
		}
		#endregion processEmbededAttachment ends here
		#region checkEmbededAttachment
		/// <summary>
		/// Starts a fresh embedded-offset table for one message and returns the total from
		/// processEmbededAttachment. Because the table is replaced on every call, a message's
		/// attachments must be raised before the next message is checked.
		/// </summary>
		private int checkEmbededAttachment(ref TORTEZA.SysMessagingItems.GenericMessageItem p_oGenericMsgItem)
		{
			int attachmentSize = 0;
			try
			{
				m_embededAttachmentOffset = new Hashtable();
				attachmentSize = processEmbededAttachment(p_oGenericMsgItem, attachmentSize);
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
			return attachmentSize;
		}
		#endregion checkEmbededAttachment ends here
		#region raiseAttachmentevents
		/// <summary>
		/// Raises each attachment of a mail after giving it a full id of reader, mailbox, folder,
		/// mail and attachment, setting ".eml" as the extension of embedded ones and the file size
		/// of plain ones, and applying the filter. Embedded attachments take their offset from
		/// m_embededAttachmentOffset and the supplied list adds offsets for plain ones; an entry
		/// already in the master table is kept in both cases.
		/// </summary>
		private void raiseAttachmentEvent(ref TORTEZA.SysMessagingItems.GenericMessageItem p_genericItem, string p_mailBoxId, string p_folderId, string p_mailId, ArrayList p_attachOffsetList, TORTEZA.MailExaminerCommon.AttachFilterOptions p_oAttachFilter)
		{
			try
			{
				TORTEZA.SysMessagingItems.Mail objMail = null;
				if ((p_genericItem.Attachments != null))
				{
					for (int cntr = 0; cntr <= p_genericItem.Attachments.Count - 1; cntr++)
					{
						if (this.m_appVariables.isStopEventRaised)
							break;
						if (((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).IsEmbeded)
						{
							objMail = (TORTEZA.SysMessagingItems.Mail)((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).EmbeddedMessage;
							if (!m_masterAttachmentOffsetHash.ContainsKey(((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID))
								m_masterAttachmentOffsetHash[((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID];
						}
						string strAttachmentId = ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID;
						((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Attachment_ID = new TORTEZA.SysMessagingItems.AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, strAttachmentId);
						if (((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).IsEmbeded)
							((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Extension = ".eml";
						else
						{
							if ((((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).AsArray != null))
							{
								((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).FileSize = ((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).AsArray.Length;
							}
						}

						//'Attachment Filtering
						if (p_oAttachFilter != null)
						{
							// ExcludeAll drops the bytes of every attachment; ExcludeSpecific
							// drops those whose extension appears in ExtToExclude as a
							// case-insensitive substring, so ".exe" is excluded by ".EXE;.BAT".
							// FileSize was set earlier, so a filtered attachment keeps its size,
							// and an ".eml" entry excludes embedded messages.
							if (p_oAttachFilter.ExcludeAll == true)
							{
								((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).AsArray = null;
							}
							if (p_oAttachFilter.ExcludeSpecific)
								if ((!string.IsNullOrEmpty(((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Extension) && p_oAttachFilter.ExtToExclude.ToLower().Contains(((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).Extension.ToLower())))
								{
									((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]).AsArray = null;
								}
						}

						if ((eGetAttachment != null))
							eGetAttachment((TORTEZA.SysMessagingItems.Attachment)p_genericItem.Attachments[cntr]);
					}
				}

				if ((p_attachOffsetList != null))
				{
					// The foreach casts each entry to AttachmentOffset, so the list must hold only
					// that type.
					foreach (AttachmentOffset attachOffset in p_attachOffsetList)
					{
						if (this.m_appVariables.isStopEventRaised)
							break;
						if (!m_masterAttachmentOffsetHash.ContainsKey(attachOffset.m_attachmentId))
							m_masterAttachmentOffsetHash[attachOffset.m_attachmentId] = attachOffset;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}

		/// <summary>
		/// Variant for non-mail items: the rebuilt id also carries the item class type, and
		/// attachments flagged as contact photos are never stripped by the filter.
		/// </summary>
		private void raiseAttachmentEventObj(TORTEZA.SysMessagingItems.GenericMessageItem p_GenericItem, string p_mailBoxId, string p_folderId, string p_mailId, ArrayList p_attachOffsetList, TORTEZA.SysMessagingItems.IPMClassType p_objType, TORTEZA.MailExaminerCommon.AttachFilterOptions p_oAttachFilter)
		{
			try
			{
				TORTEZA.SysMessagingItems.Mail objMail = null;
				if ((p_GenericItem.Attachments != null))
				{
					for (int cntr = 0; cntr <= p_GenericItem.Attachments.Count - 1; cntr++)
					{
						if (this.m_appVariables.isStopEventRaised)
							break;
						if (((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).IsEmbeded)
						{
							objMail = (TORTEZA.SysMessagingItems.Mail)((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).EmbeddedMessage;
							if (!m_masterAttachmentOffsetHash.ContainsKey(((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID))
								m_masterAttachmentOffsetHash[((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID] = m_embededAttachmentOffset[((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID];
						}
						string strAttachmentId = ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Attachment_ID.m_strAttachmentID;
						((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Attachment_ID = new TORTEZA.SysMessagingItems.AttachmentID(m_ReaderGuid.ToString(), p_mailBoxId, p_folderId, p_mailId, strAttachmentId, p_objType);
						if (((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).IsEmbeded)
							((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Extension = ".eml";
						else
						{
							if ((((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).AsArray != null))
							{
								((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).FileSize = ((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).AsArray.Length;
							}
						}

						//'Attachment Filtering
						if (p_oAttachFilter != null)
						{
							// The contact-photo check keeps a contact's picture even when all
							// attachments are excluded.
							if (((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).AttachmentContactPhoto == false)
							{
								if (p_oAttachFilter.ExcludeAll)
								{
									((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).AsArray = null;
								}
								if (p_oAttachFilter.ExcludeSpecific)
									if ((!string.IsNullOrEmpty(((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Extension) && p_oAttachFilter.ExtToExclude.ToLower().Contains(((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).Extension.ToLower())))
									{
										((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]).AsArray = null;
									}
							}
						}

						if ((eGetAttachment != null))
							eGetAttachment((TORTEZA.SysMessagingItems.Attachment)p_GenericItem.Attachments[cntr]);
					}
				}

				if ((p_attachOffsetList != null))
				{
					foreach (AttachmentOffset obj in p_attachOffsetList)
					{
						if (this.m_appVariables.isStopEventRaised)
							break;
						if (!m_masterAttachmentOffsetHash.ContainsKey(obj.m_attachmentId))
							m_masterAttachmentOffsetHash[obj.m_attachmentId] = obj;
					}
				}
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
			}
		}
		#endregion raiseAttachmentevents ends here
		#region StopProcess
		/// <summary>
		/// Raises the stop flag that the scan and read loops poll, then returns true at once;
		/// running work ends at its next check of the flag.
		/// </summary>
		public bool StopProcess()
		{
			raiseStopEvent(true);
			return true;
		}
		/// <summary>
		/// Clears the stop flag so a stopped reader can scan or read again.
		/// </summary>
		public void Reset()
		{
			raiseStopEvent(false);
		}
		/// <summary>
		/// Writes the flag into the shared variables; a failure is logged and the method returns.
		/// </summary>
		internal void raiseStopEvent(bool p_raiseEvent)
		{

			try
			{
				this.m_appVariables.isStopEventRaised = p_raiseEvent;
			}
			catch (Exception ex)
			{
				log.Error(ex.Message);
				log.Error(ex.StackTrace.ToString());
				return;
			}
		}
		#endregion StopProcess ends here
		#endregion Startup Scan Methods
		#region "logger public"
		/// <summary>
		/// Static logger named "EDB Engine".
		/// </summary>
		internal static log4net.ILog m_objLogFile = log4net.LogManager.GetLogger("EDB Engine");
		/// <summary>
		/// Logging in this class goes through ObjectHolder's logger.
		/// </summary>
		private static log4net.ILog log
		{
			get { return ObjectHolder.m_objLogFile; }
		}
		#endregion

		/// <summary>
		/// Raised per appointment by raiseCalendarEvent during scans and by GetCalendarList.
		/// </summary>
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event TORTEZA.Reader.Reader2.CalendarFound eventCalendarFound;
		/// <summary>
		/// Raised per contact by raiseContactEvent during scans and by GetContactList.
		/// </summary>
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event TORTEZA.Reader.Reader2.ContactFound eventContactFound;
		/// <summary>
		/// Raised per task by raiseTaskEvent during scans and by GetTaskList.
		/// </summary>
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event TORTEZA.Reader.Reader2.TaskFound eventTaskFound;
		/// <summary>
		/// Raised per sticky note by raiseNoteEvent during scans and by GetNoteList.
		/// </summary>
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event TORTEZA.Reader.Reader2.NoteFound eventNoteFound;
		/// <summary>
		/// Raised per journal item by raiseJournalEvent during scans and by GetJournalList.
		/// </summary>
		[field: System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		public event TORTEZA.Reader.Reader2.JournalFound eventJournalFound;
		/// <summary>
		/// Single journal read; null means not found, stopped, not built or failed, since anything
		/// thrown is swallowed.
		/// </summary>
		public JournalItem GetJournal(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, JournalID p_objJournalID)
		{
			JournalItem objJournal = null;
			try
			{
				objJournal = readJournal(p_objJournalID, p_objGetParams);
				return objJournal;
			}
			catch 
			{
			}
			finally
			{
			}
			return objJournal;
		}

		/// <summary>
		/// Single sticky-note read through readNote; anything thrown is swallowed and null
		/// returned.
		/// </summary>
		public NoteItem GetNote(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, NoteID p_objNoteID)
		{
			NoteItem objNoteItem = null;
			try
			{
				objNoteItem = readNote(p_objNoteID, p_objGetParams);
				return objNoteItem;
			}
			catch 
			{
			}
			finally
			{
			}
			return objNoteItem;
		}

		/// <summary>
		/// Single contact read through readContact; anything thrown is swallowed and null returned.
		/// </summary>
		public ContactItem GetContact(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, ContactID p_objContactID)
		{
			ContactItem objContact = null;
			try
			{
				objContact = readContact(p_objContactID, p_objGetParams);
				return objContact;
			}
			catch 
			{
			}
			finally
			{
			}
		   
			return objContact;
		}
		/// <summary>
		/// Single appointment read; in EML mode this also writes the ICS file.
		/// </summary>
		public AppointmentItem GetCalendar(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, AppointmentID p_objCalendarID)
		{
			AppointmentItem objCalendarItem = null;
			try
			{
				objCalendarItem = readCalendar(p_objCalendarID, p_objGetParams);
			}
			catch 
			{
			}
			return objCalendarItem;
		}
		/// <summary>
		/// With parameters, EML is written only in EML mode, and the parameters' object and
		/// attachment filters apply.
		/// </summary>
		public TORTEZA.SysMessagingItems.Mail GetMail(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, MailID p_objMailId)
		{
			TORTEZA.SysMessagingItems.Mail objMailItem = null;
			try
			{
				objMailItem = readMail(p_objMailId, p_objGetParams);
			}
			catch 
			{
			}
			return objMailItem;
		}
		/// <summary>
		/// Reads each contact and raises eventContactFound, returning the count raised; items that
		/// come back null are skipped, and a null array ends in the empty catch with 0.
		/// </summary>
		public uint GetContactList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, ContactID[] p_objContactIDs)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.ContactItem objItem = null;
			try
			{
				foreach (TORTEZA.SysMessagingItems.ContactID contactID in p_objContactIDs)
				{
					objItem = readContact(contactID, p_objGetParams);
					if (((objItem != null)))
					{
						if (((eventContactFound != null)))
						{
							eventContactFound(objItem);
							uiMesgCnt += 1;
						}
					}
				}
			}
			catch 
			{
			}
			return uiMesgCnt;
		}
		/// <summary>
		/// Appointment list read; ids left null by a stop in processMsgCalendar read back as null
		/// and are skipped.
		/// </summary>
		public uint GetCalendarList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.AppointmentItem objItem = null;
			try
			{
				foreach (TORTEZA.SysMessagingItems.AppointmentID calendarID in p_objCalendarIDs)
				{
					objItem = readCalendar(calendarID, p_objGetParams);
					if (((objItem != null)))
					{
						if (((eventCalendarFound != null)))
						{
							eventCalendarFound(objItem);
							uiMesgCnt += 1;
						}
					}
				}
			}
			catch 
			{
			}
			return uiMesgCnt;
		}

		/// <summary>
		/// Sticky-note list read; a note is counted only when it was read and eventNoteFound has a
		/// listener.
		/// </summary>
		public uint GetNoteList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, NoteID[] p_objNotesIDs)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.NoteItem objItem = null;
			try
			{
				foreach (TORTEZA.SysMessagingItems.NoteID noteID in p_objNotesIDs)
				{
					objItem = readNote(noteID, p_objGetParams);
					if (((objItem != null)))
					{
						if (((eventNoteFound != null)))
						{
							eventNoteFound(objItem);
							uiMesgCnt += 1;
						}
					}
				}
			}
			catch 
			{
			}
			return uiMesgCnt;
		}

		/// <summary>
		/// Task list read; tasks dropped by the object filter come back null and are not counted.
		/// </summary>
		public uint GetTaskList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TaskID[] p_objTaskIDs)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.TaskItem objItem = null;
			try
			{
				foreach (TORTEZA.SysMessagingItems.TaskID objTaskId in p_objTaskIDs)
				{
					objItem = readTask(objTaskId, p_objGetParams);
					if (((objItem != null)))
					{
						if (((eventTaskFound != null)))
						{
							eventTaskFound(objItem);
							uiMesgCnt += 1;
						}
					}
				}
			}
			catch 
			{
			}
			return uiMesgCnt;
		}

		/// <summary>
		/// Journal list read; the stop flag is not checked here, but readJournal returns null once
		/// it is up, so later ids raise nothing.
		/// </summary>
		public uint GetJournalList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, JournalID[] p_objJournalIDs)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.JournalItem objItem = null;
			try
			{
				foreach (TORTEZA.SysMessagingItems.JournalID objJournalId in p_objJournalIDs)
				{
					objItem = readJournal(objJournalId, p_objGetParams);
					if (((objItem != null)))
					{
						if (((eventJournalFound != null)))
						{
							eventJournalFound(objItem);
							uiMesgCnt += 1;
						}
					}
				}
			}
			catch 
			{
			}
			return uiMesgCnt;
		}
		/// <summary>
		/// Distribution lists are rejected with NotSupportedException, as is the list variant
		/// below.
		/// </summary>
		public TORTEZA.SysMessagingItems.DistListItem GetDistributionList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.DistributionListID p_objDistributionListID)
		{
			throw new System.NotSupportedException("Distribution lists are not supported by this reader.");
		}
		public uint GetDistributionItemsList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, TORTEZA.SysMessagingItems.DistributionListID[] p_objMailId)
		{
			throw new System.NotSupportedException("Distribution lists are not supported by this reader.");
		}

		/// <summary>
		/// Filtered list read used by processMsgMail when parameters are given; once the stop flag
		/// is up, the mail just read is not raised and the loop ends.
		/// </summary>
		public uint GetMailList(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, MailID[] p_objMailId)
		{
			uint uiMesgCnt = 0;
			TORTEZA.SysMessagingItems.Mail objMail = null;
			try
			{
				foreach (TORTEZA.SysMessagingItems.MailID pOutlookMailID in p_objMailId)
				{
					objMail = GetMail(p_objGetParams, pOutlookMailID);
					if (m_appVariables.isStopEventRaised)
						break;
					if ((objMail != null))
					{
						if ((this.eGetMail != null))
						{
							this.eGetMail(objMail);
							uiMesgCnt += 1;
						}
					}
				}
			}
			catch 
			{

			}
			return uiMesgCnt;
		}

		/// <summary>
		/// Processes a folder's items with parameters, so their EML mode and filters reach
		/// getFolder and the readers.
		/// </summary>
		public uint GetFolderItems(TORTEZA.MailExaminerCommon.GetParams p_objGetParams, FolderID p_objFolderIds)
		{
			uint MesgCount = 0;
			MesgCount = processFolderItems(p_objFolderIds, p_objGetParams);
			return MesgCount;
		}
	}
}

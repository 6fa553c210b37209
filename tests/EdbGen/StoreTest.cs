using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA.SysMessagingItems;
using Xunit;

namespace Tests.EdbGen
{
	/// <summary>Base of the tests that read generated stores: the reader key the start passes, a temporary folder per test, and a read as the start's edb command does it.</summary>
	public abstract class StoreTest : IDisposable
	{
		protected const string c_strReaderKey = "{01B5D572-D8B6-4ae0-95A2-01AA812F54B4}";
		protected readonly string m_strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		protected readonly GetParams m_objGetParams = new GetParams { AttachFilter = new AttachFilterOptions(), EnumMode = Mode.Object };

		protected StoreTest()
		{
			Directory.CreateDirectory(m_strFolder);
		}

		public virtual void Dispose()
		{
			Directory.Delete(m_strFolder, true);
		}

		/// <summary>Runs a command of the start in this process: the lines it prints, then "exit" and the code it returns.</summary>
		internal static string[] RunStart(params string[] p_arrArgs)
		{
			TextWriter l_objOut = Console.Out;
			StringWriter l_objWriter = new StringWriter();
			Console.SetOut(l_objWriter);
			try
			{
				object l_objCode = typeof(EdbEngine.EDBFactory).Assembly.GetType("Start.Program").GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { p_arrArgs });
				return (l_objWriter + "exit " + l_objCode).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
			}
			finally
			{
				Console.SetOut(l_objOut);
			}
		}

		/// <summary>The reader, the mailboxes and folders it reported and the items and attachments, in order.</summary>
		protected class StoreEvents
		{
			public IReader2 Reader;
			public readonly List<string> Mailboxes = new List<string>(), Folders = new List<string>();
			public readonly List<object> Items = new List<object>();
		}

		/// <summary>Opens the store (with the type given, else by its header), scans it and reads every folder reported.</summary>
		protected StoreEvents ReadStore(string p_strPath, string p_strType = null)
		{
			EdbEngine.EDBFactory l_objFactory = new EdbEngine.EDBFactory();
			IReader l_objReader = p_strType == null ? l_objFactory.CreateInstance(p_strPath, m_strFolder, c_strReaderKey) : l_objFactory.CreateInstance(p_strPath, m_strFolder, p_strType, c_strReaderKey);
			StoreEvents l_objEvents = new StoreEvents { Reader = (IReader2)l_objReader };
			List<FolderID> l_lstFolderIds = new List<FolderID>();
			l_objReader.eGetMailbox += m => l_objEvents.Mailboxes.Add(((Mailbox)m).m_strMailboxName);
			l_objReader.eGetFolder += f => { l_lstFolderIds.Add(((Folder)f).m_objFolderID); l_objEvents.Folders.Add(((Folder)f).m_folderPath + "|" + ((Folder)f).m_objFolderID.m_FolderType); };
			l_objReader.eGetMail += l_objEvents.Items.Add;
			l_objReader.eGetAttachment += l_objEvents.Items.Add;
			l_objEvents.Reader.eventContactFound += l_objEvents.Items.Add;
			l_objEvents.Reader.eventCalendarFound += l_objEvents.Items.Add;
			Assert.True(l_objReader.Scan(new ScanParams(ScanType.QuickScan, 1, Mode.Object, new CheckItemType { bChkAll = true }, m_objGetParams)));
			foreach (FolderID l_objFolderID in l_lstFolderIds)
				l_objEvents.Reader.GetFolderItems(m_objGetParams, l_objFolderID);
			return l_objEvents;
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Tests.EdbGen
{
	/// <summary>One item of a generated store: its folder, its message class and its Msg columns (view-table columns are taken from them).</summary>
	internal class ItemSpec
	{
		public string Folder, Class, Subject;
		public object[] Columns;
	}

	/// <summary>
	/// Exchange 2003 private store with one folder of each item kind (IPF.Contact, IPF.Appointment, IPF.Task,
	/// IPF.StickyNote, IPF.Journal) and two items in each, in the columns the 4 KB readers take (EdbContact,
	/// EdbCalendar SetMessageTableFields_2003, EdbTask, EdbNote, EdbJounal); and a public-folder store (no Mailbox
	/// table) with the IPM and non-IPM subtrees and a mail folder under each.
	/// </summary>
	internal static class Edb2003ItemsStore
	{
		public static readonly string[][] Folders =
		{
			new[] { "Contacts", "IPF.Contact" }, new[] { "Calendar", "IPF.Appointment" }, new[] { "Tasks", "IPF.Task" },
			new[] { "Notes", "IPF.StickyNote" }, new[] { "Journal", "IPF.Journal" },
		};

		/// <summary>Weekly on Monday and Wednesday, every week from 2024-01-08, ten occurrences (last 2024-02-07), 09:00 to 10:00.</summary>
		public static readonly byte[] WeeklyRecurrence = Recurrence(0x200B, 1, 1, 0x0A, 0, 0x2022, 10, new DateTime(2024, 1, 8), new DateTime(2024, 2, 7), 540, 600);

		public static readonly ItemSpec[] Items =
		{
			new ItemSpec { Folder = "Contacts", Class = "IPM.Contact", Subject = "Bob Baker", Columns = new object[] {
				"S3a06", "Bob", "S3a11", "Baker", "S801f", "bob.baker@example.com", "S3a08", "+1 555 0100", "S3a1c", "+1 555 0101" } },
			new ItemSpec { Folder = "Contacts", Class = "IPM.Contact", Subject = "Carol Clark", Columns = new object[] {
				"S3a06", "Carol", "S3a11", "Clark", "S801f", "carol@example.com", "S3a09", "+44 20 7946 0000" } },
			new ItemSpec { Folder = "Calendar", Class = "IPM.Appointment", Subject = "Weekly team meeting", Columns = new object[] {
				"T10c3", Time(2024, 1, 8, 9, 0), "T10c4", Time(2024, 1, 8, 10, 0), "S810c", "Room 4", "N8136", WeeklyRecurrence } },
			new ItemSpec { Folder = "Calendar", Class = "IPM.Appointment", Subject = "Dentist", Columns = new object[] {
				"T10c3", Time(2024, 2, 14, 15, 30), "T10c4", Time(2024, 2, 14, 16, 15), "S810c", "Main Street 12" } },
			new ItemSpec { Folder = "Tasks", Class = "IPM.Task", Subject = "Prepare budget", Columns = new object[] {
				"T811f", Time(2024, 3, 1, 0, 0), "L8120", 1, "D8121", BitConverter.DoubleToInt64Bits(0.25) } },
			new ItemSpec { Folder = "Tasks", Class = "IPM.Task", Subject = "Book flights", Columns = new object[] {
				"T811f", Time(2024, 2, 20, 0, 0), "L8120", 2, "D8121", BitConverter.DoubleToInt64Bits(1.0) } },
			new ItemSpec { Folder = "Notes", Class = "IPM.StickyNote", Subject = "Call the printer service", Columns = new object[] {
				"L8223", 3, "S1000", "Call the printer service on Monday" } },
			new ItemSpec { Folder = "Notes", Class = "IPM.StickyNote", Subject = "Wi-Fi code", Columns = new object[] {
				"L8223", 1, "S1000", "Wi-Fi code: 4711-2024" } },
			new ItemSpec { Folder = "Journal", Class = "IPM.Activity", Subject = "Phone call with Bob", Columns = new object[] {
				"S829e", "Phone call", "T8199", Time(2024, 1, 15, 14, 0), "L8227", 25 } },
			new ItemSpec { Folder = "Journal", Class = "IPM.Activity", Subject = "Budget meeting", Columns = new object[] {
				"S829e", "Meeting", "T8199", Time(2024, 1, 16, 10, 30), "L8227", 60 } },
		};

		/// <summary>A local time as the FILETIME the store keeps (the reader gives it back in local time).</summary>
		public static long Time(int p_iYear, int p_iMonth, int p_iDay, int p_iHour, int p_iMinute)
		{
			return new DateTime(p_iYear, p_iMonth, p_iDay, p_iHour, p_iMinute, 0, DateTimeKind.Local).ToFileTime();
		}

		private static byte[] Key(byte[] p_arrId)
		{
			return new byte[] { 0x7F }.Concat(p_arrId).Concat(new byte[] { 0x08 }).ToArray();
		}

		/// <summary>Writes the item store (the tables of Tables(), or those given) as DIR/items.edb and returns its path.</summary>
		public static string Write(string p_strDir, List<EseTable> p_lstTables = null)
		{
			string l_strPath = Path.Combine(p_strDir, "items.edb");
			new EseWriter(4096, 40).Write(l_strPath, p_lstTables ?? Tables());
			return l_strPath;
		}

		/// <summary>Mailbox, Folders, Msg and a view table per folder ("1-31" to "1-35").</summary>
		public static List<EseTable> Tables()
		{
			byte[] l_arrMailbox = Edb2003Store.Id(0x10);
			EseTable l_objMailbox = new EseTable("Mailbox").Col(1, "Q6764", JetType.Binary, 8).Col(128, "S3001", JetType.Text)
				.Row(Key(l_arrMailbox), "Q6764", l_arrMailbox, "S3001", Edb2003Store.MailboxName);
			EseTable l_objFolders = new EseTable("Folders").Col(1, "Q6748", JetType.Binary, 8).Col(2, "Q6749", JetType.Binary, 8)
				.Col(3, "Q6764", JetType.Binary, 8).Col(128, "S3001", JetType.Text).Col(256, "S3613", JetType.Text);
			EseTable l_objMsg = new EseTable("Msg").Col(1, "N67b0", JetType.Binary, 8).Col(2, "Q6748", JetType.Binary, 8);
			string[] l_arrText = { "S1a", "Se1d", "S3a06", "S3a11", "S801f", "S3a08", "S3a1c", "S3a09", "S810c", "S829e" };
			string[] l_arrTime = { "T10c3", "T10c4", "T811f", "T8199" };
			int l_iColumn = 256;
			foreach (string l_strName in l_arrText)
				l_objMsg.Col(l_iColumn++, l_strName, JetType.Text);
			foreach (string l_strName in l_arrTime)
				l_objMsg.Col(l_iColumn++, l_strName, JetType.Currency);
			l_objMsg.Col(l_iColumn++, "N8136", JetType.LongBinary).Col(l_iColumn++, "L8120", JetType.Long).Col(l_iColumn++, "D8121", JetType.IEEEDouble)
				.Col(l_iColumn++, "L8223", JetType.Long).Col(l_iColumn++, "S1000", JetType.LongText).Col(l_iColumn++, "L8227", JetType.Long);
			List<EseTable> l_lstTables = new List<EseTable> { l_objMailbox, l_objFolders, l_objMsg };

			int l_iMessage = 0x300;
			for (int l_iFolder = 0; l_iFolder < Folders.Length; l_iFolder++)
			{
				byte[] l_arrFolder = Edb2003Store.Id(0x31 + l_iFolder);
				l_objFolders.Row(Key(l_arrFolder), "Q6748", l_arrFolder, "Q6749", l_arrMailbox, "Q6764", l_arrMailbox, "S3001", Folders[l_iFolder][0], "S3613", Folders[l_iFolder][1]);
				EseTable l_objView = new EseTable("1-" + (0x31 + l_iFolder).ToString("X")).Col(1, "Q6748", JetType.Binary, 8).Col(2, "N67b0", JetType.Binary, 8)
					.Col(128, "Se1d", JetType.Text).Col(256, "S1a", JetType.Text);
				l_lstTables.Add(l_objView);
				foreach (ItemSpec l_objItem in Items.Where(i => i.Folder == Folders[l_iFolder][0]))
				{
					byte[] l_arrIndex = Edb2003Store.Id(++l_iMessage);
					l_objView.Row(Key(l_arrIndex), "Q6748", l_arrFolder, "N67b0", l_arrIndex, "Se1d", l_objItem.Subject, "S1a", l_objItem.Class);
					l_objMsg.Row(Key(l_arrIndex), new object[] { "N67b0", l_arrIndex, "Q6748", l_arrFolder, "S1a", l_objItem.Class, "Se1d", l_objItem.Subject }.Concat(l_objItem.Columns).ToArray());
				}
			}
			return l_lstTables;
		}

		/// <summary>
		/// [MS-OXOCAL] AppointmentRecurrencePattern: versions, frequency, pattern type, calendar type, first date time,
		/// period, sliding flag, the pattern's own value (day mask of a weekly pattern), end type, occurrence count, first
		/// day of week, no deleted or modified instances, start and end date (minutes since 1601), then the appointment
		/// part: versions, start and end offset (minutes after midnight), no exceptions.
		/// </summary>
		public static byte[] Recurrence(int p_iFrequency, int p_iPatternType, int p_iPeriod, int p_iPatternValue, int p_iPatternValue2, int p_iEndType, int p_iCount, DateTime p_dtStart, DateTime p_dtEnd, int p_iStartOffset, int p_iEndOffset)
		{
			MemoryStream l_objData = new MemoryStream();
			BinaryWriter l_objWriter = new BinaryWriter(l_objData);
			int l_iStart = (int)(p_dtStart - new DateTime(1601, 1, 1)).TotalMinutes, l_iEnd = (int)(p_dtEnd - new DateTime(1601, 1, 1)).TotalMinutes;
			l_objWriter.Write((short)0x3004);
			l_objWriter.Write((short)0x3004);
			l_objWriter.Write((short)p_iFrequency);
			l_objWriter.Write((short)p_iPatternType);
			l_objWriter.Write((short)0);
			l_objWriter.Write(p_iPatternType == 0 ? l_iStart % p_iPeriod : l_iStart % (p_iPeriod * 10080));
			l_objWriter.Write(p_iPeriod);
			l_objWriter.Write(0);
			if (p_iPatternType != 0)
				l_objWriter.Write(p_iPatternValue);
			if (p_iPatternType == 3)
				l_objWriter.Write(p_iPatternValue2);
			l_objWriter.Write(p_iEndType);
			l_objWriter.Write(p_iCount);
			l_objWriter.Write(0);
			l_objWriter.Write(0);
			l_objWriter.Write(0);
			l_objWriter.Write(l_iStart);
			l_objWriter.Write(l_iEnd);
			l_objWriter.Write(0x3006);
			l_objWriter.Write(0x3009);
			l_objWriter.Write(p_iStartOffset);
			l_objWriter.Write(p_iEndOffset);
			l_objWriter.Write((short)0);
			l_objWriter.Write(0);
			l_objWriter.Write(0);
			return l_objData.ToArray();
		}

		/// <summary>
		/// The public-folder store: the mail store of Edb2003Store without its Mailbox table, its Folders table holding
		/// the IPM subtree (0100000000000006) and the non-IPM subtree (0100000000000009) with one mail folder under each,
		/// and one mail in each folder. Written as DIR/pub1.edb.
		/// </summary>
		public static string WritePublic(string p_strDir)
		{
			List<EseTable> l_lstTables = Edb2003Store.Tables().Where(t => t.Name != "Mailbox").ToList();
			EseTable l_objFolders = l_lstTables.First(t => t.Name == "Folders");
			l_objFolders.Rows.Clear();
			byte[] l_arrRoot = Edb2003Store.Id(1), l_arrStore = Edb2003Store.Id(0x20);
			foreach (object[] l_arrFolder in PublicFolders)
			{
				byte[] l_arrId = Edb2003Store.Id((int)l_arrFolder[1]);
				l_objFolders.Row(Key(l_arrId), "Q6748", l_arrId, "Q6749", l_arrFolder[2] == null ? l_arrRoot : Edb2003Store.Id((int)l_arrFolder[2]), "Q6764", l_arrStore,
					"S3001", l_arrFolder[0], "S3613", l_arrFolder[3]);
			}
			EseTable l_objView = l_lstTables.First(t => t.Name == "1-21");
			l_objView.Rows.RemoveRange(1, l_objView.Rows.Count - 1);
			string l_strPath = Path.Combine(p_strDir, "pub1.edb");
			new EseWriter(4096, 40).Write(l_strPath, l_lstTables);
			return l_strPath;
		}

		/// <summary>Public folders: name, id, parent id (null: the root) and container class; the mail of Edb2003Store.Mails[0] lies in the first mail folder, that of Mails[2] in the second.</summary>
		public static readonly object[][] PublicFolders =
		{
			new object[] { "IPM_SUBTREE", 6, null, null }, new object[] { "NON_IPM_SUBTREE", 9, null, null },
			new object[] { "Announcements", 0x21, 6, "IPF.Note" }, new object[] { "Archive", 0x22, 9, "IPF.Note" },
		};
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests.EdbGen
{
	/// <summary>One contact of a generated contacts database, as the reader should give it back.</summary>
	internal class ContactSpec
	{
		public int RowId;
		public string FirstName, LastName, Email, Phone;

		public string FullName { get { return FirstName + " " + LastName; } }
	}

	/// <summary>One appointment of a generated calendar database (Recurrence empty for a single one).</summary>
	internal class AppointmentSpec
	{
		public int Id;
		public string Subject, Location, Recurrence;
		public DateTime Start, End;
	}

	/// <summary>
	/// The 8 KB-page databases (40-byte page headers) that Windows Live keeps beside its mail, read by Edb2007:
	/// a contacts database (table SimpleContact-v081111-0856-1203), a calendar database (Calendar, CalendarItem,
	/// RecurItem) and the Windows Mail folder store (table 00000015).
	/// </summary>
	internal static class WindowsLiveStores
	{
		public const string ContactTable = "SimpleContact-v081111-0856-1203";

		public static readonly ContactSpec[] Contacts =
		{
			new ContactSpec { RowId = 1, FirstName = "Bob", LastName = "Baker", Email = "bob.baker@example.com", Phone = "+44 20 7946 0018" },
			new ContactSpec { RowId = 2, FirstName = "Carol", LastName = "Clark", Email = "carol@example.com", Phone = "+1 555 0134" },
			new ContactSpec { RowId = 3, FirstName = "Dave", LastName = "Dunn", Email = "dave@example.org", Phone = "+49 30 901820" },
		};

		/// <summary>The second appointment repeats weekly: a CalendarItem row links it to its RecurItem row.</summary>
		public static readonly AppointmentSpec[] Appointments =
		{
			new AppointmentSpec { Id = 1, Subject = "Dentist", Location = "High Street 4", Start = new DateTime(2024, 3, 5, 9, 30, 0), End = new DateTime(2024, 3, 5, 10, 15, 0) },
			new AppointmentSpec { Id = 2, Subject = "Team meeting", Location = "Room 2.14", Start = new DateTime(2024, 3, 4, 14, 0, 0), End = new DateTime(2024, 3, 4, 15, 0, 0),
				Recurrence = "FREQ=WEEKLY;BYDAY=MO" },
		};

		/// <summary>Rows of the folder store: folder path and display name (the name ends in a NUL, as names written by the store do).</summary>
		public static readonly KeyValuePair<string, string>[] StoreFolders =
		{
			new KeyValuePair<string, string>(@"Local Folders\fol0001", "Inbox\0"),
			new KeyValuePair<string, string>(@"Local Folders\fol0002", "Sent items"),
			new KeyValuePair<string, string>(@"Local Folders\fol0002\fol0003", "Archive 2023"),
		};

		/// <summary>Writes the tables as an 8 KB-page database and returns its path.</summary>
		public static string WriteDatabase(string p_strPath, List<EseTable> p_lstTables)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(p_strPath));
			new EseWriter(8192, 40).Write(p_strPath, p_lstTables);
			return p_strPath;
		}

		/// <summary>Writes DIR/contacts.edb, DIR/calendar.edb and DIR/Mail.MSMessageStore (for the generator console).</summary>
		public static void Write(string p_strDir)
		{
			WriteDatabase(Path.Combine(p_strDir, "contacts.edb"), ContactTables());
			WriteDatabase(Path.Combine(p_strDir, "calendar.edb"), CalendarTables());
			WriteDatabase(Path.Combine(p_strDir, "Mail.MSMessageStore"), FolderStoreTables());
		}

		/// <summary>A row key: 7F and the big-endian id.</summary>
		public static byte[] Key(int p_iId)
		{
			return new byte[] { 0x7F }.Concat(EseWriter.BigEndian(p_iId, 4)).ToArray();
		}

		/// <summary>A date as the calendar keeps it: the bits of its OLE Automation value.</summary>
		public static long OleDate(DateTime p_dtValue)
		{
			return BitConverter.DoubleToInt64Bits(p_dtValue.ToOADate());
		}

		/// <summary>The contacts table: RowId, then the name parts, the e-mail address and the mobile number as text.</summary>
		public static List<EseTable> ContactTables()
		{
			EseTable l_objContacts = new EseTable(ContactTable).Col(1, "RowId", JetType.Long).Col(128, "FirstName", JetType.Text)
				.Col(129, "LastName", JetType.Text).Col(130, "HomeEmail", JetType.Text).Col(131, "MobilePhone", JetType.Text);
			foreach (ContactSpec l_objContact in Contacts)
				l_objContacts.Row(Key(l_objContact.RowId), "RowId", l_objContact.RowId, "FirstName", l_objContact.FirstName, "LastName", l_objContact.LastName,
					"HomeEmail", l_objContact.Email, "MobilePhone", l_objContact.Phone);
			return new List<EseTable> { l_objContacts };
		}

		/// <summary>
		/// Calendar: the appointments (Id; subject in Title and the location as UTF-16 bytes; start and end as OLE dates).
		/// CalendarItem: a row for the recurring appointment, its own Id and the appointment's in CalendarId, repeating
		/// the appointment's subject, location and start. RecurItem: the rules under the CalendarItem row's Id.
		/// </summary>
		public static List<EseTable> CalendarTables()
		{
			EseTable l_objCalendar = new EseTable("Calendar").Col(1, "Id", JetType.Long).Col(2, "StartTime", JetType.DateTime).Col(3, "EndTime", JetType.DateTime)
				.Col(128, "Title", JetType.Binary).Col(129, "Location", JetType.Binary);
			EseTable l_objItems = new EseTable("CalendarItem").Col(1, "Id", JetType.Long).Col(2, "CalendarId", JetType.Long).Col(3, "StartTime", JetType.DateTime)
				.Col(4, "EndTime", JetType.DateTime).Col(128, "Summary", JetType.Binary).Col(129, "Location", JetType.Binary);
			EseTable l_objRecur = new EseTable("RecurItem").Col(1, "Id", JetType.Long).Col(128, "RecurRules", JetType.Binary);
			int l_iItem = 100;
			foreach (AppointmentSpec l_objAppointment in Appointments)
			{
				byte[] l_arrSubject = Encoding.Unicode.GetBytes(l_objAppointment.Subject), l_arrLocation = Encoding.Unicode.GetBytes(l_objAppointment.Location);
				l_objCalendar.Row(Key(l_objAppointment.Id), "Id", l_objAppointment.Id, "StartTime", OleDate(l_objAppointment.Start), "EndTime", OleDate(l_objAppointment.End),
					"Title", l_arrSubject, "Location", l_arrLocation);
				if (l_objAppointment.Recurrence == null)
					continue;
				l_objItems.Row(Key(++l_iItem), "Id", l_iItem, "CalendarId", l_objAppointment.Id, "StartTime", OleDate(l_objAppointment.Start),
					"EndTime", OleDate(l_objAppointment.End), "Summary", l_arrSubject, "Location", l_arrLocation);
				l_objRecur.Row(Key(l_iItem), "Id", l_iItem, "RecurRules", Encoding.Unicode.GetBytes(l_objAppointment.Recurrence));
			}
			return new List<EseTable> { l_objCalendar, l_objItems, l_objRecur };
		}

		/// <summary>The folder store's table 00000015: a folder id, FLDCOL_PATH and FLDCOL_NAMEW as text.</summary>
		public static List<EseTable> FolderStoreTables()
		{
			EseTable l_objFolders = new EseTable("00000015").Col(1, "FLDCOL_ID", JetType.Long).Col(128, "FLDCOL_PATH", JetType.Text).Col(129, "FLDCOL_NAMEW", JetType.Text);
			for (int i = 0; i < StoreFolders.Length; i++)
				l_objFolders.Row(Key(i + 1), "FLDCOL_ID", i + 1, "FLDCOL_PATH", StoreFolders[i].Key, "FLDCOL_NAMEW", StoreFolders[i].Value);
			return new List<EseTable> { l_objFolders };
		}
	}
}

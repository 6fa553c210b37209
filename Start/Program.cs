using System;

namespace Start
{
	/// <summary>
	/// The start: typed commands that create the program's readers and views the way their host
	/// did, and print what their events report. Each command lives in a file of its own.
	/// </summary>
	internal static partial class Program
	{
		[STAThread]
		private static int Main(string[] args)
		{
			string strCommand = args.Length > 0 ? args[0] : string.Empty;
			switch (strCommand)
			{
				case "vmdk":
					return Vmdk(args);
				case "edb":
					return Edb(args);
				case "eml":
					return Eml(args);
				case "wlm":
					return Wlm(args);
				case "resume":
					return Resume(args);
				case "export-options":
					return ExportOptions(args);
				default:
					Console.Error.WriteLine("usage: Start.exe vmdk FOLDER OFFSET COUNT | eml FOLDER DEST [get] | wlm FOLDER DEST [CALENDAR_DIR [CONTACTS_DIR ...]] [get] | edb FILE DEST [TYPE] [advance] [eml] [get] [save SESSION] | resume SESSION DEST TYPE | export-options [PDF|EXCHANGE|Office365]");
					return 2;
			}
		}
	}
}

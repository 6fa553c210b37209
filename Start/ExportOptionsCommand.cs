using System;
using System.Windows.Forms;
using ExportModule;
using ExportModule.UserControls;

namespace Start
{
	internal static partial class Program
	{
		/// <summary>
		/// export-options [PDF|EXCHANGE|Office365]: a window holding the export option view of that
		/// kind, built from the settings file shipped beside the program, with an Export button
		/// that the user validation enables. Export prints the choices the options hold.
		/// </summary>
		private static int ExportOptions(string[] args)
		{
			Settings.ExportAs enumKind = Settings.ExportAs.PDF;
			if (args.Length > 1 && !Enum.TryParse(args[1], out enumKind))
			{
				Console.Error.WriteLine("usage: Start.exe export-options [PDF|EXCHANGE|Office365]");
				return 2;
			}
			Form objForm = new Form();
			objForm.Text = "Export options - " + enumKind;
			ExportOptionView objView = new ExportOptionView(enumKind);
			objView.Dock = DockStyle.Fill;
			Button objExport = new Button();
			objExport.Text = "Export";
			objExport.Dock = DockStyle.Bottom;
			objExport.Enabled = enumKind == Settings.ExportAs.PDF;
			objView.eEnableExportButon += blEnable => objExport.Enabled = blEnable;
			objExport.Click += (sender, e) =>
			{
				objView.SaveSettings();
				PrintChoices(objView);
				objForm.Close();
			};
			objForm.Controls.Add(objView);
			objForm.Controls.Add(objExport);
			objForm.ClientSize = new System.Drawing.Size(960, enumKind == Settings.ExportAs.Office365 ? 780 : 560);
			Application.Run(objForm);
			return 0;
		}

		private static void PrintChoices(ExportOptionView p_objView)
		{
			Console.WriteLine("date filter: " + Settings.GeneralSettings.m_bApplyDateFilter);
			for (int i = 0; i < Settings.GeneralSettings.FromDateRange.Count && i < Settings.GeneralSettings.ToDateRange.Count; i++)
				Console.WriteLine("date range: {0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Settings.GeneralSettings.FromDateRange[i], Settings.GeneralSettings.ToDateRange[i]);
			if (p_objView.m_objNamingConvention != null)
				Console.WriteLine("naming convention: {0}, delimiter: {1}", Settings.GeneralSettings.m_strNamingConvention, Settings.GeneralSettings.strDelimiter);
			PaperPreference objPaper = p_objView.m_objPaperPreference;
			if (objPaper != null)
				Console.WriteLine("paper: {0}, {1}, header '{2}', footer '{3}', font {4} {5}, colour {6}", objPaper.rdbLandscape.Checked ? "Landscape" : "Portrait",
					objPaper.cmBoxPageSize.SelectedItem, objPaper.sysTxtBxHeaderText.Text, objPaper.sysTxtBxFooterText.Text, objPaper.SysCmbBoxPdfFont.SelectedItem, objPaper.PageFontSize.Value, objPaper.cmbx_pdf_fontcolor.BackColor.Name);
			if (ExportOptionView.ExpAs != Settings.ExportAs.PDF)
				Console.WriteLine("user: {0} <{1}>", Settings.GeneralSettings.m_strSamAccountName, Settings.GeneralSettings.m_dtMailboxInfo.Rows[0]["User SMTP Address"]);
			if (ExportOptionView.ExpAs == Settings.ExportAs.Office365)
				Console.WriteLine("impersonation: {0}, admin valid: {1}", Settings.GeneralSettings.m_UseImpersonationO365, Settings.GeneralSettings.m_bIsvalidAdminCredentials);
		}
	}
}

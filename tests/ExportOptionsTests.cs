using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ExportModule;
using ExportModule.UserControls;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Drives the export option controls in a shown window (run under xvfb-run). Dialogs and
	/// message boxes they open are answered by a timer, so nothing waits for a person.
	/// </summary>
	public class ExportOptionsTests : IDisposable
	{
		private const string AppId = "7d1c2b3a-0000-4e5f-9a8b-1c2d3e4f5a6b";
		private const string SettingsXml = @"<ExportSettings>
<ExportOptions ExportAs='PDF'>
 <Control Name='DateRangeControl' BackColor='White' Font='Verdana' Value='False'/>
 <Control Name='NamingConvention' BackColor='240,248,255' Font='Segoe UI' ForeColor='MidnightBlue' Value='Date_Subject'/>
 <Control Name='PaperPreference' BackColor='White' Value='Legal'>
  <Setting Name='Landscape' Value='False'/><Setting Name='Portrait' Value='True'/><Setting Name='FontSize' Value='12'/>
  <Setting Name='FontColor' IsKnownColor='True' DisplayValue='Maroon' Value='0'/><Setting Name='Font' Value='Courier'/>
  <Setting Name='HeaderText' Value='Case 7'/><Setting Name='FooterText' Value='Confidential'/>
 </Control>
</ExportOptions>
<ExportOptions ExportAs='EXCHANGE'>
 <Control Name='NamingConvention' BackColor='White' Font='Segoe UI' ForeColor='MidnightBlue' Value='Subject'/>
 <Control Name='LiveExchangeControl' Value='False'/><Control Name='UserValidationControl'/>
</ExportOptions>
<ExportOptions ExportAs='Office365'>
 <Control Name='UserValidationControl'/><Control Name='O365ImpersonationControl' Font='Segoe UI' ForeColor='MidnightBlue'/>
</ExportOptions>
<PageSettings><Page DisplayName='A4'/><Page DisplayName='Legal'/></PageSettings>
<PdfFontTypelist><Font Name='Helvetica'/><Font Name='Courier'/></PdfFontTypelist>
<NamingConvention><Naming Name='Subject'/><Naming Name='Date_Subject'/></NamingConvention>
<Delimiters><Delimiter Name='_'/><Delimiter Name='-'/></Delimiters>
<PDFSettings><Setting><Option Value='Date_Subject'/><Option Value='-'/></Setting></PDFSettings>
<EXCHANGESettings><Setting Value='-'/></EXCHANGESettings>
</ExportSettings>";

		private Form m_objForm;
		/// <summary>What the user validation last told the export button.</summary>
		private bool? m_blExport;

		public ExportOptionsTests()
		{
			string l_strDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(l_strDir);
			Settings.XMLDoc.m_strBasicExportSettings = Path.Combine(l_strDir, "settings.xml");
			File.WriteAllText(Settings.XMLDoc.m_strBasicExportSettings, SettingsXml);
			string l_strDirectory = Path.Combine(l_strDir, "directory.xml");
			File.WriteAllText(l_strDirectory, "<Directory><User Name='alice' Smtp='alice@example.test' Password='pw-a'/>"
				+ "<User Name='bob' Smtp='bob@example.test' Password='pw-b'/><Admin Smtp='admin@example.test' Password='pw-x' ApplicationId='" + AppId + "'/></Directory>");
			Environment.SetEnvironmentVariable(TORTEZA.ADExchangeManager.ADOperations.DirectoryVariable, l_strDirectory);
			Settings.GeneralSettings.FromDateRange.Clear();
			Settings.GeneralSettings.ToDateRange.Clear();
			Settings.GeneralSettings.m_objExchangeUserCredentials = null;
			Settings.GeneralSettings.m_objO365UserCredentials = null;
			Settings.GeneralSettings.m_UseImpersonationO365 = false;
			Settings.GeneralSettings.m_bIsvalidAdminCredentials = false;
		}

		public void Dispose()
		{
			if (m_objForm != null)
				m_objForm.Dispose();
		}

		[Fact]
		public void DateFilterKeepsTheRangeLeftAndRefusesAnEndBeforeItsStart()
		{
			Show(Settings.ExportAs.PDF);
			CheckBox l_chkFilter = Find<CheckBox>("checkBox_DateRange");
			l_chkFilter.Checked = true;
			Assert.True(Settings.GeneralSettings.m_bApplyDateFilter);
			DateTime l_dtToday = DateTime.Today;
			Assert.Empty(AddRange(l_dtToday.AddDays(-30), l_dtToday.AddDays(-20)));
			Assert.Empty(AddRange(l_dtToday.AddDays(-10), l_dtToday));
			Assert.Equal(new[] { "The start date should not be later than the end date." }, AddRange(l_dtToday.AddDays(-1), l_dtToday.AddDays(-5)));
			Assert.Equal(new[] { "The start date should not be later than the current date." }, AddRange(l_dtToday.AddDays(1), l_dtToday.AddDays(2)));
			DataGridView l_objGrid = Find<DataGridView>("DataGrid_DateRange");
			Assert.Equal(2, l_objGrid.Rows.Count);
			l_objGrid.ClearSelection();
			l_objGrid.Rows[0].Selected = true;
			Find<Button>("btnRemoveDateRange").PerformClick();
			Assert.Equal(1, l_objGrid.Rows.Count);
			Assert.Equal(new[] { l_dtToday.AddDays(-10) }, Settings.GeneralSettings.FromDateRange);
			Assert.Equal(new[] { l_dtToday }, Settings.GeneralSettings.ToDateRange);
			l_chkFilter.Checked = false;
			Assert.False(Settings.GeneralSettings.m_bApplyDateFilter);
			// Ticked again, the range comes back and more can be added.
			l_chkFilter.Checked = true;
			Assert.Equal(1, l_objGrid.Rows.Count);
			Assert.True(Find<Button>("btnAddDateRange").Enabled);
		}

		[Fact]
		public void NamingConventionAndDelimiterFromTheListsReachGeneralSettings()
		{
			ExportOptionView l_objView = Show(Settings.ExportAs.PDF);
			ComboBox l_cmbNaming = Find<ComboBox>("cmbNamingConvention");
			ComboBox l_cmbDelimiter = Find<ComboBox>("cmb_Delimier");
			Assert.Equal(new[] { "Subject", "Date_Subject" }, l_cmbNaming.Items.Cast<string>());
			Assert.Equal(new[] { "_", "-" }, l_cmbDelimiter.Items.Cast<string>());
			Assert.Equal("Date_Subject", l_cmbNaming.SelectedItem);
			Assert.Equal("-", l_cmbDelimiter.SelectedItem);
			l_cmbNaming.SelectedItem = "Subject";
			l_cmbDelimiter.SelectedItem = "_";
			l_objView.SaveSettings();
			Assert.Equal("Subject", Settings.GeneralSettings.m_strNamingConvention);
			Assert.Equal("_", Settings.GeneralSettings.strDelimiter);
			// Other kinds keep the delimiter in their own settings node and store it at once.
			m_objForm.Dispose();
			Show(Settings.ExportAs.EXCHANGE);
			Assert.Equal("-", Settings.GeneralSettings.strDelimiter);
		}

		[Fact]
		public void PaperPreferenceShowsTheSettingsAndKeepsItsColourWhenTheDialogIsCancelled()
		{
			Show(Settings.ExportAs.PDF);
			Assert.True(Find<RadioButton>("rdbPortrait").Checked);
			Assert.False(Find<RadioButton>("rdbLandscape").Checked);
			Assert.Equal("Legal", Find<ComboBox>("cmBoxPageSize").SelectedItem);
			Assert.Equal("Case 7", Find<TextBox>("sysTxtBxHeaderText").Text);
			Assert.Equal("Confidential", Find<TextBox>("sysTxtBxFooterText").Text);
			Assert.Equal("Courier", Find<ComboBox>("SysCmbBoxPdfFont").SelectedItem);
			Assert.Equal(12m, Find<NumericUpDown>("PageFontSize").Value);
			ComboBox l_cmbColour = Find<ComboBox>("cmbx_pdf_fontcolor");
			Assert.Equal(Color.Maroon, l_cmbColour.BackColor);
			List<string> l_lstWindows = new List<string>();
			WhileWindowsOpen(() => typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(l_cmbColour, new object[] { EventArgs.Empty }),
				p_objWindow => { l_lstWindows.Add(p_objWindow.Text); p_objWindow.Close(); });
			Assert.Single(l_lstWindows);
			Assert.Equal(Color.Maroon, l_cmbColour.BackColor);
			Assert.Equal("Maroon", Find<Label>("sysLblFontColor").Text);
		}

		[Fact]
		public void UserOfTheDirectoryPassesForExchangeAndOffice365()
		{
			Show(Settings.ExportAs.EXCHANGE);
			Assert.True(Validate("alice", "pw-a"));
			Assert.Equal("alice@example.test", Settings.GeneralSettings.m_dtMailboxInfo.Rows[0]["User SMTP Address"]);
			Assert.Equal("alice", Settings.GeneralSettings.m_strSamAccountName);
			m_objForm.Dispose();
			Show(Settings.ExportAs.Office365);
			Assert.True(Validate("bob@example.test", "pw-b"));
			Assert.Equal("bob@example.test", Settings.GeneralSettings.m_strSamAccountName);
		}

		[Fact]
		public void UnknownUserAndWrongPasswordAreRefusedAndAnEmptyNameIsAlerted()
		{
			Show(Settings.ExportAs.EXCHANGE);
			Assert.False(Validate("mallory", "pw-a"));
			Label l_lblError = Find<Label>("sysLblError");
			Assert.True(l_lblError.Visible);
			Assert.Equal(Settings.Message.m_InvalidUser, l_lblError.Text);
			Assert.True(Settings.GeneralSettings.m_bIsMailboxNameInvalid);
			Assert.False(Validate("alice", "pw-b"));
			List<string> l_lstAlerts = new List<string>();
			Assert.Null(Validate("", "", l_lstAlerts));
			Assert.Equal(new[] { Settings.Message.m_strMailboxNameNotValid }, l_lstAlerts);
		}

		[Fact]
		public void ImpersonationAdminWithItsApplicationIdValidatesAndAWrongIdIsRefused()
		{
			Show(Settings.ExportAs.Office365);
			Assert.Equal("Application ID :", Find<Label>("sysLblAdminPass").Text);
			Find<CheckBox>("sysChkUseImpersonation").Checked = true;
			Assert.True(Settings.GeneralSettings.m_UseImpersonationO365);
			Find<TextBox>("sysTxtAdminName").Text = "admin@example.test";
			TextBox l_txtAppId = Find<TextBox>("sysTxtAdminPass");
			l_txtAppId.Text = "00000000-0000-0000-0000-000000000000";
			Find<Button>("btn_Validate").PerformClick();
			Assert.False(Settings.GeneralSettings.m_bIsvalidAdminCredentials);
			// The user signs in as the admin validated, so without the right id it is refused.
			Assert.False(Validate("alice", ""));
			l_txtAppId.Text = AppId;
			Find<Button>("btn_Validate").PerformClick();
			Assert.True(Settings.GeneralSettings.m_bIsvalidAdminCredentials);
			Assert.True(Validate("alice", ""));
			Assert.Equal("alice", Settings.GeneralSettings.m_strSamAccountName);
		}

		[Fact]
		public void DateRangesThatShareADateKeepOneStartAndEndEach()
		{
			Show(Settings.ExportAs.PDF);
			Find<CheckBox>("checkBox_DateRange").Checked = true;
			AddRange(new DateTime(2025, 1, 1), new DateTime(2025, 1, 31));
			AddRange(new DateTime(2025, 3, 1), new DateTime(2025, 3, 31));
			AddRange(new DateTime(2025, 1, 1), new DateTime(2025, 2, 28));
			Assert.Equal(new[] { 1, 3, 1 }, Settings.GeneralSettings.FromDateRange.Select(p_dt => p_dt.Month));
			Assert.Equal(new[] { 1, 3, 2 }, Settings.GeneralSettings.ToDateRange.Select(p_dt => p_dt.Month));
			DataGridView l_objGrid = Find<DataGridView>("DataGrid_DateRange");
			l_objGrid.ClearSelection();
			l_objGrid.Rows[2].Selected = true;
			Find<Button>("btnRemoveDateRange").PerformClick();
			Assert.Equal(new[] { 1, 3 }, Settings.GeneralSettings.FromDateRange.Select(p_dt => p_dt.Month));
			Assert.Equal(new[] { 1, 3 }, Settings.GeneralSettings.ToDateRange.Select(p_dt => p_dt.Month));
		}

		#region Helpers
		private ExportOptionView Show(Settings.ExportAs p_enumKind)
		{
			ExportOptionView l_objView = new ExportOptionView(p_enumKind);
			l_objView.Dock = DockStyle.Fill;
			m_objForm = new Form();
			m_objForm.ClientSize = new Size(960, 780);
			m_objForm.Controls.Add(l_objView);
			l_objView.eEnableExportButon += p_blEnable => m_blExport = p_blEnable;
			m_objForm.Show();
			return l_objView;
		}

		private T Find<T>(string p_strName) where T : Control
		{
			return (T)m_objForm.Controls.Find(p_strName, true).Single();
		}

		/// <summary>
		/// Types the name and password into the user validation shown and clicks its button;
		/// returns what it told the export button, if anything, and notes the alerts shown.
		/// </summary>
		private bool? Validate(string p_strName, string p_strPassword, List<string> p_lstAlerts = null)
		{
			m_blExport = null;
			Find<TextBox>("sysTextBoxSamActName").Text = p_strName;
			Find<TextBox>("sysTxtPass").Text = p_strPassword;
			WhileWindowsOpen(() => Find<Button>("sysBtnValidate").PerformClick(), p_objWindow => AnswerAlert(p_objWindow, p_lstAlerts ?? new List<string>()));
			return m_blExport;
		}

		/// <summary>Adds one range through the dialog the Add button opens; returns the alerts shown.</summary>
		private List<string> AddRange(DateTime p_dtStart, DateTime p_dtEnd)
		{
			List<string> l_lstAlerts = new List<string>();
			WhileWindowsOpen(() => Find<Button>("btnAddDateRange").PerformClick(), p_objWindow =>
			{
				if (AnswerAlert(p_objWindow, l_lstAlerts))
					return;
				((DateTimePicker)p_objWindow.Controls.Find("dtpStartDate", false).Single()).Value = p_dtStart;
				((DateTimePicker)p_objWindow.Controls.Find("dtpEndDate", false).Single()).Value = p_dtEnd;
				((Button)p_objWindow.Controls.Find("btnOK", false).Single()).PerformClick();
				// A refused range leaves the dialog open.
				if (p_objWindow.Visible)
					p_objWindow.Close();
			});
			return l_lstAlerts;
		}

		/// <summary>Notes the text of a message box (Mono's keeps it in msgbox_text) and presses its OK.</summary>
		private static bool AnswerAlert(Form p_objWindow, List<string> p_lstAlerts)
		{
			FieldInfo l_objText = p_objWindow.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if (l_objText == null)
				return false;
			p_lstAlerts.Add((string)l_objText.GetValue(p_objWindow));
			p_objWindow.Controls.OfType<Button>().Single().PerformClick();
			return true;
		}

		/// <summary>
		/// Runs p_objAct while a timer hands each window it opens (dialog or message box) to
		/// p_objOnWindow once, outside the timer's own tick so nested dialogs are answered too.
		/// </summary>
		private static void WhileWindowsOpen(Action p_objAct, Action<Form> p_objOnWindow)
		{
			HashSet<Form> l_setSeen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
			using (Timer l_objTimer = new Timer())
			{
				l_objTimer.Interval = 50;
				l_objTimer.Tick += delegate
				{
					foreach (Form l_objWindow in Application.OpenForms.Cast<Form>().Where(p_objForm => p_objForm.Visible && l_setSeen.Add(p_objForm)).ToList())
						l_objWindow.BeginInvoke(new Action(() => p_objOnWindow(l_objWindow)));
				};
				l_objTimer.Start();
				p_objAct();
			}
		}
		#endregion
	}
}

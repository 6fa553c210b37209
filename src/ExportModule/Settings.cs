using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using TORTEZA.Writer.SysWriterCommon;

namespace ExportModule
{
	/// <summary>
	/// The export settings shared by the export option controls: where the settings file lies and
	/// the names of its attributes, the choices the user made, and the fixed texts.
	/// </summary>
	public static class Settings
	{
		/// <summary>
		/// The kinds of export an option view is built for; each name is also the ExportAs value of
		/// its section in the settings file.
		/// </summary>
		public enum ExportAs
		{
			PDF,
			EXCHANGE,
			Office365
		}

		#region XMLDoc
		/// <summary>
		/// The export settings file and the attribute names its nodes carry.
		/// </summary>
		public static class XMLDoc
		{
			/// <summary>The export settings file shipped beside the program.</summary>
			public static string m_strBasicExportSettings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BasicExportSettings.xml");
			/// <summary>The settings file as loaded by the option view.</summary>
			public static XmlDocument m_xmlDoc;
			public static string m_strAttribName = "Name";
			public static string m_strAttribValue = "Value";
			public static string m_strAttribBackColor = "BackColor";
			public static string m_strAttribForeColor = "ForeColor";
			public static string m_strAttribFont = "Font";
			public static string m_strAttribDisplayName = "DisplayName";
			public static string m_strAttribDisplayValue = "DisplayValue";
			/// <summary>Suffix of the element holding the general options of an export kind, e.g. PDFSettings.</summary>
			public static string m_strAttribSetting = "Settings";
		}
		#endregion

		#region GeneralSettings
		/// <summary>
		/// The user's choices made in the export option controls.
		/// </summary>
		public static class GeneralSettings
		{
			/// <summary>Name of the export kind the options are shown for, e.g. "PDF".</summary>
			public static string ExportAs { get; set; }
			public static bool m_bApplyDateFilter;
			public static List<DateTime> FromDateRange = new List<DateTime>();
			public static List<DateTime> ToDateRange = new List<DateTime>();
			public static int countDateRange;
			public static string m_strNamingConvention;
			public static string strDelimiter;
			/// <summary>One row per mailbox exported; the validated user's address goes to "User SMTP Address".</summary>
			public static DataTable m_dtMailboxInfo = new DataTable("MailboxInfo") { Columns = { "User SMTP Address" } };
			public static string m_strSamAccountName;
			public static bool m_bIsMailboxNameInvalid = true;
			public static bool m_useImpersonationExch;
			public static bool m_UseImpersonationO365;
			public static bool m_bIsvalidAdminCredentials;
			public static ExchangeUserCredentials m_objExchangeUserCredentials;
			public static ExchangeUserCredentials m_objO365UserCredentials;
		}
		#endregion

		#region Constant
		public static class Constant
		{
			public static string m_Product = "Mail Export";
			/// <summary>Set while an option control holds settings the export cannot run with.</summary>
			public static bool m_IsInvalidSettings;
		}
		#endregion

		#region Message
		public static class Message
		{
			public static string m_strMailboxNameNotValid = "Please enter a valid mailbox user name.";
			public static string m_InvalidUser = "The user could not be found or the password is wrong.";
		}
		#endregion
	}
}

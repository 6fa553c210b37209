using System.Windows.Forms;
using System.Xml;
using SYSLocalLibrary;
using TORTEZA.Writer.SysWriterCommon;
using static ExportModule.Classes.Commons;

namespace ExportModule.UserControls
{
	/// <summary>
	/// The export options of one export kind: the controls named by the Control entries of that
	/// kind's ExportOptions section in the export settings file, one under the other, in the
	/// order of the file.
	/// </summary>
	public class ExportOptionView : UserControl
	{
		#region Members
		/// <summary>The export kind of the view shown last; the user validation reads it.</summary>
		public static Settings.ExportAs ExpAs { get; set; }
		/// <summary>Raised when the user validation allows (true) or stops (false) the export.</summary>
		public event UserValidationControl.EnableExportButton eEnableExportButon;
		private FlowLayoutPanel m_objPanel;
		internal NamingConvention m_objNamingConvention;
		internal PaperPreference m_objPaperPreference;
		#endregion

		/// <summary>
		/// Loads the settings file, then builds each control from its node.
		/// </summary>
		public ExportOptionView(Settings.ExportAs p_enumExportAs)
		{
			ExpAs = p_enumExportAs;
			Settings.GeneralSettings.ExportAs = p_enumExportAs.ToString();
			Settings.XMLDoc.m_xmlDoc = new XmlDocument();
			Settings.XMLDoc.m_xmlDoc.Load(Settings.XMLDoc.m_strBasicExportSettings);
			if (ClassObjects.ResourceStrManager == null)
				ClassObjects.ResourceStrManager = new ClassResourceManager(GetType().Namespace + ".ExportModule", typeof(ExportOptionView).Assembly);
			// The user validation writes the address it finds into the row of the mailbox exported,
			// and for Exchange starts from the credentials of the server sign-in made before the
			// options; where the host made neither, an empty row and empty credentials stand in.
			if (Settings.GeneralSettings.m_dtMailboxInfo.Rows.Count == 0)
				Settings.GeneralSettings.m_dtMailboxInfo.Rows.Add(Settings.GeneralSettings.m_dtMailboxInfo.NewRow());
			if (p_enumExportAs == Settings.ExportAs.EXCHANGE && Settings.GeneralSettings.m_objExchangeUserCredentials == null)
				Settings.GeneralSettings.m_objExchangeUserCredentials = new ExchangeUserCredentials();

			m_objPanel = new FlowLayoutPanel();
			m_objPanel.Dock = DockStyle.Fill;
			m_objPanel.FlowDirection = FlowDirection.TopDown;
			m_objPanel.WrapContents = false;
			m_objPanel.AutoScroll = true;
			Controls.Add(m_objPanel);
			foreach (XmlNode l_objNode in Settings.XMLDoc.m_xmlDoc.SelectNodes("//ExportOptions[@ExportAs='" + p_enumExportAs + "']/Control"))
			{
				switch (l_objNode.Attributes[Settings.XMLDoc.m_strAttribName].Value)
				{
					case "DateRangeControl":
						m_objPanel.Controls.Add(new DateRangeControl(l_objNode));
						break;
					case "NamingConvention":
						m_objPanel.Controls.Add(m_objNamingConvention = new NamingConvention(l_objNode));
						break;
					case "PaperPreference":
						m_objPanel.Controls.Add(m_objPaperPreference = new PaperPreference(l_objNode));
						m_objPaperPreference.sysTxtBxHeaderText.Text = ChildValue(l_objNode, "HeaderText");
						m_objPaperPreference.sysTxtBxFooterText.Text = ChildValue(l_objNode, "FooterText");
						break;
					case "UserValidationControl":
						UserValidationControl l_objUserValidation = new UserValidationControl();
						l_objUserValidation.eEnableExportButon += UserValidation_EnableExportButton;
						m_objPanel.Controls.Add(l_objUserValidation);
						break;
					case "O365ImpersonationControl":
						m_objPanel.Controls.Add(new O365ImpersonationControl(l_objNode));
						break;
				}
			}
		}

		/// <summary>
		/// Writes the naming convention and the delimiter chosen into GeneralSettings.
		/// </summary>
		public void SaveSettings()
		{
			if (m_objNamingConvention == null)
				return;
			Settings.GeneralSettings.m_strNamingConvention = (string)m_objNamingConvention.cmbNamingConvention.SelectedItem;
			Settings.GeneralSettings.strDelimiter = (string)m_objNamingConvention.cmb_Delimier.SelectedItem;
		}

		private void UserValidation_EnableExportButton(bool p_blEnable)
		{
			if (eEnableExportButon != null)
				eEnableExportButon(p_blEnable);
		}

		/// <summary>The Value of the child of p_objNode with the given Name, or an empty text.</summary>
		private static string ChildValue(XmlNode p_objNode, string p_strName)
		{
			XmlNode l_objChild = p_objNode.SelectSingleNode("*[@" + Settings.XMLDoc.m_strAttribName + "='" + p_strName + "']");
			return l_objChild == null ? string.Empty : l_objChild.Attributes[Settings.XMLDoc.m_strAttribValue].Value;
		}
	}
}

/*
 * Builds a settings panel where the user enters an Office 365 admin email and a second credential,
 * chooses whether to use impersonation, and checks the pair against a validation service. The
 * constructor styles the panel from an XML node, restores any saved credentials from the shared
 * Settings.GeneralSettings, syncs the checkbox state and then loads localized text. The Validate
 * button reads the impersonation flag that the checkbox handler keeps in Settings.GeneralSettings,
 * calls ADOperations, and writes the outcome back to
 * Settings.GeneralSettings.m_bIsvalidAdminCredentials while swapping the valid or invalid image.
 * Other code shares the result through those static settings rather than through this control.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Xml;
using ExportModule.Classes;
using static ExportModule.Classes.Commons;
using CustomControls;
using static ExportModule.Settings;
using ExportModule.Classes;

using System.Resources;
using System.Reflection;
using MailEXaminer.Services;
using Logger;
using SYSLocalLibrary;
using TORTEZA.ADExchangeManager;
using TORTEZA.Writer.SysWriterCommon;
using TORTEZA.ADExchangeManager.ExchangeCommon;

namespace ExportModule.UserControls
    {
    /// <summary>
    /// User control that owns the impersonation checkbox, the two credential text boxes and the
    /// validation indicator; it reads and writes its state through the static
    /// Settings.GeneralSettings.
    /// </summary>
    public class O365ImpersonationControl : System.Windows.Forms.UserControl
        {
        #region Variables
        /// <summary>
        /// XML node passed to the constructor; its attributes supply the group font and colours and
        /// its children supply label text and colours.
        /// </summary>
        private System.Xml.XmlNode objXmlNode;
        /// <summary>
        /// Static, so every new instance replaces the logger that all instances share.
        /// </summary>
        public static ExceptionLogger m_objLogFile;
        /// <summary>
        /// Scratch value reused for each colour parsed from the XML.
        /// </summary>
        private Color objColor;
        private System.Xml.XmlDocument m_xmlDoc;
        private System.Xml.XmlNodeList f_nodeList;
        private string[] f_colorCode;
        /// <summary>
        /// Holds the result of the last validation attempt. A failed service call sets this value
        /// to false.
        /// </summary>
        private bool m_bIsValidAdminCredentials = false;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run before the try block, because every step inside it touches
        /// designer-created controls.
        /// </summary>
        public O365ImpersonationControl(System.Xml.XmlNode p_xml)
            {
            m_xmlDoc = null;
            f_nodeList = null;
            f_colorCode = null;
            components = null;

            // The log source name is the class name, and the constructor logs under the same name.
            m_objLogFile = new ExceptionLogger("O365ImpersonationControl");

            objXmlNode = p_xml;

            InitializeComponent();
            try
                {
                // Only the font family comes from the XML; the size (8.25) and the bold style are
                // fixed. A missing attribute throws here, and the catch then skips the colour,
                // label and credential steps that follow.
                this.sysGrpO365Impersonation.Font =
                new System.Drawing.Font(objXmlNode.Attributes[Settings.XMLDoc.m_strAttribFont].Value.ToString(), 8.25F, FontStyle.Bold);

                objColor = System.Drawing.Color.FromName(objXmlNode.Attributes[Settings.XMLDoc.m_strAttribForeColor].Value.ToString());
                this.sysGrpO365Impersonation.ForeColor = objColor;

                // Child nodes are matched by element name; names other than AdminName and
                // AdminPassword are ignored, and each match overwrites the label text and colour.
                if (objXmlNode.HasChildNodes)
                    {
                    foreach (XmlNode objChildNode in objXmlNode.ChildNodes)
                        {
                        switch (objChildNode.Name)
                            {
                            case "AdminName":
                                sysLblAdminName.Text = objChildNode.Attributes[Settings.XMLDoc.m_strAttribName].Value;
                                objColor = System.Drawing.Color.FromName(objChildNode.Attributes[Settings.XMLDoc.m_strAttribForeColor].Value.ToString());
                                sysLblAdminName.ForeColor = objColor;
                                break;

                            case "AdminPassword":
                                sysLblAdminPass.Text = objChildNode.Attributes[Settings.XMLDoc.m_strAttribName].Value;
                                objColor = System.Drawing.Color.FromName(objChildNode.Attributes[Settings.XMLDoc.m_strAttribForeColor].Value.ToString());
                                sysLblAdminPass.ForeColor = objColor;
                                break;
                            }
                        }
                    }
                // Saved credentials are restored only when both the shared credential object and
                // its UserAdmin are present; otherwise the boxes keep their designer defaults and
                // the checkbox stays unchecked.
                if(Settings.GeneralSettings.m_objO365UserCredentials !=null && Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin != null)
                    {
                    this.sysTxtAdminName.Text= Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin.UserName;
                    this.sysTxtAdminPass.Text= Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin.Password;

                    if(Settings.GeneralSettings.m_UseImpersonationO365)
                        {
                        this.sysChkUseImpersonation.Checked = true;
                        }
                    else
                        {
                        this.sysChkUseImpersonation.Checked = false;
                        }
               
                    }
                // Calling the handler directly is needed because setting Checked to the value it
                // already has raises no CheckedChanged. With no saved credentials the box stays
                // unchecked, so this call sets Settings.GeneralSettings.m_UseImpersonationO365 to
                // false and disables both text boxes.
                sysChkUseImpersonation_CheckedChanged(this.sysChkUseImpersonation, new System.EventArgs());

             
                }
            catch (Exception ex)
                {
                m_objLogFile.LogDebug("O365ImpersonationControl", "O365ImpersonationControl", ex);
                }
            // Runs outside the try so localized text still loads when the XML styling fails; it
            // also replaces the label texts the XML loop set above.
            InitializeO365ImpersonationControlLabelsFromResourceFile();

            // Places linkLabel1 just right of sysLabel1 at a fixed y of 98; for example, a label
            // width of 282 gives an x of 294. Both controls start hidden in the designer.
            this.linkLabel1.Location = new System.Drawing.Point(this.sysLabel1.Size.Width + 12,98);
            }
        #endregion

        #region method to change control text on resource language change event
        /// <summary>
        /// These write-only setters let the resource loader push localized text into the private
        /// controls, one property per control.
        /// </summary>
        internal string sysLabel1Text
            {
            set
                {
                this.sysLabel1.Text = value;
                }
            }
        internal string sysLblPlzwaitText
            {
            set
                {
                this.sysLblPlzwait.Text = value;
                }
            }
        internal string linkLabel1Text
            {
            set
                {
                this.linkLabel1.Text = value;
                }
            }
       
        internal string sysLblAdminPassText
            {
            set
                {
                this.sysLblAdminPass.Text = value;
                }
            }
        internal string sysLblAdminNameText
            {
            set
                {
                this.sysLblAdminName.Text = value;
                }
            }
        /// <summary>
        /// Writes into the sysTxtAdminPass text box itself, not a label, so it replaces whatever
        /// the box held.
        /// </summary>
        internal string sysTxApplicationIDText
            {
            set
                {
                this.sysTxtAdminPass.Text = value;
                }
            }
        internal string lbl_AdminEmailText
            {
            set
                {
                this.lbl_AdminEmail.Text = value;
                }
            }
        internal string lbl_desciption_AdminEmailText
            {
            set
                {
                this.lbl_desciption_AdminEmail.Text = value;
                }
            }
        internal string lbl_ApplicationIDText
            {
            set
                {
                this.lbl_ApplicationID.Text = value;
                }
            }
        /// <summary>
        /// Sets the cue text that the admin name box shows while it is empty, not its text.
        /// </summary>
        internal string sysTxtAdminNameCueText
            {
            set
                {
                this.sysTxtAdminName.CueText = value;
                }
            }
        internal string lbl_desciption_APPIDText
            {
            set
                {
                this.lbl_desciption_APPID.Text = value;
                }
            }
        internal string linklbl_ClickHere_Text
            {
            set
                {
                this.linklbl_ClickHere.Text = value;
                }
            }
        internal string btn_Validate_Text
            {
            set
                {
                this.btn_Validate.Text = value;
                }
            }
        internal string sysChkUseImpersonationText
            {
            set
                {
                this.sysChkUseImpersonation.Text = value;
                }
            }
        #endregion
        #region sysChkUseImpersonation_CheckedChanged
        /// <summary>
        /// Keeps the shared impersonation flag and the enabled state of both text boxes in step
        /// with the checkbox; btn_Validate_Click later picks its validation path from that flag.
        /// </summary>
        private void sysChkUseImpersonation_CheckedChanged(object sender, System.EventArgs e)
        {
            if (this.sysChkUseImpersonation.Checked)
            {
                Settings.GeneralSettings.m_UseImpersonationO365 = true;
                this.sysTxtAdminName.Enabled = true;
                this.sysTxtAdminPass.Enabled = true;
                
            }
            else
            {
                Settings.GeneralSettings.m_UseImpersonationO365 = false;
                this.sysTxtAdminName.Enabled = false;
                this.sysTxtAdminPass.Enabled = false;

            }
        }
        #endregion
        #region sysTxtAdminPass_KeyPress
        private void sysTxtAdminPass_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        }
        #endregion

        private void sysTxtAdminPass_MouseLeave(object sender, EventArgs e)
        {
        }

        #region sysTxtAdminPass_Leave

        private void sysTxtAdminPass_Leave(object sender, EventArgs e)
        {
        }
        #endregion
        #region sysTxtAdminName_TextChanged
        private void sysTxtAdminName_TextChanged(object sender, EventArgs e)
        {
        }
        #endregion
        #region sysTxtAdminName_KeyPress
        private void sysTxtAdminName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
        } 
        #endregion


        /// <summary>
        /// Any failure to launch the help page is swallowed, so the click simply does nothing.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://support.example/exchange-server/how-to-apply-impersonation.html");
            }
            catch (Exception ex)
            {
            }
        }
        
        // sysmsg inits goes here.
        #region Sysframework control message management code.
        public void InitializeO365ImpersonationControlLabelsFromResourceFile()
        {
            // Created once and stored in ClassObjects, so later controls reuse it. The base name
            // is this type's namespace plus ".ExportModule", resolved against the assembly that
            // holds ExportOptionView.
            if (ClassObjects.ResourceStrManager == null)
                ClassObjects.ResourceStrManager = new ClassResourceManager(this.GetType().Namespace + ".ExportModule", typeof(ExportOptionView).Assembly);
            try
            {
                // Select the message based on current culture.
                ToolTip toolTip = new ToolTip();
                // Each string is looked up by key for the current Strings.AppLanguage and pushed
                // through the matching setter property.
                this.sysLabel1Text =  ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLABEL1", Strings.AppLanguage);
                this.sysLblPlzwaitText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLPLZWAIT", Strings.AppLanguage);
                this.linkLabel1Text = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_LINKLABEL1", Strings.AppLanguage);
                this.sysLblAdminPassText =  ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLADMINPASS", Strings.AppLanguage);
                this.sysLblAdminNameText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLADMINNAME", Strings.AppLanguage);
                // Through sysTxApplicationIDText this puts the resource string into the
                // sysTxtAdminPass box. Because the constructor calls this method last, that text
                // replaces a password restored from settings.
                this.sysTxApplicationIDText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSTXTADMINPASS", Strings.AppLanguage);
                this.lbl_AdminEmailText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLADMINEMAIL", Strings.AppLanguage);
                this.lbl_ApplicationIDText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLAPPID", Strings.AppLanguage);
                this.lbl_desciption_AdminEmailText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLADMINDISCRIPTION", Strings.AppLanguage);
                this.lbl_desciption_AdminEmailText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLADMINDISCRIPTION", Strings.AppLanguage);
                this.sysTxtAdminNameCueText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSTXTADMINNAME", Strings.AppLanguage);
                this.lbl_desciption_APPIDText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLAPPIDSCRIPTION", Strings.AppLanguage);
               this.linklbl_ClickHere_Text = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSLBLCLICKHERE", Strings.AppLanguage);
               this.btn_Validate_Text = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSBTNVALIDATE", Strings.AppLanguage);
               this.sysChkUseImpersonationText = ClassObjects.ResourceStrManager.GetString("O365IMPERSONATIONCONTROL_SYSCHKUSEIMPERSONATION", Strings.AppLanguage);
                // Set the tooltip to the full name.
                
                toolTip.SetToolTip(this.sysLblAdminName, this.sysLblAdminName.Text);
                // If the name is longer than 15 characters, truncate it.
                if (this.sysLblAdminName.Text.Length > 15)
                {
                    this.sysLblAdminName.Text = this.sysLblAdminName.Text.Substring(0, 8);
                    this.sysLblAdminName.Text += "...";
                }
                // For Japanese the limit is 10, so a 12-character label also becomes 8 characters
                // plus "...". Text already cut to 11 by the step above passes this check too and
                // is cut again to the same 11 characters.
                if (this.sysLblAdminName.Text.Length > 10 && Strings.AppLanguage.Equals("ja"))
                {
                    this.sysLblAdminName.Text = this.sysLblAdminName.Text.Substring(0, 8);
                    this.sysLblAdminName.Text += "...";
                }
            }
            catch (Exception ex)
            {
            }
       }
        #endregion

        private void sysValidationPicBx_Click(object sender, EventArgs e)
        {

        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs the validation on the UI thread and picks the service call from
        /// Settings.GeneralSettings.m_UseImpersonationO365. Every path ends with the indicator
        /// visible and Settings.GeneralSettings.m_bIsvalidAdminCredentials set to match the image.
        /// </summary>
        private void btn_Validate_Click(object sender, EventArgs e)
        {
            // objUserCredentials is only kept in settings when the impersonation branch finds no
            // shared credential object to reuse.
            ADOperations objOps = new ADOperations();
            ExchangeUserCredentials objUserCredentials = new ExchangeUserCredentials();

            try
            {
                if (Settings.GeneralSettings.m_UseImpersonationO365)
                {
                    if (!string.IsNullOrEmpty(this.sysTxtAdminName.Text))
                    {
                        this.sysLblPlzwait.Visible = true;
                        // Forces an immediate repaint so the "please wait" label appears before
                        // the blocking service call holds the UI thread.
                        this.Refresh();
                        this.sysValidationPicBx.Visible = false;
                        try
                        {
                            // An exception here is swallowed, and m_bIsValidAdminCredentials then
                            // stays false, so the invalid image is shown.
                            m_bIsValidAdminCredentials = false;
                            m_bIsValidAdminCredentials = objOps.ValidateAdminWithClientId(this.sysTxtAdminName.Text, this.sysTxtAdminPass.Text);
                        }
                        catch (Exception err)
                        {
                            
                        
                        }
                        // The user validation signs in as the admin last validated here.
                        if (Settings.GeneralSettings.m_objO365UserCredentials == null)
                            Settings.GeneralSettings.m_objO365UserCredentials = objUserCredentials;
                        // The entered name and password are stored in the shared settings whether
                        // the check passed or failed.
                        Settings.GeneralSettings.m_objO365UserCredentials.UserAdmin = new Credentials(this.sysTxtAdminName.Text, this.sysTxtAdminPass.Text);
                        this.sysLblPlzwait.Visible = false;
                        this.sysValidationPicBx.Visible = true;
                        if (m_bIsValidAdminCredentials)
                        {
                            this.sysValidationPicBx.Image = ExportModule.Properties.Resources.valid;
                            Settings.GeneralSettings.m_bIsvalidAdminCredentials = true;
                        }
                        else
                        {
                            this.sysValidationPicBx.Image = ExportModule.Properties.Resources.Invalid;
                            Settings.GeneralSettings.m_bIsvalidAdminCredentials = false;
                        }
                    }
                    else
                    {
                        // An empty admin name marks the credentials invalid without calling the
                        // service.
                        this.sysLblPlzwait.Visible = false;
                        this.sysValidationPicBx.Visible = true;
                        this.sysValidationPicBx.Image = ExportModule.Properties.Resources.Invalid;
                        Settings.GeneralSettings.m_bIsvalidAdminCredentials = false;
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(this.sysTxtAdminName.Text))
                    {
                        this.sysLblPlzwait.Visible = true;
                        this.Refresh();
                        this.sysValidationPicBx.Visible = false;

                        // In this branch the credentials go only into the local object; the shared
                        // Settings.GeneralSettings.m_objO365UserCredentials is left unchanged.
                        objUserCredentials.UserAdmin = new Credentials(this.sysTxtAdminName.Text, this.sysTxtAdminPass.Text);

                        // Unlike the call in the impersonation branch, this call is not wrapped in
                        // its own try. If it throws, the outer catch shows the invalid image and
                        // sets Settings.GeneralSettings.m_bIsvalidAdminCredentials to false.
                        m_bIsValidAdminCredentials = objOps.ValidateOffice365EmailID(this.sysTxtAdminName.Text, objUserCredentials.UserAdmin.UserName, objUserCredentials.UserAdmin.Password, true);
                        try
                        {
                            // On success the admin name box is overwritten with the token
                            // information string; if that call throws, the box keeps what the user
                            // typed.
                            this.sysTxtAdminName.Text = objOps.GetTokenInfo();
                        }
                        catch (Exception err)
                        {
                            
                        }
                        this.sysLblPlzwait.Visible = false;
                        this.sysValidationPicBx.Visible = true;
                        if (m_bIsValidAdminCredentials)
                        {
                            this.sysValidationPicBx.Image = ExportModule.Properties.Resources.valid;
                            Settings.GeneralSettings.m_bIsvalidAdminCredentials = true;
                        }
                        else
                        {
                            this.sysValidationPicBx.Image = ExportModule.Properties.Resources.Invalid;
                            Settings.GeneralSettings.m_bIsvalidAdminCredentials = false;
                        }
                    }
                    else
                    {
                        this.sysLblPlzwait.Visible = false;
                        this.sysValidationPicBx.Visible = true;
                        this.sysValidationPicBx.Image = ExportModule.Properties.Resources.Invalid;
                        Settings.GeneralSettings.m_bIsvalidAdminCredentials = false;
                    }
                }
            }
            catch (Exception err)
            {
                // Any exception in the steps above resets everything to the invalid state and
                // hides the wait label, so the control is never left showing "please wait".
                m_bIsValidAdminCredentials = false;
                this.sysValidationPicBx.Image = ExportModule.Properties.Resources.Invalid;
                this.sysValidationPicBx.Visible = true;
                Settings.GeneralSettings.m_bIsvalidAdminCredentials = false;
                this.sysLblPlzwait.Visible = false;
            }
        }

        /// <summary>
        /// The button is enabled when the admin name text is not null, then disabled whenever the
        /// password box is empty; for example, clearing the password disables Validate whatever the
        /// name holds.
        /// </summary>
        private void sysTxtAdminPass_TextChanged(object sender, EventArgs e)
        {
            if (this.sysTxtAdminName.Text != null)
            {
                btn_Validate.Enabled = true;
            }
            else
            {
                btn_Validate.Enabled = false;
            }
            if (this.sysTxtAdminPass.Text == "")
            {
                btn_Validate.Enabled = false;
            }
        }
        /// <summary>
        /// Disposes the designer component container, when one was created, before the base class
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && (components != null))
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
            }
        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
            {
            this.sysGrpO365Impersonation = new SysFramework.Tools.SysGroupBox.SysGroupBox();
            this.linklbl_ClickHere = new System.Windows.Forms.LinkLabel();
            this.btn_Validate = new System.Windows.Forms.Button();
            this.lbl_ApplicationID = new System.Windows.Forms.Label();
            this.lbl_desciption_APPID = new System.Windows.Forms.Label();
            this.lbl_AdminEmail = new System.Windows.Forms.Label();
            this.lbl_desciption_AdminEmail = new System.Windows.Forms.Label();
            this.sysLabel1 = new SysFramework.Tools.SysLabel.SysLabel();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.sysValidationPicBx = new SysFramework.Tools.SysPictureBox.SysPictureBox();
            this.sysLblPlzwait = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysLblAdminPass = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysLblAdminName = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysTxtAdminPass = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysTxtAdminName = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysChkUseImpersonation = new SysFramework.Tools.SysCheckBox.SysCheckBox();
            this.sysGrpO365Impersonation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysValidationPicBx)).BeginInit();
            this.SuspendLayout();
            // 
            // sysGrpO365Impersonation
            // 
            this.sysGrpO365Impersonation.Controls.Add(this.linklbl_ClickHere);
            this.sysGrpO365Impersonation.Controls.Add(this.btn_Validate);
            this.sysGrpO365Impersonation.Controls.Add(this.lbl_ApplicationID);
            this.sysGrpO365Impersonation.Controls.Add(this.lbl_desciption_APPID);
            this.sysGrpO365Impersonation.Controls.Add(this.lbl_AdminEmail);
            this.sysGrpO365Impersonation.Controls.Add(this.lbl_desciption_AdminEmail);
            this.sysGrpO365Impersonation.Controls.Add(this.sysLabel1);
            this.sysGrpO365Impersonation.Controls.Add(this.linkLabel1);
            this.sysGrpO365Impersonation.Controls.Add(this.sysValidationPicBx);
            this.sysGrpO365Impersonation.Controls.Add(this.sysLblPlzwait);
            this.sysGrpO365Impersonation.Controls.Add(this.sysLblAdminPass);
            this.sysGrpO365Impersonation.Controls.Add(this.sysLblAdminName);
            this.sysGrpO365Impersonation.Controls.Add(this.sysTxtAdminPass);
            this.sysGrpO365Impersonation.Controls.Add(this.sysTxtAdminName);
            this.sysGrpO365Impersonation.Controls.Add(this.sysChkUseImpersonation);
            this.sysGrpO365Impersonation.GroupBoxBorderColor = System.Drawing.Color.Empty;
            this.sysGrpO365Impersonation.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.sysGrpO365Impersonation.Location = new System.Drawing.Point(0, 0);
            this.sysGrpO365Impersonation.Margin = new System.Windows.Forms.Padding(4);
            this.sysGrpO365Impersonation.Name = "sysGrpO365Impersonation";
            this.sysGrpO365Impersonation.Padding = new System.Windows.Forms.Padding(4);
            this.sysGrpO365Impersonation.Size = new System.Drawing.Size(928, 459);
            this.sysGrpO365Impersonation.TabIndex = 3;
            this.sysGrpO365Impersonation.TabStop = false;
            this.sysGrpO365Impersonation.Text = "                                   ";
            // 
            // linklbl_ClickHere
            // 
            this.linklbl_ClickHere.AutoSize = true;
            this.linklbl_ClickHere.Location = new System.Drawing.Point(191, 261);
            this.linklbl_ClickHere.Name = "linklbl_ClickHere";
            this.linklbl_ClickHere.Size = new System.Drawing.Size(72, 17);
            this.linklbl_ClickHere.TabIndex = 16;
            this.linklbl_ClickHere.TabStop = true;
            this.linklbl_ClickHere.Text = "Click Here";
            this.linklbl_ClickHere.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linklbl_ClickHere_LinkClicked);
            // 
            // btn_Validate
            // 
            this.btn_Validate.Enabled = false;
            this.btn_Validate.ForeColor = System.Drawing.Color.MidnightBlue;
            this.btn_Validate.Location = new System.Drawing.Point(667, 53);
            this.btn_Validate.Name = "btn_Validate";
            this.btn_Validate.Size = new System.Drawing.Size(130, 35);
            this.btn_Validate.TabIndex = 15;
            this.btn_Validate.Text = "Validate";
            this.btn_Validate.UseVisualStyleBackColor = true;
            this.btn_Validate.Click += new System.EventHandler(this.btn_Validate_Click);
            // 
            // lbl_ApplicationID
            // 
            this.lbl_ApplicationID.AutoSize = true;
            this.lbl_ApplicationID.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_ApplicationID.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lbl_ApplicationID.Location = new System.Drawing.Point(21, 262);
            this.lbl_ApplicationID.Name = "lbl_ApplicationID";
            this.lbl_ApplicationID.Size = new System.Drawing.Size(119, 17);
            this.lbl_ApplicationID.TabIndex = 14;
            this.lbl_ApplicationID.Text = "• Application ID";
            // 
            // lbl_desciption_APPID
            // 
            this.lbl_desciption_APPID.AutoSize = true;
            this.lbl_desciption_APPID.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lbl_desciption_APPID.Location = new System.Drawing.Point(22, 290);
            this.lbl_desciption_APPID.Name = "lbl_desciption_APPID";
            this.lbl_desciption_APPID.Size = new System.Drawing.Size(627, 17);
            this.lbl_desciption_APPID.TabIndex = 13;
            this.lbl_desciption_APPID.Text = "An application registration is required to grant access to this application and g" +
    "et the application ID.";
            // 
            // lbl_AdminEmail
            // 
            this.lbl_AdminEmail.AutoSize = true;
            this.lbl_AdminEmail.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_AdminEmail.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lbl_AdminEmail.Location = new System.Drawing.Point(21, 186);
            this.lbl_AdminEmail.Name = "lbl_AdminEmail";
            this.lbl_AdminEmail.Size = new System.Drawing.Size(107, 17);
            this.lbl_AdminEmail.TabIndex = 12;
            this.lbl_AdminEmail.Text = "• Admin Email";
            // 
            // lbl_desciption_AdminEmail
            // 
            this.lbl_desciption_AdminEmail.AutoSize = true;
            this.lbl_desciption_AdminEmail.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.lbl_desciption_AdminEmail.Location = new System.Drawing.Point(20, 211);
            this.lbl_desciption_AdminEmail.Name = "lbl_desciption_AdminEmail";
            this.lbl_desciption_AdminEmail.Size = new System.Drawing.Size(510, 17);
            this.lbl_desciption_AdminEmail.TabIndex = 11;
            this.lbl_desciption_AdminEmail.Text = "The user needs to provide the administrator email address of the M365 domain.";
            // 
            // sysLabel1
            // 
            this.sysLabel1.AutoSize = true;
            this.sysLabel1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.sysLabel1.Location = new System.Drawing.Point(43, 141);
            this.sysLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.sysLabel1.Movable = false;
            this.sysLabel1.Name = "sysLabel1";
            this.sysLabel1.Size = new System.Drawing.Size(282, 17);
            this.sysLabel1.TabIndex = 8;
            this.sysLabel1.Text = "Note : Admin account of Office 365 must be";
            this.sysLabel1.Visible = false;
            // 
            // linkLabel1
            // 
            this.linkLabel1.AutoSize = true;
            this.linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabel1.LinkColor = System.Drawing.SystemColors.HotTrack;
            this.linkLabel1.Location = new System.Drawing.Point(333, 140);
            this.linkLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(111, 17);
            this.linkLabel1.TabIndex = 7;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "impersonated.";
            this.linkLabel1.Visible = false;
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // sysValidationPicBx
            // 
            this.sysValidationPicBx.Location = new System.Drawing.Point(707, 17);
            this.sysValidationPicBx.Margin = new System.Windows.Forms.Padding(4);
            this.sysValidationPicBx.Name = "sysValidationPicBx";
            this.sysValidationPicBx.Size = new System.Drawing.Size(37, 25);
            this.sysValidationPicBx.TabIndex = 5;
            this.sysValidationPicBx.TabStop = false;
            this.sysValidationPicBx.Visible = false;
            // 
            // sysLblPlzwait
            // 
            this.sysLblPlzwait.AutoSize = true;
            this.sysLblPlzwait.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblPlzwait.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysLblPlzwait.Location = new System.Drawing.Point(636, 21);
            this.sysLblPlzwait.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.sysLblPlzwait.Movable = false;
            this.sysLblPlzwait.Name = "sysLblPlzwait";
            this.sysLblPlzwait.Size = new System.Drawing.Size(146, 19);
            this.sysLblPlzwait.TabIndex = 6;
            this.sysLblPlzwait.Text = "Validating.. please wait";
            this.sysLblPlzwait.Visible = false;
            // 
            // sysLblAdminPass
            // 
            this.sysLblAdminPass.AutoSize = true;
            this.sysLblAdminPass.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblAdminPass.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysLblAdminPass.Location = new System.Drawing.Point(20, 104);
            this.sysLblAdminPass.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.sysLblAdminPass.Movable = false;
            this.sysLblAdminPass.Name = "sysLblAdminPass";
            this.sysLblAdminPass.Size = new System.Drawing.Size(98, 19);
            this.sysLblAdminPass.TabIndex = 2;
            this.sysLblAdminPass.Text = "Application ID:";
            // 
            // sysLblAdminName
            // 
            this.sysLblAdminName.AutoSize = true;
            this.sysLblAdminName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblAdminName.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysLblAdminName.Location = new System.Drawing.Point(20, 35);
            this.sysLblAdminName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.sysLblAdminName.Movable = false;
            this.sysLblAdminName.Name = "sysLblAdminName";
            this.sysLblAdminName.Size = new System.Drawing.Size(110, 19);
            this.sysLblAdminName.TabIndex = 1;
            this.sysLblAdminName.Text = "Admin Email ID :";
            // 
            // sysTxtAdminPass
            // 
            this.sysTxtAdminPass.CueText = "<enter application id >";
            this.sysTxtAdminPass.Location = new System.Drawing.Point(183, 100);
            this.sysTxtAdminPass.Margin = new System.Windows.Forms.Padding(4);
            this.sysTxtAdminPass.Name = "sysTxtAdminPass";
            this.sysTxtAdminPass.Size = new System.Drawing.Size(437, 22);
            this.sysTxtAdminPass.TabIndex = 4;
            this.sysTxtAdminPass.TextChanged += new System.EventHandler(this.sysTxtAdminPass_TextChanged);
            // 
            // sysTxtAdminName
            // 
            this.sysTxtAdminName.CueText = "<enter admin email id and press enter>";
            this.sysTxtAdminName.Location = new System.Drawing.Point(183, 30);
            this.sysTxtAdminName.Margin = new System.Windows.Forms.Padding(4);
            this.sysTxtAdminName.Name = "sysTxtAdminName";
            this.sysTxtAdminName.Size = new System.Drawing.Size(437, 22);
            this.sysTxtAdminName.TabIndex = 3;
            this.sysTxtAdminName.TextChanged += new System.EventHandler(this.sysTxtAdminName_TextChanged);
            this.sysTxtAdminName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.sysTxtAdminName_KeyPress);
            // 
            // sysChkUseImpersonation
            // 
            this.sysChkUseImpersonation.AutoSize = true;
            this.sysChkUseImpersonation.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysChkUseImpersonation.ForeColor = System.Drawing.Color.MidnightBlue;
            this.sysChkUseImpersonation.Location = new System.Drawing.Point(16, 0);
            this.sysChkUseImpersonation.Margin = new System.Windows.Forms.Padding(4);
            this.sysChkUseImpersonation.Name = "sysChkUseImpersonation";
            this.sysChkUseImpersonation.Size = new System.Drawing.Size(162, 23);
            this.sysChkUseImpersonation.TabIndex = 0;
            this.sysChkUseImpersonation.Text = "User Impersonation";
            this.sysChkUseImpersonation.UseVisualStyleBackColor = true;
            this.sysChkUseImpersonation.CheckedChanged += new System.EventHandler(this.sysChkUseImpersonation_CheckedChanged);
            // 
            // O365ImpersonationControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.sysGrpO365Impersonation);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "O365ImpersonationControl";
            this.Size = new System.Drawing.Size(949, 459);
            this.sysGrpO365Impersonation.ResumeLayout(false);
            this.sysGrpO365Impersonation.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sysValidationPicBx)).EndInit();
            this.ResumeLayout(false);

            }
        #endregion
        /// <summary>
        /// Group box that hosts every other control; the constructor sets its font and fore colour
        /// from the XML.
        /// </summary>
        private SysFramework.Tools.SysGroupBox.SysGroupBox sysGrpO365Impersonation;
       
        private SysFramework.Tools.SysLabel.SysLabel sysLblAdminPass;
        private SysFramework.Tools.SysLabel.SysLabel sysLblAdminName;
        /// <summary>
        /// Public, so code outside this control can read or set the admin name, the second
        /// credential and the checkbox directly.
        /// </summary>
        public SysFramework.Tools.SysTextBox.SysTextBox sysTxtAdminName;
        public SysFramework.Tools.SysTextBox.SysTextBox sysTxtAdminPass;
        public SysFramework.Tools.SysCheckBox.SysCheckBox sysChkUseImpersonation;
        /// <summary>
        /// Hidden until a validation finishes, then shows either the valid or the invalid image
        /// from the project resources.
        /// </summary>
        private SysFramework.Tools.SysPictureBox.SysPictureBox sysValidationPicBx;
        /// <summary>
        /// Shown only while btn_Validate_Click is running a service call.
        /// </summary>
        private SysFramework.Tools.SysLabel.SysLabel sysLblPlzwait;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private SysFramework.Tools.SysLabel.SysLabel sysLabel1;
        private System.Windows.Forms.Label lbl_AdminEmail;
        private System.Windows.Forms.Label lbl_desciption_AdminEmail;
        private System.Windows.Forms.Label lbl_ApplicationID;
        private System.Windows.Forms.Label lbl_desciption_APPID;
        private System.Windows.Forms.Button btn_Validate;
        private System.Windows.Forms.LinkLabel linklbl_ClickHere;

        /// <summary>
        /// UseShellExecute is set to true so the operating system shell opens the address in the
        /// default browser instead of treating it as a program to run.
        /// </summary>
        private void linklbl_ClickHere_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
            {
            var url = "http://help.example/office-365/get-application-id.html";
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo { FileName = url, UseShellExecute = true });
            }
            }

    }

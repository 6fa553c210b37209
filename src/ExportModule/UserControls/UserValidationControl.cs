/*
 * A user control that takes a mailbox user name, plus a password when impersonation is off, and
 * validates them. The constructor reads the impersonation flag from the basic export settings XML,
 * shrinks the layout when the password row is not needed, then loads label text from resources.
 * The Login button, or Enter in either text box, fills the credentials held in GeneralSettings and
 * passes them to a fresh presenter, whose ValidateUser runs on the thread pool while this thread
 * waits. The outcome updates GeneralSettings, the status icon and the eEnableExportButon event.
 */
using ExportModule.Classes;
using static ExportModule.Classes.Commons;
using ExportModule.Presenter;
using Logger;
using System;
using System.Data;
using System.Threading;
using System.Windows.Forms;
using TORTEZA.Writer.SysWriterCommon;
using System.Xml;
using SYSLocalLibrary;
using System.Drawing;
using SysFramework.Tools;

namespace ExportModule.UserControls
{
    public partial class UserValidationControl : UserControl
    {

        /// <summary>
        /// Both fields end up pointing at the GeneralSettings objects whenever those exist, so
        /// setting SamAccountName or UserAdmin here changes the shared credentials too.
        /// </summary>
        private ExchangeUserCredentials m_objExchangeUserCredentials = null;
        private ExchangeUserCredentials m_objO365UserCredentials = null;
        /// <summary>
        /// Static and reassigned by each constructor, so every instance logs through the newest
        /// logger.
        /// </summary>
        public static ExceptionLogger m_objLogFile = null;
        private UserValidationControlPresenter f_objUserValidationControlPresenter = null;
        public delegate void EnableExportButton(bool p_blEnable);
        public delegate void UpdateFont(FontStyle fontStyle);
        /// <summary>
        /// Raised with true after a successful validation and false after a failed one; it is null
        /// when no handler is attached.
        /// </summary>
        public event EnableExportButton eEnableExportButon = null;
        public UserValidationControl()
        {
            m_objLogFile = new ExceptionLogger("UserValidationControl");
            InitializeComponent();

            XmlDocument xmlDoc = new XmlDocument();
            XmlNodeList xmlNodeExpAsList = null;
            xmlDoc.Load(Settings.XMLDoc.m_strBasicExportSettings);
            xmlNodeExpAsList = xmlDoc.GetElementsByTagName("Control");
            // Takes the first Control element whose name attribute is LiveExchangeControl, and if
            // none matches, m_useImpersonationExch keeps its previous value. Boolean.Parse accepts
            // only true or false (any case, surrounding spaces allowed) and otherwise throws; with
            // no try here, that exception leaves the constructor.
            foreach (XmlNode node in xmlNodeExpAsList)
            {
                if (node.Attributes[Settings.XMLDoc.m_strAttribName].Value == "LiveExchangeControl")
                {
                    Settings.GeneralSettings.m_useImpersonationExch = Boolean.Parse(node.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
                    break;
                }
            }

            // With impersonation on for the active target no password is typed, so the password
            // row is hidden, the control shrinks to 460 by 86, and the button and message labels
            // move up into the freed space.
            if (Settings.GeneralSettings.m_useImpersonationExch && ExportOptionView.ExpAs == Settings.ExportAs.EXCHANGE)
            {

                Size = new System.Drawing.Size(460, 86);
                sysBtnValidate.Location = new Point(340, 32);
                sysLblError.Location = new Point(12, 69);
                sysLblInfo.Location = new Point(12, 69);
                sysTxtPass.Visible = false;
                sysLblPass.Visible = false;
                // Pushes the flag onto credentials cached by an earlier validation so they follow
                // the current setting.
                if (Settings.GeneralSettings.m_objExchangeUserCredentials != null)
                    Settings.GeneralSettings.m_objExchangeUserCredentials.UseImpersonation = Settings.GeneralSettings.m_useImpersonationExch;
            }
            else if (Settings.GeneralSettings.m_UseImpersonationO365 && ExportOptionView.ExpAs == Settings.ExportAs.Office365)
            {
                Size = new System.Drawing.Size(460, 86);
                sysBtnValidate.Location = new Point(346, 32);
                sysLblError.Location = new Point(12, 69);
                sysTxtPass.Visible = false;
                sysLblPass.Visible = false;
                if (Settings.GeneralSettings.m_objO365UserCredentials != null)
                    Settings.GeneralSettings.m_objO365UserCredentials.UseImpersonation = Settings.GeneralSettings.m_UseImpersonationO365;
            }
            // Runs after the layout changes and replaces the designer text with resource strings.
            InitializeUserValidationControlLabelsFromResourceFile();
        }
        internal string sysGrpUserValidateText
        {
            set
            {
                sysGrpUserValidate.Text = value;
            }
        }

        internal string sysLblInfoText
        {
            set
            {
                sysLblInfo.Text = value;
            }
        }

        internal string sysTxtPassText
        {
            set
            {
                sysTxtPass.Text = value;
            }
        }

        internal string sysLblPassText
        {
            set
            {
                sysLblPass.Text = value;
            }
        }

        internal string sysLblUserNameText
        {
            set
            {
                sysLblUserName.Text = value;
            }
        }
        internal string sysBtnValidateText
        {
            set
            {
                sysBtnValidate.Text = value;
            }
        }
        public void InitializeUserValidationControlLabelsFromResourceFile()
        {
            // The resource manager is created once and shared through the static ClassObjects
            // holder.
            if (ExportModule.Classes.Commons.ClassObjects.ResourceStrManager == null)
                ExportModule.Classes.Commons.ClassObjects.ResourceStrManager = new ClassResourceManager(GetType().Namespace + ".ExportModule", typeof(ExportOptionView).Assembly);
            // Any failing lookup ends the try silently, so labels set after it keep their previous
            // text.
            try
            {
                sysGrpUserValidateText = Classes.Commons.ClassObjects.ResourceStrManager.GetString("USERVALIDATIONCONTROL_SYSGRPUSERVALIDATE", Strings.AppLanguage);
                sysLblInfoText = Classes.Commons.ClassObjects.ResourceStrManager.GetString("USERVALIDATIONCONTROL_SYSLBLINFO", Strings.AppLanguage);
                sysTxtPassText = Classes.Commons.ClassObjects.ResourceStrManager.GetString("USERVALIDATIONCONTROL_SYSTXTPASS", Strings.AppLanguage);
                sysLblPassText = Classes.Commons.ClassObjects.ResourceStrManager.GetString("USERVALIDATIONCONTROL_SYSLBLPASS", Strings.AppLanguage);
                sysLblUserNameText = Classes.Commons.ClassObjects.ResourceStrManager.GetString("USERVALIDATIONCONTROL_SYSLBLUSERNAME", Strings.AppLanguage);
                sysBtnValidateText = Classes.Commons.ClassObjects.ResourceStrManager.GetString("USERVALIDATIONCONTROL_SYSBTNVALIDATE", Strings.AppLanguage);
                ToolTip toolTip = new ToolTip();
                // Labels longer than nine characters are cut and the full text is moved to a
                // tooltip. For example, the designer text User Name : (11 characters) becomes User
                // Name... with User Name : as its tooltip.
                if (sysLblUserName.Text.Length > 9)
                {
                    string fullName = sysLblUserName.Text;
                    sysLblUserName.Text = sysLblUserName.Text.Substring(0, 9) + "...";
                    toolTip.SetToolTip(sysLblUserName, fullName);
                }
            }
            catch (Exception)
            {
            }
        }
        private void sysBtnValidate_Click(object sender, EventArgs e)
        {
            // The error text is set before any check so the label is ready whenever a later branch
            // shows it.
            sysLblError.Text = ExportModule.Settings.Message.m_InvalidUser;
            try
            {
                if (!string.IsNullOrEmpty(sysTextBoxSamActName.Text))
                {
                    if (ExportOptionView.ExpAs == Settings.ExportAs.EXCHANGE)
                    {
                        // For the EXCHANGE target a cached credential object is required; without
                        // one the error label is shown and no validation runs.
                        if (ExportModule.Settings.GeneralSettings.m_objExchangeUserCredentials == null)
                        {
                            sysLblInfo.Visible = false;
                            sysLblError.Visible = true;
                        }
                        else
                        {
                            sysLblInfo.Visible = true;
                            m_objExchangeUserCredentials = ExportModule.Settings.GeneralSettings.m_objExchangeUserCredentials;
                            m_objO365UserCredentials = ExportModule.Settings.GeneralSettings.m_objO365UserCredentials;
                            m_objExchangeUserCredentials.SamAccountName = sysTextBoxSamActName.Text;
                            // Without impersonation the typed name and password become the admin
                            // credentials used for the lookup; with impersonation the cached admin
                            // credentials stay.
                            if (!ExportModule.Settings.GeneralSettings.m_useImpersonationExch)
                            {
                                m_objExchangeUserCredentials.UserAdmin = new Credentials(sysTextBoxSamActName.Text, sysTxtPass.Text);
                            }
                            ValidateUser(m_objExchangeUserCredentials);
                        }
                    }
                    else if (ExportOptionView.ExpAs == Settings.ExportAs.Office365)
                    {
                        // For Office365 the cached object is reused if present, otherwise a new
                        // one is made; the presenter stores a new one globally after it validates
                        // successfully.
                        if (ExportModule.Settings.GeneralSettings.m_objO365UserCredentials != null)
                            m_objO365UserCredentials = ExportModule.Settings.GeneralSettings.m_objO365UserCredentials;
                        else
                            m_objO365UserCredentials = new ExchangeUserCredentials();
                        m_objO365UserCredentials.SamAccountName = sysTextBoxSamActName.Text;
                        if (!ExportModule.Settings.GeneralSettings.m_UseImpersonationO365)
                        {
                            m_objO365UserCredentials.UserAdmin = new Credentials(sysTextBoxSamActName.Text, sysTxtPass.Text);
                        }
                        ValidateUser(m_objO365UserCredentials);
                    }
                }
                else
                    SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product, ExportModule.Settings.Message.m_strMailboxNameNotValid, Choice.OK, IconType.Error);
            }
            catch (Exception exp)
            {
                m_objLogFile.LogDebug("UserValidationControl", "sysBtnValidate_Click", exp);
            }
        }

        void ValidateUser(ExchangeUserCredentials p_objExchangeUserCredentials)
        {
            try
            {
                // A new presenter is built on each call with the current ExpAs, so it fills the
                // field that its ValidateUser reads.
                f_objUserValidationControlPresenter = new UserValidationControlPresenter(p_objExchangeUserCredentials,ExportOptionView.ExpAs);

                ValidateUserParam objValidateUserParam = new ValidateUserParam();
                objValidateUserParam.m_blResult = false;
                objValidateUserParam.m_objDone = new ManualResetEvent(false);

                // The presenter's ValidateUser runs on a pool thread while WaitOne blocks this
                // thread, with no timeout, until the presenter's finally sets m_objDone; only then
                // is m_blResult read.
                ThreadPool.QueueUserWorkItem(new WaitCallback(f_objUserValidationControlPresenter.ValidateUser), objValidateUserParam);
                objValidateUserParam.m_objDone.WaitOne();

                if (objValidateUserParam.m_blResult)
                {

                    if (sysLblError.Visible)
                        sysLblError.Visible = false;

                    // When called from a thread other than the text box's owner, the font change
                    // is posted to the UI thread with BeginInvoke; otherwise it runs directly.
                    if (sysTextBoxSamActName.InvokeRequired)
                    {
                        sysTextBoxSamActName.BeginInvoke(new UpdateFont(setFontForSamAcctTextBox), FontStyle.Underline);
                    }
                    else
                        setFontForSamAcctTextBox(FontStyle.Underline);


                    // The validated name is kept in GeneralSettings for later steps, and the
                    // export button is enabled through the event.
                    Settings.GeneralSettings.m_strSamAccountName = sysTextBoxSamActName.Text;
                    Settings.GeneralSettings.m_bIsMailboxNameInvalid = false;
                    sysValidationPicBx.Image = Properties.Resources.valid;
                    if (eEnableExportButon != null)
                        eEnableExportButon(true);
                }
                else
                {
                    if (sysTextBoxSamActName.InvokeRequired)
                    {
                        sysTextBoxSamActName.BeginInvoke(new UpdateFont(setFontForSamAcctTextBox), FontStyle.Underline);
                    }
                    else
                        setFontForSamAcctTextBox(FontStyle.Strikeout);

                    // On failure the stored name is cleared and the invalid flag is set, matching
                    // what the presenter already wrote, and the export button is disabled.
                    Settings.GeneralSettings.m_strSamAccountName = "";
                    Settings.GeneralSettings.m_bIsMailboxNameInvalid = true;
                    sysLblError.Visible = true;
                    sysLblInfo.Visible = false;
                    sysValidationPicBx.Image = Properties.Resources.Invalid;
                    if (eEnableExportButon != null)
                        eEnableExportButon(false);
                }
            }
            catch (Exception)
            {
            }
        }

        private void setFontForSamAcctTextBox(FontStyle fontStyle)
        {
            try
            {
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("UserValidationControl", "setFontForSamAcctTextBox", exp);
            }
        }

        /// <summary>
        /// Returns true only for a null or empty name; a name of spaces counts as present.
        /// </summary>
        public bool checkEmptySamAccountName()
        {
               if (string.IsNullOrEmpty(sysTextBoxSamActName.Text))
               {
                   return true;              
               }
               return false;

        }

        private void sysTextBoxSamActName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // Enter runs the same path as clicking Login.
                if (e.KeyCode == Keys.Return)
                    sysBtnValidate_Click(sender, new EventArgs());
                else if (e.KeyCode == Keys.Back)
                {
                }
            }
            catch (Exception exp)
            {
                m_objLogFile.LogError("UserValidationControl", "sysTextBoxSamActName_KeyDown", exp);
            }
        }

        private void sysTxtPass_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Shares the user name box's handler, so Enter in the password box also validates.
            sysTextBoxSamActName_KeyDown(sender, e);
        }

        private void sysChkSubdomain_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void sysTextBoxSamActName_Validated(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(sysTextBoxSamActName.Text) && Settings.GeneralSettings.m_bIsMailboxNameInvalid)
            {
            }
        }
    }
}

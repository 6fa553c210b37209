/*
 * A settings panel for paper orientation, page size, header and footer text, and the font size,
 * colour and face used for export. The XmlNode constructor reads a colour and a page size from the
 * node's attributes and the other values from its child elements. It fills the page-size and
 * PDF-font lists from the shared document in Settings.XMLDoc.m_xmlDoc, then selects the saved
 * entries. Both constructors build the controls first and then put localized text on them.
 * Clicking the colour box opens a ColorDialog. A chosen colour is shown twice: the combo box
 * background is the swatch and sysLblFontColor holds its name.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Text.RegularExpressions;
using System.ComponentModel;
using log4net;
using Logger;
using SysFramework.Tools;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Most loading is wrapped in try blocks with empty catches. An exception at any step ends that
    /// method quietly, and the controls keep whatever was filled before it.
    /// </summary>
    public class PaperPreference : UserControl
    {
        #region Members
        private System.ComponentModel.IContainer components;
        private SysFramework.Tools.SysPanel.SysPanel sysPanel1;
        private System.Windows.Forms.GroupBox grbMargine;
        private System.Windows.Forms.GroupBox grbPageFormat;
        /// <summary>
        /// Internal, so other types in the same assembly can read the orientation directly; the two
        /// buttons share grbPageFormat and so exclude each other.
        /// </summary>
        internal System.Windows.Forms.RadioButton rdbLandscape;
        internal System.Windows.Forms.RadioButton rdbPortrait;
        private System.Windows.Forms.GroupBox grbPageSize;
        internal System.Windows.Forms.ComboBox cmBoxPageSize;
        private System.Windows.Forms.GroupBox groupBox1;

        internal SysFramework.Tools.SysTextBox.SysTextBox sysTxtBxHeaderText;
        private SysFramework.Tools.SysLabel.SysLabel sysLblHeader;
        internal SysFramework.Tools.SysTextBox.SysTextBox sysTxtBxFooterText;
        private SysFramework.Tools.SysLabel.SysLabel sysLblFooter;
        internal SysFramework.Tools.SysLabel.SysLabel sysLblFontColor;
        internal System.Windows.Forms.ComboBox cmbx_pdf_fontcolor;
        internal SysFramework.Tools.SysComboBox.SysComboBox SysCmbBoxPdfFont;
        private SysFramework.Tools.SysLabel.SysLabel sysLabel7;
        internal System.Windows.Forms.NumericUpDown PageFontSize;
        private SysFramework.Tools.SysLabel.SysLabel sysLabel8;
        /// <summary>
        /// The designer creates this note hidden and it is not shown by this class.
        /// </summary>
        private Label SysWarningLblFontSize;
        #endregion Members

        #region General Functions
        /// <summary>
        /// Show Profiles in a PaperPreference section of Export Message form
        /// </summary>
        public PaperPreference()
        {
            // InitializeComponent must run first, because the label setters write into controls it
            // creates.
            InitializeComponent();
            InitializePaperPreferenceControlLabelsFromResourceFile();
        }

        /// <summary>
        /// Write-only properties; each one forwards its value to the Text of a single control and
        /// is fed by InitializePaperPreferenceControlLabelsFromResourceFile.
        /// </summary>
        internal string groupBox1Text
        {
            set
            {
                this.groupBox1.Text = value;
            }
        }

        internal string grbMargineText
        {
            set
            {
                this.grbMargine.Text = value;
            }
        }

        internal string grbPageFormatText
        {
            set
            {
                this.grbPageFormat.Text = value;
            }
        }

        internal string rdbLandscapeText
        {
            set
            {
                this.rdbLandscape.Text = value;
            }
        }

        internal string rdbPortraitText
        {
            set
            {
                this.rdbPortrait.Text = value;
            }
        }

        internal string grbPageSizeText
        {
            set
            {
                this.grbPageSize.Text = value;
            }
        }

        internal string sysLblHeaderText
        {
            set
            {
                this.sysLblHeader.Text = value;
            }
        }

        internal string sysLblFooterText
        {
            set
            {
                this.sysLblFooter.Text = value;
            }
        }

        /// <summary>
        /// Show Profiles in a PaperPreference in Export Message form
        /// </summary>
        /// <param name="xmlNode"></param>
        public PaperPreference(XmlNode xmlNode)
        {
            // Controls and localized labels are set up before the node is read, so the saved
            // values below overwrite the designer defaults.
            InitializeComponent();
            InitializePaperPreferenceControlLabelsFromResourceFile();
            Color cl;
            string[] strColorVal = null;
            try
            {
                #region Backcolor
                // At the time of background color setting, Window form pair may be vary.
                // Thus comma in the value is checked
                if (xmlNode.Attributes[Settings.XMLDoc.m_strAttribBackColor].Value.ToString().Contains(","))
                {
                    // In case of custom colors, Value may be "223,245,388"
                    // So, it need to parse with well format
                    strColorVal = xmlNode.Attributes[Settings.XMLDoc.m_strAttribBackColor].Value.ToString().Split(',');
                    // Each part must be an integer from 0 to 255, or Color.FromArgb throws and the
                    // outer catch stops all later loading. For example "255,128,0" gives an opaque
                    // orange with alpha 255.
                    cl = Color.FromArgb(int.Parse(strColorVal[0]), int.Parse(strColorVal[1]), int.Parse(strColorVal[2]));
                }
                else
                {
                    // Color.FromName does not throw on an unknown name; it returns a colour whose
                    // ARGB value is zero.
                    cl = Color.FromName(xmlNode.Attributes[Settings.XMLDoc.m_strAttribBackColor].Value.ToString());
                }
                // Only the page-size and orientation boxes take this background; the header/footer
                // box keeps its own colour.
                grbPageSize.BackColor = cl;
                grbPageFormat.BackColor = cl;
                #endregion Backeground color
                #region Child nodes
                // At the time of parameter setting of form, Window form pair may be vary.
                // Thus check child nodes of the selected node.
                if (xmlNode.HasChildNodes)
                {
                    // Reading page format
                    for (int index = 0; index < xmlNode.ChildNodes.Count; index++)
                    {
                        // Children are matched on their name attribute, and "true" is compared in
                        // lower case, so "True" also counts. A child without that attribute throws
                        // and ends loading. If both orientations are true, the later child wins
                        // because checking one radio button clears the other.
                        if (xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribName].Value == "Landscape" && xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().ToLower() == "true")
                        {
                            this.rdbLandscape.Checked = true;
                            continue;
                        }
                        if (xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribName].Value == "Portrait" && xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString().ToLower() == "true")
                        {
                            this.rdbPortrait.Checked = true;
                            continue;
                        }
                        if (xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribName].Value == "FontSize")
                        {
                            // The value must lie in the control's 7 to 20 range. Outside it,
                            // setting Value throws and the outer catch skips every remaining step.
                            this.PageFontSize.Value = decimal.Parse(xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribValue].Value);
                            continue;
                        }
                        if (xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribName].Value == "FontColor")
                        {
                            // IsKnownColor chooses the format. When it is true, the display-value
                            // attribute holds a colour name. When it is false, the value attribute
                            // holds a signed ARGB integer: "-16777216" is 0xFF000000, opaque
                            // black, and its Name becomes "ff000000".
                            if(Boolean.Parse(xmlNode.ChildNodes[index].Attributes["IsKnownColor"].Value))
                            {
                                this.cmbx_pdf_fontcolor.BackColor = Color.FromName(xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribDisplayValue].Value.ToString());
                                this.sysLblFontColor.Text = this.cmbx_pdf_fontcolor.BackColor.Name.ToString();
                            }
                            else
                            {
                                this.cmbx_pdf_fontcolor.BackColor = Color.FromArgb(Int32.Parse(xmlNode.ChildNodes[index].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString()));
                                this.sysLblFontColor.Text = this.cmbx_pdf_fontcolor.BackColor.Name.ToString();
                            }
                        }
                    }
                    // Covers a node whose children name no orientation, or one whose orientation
                    // values are not true.
                    if (!this.rdbLandscape.Checked && !this.rdbPortrait.Checked)
                    {
                        this.rdbLandscape.Checked = true;
                    }
                }
                #endregion Child nodes
                #region Page Size
                // At the time of parameter setting of form, Window form pair may be vary.
                // Thus page size is reset with previous values.
                int index1 = 0;
                XmlNodeList xmlNodeList = null;
                // This finds every PageSettings element anywhere in the shared document. Each
                // child of each match adds its display name, so the list order follows document
                // order.
                xmlNodeList = Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("PageSettings");
                foreach (XmlNode node in xmlNodeList)
                {
                    foreach (XmlNode nodePageSetting in node)
                    {
                        this.cmBoxPageSize.Items.Add(nodePageSetting.Attributes[Settings.XMLDoc.m_strAttribDisplayName].Value.ToString());
                        ++index1;
                    }
                }
                #endregion Page Size
                #region Pdf font and Populate the available option
                XmlNodeList tagPDF = null;
                XmlNode nodePDF;
                tagPDF = Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("PdfFontTypelist");
                nodePDF = tagPDF[0];
                // Same list build as Load_PDF_Font: only the first PdfFontTypelist element is
                // used. Right after this, the saved font is read from the fifth child of xmlNode
                // by position, not by name, so the order of the children matters.
                this.SysCmbBoxPdfFont.Items.Clear();
                foreach (XmlNode nodePageSetting in nodePDF)
                {
                    this.SysCmbBoxPdfFont.Items.Add(nodePageSetting.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString());
                }
                // Selected item
                this.SysCmbBoxPdfFont.SelectedItem = xmlNode.ChildNodes[4].Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString();
                #endregion

                // This runs last because selecting by item only works once the page-size list has
                // been filled above.
                this.cmBoxPageSize.SelectedItem = (string)(xmlNode.Attributes[Settings.XMLDoc.m_strAttribValue].Value.ToString());
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Initialize labels with current language data
        /// </summary>
        public void InitializePaperPreferenceControlLabelsFromResourceFile()
        {
            try
            {
                // Every string is looked up for the current AppLanguage. The footer label must be
                // set before the length check below, which shortens it.
                this.groupBox1Text = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GROUPBOX1", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.grbMargineText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GRBMARGINE", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.grbPageFormatText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GRBPAGEFORMAT", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.rdbLandscapeText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_RDBLANDSCAPE", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.rdbPortraitText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_RDBPORTRAIT", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.grbPageSizeText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_GRBPAGESIZE", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.sysLblHeaderText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_SYSLBLHEADER", ExportModule.Classes.Commons.Strings.AppLanguage);
                this.sysLblFooterText = ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_SYSLBLFOOTER", ExportModule.Classes.Commons.Strings.AppLanguage);
                ToolTip tt = new ToolTip();
                // A footer label longer than 15 characters is cut to 15 plus "...", and the full
                // text moves into a tooltip. For example, "Footer Text (optional)" (22 characters)
                // shows as "Footer Text (op...".
                if (sysLblFooter.Text.Length > 15)
                {
                    string original = sysLblFooter.Text;
                    sysLblFooter.Text = sysLblFooter.Text.Substring(0, 15) + "...";
                    tt.SetToolTip(sysLblFooter, original);
                }
            }
            catch(Exception e)
            { }
        }
        #endregion General Functions

        #region PDF font loader
        /// <summary>
        /// Fills the pdf font list
        /// </summary>
        public void Load_PDF_Font() 
        {
            XmlNodeList tagPDF = null;
            XmlNode nodePDF;
            // The list is cleared before refilling, so repeated calls do not duplicate entries.
            // Clearing also drops the current selection, so a caller must reselect the font
            // afterwards.
            tagPDF = Settings.XMLDoc.m_xmlDoc.GetElementsByTagName("PdfFontTypelist");
            nodePDF = tagPDF[0];
            this.SysCmbBoxPdfFont.Items.Clear();
            foreach (XmlNode nodePageSetting in nodePDF)
            {
                this.SysCmbBoxPdfFont.Items.Add(nodePageSetting.Attributes[Settings.XMLDoc.m_strAttribName].Value.ToString());
            }

        }
        #endregion PDF font loader

        #region PDF Font Color
        /// <summary>
        /// Font color and color checker for form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cmbx_Fontcolor_Click(object sender, EventArgs e)
        {
            try
            {
                // The pattern matches a string of three, four, six, seven or eight hex digits. A
                // colour with a known name, such as "Red", does not match and is applied. A colour
                // without one has an eight-digit Name such as "ff3366cc", which matches and brings
                // up the alert instead.
                Regex mRegex = new Regex("^(?:[0-9a-fA-F]{3,4}){1,2}$");
                ColorDialog colorDlg = new ColorDialog();
                // With full open and any-colour both off, the dialog offers only its preset
                // palette and no custom colour editor.
                colorDlg.AllowFullOpen = false;
                colorDlg.AnyColor = false;
                colorDlg.SolidColorOnly = false;
                // Cancel keeps the colour chosen before.
                if (colorDlg.ShowDialog() != DialogResult.OK) return;
                if (mRegex.IsMatch(colorDlg.Color.Name))
                {
                    // Only the localized note is shown; the label and swatch keep the colour
                    // chosen before.
                    SysUtil.ShowAlert("PrinoVex ", Settings.Constant.m_Product, ExportModule.Classes.Commons.ClassObjects.ResourceStrManager.GetString("PAPERPREFERENCE_COLORNOTELABLE1", ExportModule.Classes.Commons.Strings.AppLanguage), Choice.OK, IconType.Information);
                }
                else
                {
                    // The name goes into the label and the colour into the combo box background;
                    // the box itself holds no items.
                    this.sysLblFontColor.Text = colorDlg.Color.Name;
                    this.cmbx_pdf_fontcolor.BackColor = colorDlg.Color;
                }
            }
            catch (Exception err) 
            { 
            }
        }
        #endregion Font color and color
        #region PDF Font selection controller
        /// <summary>
        /// Function to select font while selecting font reader pdf font type.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SysCmbBoxPdfFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs every time the font selection changes.
            this.SysCmbBoxPdfFont.SelectedItem = SysCmbBoxPdfFont.Text.ToString();
        }
        #endregion Font controller
        #region Component Designer generated code
        /// <summary>
        /// Release the component.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Components are released only on an explicit dispose and when a container exists; the
            // base class still runs either way.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Initialize required items.
        /// </summary>
        private void InitializeComponent()
        {
            this.sysPanel1 = new SysFramework.Tools.SysPanel.SysPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.SysWarningLblFontSize = new System.Windows.Forms.Label();
            this.sysLblFontColor = new SysFramework.Tools.SysLabel.SysLabel();
            this.cmbx_pdf_fontcolor = new System.Windows.Forms.ComboBox();
            this.SysCmbBoxPdfFont = new SysFramework.Tools.SysComboBox.SysComboBox();
            this.sysLabel7 = new SysFramework.Tools.SysLabel.SysLabel();
            this.PageFontSize = new System.Windows.Forms.NumericUpDown();
            this.sysLabel8 = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysTxtBxHeaderText = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysLblHeader = new SysFramework.Tools.SysLabel.SysLabel();
            this.sysTxtBxFooterText = new SysFramework.Tools.SysTextBox.SysTextBox();
            this.sysLblFooter = new SysFramework.Tools.SysLabel.SysLabel();
            this.grbMargine = new System.Windows.Forms.GroupBox();
            this.grbPageFormat = new System.Windows.Forms.GroupBox();
            this.rdbLandscape = new System.Windows.Forms.RadioButton();
            this.rdbPortrait = new System.Windows.Forms.RadioButton();
            this.grbPageSize = new System.Windows.Forms.GroupBox();
            this.cmBoxPageSize = new System.Windows.Forms.ComboBox();
            this.sysPanel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageFontSize)).BeginInit();
            this.grbMargine.SuspendLayout();
            this.grbPageFormat.SuspendLayout();
            this.grbPageSize.SuspendLayout();
            this.SuspendLayout();
            // 
            // sysPanel1
            // 
            this.sysPanel1.Controls.Add(this.groupBox1);
            this.sysPanel1.Controls.Add(this.grbMargine);
            this.sysPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysPanel1.DoubleBuffer = false;
            this.sysPanel1.IsCurledEdge = false;
            this.sysPanel1.Location = new System.Drawing.Point(0, 0);
            this.sysPanel1.Movable = false;
            this.sysPanel1.Name = "sysPanel1";
            this.sysPanel1.PanelBorderColor = SysFramework.Tools.SysPanel.SysPanel.MyEnum.Default;
            this.sysPanel1.Size = new System.Drawing.Size(629, 242);
            this.sysPanel1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.SysWarningLblFontSize);
            this.groupBox1.Controls.Add(this.sysLblFontColor);
            this.groupBox1.Controls.Add(this.cmbx_pdf_fontcolor);
            this.groupBox1.Controls.Add(this.SysCmbBoxPdfFont);
            this.groupBox1.Controls.Add(this.sysLabel7);
            this.groupBox1.Controls.Add(this.PageFontSize);
            this.groupBox1.Controls.Add(this.sysLabel8);
            this.groupBox1.Controls.Add(this.sysTxtBxHeaderText);
            this.groupBox1.Controls.Add(this.sysLblHeader);
            this.groupBox1.Controls.Add(this.sysTxtBxFooterText);
            this.groupBox1.Controls.Add(this.sysLblFooter);
            this.groupBox1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.groupBox1.ForeColor = System.Drawing.Color.MidnightBlue;
            this.groupBox1.Location = new System.Drawing.Point(3, 106);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(623, 133);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Header and Footer";
            // 
            // SysWarningLblFontSize
            // 
            this.SysWarningLblFontSize.AutoSize = true;
            this.SysWarningLblFontSize.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.SysWarningLblFontSize.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.SysWarningLblFontSize.Location = new System.Drawing.Point(75, 108);
            this.SysWarningLblFontSize.Name = "SysWarningLblFontSize";
            this.SysWarningLblFontSize.Size = new System.Drawing.Size(341, 13);
            this.SysWarningLblFontSize.TabIndex = 45;
            this.SysWarningLblFontSize.Text = "*Note: Font size, Font color and Font is applicable for Mails only.";
            this.SysWarningLblFontSize.Visible = false;
            // 
            // sysLblFontColor
            // 
            this.sysLblFontColor.AutoSize = true;
            this.sysLblFontColor.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblFontColor.Location = new System.Drawing.Point(550, 29);
            this.sysLblFontColor.Movable = false;
            this.sysLblFontColor.Name = "sysLblFontColor";
            this.sysLblFontColor.Size = new System.Drawing.Size(62, 13);
            this.sysLblFontColor.TabIndex = 42;
            this.sysLblFontColor.Text = "Font Color";
            // 
            // cmbx_pdf_fontcolor
            // 
            this.cmbx_pdf_fontcolor.FormattingEnabled = true;
            this.cmbx_pdf_fontcolor.Location = new System.Drawing.Point(490, 27);
            this.cmbx_pdf_fontcolor.Name = "cmbx_pdf_fontcolor";
            this.cmbx_pdf_fontcolor.Size = new System.Drawing.Size(54, 21);
            this.cmbx_pdf_fontcolor.TabIndex = 43;
            this.cmbx_pdf_fontcolor.Click += new System.EventHandler(this.cmbx_Fontcolor_Click);
            // 
            // SysCmbBoxPdfFont
            // 
            this.SysCmbBoxPdfFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.SysCmbBoxPdfFont.FormattingEnabled = true;
            this.SysCmbBoxPdfFont.Location = new System.Drawing.Point(420, 70);
            this.SysCmbBoxPdfFont.Name = "SysCmbBoxPdfFont";
            this.SysCmbBoxPdfFont.Size = new System.Drawing.Size(136, 21);
            this.SysCmbBoxPdfFont.TabIndex = 41;
            this.SysCmbBoxPdfFont.SelectedIndexChanged += new System.EventHandler(this.SysCmbBoxPdfFont_SelectedIndexChanged);
            // 
            // sysLabel7
            // 
            this.sysLabel7.AutoSize = true;
            this.sysLabel7.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabel7.Location = new System.Drawing.Point(305, 70);
            this.sysLabel7.Movable = false;
            this.sysLabel7.Name = "sysLabel7";
            this.sysLabel7.Size = new System.Drawing.Size(52, 13);
            this.sysLabel7.TabIndex = 40;
            this.sysLabel7.Text = "Font      :";
            // 
            // PageFontSize
            // 
            this.PageFontSize.Location = new System.Drawing.Point(420, 27);
            this.PageFontSize.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.PageFontSize.Minimum = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.PageFontSize.Name = "PageFontSize";
            this.PageFontSize.ReadOnly = true;
            this.PageFontSize.Size = new System.Drawing.Size(56, 21);
            this.PageFontSize.TabIndex = 37;
            this.PageFontSize.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            // 
            // sysLabel8
            // 
            this.sysLabel8.AutoSize = true;
            this.sysLabel8.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLabel8.Location = new System.Drawing.Point(305, 29);
            this.sysLabel8.Movable = false;
            this.sysLabel8.Name = "sysLabel8";
            this.sysLabel8.Size = new System.Drawing.Size(66, 13);
            this.sysLabel8.TabIndex = 38;
            this.sysLabel8.Text = "Font Size   :";
            // 
            // sysTxtBxHeaderText
            // 
            this.sysTxtBxHeaderText.CueText = null;
            this.sysTxtBxHeaderText.Location = new System.Drawing.Point(152, 29);
            this.sysTxtBxHeaderText.Name = "sysTxtBxHeaderText";
            this.sysTxtBxHeaderText.Size = new System.Drawing.Size(145, 21);
            this.sysTxtBxHeaderText.TabIndex = 34;
            // 
            // sysLblHeader
            // 
            this.sysLblHeader.AutoSize = true;
            this.sysLblHeader.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblHeader.Location = new System.Drawing.Point(6, 35);
            this.sysLblHeader.Movable = false;
            this.sysLblHeader.Name = "sysLblHeader";
            this.sysLblHeader.Size = new System.Drawing.Size(91, 13);
            this.sysLblHeader.TabIndex = 33;
            this.sysLblHeader.Text = "Header Text       :";
            // 
            // sysTxtBxFooterText
            // 
            this.sysTxtBxFooterText.CueText = null;
            this.sysTxtBxFooterText.Location = new System.Drawing.Point(152, 70);
            this.sysTxtBxFooterText.Name = "sysTxtBxFooterText";
            this.sysTxtBxFooterText.Size = new System.Drawing.Size(145, 21);
            this.sysTxtBxFooterText.TabIndex = 32;
            // 
            // sysLblFooter
            // 
            this.sysLblFooter.AutoSize = true;
            this.sysLblFooter.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sysLblFooter.Location = new System.Drawing.Point(6, 73);
            this.sysLblFooter.Movable = false;
            this.sysLblFooter.Name = "sysLblFooter";
            this.sysLblFooter.Size = new System.Drawing.Size(79, 13);
            this.sysLblFooter.TabIndex = 31;
            this.sysLblFooter.Text = "Footer Text    :";
            // 
            // grbMargine
            // 
            this.grbMargine.Controls.Add(this.grbPageFormat);
            this.grbMargine.Controls.Add(this.grbPageSize);
            this.grbMargine.Dock = System.Windows.Forms.DockStyle.Top;
            this.grbMargine.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbMargine.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grbMargine.Location = new System.Drawing.Point(0, 0);
            this.grbMargine.Margin = new System.Windows.Forms.Padding(0);
            this.grbMargine.Name = "grbMargine";
            this.grbMargine.Size = new System.Drawing.Size(629, 103);
            this.grbMargine.TabIndex = 4;
            this.grbMargine.TabStop = false;
            this.grbMargine.Text = "Paper Layout";
            // 
            // grbPageFormat
            // 
            this.grbPageFormat.Controls.Add(this.rdbLandscape);
            this.grbPageFormat.Controls.Add(this.rdbPortrait);
            this.grbPageFormat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbPageFormat.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grbPageFormat.Location = new System.Drawing.Point(24, 16);
            this.grbPageFormat.Name = "grbPageFormat";
            this.grbPageFormat.Size = new System.Drawing.Size(275, 73);
            this.grbPageFormat.TabIndex = 10;
            this.grbPageFormat.TabStop = false;
            this.grbPageFormat.Text = "Paper Orientation";
            // 
            // rdbLandscape
            // 
            this.rdbLandscape.AutoSize = true;
            this.rdbLandscape.Checked = true;
            this.rdbLandscape.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rdbLandscape.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rdbLandscape.Location = new System.Drawing.Point(40, 20);
            this.rdbLandscape.Name = "rdbLandscape";
            this.rdbLandscape.Size = new System.Drawing.Size(79, 17);
            this.rdbLandscape.TabIndex = 1;
            this.rdbLandscape.TabStop = true;
            this.rdbLandscape.Text = "Landscape";
            this.rdbLandscape.UseVisualStyleBackColor = true;
            // 
            // rdbPortrait
            // 
            this.rdbPortrait.AutoSize = true;
            this.rdbPortrait.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.rdbPortrait.ForeColor = System.Drawing.Color.MidnightBlue;
            this.rdbPortrait.Location = new System.Drawing.Point(40, 43);
            this.rdbPortrait.Name = "rdbPortrait";
            this.rdbPortrait.Size = new System.Drawing.Size(63, 17);
            this.rdbPortrait.TabIndex = 0;
            this.rdbPortrait.Text = "Portrait";
            this.rdbPortrait.UseVisualStyleBackColor = true;
            // 
            // grbPageSize
            // 
            this.grbPageSize.Controls.Add(this.cmBoxPageSize);
            this.grbPageSize.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.grbPageSize.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grbPageSize.Location = new System.Drawing.Point(311, 16);
            this.grbPageSize.Name = "grbPageSize";
            this.grbPageSize.Size = new System.Drawing.Size(295, 73);
            this.grbPageSize.TabIndex = 11;
            this.grbPageSize.TabStop = false;
            this.grbPageSize.Text = "Page Size";
            // 
            // cmBoxPageSize
            // 
            this.cmBoxPageSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmBoxPageSize.FormattingEnabled = true;
            this.cmBoxPageSize.Location = new System.Drawing.Point(55, 29);
            this.cmBoxPageSize.Name = "cmBoxPageSize";
            this.cmBoxPageSize.Size = new System.Drawing.Size(202, 21);
            this.cmBoxPageSize.TabIndex = 0;
            // 
            // PaperPreference
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.sysPanel1);
            this.Name = "PaperPreference";
            this.Size = new System.Drawing.Size(629, 242);
            this.sysPanel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PageFontSize)).EndInit();
            this.grbMargine.ResumeLayout(false);
            this.grbPageFormat.ResumeLayout(false);
            this.grbPageFormat.PerformLayout();
            this.grbPageSize.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion Component Designer generated code
    }
}

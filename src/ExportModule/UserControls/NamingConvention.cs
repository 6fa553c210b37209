/*
 * Builds the naming-convention panel from an XML settings node. It colours the group box and fills
 * the naming-convention list, either from the node's own children or from the shared settings
 * document. In the second case it also fills the delimiter list and picks a delimiter from the
 * basic export settings file. The outer catch stops setup at the first step that throws, leaving
 * every later step undone. The parameterless constructor only builds and localizes the controls.
 */
using static ExportModule.Classes.Commons;
using SYSLocalLibrary;
using System;
using System.Drawing;
using System.Windows.Forms;
using static ExportModule.Settings;

namespace ExportModule.UserControls
{
    /// <summary>
    /// Naming Conventions
    /// </summary>
    public partial class NamingConvention : UserControl
    {
        private System.Xml.XmlNode m_objXmlNode;
        private System.Xml.XmlDocument m_objXmlDoc;
        /// <summary>
        /// Reused for the back colour and then the fore colour of the group box.
        /// </summary>
        Color objColor;
        string[] f_colorCode = null;

        public NamingConvention()
        {
            // InitializeComponent must come first because the label setters write into controls it
            // creates.
            InitializeComponent();
            InitializeNamingConventionControlLabelsFromResourceFile();
        }

        public NamingConvention(System.Xml.XmlNode xmlNode)
        {
            m_objXmlNode = xmlNode;
            InitializeComponent();
            InitializeNamingConventionControlLabelsFromResourceFile();

            try
            {
                // A comma marks an RGB list: "240,248,255" splits into three parts and gives
                // FromArgb(240, 248, 255). Any other text is read as a known colour name.
                if (xmlNode.Attributes[XMLDoc.m_strAttribBackColor].Value.ToString().Contains(","))
                {
                    f_colorCode = xmlNode.Attributes[XMLDoc.m_strAttribBackColor].Value.ToString().Split(',');
                    objColor = Color.FromArgb(int.Parse(f_colorCode[0]), int.Parse(f_colorCode[1]), int.Parse(f_colorCode[2]));
                }
                else
                {
                    objColor = Color.FromName(xmlNode.Attributes[XMLDoc.m_strAttribBackColor].Value.ToString());
                }

                sysGrpNamingConvension.BackColor = objColor;
                // Only the font family comes from the attribute; the size 8.25 and bold style are
                // fixed.
                sysGrpNamingConvension.Font = new System.Drawing.Font(xmlNode.Attributes[XMLDoc.m_strAttribFont].Value.ToString(), 8.25F, System.Drawing.FontStyle.Bold);
                objColor = Color.FromName(xmlNode.Attributes[XMLDoc.m_strAttribForeColor].Value.ToString());
                sysGrpNamingConvension.ForeColor = objColor;

                // Each child is one choice. A value that Convert.ToBoolean cannot parse throws to
                // the outer catch. The delimiter list is not filled on this path.
                if (xmlNode.HasChildNodes)
                {
                    int i = 0;
                    foreach (System.Xml.XmlNode objXmlNode in xmlNode.ChildNodes)
                    {
                        cmbNamingConvention.Items.Add(objXmlNode.Attributes[XMLDoc.m_strAttribName].Value.ToString());
                        if (Convert.ToBoolean(objXmlNode.Attributes[XMLDoc.m_strAttribValue].Value.ToString()))
                        {
                            // The last child marked true wins. For children A=false, B=true,
                            // C=true, index 2 is selected.
                            cmbNamingConvention.SelectedIndex = i;
                        }

                        i++;
                    }
                }
                else
                {
                    System.Xml.XmlNodeList NamingconventionNode = null;
                    try
                    {
                        // Collects choices from every NamingConvention element in the shared
                        // document. The null check skips child nodes without attributes, such as
                        // comments and text.
                        NamingconventionNode = XMLDoc.m_xmlDoc.GetElementsByTagName("NamingConvention");
                        foreach (System.Xml.XmlNode NamingconventionTag in NamingconventionNode)
                        {
                            foreach (System.Xml.XmlNode SingleNaming in NamingconventionTag)
                            {
                                if ((SingleNaming.Attributes != null))
                                    cmbNamingConvention.Items.Add(SingleNaming.Attributes[XMLDoc.m_strAttribName].Value.ToString());
                            }
                        }
                        //for Getting selected Value
                        cmbNamingConvention.SelectedItem = xmlNode.Attributes[XMLDoc.m_strAttribValue].Value.ToString();
                    }
                    catch (Exception ex) { }

                    // This loop sits outside the inner try and does not check attributes, so a
                    // child without them throws to the outer catch.
                    NamingconventionNode = XMLDoc.m_xmlDoc.GetElementsByTagName("Delimiters");
                    foreach (System.Xml.XmlNode NamingconventionTag in NamingconventionNode)
                    {
                        foreach (System.Xml.XmlNode SingleNaming in NamingconventionTag)
                        {
                            cmb_Delimier.Items.Add(SingleNaming.Attributes[XMLDoc.m_strAttribName].Value.ToString());
                        }
                    }

                    try
                    {
                        System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                        xmlDoc.Load(XMLDoc.m_strBasicExportSettings);
                        // The tag name joins the current export format with the setting suffix, so
                        // each format reads its own settings element.
                        System.Xml.XmlNodeList Node_GeneralOptions = xmlDoc.GetElementsByTagName(GeneralSettings.ExportAs + XMLDoc.m_strAttribSetting); //getting only SettingsNode inside GeneralOptions

                        if (GeneralSettings.ExportAs != "PDF")
                        {
                            System.Xml.XmlNode GetAllGeneralOptionNodes = Node_GeneralOptions[0]; //getting list of all nodes associated with GeneralOption
                            foreach (System.Xml.XmlNode X in Node_GeneralOptions)
                            {
                                foreach (System.Xml.XmlNode SettingNode in X)
                                {
                                    // Each setting node's value is tried in turn, so the last
                                    // value that matches a list item stays selected.
                                    cmb_Delimier.SelectedItem = SettingNode.Attributes[XMLDoc.m_strAttribValue].Value.ToString();
                                }
                                // If nothing matched, SelectedItem is null and this call throws,
                                // which the surrounding catch absorbs before strDelimiter is set.
                                GeneralSettings.strDelimiter = cmb_Delimier.SelectedItem.ToString();
                                
                            }
                        }
                        else
                        {
                            try
                            {
                                // When no element matches, this index yields null and the loop
                                // below throws into the catch. On the PDF path strDelimiter is
                                // never updated.
                                System.Xml.XmlNode GetAllGeneralOptionNodes = Node_GeneralOptions[0]; //getting list of all nodes associated with GeneralOption
                                foreach (System.Xml.XmlNode X in GetAllGeneralOptionNodes)
                                {
                                    // Takes the value from the second child of each entry.
                                    cmb_Delimier.SelectedItem = X.ChildNodes[1].Attributes[XMLDoc.m_strAttribValue].Value.ToString();
                                }
                            }
                            catch (Exception ex) { }
                        }
                    }
                    catch (Exception ex) { }
                }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// InitializeComponent subscribes this handler; its body takes no action when the selection
        /// changes.
        /// </summary>
        private void cmbNamingConvention_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

    }
}

/*
 * Loads a rule XML document and shows its MailRule elements in a checkable tree list, with the
 * focused rule's details drawn in the description panel. The constructor chooses the mode: a
 * non-empty file name means import and loads that file, and an empty one means export and loads
 * the application's rules file. If the file is missing, it loads a skeleton root with an empty
 * MailRules child. Each tree row keeps its XmlElement in Tag, so ticking a box writes the enabled
 * attribute back into the loaded document. In export mode, OK copies the ticked rules into a new
 * document and saves it to the file the user picks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ObroVik.AddIns.Common;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms
{
    public partial class frmExportImport : XtraForm
    {
        /// <summary>
        /// Set once in the constructor; only the export case does any work in the OK handler.
        /// </summary>
        private enum FormState
        {
            isExport,
            isImport
        }

        private FormState formState;
        // Main rule document
        private readonly XmlDocument xmlRules = new XmlDocument();
        /// <summary>
        /// The root's first child node, read as MailRules; every tree row's Tag points at one of
        /// its MailRule children.
        /// </summary>
        private XmlElement elementRules;
        /// <summary>
        /// Element of the focused row, refreshed by SelectRuleNode; null when no row has focus.
        /// </summary>
        private XmlElement elementRule;
        private ViewRuleDetails RuleDetails;
        /// <summary>
        /// Inner XML of the document as it was right after loading.
        /// </summary>
        private string stRulesInnerXmlOld;
        private readonly obdelixAddressBook addressBookInForm;
        /// <summary>
        /// Kept in a field so ConnectButtonHandlers and DisconnectButtonHandlers add and remove the
        /// same delegate.
        /// </summary>
        private ObroVik.AddIns.Templates.DialogTemplate.ClickEventHandler okClickHandler;
        private const int EnabledRuleImageIndex = 0;
        private const int DisabledRuleImageIndex = 1;
        AddinModule currentModule = AddinModule.CurrentInstance;
        /// <summary>
        /// An empty fileName selects export of the current rules file; any other value selects
        /// import from that path.
        /// </summary>
        public frmExportImport(string fileName)
        {
            // The custom skin assembly is registered before InitializeComponent, which applies the
            // "Ixnenex_Blue1" skin by name.
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.IxnenexSP).Assembly);
            InitializeComponent();
            // SetView4Metro runs only when the host's major version is 15 or higher.
            if (currentModule.obdelixOutlookVersionInfo.VersionMajor >= 15)
            {
                SetView4Metro();
            }

            // Pins the minimum size to the size set in the designer, so the form and the top panel
            // can grow but not shrink below it.
            MinimumSize = Size;
            TopPanel.MinimumSize = TopPanel.Size;

            // These DialogResult values let the buttons close the form, and Enter and Esc map onto
            // them through AcceptButton and CancelButton.
            dialogTemplate.btnOk.DialogResult = DialogResult.OK;
            dialogTemplate.btnCancel.DialogResult = DialogResult.Cancel;
            AcceptButton = dialogTemplate.btnOk;
            CancelButton = dialogTemplate.btnCancel;
            okClickHandler = dialogTemplate_ObdelixOkClick;

            cbEnableAnd4ValueList.Text = "Enable 'and' for lists";
            cbEnableAnd4ValueList.ToolTip = "Enable logic operation 'and' for list of values";
            addressBookInForm = new obdelixAddressBook();

            string fileNeedToDownload = "";
            if (fileName != "")
            {
                dialogTemplate.TextOkButton = "Import";
                formState = FormState.isImport;
                fileNeedToDownload = fileName;
            }
            else
            {
                dialogTemplate.TextOkButton = "Export";
                formState = FormState.isExport;
                fileNeedToDownload = AppOptions.stRulesFileName;
            }

            // With no file on disk, the skeleton still has MailRules as its first child, so the
            // lookup below and the tree fill work on an empty list.
            if (File.Exists(fileNeedToDownload))
            {
                xmlRules.Load(fileNeedToDownload);
            }
            else
            {
                string stRulesFileStandard = "<IxneNex.OutgoingEmailChecker-Outlook version=\"1.0\"><MailRules/></IxneNex.OutgoingEmailChecker-Outlook>";
                xmlRules.LoadXml(stRulesFileStandard);
            }
            stRulesInnerXmlOld = xmlRules.InnerXml;
            // Relies on MailRules being the very first child node of the root.
            elementRules = (XmlElement)xmlRules.DocumentElement.ChildNodes[0];
            RuleDetails = new ViewRuleDetails(RuleDescriptionScroll, false);
            InitTreeViewRul();
            // Focuses the first row, if any, and then draws its details; with an empty tree both
            // calls pass null and the details are refreshed with a null rule.
            treeViewRul.FocusedNode = treeViewRul.MoveFirst();
            SelectRuleNode(GetSelectedRuleNode());
            ActiveControl = RuleDescriptionPanel; // to not have 4-free suggestions from Yandex toolbar
        }

        /// <summary>
        /// Rebuilds the rows from elementRules, replacing the placeholder nodes added in the
        /// designer; EndUpdate sits in finally so drawing resumes even if reading a rule throws.
        /// </summary>
        private void InitTreeViewRul()
        {
            treeViewRul.BeginUpdate();
            TreeListNode node;

            try
            {
                treeViewRul.Nodes.Clear();

                foreach (XmlElement xmlNode in elementRules.SelectNodes("MailRule"))
                {
                    node = treeViewRul.AppendNode(null, null);
                    // Only the exact value "1" ticks the box; a missing attribute or any other
                    // text leaves it unticked.
                    node.SetValue(trcolCheck, (xmlNode.GetAttribute("enabled") == "1"));
                    // The caption is the text of the rule's first child, prefixed with a space.
                    node.SetValue(trcolRule, " " + xmlNode.ChildNodes[0].InnerText);
                    // Tag holds the element from xmlRules itself, so later attribute edits through
                    // Tag change the loaded document.
                    node.Tag = xmlNode;
                }
            }
            finally
            {
                treeViewRul.EndUpdate();
            }
        }

        // select the Node and view rule settings in the RuleDetails-window
        private void SelectRuleNode(TreeListNode node)
        {
            // A null node skips the focus change, but the details are still refreshed from
            // whatever row is focused.
            if (node != null)
            {
                node.TreeList.FocusedNode = node;
            }
            elementRule = GetSelectedRule();
            RuleDetails.RefreshRuleDetails(elementRule, string.Empty, ObdelixControls.ControlDPIExtensions.GetDPI(this), ObdelixControls.ControlDPIExtensions.GetDPIFactor(this));
        }

        // Get the selected Node
        private TreeListNode GetSelectedRuleNode()
        {
            return treeViewRul.FocusedNode;
        }

        // Get the rule of the selected Node
        private XmlElement GetSelectedRule()
        {
            return treeViewRul.FocusedNode != null ? (XmlElement)treeViewRul.FocusedNode.Tag : null;
        }

        /// <summary>
        /// Builds a new document in tree order from the ticked rows only. For example, with three
        /// rows where the first and third are ticked, MailRules gets two deep copies, the first
        /// rule and then the third. ImportNode copies, so xmlRules is left unchanged.
        /// </summary>
        private XmlDocument GetCheckedRules()
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlDeclaration xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);
            // The document is still empty, so DocumentElement is null and the declaration becomes
            // its first node.
            xmlDocument.InsertBefore(xmldecl, xmlDocument.DocumentElement);

            // The root copies the loaded root's name and attributes, and MailRules becomes its
            // first child, the shape the constructor reads back on import.
            XmlNode outputRoot = xmlDocument.ImportNode(xmlRules.DocumentElement, false);
            XmlElement outputMailRules = xmlDocument.CreateElement("MailRules");

            foreach (TreeListNode node in treeViewRul.Nodes)
            {
              // Cells are filled with bool values, so ToString gives "True" or "False", which
              // Boolean.Parse accepts.
              if (Boolean.Parse(node.GetValue(trcolCheck).ToString()))
              {
                XmlElement rule = (XmlElement)node.Tag;
                XmlNode import = xmlDocument.ImportNode(rule, true);
                outputMailRules.AppendChild(import);
              }
            }

            outputRoot.AppendChild(outputMailRules);
            // Appended after the declaration, making it the document element.
            xmlDocument.AppendChild(outputRoot);
            return xmlDocument;
        }

        private void treeViewRul_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
          SelectRuleNode(e.Node);
        }

        private void treeViewRul_AfterCheckNode(object sender, NodeEventArgs e)
        {
        }

        //================================================================================
        #region Close buttons
        //-----------------------------------------
        //--------- Click Control buttons
        //-----------------------------------------

        private void dialogTemplate_ObdelixOkClick(object sender, EventArgs e)
        {
            switch (formState)
            {
                case FormState.isExport:
                    // Show export file dialog
                    if (exportFileDialog.ShowDialog() == DialogResult.OK)
                    {
                        // A successful save sets OK and closes the dialog; a cancelled file picker
                        // sets Cancel.
                        if (ExportXmlRules(GetCheckedRules(), exportFileDialog.FileName))
                            DialogResult = DialogResult.OK;
                        else
                        {
                            // The file could not be written: say so and keep the dialog open.
                            wUtils.wMessageBox(this, Localization.messages.msgErrRulesXMLCanNotBeWritten, MessageBoxIcon.Warning);
                            DialogResult = DialogResult.None;
                        }
                    }
                    else
                    {
                        DialogResult = DialogResult.Cancel; 
                    }
                    break;
                // Import leaves DialogResult untouched here, so the result comes from the OK
                // button's DialogResult set in the constructor.
                case FormState.isImport:
                    // Close window and import data
                    break;
            }
        }


        #endregion

        private void RuleDescriptionPanel_Scroll(object sender, XtraScrollEventArgs e)
        {
            // Repaints the inner scroll control when the outer panel scrolls.
            RuleDescriptionScroll.Refresh();
        }

        private void cbEnabledLogging_CheckedChanged(object sender, EventArgs e)
        {
            // Writes to the application options at once rather than on OK; the log link is enabled
            // only while logging is on.
            AppOptions.boEnableLogging = cbEnabledLogging.Checked;
            lblLogFile.Enabled = cbEnabledLogging.Checked;
        }

        private void lblLogFile_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the log file with the program the shell associates with it.
            Process.Start(AppOptions.stLogFileName);
        }

        private void treeViewRul_Enter(object sender, EventArgs e)
        {
            // While the tree has focus, Enter is not routed to OK; Leave restores the OK button as
            // AcceptButton.
            AcceptButton = null;
        }

        private void treeViewRul_Leave(object sender, EventArgs e)
        {
            AcceptButton = dialogTemplate.btnOk;
        }

        /// <summary>
        /// Clicking gives the tree focus, which runs the Enter handler above.
        /// </summary>
        private void treeViewRul_MouseClick(object sender, MouseEventArgs e)
        {
            (sender as Control).Focus();
        }

        private void ShowHelp()
        {
            obdelixHtmlHelp.ShowHelp(Consts.ProductHelpLink);
        }

        private static void ShowBuyProductPage()
        {
            Process.Start("http://www.vendor.example/purchase/index.php?r1=purchase&r2=outgoing-email-checker&r3=about");
        }

        private void dialogTemplate_ObdelixHelpClick(object sender, EventArgs e)
        {
            ShowHelp();
        }

      private void dialogTemplate_ObdelixAboutClick(object sender, EventArgs e)
      {
        // The info object is disposed when the About form returns.
        using (ObdelixThreadInfo info = new ObdelixThreadInfo())
        {
          DialogResult dialogResult = info.ShowAboutForm(false, currentModule.obdelixOutlookVersionInfo);
          // An Ignore result from the About form cancels the active form.
          if (dialogResult == DialogResult.Ignore)
          {
            ActiveForm.DialogResult = DialogResult.Cancel;
          }
        }
      }

      private void dialogTemplate_ObdelixSupportClick(object sender, EventArgs e)
      {
        ActiveForm.DialogResult = DialogResult.Ignore;
        using (ObdelixThreadInfo info = new ObdelixThreadInfo())
        {
          Process.Start(info.GenerateSupportMail(currentModule.obdelixOutlookVersionInfo));
        }
      }

      private void dialogTemplate_ObdelixActivateClick(object sender, EventArgs e)
        {
        }

        private void DisconnectButtonHandlers()
        {
            dialogTemplate.ObdelixOkClick -= okClickHandler;
        }

        private void ConnectButtonHandlers()
        {
            // Removing first keeps the handler from being attached twice.
            DisconnectButtonHandlers();
            dialogTemplate.ObdelixOkClick += okClickHandler;
        }

        #region  Export / Import
        //-----------------------------------------
        //--------- Export / Import (use rule document)
        //-----------------------------------------

        private void RuleDescriptionPanel_Paint(object sender, PaintEventArgs e)
        {

        }

        private void cbEnableReplyWarning_CheckedChanged(object sender, EventArgs e)
        {

        }

        #endregion

        private void frmExportImport_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        #region xmlRules working
        //-----------------------------------------
        // Save rules to the given file
        //-----------------------------------------
        internal static bool ExportXmlRules(XmlDocument xmlRules, string fileName)
        {
            try
            {
                // Any failure while saving is caught and returned as false for the caller to report.
                xmlRules.Save(fileName);
            }

            catch (Exception)
            {
                return false;
            }

            return true;
        }



        #endregion

        /// <summary>
        /// Returns true only when the user answers Yes.
        /// </summary>
        private bool AskSaveChanges()
        {
            DialogResult answer;
            answer = wUtils.wMessageBox(this,
                                        "The rule has been changed.  Do you want to save the changes?",
                                        MessageBoxIcon.Question, MessageBoxButtons.YesNo);

            return answer == DialogResult.Yes;
        }

        private void cbEnableAnd4ValueList_CheckedChanged(object sender, EventArgs e)
        {
            // Like logging, this option is stored immediately.
            AppOptions.boEnableAnd4ValueList = cbEnableAnd4ValueList.Checked;
        }

        private void barButtonEnableReplyWarning_DownChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Writes "1" or "0" on the focused row's element, the same values InitTreeViewRul reads.
        /// Since exported rules are copied from these elements, a ticked rule is saved with enabled
        /// set to "1" once its box has been toggled.
        /// </summary>
        private void repositoryItemCheck_CheckedChanged(object sender, EventArgs e)
        {
            CheckEdit EditCheck = sender as CheckEdit;
            bool Check = EditCheck.Checked;
            TreeListNode n = GetSelectedRuleNode();
            (n.Tag as XmlElement).SetAttribute("enabled", Check ? "1" : "0");
        }
    }
}

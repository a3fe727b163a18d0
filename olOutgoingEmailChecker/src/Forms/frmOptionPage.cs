/*
 * Shows the modal rules-list dialog. Execute checks the Office version and licence state, builds
 * the form and returns true only when it closes with OK. The form loads the rules XML file, or a
 * blank document with an empty MailRules element, and shows each MailRule element as a tree row
 * whose Tag holds that element. Every toggle, add, change, delete, move and import edits the XML
 * document and the tree together, so their orders match, and the description pane is refreshed
 * from the focused row's element. Edits stay in memory until OK saves the whole document, or until
 * a Cancel close finds the XML differs from the copy taken at load and the user agrees to save.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ObroVik.AddIns.Templates;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using ObroVik.AddIns.Templates.CustomControls;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.Common.OL;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ObroVik.NativeMethods;
using static ObroVik.AddIns.ObdelixControls.ControlDPIExtensions;
using DevExpress.XtraEditors;
using ObroVik.AddIns.ObdelixControls;
using ObroVik.AddIns.Styles;

namespace ObroVik.AddIns.olOutgoingEmailChecker.Forms
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class frmOptionPage : AdvancedForm
    {
        public static bool Execute()
        {
            // A false version check ends the method before any licence lookup or form is created.
            if (!obdelixOfficeUtils.CheckSupportedOfficeVersion(AddinManager.GetInstance().Module, strings.ProductNameShort, Consts.msgNotSupportedVersion, AddinImages.email_checker_all_16_96)) return false;

            bool boRes = false;
            frmOptionPage frm = null;
            bool showTrialEnd = false;

            using (ObdelixThreadInfo thr = new ObdelixThreadInfo(Consts.GetThreadInfoProperties()))
            {
                // Three licence cases: activated opens directly; no trial days left must first
                // pass the trial form; otherwise the trial is still running and the form opens as
                // well.
                if (thr.ActivatedVersion)
                {
                    frm = new frmOptionPage(thr);
                }
                else if (thr.TrialDays < 1)
                {
                    // Any result other than OK from the trial form leaves without building the
                    // dialog, so Execute returns false.
                    if (thr.ShowTrialForm() != DialogResult.OK) { frm = null; return false; }
                    frm = new frmOptionPage(thr);
                    showTrialEnd = true;
                }
                else
                {
                    frm = new frmOptionPage(thr);
                }
            }

            // A fresh ObdelixThreadInfo re-reads the licence state after the trial form has closed.
            // The constructor used the instance created before that form was shown.
            if (showTrialEnd)
            {
                using (ObdelixThreadInfo thr = new ObdelixThreadInfo(Consts.GetThreadInfoProperties()))
                {
                    frm.updateControlStates(thr);
                }
            }

            try
            {
                // True only if the dialog closed with OK, which on_OkClick sets, or which
                // on_FormClosing sets after the user agrees to save on Cancel.
                boRes = (DialogResult.OK == frm.ShowDialogEx());
            }
            finally
            {
                // The form is disposed even if ShowDialogEx throws; the exception still propagates
                // to the caller.
                if (frm != null) { frm.Dispose(); frm = null; }
            }
            return boRes;
        }

        #region Rule editor
        /// <summary>
        /// The whole rules document, edited in place by every rule action and saved as a whole by
        /// on_OkClick, on_FormClosing and DoExport.
        /// </summary>
        XmlDocument xmlRules = new XmlDocument();

        /// <summary>
        /// The MailRules element, the first child of the root; every MailRule element the tree
        /// shows is a child of it.
        /// </summary>
        XmlElement elementRules = null;
        /// <summary>
        /// The rule element of the focused row, refreshed by selectRuleNode; null when the tree has
        /// no focused row.
        /// </summary>
        XmlElement elementRule = null;
        ViewRuleDetails ruleDetails;
        /// <summary>
        /// InnerXml right after loading; on_FormClosing compares it with the current InnerXml to
        /// tell whether anything changed.
        /// </summary>
        string stRulesInnerXmlOld = null;
        private readonly obdelixAddressBook addressBookInForm;

        private const int enabledRuleImageIndex = 0;
        private const int disabledRuleImageIndex = 1;

        /// <summary>
        /// Kept as a field so connectButtonHandlers and disconnectButtonHandlers add and remove the
        /// same OK handler.
        /// </summary>
        private ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler okClickHandler;

        #endregion Rule editor

        #region Form initialization
        private frmOptionPage(ObdelixThreadInfo threadInfo)
        {
            // Registered before InitializeComponent, which assigns skin names to the tree and the
            // splitter.
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.ABSkin2015).Assembly);
            this.InitializeComponent();
            this.dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();
            // Replaces the designer's English texts with localized strings before the DPI pass
            // below sizes controls.
            this.applyLanguage();
            this.applyImages();

            this.RelocateDPIManually(true);
            this.setDPI();

            // With DialogResult set on both buttons, clicking either one closes the modal form
            // with that result.
            this.dialogTemplate.buttonOK.DialogResult = DialogResult.OK;
            this.dialogTemplate.buttonCancel.DialogResult = DialogResult.Cancel;

            this.AcceptButton = dialogTemplate.buttonOK;
            this.CancelButton = dialogTemplate.buttonCancel;

            this.okClickHandler = this.on_OkClick;
            // Runs after applyLanguage, so these caption and tooltip values replace the ones
            // applyLanguage set.
            this.checkBoxEnableAnd4ValueList.Text = ui.Options_EnableAnd4ValueList_Text;
            this.checkBoxEnableAnd4ValueList.SetTooltip(ui.Options_EnableAnd4ValueList_ToolTip);

            addressBookInForm = new obdelixAddressBook();

            // load rules
            string stRulesFileName = AppOptions.stRulesFileName;
            // With no resolver, loading fetches no external DTDs or entities.
            xmlRules.XmlResolver = null;
            if (System.IO.File.Exists(stRulesFileName))
                xmlRules.Load(stRulesFileName);
            else
            {
                // The blank document still has a MailRules child, so the ChildNodes[0] lookup
                // below finds an element even when no rules file exists.
                string strBlankDoc = @"<AbleBits.OutgoingEmailChecker-Outlook version=""1.0""><MailRules/></AbleBits.OutgoingEmailChecker-Outlook>";
                xmlRules.LoadXml(strBlankDoc);
            }
            // Taken before any edit, so a later mismatch means the user changed something in this
            // session.
            stRulesInnerXmlOld = xmlRules.InnerXml;

            // The cast expects the root's first child node to be the MailRules element.
            elementRules = (XmlElement)xmlRules.DocumentElement.ChildNodes[0];
            ruleDetails = new ViewRuleDetails(this.ruleDescriptionScroll, false);

            initTreeViewRul();

            // Focuses the first row; selectRuleNode below then fills the description and button
            // states even if no focus event fired.
            this.treeViewRules.FocusedNode = this.treeViewRules.MoveFirst();

            selectRuleNode(getSelectedRuleNode());

            // updateControlStates below sets ActiveControl to the New rule button, so that is the
            // focus the user ends up with.
            this.ActiveControl = panelRuleDescription;

            // Done last so licence state can override the enabled states that selectRuleNode just
            // set.
            updateControlStates(threadInfo);

            AddinManager.Logger.AddMessage("Rules List dialog loaded.");

        }

        protected override void OnBeforeDPIChanged()
        {
            base.OnBeforeDPIChanged();
            // The main panel stays hidden while the DPI change is applied; OnDPIChanged shows it
            // again.
            this.panelMain.Visible = false;
        }

        protected override void OnDPIChanged(int dpi, float dpiFactor)
        {
            base.OnDPIChanged(dpi, dpiFactor);

            try
            {
                this.SuspendLayout();

                // Layout is suspended while sizes and fonts are rescaled; the finally block
                // resumes it and shows the panel even if rescaling throws.
                this.ResetDPI(DPI, DPIFactor, true);
                this.setDPI();
            }
            finally
            {
                this.ResumeLayout();
                this.panelMain.Visible = true;
            }
        }

        /// <summary>
        /// Recomputes, for the current DPI, the tree fonts and the pixel sizes the designer set at
        /// 96 DPI (minimum size, column widths, row heights) and the tree skin; runs once from the
        /// constructor and again after each DPI change.
        /// </summary>
        private void setDPI()
        {
            this.MinimumSize = new System.Drawing.Size(DPIUtils.GetDPISize(640, this.DPI), DPIUtils.GetDPISize(480, this.DPI));

            var font = CachedFonts.GetFont(obdelixSkinOL.DefaultFont, this.DPI);

            this.treeViewRules.Appearance.HeaderPanel.Font = font;
            this.treeViewRules.Appearance.HideSelectionRow.Font = font;
            this.treeViewRules.Appearance.Row.Font = font;
            this.treeViewRules.Appearance.SelectedRow.Font = font;
            
            this.treeColumnRule.MinWidth = DPIUtils.GetDPISize(49, this.DPI);

            this.treeViewRules.ColumnPanelRowHeight = DPIUtils.GetDPISize(23, this.DPI);
            this.treeViewRules.Font = font;
            this.treeViewRules.LookAndFeel.SkinName = DPISprites.GetSkinName(DPI);
            this.treeViewRules.LookAndFeel.UseDefaultLookAndFeel = false;
            this.treeViewRules.RowHeight = DPIUtils.GetDPISize(29, this.DPI);


            this.treeColumnCheck.MinWidth = DPIUtils.GetDPISize(32, this.DPI);
            // Width and MinWidth both get the 32-pixel base, wider than the designer's 24, so the
            // check column has a fixed, scaled width.
            this.treeColumnCheck.Width = DPIUtils.GetDPISize(32, this.DPI);
        }

        private void applyImages()
        {
            this.buttonNewRule.ImageSprite = AddinDPISprites.NewRule;
            this.buttonChangeRule.ImageSprite = AddinDPISprites.ChangeRule;
            this.buttonDelete.ImageSprite = AddinDPISprites.Delete;
            this.buttonMoveUp.ImageSprite = AddinDPISprites.MoveUp;
            this.buttonMoveDown.ImageSprite = AddinDPISprites.MoveDown;
            this.buttonOptions.ImageSprite = AddinDPISprites.Options;
        }

        private void applyLanguage()
        {
            this.Text = strings.ProductNameShort;
            dialogTemplate.TextOkButton = ui.TextOkButton;

            this.labelHeader.Text = ui.trcolRuleCaption;
            this.checkBoxEnableAnd4ValueList.Text = ui.cbEnableAnd4ValueListCaption;
            this.checkBoxEnableAnd4ValueList.SetTooltip(ui.cbEnableAnd4ValueListToolTip);
            this.checkBoxEnableReplyWarning.Text = ui.cbEnableReplyWarningCaption;
            this.checkBoxEnableReplyWarning.SetTooltip(ui.cbEnableReplyWarningToolTip);
            this.treeColumnRule.Caption = ui.trcolRuleCaption;

            this.importFileDialog.FileName = strings.DefaultFileName;
            this.importFileDialog.Filter = strings.DefaultFileFilter;

            this.exportFileDialog.FileName = strings.DefaultFileName;
            this.exportFileDialog.Filter = strings.DefaultFileFilter;

            buttonNewRule.Text = ui.barButtonNewRuleCaption;
            buttonChangeRule.Text = ui.barButtonChangeRuleCaption;
            buttonDelete.Text = ui.barButtonDeleteRuleCaption;
            this.buttonMoveUp.SetTooltip(ui.barButtonMoveUpHint);
            this.buttonMoveDown.SetTooltip(ui.barButtonMoveDownHint);
            this.buttonOptions.SetTooltip(ui.frmSettingsText);
    }
        #endregion Form initialization

        /// <summary>
        /// Caps the description panel so the splitter keeps at least MinExtra pixels for the tree
        /// area. Example: inner height 423, MinExtra 185, splitter 5 and a 300-pixel panel give
        /// 300+185+5 = 490 &gt; 423, so the panel shrinks to 423-185-5 = 233.
        /// </summary>
        private void on_SizeChanged(object sender, EventArgs e)
        {
            if (this.panelRuleDescription.Height + this.splitterControl.MinExtra + this.splitterControl.Height >
                                                             this.dialogTemplate.InnerPanel.ClientRectangle.Height)
            {
                this.panelRuleDescription.Size = new Size(this.panelRuleDescription.Width,
                     this.dialogTemplate.InnerPanel.ClientRectangle.Height - this.splitterControl.MinExtra - this.splitterControl.Height);
            }
            adaptDescriptionLabels();
        }

        #region control management
        /// <summary>
        /// Rebuilds the tree from the MailRule children in document order, which also clears the
        /// four empty rows the designer adds. The first child node of each rule element is read as
        /// its name, and a missing or non-"1" enabled attribute shows an unchecked row.
        /// </summary>
        private void initTreeViewRul()
        {
            this.treeViewRules.BeginUpdate();
            try
            {
                this.treeViewRules.Nodes.Clear();
                XmlNodeList xmlRulesList = elementRules.SelectNodes("MailRule");

                foreach (XmlElement element in xmlRulesList)
                {
                    TreeListNode nodeRule = this.treeViewRules.AppendNode(null, null);

                    nodeRule.SetValue(this.treeColumnCheck, element.GetAttribute("enabled") == "1");
                    nodeRule.SetValue(this.treeColumnRule, " " + element.ChildNodes[0].InnerText);
                    // The Tag is the only link from a row back to its XML element; every other
                    // rule action depends on it.
                    nodeRule.Tag = element;
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and the tree keeps whatever rows were added before it; the
                // finally block still ends the update.
                AddinManager.Logger.AddException("frmOptionsPage.initTreeViewRul", ex);
            }
            finally
            {
                this.treeViewRules.EndUpdate();
            }
        }

        /// <summary>
        /// Focuses node when given, then reloads elementRule, the description pane and the button
        /// states from whatever row is focused. Focusing a new row can raise FocusedNodeChanged,
        /// whose handler calls back into this method with that same row.
        /// </summary>
        private void selectRuleNode(TreeListNode node)
        {
            try
            {
                if (node != null)
                {
                    node.TreeList.FocusedNode = node;
                }

                elementRule = getSelectedRule();

                ruleDetails.RefreshRuleDetails(elementRule, string.Empty, this.DPI, this.DPIFactor);

                // node may be null here, after the last rule is deleted; refreshButtonsState then
                // sees an empty tree and disables the rule buttons.
                refreshButtonsState(node);
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.selectRuleNode", ex);
            }
        }

        private TreeListNode getSelectedRuleNode()
        {
            return treeViewRules.FocusedNode;
        }

        private XmlElement getSelectedRule()
        {
            if (treeViewRules.FocusedNode != null)
                return (XmlElement)treeViewRules.FocusedNode.Tag;
            return null;
        }

        private void onTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
        {
            selectRuleNode(e.Node);
        }

        private void onTree_DoubleClick(object sender, EventArgs e)
        {
            // The hit test uses the current cursor position, because the DoubleClick event carries
            // no coordinates.
            var info = this.treeViewRules.CalcHitInfo(this.treeViewRules.PointToClient(System.Windows.Forms.Cursor.Position));

            // A double click on the check column only toggles the box; it does not open the rule
            // editor.
            if (info != null && info.Column == this.treeColumnCheck)
            {
                return;
            }

            showRuleEditor(getSelectedRuleNode());
        }

        private void onTree_KeyDown(object sender, KeyEventArgs e)
        {
            // HotKeys
            if (e.KeyCode == Keys.Enter)
            {
                // Marking the key handled keeps the tree from also processing Enter or Delete.
                e.Handled = true;
                showRuleEditor(getSelectedRuleNode());  //  Edit rule
                return;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                e.Handled = true;
                deleteRule(getSelectedRuleNode());  //  Delete rule
                return;
            }
        }

        private void onTree_KeyUp(object sender, KeyEventArgs e)
        {
            TreeList tree = sender as TreeList;

            if (tree != null)
            {
                TreeListNode node = tree.FocusedNode;

                // Space with no modifier key toggles the focused row, then writes the new state to
                // its element as "1" or "0" so the XML matches the checkbox.
                if (node != null && e.KeyCode == Keys.Space && e.Modifiers == Keys.None)
                {
                    node.SetValue(treeColumnCheck, !(bool)node.GetValue(treeColumnCheck));
                    ((XmlElement)node.Tag).SetAttribute("enabled", (bool)node.GetValue(treeColumnCheck) ? "1" : "0");
                }
            }
        }

        private void onTree_Enter(object sender, EventArgs e)
        {
            // While the tree has focus no AcceptButton is set, so Enter reaches onTree_KeyDown and
            // opens the editor instead of pressing OK; onTree_Leave restores OK.
            this.AcceptButton = null;

            this.treeViewRules.Appearance.SelectedRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
            this.treeViewRules.Appearance.FocusedCell.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
            this.treeViewRules.Appearance.FocusedRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
            this.treeViewRules.Appearance.HideSelectionRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
        }

        private void onTree_Leave(object sender, EventArgs e)
        {
            this.AcceptButton = dialogTemplate.buttonOK;

            this.treeViewRules.Appearance.SelectedRow.BackColor = obdelixSkinOL.RowSelectedColor;
            this.treeViewRules.Appearance.FocusedCell.BackColor = obdelixSkinOL.RowSelectedColor;
            this.treeViewRules.Appearance.FocusedRow.BackColor = obdelixSkinOL.RowSelectedColor;
            this.treeViewRules.Appearance.HideSelectionRow.BackColor = obdelixSkinOL.RowSelectedColor;
        }

        private void onTree_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void onTree_AfterCheckNode(object sender, NodeEventArgs e)
        {

        }

        private void onPanelRuleDescription_Paint(object sender, PaintEventArgs e)
        {

        }

        private void onRepositoryItemCheck_CheckedChanged(object sender, System.EventArgs e)
        {
            // Writes the edited checkbox value to the focused row's element as "1" or "0", then
            // moves focus back to the tree.
            var val = ((DevExpress.XtraEditors.CheckEdit)sender).Checked;

            ((XmlElement)getSelectedRuleNode().Tag).SetAttribute("enabled", val ? "1" : "0");
            this.treeViewRules.Focus();
        }


        #endregion control management

        #region Rules management

        /// <summary>
        /// Returns true when a rule with a different guid already has this name, so the rule being
        /// edited never clashes with itself. Two rules that both lack a guid attribute read as
        /// equal empty strings and are not counted against each other.
        /// </summary>
        public bool ContainsRuleName(string name, XmlElement elementRule)
        {
            // проверка имени правила на уникальность (если правило не является новым)
            XmlNodeList xmlRulesList = elementRules.SelectNodes("MailRule");
            string rule_guid = elementRule.GetAttribute("guid");
            foreach (XmlElement element in xmlRulesList)
            {
                string guid = element.GetAttribute("guid");
                if (element.ChildNodes[0].InnerText == name && guid != rule_guid)
                    return true;
            }
            return false;

        }

        private void adaptDescriptionLabels()
        {
            //Before adapting Labels heights and positions recount them heights manually
            if (ruleDescriptionScroll == null) return;
            if (ruleDescriptionScroll.Controls.Count == 0) return;

            // Width is the scroll area minus twice its left padding, and the height is unbounded
            // so each label reports its full wrapped height. Example: width 696 with 12-pixel
            // padding gives a proposed width of 672.
            var proposedSize = new System.Drawing.Size(ruleDescriptionScroll.Width - ruleDescriptionScroll.Padding.Left * 2,
                int.MaxValue);

            foreach (Control current in ruleDescriptionScroll.Controls)
            {
                current.Height = current.GetPreferredSize(proposedSize).Height;
            }
        }

        /// <summary>
        /// The move buttons need at least two rows and a row that is not already at that end.
        /// Example: with three rows, the first row disables only Up, the middle row enables both,
        /// and a single row disables both. Change and Delete need any row at all, and an empty tree
        /// is taken out of the tab order.
        /// </summary>
        private void refreshButtonsState(TreeListNode node)
        {
            bool isNotFirstNode = this.treeViewRules.Nodes.Count > 1 && node != this.treeViewRules.Nodes.FirstNode;
            bool isNotLastNode = this.treeViewRules.Nodes.Count > 1 && node != this.treeViewRules.Nodes.LastNode;

            this.buttonMoveUp.Enabled = isNotFirstNode;
            this.buttonMoveDown.Enabled = isNotLastNode;
            this.buttonChangeRule.Enabled = this.treeViewRules.Nodes.Count > 0;
            this.buttonDelete.Enabled = this.treeViewRules.Nodes.Count > 0;

            this.treeViewRules.TabStop = this.treeViewRules.Nodes.Count > 0;
        }

        private void showRuleEditor(TreeListNode tvnodeRule)
        {
            try
            {
                if (tvnodeRule == null)
                    return;

                // The editor is given the row's own element; after a true result the row's name
                // and checkbox are read back from that element.
                XmlElement elementRuleTarget = (XmlElement)tvnodeRule.Tag;

                if (frmRule.Execute(elementRuleTarget, false, this))
                {
                    tvnodeRule.SetValue(this.treeColumnRule, " " + elementRuleTarget.ChildNodes[0].InnerText);
                    tvnodeRule.SetValue(this.treeColumnCheck, elementRuleTarget.GetAttribute("enabled") == "1");
                    selectRuleNode(tvnodeRule);
                }
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.showRuleEditor", ex);
            }


        }

        /// <summary>
        /// Gives the default name, or that name plus one more than the highest number found after
        /// it. Example with default D and rules "D", "D 2" and "D 5": "D" counts as 2, "D 2" as 3
        /// and "D 5" as 6, so the result is "D 6". A suffix that does not parse, such as in "Dx",
        /// counts as 0.
        /// </summary>
        public string GetNewRuleName()
        {
            int iMax = 0;
            int defaultNewRuleNameLength = strings.newRuleDefaultName.Length;
            XmlNodeList xmlRulesList = elementRules.SelectNodes("MailRule");

            foreach (XmlElement element in xmlRulesList)
            {
                string ruleName = element.ChildNodes[0].InnerText;

                if (ruleName.StartsWith(strings.newRuleDefaultName))
                {
                    int iRuleNr = 0;
                    string nrPart = ruleName.Substring(defaultNewRuleNameLength);
                    if (String.IsNullOrEmpty(nrPart))
                        iRuleNr = 2;
                    else
                    {
                        int ii = 0;
                        if (Int32.TryParse(nrPart.Trim(), out ii))
                            iRuleNr = ii + 1;
                    }
                    iMax = iMax < iRuleNr ? iRuleNr : iMax;
                }
            }

            return (iMax > 0) ? String.Format("{0} {1}", strings.newRuleDefaultName, iMax) : strings.newRuleDefaultName;
        }

        private void addNewRule()
        {
            try
            {
                // The name is set as the element's text, making it the first child node, which is
                // where the rest of the form reads rule names.
                XmlElement elementRule = xmlRules.CreateElement("MailRule");
                elementRule.InnerText = GetNewRuleName();
                // A fresh guid lets ContainsRuleName tell this rule apart from others while it is
                // being edited.
                elementRule.SetAttribute("guid", Guid.NewGuid().ToString());

                // The element goes to the top of MailRules before the editor opens; a row is added
                // only if the editor returns true.
                if (elementRules.ChildNodes.Count == 0)
                    elementRules.AppendChild(elementRule);
                else
                    elementRules.InsertBefore(elementRule, elementRules.ChildNodes[0]);

                if (frmRule.Execute(elementRule, true, this))
                {
                    TreeListNode nodeRule = this.treeViewRules.AppendNode(null, null);
                    nodeRule.SetValue(this.treeColumnRule, " " + elementRule.ChildNodes[0].InnerText);
                    nodeRule.Tag = elementRule;
                    // A new row is always shown checked, whatever enabled attribute the editor
                    // wrote.
                    nodeRule.SetValue(this.treeColumnCheck, true);
                    // Moving the row to index 0 matches the element's place at the top of
                    // MailRules.
                    this.treeViewRules.SetNodeIndex(nodeRule, 0);
                    selectRuleNode(nodeRule);
                }
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.addNewRule", ex);
            }
        }

        private void deleteRule(TreeListNode tvnodeRule)
        {
            try
            {
                if (tvnodeRule == null)
                    return;

                XmlElement elementRuleTarget = (XmlElement)tvnodeRule.Tag;

                string stMessage = String.Format(messages.msgDeleteRule, elementRuleTarget.ChildNodes[0].InnerText);

                if (DialogResult.Yes != Messages.ShowQuestion(AddinImages.email_checker_all_16_96, stMessage, strings.ProductNameShort, MessageBoxButtons.YesNo))
                    return;

                // After deletion focus goes to the next row, or to the previous one if this was
                // the last row, or to null if no rows remain.
                TreeListNode nextNode = tvnodeRule.NextNode != null ? tvnodeRule.NextNode : tvnodeRule.PrevNode;

                this.treeViewRules.Nodes.Remove(tvnodeRule);

                // Removing the element from the document is what drops the rule when the document
                // is saved; the row removal above only affects the display.
                elementRules.RemoveChild(elementRuleTarget);

                selectRuleNode(nextNode);
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.tvnodeRule", ex);
            }
        }

        private void moveUpRule(TreeListNode tvnodeRule)
        {
            try
            {
                // Example: for rules A, B, C with C focused, the element moves before B (A, C, B)
                // and the row takes B's index 1, so the XML and the tree keep one order.
                if (tvnodeRule != null && tvnodeRule != treeViewRules.Nodes.FirstNode)
                {
                    XmlElement elementFocusedValue = (XmlElement)tvnodeRule.Tag;
                    TreeListNode previousNode = tvnodeRule.PrevNode;
                    XmlElement elementPreviousValue = (XmlElement)previousNode.Tag;

                    xmlRules.DocumentElement.ChildNodes[0].InsertBefore(elementFocusedValue, elementPreviousValue);

                    this.treeViewRules.SetNodeIndex(tvnodeRule, this.treeViewRules.GetNodeIndex(previousNode));
                }

                refreshButtonsState(tvnodeRule);
                // Once the row reaches the top, Up is disabled, so focus moves to Down instead of
                // staying on a disabled button.
                if (!buttonMoveUp.Enabled) buttonMoveDown.Focus();
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.moveUpRule", ex);
            }
        }

        private void moveDownRule(TreeListNode tvnodeRule)
        {
            try
            {
                if (tvnodeRule != null && tvnodeRule != treeViewRules.Nodes.LastNode)
                {
                    XmlElement elementFocusedValue = (XmlElement)tvnodeRule.Tag;
                    TreeListNode nextNode = tvnodeRule.NextNode;
                    XmlElement elementNextValue = (XmlElement)nextNode.Tag;

                    // Mirrors moveUpRule: the element goes after the next element and the row
                    // takes that row's index.
                    xmlRules.DocumentElement.ChildNodes[0].InsertAfter(elementFocusedValue, elementNextValue);

                    this.treeViewRules.SetNodeIndex(tvnodeRule, this.treeViewRules.GetNodeIndex(nextNode));
                }

                refreshButtonsState(tvnodeRule);
                // Once the row reaches the bottom, Down is disabled, so focus moves to Up.
                if (!buttonMoveDown.Enabled) buttonMoveUp.Focus();
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.tvnodeRule", ex);
            }
        }


        private void updateControlStates(ObdelixThreadInfo thr)
        {
            try
            {
                AddinManager.Logger.AddMessage("UpdateControlStates - Start.");
                // InitializeComponent wired on_OkClick directly; this removal drops that
                // subscription too, because delegates compare by target and method, so the handler
                // ends up attached once or not at all.
                disconnectButtonHandlers();

                // Registered and activated: everything is enabled and the activate button is
                // hidden.
                if (thr.RegisteredVersion && thr.ActivatedVersion)
                {
                    this.treeViewRules.Enabled = true;
                    this.buttonNewRule.Enabled = true;
                    refreshButtonsState(getSelectedRuleNode());
                    this.dialogTemplate.buttonOK.Enabled = true;
                    dialogTemplate.ShowActivateButton = false;
                    connectButtonHandlers();
                }
                else
                {
                    // Trial still running: same enabled state as a licensed copy, but the activate
                    // button and remaining days are still shown.
                    if (thr.TrialDays >= 1)
                    {
                        this.treeViewRules.Enabled = true;
                        this.buttonNewRule.Enabled = true;
                        refreshButtonsState(getSelectedRuleNode());
                        this.dialogTemplate.buttonOK.Enabled = true;
                        connectButtonHandlers();
                    }
                    else
                    {
                        // Trial over: editing is blocked, OK is disabled and left without its save
                        // handler, so nothing can be saved from this dialog.
                        this.treeViewRules.Enabled = false;
                        this.buttonChangeRule.Enabled = false;
                        this.buttonNewRule.Enabled = false;
                        this.buttonDelete.Enabled = false;
                        this.buttonMoveDown.Enabled = false;
                        this.buttonMoveUp.Enabled = false;
                        this.dialogTemplate.buttonOK.Enabled = false;
                        disconnectButtonHandlers();
                    }
                    dialogTemplate.ShowActivateButton = true;
                    dialogTemplate.TrialDays = thr.TrialDays;
                }
                this.ActiveControl = buttonNewRule;

                AddinManager.Logger.AddMessage("UpdateControlStates - End.");
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.updateControlStates", ex);
            }
        }

        /// <summary>
        /// Returns true only for a Yes answer; a Cancel answer also sets e.Cancel so the form stays
        /// open.
        /// </summary>
        private bool askSaveChanges(FormClosingEventArgs e)
        {

            DialogResult askResult = Messages.ShowQuestion(AddinImages.email_checker_all_16_96, messages.msgRulesWasChanged, strings.ProductNameShort, MessageBoxButtons.YesNo);

            if (askResult == DialogResult.Cancel) e.Cancel = true;

            return (askResult == DialogResult.Yes);
        }
        private void disconnectButtonHandlers()
        {
            dialogTemplate.ObdelixOkClick -= okClickHandler;
        }

        private void connectButtonHandlers()
        {
            disconnectButtonHandlers();
            dialogTemplate.ObdelixOkClick += okClickHandler;
        }

        /// <summary>
        /// Saves the whole in-memory document; setting DialogResult to OK closes the modal form,
        /// and on_FormClosing then skips the unsaved-changes prompt.
        /// </summary>
        private void on_OkClick(object sender, EventArgs e)
        {
            // Save configuration
            Utils.XmlRulesSave(xmlRules);
            this.DialogResult = DialogResult.OK;

        }

        private void onPanelRuleDescription_Scroll(object sender, ScrollEventArgs e)
        {
            this.ruleDescriptionScroll.Refresh();
        }

        #endregion Rules management

        #region Logging

        private void onEnabledLoggingCheckedChanged(object sender, EventArgs e)
        {
            // Copies the stored logging option into the logger.
            AddinManager.Logger.Enabled = AppOptions.boEnableLogging;
        }

        private void onLogFileLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(AppOptions.stLogFileName);
        }


        #endregion Logging

        #region Form-handlers
        private void onCheckBoxEnableReplyWarning_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void on_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A Cancel result (the Cancel button, or the window being closed) prompts only if the
            // document differs from the load-time copy; toggles, moves, imports and additions all
            // count as changes.
            if (this.DialogResult == DialogResult.Cancel && stRulesInnerXmlOld != xmlRules.InnerXml)
            {    // Rules was changed. Ask to save.
                if (askSaveChanges(e))
                {
                    Utils.XmlRulesSave(xmlRules);
                    // Switching to OK makes Execute report that the rules were saved.
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        private void onCheckBoxEnableAnd4ValueList_CheckedChanged(object sender, EventArgs e)
        {
            // The option is written as soon as the box changes, independent of OK or Cancel.
            AppOptions.boEnableAnd4ValueList = checkBoxEnableAnd4ValueList.Checked;
        }

        public void DoExport()
        {
            try
            {
                // Exports the current in-memory document, including edits not yet saved by OK.
                if (exportFileDialog.ShowDialogEx(DPIAwareAPI.DPIAwarenessContext.SystemAware) == DialogResult.OK)
                    Utils.XmlRulesSave(xmlRules, exportFileDialog.FileName);
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.DoExport", ex);
            }
        }

        /// <summary>
        /// Matches by rule name, the first child node's text, not by guid, and returns the first
        /// element with that name or null.
        /// </summary>
        private XmlElement containsRule(XmlElement ruleXml)
        {
            XmlNodeList xmlRulesList = elementRules.SelectNodes("MailRule");
            foreach (XmlElement element in xmlRulesList)
            {
                string ruleNameInList = element.ChildNodes[0].InnerText;
                string ruleNameNew = ruleXml.ChildNodes[0].InnerText;
                if (ruleNameInList == ruleNameNew) return element;
            }
            return null;
        }

        /// <summary>
        /// Finds a top-level row by reference equality of its Tag; returns null if no row holds
        /// that element.
        /// </summary>
        private TreeListNode getRuleNode(XmlElement element)
        {
            foreach (TreeListNode node in treeViewRules.Nodes)
            {
                if (node.Tag == element) return node;
            }
            return null;
        }

        public void DoImport()
        {
            try
            {
                // Imports only change memory; they are saved by OK, or by agreeing to the prompt
                // when closing with Cancel.
                if (importFileDialog.ShowDialogEx(DPIAwareAPI.DPIAwarenessContext.SystemAware) != DialogResult.OK) return;
                int iCnt = 0;

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(importFileDialog.FileName);
                // The settings dialog writes another prefix before this root name; its files are
                // taken too.
                if (doc.DocumentElement == null || !doc.DocumentElement.Name.EndsWith(".OutgoingEmailChecker-Outlook"))
                {
                    Messages.ShowWarning(AddinImages.email_checker_all_16_96,
                        String.Format(messages.msgFileWthoutRules, Path.GetFileName(importFileDialog.FileName)), strings.ProductNameShort);
                    return;
                }
                // The cast expects the root's first child node to be an element; its name is
                // checked next.
                XmlElement mailRulesNode = (XmlElement)doc.DocumentElement.ChildNodes[0];

                if (mailRulesNode.Name != "MailRules")
                {
                    Messages.ShowWarning(AddinImages.email_checker_all_16_96,
                        String.Format(messages.msgFileWthoutRules, Path.GetFileName(importFileDialog.FileName)), strings.ProductNameShort);
                    return;
                }

                foreach (XmlElement ruleXml in mailRulesNode)
                {
                    var ruleInList = containsRule(ruleXml);
                    // A rule whose name already exists asks Yes/No/Cancel: Yes replaces that
                    // rule's content, No skips this rule, Cancel stops the loop but keeps rules
                    // already imported.
                    if (ruleInList != null)
                    {
                        var dialogResult = Messages.ShowQuestion(AddinImages.email_checker_all_16_96,
                            String.Format(messages.msgImportExistsFormat, ruleXml.ChildNodes[0].InnerText), strings.ProductNameShort,
                            MessageBoxButtons.YesNoCancel);

                        if (dialogResult == DialogResult.Yes)
                        {
                            var nodeRule = getRuleNode(ruleInList);

                            // Only the inner content is replaced, so the existing element keeps
                            // its own guid and enabled attributes; the row's name is unchanged
                            // because the names matched.
                            ruleInList.InnerXml = ruleXml.InnerXml;

                            nodeRule.Tag = ruleInList;
                            nodeRule.Checked = ruleInList.GetAttribute("enabled") == "1";
                            nodeRule.SetValue(this.treeColumnCheck, ruleInList.GetAttribute("enabled") == "1");

                            selectRuleNode(nodeRule);
                            iCnt += 1;
                            continue;
                        }
                        if (dialogResult == DialogResult.Cancel) break;
                        continue;
                    }

                    // The new element gets only a fresh guid attribute; attributes of the imported
                    // element are not copied, so enabled reads as empty and the row shows
                    // unchecked.
                    XmlElement elementRule = xmlRules.CreateElement("MailRule");
                    elementRule.InnerText = ruleXml.InnerText;
                    elementRule.InnerXml = ruleXml.InnerXml;
                    elementRule.SetAttribute("guid", Guid.NewGuid().ToString());

                    // Each new rule is put at the top of both the XML and the tree, so importing
                    // A, B, C in that order shows C, B, A above the existing rules.
                    if (elementRules.ChildNodes.Count == 0)
                        elementRules.AppendChild(elementRule);
                    else
                        elementRules.InsertBefore(elementRule, elementRules.ChildNodes[0]);

                    TreeListNode nodeRuleNew = this.treeViewRules.AppendNode(null, null);
                    nodeRuleNew.SetValue(this.treeColumnRule, " " + elementRule.ChildNodes[0].InnerText);
                    nodeRuleNew.Tag = elementRule;
                    nodeRuleNew.Checked = elementRule.GetAttribute("enabled") == "1";
                    nodeRuleNew.SetValue(this.treeColumnCheck, elementRule.GetAttribute("enabled") == "1");
                    this.treeViewRules.SetNodeIndex(nodeRuleNew, 0);
                    selectRuleNode(nodeRuleNew);
                    iCnt += 1;
                }
                // A count of one uses the singular message; any other count, including 0 when
                // every rule was skipped, uses the formatted message.
                if (iCnt == 1)
                {
                    Messages.ShowInformation(AddinImages.email_checker_all_16_96,
                        messages.msgImportOne, strings.ProductNameShort);
                }
                else
                {
                    Messages.ShowInformation(AddinImages.email_checker_all_16_96,
                        String.Format(messages.msgImportFormat, iCnt), strings.ProductNameShort);
                }
            }
            catch (Exception ex)
            {
                AddinManager.Logger.AddException("frmOptionsPage.DoImport", ex);
            }
        }

        #endregion of Form-handlers

        private void onButtonNewRule_Click(object sender, EventArgs e)
        {
            addNewRule();
        }

        private void onButtonChangeRule_Click(object sender, EventArgs e)
        {
            showRuleEditor(getSelectedRuleNode());
        }

        private void onButtonDelete_Click(object sender, EventArgs e)
        {
            deleteRule(getSelectedRuleNode());
        }

        private void onButtonMoveUp_Click(object sender, EventArgs e)
        {
            moveUpRule(getSelectedRuleNode());
        }

        private void onButtonMoveDown_Click(object sender, EventArgs e)
        {
            moveDownRule(getSelectedRuleNode());
        }

        private void onButtonOptions_Click(object sender, EventArgs e)
        {
            // The settings form gets this form as an argument, is shown modally and is disposed
            // when it closes.
            using (frmSettings frm = new frmSettings(this))
            {
                frm.ShowInTaskbar = false;
                frm.ShowDialogEx();
            }
        }

        private void on_HelpClick(object sender, EventArgs e)
        {
            // Opens the help link through the shell.
            System.Diagnostics.Process.Start(strings.ProductHelpLink);
        }
    }
}

/*
 * Runs a modal WinForms dialog for editing a list of search strings whose entries are joined by OR
 * or AND. Execute and ExecuteAddressList build the dialog, load the input through
 * FillListItemsFromStrings and show it. Only when the result is OK do they copy the unwrapped
 * items into the output list and write the mode flags back through their ref parameters. The list
 * box holds display text: each value in single quotes, followed by the current strings.LOGIC_OR or
 * strings.LOGIC_AND suffix on every item but the last, so adds, deletes and mode switches rewrap
 * neighbouring items. OK starts disabled, is enabled by edits, and closes the dialog only if the
 * NonEmptyOutputList check passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using ObroVik.AddIns.Common;
using ObroVik.AddIns.ObdelixControls;
using DevExpress.Skins;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;

namespace ObroVik.AddIns.olOutgoingEmailChecker {
    /// <summary>
    /// Edits one list per instance; stWrapSuffix must always match _boListAnd, or unwrapListItem
    /// cannot strip the suffix from stored items.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ListEditDialog : ObroVik.AddIns.Templates.CustomControls.AdvancedForm {
        #region Private fields

        /// <summary>
        /// Static, so every instance shares it; the constructor and both Execute methods overwrite
        /// it, and adjustControls reads it when placing the Remove button.
        /// </summary>
        static private bool isAddressListDialog = false;
        /// <summary>
        /// When true, the caller's AND flag is never copied in and setOrAndVisible keeps both radio
        /// buttons disabled, so the list stays in OR mode.
        /// </summary>
        public bool BoOnlyOr = false;
        private bool _boListAnd = false;
        private bool _boSearchScopeAll;
        /// <summary>
        /// Checked in on_OkClick: when true, OK with an empty list shows a warning and the dialog
        /// stays open.
        /// </summary>
        public bool NonEmptyOutputList { get; set; }
        /// <summary>
        /// The setter keeps stWrapSuffix in step with the flag; onRadioButton_CheckedChanged relies
        /// on it having run before changeWrapSuffix4List.
        /// </summary>
        public bool boListAnd {
            get {
                return _boListAnd;
            }
            set {
                _boListAnd = value;
                if (_boListAnd) { stWrapSuffix = strings.LOGIC_AND; } else { stWrapSuffix = strings.LOGIC_OR; }
            }
        }
        /// <summary>
        /// Written back to the caller only on OK; the checkbox handler updates the backing field
        /// directly.
        /// </summary>
        public bool boSearchScopeAll {
            get {
                return _boSearchScopeAll;
            }
            set {
                _boSearchScopeAll = value;
            }
        }

        /// <summary>
        /// Raise RadioButtonCheckedChanged event
        /// </summary>
        private bool raiseRadioButtonCheckedChanged = true;

        /// <summary>
        /// Base gap in 96-DPI pixels, scaled through DPIUtils.GetDPISize wherever controls are
        /// spaced.
        /// </summary>
        private int defaultControlPadding = 6;
        #endregion

        #region Public methods

        /// <summary>
        /// The ref flags are read before showing and overwritten only when the user confirms with
        /// OK; on Cancel both they and outputList are left unchanged.
        /// </summary>
        static public bool Execute(string searchListName, List<string> inputList, List<string> outputList, bool nonEmptyOutputList, bool boOnlyOr,
                                    ref bool boListAnd, ref bool boSearchScopeAll, bool showScopeAll
            ) {
            bool result = false;

            isAddressListDialog = false;
            using (ListEditDialog dialog = new ListEditDialog()) {

                // Runs after the constructor, so the caller's showScopeAll overrides the
                // constructor's rule of showing the checkbox for non-address dialogs.
                dialog.checkBoxSearchScopeAll.Visible = showScopeAll;

                dialog.NonEmptyOutputList = nonEmptyOutputList;
                dialog.BoOnlyOr = boOnlyOr;
                // With boOnlyOr the setter is skipped, leaving the default OR suffix in place even
                // if the caller passed true.
                if (!boOnlyOr) { dialog.boListAnd = boListAnd; }
                dialog.boSearchScopeAll = boSearchScopeAll;

                dialog.labelAddText.Text = string.Format(ui.SearchListEditBoxCaption, searchListName);

                // Input duplicates that differ only in case are dropped, and each one shows a
                // warning before the dialog appears, because this goes through AddListItem.
                dialog.FillListItemsFromStrings(inputList);
                result = (dialog.ShowDialogEx() == DialogResult.OK);

                if (result) {
                    // copyListItemsToStrings clears outputList first, so it receives exactly the
                    // confirmed items without their quotes and suffixes.
                    dialog.copyListItemsToStrings(outputList);
                    boListAnd = dialog.boListAnd;
                    boSearchScopeAll = dialog.boSearchScopeAll;
                }
            }

            return result;
        }

        /// <summary>
        /// Address-list variant: it shows the address book button, hides the thread-scope checkbox
        /// and returns no scope flag.
        /// </summary>
        static public bool ExecuteAddressList(string searchListName, List<string> inputList, List<string> outputList, bool nonEmptyOutputList, bool boOnlyOr,
                                             ref bool boListAnd) {
            bool result = false;

            isAddressListDialog = true;
            using (ListEditDialog dialog = new ListEditDialog(true)) {
                dialog.BoOnlyOr = boOnlyOr;
                if (!boOnlyOr) { dialog.boListAnd = boListAnd; }
                dialog.NonEmptyOutputList = nonEmptyOutputList;

                dialog.labelAddText.Text = string.Format(ui.SearchAddressListEditBoxCaption, searchListName);

                dialog.FillListItemsFromStrings(inputList);
                result = (dialog.ShowDialogEx() == DialogResult.OK);

                if (result) {
                    dialog.copyListItemsToStrings(outputList);
                    boListAnd = dialog.boListAnd;
                }
            }

            return result;
        }
        #endregion

        #region Ctor-s

        /// <summary>
        /// The order matters: components must exist before text, images and DPI sizing are applied,
        /// and adjustControls runs last because it reads the final sizes.
        /// </summary>
        public ListEditDialog(bool showAddressBookButton = false) : base() {
            isAddressListDialog = showAddressBookButton;

            // The skin assembly is registered before InitializeComponent so the controls created
            // there can use it.
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.ABSkin2015).Assembly);
            InitializeComponent();
            dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();
            applyLanguage();
            applyImages();

            buttonAddressBook.Visible = isAddressListDialog;
            checkBoxSearchScopeAll.Visible = (!isAddressListDialog);
            if (isAddressListDialog) {
                // Without the checkbox, the list panel is stretched to the inner panel's bottom,
                // leaving three scaled paddings of space below it.
                panelList.Size = new Size(
                                            panelList.Width,
                                            dialogTemplate.InnerPanel.Height - panelList.Top
                                                                             - DPIUtils.GetDPISize(defaultControlPadding, DPI) * 3
                                         );
            }
            DPIUtils.RelocateDPIManually(this, true);

            setDPI();

            dialogTemplate.buttonOK.Text = ui.TextOkButton;
            // DialogResult.None stops the OK button from closing the form by itself; on_OkClick
            // decides whether to set DialogResult.OK.
            dialogTemplate.buttonOK.DialogResult = DialogResult.None;
            dialogTemplate.buttonCancel.Text = ui.TextCancelButton;
            dialogTemplate.buttonCancel.DialogResult = DialogResult.Cancel;
            // OK stays disabled until an add, remove, mode change or scope toggle enables it, so
            // an untouched dialog can only be cancelled.
            dialogTemplate.buttonOK.Enabled = false;
            buttonAdd.Enabled = false;
            buttonRemove.Enabled = false;
            // Enter starts out bound to Add; updateButtonStates later moves it between Add and OK
            // as the text box fills and empties.
            AcceptButton = buttonAdd;
            CancelButton = dialogTemplate.buttonCancel;
            ActiveControl = textBoxAddText;

            ObdelixControls.Utils.SetTooltip(radioButtonOr, ui.ListEdit_OrAnd_Hint);
            ObdelixControls.Utils.SetTooltip(radioButtonAnd, ui.ListEdit_OrAnd_Hint);

            applyMetroSkinStyle();
            adjustControls();
        }
        #endregion

        #region "DPISupport"

        /// <summary>
        /// Layout is suspended while sizes are reset and controls are moved, so the form is laid
        /// out once at the end; finally ensures layout resumes even if a step throws.
        /// </summary>
        protected override void OnDPIChanged(int dpi, float dpiFactor) {
            base.OnDPIChanged(dpi, dpiFactor);
            try {
                SuspendLayout();
                this.ResetDPI(DPI, DPIFactor, true);
                setDPI();
                adjustControls();
            } finally {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Item height is 24 pixels at 96 DPI, scaled to the current DPI; items are refreshed and
        /// the list repainted so the new height takes effect.
        /// </summary>
        private void setDPI() {
            listBox.ItemHeight = DPIUtils.GetDPISize(24, DPI);
            listBox.DoRefreshItems();
            listBox.Invalidate();
        }
        #endregion

        #region "Support"

        private void applyImages() {
            buttonAddressBook.ImageSprite = AddinDPISprites.AddressBook;
        }

        private void applyLanguage() {
            dialogTemplate.TextOkButton = ui.TextOkButton;

            checkBoxSearchScopeAll.Text = ui.labelSearchScopeAllText;
            radioButtonOr.Text = ui.LOGIC_OR;
            radioButtonAnd.Text = ui.LOGIC_AND;

            labelSearchList.Text = ui.ListEditDialoglabelControl1Text;
            labelAddText.Text = ui.lblAddTextText;
            buttonRemove.Text = ui.btnRemoveText;
            buttonAdd.Text = ui.btnAddText;
            ObdelixControls.Utils.SetTooltip(buttonAddressBook, ui.btnAddressBookToolTip);

            Text = ui.ListEditDialogText;
            ObdelixControls.Utils.SetTooltip(checkBoxSearchScopeAll, ui.labelSearchScopeAllTooltip);
        }

        /// <summary>
        /// Aligns the Add button with the text box and Remove with the list; adjustControls then
        /// also sets their horizontal position.
        /// </summary>
        private void applyMetroSkinStyle() {
            buttonAdd.Top = textBoxAddText.Top;
            buttonRemove.Top = panelList.Top;
        }



        /// <summary>
        /// The suffix is added only if the index is not the last in the list box, so Items.Count at
        /// call time decides it. With 3 items, indexes 0 and 1 get the suffix and index 2 does not.
        /// </summary>
        private string wrapListItem(string s, int aItemIndex, string stWrapSuffixParam) {
            return "'" + s + "'" + (aItemIndex < listBox.Items.Count - 1 ? stWrapSuffixParam : string.Empty);
        }
        /// <summary>
        /// Takes the quotes off both ends, and the suffix too when the text ends with it, ignoring
        /// case. For "'abc'" followed by a 4-character suffix (9 characters), length is 9 - 2 - 4 =
        /// 3, giving "abc".
        /// </summary>
        private string unwrapListItem(string s, string stWrapSuffixParam) {
            // Null or empty text is returned unchanged, so Substring never runs with a negative
            // length.
            if (string.IsNullOrEmpty(s)) { return s; }
            int length = s.Length
                        - 2 * "'".Length
                        - (s.EndsWith(stWrapSuffixParam, StringComparison.InvariantCultureIgnoreCase) ? stWrapSuffixParam.Length : 0);

            return s.Substring("'".Length, length);
        }

        private void deleteListItem(int aItemIndex) {
            listBox.Items.RemoveAt(aItemIndex);

            // Only the previous item can change: if the removed item was last, the previous one
            // becomes last and loses its suffix; items after the removed one already have the
            // right suffix.
            int aPriorIndex = aItemIndex - 1;
            if (aPriorIndex != -1) {
                string s = listBox.Items[aPriorIndex].ToString();
                listBox.Items[aPriorIndex] = wrapListItem(unwrapListItem(s, stWrapSuffix), aPriorIndex, stWrapSuffix);
            }

            setOrAndVisible();
        }

        /// <summary>
        /// Compares unwrapped values in lower case, so "Abc" and "abc" count as the same item.
        /// </summary>
        private bool containsListItem(string item) {
            for (int i = 0; i < listBox.Items.Count; i++) {
                string s = unwrapListItem(listBox.Items[i].ToString(), stWrapSuffix);
                if (item.ToLower() == s.ToLower()) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Empty text is ignored and duplicates are refused with a warning. Otherwise the item is
        /// appended and the previous last item is rewrapped so it gains the suffix.
        /// </summary>
        public void AddListItem(string s) {
            if (string.IsNullOrEmpty(s)) { return; }

            if (containsListItem(s)) {
                Messages.ShowWarning(AddinImages.email_checker_all_16_96, messages.msgDuplicateText, strings.ProductNameShort);
                return;
            }

            // An empty placeholder is added first so Items.Count already includes the new item;
            // wrapListItem then treats it as last and gives it no suffix.
            int newIndex = listBox.Items.Add(string.Empty);
            listBox.Items[newIndex] = wrapListItem(s, newIndex, stWrapSuffix);

            int priorIndex = newIndex - 1;
            if (priorIndex >= 0) {
                listBox.Items[priorIndex] = wrapListItem(unwrapListItem(listBox.Items[priorIndex].ToString(), stWrapSuffix), priorIndex, stWrapSuffix);
            }

            setOrAndVisible();
        }

        /// <summary>
        /// The list is cleared first, so calling this again replaces the contents; Begin/EndUpdate
        /// batch the repaints.
        /// </summary>
        public void FillListItemsFromStrings(List<string> AInputStrings) {
            listBox.BeginUpdate();
            listBox.Items.Clear();
            foreach (string s in AInputStrings) {
                AddListItem(s);
            }
            listBox.EndUpdate();
        }
        protected void copyListItemsToStrings(List<string> AOutputStrings) {
            AOutputStrings.Clear();
            for (int i = 0; i < listBox.Items.Count; i++) {
                AOutputStrings.Add(unwrapListItem(listBox.Items[i].ToString(), stWrapSuffix));
            }
        }

        /// <summary>
        /// Buttons and radio buttons form a column one scaled padding to the right of the list
        /// panel. If GetDPISize returned 6, aLeft = 18 + 352 + 6 = 376 for the designer layout.
        /// </summary>
        private void adjustControls() {
            int aLeft = panelList.Location.X + panelList.Size.Width + DPIUtils.GetDPISize(defaultControlPadding, DPI);

            buttonAdd.Location = new Point(aLeft, textBoxAddText.Top);

            buttonAddressBook.Location = new Point(aLeft, panelList.Location.Y);
            buttonAddressBook.Size = buttonAdd.Size;

            int removeButtonTop = panelList.Location.Y;
            // In the address dialog the address book button takes the top slot, so Remove moves
            // below it.
            if (isAddressListDialog) {
                removeButtonTop = buttonAddressBook.Bottom + DPIUtils.GetDPISize(defaultControlPadding, DPI);
            }
            buttonRemove.Location = new Point(aLeft, removeButtonTop);

            radioButtonOr.Location = new Point(aLeft, buttonRemove.Bottom + DPIUtils.GetDPISize(defaultControlPadding, DPI) + 3);
            radioButtonAnd.Location = new Point(radioButtonOr.Location.X, radioButtonOr.Bottom + DPIUtils.GetDPISize(4, DPI));
        }

        /// <summary>
        /// Enter adds the typed text while there is any; once the box is empty, Enter goes to OK
        /// instead.
        /// </summary>
        protected void updateButtonStates() {
            buttonRemove.Enabled = listBox.Items.Count > 0 && !(listBox.SelectedIndex == -1);
            buttonAdd.Enabled = !string.IsNullOrEmpty(textBoxAddText.Text);
            if (buttonAdd.Enabled) {
                AcceptButton = buttonAdd;
            } else {
                AcceptButton = dialogTemplate.buttonOK;
            }
        }

        private void displaySelectedValue() {
            if (listBox.SelectedIndex != -1) {
                // Puts the selected value back into the text box without its quotes and suffix.
                textBoxAddText.Text = unwrapListItem(listBox.SelectedItem.ToString(), stWrapSuffix);
            }
            updateButtonStates();
        }

        /// <summary>
        /// Starts as OR to match _boListAnd's default of false.
        /// </summary>
        private string stWrapSuffix = strings.LOGIC_OR;
        /// <summary>
        /// Must run after the boListAnd setter: the items still carry the old suffix, which is
        /// inferred as the opposite of the new mode and stripped, then every item is rewrapped with
        /// the new stWrapSuffix.
        /// </summary>
        private void changeWrapSuffix4List() {
            string stNewWrapSuffix;
            if (_boListAnd) { stNewWrapSuffix = strings.LOGIC_OR; } else { stNewWrapSuffix = strings.LOGIC_AND; }
            for (int i = 0; i < listBox.Items.Count; i++) {
                string s = listBox.Items[i].ToString();
                listBox.Items[i] = wrapListItem(unwrapListItem(s, stNewWrapSuffix), i, stWrapSuffix);
            }
        }

        /// <summary>
        /// Fewer than two items means there is nothing to join, so the mode cannot change.
        /// Otherwise switching is allowed if the options enable AND lists, or if the list is
        /// already AND, so it can be switched back to OR.
        /// </summary>
        private void setOrAndVisible() {
            if (listBox.Items.Count < 2 || BoOnlyOr) {
                radioButtonOr.Enabled = false;
                radioButtonAnd.Enabled = false;
                return;
            }
            radioButtonOr.Enabled = AppOptions.boEnableAnd4ValueList || (_boListAnd);
            radioButtonAnd.Enabled = radioButtonOr.Enabled;
        }

        #endregion

        #region "EventHandlers"

        private void on_HelpClick(object sender, EventArgs e) {
            Process.Start(strings.ProductSearchTextHelpLink);
        }

        private void onLabelTextList_DrawItem(object sender,
            System.Windows.Forms.DrawItemEventArgs e) {

            // A selected row is filled with a skin colour (a separate one when it also has focus),
            // while unselected rows get the default background.
            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) {
                Brush brush = new SolidBrush((e.State & DrawItemState.Focus) == DrawItemState.Focus ?
                                                                ObroVik.AddIns.Common.OL.obdelixSkinOL.RowFocusedSelectedColor :
                                                                ObroVik.AddIns.Common.OL.obdelixSkinOL.RowSelectedColor);
                e.Graphics.FillRectangle(brush, e.Bounds);
                brush.Dispose();
            } else {
                e.DrawBackground();
            }

            // When the list is empty the control may draw with index -1; only the background is
            // drawn then.
            if (e.Index < 0) {
                return;
            }

            // Draws the stored text, so users see the quotes and joining words, and a long value
            // is cut with an ellipsis.
            TextRenderer.DrawText(e.Graphics, listBox.Items[e.Index].ToString(),
                e.Font, e.Bounds, Color.FromArgb(38, 38, 38), TextFormatFlags.EndEllipsis | TextFormatFlags.NoClipping | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);

            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus) {
                e.DrawFocusRectangle();
            }
        }

        /// <summary>
        /// After adding, the text box is cleared and refocused for the next entry, and OK is
        /// enabled.
        /// </summary>
        private void onButtonAdd_Click(object sender, EventArgs e) {
            if (!string.IsNullOrEmpty(textBoxAddText.Text)) {
                AddListItem(textBoxAddText.Text);
                textBoxAddText.Text = string.Empty;
                ActiveControl = textBoxAddText;
                dialogTemplate.buttonOK.Enabled = true;
                updateButtonStates();
            }
        }

        private void onButtonRemove_Click(object sender, EventArgs e) {
            if (listBox.Items.Count > 0 && listBox.SelectedIndex > -1) {
                int oldIndex = listBox.SelectedIndex;
                deleteListItem(oldIndex);
                // The selection stays at the same position or moves to the new last item: removing
                // index 2 of 3 gives min(2, 1) = 1; removing the only item gives -1, so nothing is
                // selected.
                int newIndex = Math.Min(oldIndex, listBox.Items.Count - 1);
                if (newIndex > -1) {
                    listBox.SelectedIndex = newIndex;
                }
                dialogTemplate.buttonOK.Enabled = true;
                updateButtonStates();
                if (listBox.Items.Count == 0) {
                    ActiveControl = textBoxAddText;
                }
            }
        }

        /// <summary>
        /// Wired to the template's OK click; the form closes only when this sets DialogResult.
        /// </summary>
        private void on_OkClick(object sender, EventArgs e) {
            // An empty list is refused only when the caller asked for a non-empty result; focus
            // goes to the text box for entry.
            if (NonEmptyOutputList && listBox.Items.Count == 0) {
                ActiveControl = textBoxAddText;
                Messages.ShowWarning(AddinImages.email_checker_all_16_96, messages.msgListEditDialog, strings.ProductName);
                return;
            }

            DialogResult = DialogResult.OK;
        }

        private void onTextBoxAddText_Enter(object sender, EventArgs e) {
            textBoxAddText.SelectAll();
        }

        private void onTextBoxAddText_TextChanged(object sender, EventArgs e) {
            updateButtonStates();
        }

        private void onLabelTextList_Enter(object sender, EventArgs e) {
            // Entering the list with no selection selects the first item, which also fills the
            // text box through SelectedIndexChanged.
            if (listBox.Items.Count > 0 &&
                listBox.SelectedIndex < 0) {
                listBox.SelectedIndex = 0;
            }
            updateButtonStates();
        }

        private void onLabelTextList_SelectedIndexChanged(object sender, EventArgs e) {
            displaySelectedValue();
        }

        private void onLabelTextList_Click(object sender, EventArgs e) {
            displaySelectedValue();
        }

        private void onDialogTemplate_Load(object sender, EventArgs e) {
            // The handlers are muted while the saved state is loaded into the controls. Otherwise
            // the list would be rewrapped and OK enabled before any user action.
            raiseRadioButtonCheckedChanged = false;
            radioButtonAnd.Checked = (_boListAnd);
            radioButtonOr.Checked = (!_boListAnd);
            checkBoxSearchScopeAll.Checked = (_boSearchScopeAll);
            raiseRadioButtonCheckedChanged = true;
        }

        /// <summary>
        /// Runs after the input list is loaded, so the radio buttons' enabled state matches the
        /// initial item count.
        /// </summary>
        private void on_Load(object sender, EventArgs e) {
            setOrAndVisible();
        }

        private void onCheckBoxSearchScopeAll_CheckedChanged(object sender, System.EventArgs e) {
            if (!raiseRadioButtonCheckedChanged) {
                return;
            }

            _boSearchScopeAll = checkBoxSearchScopeAll.Checked;
            dialogTemplate.buttonOK.Enabled = true;
        }

        private void onLabelSearchScopeAllClick(object sender, EventArgs e) {
            // Clicking the label toggles the checkbox, which goes through the CheckedChanged
            // handler below.
            checkBoxSearchScopeAll.Checked = !checkBoxSearchScopeAll.Checked;
        }

        /// <summary>
        /// Opens the address book with no preselected recipients and a single button caption; on
        /// success, each chosen SMTP address is added through AddListItem, so duplicates are warned
        /// about and skipped one by one.
        /// </summary>
        private void onButtonAddressBook_Click(object sender, EventArgs e) {
            obdelixAddressBook ab = new obdelixAddressBook();

            List<obdelixRecipient> recipients = new List<obdelixRecipient>();

            List<obdelixAddressBook.RecipientButtonCaption> caption = new List<obdelixAddressBook.RecipientButtonCaption>
            {
                new obdelixAddressBook.RecipientButtonCaption("Address", MAPI.MAPI_TO)
            };


            bool showResult = false;
            ab.ShowRecipientsDialog(recipients, "Select Names", caption, out showResult);

            if ((showResult) && (ab.SelectedRecipients.Count > 0)) {
                foreach (obdelixRecipient recipient in ab.SelectedRecipients) {
                    AddListItem(recipient.SMTPAddress);
                }
                dialogTemplate.buttonOK.Enabled = true;
                updateButtonStates();
            }
        }

        private void on_SizeChanged(object sender, EventArgs e) {
            adjustControls();
        }

        /// <summary>
        /// Both radio buttons share this handler, and a switch fires it twice; only the newly
        /// checked one continues, so the list is rewrapped once.
        /// </summary>
        private void onRadioButton_CheckedChanged(object sender, EventArgs e) {
            if (!raiseRadioButtonCheckedChanged) {
                return;
            }

            if (!((ObdelixControls.RadioButton)sender).Checked) {
                return;
            }

            // Setting the property also updates stWrapSuffix, which changeWrapSuffix4List needs
            // for rewrapping.
            boListAnd = radioButtonAnd.Checked;
            changeWrapSuffix4List();
            dialogTemplate.buttonOK.Enabled = true;
        }
        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;
        private ObdelixControls.Label labelSearchList;
        public ObdelixControls.Button buttonRemove;
        public ObdelixControls.Button buttonAdd;
        public ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;
        public ObdelixControls.TextBox textBoxAddText;
        public ObdelixControls.Label labelAddText;
        public ObdelixControls.CheckBox checkBoxSearchScopeAll;
        public ObdelixControls.Button buttonAddressBook;
        private ObdelixControls.SimpleListBox listBox;
        private ObdelixControls.SimplePanel panelList;
        public ObdelixControls.RadioButton radioButtonOr;
        public ObdelixControls.RadioButton radioButtonAnd;

        /// <summary>
        /// Designer disposal: the components container is disposed only when called from Dispose,
        /// not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout in 96-DPI units; the constructor later rescales it and repositions the
        /// right-hand column through adjustControls, so the locations set here are only starting
        /// values.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ListEditDialog));
            this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
            this.checkBoxSearchScopeAll = new ObdelixControls.CheckBox();
            this.panelList = new ObdelixControls.SimplePanel();
            this.listBox = new ObdelixControls.SimpleListBox();
            this.labelSearchList = new ObdelixControls.Label();
            this.labelAddText = new ObdelixControls.Label();
            this.buttonRemove = new ObdelixControls.Button();
            this.buttonAdd = new ObdelixControls.Button();
            this.textBoxAddText = new ObdelixControls.TextBox();
            this.buttonAddressBook = new ObdelixControls.Button();
            this.radioButtonOr = new ObdelixControls.RadioButton();
            this.radioButtonAnd = new ObdelixControls.RadioButton();
            this.dialogTemplate.InnerPanel.SuspendLayout();
            this.panelList.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialogTemplate
            // 
            this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
            // 
            // dialogTemplate.BPanel
            // 
            this.dialogTemplate.BottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
            this.dialogTemplate.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 323);
            this.dialogTemplate.BottomPanel.Name = "BPanel";
            this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(474, 58);
            this.dialogTemplate.BottomPanel.TabIndex = 6;
            this.dialogTemplate.BottomPanel.TabStop = true;
            this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.EnableOkButton = true;
            this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            // 
            // dialogTemplate.Panel
            // 
            this.dialogTemplate.InnerPanel.Controls.Add(this.checkBoxSearchScopeAll);
            this.dialogTemplate.InnerPanel.Controls.Add(this.panelList);
            this.dialogTemplate.InnerPanel.Controls.Add(this.labelSearchList);
            this.dialogTemplate.InnerPanel.Controls.Add(this.labelAddText);
            this.dialogTemplate.InnerPanel.Controls.Add(this.buttonRemove);
            this.dialogTemplate.InnerPanel.Controls.Add(this.buttonAdd);
            this.dialogTemplate.InnerPanel.Controls.Add(this.textBoxAddText);
            this.dialogTemplate.InnerPanel.Controls.Add(this.buttonAddressBook);
            this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.InnerPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dialogTemplate.InnerPanel.Name = "Panel";
            this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(474, 323);
            this.dialogTemplate.InnerPanel.TabIndex = 14;
            this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
            this.dialogTemplate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dialogTemplate.MinimumSize = new System.Drawing.Size(250, 250);
            this.dialogTemplate.Name = "dialogTemplate";
            this.dialogTemplate.ShowAboutButton = false;
            this.dialogTemplate.ShowActivateButton = false;
            this.dialogTemplate.ShowBarMenu = true;
            this.dialogTemplate.ShowCancelButton = true;
            this.dialogTemplate.ShowHelpButton = true;
            this.dialogTemplate.ShowLogoButton = false;
            this.dialogTemplate.ShowNoticeButton = false;
            this.dialogTemplate.ShowOptionsButton = false;
            this.dialogTemplate.ShowSupportButton = false;
            this.dialogTemplate.Size = new System.Drawing.Size(474, 381);
            this.dialogTemplate.TabIndex = 0;
            this.dialogTemplate.TextOkButton = "Ok";
            this.dialogTemplate.ObdelixOkClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_OkClick);
            this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_HelpClick);
            this.dialogTemplate.Load += new System.EventHandler(this.onDialogTemplate_Load);
            // 
            // checkBoxSearchScopeAll
            // 
            this.checkBoxSearchScopeAll.AutoSize = true;
            this.checkBoxSearchScopeAll.Location = new System.Drawing.Point(18, 286);
            this.checkBoxSearchScopeAll.Name = "checkBoxSearchScopeAll";
            this.checkBoxSearchScopeAll.Size = new System.Drawing.Size(124, 19);
            this.checkBoxSearchScopeAll.TabIndex = 7;
            this.checkBoxSearchScopeAll.Text = "Check entire thread";
            this.checkBoxSearchScopeAll.UseDefaultStyle = true;
            this.checkBoxSearchScopeAll.CheckedChanged += new System.EventHandler(this.onCheckBoxSearchScopeAll_CheckedChanged);
            // 
            // panelList
            // 
            this.panelList.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(173)))), ((int)(((byte)(173)))));
            this.panelList.Controls.Add(this.listBox);
            this.panelList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(173)))), ((int)(((byte)(173)))), ((int)(((byte)(173)))));
            this.panelList.Location = new System.Drawing.Point(18, 122);
            this.panelList.Name = "panelList";
            this.panelList.Padding = new System.Windows.Forms.Padding(1);
            this.panelList.Size = new System.Drawing.Size(352, 148);
            this.panelList.TabIndex = 2;
            // 
            // listBox
            // 
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.listBox.ItemHeight = 24;
            this.listBox.Location = new System.Drawing.Point(1, 1);
            this.listBox.Name = "labelTextList";
            this.listBox.Size = new System.Drawing.Size(350, 146);
            this.listBox.TabIndex = 0;
            this.listBox.Click += new System.EventHandler(this.onLabelTextList_Click);
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.onLabelTextList_DrawItem);
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.onLabelTextList_SelectedIndexChanged);
            this.listBox.Enter += new System.EventHandler(this.onLabelTextList_Enter);
            // 
            // labelSearchList
            // 
            this.labelSearchList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSearchList.AutoSize = true;
            this.labelSearchList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelSearchList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelSearchList.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.labelSearchList.LabelType = ObdelixControls.LabelType.Normal;
            this.labelSearchList.Location = new System.Drawing.Point(18, 96);
            this.labelSearchList.Name = "labelSearchList";
            this.labelSearchList.Size = new System.Drawing.Size(56, 15);
            this.labelSearchList.TabIndex = 22;
            this.labelSearchList.Text = "Search list:";
            // 
            // labelAddText
            // 
            this.labelAddText.AutoSize = true;
            this.labelAddText.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.labelAddText.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelAddText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
            this.labelAddText.LabelType = ObdelixControls.LabelType.Normal;
            this.labelAddText.Location = new System.Drawing.Point(18, 24);
            this.labelAddText.Name = "labelAddText";
            this.labelAddText.Size = new System.Drawing.Size(52, 15);
            this.labelAddText.TabIndex = 20;
            this.labelAddText.Text = "Enter text:";
            // 
            // buttonRemove
            // 
            this.buttonRemove.Badge = -1;
            this.buttonRemove.BadgeImage = null;
            this.buttonRemove.BadgePaddings = new System.Windows.Forms.Padding(0);
            this.buttonRemove.ButtonType = ObdelixControls.ButtonType.Normal;
            this.buttonRemove.DisabledBadgeImage = null;
            this.buttonRemove.DisabledImage = null;
            this.buttonRemove.DisabledImageSprite = null;
            this.buttonRemove.DisableTableStyle = false;
            this.buttonRemove.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonRemove.Image = null;
            this.buttonRemove.ImageSprite = null;
            this.buttonRemove.Location = new System.Drawing.Point(376, 122);
            this.buttonRemove.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Size = new System.Drawing.Size(84, 24);
            this.buttonRemove.TabIndex = 4;
            this.buttonRemove.Text = "Remove";
            this.buttonRemove.WithArrow = false;
            this.buttonRemove.Click += new System.EventHandler(this.onButtonRemove_Click);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Badge = -1;
            this.buttonAdd.BadgeImage = null;
            this.buttonAdd.BadgePaddings = new System.Windows.Forms.Padding(0);
            this.buttonAdd.ButtonType = ObdelixControls.ButtonType.Normal;
            this.buttonAdd.DisabledBadgeImage = null;
            this.buttonAdd.DisabledImage = null;
            this.buttonAdd.DisabledImageSprite = null;
            this.buttonAdd.DisableTableStyle = false;
            this.buttonAdd.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.buttonAdd.Image = null;
            this.buttonAdd.ImageSprite = null;
            this.buttonAdd.Location = new System.Drawing.Point(375, 50);
            this.buttonAdd.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.Size = new System.Drawing.Size(84, 24);
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.WithArrow = false;
            this.buttonAdd.Click += new System.EventHandler(this.onButtonAdd_Click);
            // 
            // textBoxAddText
            // 
            this.textBoxAddText.AllowOnlyNumbers = false;
            this.textBoxAddText.AutoResetErrorMode = true;
            this.textBoxAddText.AutoScroll = false;
            this.textBoxAddText.ErrorMode = ObdelixControls.TextBoxErrorMode.None;
            this.textBoxAddText.Location = new System.Drawing.Point(18, 50);
            this.textBoxAddText.MaxLength = 180;
            this.textBoxAddText.Multiline = false;
            this.textBoxAddText.Name = "textBoxAddText";
            this.textBoxAddText.NullValue = null;
            this.textBoxAddText.PasswordChar = '\0';
            this.textBoxAddText.Placeholder = null;
            this.textBoxAddText.ReadOnly = false;
            this.textBoxAddText.ShortcutsEnabled = true;
            this.textBoxAddText.ShowButtonsOnlyFocused = false;
            this.textBoxAddText.Size = new System.Drawing.Size(351, 24);
            this.textBoxAddText.TabIndex = 0;
            this.textBoxAddText.UseDefaultStyle = true;
            this.textBoxAddText.TextChanged += new System.EventHandler(this.onTextBoxAddText_TextChanged);
            this.textBoxAddText.Enter += new System.EventHandler(this.onTextBoxAddText_Enter);
            // 
            // buttonAddressBook
            // 
            this.buttonAddressBook.Badge = -1;
            this.buttonAddressBook.BadgeImage = null;
            this.buttonAddressBook.BadgePaddings = new System.Windows.Forms.Padding(0);
            this.buttonAddressBook.ButtonType = ObdelixControls.ButtonType.Normal;
            this.buttonAddressBook.DisabledBadgeImage = null;
            this.buttonAddressBook.DisabledImage = null;
            this.buttonAddressBook.DisabledImageSprite = null;
            this.buttonAddressBook.DisableTableStyle = false;
            this.buttonAddressBook.Image = ((System.Drawing.Image)(resources.GetObject("buttonAddressBook.Image")));
            this.buttonAddressBook.ImageSprite = null;
            this.buttonAddressBook.Location = new System.Drawing.Point(376, 85);
            this.buttonAddressBook.MinimumSize = new System.Drawing.Size(24, 24);
            this.buttonAddressBook.Name = "buttonAddressBook";
            this.buttonAddressBook.Size = new System.Drawing.Size(27, 24);
            this.buttonAddressBook.TabIndex = 3;
            this.buttonAddressBook.Text = null;
            this.buttonAddressBook.WithArrow = false;
            this.buttonAddressBook.Click += new System.EventHandler(this.onButtonAddressBook_Click);
            // 
            // radioButtonOr
            // 
            this.radioButtonOr.AutoSize = true;
            this.radioButtonOr.Location = new System.Drawing.Point(379, 167);
            this.radioButtonOr.Name = "radioButtonOr";
            this.radioButtonOr.Size = new System.Drawing.Size(37, 19);
            this.radioButtonOr.TabIndex = 5;
            this.radioButtonOr.Text = "OR";
            this.radioButtonOr.UseDefaultStyle = true;
            this.radioButtonOr.CheckedChanged += new System.EventHandler(this.onRadioButton_CheckedChanged);
            // 
            // radioButtonAnd
            // 
            this.radioButtonAnd.AutoSize = true;
            this.radioButtonAnd.Location = new System.Drawing.Point(379, 189);
            this.radioButtonAnd.Name = "radioButtonAnd";
            this.radioButtonAnd.Size = new System.Drawing.Size(46, 19);
            this.radioButtonAnd.TabIndex = 6;
            this.radioButtonAnd.Text = "AND";
            this.radioButtonAnd.UseDefaultStyle = true;
            this.radioButtonAnd.CheckedChanged += new System.EventHandler(this.onRadioButton_CheckedChanged);
            // 
            // ListEditDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(474, 381);
            this.Controls.Add(this.radioButtonAnd);
            this.Controls.Add(this.radioButtonOr);
            this.Controls.Add(this.dialogTemplate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ListEditDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "8";
            this.Load += new System.EventHandler(this.on_Load);
            this.SizeChanged += new System.EventHandler(this.on_SizeChanged);
            this.dialogTemplate.InnerPanel.ResumeLayout(false);
            this.dialogTemplate.InnerPanel.PerformLayout();
            this.panelList.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

/*
 * Shows the mail accounts loaded by ObdelixOutlookAccounts as rows of a three-column tree, each
 * with a checkbox, and lets the user tick which to use. Execute builds the form; the constructor
 * loads the accounts, fills the tree, then pre-ticks rows whose name matches an entry in the
 * caller's list. On OK, with at least one row ticked, copies of the ticked accounts replace the
 * contents of that same list, which the form holds in inOutAccounts. DPI changes rescale fonts,
 * row heights and column widths, and tree resizing keeps the second header label aligned with the
 * third column.
 */
using ObroVik.AddIns.ObdelixControls;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.Common.OL;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using ObroVik.AddIns.Styles;
using ObroVik.AddIns.Templates.CustomControls;
using DevExpress.XtraTreeList.Nodes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{

  [System.Runtime.InteropServices.ComVisible(false)]
  public class SelectAccountsDialog : AdvancedForm
  {

    /// <summary>
    /// Loaded once in the constructor. Each account it yields becomes one tree row and is also
    /// stored in that node's Tag.
    /// </summary>
    ObdelixOutlookAccounts outlookAccounts;
    /// <summary>
    /// The caller's own list, held by reference: read for the initial ticks and cleared and
    /// refilled on OK. Readonly fixes only the reference, not the contents.
    /// </summary>
    private readonly List<MailAccount> inOutAccounts;

    private System.ComponentModel.IContainer components;
    private ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;
    public DevExpress.XtraTreeList.TreeList tree;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeColumnCheck;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheck;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeColumnAccount;
    private DevExpress.XtraTreeList.Columns.TreeListColumn treeColumnType;
    private ObroVik.AddIns.ObdelixControls.SimplePanel panelHeader;
    private ObroVik.AddIns.ObdelixControls.Label labelType;
    private ObroVik.AddIns.ObdelixControls.Label labelName;
    private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparator;

    /// <summary>
    /// Shows the dialog modally and returns true only when the user confirmed with OK. In that case
    /// _inOutAccounts has been replaced with the ticked accounts. The list is both input, for the
    /// initial ticks, and output.
    /// </summary>
    public static bool Execute(List<MailAccount> _inOutAccounts)
    {
      var isOk = false;
      // The using block disposes the form after ShowDialogEx returns, so the result is captured
      // inside it first.
      using (var accountsDialog = new SelectAccountsDialog(_inOutAccounts))
      {
        isOk = accountsDialog.ShowDialogEx() == DialogResult.OK;
      }
      return isOk;
    }

    private SelectAccountsDialog(List<MailAccount> _inOutAccounts)
		{
      // Registered before InitializeComponent, which creates the DevExpress controls that use
      // skins.
      DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.ABSkin2015).Assembly);

      InitializeComponent();
      dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();

      this.applyLanguage();
      DPIUtils.RelocateDPIManually(this, true);

      this.inOutAccounts = _inOutAccounts;
      // The size after DPI relocation becomes the minimum, so the user cannot shrink the form
      // below its scaled layout.
      this.MinimumSize = this.Size;

      // OK is given DialogResult.None so that clicking it does not close the form by itself.
      // on_OkClick sets OK only after at least one account is ticked.
      this.dialogTemplate.buttonOK.DialogResult = DialogResult.None;
      // Cancel keeps a closing DialogResult, so it ends the dialog without touching the caller's
      // list and Execute returns false.
      this.dialogTemplate.ButtonCancel.DialogResult = DialogResult.Cancel;
      
      this.AcceptButton = this.dialogTemplate.buttonOK;
      this.CancelButton = this.dialogTemplate.buttonCancel;

      // Order matters: the accounts are loaded, then the tree is filled, then rows are ticked.
      // setCheckedItems matches on the text that fillAccountsListBox writes, so it must run after
      // it.
      this.outlookAccounts = new ObdelixOutlookAccounts();
      this.outlookAccounts.Load();
      this.fillAccountsListBox();
      this.setCheckedItems(inOutAccounts);

			// Focus has no effect while the form is not yet visible. Setting ActiveControl makes
			// the tree receive focus when the form is shown.
			this.tree.Focus();
      this.ActiveControl = this.tree;
		}

    /// <summary>
    /// Layout is suspended around the rescaling so the form is laid out once, after every font and
    /// size has been set.
    /// </summary>
    protected override void OnDPIChanged(int dpi, float dpiFactor)
    {
      base.OnDPIChanged(dpi, dpiFactor);
      try
      {
        this.SuspendLayout();
        // The base DPI values are reapplied before setDPI so the fonts and sizes it sets use the
        // new DPI.
        this.ResetDPI(base.DPI, base.DPIFactor, true);

        setDPI();
      }
      finally
      {
        this.ResumeLayout();
      }
    }

    /// <summary>
    /// A single DPI-scaled font object is assigned to all four tree appearances.
    /// </summary>
    void setDPI()
    {
      var fontDefault = CachedFonts.GetFont(obdelixSkinOL.DefaultFont, DPI);

      this.tree.Appearance.HeaderPanel.Font = fontDefault;
      this.tree.Appearance.HideSelectionRow.Font = fontDefault;
      this.tree.Appearance.Row.Font = fontDefault;
      this.tree.Appearance.SelectedRow.Font = fontDefault;

      // These are the designer sizes at 96 DPI, scaled to the current DPI. For example, a row
      // height of 29 becomes about 43 at 144 DPI.
      this.tree.ColumnPanelRowHeight = DPIUtils.GetDPISize(23, DPI);
      // UseDefaultLookAndFeel is turned off so the tree uses this per-DPI skin instead of the
      // application's default look and feel.
      this.tree.LookAndFeel.SkinName = DPISprites.GetSkinName(DPI);
      this.tree.LookAndFeel.UseDefaultLookAndFeel = false;
      this.tree.RowHeight = DPIUtils.GetDPISize(29, DPI);

      // The check column is FixedWidth in the designer, so its Width is set along with MinWidth.
      // The other two columns get only a minimum.
      this.treeColumnCheck.MinWidth = DPIUtils.GetDPISize(36, DPI);
      this.treeColumnCheck.Width = DPIUtils.GetDPISize(36, DPI);
      this.treeColumnAccount.MinWidth = DPIUtils.GetDPISize(150, DPI);
      this.treeColumnType.MinWidth = DPIUtils.GetDPISize(104, DPI);
    }

    /// <summary>
    /// The tree's own column headers are hidden (ShowColumns is false), so these labels in
    /// panelHeader act as the header. labelType sits above the third column, which shows the
    /// profile name.
    /// </summary>
    private void applyLanguage()
    {
      this.dialogTemplate.TextOkButton = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.TextOkButton;

      this.labelName.Text = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.lblSelectAccountCaptionText;
      this.labelType.Text = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.lblProfileName;

      this.Text = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.SelectAccountsDialogText;
    }

    #region Tree

    private void fillAccountsListBox()
    {
      // EndUpdate sits in finally, so the tree repaints once and is released even when loading
      // throws.
      this.tree.BeginUpdate();

      try
      {
        // This removes the three placeholder nodes added in InitializeComponent, so only real
        // accounts remain.
        this.tree.Nodes.Clear();
        foreach (MailAccount account in this.outlookAccounts)
        {
          // A null parent adds a root-level node. Its cells are then set column by column.
          var newItem = this.tree.AppendNode(null, null);
          newItem.SetValue(this.treeColumnCheck, false);
          // The " (default)" suffix appears only for the default account of the profile the add-in
          // is currently running in. setCheckedItems relies on this exact text to strip it off
          // again.
          newItem.SetValue(this.treeColumnAccount, account.AccountName + ((account.Default && AddinManager.GetInstance().Module.OutlookProfileName == account.ProfileName)? " (default)": string.Empty));
          // The third column holds the profile name, which is what labelType announces.
          newItem.SetValue(this.treeColumnType, account.ProfileName);
          newItem.Tag = account;
        }
      }
      catch (Exception ex)
      {
        // A failure while loading is logged and swallowed. The dialog still opens, possibly with
        // only some accounts listed.
        AddinManager.Logger.AddException("SelectAccountsDialog.fillAccountsListBox", ex);
      }
      finally
      {
        this.tree.EndUpdate();
      }
    }

    /// <summary>
    /// Compares every entry of the list with every row and only ever sets ticks, never clears them.
    /// For example, the saved names ["Work"] against rows "Work (default)", "Work" and "Home" tick
    /// the first two rows.
    /// </summary>
    private void setCheckedItems(List<MailAccount> lstAccounts)
    {
      // An exception stops all further matching. Ticks already set stay, and the error is only
      // logged.
      try
      {
        string strSavedAccountName = string.Empty;

        for (int i = 0; i < lstAccounts.Count; i++)
        {
          for (int j = 0; j < this.tree.Nodes.Count; j++)
          {
            // An entry with an empty AccountName keeps the name from the previous entry, so that
            // earlier name is matched again. When the first entry is empty, the name is empty and
            // ticks only rows whose displayed name is empty.
            if (lstAccounts[i].AccountName != "")
            {
              strSavedAccountName = lstAccounts[i].AccountName;
            }
            string nodeAccountName = string.Empty;
            if (this.tree.Nodes[j].GetValue(this.treeColumnAccount).ToString().IndexOf(" (default)") > 0)
            {
              // Strips the " (default)" suffix so the row can be compared with a saved account
              // name. For example, "Work (default)" becomes "Work". The check is "> 0", so a name
              // that begins with the suffix is left whole.
              nodeAccountName = this.tree.Nodes[j].GetValue(this.treeColumnAccount).ToString().Substring(0, this.tree.Nodes[j].GetValue(this.treeColumnAccount).ToString().IndexOf(" (default)"));
            }
            else
            {
              nodeAccountName = this.tree.Nodes[j].GetValue(this.treeColumnAccount).ToString();
            }
            // Matching is by account name alone, not profile. Accounts with the same name in
            // different profiles are all ticked.
            if (strSavedAccountName == nodeAccountName)
            {
              this.tree.Nodes[j].SetValue(this.treeColumnCheck, true);
            }
          }
        }
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("SelectAccountsDialog.setCheckedItems", ex);
      }
    }

    private void copyCheckedItemsToList(List<MailAccount> accountList)
    {
      try
      {
        MailAccount account = null;
        // The caller's list is cleared first and then refilled with copies of the ticked accounts.
        // If an exception is thrown partway through, the caller keeps a partial list.
        accountList.Clear();
        // The output follows row order, which is the enumeration order of outlookAccounts, not the
        // order of the list passed in.
        foreach (TreeListNode item in this.tree.Nodes)
        {
          // The cast assumes every node holds a bool in the check column. fillAccountsListBox sets
          // false for each node it adds.
          if ((bool)item.GetValue(this.treeColumnCheck))
          {
            account = new MailAccount();
            // A new MailAccount is filled through Assign, so the caller gets entries separate from
            // the objects held in the node tags.
            account.Assign(item.Tag as MailAccount);
            accountList.Add(account);
          }
        }
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("SelectAccountsDialog.copyCheckedItemsToList", ex);
      }
    }
    #endregion

    #region Resizing

    /// <summary>
    /// Returns early if labelType is not assigned. For example, visible widths of 36 and 270 place
    /// the label at x = 309.
    /// </summary>
    private void updateHeaderLabels()
    {
      if (this.labelType == null)
        return;
      // The Type header label is kept aligned with the third column. Its x position is the
      // combined visible width of the check and account columns plus 3 pixels.
      this.labelType.Location = new Point(this.treeColumnAccount.VisibleWidth + this.treeColumnCheck.VisibleWidth + 3, this.labelType.Top);
    }

    #endregion

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Runs after the first layout, when the column visible widths are known.
      this.updateHeaderLabels();

      // The tree is set up with ShowButtonMode for the focused row, and Space toggles the check in
      // onTree_PreviewKeyDown. Focusing the account column keeps the checkbox cell from taking
      // keyboard input directly.
      this.tree.FocusedColumn = this.treeColumnAccount;
    }

    private void on_OkClick(object sender, EventArgs e)
    {
      var selectedItems = 0;

      foreach (TreeListNode item in this.tree.Nodes)
        if ((bool)item.GetValue(this.treeColumnCheck))
          selectedItems += 1;

      // With nothing ticked, a warning is shown and the form stays open. The OK button has
      // DialogResult.None, so returning here leaves the dialog running.
      if (selectedItems == 0)
      {
        Messages.ShowWarning(AddinImages.email_checker_all_16_96,
          ObroVik.AddIns.olOutgoingEmailChecker.Localization.messages.msgSelectAccount,
          ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.ProductName);

        return;
      }

      // Copying happens before DialogResult is set. Setting DialogResult closes the modal form,
      // and the caller reads the list after that.
      this.copyCheckedItemsToList(this.inOutAccounts);

      this.DialogResult = System.Windows.Forms.DialogResult.OK;
    }

    private void onTree_Resize(object sender, EventArgs e)
    {
      this.updateHeaderLabels();
    }

    /// <summary>
    /// Only plain Space acts. Space with Shift, Ctrl or Alt and all other keys are left to the
    /// tree's own handling. Nothing happens when no row is focused.
    /// </summary>
    private void onTree_PreviewKeyDown(object sender, System.Windows.Forms.PreviewKeyDownEventArgs e)
    {
      var tree = sender as DevExpress.XtraTreeList.TreeList;
      if (tree != null)
      {
        DevExpress.XtraTreeList.Nodes.TreeListNode node = tree.FocusedNode;
        if (node != null)
        {
          if (e.KeyCode == Keys.Space && e.Modifiers == Keys.None)
          {
            // Space with no modifiers flips the check of the focused row, which lets accounts be
            // ticked from the keyboard.
            node.SetValue(this.treeColumnCheck, !(bool)node.GetValue(this.treeColumnCheck));
          }
        }
      }
    }

    /// <summary>
    /// Process.Start hands the help link to the shell, which opens it with its default handler.
    /// </summary>
    private void on_HelpClick(object sender, EventArgs e)
    {
      Process.Start(ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.ProductHelpLink);
    }

    private void onTree_Enter(object sender, EventArgs e)
    {
      // The selection colour changes depending on whether the tree has focus, and onTree_Leave
      // restores it.
      this.tree.Appearance.SelectedRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
      this.tree.Appearance.FocusedCell.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
      this.tree.Appearance.FocusedRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
      this.tree.Appearance.HideSelectionRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
    }

    /// <summary>
    /// Sets the unfocused selection colour on the same four appearances that onTree_Enter changes.
    /// </summary>
    private void onTree_Leave(object sender, EventArgs e)
    {
      this.tree.Appearance.SelectedRow.BackColor = obdelixSkinOL.RowSelectedColor;
      this.tree.Appearance.FocusedCell.BackColor = obdelixSkinOL.RowSelectedColor;
      this.tree.Appearance.FocusedRow.BackColor = obdelixSkinOL.RowSelectedColor;
      this.tree.Appearance.HideSelectionRow.BackColor = obdelixSkinOL.RowSelectedColor;
    }

    /// <summary>
    /// Disposes the designer container if one exists, then lets the base form dispose its controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// The options template fills the form. In its inner panel, panelHeader is docked at the top
    /// and the tree fills the rest. The three empty rows added here are removed by
    /// fillAccountsListBox, and the caption texts are replaced by applyLanguage.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectAccountsDialog));
      this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
      this.tree = new DevExpress.XtraTreeList.TreeList();
      this.treeColumnCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.treeColumnAccount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.treeColumnType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.panelHeader = new ObroVik.AddIns.ObdelixControls.SimplePanel();
      this.labelType = new ObroVik.AddIns.ObdelixControls.Label();
      this.labelName = new ObroVik.AddIns.ObdelixControls.Label();
      this.lineSeparator = new ObroVik.AddIns.ObdelixControls.LineSeparator();
      this.dialogTemplate.InnerPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).BeginInit();
      this.panelHeader.SuspendLayout();
      this.SuspendLayout();
      // 
      // dialogTemplate
      // 
      this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
      // 
      // dialogTemplate.BPanel
      // 
      this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
      this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 0);
      this.dialogTemplate.BottomPanel.Name = "BPanel";
      this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(422, 58);
      this.dialogTemplate.BottomPanel.TabIndex = 6;
      this.dialogTemplate.BottomPanel.TabStop = true;
      this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dialogTemplate.EnableOkButton = true;
      this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      // 
      // dialogTemplate.Panel
      // 
      this.dialogTemplate.InnerPanel.AutoSize = true;
      this.dialogTemplate.InnerPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.dialogTemplate.InnerPanel.Controls.Add(this.tree);
      this.dialogTemplate.InnerPanel.Controls.Add(this.panelHeader);
      this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
      this.dialogTemplate.InnerPanel.Name = "Panel";
      this.dialogTemplate.InnerPanel.Padding = new System.Windows.Forms.Padding(6, 6, 6, 0);
      this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(422, 208);
      this.dialogTemplate.InnerPanel.TabIndex = 14;
      this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
      this.dialogTemplate.MinimumSize = new System.Drawing.Size(280, 180);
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
      this.dialogTemplate.Size = new System.Drawing.Size(422, 208);
      this.dialogTemplate.TabIndex = 0;
      this.dialogTemplate.TextOkButton = "Ok";
      this.dialogTemplate.ObdelixOkClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_OkClick);
      this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_HelpClick);
      // 
      // tree
      // 
      this.tree.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.tree.Appearance.FocusedCell.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.tree.Appearance.FocusedCell.Options.UseBackColor = true;
      this.tree.Appearance.FocusedCell.Options.UseForeColor = true;
      this.tree.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.tree.Appearance.FocusedRow.ForeColor = System.Drawing.Color.Black;
      this.tree.Appearance.FocusedRow.Options.UseBackColor = true;
      this.tree.Appearance.FocusedRow.Options.UseForeColor = true;
      this.tree.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.tree.Appearance.HeaderPanel.Options.UseFont = true;
      this.tree.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.tree.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tree.Appearance.HideSelectionRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.tree.Appearance.HideSelectionRow.Options.UseBackColor = true;
      this.tree.Appearance.HideSelectionRow.Options.UseFont = true;
      this.tree.Appearance.HideSelectionRow.Options.UseForeColor = true;
      this.tree.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.tree.Appearance.Row.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.tree.Appearance.Row.Options.UseFont = true;
      this.tree.Appearance.Row.Options.UseForeColor = true;
      this.tree.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.tree.Appearance.SelectedRow.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.tree.Appearance.SelectedRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.tree.Appearance.SelectedRow.Options.UseBackColor = true;
      this.tree.Appearance.SelectedRow.Options.UseFont = true;
      this.tree.Appearance.SelectedRow.Options.UseForeColor = true;
      this.tree.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.tree.ColumnPanelRowHeight = 23;
      this.tree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.treeColumnCheck,
            this.treeColumnAccount,
            this.treeColumnType});
      this.tree.CustomizationFormBounds = new System.Drawing.Rectangle(641, 212, 216, 204);
      this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tree.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.tree.Location = new System.Drawing.Point(6, 37);
      this.tree.LookAndFeel.SkinName = "Blue_buttons";
      this.tree.Name = "treeViewAcc";
      this.tree.BeginUnboundLoad();
      this.tree.AppendNode(new object[] {
            null,
            null,
            null}, -1);
      this.tree.AppendNode(new object[] {
            null,
            null,
            null}, -1);
      this.tree.AppendNode(new object[] {
            null,
            null,
            null}, -1);
      this.tree.EndUnboundLoad();
      this.tree.OptionsBehavior.AllowExpandOnDblClick = false;
      this.tree.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
      this.tree.OptionsView.ShowColumns = false;
      this.tree.OptionsView.ShowIndicator = false;
      this.tree.OptionsView.ShowRoot = false;
      this.tree.OptionsView.ShowVertLines = false;
      this.tree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheck});
      this.tree.RowHeight = 29;
      this.tree.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
      this.tree.Size = new System.Drawing.Size(410, 171);
      this.tree.TabIndex = 1;
      this.tree.Enter += new System.EventHandler(this.onTree_Enter);
      this.tree.Leave += new System.EventHandler(this.onTree_Leave);
      this.tree.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.onTree_PreviewKeyDown);
      this.tree.Resize += new System.EventHandler(this.onTree_Resize);
      // 
      // treeColumnCheck
      // 
      this.treeColumnCheck.AllowIncrementalSearch = false;
      this.treeColumnCheck.Caption = " ";
      this.treeColumnCheck.ColumnEdit = this.repositoryItemCheck;
      this.treeColumnCheck.FieldName = " trcolCheck";
      this.treeColumnCheck.MinWidth = 36;
      this.treeColumnCheck.Name = "trcolCheck";
      this.treeColumnCheck.OptionsColumn.AllowMove = false;
      this.treeColumnCheck.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.treeColumnCheck.OptionsColumn.AllowSize = false;
      this.treeColumnCheck.OptionsColumn.AllowSort = false;
      this.treeColumnCheck.OptionsColumn.FixedWidth = true;
      this.treeColumnCheck.OptionsColumn.ShowInCustomizationForm = false;
      this.treeColumnCheck.Visible = true;
      this.treeColumnCheck.VisibleIndex = 0;
      this.treeColumnCheck.Width = 36;
      // 
      // repositoryItemCheck
      // 
      this.repositoryItemCheck.AutoHeight = false;
      this.repositoryItemCheck.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.conditions.c70ConditionNot4Multi;
      this.repositoryItemCheck.Name = "repositoryItemCheck";
      // 
      // treeColumnAccount
      // 
      this.treeColumnAccount.Caption = "Rule (applied in the order shown)";
      this.treeColumnAccount.FieldName = "Rules List";
      this.treeColumnAccount.ImageAlignment = System.Drawing.StringAlignment.Far;
      this.treeColumnAccount.ImageIndex = 1;
      this.treeColumnAccount.MinWidth = 150;
      this.treeColumnAccount.Name = "trcolAccount";
      this.treeColumnAccount.OptionsColumn.AllowEdit = false;
      this.treeColumnAccount.OptionsColumn.AllowMove = false;
      this.treeColumnAccount.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.treeColumnAccount.OptionsColumn.AllowSize = false;
      this.treeColumnAccount.OptionsColumn.AllowSort = false;
      this.treeColumnAccount.OptionsColumn.ReadOnly = true;
      this.treeColumnAccount.OptionsColumn.ShowInCustomizationForm = false;
      this.treeColumnAccount.Visible = true;
      this.treeColumnAccount.VisibleIndex = 1;
      this.treeColumnAccount.Width = 510;
      // 
      // treeColumnType
      // 
      this.treeColumnType.Caption = "Type";
      this.treeColumnType.FieldName = "Type";
      this.treeColumnType.MinWidth = 104;
      this.treeColumnType.Name = "trcolType";
      this.treeColumnType.OptionsColumn.AllowEdit = false;
      this.treeColumnType.OptionsColumn.AllowMove = false;
      this.treeColumnType.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.treeColumnType.OptionsColumn.AllowSize = false;
      this.treeColumnType.OptionsColumn.AllowSort = false;
      this.treeColumnType.OptionsColumn.ReadOnly = true;
      this.treeColumnType.OptionsColumn.ShowInCustomizationForm = false;
      this.treeColumnType.Visible = true;
      this.treeColumnType.VisibleIndex = 2;
      this.treeColumnType.Width = 104;
      // 
      // panelHeader
      // 
      this.panelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))));
      this.panelHeader.Controls.Add(this.labelType);
      this.panelHeader.Controls.Add(this.labelName);
      this.panelHeader.Controls.Add(this.lineSeparator);
      this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelHeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.panelHeader.Location = new System.Drawing.Point(6, 6);
      this.panelHeader.Name = "panelHeader";
      this.panelHeader.Size = new System.Drawing.Size(410, 31);
      this.panelHeader.TabIndex = 14;
      // 
      // labelType
      // 
      this.labelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.labelType.AutoSize = true;
      this.labelType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
      this.labelType.Location = new System.Drawing.Point(311, 8);
      this.labelType.Name = "lblType";
      this.labelType.Size = new System.Drawing.Size(74, 15);
      this.labelType.TabIndex = 2;
      this.labelType.Text = "Profile name";
      // 
      // labelName
      // 
      this.labelName.AutoSize = true;
      this.labelName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
      this.labelName.Location = new System.Drawing.Point(10, 8);
      this.labelName.Name = "lblName";
      this.labelName.Size = new System.Drawing.Size(85, 15);
      this.labelName.TabIndex = 0;
      this.labelName.Text = "Account name";
      // 
      // lineSeparator
      // 
      this.lineSeparator.BackColor = System.Drawing.Color.White;
      this.lineSeparator.Dock = System.Windows.Forms.DockStyle.Top;
      this.lineSeparator.Location = new System.Drawing.Point(0, 0);
      this.lineSeparator.Name = "lineBorder";
      this.lineSeparator.Size = new System.Drawing.Size(410, 1);
      this.lineSeparator.TabIndex = 1;
      this.lineSeparator.TabStop = false;
      // 
      // SelectAccountsDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(422, 208);
      this.Controls.Add(this.dialogTemplate);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectAccountsDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select accounts";
      this.dialogTemplate.InnerPanel.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).EndInit();
      this.panelHeader.ResumeLayout(false);
      this.panelHeader.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}

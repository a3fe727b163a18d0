/*
 * A settings dialog for the add-in that switches logging on or off, opens the last log file, and
 * exports or imports the mail-rule XML file. Export and import go to the owner options page when
 * one was passed in; otherwise the form's own DoExport and DoImport run. Both reload the shared
 * xmlRules document from the rules file through loadRules before they use it. The logging choice
 * is applied only from the OK handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ObroVik.AddIns.ObdelixControls;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using ObroVik.NativeMethods;
namespace ObroVik.AddIns.olOutgoingEmailChecker
{
  /// <summary>
  /// Summary description for Settings.
  /// </summary>
  [System.Runtime.InteropServices.ComVisible(false)]
  public class frmSettings : ObroVik.AddIns.Templates.CustomControls.AdvancedForm
  {
    /// <summary>
    /// When not null, the export and import buttons call this page's DoExport and DoImport instead
    /// of this form's.
    /// </summary>
    private ObroVik.AddIns.olOutgoingEmailChecker.Forms.frmOptionPage OwnerForm;
    private System.ComponentModel.IContainer components;
    private ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;
    private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparator;
    private ObroVik.AddIns.ObdelixControls.Button buttonViewLog;
    private ObroVik.AddIns.ObdelixControls.Button buttonExport;
    private ObroVik.AddIns.ObdelixControls.Button buttonImport;
    private ObroVik.AddIns.ObdelixControls.CheckBox checkBoxEnabledLogging;
    private ObroVik.AddIns.ObdelixControls.Label labelExportImport;
    /// <summary>
    /// Holds the rule set in memory; loadRules replaces its contents on each export or import, so
    /// it always starts from the file on disk.
    /// </summary>
    private readonly XmlDocument xmlRules = new XmlDocument();

    /// <summary>
    /// InitializeComponent must run first because applyLanguage and the lines after it use the
    /// controls it creates. The owner may be null.
    /// </summary>
    public frmSettings(Forms.frmOptionPage owner) : base() {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();
      
      dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();
      applyLanguage();
      DPIUtils.RelocateDPIManually(this, true);
      
      this.OwnerForm = owner;
      this.checkBoxEnabledLogging.Checked = AppOptions.boEnableLogging;
      // Needed when logging is off: Checked stays false, so CheckedChanged does not fire and would
      // not set the button state.
      this.buttonViewLog.Enabled = this.checkBoxEnabledLogging.Checked;

      // Maps Esc to the template's Cancel button. OK has the initial focus.
      this.CancelButton = dialogTemplate.buttonCancel;
      this.ActiveControl = dialogTemplate.buttonOK;
    }

    protected override void OnDPIChanged(int dpi, float dpiFactor) {
      base.OnDPIChanged(dpi, dpiFactor);
      // Layout stays suspended while the controls are rescaled; finally resumes it even if
      // ResetDPI throws.
      try {
        SuspendLayout();
        this.ResetDPI(base.DPI, base.DPIFactor, true);
        setDPI();
      } finally {
        ResumeLayout();
      }
    }
    private void setDPI() {
    }
    /// <summary>
    /// Replaces the designer's placeholder captions with localized text.
    /// </summary>
    private void applyLanguage() {
      dialogTemplate.ButtonOK.Text = ui.TextOkButton;
      dialogTemplate.ButtonCancel.Text = ui.TextCancelButton;
      this.buttonExport.Text = ui.barButtonItemExportCaption;
      this.buttonImport.Text = ui.barButtonItemImportCaption;
      this.buttonViewLog.Text = ui.lblLogFileText;
      this.checkBoxEnabledLogging.Text = ui.cbEnabledLoggingCaption;
      this.labelExportImport.Text = ui.lblImportExport;
      this.Text = ui.frmSettingsText;
    }

    private void on_OkClick(object sender, System.EventArgs e)
    {
      // Do not save options on cancel
      AppOptions.boEnableLogging = this.checkBoxEnabledLogging.Checked;
      // Applies the new setting to the running logger at once.
      AddinManager.Logger.Enabled = AppOptions.boEnableLogging;
    }

    private void onButtonViewLog_Click(object sender, EventArgs e)
    {
      AddinManager.Logger.ShowLastFile();
    }

    private void onCheckBoxEnableLogging_CheckedChanged(object sender, EventArgs e)
    {
      buttonViewLog.Enabled = checkBoxEnabledLogging.Checked;
    }

    /// <summary>
    /// Export and import run on the owner page when one exists, otherwise on this form.
    /// </summary>
    private void onButtonExport_Click(object sender, EventArgs e) {
      if (OwnerForm != null)
        OwnerForm.DoExport();
      else
        this.DoExport();
    }

    private void onButtonImport_Click(object sender, EventArgs e) {
      if (OwnerForm != null)
        OwnerForm.DoImport();
      else
        this.DoImport();
    }

    private void on_HelpClick(object sender, System.EventArgs e) {
      System.Diagnostics.Process.Start(strings.ProductOptionsHelpLink);
    }

    private void loadRules() {
      string stFileName = AppOptions.stRulesFileName;
      // With no resolver, loading does not fetch external resources the file refers to.
      this.xmlRules.XmlResolver = null;
      if (File.Exists(stFileName)) {
        this.xmlRules.Load(stFileName);
      } else {
        // A missing rules file yields a root element with an empty MailRules child, so later code
        // can still read the first child of the root.
        this.xmlRules.LoadXml("<IxneNex.OutgoingEmailChecker-Outlook version=\"1.0\">" +
                      "<MailRules/>" +
                      "</IxneNex.OutgoingEmailChecker-Outlook>");
      }
    }

    /// <summary>
    /// Writes the current rules file, freshly loaded, to the file the user picks. Any failure is
    /// only logged under methodName; the user sees no message.
    /// </summary>
    public void DoExport() {
      string methodName = "frmOptionsPage.DoExport";
      try {
        SaveFileDialog exportFileDialog = new SaveFileDialog {
          FileName = strings.DefaultFileName,
          Filter = strings.DefaultFileFilter
        };

        if (exportFileDialog.ShowDialogEx(DPIAwareAPI.DPIAwarenessContext.SystemAware) == DialogResult.OK) {
          loadRules();
          Utils.XmlRulesSave(xmlRules, exportFileDialog.FileName);
        }
      } catch (System.Exception e) {
        AddinManager.Logger.AddException(methodName, e);
      }
    }

    /// <summary>
    /// Returns the first MailRule whose first child has the same inner text as the first child of
    /// ruleXml, or null if none does. It searches only the first child of the document root, so
    /// xmlRules must be loaded first.
    /// </summary>
    private XmlElement containsRule(XmlElement ruleXml) {
      foreach (XmlElement item in xmlRules.DocumentElement.ChildNodes[0].SelectNodes("MailRule")) {
        if (item.ChildNodes[0].InnerText == ruleXml.ChildNodes[0].InnerText)
          return item;
      }
      return null;
    }

    public void DoImport() {
      string methodName = "frmOptionsPage.DoImport";
      try {
        OpenFileDialog importFileDialog = new OpenFileDialog {
          FileName = strings.DefaultFileName,
          Filter = strings.DefaultFileFilter
        };
        if (importFileDialog.ShowDialogEx(DPIAwareAPI.DPIAwarenessContext.SystemAware) == DialogResult.OK) {
          loadRules();
          // Existing rules are taken from the first child of the root; imported rules are added
          // here.
          XmlElement mailRulesNode = (XmlElement)xmlRules.DocumentElement.ChildNodes[0];
          int count = 0;

          XmlDocument xmlNew = new XmlDocument();
          xmlNew.XmlResolver = null;
          xmlNew.Load(importFileDialog.FileName);
          // Checking the root name and then the first child's name stops the import before
          // anything is merged; the rule file is left untouched and a warning is shown. The rules
          // list writes another prefix before this root name, and its files are taken too.
          if (xmlNew.DocumentElement == null || !xmlNew.DocumentElement.Name.EndsWith(".OutgoingEmailChecker-Outlook")) {
            Messages.ShowWarning(AddinImages.email_checker_all_16_96, String.Format(messages.msgFileWthoutRules, Path.GetFileName(importFileDialog.FileName)), strings.ProductNameShort);
            return;
          }
          XmlElement newMailRulesNode = (XmlElement)xmlNew.DocumentElement.ChildNodes[0];
          if (newMailRulesNode.Name != "MailRules") {
            Messages.ShowWarning(AddinImages.email_checker_all_16_96, String.Format(messages.msgFileWthoutRules, Path.GetFileName(importFileDialog.FileName)), strings.ProductNameShort);
            return;
          }
          // Yes overwrites the existing rule's contents but keeps its element and attributes. No
          // skips the rule. Cancel ends the loop, but rules merged before it are still saved and
          // counted.
          foreach (XmlElement item in newMailRulesNode) {
            XmlElement exists = containsRule(item);
            if (exists != null) {
              DialogResult result = Messages.ShowQuestion(AddinImages.email_checker_all_16_96, String.Format(messages.msgImportExistsFormat, item.ChildNodes[0].InnerText), strings.ProductNameShort, MessageBoxButtons.YesNoCancel);
              if (result == DialogResult.Yes) {
                exists.InnerXml = item.InnerXml;
                ++count;
              } else if (result == DialogResult.Cancel)
                break;
            } else {
              // A new rule copies only the imported inner XML; the imported element's attributes
              // are dropped and a fresh guid is set instead.
              XmlElement importRule = xmlRules.CreateElement("MailRule");
              importRule.InnerText = item.InnerText;
              importRule.InnerXml = item.InnerXml;
              importRule.SetAttribute("guid", Guid.NewGuid().ToString());
              // Each new rule goes to the front, so imported rules A, B, C end up ordered C, B, A
              // ahead of the existing rules.
              if (mailRulesNode.ChildNodes.Count == 0)
                mailRulesNode.AppendChild(importRule);
              else
                mailRulesNode.InsertBefore(importRule, mailRulesNode.ChildNodes[0]);
              ++count;
            }
          }
          
          // Runs even when nothing was imported or Cancel was chosen.
          Utils.XmlRulesSave(xmlRules);

          // A count of 1 uses the singular message; any other count, including 0, is formatted
          // into the plural one.
          if (count == 1)
            Messages.ShowInformation(AddinImages.email_checker_all_16_96, messages.msgImportOne, strings.ProductNameShort);
          else
            Messages.ShowInformation(AddinImages.email_checker_all_16_96, String.Format(messages.msgImportFormat, count), strings.ProductNameShort);
        }
      } catch (System.Exception e) {
        // Errors such as a malformed import file are only logged, and the rules are not saved.
        AddinManager.Logger.AddException(methodName, e);
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      // Only the designer's component container is disposed here; the base form handles its
      // controls.
      if (disposing && components != null) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
      this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
      this.labelExportImport = new ObroVik.AddIns.ObdelixControls.Label();
      this.checkBoxEnabledLogging = new ObroVik.AddIns.ObdelixControls.CheckBox();
      this.buttonImport = new ObroVik.AddIns.ObdelixControls.Button();
      this.buttonExport = new ObroVik.AddIns.ObdelixControls.Button();
      this.buttonViewLog = new ObroVik.AddIns.ObdelixControls.Button();
      this.lineSeparator = new ObroVik.AddIns.ObdelixControls.LineSeparator();
      this.dialogTemplate.InnerPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // dialogTemplate
      // 
      this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
      // 
      // dialogTemplate.BottomPanel
      // 
      this.dialogTemplate.BottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
      this.dialogTemplate.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.dialogTemplate.BottomPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 180);
      this.dialogTemplate.BottomPanel.Name = "panelControl";
      this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(426, 56);
      this.dialogTemplate.BottomPanel.TabIndex = 5;
      this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dialogTemplate.EnableOkButton = true;
      this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      // 
      // dialogTemplate.InnerPanel
      // 
      this.dialogTemplate.InnerPanel.BackColor = System.Drawing.Color.FromArgb(241, 241, 241);
      this.dialogTemplate.InnerPanel.Controls.Add(this.labelExportImport);
      this.dialogTemplate.InnerPanel.Controls.Add(this.checkBoxEnabledLogging);
      this.dialogTemplate.InnerPanel.Controls.Add(this.buttonImport);
      this.dialogTemplate.InnerPanel.Controls.Add(this.buttonExport);
      this.dialogTemplate.InnerPanel.Controls.Add(this.buttonViewLog);
      this.dialogTemplate.InnerPanel.Controls.Add(this.lineSeparator);
      this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dialogTemplate.InnerPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
      this.dialogTemplate.InnerPanel.Name = "innerPanel";
      this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(426, 180);
      this.dialogTemplate.InnerPanel.TabIndex = 4;
      this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
      this.dialogTemplate.MinimumSize = new System.Drawing.Size(250, 150);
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
      this.dialogTemplate.Size = new System.Drawing.Size(426, 236);
      this.dialogTemplate.TabIndex = 0;
      this.dialogTemplate.TextOkButton = "Ok";
      this.dialogTemplate.ObdelixOkClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_OkClick);
      this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_HelpClick);
      // 
      // labelExportImport
      // 
      this.labelExportImport.AutoSize = true;
      this.labelExportImport.ForeColor = System.Drawing.Color.FromArgb(38, 38, 38);
      this.labelExportImport.Location = new System.Drawing.Point(18, 24);
      this.labelExportImport.Name = "labelExportImport";
      this.labelExportImport.Size = new System.Drawing.Size(38, 15);
      this.labelExportImport.TabIndex = 0;
      this.labelExportImport.Text = "label1";
      // 
      // checkBoxEnabledLogging
      // 
      this.checkBoxEnabledLogging.Location = new System.Drawing.Point(15, 124);
      this.checkBoxEnabledLogging.Name = "cbEnabledLogging";
      this.checkBoxEnabledLogging.Text = "checkEdit1";
      this.checkBoxEnabledLogging.Size = new System.Drawing.Size(159, 19);
      this.checkBoxEnabledLogging.TabIndex = 2;
      this.checkBoxEnabledLogging.CheckedChanged += new System.EventHandler(this.onCheckBoxEnableLogging_CheckedChanged);
      // 
      // buttonImport
      // 
      this.buttonImport.Location = new System.Drawing.Point(294, 56);
      this.buttonImport.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Secondary;
      this.buttonImport.Name = "btnImport";
      this.buttonImport.Size = new System.Drawing.Size(114, 24);
      this.buttonImport.TabIndex = 1;
      this.buttonImport.Text = "simpleButton3";
      this.buttonImport.Click += new System.EventHandler(this.onButtonImport_Click);
      // 
      // buttonExport
      // 
      this.buttonExport.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Secondary;
      this.buttonExport.Location = new System.Drawing.Point(170, 56);
      this.buttonExport.Name = "btnExport";
      this.buttonExport.Size = new System.Drawing.Size(114, 24);
      this.buttonExport.TabIndex = 0;
      this.buttonExport.Text = "simpleButton2";
      this.buttonExport.Click += new System.EventHandler(this.onButtonExport_Click);
      // 
      // buttonViewLog
      // 
      this.buttonViewLog.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Secondary;
      this.buttonViewLog.Location = new System.Drawing.Point(294, 122);
      this.buttonViewLog.Name = "btnViewLog";
      this.buttonViewLog.Size = new System.Drawing.Size(114, 24);
      this.buttonViewLog.TabIndex = 3;
      this.buttonViewLog.Text = "simpleButton1";
      this.buttonViewLog.Click += new System.EventHandler(this.onButtonViewLog_Click);
      // 
      // lineSeparator
      // 
      this.lineSeparator.Location = new System.Drawing.Point(6, 102);
      this.lineSeparator.Name = "lineBorder";
      this.lineSeparator.Size = new System.Drawing.Size(414, 1);
      this.lineSeparator.TabIndex = 0;
      this.lineSeparator.TabStop = false;
      // 
      // frmSettings
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(426, 236);
      this.Controls.Add(this.dialogTemplate);
      this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "frmSettings";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "frmSettings";
      this.dialogTemplate.InnerPanel.ResumeLayout(false);
      this.dialogTemplate.InnerPanel.PerformLayout();
      this.ResumeLayout(false);
    }
    #endregion
  }
}

/*
 * A wizard dialog that edits one rule XmlElement in place and leaves it saved, restored or removed
 * when it closes. Execute builds the form and shows it modally. showWizardPage then moves between
 * an optional template page 0, two condition pages that fill the same tree list, and a naming page
 * 3. Tree rows carry either a Condition element or a ConditionDescr in their Tag; check and invert
 * edits add, remove or flag elements and then redraw the ViewRuleDetails preview. After each
 * change, updateFinishButton runs the silent page validation. The template dialog's OK button acts
 * as Next and its Cancel button as Finish.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.Common.OL;
using ObroVik.AddIns.Styles;
using ObroVik.AddIns.Templates.CustomControls;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using ObroVik.AddIns.ObdelixControls;
using System.Reflection;
using DevExpress.XtraTreeList.Nodes;
#endregion

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
  /// <summary>
  /// Summary description for frmRule.
  /// </summary>
  [ComVisible(false)]
  public class frmRule : AdvancedForm
  {
    #region Private fields
    /// <summary>
    /// Owning options page, used for duplicate-name checks and generated rule names; every use in
    /// this class tests it for null first.
    /// </summary>
    private Forms.frmOptionPage parentForm = null;
    /// <summary>
    /// Base gap in 96-DPI pixels; every layout use passes it through DPIUtils.GetDPISize first.
    /// </summary>
    private int defaultControlPadding = 6;
    /// <summary>
    /// Index of the page on screen, 0 to 3. Only showWizardPage assigns it, after forward
    /// validation succeeds; validation, checking and drawing all branch on it.
    /// </summary>
    private int inRuleWizardPage;
    /// <summary>
    /// The caller's rule element, edited directly. Its first child holds the rule name, and its
    /// Condition children are the conditions.
    /// </summary>
    private XmlElement elementRule;
    /// <summary>
    /// Builds its labels into ruleDescriptionScroll and is refreshed after every edit that changes
    /// the rule.
    /// </summary>
    private ViewRuleDetails ruleDetails = null;
    /// <summary>
    /// Both template fields stay null unless a new rule is opened and the templates file exists.
    /// </summary>
    private XmlDocument xmlRuleTemplates = null;
    private XmlElement elementRootTemplates = null;
    /// <summary>
    /// When true, page 0 exists, Back is available on page 1, and the step numbers in the caption
    /// shift by one.
    /// </summary>
    private bool boRuleTemplates = false;
    private bool boRuleNew = false;
    /// <summary>
    /// Id of the template row that was focused on leaving page 0. It is used to refocus the same
    /// row when the user returns.
    /// </summary>
    private int inIdTreeNodeTemplate;
    /// <summary>
    /// Rule XML right after the last template or blank choice; isRuleWasChanged compares the
    /// current XML against it.
    /// </summary>
    private string stRuleTemplateXML = null;
    /// <summary>
    /// The chosen template's "example" attribute, shown in the preview while on the template page;
    /// empty for a blank rule.
    /// </summary>
    private string stRuleTemplateExample = string.Empty;
    /// <summary>
    /// Arms the discard prompt in onTree_BeforeFocusNode. It stays off while a page is rebuilt.
    /// </summary>
    private bool boFire_BeforeFocusNode;
    /// <summary>
    /// Arms onTree_FocusedNodeChanged so that focusing a template row rebuilds the rule from it.
    /// </summary>
    private bool boFire_FocusedNodeChanged;
    /// <summary>
    /// Rule XML captured at open when no templates were loaded; on cancel, an existing rule is
    /// reset to it.
    /// </summary>
    private string stRuleInnerXmlOld;
    /// <summary>
    /// Set once at the end of the constructor. Before that, onTree_FocusedNodeChanged does not
    /// redirect focus away from group rows.
    /// </summary>
    private bool boRuleTreelistInited;
    /// <summary>
    /// Top of panelMain for the current page, already DPI-scaled except for the initial designer
    /// value 161 that matches page 0.
    /// </summary>
    private int panelMainTop = 161;
    /// <summary>
    /// Preferred preview panel height, kept while the preview is docked at the bottom and reapplied
    /// by setControlsLocation.
    /// </summary>
    private int previewHeight;
    /// <summary>
    /// Pixels removed from the page 1 and 2 offsets in setPanelMainTop and showWizardPage.
    /// </summary>
    private const int constY_Up_For_2013 = 12;
    /// <summary>
    /// Bold group-row font, created lazily in onTree_NodeCellStyle from the first appearance font
    /// it sees, and released in Dispose.
    /// </summary>
    private Font fontGroupBold;
    #endregion

    #region Factory method
    /// <summary>
    /// 
    /// </summary>
    /// <param name="elementRuleParam"></param>
    /// <param name="boNew"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public static bool Execute(
      XmlElement elementRuleParam,
      bool boNew, Forms.frmOptionPage parent)
    {
      // Returns true only when the wizard closed with OK, which only on_CancelClick sets after all
      // remaining pages validate.
      bool boRetval = false;
      frmRule frmrule = null;

      // The constructor catches and logs its own exceptions, so a form still comes back even if
      // setup stopped partway.
      frmrule = new frmRule(
        elementRuleParam, boNew, parent);
      try
      {
        // Cancel, Escape and the close box all lead to a result other than OK, so this reports
        // false for them.
        boRetval = (DialogResult.OK == frmrule.ShowDialogEx(null));
      }
      finally
      {
        // The form is disposed even if showing it throws, which also releases the cached bold
        // group font.
        if (frmrule != null)
        {
          frmrule.Dispose();
          frmrule = null;
        }
      }
      return boRetval;
    }
    #endregion Factory method

    public frmRule(
      XmlElement elementRuleParam,
      bool boNew,
      Forms.frmOptionPage parent)
    {
      try
      {
        // update form
        this.parentForm = parent;

        DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.ABSkin2015).Assembly);

        // InitializeComponent must run after the skin assembly is registered, because the designer
        // code applies skin names to the tree list and its editors.
        InitializeComponent();

        this.dialogTemplate.ThreadInfoProperties = Consts.GetThreadInfoProperties();

        // Text and images are applied before DPIUtils.RelocateDPIManually so the relocation
        // measures the final captions and sprites.
        this.applyLanguage();
        this.applyImages();
        // restore proper sizes: reset default font
        DPIUtils.RelocateDPIManually(this, true);

        // Read after DPI relocation, so the starting preferred preview height is the already
        // scaled designer height.
        this.previewHeight = panelRuleDescription.Height;

        // The form cannot be shrunk below the scaled size it has right after relocation.
        MinimumSize = Size;

        this.dialogTemplate.buttonOK.Text = "Next >";
        // Next and Finish have DialogResult None so that a click does not close the dialog. Only
        // on_OkClick and on_CancelClick decide whether the page advances or the rule is saved.
        this.dialogTemplate.buttonOK.DialogResult = DialogResult.None;  // only button click

        // The template's Cancel button is used as Finish. This dialog's own buttonCancel, placed
        // in the bottom panel, becomes the real Cancel.
        this.dialogTemplate.buttonCancel.Text = "Finish";
        this.dialogTemplate.buttonCancel.DialogResult = DialogResult.None;  // only button click

        // Back and the dialog's own Cancel take their size and row from the template buttons, so
        // all bottom buttons line up.
        this.buttonPrev.Size = this.dialogTemplate.buttonOK.Size;
        this.buttonPrev.Top = this.dialogTemplate.buttonOK.Top;

        // Horizontal positions for these buttons are set later by setControlsLocation.
        this.buttonCancel.Size =
            this.dialogTemplate.buttonCancel.Size;
        this.buttonCancel.Top =
            this.dialogTemplate.buttonOK.Top;

        // Escape triggers buttonCancel, which sets DialogResult.Cancel. on_FormClosing then asks
        // about discarding changes and undoes them.
        this.CancelButton = this.buttonCancel;

        // save input
        this.elementRule = elementRuleParam;
        // Decides whether templates are offered, whether cancel deletes or restores the element,
        // and whether the discard prompt can apply.
        boRuleNew = boNew;
        // Finish writes "enabled" from this hidden box: a new rule starts on, an edited one keeps
        // its state.
        this.checkBoxRule.Checked = boNew || elementRuleParam.GetAttribute("enabled") == "1";

        // create Rule details view
        ruleDetails = new ViewRuleDetails(ruleDescriptionScroll, false);
        // The preview rebuilds its child controls on each refresh, so both events recheck whether
        // Finish may be enabled.
        ruleDescriptionScroll.ControlAdded += onRuleDescriptionControlAdded;
        ruleDescriptionScroll.ControlRemoved += onRuleDescriptionControlRemoved;
        // create bool for templates presence
        this.boRuleTemplates = false;
        // localize
        radioRuleEmpty.Text =
          Localization.ui.RuleWizard_RadioRuleEmpty;
        // These assignments run after applyLanguage and replace the captions it set for the same
        // radio buttons and label.
        radioRuleFromTemplate.Text =
          Localization.ui.RuleWizard_RuleFromTemplate;
        labelRuleName.Text =
          Localization.ui.RuleWizard_RuleNameLabel;
        checkBoxRule.Text =
          Localization.ui.RuleWizard_RuleTurnOn;
        // bugfix: 6151
        if (boRuleNew)
        {
          // Templates are loaded only for a new rule. An existing rule opens directly on page 1
          // with no template page, and the caption numbering does not shift.
          string stFileName = AppOptions.stRuleTemplatesFileName;
          // A missing templates file leaves boRuleTemplates false, so a new rule then starts on
          // page 1 just like an edited one.
          if (System.IO.File.Exists(stFileName))
          {
            this.xmlRuleTemplates = new XmlDocument();
            // A load or cast failure here is caught by the constructor's catch, which skips every
            // remaining setup step.
            this.xmlRuleTemplates.Load(stFileName);
            // Only the first child of the document element is used as the root of the template
            // groups.
            this.elementRootTemplates = (XmlElement)
              this.xmlRuleTemplates.DocumentElement.ChildNodes[0];
            // Set only after the root element is found, so a failed load leaves the wizard without
            // a template page.
            this.boRuleTemplates = true;
          }
        }
        // fill page
        if (this.boRuleTemplates)
        {
          // Checking the radio raises onRadioRuleFromTemplate_CheckedChanged while the tree still
          // holds designer rows; showWizardPage(0) then rebuilds the tree and loads the first
          // template.
          this.radioRuleFromTemplate.Checked = true;
          // inRuleWizardPage is still 0 here, so no forward validation runs.
          showWizardPage(0);
        }
        else
        {
          // This snapshot is used to restore the rule on cancel and to detect changes when no
          // templates are loaded. On the template path, stRuleTemplateXML plays this role instead.
          this.stRuleInnerXmlOld = elementRule.InnerXml;
          // The move from the default page 0 calls validateWizardPage(0), which has no case for
          // page 0 and returns true.
          showWizardPage(1);
          // Example text is empty because no template is involved on this path.
          ruleDetails.RefreshRuleDetails(
            elementRule, string.Empty, DPI, DPIFactor);
        }

        // For an edited rule nothing has filled the box yet, so getRuleName takes the name from
        // the rule's first child.
        if (this.textBoxRuleName.Text == string.Empty)
        {
          //bugfix: 8042
          this.textBoxRuleName.Text = getRuleName();
        }

        // bugfix 9799
        this.boRuleTreelistInited = true;

        // bugfix 9260
        this.setControlsLocation();
        // Next gets focus, so pressing Enter right after opening goes forward.
        ActiveControl = this.dialogTemplate.buttonOK;
        // Runs after the first page is built, because Finish depends on the page index and the
        // rule contents.
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.frmRule", ex);
      }
    }

    protected override void OnBeforeDPIChanged()
    {
      // The base class runs first; the panel is then hidden until OnDPIChanged finishes.
      base.OnBeforeDPIChanged();

      // The main panel is hidden while the DPI changes and shown again in OnDPIChanged's finally
      // block, so the intermediate relayout is never visible.
      panelMain.Visible = false;
    }

    /// <summary>
    /// Runs the whole relayout at the new DPI with layout suspended; the finally block always shows
    /// the panel again.
    /// </summary>
    protected override void OnDPIChanged(int dpi, float dpiFactor)
    {
      base.OnDPIChanged(dpi, dpiFactor);

      try
      {
        // Layout stays suspended while fonts, sizes and offsets change, so each control lays out
        // once at ResumeLayout.
        SuspendLayout();

        // Rescales the form's controls before the tree list's own metrics are set in setDPI.
        this.ResetDPI(DPI, DPIFactor, true);

        // Tree fonts, row heights and column widths do not follow form scaling, so they are set
        // again explicitly.
        setDPI();
        // Recomputes panelMainTop for the page now shown, because the earlier value was scaled for
        // the old DPI.
        setPanelMainTop(inRuleWizardPage);
        // Layout is applied again on a worker thread after a short delay. setControlsLocation
        // marshals itself back to the UI thread through Invoke, so sizes are read after the DPI
        // change has settled.
        setControlsLocationAsync();
      }
      finally
      {
        ResumeLayout();
        panelMain.Visible = true;
      }
    }

    /// <summary>
    /// The page-to-offset mapping must match the one in showWizardPage's switch; both must change
    /// together. Example: on page 1 at a DPI where GetDPISize doubles values, the offset is (70 -
    /// 12) * 2 = 116.
    /// </summary>
    private void setPanelMainTop(int page)
    {
      // Any page outside 0 to 3 leaves panelMainTop unchanged.
      switch (page)
      {
        case 0:
          panelMainTop = DPIUtils
            .GetDPISize(161, DPI);
          break;
        case 1:
          panelMainTop = DPIUtils
            .GetDPISize(70 - constY_Up_For_2013, DPI);
          break;
        case 2:
          panelMainTop = DPIUtils
            .GetDPISize(100 - constY_Up_For_2013, DPI);
          break;
        case 3:
          panelMainTop = DPIUtils
            .GetDPISize(143, DPI);
          break;
      }
    }

    /// <summary>
    /// Reapplies the state sprites, the DPI font and the tree metrics. The sizes are the designer's
    /// 96-DPI values (23 column header, 29 row, 38 check, 32 condition, 55 invert), each scaled by
    /// GetDPISize.
    /// </summary>
    private void setDPI()
    {
      this.applyImages();

      // Comes from a shared cache and is assigned to several appearances, so this class never
      // disposes it.
      Font dpiFont = CachedFonts.GetFont(obdelixSkinOL.DefaultFont, DPI);

      this.treeList.Appearance.FocusedCell.Font = dpiFont;
      this.treeList.Appearance.FocusedRow.Font = dpiFont;
      this.treeList.Appearance.HeaderPanel.Font = dpiFont;
      this.treeList.Appearance.HideSelectionRow.Font = dpiFont;
      this.treeList.Appearance.Row.Font = dpiFont;
      this.treeList.Appearance.SelectedRow.Font = dpiFont;

      // Width and MinWidth are set together, so a smaller MinWidth from an earlier DPI does not
      // clamp the new width.
      this.treeList.ColumnPanelRowHeight =
        DPIUtils.GetDPISize(23, DPI);
      this.treeList.Font = dpiFont;
      this.treeList.LookAndFeel.SkinName =
        DPISprites.GetSkinName(DPI);
      this.treeList.LookAndFeel.UseDefaultLookAndFeel = false;
      this.treeList.RowHeight =
        DPIUtils.GetDPISize(29, DPI);
      this.trcolCheck.MinWidth =
        DPIUtils.GetDPISize(38, DPI);
      this.trcolCheck.Width =
        DPIUtils.GetDPISize(38, DPI);
      this.trcolCondition.MinWidth =
        DPIUtils.GetDPISize(32, DPI);
      this.trcolNot.MinWidth =
        DPIUtils.GetDPISize(55, DPI);
      this.trcolNot.Width =
        DPIUtils.GetDPISize(55, DPI);
    }


    private void onRuleDescriptionControlRemoved(object sender, ControlEventArgs e)
    {
      updateFinishButton();
    }

    private void onRuleDescriptionControlAdded(object sender, ControlEventArgs e)
    {
      updateFinishButton();
    }

    /// <summary>
    /// Replaces every state image with the sprite for the current DPI; runs at startup and on each
    /// DPI change.
    /// </summary>
    private void applyImages()
    {
      // the radiobuttons dpilist
      this.imageListState.Images.Clear();
      // Image indexes must match the "image" attribute of each template group read in
      // initTreeList4Templates. Index 0 and index 4 are both the empty-rule sprite.
      this.imageListState.Images.Add(AddinDPISprites.EmptyRule.GetImage(DPI));
      this.imageListState.Images.Add(
        AddinDPISprites.CheckAttachments.GetImage(DPI));
      this.imageListState.Images.Add(
        AddinDPISprites.CheckWords.GetImage(DPI));
      this.imageListState.Images.Add(
        AddinDPISprites.AddressBook.GetImage(DPI));
      this.imageListState.Images.Add(
        AddinDPISprites.EmptyRule.GetImage(DPI));
    }

    /// <summary>
    /// Loads the localized captions for the buttons, labels, columns and form title; the
    /// constructor calls it once before layout.
    /// </summary>
    private void applyLanguage()
    {
      dialogTemplate.TextOkButton = Localization.ui.TextOkButton;

      this.buttonCancel.Text = Localization.ui.TextCancelButton;
      buttonPrev.Text = Localization.ui.btnPrevText;
      checkBoxApply2All.Text = Localization.ui.ceApply2AllCaption;
      labelRuleName.Text = Localization.ui.lblRuleNameText;
      labelRadioRuleEmpty.Text = Localization.ui.lbRadio_RuleEmptyText;
      trcolNot.Caption = Localization.ui.trcolNotCaption;
      labelRadioRuleFromTemplate.Text =
        Localization.ui.lbRadio_RuleFromTemplateText;
      radioRuleFromTemplate.Text =
        Localization.ui.ceRadio_RuleFromTemplateCaption;
      radioRuleEmpty.Text =
        Localization.ui.ceRadio_RuleEmptyCaption;
      labelName.Text = Localization.ui.lblNameText;
      Text = Localization.ui.frmRuleText;
    }

    /// <summary>
    /// Validates the current page and every later page up to 3 without showing messages. The result
    /// enables Finish only when the rule could be saved from here.
    /// </summary>
    private bool validateAll()
    {
      // Pages before the current one are not rechecked, so a page the user has already passed
      // never blocks Finish.
      for (int i = inRuleWizardPage; i <= 3; i++)
      {
        // Runs without messages, so it can run after every edit; a single failing page disables
        // Finish.
        if (!validateWizardPage(i, false))
        {
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Finish is the template's Cancel button; this sets its Enabled state from the silent
    /// validation of the current and later pages.
    /// </summary>
    private void updateFinishButton()
    {
      dialogTemplate.ButtonCancel.Enabled = validateAll();
    }

    /// <summary>
    /// Orders Tab through the visible bottom-panel buttons from left to right. For example, buttons
    /// at Left 320, 384 and 450 get tab indexes 0, 1 and 2.
    /// </summary>
    private void setBottomPanelTabIndexes()
    {
      try
      {
        // Hidden controls are not collected, so they keep whatever tab index they had.
        Dictionary<int, Control> dic = new Dictionary<int, Control>();
        foreach (Control control in dialogTemplate.BottomPanel.Controls)
        {
          if (control.Visible)
          {
            // Controls are keyed by their Left coordinate. Two visible controls with the same Left
            // make Add throw, and the catch below then skips tab ordering entirely.
            dic.Add(control.Left, control);
          }
        }

        List<int> sortedList = new List<int>(dic.Keys);
        sortedList.Sort();

        int index = 0;
        foreach (int left in sortedList)
        {
          // Indexes start at 0 and follow the sorted Left values, not the order of the Controls
          // collection.
          dic[left].TabIndex = index;
          index++;
        }
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.setBottomPanelTabIndexes", ex);
      }
    }

    /// <summary>
    /// Resizes every preview label to its wrapped height at the current preview width. It runs
    /// after each form resize.
    /// </summary>
    private void adoptDescriptionLabels()
    {
      // Nothing happens before the scroll control exists or while the preview has no labels.
      if (ruleDescriptionScroll == null)
        return;

      if(ruleDescriptionScroll.Controls.Count == 0)
        return;

      // Width minus twice the left padding with unlimited height, so each label's preferred height
      // reflects word wrapping at the panel's width.
      var size = new Size(ruleDescriptionScroll.Width - ruleDescriptionScroll.Padding.Left * 2, int.MaxValue);
      foreach (Control control in ruleDescriptionScroll.Controls)
      {
        // For example, with the designer width 571 and padding 12, each label is measured at width
        // 547.
        control.Height = control.GetPreferredSize(size).Height;
      }
    }

    /// <summary>
    /// Finish is drawn prominent only on page 3; on every other page Next is the prominent button.
    /// </summary>
    private void setButtonsStyles(int page)
    {
      if (page == 3)
      {
        //finish
        this.dialogTemplate.buttonOK.ButtonType = ButtonType.Standard;
        this.dialogTemplate.buttonCancel.ButtonType = ButtonType.Prominent;
      }
      else
      {
        this.dialogTemplate.buttonOK.ButtonType = ButtonType.Prominent;
        this.dialogTemplate.buttonCancel.ButtonType = ButtonType.Standard;
      }
    }

    /// <summary>
    /// The template tree accepts input only while "from template" is selected; choosing a blank
    /// rule disables it.
    /// </summary>
    private void setTreeListEnable4Radio()
    {
      treeList.Enabled =
        this.radioRuleFromTemplate.Checked;
    }

    /// <summary>
    /// Shows the radio buttons only on the template page; on the other pages it makes sure the tree
    /// is usable for condition rows.
    /// </summary>
    private void setRadio4TemplatesPage(
      bool boTemplatesPage, bool boPre)
    {
      try
      {
        // Both radios follow one flag, so they are always visible or hidden together.
        radioRuleEmpty.Visible = boTemplatesPage;
        radioRuleFromTemplate.Visible = boTemplatesPage;
        if (boTemplatesPage)
        {
          setTreeListEnable4Radio();
        }
        else
        {
          // A tree that is still disabled holds the template list from page 0. It is cleared and
          // re-enabled before condition rows are loaded into it.
          if (!treeList.Enabled)
          {
            // clear tree
            treeList.BeginUpdate();
            treeList.Nodes.Clear();
            treeList.EndUpdate();
            treeList.Enabled = true;
          }
        }
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.setRadio4TemplatesPage", ex);
      }
    }

    private bool IsPreExist()
    {
      // A condition with prev='1' is a precondition, the "when it applies" part of the rule. This
      // returns true if the rule has at least one.
      return elementRule.SelectNodes(
        "Condition[@prev='1']").Count > 0;
    }

    /// <summary>
    /// Moves to a page: it validates forward moves, updates the caption and heading, shows or hides
    /// controls, fills the tree, relayouts and rechecks Finish. It returns false only when forward
    /// validation fails.
    /// </summary>
    private bool showWizardPage(int inPage)
    {
      try
      {
        // Kept before inRuleWizardPage is overwritten, because the preview height, template focus
        // and preview refresh all depend on where the user came from.
        int inPageOld = this.inRuleWizardPage;

        // The preview height is remembered when leaving page 2 for page 3, because page 3 docks
        // the preview to Fill and would otherwise lose the user's splitter size.
        if (inPageOld == 2 && inPage == 3)
        {
          previewHeight = panelRuleDescription.Height;
        }

        // Pre-page status decides the heading text and apply-to-all visibility here, and in
        // initTreeList it decides which conditions the tree shows.
        bool boPreflag = Utils.IsPrePage(inPage);
        // With templates there is an extra page 0. Visible step numbers then run 1..4 instead of
        // 1..3, and the total in the caption grows by one.
        int inTemplateFlag = boRuleTemplates ? 1 : 0;

        // Both tree event flags are cleared while the page is rebuilt, so focus changes caused by
        // refilling the tree neither prompt the user nor rebuild the rule.
        this.boFire_BeforeFocusNode = false;
        this.boFire_FocusedNodeChanged = false;
        // Validation with messages happens only when moving forward. Going back is always allowed.
        if (inPage > this.inRuleWizardPage)
        {
          // This is the only path that returns false. Exceptions are logged and still report true.
          if (!validateWizardPage(this.inRuleWizardPage))
          {
            return false;
          }
        }

        // Example with templates on page 2: the caption gets step 3 of 4; without templates, step
        // 2 of 3.
        Text = string.Format(
          Localization.strings.captionWizardHeader,
          Localization.strings.ProductNameShort,
          inPage + inTemplateFlag,
          3 + inTemplateFlag);

        // Pages 1 and 2 share RuleWizardStr entries 1 and 2, chosen by pre-page status rather than
        // by page number.
        if (inPage == 1 || inPage == 2)
        {
          // Pages 1 and 2 take their heading from RuleWizardStr index 2 if the page is a
          // precondition page and index 1 otherwise, not from the page number.
          int n = 1;
          // Apply-to-all appears only on the precondition page; the other page hides it.
          if (boPreflag)
          {
            n = 2;
            // Apply-to-all is shown as checked exactly when the rule has no preconditions.
            this.checkBoxApply2All.Checked =
              IsPreExist() == false;
            this.checkBoxApply2All.Visible = true;
          }
          else
          {
            n = 1;
            this.checkBoxApply2All.Visible = false;
          }
          // The step number is formatted into the heading, so it matches the number in the
          // caption.
          labelName.Text = string.Format(
            Consts.RuleWizardStr[n].Name,
            inPage + inTemplateFlag);
          labelTip.Text = Consts.RuleWizardStr[n].Tip;
          labelTip.Visible = labelTip.Text != "";
        }
        else
        {
          // Pages 0 and 3 use the RuleWizardStr entry with their own index.
          labelName.Text = string.Format(
            Consts.RuleWizardStr[inPage].Name,
            inPage + inTemplateFlag);
          labelTip.Text = Consts.RuleWizardStr[inPage].Tip;
          labelTip.Visible = labelTip.Text != "";
        }
        // The template selection is remembered only on the first forward step from page 0. Coming
        // back restores the same node instead of resetting to the first template.
        if (inPage == 1 && inPageOld == 0 &&
          boRuleNew && boRuleTemplates)
        {
          // save focused node
          inIdTreeNodeTemplate =
            treeList.FocusedNode.Id;
        }

        // save page number
        inRuleWizardPage = inPage;

        //set button style
        setButtonsStyles(inPage);

        // Each case sets panelMainTop with the same values as setPanelMainTop and decides which
        // controls the page shows.
        switch (inPage)
        {
          case 0: // templates page
            panelMainTop = DPIUtils.GetDPISize(161, DPI);
            textBoxRuleName.Visible = false;
            labelRuleName.Visible = false;
            checkBoxRule.Visible = false;
            panelTreeList.Visible = true;
            checkBoxApply2All.Visible = false;
            buttonPrev.Enabled = false;
            // Next stays enabled on page 0, because a template or blank rule is always selected.
            dialogTemplate.buttonOK.Enabled = true;
            setRadio4TemplatesPage(true, boPreflag); // templates tree enable
            // Rebuilds the group and template rows and focuses the first template; the flags above
            // are off, so that focus does not rebuild the rule.
            initTreeList4Templates();
            // Returning from page 1 keeps the user's current rule and only restores the focused
            // template row.
            if (inPageOld == 1)
            {
              // restore stored focused node
              treeList.FocusedNode =
                treeList.FindNodeByID(inIdTreeNodeTemplate);
              // Armed after the programmatic refocus, so restoring the row does not replace the
              // rule the user already edited.
              this.boFire_FocusedNodeChanged = true;
              // refresh with stored rule template
              if (stRuleTemplateExample != string.Empty)
              {
                ruleDetails.RefreshRuleDetails(
                  elementRule,
                  stRuleTemplateExample,
                  this.DPI, this.DPIFactor);
              }
            }
            else
            {
              // init focused node
              this.boFire_FocusedNodeChanged = true;
              // Assumes FocusedNode is set by initTreeList4Templates. Its Tag is null for a group
              // row, and that null makes initNewRule create a blank rule.
              initNewRule((XmlElement)treeList.FocusedNode.Tag);
            }
            // BeforeFocusNode is armed last, so the programmatic focus above never triggers the
            // discard prompt.
            this.boFire_BeforeFocusNode = true;
            break;
          case 1: // conditions page(filter)
            panelMainTop = DPIUtils
              .GetDPISize(70 - constY_Up_For_2013, DPI);

            panelTreeList.Visible = true;
            textBoxRuleName.Visible = false;
            labelRuleName.Visible = false;
            checkBoxRule.Visible = false;
            // Back is available on page 1 only when a template page exists to go back to.
            buttonPrev.Enabled = this.boRuleTemplates;
            dialogTemplate.buttonOK.Enabled = true;
            setRadio4TemplatesPage(false, boPreflag); // templates tree disable
            // init tree with conditions
            initTreeList(inPage);
            // The preview is redrawn without the template example once the rule has left page 0 or
            // was built from a template with an example. Otherwise it would keep showing the
            // example text.
            if (inPageOld == 0 || stRuleTemplateExample != string.Empty)
            {
              ruleDetails.RefreshRuleDetails(
                elementRule, string.Empty, this.DPI, this.DPIFactor);
            }
            break;
          case 2: // conditions page(actions)
            panelMainTop = DPIUtils
              .GetDPISize(100 - constY_Up_For_2013, DPI);
            panelTreeList.Visible = true;
            textBoxRuleName.Visible = false;
            labelRuleName.Visible = false;
            // The separator above the preview is shown on page 2 and hidden again on page 3.
            lineSeparator2.Visible = true;
            // Pages 2 and 3 switch the preview between Bottom (with splitter) and Fill. Page 1
            // keeps whatever docking was last set.
            panelRuleDescription.Dock = DockStyle.Bottom;
            splitterControl.Visible = true;
            checkBoxRule.Visible = false;
            buttonPrev.Enabled = true;
            dialogTemplate.buttonOK.Enabled = true;
            setRadio4TemplatesPage(false, boPreflag); // templates tree disable
            initTreeList(inPage);
            break;
          case 3: // rule finish page
            panelMainTop = DPIUtils
              .GetDPISize(143, DPI);
            // Page 3 shows only the name box and the preview, with the tree hidden.
            textBoxRuleName.Visible = true;
            labelRuleName.Visible = true;
            splitterControl.Visible = false;
            panelTreeList.Visible = false;
            checkBoxApply2All.Visible = false;
            // From page 3, Back goes to page 2 without validation, because backward moves are
            // never checked.
            buttonPrev.Enabled = true;
            lineSeparator2.Visible = false;
            panelRuleDescription.Dock = DockStyle.Fill;
            // Next is disabled on the last page, where only Finish can complete the wizard.
            dialogTemplate.buttonOK.Enabled = false;
            setRadio4TemplatesPage(false, boPreflag); // templates tree disable
            // bugfix 9363
            if (this.textBoxRuleName.Text == string.Empty)
            {
              //bugfix: 8042
              this.textBoxRuleName.Text = getRuleName();
            }
            // The name box gets focus, so Enter, handled in on_KeyDown, finishes right away.
            textBoxRuleName.Focus();
            break;
        }

        // Applies the new panelMainTop and the button positions for the page just built.
        setControlsLocation();

        // Runs after the page index changes, because validateAll starts from the new page.
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.showWizardPage", ex);
      }
      return true;
    }

    /// <summary>
    /// Fills the tree with one bold group row per MailRuleTemplatesGroup and its MailRuleTemplate
    /// children, without check or invert columns, and focuses the first template.
    /// </summary>
    private void initTreeList4Templates()
    {
      try
      {
        // bugfix: 4580
        this.treeList.OptionsView.ShowColumns = false;
        // The column header strip with the Invert label is hidden on the template page;
        // initTreeList shows it again.
        panelHeader.Visible = false;
        // add image list
        this.treeList.StateImageList = this.imageListState;
        // disable checkbox
        this.treeList.OptionsView.ShowCheckBoxes = false;
        // Hiding the check column also disables Space toggling in onTree_ListKeyUp, which checks
        // that the column is visible.
        trcolCheck.Visible = false;
        trcolNot.Visible = false;
        // clear tree
        treeList.BeginUpdate();
        try
        {
          // The template rows are rebuilt from the document each time page 0 is shown, so node ids
          // follow the same creation order every time.
          treeList.Nodes.Clear();
          // refresh with templates group
          foreach (XmlElement groupElement in
            elementRootTemplates.SelectNodes("MailRuleTemplatesGroup"))
          {
            // Group rows have a null Tag. Other handlers rely on this to tell groups from
            // templates, for bold drawing and for skipping focus.
            TreeListNode rootNode = treeList.AppendNode(
              null, null);
            // The group's first child text is its caption; one leading space separates it from the
            // state image.
            rootNode.SetValue(
              this.trcolCondition,
              " " + groupElement.ChildNodes[0].InnerText);
            rootNode.Tag = null;
            foreach (XmlElement templateElement in
              groupElement.SelectNodes("MailRuleTemplate"))
            {
              TreeListNode groupNode = treeList.AppendNode(
                null, rootNode);
              groupNode.SetValue(
                this.trcolCondition,
                " " + templateElement.ChildNodes[0].InnerText);
              groupNode.Tag = templateElement;
              // Each template row uses its group's "image" attribute as the index into
              // imageListState. A value that is not numeric throws and leaves the tree partly
              // filled.
              groupNode.StateImageIndex =
                Convert.ToInt32(
                groupElement.GetAttribute("image"));
            }
          }
        }
        catch (Exception ex)
        {
          AddinManager.Logger.AddException("frmRule.initTreeList4Templates", ex);
        }
        finally
        {
          treeList.EndUpdate();
        }
        // All groups are expanded, so every template row can be reached with the arrow keys.
        treeList.ExpandAll();
        // Focuses the first template of the first group. If there are no groups, this throws and
        // is caught below.
        treeList.FocusedNode = this.treeList.Nodes[0].Nodes[0];
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.initTreeList4Templates", ex);
      }
    }

    /// <summary>
    /// Shows the conditions of the page's kind: first the rule's existing conditions as checked
    /// rows in document order, then every remaining descriptor of that kind as an unchecked row.
    /// </summary>
    private void initTreeList(int inPage)
    {
      // The header with the column caption and the Invert label is visible on condition pages
      // only.
      panelHeader.Visible = true;

      // hide state images
      this.treeList.StateImageList = null;
      List<ConditionDescr> descrs;
      string typeString;
      string prefix;
      string columnName;
      // show checks
      int checkColumnWidth = this.trcolCheck.Width;
      // Column visibility and order are restored here because the template page hides the check
      // and invert columns.
      this.trcolCheck.Visible = true;
      // The width is reapplied after making the column visible again, so hiding it on page 0 does
      // not change its size.
      this.trcolCheck.Width = checkColumnWidth;
      this.trcolNot.Visible = true;
      // bugfix: 5369
      trcolCheck.VisibleIndex = 0;
      trcolCondition.VisibleIndex = 1;
      trcolNot.VisibleIndex = 2;
      // Pre-pages list descriptors accepted by ConditionDescrsPrev and read elements with
      // prev='1'; other pages use ConditionDescrsMain and elements without prev.
      if (Utils.IsPrePage(inPage))
      {
        // pre-conditions
        descrs = Consts.CondDescrs.FindAll(
          new Predicate<ConditionDescr>(
          Consts.ConditionDescrsPrev));
        // The trailing ']' closes the predicate that callers open with "Condition[". Both
        // fragments must stay paired.
        typeString = "@prev='1']";
        prefix = Localization.ui.RuleWizard_PrefixIf;
        columnName = Localization.ui.RuleWizard_ColumnHeaderIf;
      }
      else
      {
        // post-conditions
        descrs = Consts.CondDescrs.FindAll(
          new Predicate<ConditionDescr>(
          Consts.ConditionDescrsMain));
        typeString = "not(@prev)]";
        prefix = Localization.ui.RuleWizard_PrefixCheck1;
        columnName =
          Localization.ui.RuleWizard_ColumnHeaderCheck;
      }
      // With the prefix option on, each row text starts with the prefix and one space; otherwise
      // rows show only the descriptor name.
      if (AppOptions.boShowPrefix)
      {
        prefix = prefix + " ";
      }
      else
      {
        prefix = "";
      }

      // The header caption changes with the kind of page.
      trcolCondition.Caption = columnName;
      // clear tree
      treeList.BeginUpdate();
      try
      {
        // The tree is cleared inside BeginUpdate, so it repaints once after all rows are added.
        treeList.Nodes.Clear();
        // get conditions from rule
        foreach (XmlElement conditionElement in
          elementRule.SelectNodes("Condition[" + typeString))
        {
          // The descriptor is looked up from the element's type attribute; it gives the plain or
          // inverted name for the row.
          ConditionDescr descr =
            Consts.GetConditionDescr4Type(
            conditionElement.GetAttribute("type"));
          // ctForwarded is never offered on page 1 and is also skipped when the rule already
          // contains it.
          if (descr.Type == "ctForwarded" && inPage == 1)
          {
            // skip this element
            continue;
          }
          // mirror process mode
          TreeListNode treeNode = treeList.AppendNode(
            null, null);
          // The invert column reflects the element's not attribute, and the row text switches to
          // the descriptor's NameNot when it is set.
          bool boNegative = conditionElement.GetAttribute("not") == "1";
          treeNode.SetValue(this.trcolCheck, true);
          treeNode.SetValue(this.trcolNot, boNegative);
          treeNode.SetValue(
            this.trcolCondition,
            prefix + (boNegative ? descr.NameNot : descr.Name));
          // The Tag holds an XmlElement for a checked row and a ConditionDescr for an unchecked
          // one. checkCondition and checkNegative switch on this type.
          treeNode.Tag = conditionElement;
        }
        // get conditions not in rule
        foreach (ConditionDescr currentDescr in descrs)
        {
          // Example XPath for the main page: Condition[@type='ctForwarded' and not(@prev)]. A
          // match means the condition already has a checked row above.
          XmlElement descrElement =
            (XmlElement)elementRule.SelectSingleNode(
            "Condition[@type='" + currentDescr.Type + "' and " +
            typeString);
          // Only descriptors that are absent from the rule get an unchecked row, so no condition
          // is listed twice.
          if (descrElement == null)
          {
            if (currentDescr.Type == "ctForwarded" && inPage == 1)
            {
              // skip this element
              continue;
            }
            // mirror process mode
            TreeListNode treeNode = treeList.AppendNode(null, null);
            // Unchecked rows start with invert off; checking later builds the element using the
            // invert value then in the row.
            treeNode.SetValue(this.trcolCheck, false);
            treeNode.SetValue(this.trcolNot, false);
            treeNode.SetValue(
              this.trcolCondition,
              prefix + currentDescr.Name);
            treeNode.Tag = currentDescr;
          }
        }
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.initTreeList", ex);
      }
      finally
      {
        treeList.EndUpdate();
      }
    }

    /// <summary>
    /// Validation for forward moves and Finish, where the user sees the reason for a failure.
    /// </summary>
    private bool validateWizardPage(int inPage)
    {
      return validateWizardPage(inPage, true);
    }

    /// <summary>
    /// Returns false when the page cannot be left. Page 0 and unknown pages have no case and always
    /// pass.
    /// </summary>
    private bool validateWizardPage(int inPage, bool showMessages)
    {
      try
      {
        // Pages 1 and 2 check conditions and values; page 3 checks the name.
        switch (inPage)
        {
          case 1:
          case 2:
            string typeString;
            // The same pre-page test as initTreeList, so the validator inspects the condition set
            // the page shows.
            bool boPrepageFlag = Utils.IsPrePage(inPage);
            // precondition or condition
            if (boPrepageFlag)
            {
              // precondition
              typeString = "@prev='1']";
            }
            else
            {
              // condition
              typeString = "not(@prev)]";
            }
            // A page with no conditions is invalid unless apply-to-all is checked or preconditions
            // already exist. On the main-conditions page an empty list is always invalid.
            if (elementRule.SelectNodes(
              "Condition[" + typeString).Count == 0)
            {
              // bugfix: 7349
              if (checkBoxApply2All.Checked == false &&
                IsPreExist() == false)
              {
                if (showMessages)
                {
                  Messages.ShowInformation(AddinImages.email_checker_all_16_96,
                    Localization.ui.RuleWizard_msgRulePreConditions, Localization.strings.ProductNameShort);
                }
                return false;
              }
              if (!boPrepageFlag)
              {
                // bugfix: 7349
                if (showMessages)
                {
                  Messages.ShowWarning(AddinImages.email_checker_all_16_96,
                    Localization.ui.RuleWizard_msgRuleHaveNotChecking, Localization.strings.ProductNameShort);
                }
                return false;
              }
            }
            // The XPath matches conditions that have neither a Value child nor a size attribute,
            // or whose size is empty; these still need a value from the user.
            bool boValueNotSet = false;
            foreach (XmlElement conditionElement in
              elementRule.SelectNodes(
              "Condition[((not(Value) and not(@size)) or @size='') and " +
              typeString)) // bugfix: 9760
            {
              // Conditions whose dialog type is dlgNot need no value, so they never count as
              // unset.
              if (Consts.GetConditionDescr4Type(
                Utils.GetConditionType(conditionElement)).DialogType != "dlgNot")
              {
                // bugfix: 7337
                // flash exist links
                ruleDetails.SetLinkLabelFlash(conditionElement, true);
                boValueNotSet = true;
              }
            }
            // A single unset value fails the page, after every affected link has been flagged.
            if (boValueNotSet)
            {
              if (showMessages)
              {
                Messages.ShowWarning(AddinImages.email_checker_all_16_96,
                  Localization.ui.RuleWizard_msgValueNotSet, Localization.strings.ProductNameShort);
              }
              // The links flash only while the warning is shown, then are switched off again. With
              // messages off, the flashing stops as soon as it starts.
              foreach (XmlElement conditionElement in
                elementRule.SelectNodes("Condition[((not(Value) and not(@size)) or @size='') and " + typeString)) // bugfix: 9760
              {
                if (Consts.GetConditionDescr4Type(
                  Utils.GetConditionType(conditionElement)).DialogType != "dlgNot")
                {
                  // stop flashing links
                  ruleDetails.SetLinkLabelFlash(conditionElement, false);
                }
              }
              return false;
            }
            // The page passed every check and falls through to the valid result.
            break;
          case 3:
            // Whitespace-only names fail, because the text is trimmed before the comparison.
            if (textBoxRuleName.Text.Trim() == string.Empty)
            {
              if (showMessages)
              {
                Messages.ShowWarning(AddinImages.email_checker_all_16_96,
                  Localization.ui.RuleWizard_msgRuleHaveNotName, Localization.strings.ProductNameShort);
              }
              return false;
            }
            // The current element is passed so that the rule does not count as a duplicate of
            // itself when it is edited.
            if ((parentForm != null) &&
                parentForm.ContainsRuleName(textBoxRuleName.Text, elementRule))
            {
              if (showMessages)
              {
                Messages.ShowWarning(AddinImages.email_checker_all_16_96,
                  String.Format(Localization.messages.msgDuplicateRule,
                  textBoxRuleName.Text), Localization.strings.ProductNameShort);
              }
              return false;
            }
            break;
        }
      }
      catch (Exception ex)
      {
        // An exception is logged and the page then counts as valid, because control reaches the
        // true return below.
        AddinManager.Logger.AddException("frmRule.validateWizardPage", ex);
      }
      return true; // valid
    }

    /// <summary>
    /// True when the rule XML differs from the snapshot taken at the last template or blank choice;
    /// it drives the discard prompts.
    /// </summary>
    private bool isRuleWasChanged()
    {
      // Compares against the snapshot taken in initNewRule. Any edit made after choosing a
      // template counts as a change.
      return this.stRuleTemplateXML != elementRule.InnerXml;
    }

    /// <summary>
    /// Reruns setControlsLocation once after a short delay, off the UI thread, so DPI-driven size
    /// changes can finish first.
    /// </summary>
    private void setControlsLocationAsync()
    {
      Thread thread = new Thread(() =>
      {
        try
        {
          // 50 ms is the delay before the layout is applied again.
          Thread.Sleep(50);
          // Any exception from the delayed call, such as invoking on a form already closed, is
          // swallowed.
          setControlsLocation();
        }
        catch (Exception)
        {

        }
      });

      // The thread only sleeps and then invokes onto the UI thread. STA is set so that any COM
      // work reached through Invoke stays valid.
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
    }

    /// <summary>
    /// Positions the Back and Cancel buttons, panelMain, the name box, the tip, apply-to-all and
    /// the preview height from the current sizes and panelMainTop.
    /// </summary>
    private void setControlsLocation()
    {
      {
        // Calls from the delayed worker thread are marshalled back, so controls are only changed
        // on the UI thread.
        if (this.InvokeRequired)
        {
          this.Invoke(new Action(setControlsLocation));
          return;
        }
      }

      // Where GetDPISize doubles values, the padding is 12 instead of 6.
      int padding = DPIUtils.GetDPISize(this.defaultControlPadding, DPI);

      // buttons
      this.buttonPrev.Location = new Point(
        this.dialogTemplate.BottomPanel.Width -
        this.dialogTemplate.buttonOK.Width * 2 -
        buttonPrev.Size.Width - padding * 5,
        this.dialogTemplate.buttonOK.Top);
      // Example at 96 DPI with a 588-pixel bottom panel and 58-pixel buttons: Back sits at 588 -
      // 116 - 58 - 30 = 384, and Cancel at 384 - 58 - 6 = 320.
      this.buttonCancel.Location = new Point(
        this.buttonPrev.Left -
        this.buttonCancel.Size.Width - padding,
        this.dialogTemplate.buttonOK.Top);

      // panels
      panelMain.Location = new Point(
        padding, panelMainTop);

      // panelMain fills the inner panel below panelMainTop. With a 588x497 inner panel, top 161
      // and padding 6, it becomes 576x336.
      panelMain.Size = new Size(
        dialogTemplate.InnerPanel.ClientRectangle.Width -
        padding * 2,
        dialogTemplate.InnerPanel.ClientRectangle.Height - panelMainTop);

      // The name box leaves three paddings on each side of the inner panel.
      textBoxRuleName.Size = new Size(
        dialogTemplate.InnerPanel.ClientRectangle.Width -
        padding * 6,
        textBoxRuleName.Height);

      // The tip spans the inner width minus one padding on each side; its height stays as laid
      // out.
      labelTip.Size = new Size(
        dialogTemplate.InnerPanel.ClientRectangle.Width - padding * 2,
        labelTip.Height);

      // Only the horizontal position is reset; the vertical position stays as the designer set it.
      checkBoxApply2All.Location = new Point(padding, checkBoxApply2All.Top);

      // Restores the remembered preview height, which page 3's Fill docking would otherwise lose.
      this.panelRuleDescription.Size = new Size(
        this.panelRuleDescription.Width, previewHeight);
    }

    /// <summary>
    /// Splits "a[b]c" into {"a", "b", "c"}. The string must contain both brackets with '[' before
    /// ']', or Substring throws.
    /// </summary>
    private string[] getParts4Bold(string stString)
    {
      // Only the first '[' and the first ']' count. "Send [now] later" gives "Send ", "now" and "
      // later".
      int inStart =
        stString.IndexOf("[");
      int inEnd =
        stString.IndexOf("]");
      return new string[] {
        stString.Substring(0, inStart),
        stString.Substring(inStart + 1, inEnd - inStart - 1),
        stString.Substring(inEnd + 1) };
    }

    /// <summary>
    /// Returns the part at a 1-based position of a '~'-separated string. "a~b" gives "a" for 1, "b"
    /// for 2 and an empty string for 3.
    /// </summary>
    private string getStringPart(string stString, int inPart)
    {
      // With no '~' the whole string is part 1.
      string[] stRetval = stString.Split('~');

      // inPart is 1-based. A missing '~' part returns empty, so a row with no separators draws
      // only its first part.
      if (inPart - 1 <= stRetval.GetUpperBound(0))
      {
        return stRetval[inPart - 1];
      }
      else
      {
        return string.Empty;
      }
    }

    /// <summary>
    /// Replaces the rule with a blank one or with a copy of the template, sets the suggested name,
    /// refreshes the preview and takes the change snapshot.
    /// </summary>
    private void initNewRule(XmlElement elementTemplate)
    {
      try
      {
        // A null template means a blank rule; group rows and the blank radio both lead here.
        if (elementTemplate == null)
        {
          // create blank condition
          Utils.XmlDeleteChildNodes(this.elementRule);
          // "wblank" as inner text marks a blank rule. getRuleName recognises it through the first
          // child's text.
          this.elementRule.InnerText = "wblank";
          // bugfix: 6151
          this.stRuleTemplateExample = string.Empty;
          this.textBoxRuleName.Text =
            this.parentForm != null ? this.parentForm.GetNewRuleName() : string.Empty;
        }
        else
        {
          // create rule from template
          replaceRuleFromTemplate(elementTemplate);
          // bugfix: 6151
          this.stRuleTemplateExample =
            elementTemplate.GetAttribute("example");
          // The template's first child text is its title and becomes the suggested rule name.
          this.textBoxRuleName.Text = elementTemplate.ChildNodes[0].InnerText;
        }
        // refresh details with rule
        ruleDetails.RefreshRuleDetails(
          elementRule, this.stRuleTemplateExample,
          this.DPI, this.DPIFactor);
        // The snapshot is taken after the rule is rebuilt, so only later user edits count as
        // changes.
        this.stRuleTemplateXML = elementRule.InnerXml;
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.initNewRule", ex);
      }
    }

    /// <summary>
    /// Replaces all of the rule's children with deep copies of the template's children, so the
    /// rule's first child becomes the template's name node.
    /// </summary>
    private void replaceRuleFromTemplate(XmlElement elementRuleTemplate)
    {
      try
      {
        // The old children are removed first, so conditions from an earlier template never mix
        // with the new ones.
        Utils.XmlDeleteChildNodes(this.elementRule);
        foreach (XmlNode childNode in elementRuleTemplate.ChildNodes)
        {
          // Template nodes belong to another XmlDocument and have to be imported before they can
          // be appended to the rule.
          XmlNode newNode = elementRule.OwnerDocument.ImportNode(
            childNode, true);
          // Children are appended in template order, so condition order follows the template.
          elementRule.AppendChild(newNode);
        }
        // The rule now holds the new template's conditions, so Finish is reevaluated against them.
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.replaceRuleFromTemplate", ex);
      }
    }

    /// <summary>
    /// Adds or removes the focused row's condition element, switches the row Tag between element
    /// and descriptor, and refreshes the preview.
    /// </summary>
    private void checkCondition(bool boChecked)
    {
      try
      {
        // Acts on the focused row, so callers focus the edited node before calling this.
        TreeListNode focusNode = this.treeList.FocusedNode;
        bool boPreflag = Utils.IsPrePage(inRuleWizardPage);
        // Same XPath fragment as initTreeList, so insert position and lookup stay within one
        // page's conditions.
        string stFilter =
          boPreflag ? "@prev='1']" : "not(@prev)]";
        // Checking requires a descriptor Tag; a row that already holds an element would fail the
        // cast and be logged.
        if (boChecked)
        {
          // create new node
          ConditionDescr descr =
            (ConditionDescr)focusNode.Tag;
          // The element is created in the rule's own document, so it can be inserted directly.
          XmlElement conditionElementNew =
            elementRule.OwnerDocument.CreateElement("Condition");
          // Id and type come from the descriptor; the id decides where the element is inserted.
          conditionElementNew.SetAttribute("id", descr.ID.ToString());
          conditionElementNew.SetAttribute("type", descr.Type);
          if (boPreflag)
            conditionElementNew.SetAttribute("prev", "1");
          // String and recipient conditions start with and="0".
          if (descr.DialogType == "dlgString" ||
            descr.DialogType == "dlgRecipient")
            conditionElementNew.SetAttribute("and", "0");
          // The row's current invert value is copied, so a row inverted before checking keeps its
          // inversion.
          conditionElementNew.SetAttribute(
            "not", Convert.ToBoolean(focusNode.GetValue(this.trcolNot)) ? "1" : "0");
          // find node last
          XmlElement conditionNext =
            (XmlElement)elementRule.SelectSingleNode(
            "Condition[@id>'" + descr.ID + "' and " +
            stFilter);
          // The XPath '>' compares numerically, so ids stay ascending. With ids 2 and 5 already
          // present, a new id 3 goes before 5; with no larger id it is appended.
          if (conditionNext == null)
            elementRule.AppendChild(conditionElementNew);
          else
            elementRule.InsertBefore(
              conditionElementNew, conditionNext);
          // set node tag as element
          focusNode.Tag = conditionElementNew;
        }
        else
        {
          // reset negation first
          checkNegative(false);
          // delete node
          XmlElement conditionElementOld =
            (XmlElement)focusNode.Tag;
          // Looking up the descriptor again makes the row unchecked-shaped before its element is
          // removed.
          ConditionDescr descr =
            Consts.GetConditionDescr4Type(
            conditionElementOld.GetAttribute("type"));
          focusNode.Tag = descr;
          // The element, including any value the user set, is removed from the rule; checking
          // again creates a fresh one without a value.
          elementRule.RemoveChild(conditionElementOld);
          // The invert cell is cleared and the row repainted, so the unchecked row shows no
          // inversion.
          focusNode.SetValue(trcolNot, false);
          treeList.InvalidateNode(focusNode);
        }
        // update details
        if (inRuleWizardPage == 0)
        {
          // use stored template rule
          ruleDetails.RefreshRuleDetails(
            elementRule,
            this.stRuleTemplateExample,
            this.DPI, this.DPIFactor);
        }
        else
        {
          // Off the template page the preview never shows the example text.
          ruleDetails.RefreshRuleDetails(
            elementRule, string.Empty, this.DPI, this.DPIFactor);
        }
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.checkCondition", ex);
      }
    }

    /// <summary>
    /// Sets the not flag on the focused row's element and switches the row text between the plain
    /// and inverted names.
    /// </summary>
    private void checkNegative(bool boChecked)
    {
      try
      {
        TreeListNode focusNode = this.treeList.FocusedNode;
        // Inverting an unchecked row checks it first. This creates the element, so the "not" flag
        // has a node to be written to.
        if (!Convert.ToBoolean(focusNode.GetValue(this.trcolCheck)) & boChecked)
        {
          // check condition checkbox too
          focusNode.Checked = true;
          focusNode.SetValue(this.trcolCheck, true);
          checkCondition(true);
        }
        // The prefix follows the page kind, using the same localized strings as initTreeList.
        bool boPreflag = Utils.IsPrePage(inRuleWizardPage);
        ConditionDescr currentDescr = null;
        string prefix;
        if (boPreflag)
          prefix = Localization.ui.RuleWizard_PrefixIf;
        else
          prefix = Localization.ui.RuleWizard_PrefixCheck1;
        // An unchecked row has no element, so only its text changes; the flag is written once an
        // element exists.
        if (focusNode.Tag is XmlElement)
        {
          // get conditionDescr node
          XmlElement conditionElement =
            (XmlElement)focusNode.Tag;
          currentDescr =
            Consts.GetConditionDescr4Type(
            conditionElement.GetAttribute("type"));
          // set XmlElement
          conditionElement.SetAttribute(
            "not", boChecked ? "1" : "0");
        }
        else if (focusNode.Tag is ConditionDescr)
        {
          // get conditionDescr node
          currentDescr =
            (ConditionDescr)focusNode.Tag;
        }
        // Throws, and is caught, if the Tag is neither an element nor a descriptor, such as a
        // template group row.
        string text = boChecked ?
          currentDescr.NameNot : currentDescr.Name;
        if (AppOptions.boShowPrefix)
        {
          text = prefix + " " + text;
        }
        // The prefix and one space are added only when the show-prefix option is on, matching
        // initTreeList.
        focusNode.SetValue(
          this.trcolCondition, text);
        // The preview is rebuilt without example text, since inverting happens on the condition
        // pages.
        ruleDetails.RefreshRuleDetails(
          elementRule, string.Empty, this.DPI, this.DPIFactor);
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.checkNegative", ex);
      }
    }

    private string getRuleName()
    {
      // The rule's first child holds its name, or "wblank" for a blank rule. A blank rule is named
      // after its first main condition's text.
      string name = this.elementRule.ChildNodes[0].InnerText;
      // A rule that still carries the blank marker gets a name built from its first main
      // condition.
      if (name == "wblank")
      {
        XmlElement conditionElement = (XmlElement)
          this.elementRule.SelectSingleNode(
          "Condition[not(@prev)]");
        // With no main condition yet, the name is empty.
        if (conditionElement == null)
        {
          name = string.Empty;
        }
        else
        {
          string stTitle, stBody, stFooter;
          //get condition text
          ruleDetails.GetConditionText(
            conditionElement, "",
            out stTitle, out stBody, out stFooter);
          // Title, body and footer from the preview are joined without separators, and the first
          // letter is then upper-cased.
          name = stTitle + stBody + stFooter;
          // capitalize the first letter
          name = name.Substring(0, 1).ToUpper() +
            name.Substring(1, name.Length - 1);
        }
      }
      else
      {
        // For a named rule, the name is checked against every template title.
        bool boExistInTemplates = false;
        if (this.elementRootTemplates != null)
        {
          foreach (XmlElement groupElement in
            this.elementRootTemplates.SelectNodes(
            "MailRuleTemplatesGroup"))
          {
            foreach (XmlElement templateElement in
              groupElement.SelectNodes(
              "MailRuleTemplate"))
            {
              // Only the first matching title in a group stops that group's inner loop; the outer
              // loop continues, but the flag stays true.
              if (templateElement.ChildNodes[0].InnerText == name)
              {
                boExistInTemplates = true;
                break;
              }
            }
          }
        }
        // A blank rule that still carries a template's name gets a fresh generated name instead.
        if (this.radioRuleEmpty.Checked & boExistInTemplates)
        {
          // bugfix: 8042
          if(this.parentForm != null)
          {
            name = this.parentForm.GetNewRuleName();
          }
        }
      }
      return name;
    }

    /// <summary>
    /// Returns true when the user confirms with OK that the changes may be discarded.
    /// </summary>
    private bool askCancelChanges()
    {
      return Messages.ShowWarning(
        AddinImages.email_checker_all_16_96, Localization.ui.RuleWizard_msgRuleWasChanged,
        Localization.strings.ProductNameShort, MessageBoxButtons.OKCancel) == DialogResult.OK;
    }

    /// <summary>
    /// Deletes every prev='1' condition from the rule. Apply-to-all uses it when switched on.
    /// </summary>
    private void removePreConditions()
    {
      try
      {
        // The list is collected before removal begins.
        XmlNodeList nodeList =
          elementRule.SelectNodes(
          "Condition[@prev='1']");
        foreach (XmlElement child in nodeList)
        {
          elementRule.RemoveChild(child);
        }
        // Removing preconditions can make the page valid or invalid, so Finish is reevaluated.
        updateFinishButton();
      }
      catch (Exception ex)
      {
        AddinManager.Logger.AddException("frmRule.removePreConditions", ex);

      }
    }

    private bool isNeededVScrollBar(TreeList tree)
    {
      System.Reflection.PropertyInfo pi =
        typeof(TreeList).GetProperty("IsNeededVScrollBar",
        System.Reflection.BindingFlags.Instance |
        System.Reflection.BindingFlags.NonPublic);
      // Reads an internal TreeList property through reflection. If the library drops it, pi is
      // null and this throws.
      return (bool)pi.GetValue(tree, null);
    }

    /// <summary>
    /// Same reflection read as isNeededVScrollBar, for the horizontal bar.
    /// </summary>
    private bool isNeededHScrollBar(TreeList tree)
    {
      System.Reflection.PropertyInfo pi =
        typeof(TreeList).GetProperty("IsNeededHScrollBar",
        System.Reflection.BindingFlags.Instance |
        System.Reflection.BindingFlags.NonPublic);
      return (bool)pi.GetValue(tree, null);
    }

    #region Event handlers
    /// <summary>
    /// Each resize remembers the preview height (except on page 3), relayouts the controls and
    /// rewraps the preview labels.
    /// </summary>
    private void on_SizeChanged(object sender, EventArgs e)
    {
      // On page 3 the preview fills the panel, so its height there is not stored as the preferred
      // preview height.
      if (this.inRuleWizardPage != 3)
      {
        previewHeight = panelRuleDescription.Height;
      }
      // Positions are recomputed from the new inner panel size.
      this.setControlsLocation();
      // Labels are resized after layout, so they wrap at the new preview width.
      this.adoptDescriptionLabels();
    }

    /// <summary>
    /// KeyPreview is on in the designer, so the form sees Enter before the focused control does.
    /// </summary>
    private void on_KeyDown(object sender, KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Enter &&
        e.Modifiers == 0 && this.inRuleWizardPage == 3)
      {
        // Enter on the last page does what Finish does.
        on_CancelClick(this, EventArgs.Empty);
      }
    }

    // bugfix: 8736
    void on_HelpClick(object sender, EventArgs e)
    {
      // The help link is opened through the shell.
      Process.Start(Localization.strings.ProductNewRuleHelpLink);
    }

    /// <summary>
    /// Layout and tab order are set once the form is visible and the bottom buttons have their
    /// final Left values.
    /// </summary>
    private void on_Shown(object sender, EventArgs e)
    {
      this.setControlsLocation();
      this.setBottomPanelTabIndexes();
    }

    /// <summary>
    /// Handles every close with a Cancel result: it asks before discarding edits and then deletes a
    /// new rule or restores an edited one. An OK close passes through untouched.
    /// </summary>
    private void on_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Finish sets OK before closing, so this branch runs only for Cancel, Escape or the close
      // box.
      if (this.DialogResult == DialogResult.Cancel)
      {
        // When nothing changed, the rule is undone without asking.
        bool boDeny = true;
        // With templates, changes are measured from the last chosen template; without them, from
        // the XML captured at open.
        if (boRuleTemplates)
        {
          if (isRuleWasChanged())
            boDeny = askCancelChanges();
        }
        else
        {
          // Example: renaming a condition value changes InnerXml, so the user is asked before the
          // original XML is restored.
          if (this.stRuleInnerXmlOld != elementRule.InnerXml)
            boDeny = askCancelChanges();
        }
        if (boDeny)
        {
          if (boRuleNew)
          {
            // A new rule is removed from its parent on cancel. An existing rule is restored from
            // the snapshot taken at open.
            elementRule.ParentNode.RemoveChild(elementRule);
          }
          else
          {
            elementRule.InnerXml = this.stRuleInnerXmlOld;
          }
        }
        else
        {
          // The user chose to keep editing, so the close is cancelled.
          e.Cancel = true;
        }
      }
    }

    private void onButtonCancel_Click(object sender, EventArgs e)
    {
      // Setting the result closes the modal form, which runs on_FormClosing with Cancel.
      DialogResult = DialogResult.Cancel;
    }

    private void onButtonPrev_Click(object sender, EventArgs e)
    {
      // Going back skips validation; page 0 is reached only when it exists, because Back is
      // disabled on page 1 otherwise.
      showWizardPage(inRuleWizardPage - 1);
    }

    /// <summary>
    /// Finish: it fills an empty name, validates each page from the current one to 3 with messages,
    /// then writes the name and enabled flag and closes with OK.
    /// </summary>
    private void on_CancelClick(object sender, EventArgs e)
    {
      // bugfix: 8042
      if (this.textBoxRuleName.Text == string.Empty)
      {
        this.textBoxRuleName.Text = getRuleName();
      }

      // Each page from the current one on is validated with messages. On failure the wizard jumps
      // to that page, except from page 0, where the template tree would otherwise be torn down.
      for (int i = inRuleWizardPage; i <= 3; i++)
      {
        if (!validateWizardPage(i))
        {
          // bugfix: 8709
          if (inRuleWizardPage != 0) showWizardPage(i);
          return;
        }
      }
      // The name is stored as the text of the rule's first child, which getRuleName and the
      // template titles also read.
      elementRule.ChildNodes[0].InnerText =
        textBoxRuleName.Text;
      // "1" or "0" from the hidden checkbox, which the constructor set from the rule's earlier
      // state.
      elementRule.SetAttribute(
        "enabled", checkBoxRule.Checked ? "1" : "0");
      // The OK result skips the cancel handling in on_FormClosing, so the edited element stays as
      // it is.
      DialogResult = DialogResult.OK;
    }

    private void on_OkClick(object sender, EventArgs e)
    {
      // Next: showWizardPage validates the current page first and stays on it if validation fails.
      this.showWizardPage(this.inRuleWizardPage + 1);
    }

    /// <summary>
    /// Keeps the name from ever being empty and updates Finish after every edit of the name.
    /// </summary>
    private void onTextBoxRuleName_TextChanged(object sender, EventArgs e)
    {
      // bugfix: 8042
      if (this.textBoxRuleName.Text == string.Empty)
      {
        // An emptied name box is refilled at once with the generated name, so the name can never
        // stay empty.
        this.textBoxRuleName.Text = getRuleName();
      }

      // This sets Finish from the name alone; updateFinishButton then overwrites it with the full
      // validation result.
      this.dialogTemplate.buttonCancel.Enabled =
        !(this.textBoxRuleName.Text == string.Empty);
      updateFinishButton();
    }

    /// <summary>
    /// Switching to a blank rule discards the current rule and resets it to the blank marker with a
    /// generated name.
    /// </summary>
    private void onRadioRuleEmpty_CheckedChanged(object sender, EventArgs e)
    {
      // bugfix: empty or template rule was set
      //         and was not saved with name
      if (this.textBoxRuleName.Text == string.Empty)
      {
        this.textBoxRuleName.Text = getRuleName();
      }

      setTreeListEnable4Radio();
      // The rule is rebuilt as blank on every change of this radio's state, whether it was checked
      // or unchecked.
      initNewRule(null);
      // Running the name handler fills an emptied name and rechecks Finish.
      onTextBoxRuleName_TextChanged(this, EventArgs.Empty);
      updateFinishButton();
    }

    /// <summary>
    /// Loads the template focused in the tree; a focused group row has a null Tag, which yields a
    /// blank rule.
    /// </summary>
    private void onRadioRuleFromTemplate_CheckedChanged(object sender, EventArgs e)
    {
      setTreeListEnable4Radio();
      // The rule is rebuilt from the focused row every time this radio's state changes.
      this.initNewRule((XmlElement)treeList.FocusedNode.Tag);
      onTextBoxRuleName_TextChanged(this, EventArgs.Empty);
      updateFinishButton();
    }

    private void onCheckBoxApply2All_CheckedChanged(object sender, EventArgs e)
    {
      // Checking apply-to-all deletes every precondition and reloads the tree. Unchecking it only
      // refreshes the Finish button.
      if (checkBoxApply2All.Checked && IsPreExist())
      {
        removePreConditions();
        initTreeList(this.inRuleWizardPage);
        // The tree reloads without the removed rows, and the preview drops their text.
        ruleDetails.RefreshRuleDetails(
          elementRule, string.Empty, this.DPI, this.DPIFactor);
      }
      // Unchecking apply-to-all only rechecks Finish, because preconditions are then required
      // again.
      updateFinishButton();
    }

    /// <summary>
    /// Focused and selected rows use the skin's focused color while the tree has input focus.
    /// </summary>
    private void onTree_Enter(object sender, EventArgs e)
    {
      treeList.Appearance.SelectedRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
      treeList.Appearance.FocusedCell.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
      treeList.Appearance.FocusedRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
      treeList.Appearance.HideSelectionRow.BackColor = obdelixSkinOL.RowFocusedSelectedColor;
    }

    /// <summary>
    /// When the tree loses focus, the selection falls back to the skin's normal selected color.
    /// </summary>
    private void onTree_Leave(object sender, EventArgs e)
    {
      this.treeList.Appearance.SelectedRow.BackColor = obdelixSkinOL.RowSelectedColor;
      this.treeList.Appearance.FocusedCell.BackColor = obdelixSkinOL.RowSelectedColor;
      this.treeList.Appearance.FocusedRow.BackColor = obdelixSkinOL.RowSelectedColor;
      this.treeList.Appearance.HideSelectionRow.BackColor = obdelixSkinOL.RowSelectedColor;
    }

    /// <summary>
    /// Custom-draws the condition column: up to three '~'-separated parts placed left to right, the
    /// second in link color unless the row is focused, and any [bracketed] text in bold.
    /// </summary>
    private void onTree_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e)
    {
      if (e.Column != this.trcolCondition)
        return;

      Brush fillBrush;
      // The focused row is filled with the focused color even when the tree's appearance would
      // paint it differently.
      if (e.Node == (sender as TreeList).FocusedNode)
        fillBrush = new SolidBrush(this.treeList.Appearance.FocusedRow.BackColor);
      else
        fillBrush = new SolidBrush(e.Appearance.BackColor);
      e.Graphics.FillRectangle(fillBrush, e.Bounds);
      fillBrush.Dispose();

      string stRow = e.CellText;
      // One pixel less height keeps the text off the row's bottom edge.
      Rectangle rectText = new Rectangle(
        e.Bounds.X,
        e.Bounds.Y,
        e.Bounds.Width,
        e.Bounds.Height - 1);
      // Parts beyond the third are never drawn.
      for (int i = 1; i <= 3; i++)
      {
        // Empty parts are skipped, so a row with no '~' draws only its first part.
        string stColumn = getStringPart(stRow, i);
        Size size;
        if (stColumn != string.Empty)
        {
          Color textColor = e.Appearance.ForeColor;

          // The second part is the value link; it takes the focused text color when its row is
          // focused.
          if (i == 2)
          {
            if (e.Node == (sender as TreeList).FocusedNode)
            {
              textColor = this.treeList.Appearance.FocusedRow.ForeColor;
            }
            else
            {
              textColor = Consts.LinkColor;
            }
          }

          else if (e.Node == (sender as TreeList).FocusedNode)
            textColor = this.treeList.Appearance.FocusedRow.ForeColor;
          else
            textColor = e.Appearance.ForeColor;
          // if bold exist
          if (stColumn.IndexOf("[") >= 0)
          {
            string[] stColumnParts =
              getParts4Bold(stColumn);
            for (int j = 0; j < 3; j++)
            {
              string stColumnPart = stColumnParts[j];
              // Parts after the first lose trailing spaces, so the next segment starts right after
              // the visible text.
              if (j != 0)
                stColumnPart =
                  stColumnPart.TrimEnd();
              // Whitespace-only segments are neither drawn nor counted in the width.
              if (stColumnPart.Trim() != string.Empty)
              {
                Font drawFont = e.Appearance.Font;
                // A bold copy of the font is made for the bracketed middle segment and disposed
                // right after drawing.
                if (j == 1)
                  drawFont = new Font(
                    e.Appearance.Font, FontStyle.Bold);
                // The width is measured with the same flags used to draw, so the next segment
                // lines up.
                size =
                  TextRenderer.MeasureText(
                  e.Graphics, stColumnPart,
                  drawFont,
                  Size.Empty,
                  TextFormatFlags.NoClipping |
                  TextFormatFlags.NoPrefix |
                  TextFormatFlags.NoPadding);
                TextRenderer.DrawText(
                  e.Graphics, stColumnPart,
                  drawFont,
                  rectText,
                  textColor,
                  TextFormatFlags.EndEllipsis |
                  TextFormatFlags.NoClipping |
                  TextFormatFlags.NoPrefix |
                  TextFormatFlags.VerticalCenter |
                  TextFormatFlags.NoPadding);
                // Only the bold copy is disposed; the appearance font belongs to the tree.
                if (j == 1)
                  drawFont.Dispose();

                // The drawing area moves right by the measured width and shrinks by the same
                // amount.
                rectText = new Rectangle(
                  rectText.X + size.Width,
                  rectText.Y,
                  rectText.Width - size.Width,
                  rectText.Height);
              }
            }
          }
          else
          {
            // Unbracketed parts are normalized to exactly one leading space.
            stColumn = " " + stColumn.TrimStart();
            size =
              TextRenderer.MeasureText(
              e.Graphics, stColumn,
              e.Appearance.Font,
              Size.Empty,
              TextFormatFlags.NoClipping |
              TextFormatFlags.NoPrefix |
              TextFormatFlags.NoPadding);
            TextRenderer.DrawText(
              e.Graphics, stColumn,
              e.Appearance.Font,
              rectText,
              textColor,
              TextFormatFlags.EndEllipsis |
              TextFormatFlags.NoClipping |
              TextFormatFlags.NoPrefix |
              TextFormatFlags.VerticalCenter |
              TextFormatFlags.NoPadding);

            rectText = new Rectangle(
              rectText.X + size.Width,
              rectText.Y,
              rectText.Width - size.Width,
              rectText.Height);
          }
        }
      }
      // Marking the event handled stops the tree from painting its default text over the custom
      // drawing.
      e.Handled = true;
    }

    /// <summary>
    /// On the template page, rows with a null Tag (the group rows) are drawn in bold.
    /// </summary>
    private void onTree_NodeCellStyle(object sender, GetCustomNodeCellStyleEventArgs e)
    {
      if (inRuleWizardPage == 0 && e.Node.Tag == null)
      {
        // The bold font is created once and reused for every group row afterwards.
        if (this.fontGroupBold == null)
          this.fontGroupBold = new Font(
            e.Appearance.Font, FontStyle.Bold);
        e.Appearance.Font = this.fontGroupBold;
      }
    }

    /// <summary>
    /// Once the user has changed the rule, asks before focus moves to another template and blocks
    /// the move if the user declines.
    /// </summary>
    private void onTree_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
    {
      // The flag keeps programmatic refocusing during page rebuilds from prompting.
      if (e.Node != null &&
        this.boFire_BeforeFocusNode &&
        isRuleWasChanged())
      {
        // bugfix: 5458
        if (e.Node.Tag == null &&
          e.OldNode.Id - 1 == e.Node.Id)
        {
          // A step up onto the group row just above is blocked silently instead of prompting.
          e.CanFocus = false;
        }
        else
        {
          // Any answer other than Yes keeps focus on the current row, and with it the edited rule.
          if (DialogResult.Yes !=
            Messages.ShowQuestion(AddinImages.email_checker_all_16_96, Localization.ui.RuleWizard_msgDiscardData,
            Localization.strings.ProductNameShort, MessageBoxButtons.YesNo))
          {
            e.CanFocus = false;
          }
        }
      }
    }

    /// <summary>
    /// On the template page, pushes focus off group rows onto a neighbouring template, then
    /// rebuilds the rule from the template that will end up focused.
    /// </summary>
    private void onTree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
    {
      // The first focus, with no previous node, is ignored.
      if (e.Node != null && e.OldNode != null)
      {
        TreeListNode focusedNode = e.Node;
        // Ids follow the order in which initTreeList4Templates created the rows: group, its
        // templates, next group, and so on.
        if (inRuleWizardPage == 0 &&
          this.boRuleTreelistInited &&
          e.Node.Tag == null)
        {
          // bugfix: 5458
          if (e.Node.Id + 1 == e.OldNode.Id)
          {
            // Example with a group at id 0 holding templates 1 and 2, and a group at id 3 holding
            // template 4: moving up from 1 to 0 goes to 1, and moving up from 4 to 3 goes to 2.
            if (e.Node.Id == 0)
            {
              // The move is queued with BeginInvoke, because focus cannot be changed again inside
              // this event.
              this.BeginInvoke(new MethodInvoker(() => treeList.MoveNext()));
              focusedNode = treeList.FindNodeByID(e.Node.Id + 1);
            }
            else
            {
              this.BeginInvoke(new MethodInvoker(() => treeList.MovePrev()));
              focusedNode = treeList.FindNodeByID(e.Node.Id - 1);
            }
          }
          else
          {
            // Arriving at a group any other way, such as moving down or clicking, moves on to the
            // row after it.
            this.BeginInvoke(new MethodInvoker(() => treeList.MoveNext()));
            focusedNode = treeList.FindNodeByID(e.Node.Id + 1);
          }
        }

        // The rule is rebuilt from the row focus will land on, which can differ from e.Node.
        if (focusedNode != null && this.boFire_FocusedNodeChanged && focusedNode.Tag != null)
        {
          initNewRule((XmlElement)focusedNode.Tag);
        }
      }
    }

    /// <summary>
    /// A tree checkbox click focuses its row, then adds or removes the condition as the check
    /// column now shows.
    /// </summary>
    private void onTree_AfterCheckNode(object sender, NodeEventArgs e)
    {
      // The row is focused first, because checkCondition acts on the focused node.
      e.Node.Selected = true;
      e.Node.TreeList.FocusedNode = e.Node;
      // Column 0 is trcolCheck. Its value must be a boxed bool, or the cast throws.
      bool boChecked = (bool)e.Node.GetValue(0);
      // Same follow-up steps as the repository editor and Space key paths.
      checkCondition(boChecked);
      // While apply-to-all is visible, it is checked exactly when no preconditions remain.
      if (this.checkBoxApply2All.Visible)
      {
        this.checkBoxApply2All.Checked =
          IsPreExist() == false;
      }
      updateFinishButton();
    }

    private void onTree_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
    }

    /// <summary>
    /// For element rows, an edit in the condition column writes not="1" for any non-empty value and
    /// "0" otherwise, then redraws the preview.
    /// </summary>
    private void onTree_CellValueChanging(object sender, CellValueChangedEventArgs e)
    {
      if(e.Column != this.trcolCheck)
      {
        if(e.Column == this.trcolCondition)
        {
          // Rows still tagged with a descriptor have no element to write to and are ignored.
          if (e.Node.Tag is XmlElement)
          {
            ((XmlElement)e.Node.Tag).SetAttribute(
              "not", string.IsNullOrEmpty((string)e.Value) ? "0" : "1");
            ruleDetails.RefreshRuleDetails(elementRule, stRuleTemplateExample, DPI, DPIFactor);
          }
        }
      }

      // Finish is rechecked for every column, including the check column.
      updateFinishButton();
    }

    private void onRepositoryItemCheckNot_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
    {
      // Only checked conditions may change this value. The change is cancelled with a warning
      // otherwise.
      if (!(bool)treeList.FocusedNode.GetValue(0))
      {
        Messages.ShowWarning(AddinImages.email_checker_all_16_96, Localization.messages.msgChangeNotValid4CheckedCondition,
          Localization.strings.ProductNameShort);
        e.Cancel = true;
      }
    }

    /// <summary>
    /// Wired to the check editor's EditValueChanged; sender is the active in-place editor, and its
    /// state decides between adding and removing the condition.
    /// </summary>
    private void onRepositoryItemCheck_CheckedChanged(object sender, EventArgs e)
    {
      // The editor's new state is read rather than the cell, which may not be updated yet.
      bool boChecked =
        (sender as CheckEdit).Checked;
      checkCondition(boChecked);
      if (this.checkBoxApply2All.Visible)
      {
        this.checkBoxApply2All.Checked =
          IsPreExist() == false;
      }
      // Focus returns from the in-place editor to the tree, so keyboard navigation keeps working.
      treeList.Focus();
      updateFinishButton();
    }

    /// <summary>
    /// Wired to the invert editor's EditValueChanged. Inverting an unchecked row also checks it,
    /// through checkNegative.
    /// </summary>
    private void onRepositoryItemCheckNot_CheckedChanged(object sender, EventArgs e)
    {
      CheckEdit checkNot = sender as CheckEdit;
      // checkNegative refreshes the preview, so no extra refresh is needed here.
      checkNegative(checkNot.Checked);
      treeList.Focus();
      updateFinishButton();
    }

    /// <summary>
    /// Keeps the Invert header label right-aligned above its column, moving it left by the
    /// scrollbar width when the vertical bar is shown.
    /// </summary>
    private void onTree_Resize(object sender, EventArgs e)
    {
      if (isNeededVScrollBar(this.treeList))
      {
        var pi =
          typeof(TreeList).GetField("scrollInfo", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

        // Uses the private scrollInfo field to read the vertical scrollbar width, so the Invert
        // label stays above its column when the bar is visible.
        var scrollInfo = pi.GetValue(this.treeList) as DevExpress.XtraTreeList.Scrolling.ScrollInfo;
        this.labelInvert.Location = new Point(
          this.panelHeader.Width - this.labelInvert.Width
          - DPIUtils.GetDPISize(this.defaultControlPadding, DPI)
          - scrollInfo.VScroll.Width,
          this.labelInvert.Top);
      }
      else
      {
        // Without a vertical scrollbar, only the padding is kept between the label and the right
        // edge.
        this.labelInvert.Location = new Point(
          this.panelHeader.Width - this.labelInvert.Width
          - DPIUtils.GetDPISize(this.defaultControlPadding, DPI),
          this.labelInvert.Top);
      }
    }

    /// <summary>
    /// Space toggles the focused row's check cell and applies the same rule update as a mouse
    /// check.
    /// </summary>
    private void onTree_ListKeyUp(object sender, KeyEventArgs e)
    {
      TreeList tree = sender as TreeList;
      if (tree != null)
      {
        TreeListNode node = tree.FocusedNode;
        if (node != null && e.KeyCode == Keys.Space && e.Modifiers == 0 &&
          this.trcolCheck != null && this.trcolCheck.Visible)
        {
          // Space toggles the check column only where it is visible, which excludes the template
          // page, and then applies the same side effects as a mouse check.
          var currentValue = !Convert.ToBoolean(node.GetValue(this.trcolCheck));
          // The cell is set before checkCondition, which reads the invert cell but relies on the
          // row Tag for the element.
          node.SetValue(this.trcolCheck, currentValue);
          checkCondition(currentValue);
          if (this.checkBoxApply2All.Visible)
          {
            this.checkBoxApply2All.Checked =
              IsPreExist() == false;
          }
        }
      }
    }
    #endregion


    #region Dispose

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Managed resources are released only on explicit disposal; finalization goes straight to
      // the base class.
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
        // The bold font was created by this form, so it is released here; shared cached fonts are
        // not.
        if (this.fontGroupBold != null)
        {
          this.fontGroupBold.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows controls designer
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Frames the dialog; its OK button acts as Next and its Cancel button as Finish.
    /// </summary>
    private ObroVik.AddIns.Templates.OptionsTemplate dialogTemplate;
    private ObroVik.AddIns.ObdelixControls.Button buttonPrev;
    /// <summary>
    /// The real Cancel, added to the template's bottom panel and used as the form's CancelButton.
    /// </summary>
    private ObroVik.AddIns.ObdelixControls.Button buttonCancel;
    /// <summary>
    /// Holds the preview labels that ViewRuleDetails creates; adding or removing them rechecks
    /// Finish.
    /// </summary>
    private DevExpress.XtraEditors.XtraScrollableControl ruleDescriptionScroll;
    private ObroVik.AddIns.ObdelixControls.TextBox textBoxRuleName;
    private ObroVik.AddIns.ObdelixControls.SimplePanel panelRuleDescription;
    private ObroVik.AddIns.ObdelixControls.CheckBox checkBoxRule;
    /// <summary>
    /// Its designer images are replaced in applyImages with DPI sprites in the index order the
    /// templates file refers to.
    /// </summary>
    private System.Windows.Forms.ImageList imageListState;
    private ObroVik.AddIns.ObdelixControls.RadioButton radioRuleFromTemplate;
    private ObroVik.AddIns.ObdelixControls.RadioButton radioRuleEmpty;
    private ObroVik.AddIns.ObdelixControls.Label labelRadioRuleFromTemplate;
    private ObroVik.AddIns.ObdelixControls.Label labelRadioRuleEmpty;
    private ObroVik.AddIns.ObdelixControls.Label labelTip;
    private ObroVik.AddIns.ObdelixControls.Label labelRuleName;
    private ObroVik.AddIns.ObdelixControls.SimplePanel panelLabelName;
    private ObroVik.AddIns.ObdelixControls.Label labelName;
    private ObroVik.AddIns.ObdelixControls.SimplePanel panelTreeList;
    /// <summary>
    /// One tree serves both the template list on page 0 and the condition rows on pages 1 and 2.
    /// </summary>
    public DevExpress.XtraTreeList.TreeList treeList;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheck;
    /// <summary>
    /// trcolCheck is first in the Columns collection, which is the column GetValue(0) reads.
    /// </summary>
    private DevExpress.XtraTreeList.Columns.TreeListColumn trcolCheck;
    private DevExpress.XtraTreeList.Columns.TreeListColumn trcolCondition;
    private DevExpress.XtraTreeList.Columns.TreeListColumn trcolNot;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckNot;
    private ObroVik.AddIns.ObdelixControls.CheckBox checkBoxApply2All;
    private ObroVik.AddIns.ObdelixControls.SimplePanel panelHeader;
    private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparator;
    private ObroVik.AddIns.ObdelixControls.Label labelHeader;
    private ObroVik.AddIns.ObdelixControls.Label labelInvert;
    private ObroVik.AddIns.ObdelixControls.SimplePanel panelMain;
    private DevExpress.XtraEditors.SplitterControl splitterControl;
    private ObroVik.AddIns.ObdelixControls.LineSeparator lineSeparator2;

    #region Windows Form Designer generated code


    /// <summary>
    /// Designer-built layout and event wiring. The three empty nodes it appends are cleared when a
    /// page first fills the tree.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmRule));
      this.dialogTemplate = new ObroVik.AddIns.Templates.OptionsTemplate();
      this.buttonCancel = new ObroVik.AddIns.ObdelixControls.Button();
      this.buttonPrev = new ObroVik.AddIns.ObdelixControls.Button();
      this.panelMain = new ObroVik.AddIns.ObdelixControls.SimplePanel();
      this.lineSeparator2 = new ObroVik.AddIns.ObdelixControls.LineSeparator();
      this.panelTreeList = new ObroVik.AddIns.ObdelixControls.SimplePanel();
      this.treeList = new DevExpress.XtraTreeList.TreeList();
      this.trcolCheck = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheck = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.trcolCondition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.trcolNot = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckNot = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.panelHeader = new ObroVik.AddIns.ObdelixControls.SimplePanel();
      this.labelInvert = new ObroVik.AddIns.ObdelixControls.Label();
      this.labelHeader = new ObroVik.AddIns.ObdelixControls.Label();
      this.lineSeparator = new ObroVik.AddIns.ObdelixControls.LineSeparator();
      this.labelRadioRuleFromTemplate = new ObroVik.AddIns.ObdelixControls.Label();
      this.splitterControl = new DevExpress.XtraEditors.SplitterControl();
      this.panelRuleDescription = new ObroVik.AddIns.ObdelixControls.SimplePanel();
      this.ruleDescriptionScroll = new DevExpress.XtraEditors.XtraScrollableControl();
      this.checkBoxApply2All = new ObroVik.AddIns.ObdelixControls.CheckBox();
      this.labelRuleName = new ObroVik.AddIns.ObdelixControls.Label();
      this.labelRadioRuleEmpty = new ObroVik.AddIns.ObdelixControls.Label();
      this.textBoxRuleName = new ObroVik.AddIns.ObdelixControls.TextBox();
      this.labelTip = new ObroVik.AddIns.ObdelixControls.Label();
      this.checkBoxRule = new ObroVik.AddIns.ObdelixControls.CheckBox();
      this.radioRuleFromTemplate = new ObroVik.AddIns.ObdelixControls.RadioButton();
      this.radioRuleEmpty = new ObroVik.AddIns.ObdelixControls.RadioButton();
      this.panelLabelName = new ObroVik.AddIns.ObdelixControls.SimplePanel();
      this.labelName = new ObroVik.AddIns.ObdelixControls.Label();
      this.imageListState = new System.Windows.Forms.ImageList(this.components);
      this.dialogTemplate.BottomPanel.SuspendLayout();
      this.dialogTemplate.InnerPanel.SuspendLayout();
      this.panelMain.SuspendLayout();
      this.panelTreeList.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.treeList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckNot)).BeginInit();
      this.panelHeader.SuspendLayout();
      this.panelRuleDescription.SuspendLayout();
      this.panelLabelName.SuspendLayout();
      this.SuspendLayout();
      // 
      // dialogTemplate
      // 
      this.dialogTemplate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(241)))));
      this.dialogTemplate.BottomPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.dialogTemplate.BottomPanel.BackColor = System.Drawing.Color.Transparent;
      this.dialogTemplate.BottomPanel.Controls.Add(this.buttonCancel);
      this.dialogTemplate.BottomPanel.Controls.Add(this.buttonPrev);
      this.dialogTemplate.BottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.dialogTemplate.BottomPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.dialogTemplate.BottomPanel.Location = new System.Drawing.Point(0, 497);
      this.dialogTemplate.BottomPanel.Name = "BPanel";
      this.dialogTemplate.BottomPanel.Size = new System.Drawing.Size(588, 58);
      this.dialogTemplate.BottomPanel.TabIndex = 7;
      this.dialogTemplate.BottomPanel.TabStop = true;
      this.dialogTemplate.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dialogTemplate.EnableOkButton = true;
      this.dialogTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.dialogTemplate.InnerPanel.Controls.Add(this.panelMain);
      this.dialogTemplate.InnerPanel.Controls.Add(this.checkBoxApply2All);
      this.dialogTemplate.InnerPanel.Controls.Add(this.labelRuleName);
      this.dialogTemplate.InnerPanel.Controls.Add(this.labelRadioRuleEmpty);
      this.dialogTemplate.InnerPanel.Controls.Add(this.textBoxRuleName);
      this.dialogTemplate.InnerPanel.Controls.Add(this.labelTip);
      this.dialogTemplate.InnerPanel.Controls.Add(this.checkBoxRule);
      this.dialogTemplate.InnerPanel.Controls.Add(this.radioRuleFromTemplate);
      this.dialogTemplate.InnerPanel.Controls.Add(this.radioRuleEmpty);
      this.dialogTemplate.InnerPanel.Controls.Add(this.panelLabelName);
      this.dialogTemplate.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dialogTemplate.InnerPanel.Location = new System.Drawing.Point(0, 0);
      this.dialogTemplate.InnerPanel.Name = "Panel";
      this.dialogTemplate.InnerPanel.Size = new System.Drawing.Size(588, 497);
      this.dialogTemplate.InnerPanel.TabIndex = 4;
      this.dialogTemplate.Location = new System.Drawing.Point(0, 0);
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
      this.dialogTemplate.Size = new System.Drawing.Size(588, 555);
      this.dialogTemplate.TabIndex = 0;
      this.dialogTemplate.TextOkButton = "Ok";
      this.dialogTemplate.ObdelixOkClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_OkClick);
      this.dialogTemplate.ObdelixCancelClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_CancelClick);
      this.dialogTemplate.ObdelixHelpClick += new ObroVik.AddIns.Templates.OptionsTemplate.ClickEventHandler(this.on_HelpClick);
      // 
      // buttonCancel
      // 
      this.buttonCancel.Badge = -1;
      this.buttonCancel.BadgeImage = null;
      this.buttonCancel.BadgePaddings = new System.Windows.Forms.Padding(0);
      this.buttonCancel.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Standard;
      this.buttonCancel.DisabledBadgeImage = null;
      this.buttonCancel.DisabledImage = null;
      this.buttonCancel.DisabledImageSprite = null;
      this.buttonCancel.DisableTableStyle = false;
      this.buttonCancel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.buttonCancel.Image = null;
      this.buttonCancel.ImageSprite = null;
      this.buttonCancel.Location = new System.Drawing.Point(226, 431);
      this.buttonCancel.MinimumSize = new System.Drawing.Size(24, 24);
      this.buttonCancel.Name = "buttonCancel";
      this.buttonCancel.Size = new System.Drawing.Size(58, 24);
      this.buttonCancel.TabIndex = 2;
      this.buttonCancel.Text = "Cancel";
      this.buttonCancel.WithArrow = false;
      this.buttonCancel.Click += new System.EventHandler(this.onButtonCancel_Click);
      // 
      // buttonPrev
      // 
      this.buttonPrev.Badge = -1;
      this.buttonPrev.BadgeImage = null;
      this.buttonPrev.BadgePaddings = new System.Windows.Forms.Padding(0);
      this.buttonPrev.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Standard;
      this.buttonPrev.DisabledBadgeImage = null;
      this.buttonPrev.DisabledImage = null;
      this.buttonPrev.DisabledImageSprite = null;
      this.buttonPrev.DisableTableStyle = false;
      this.buttonPrev.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.buttonPrev.Image = null;
      this.buttonPrev.ImageSprite = null;
      this.buttonPrev.Location = new System.Drawing.Point(295, 433);
      this.buttonPrev.MinimumSize = new System.Drawing.Size(24, 24);
      this.buttonPrev.Name = "buttonPrev";
      this.buttonPrev.Size = new System.Drawing.Size(58, 24);
      this.buttonPrev.TabIndex = 3;
      this.buttonPrev.Text = "< Back";
      this.buttonPrev.WithArrow = false;
      this.buttonPrev.Click += new System.EventHandler(this.onButtonPrev_Click);
      // 
      // panelMain
      // 
      this.panelMain.Controls.Add(this.lineSeparator2);
      this.panelMain.Controls.Add(this.panelTreeList);
      this.panelMain.Controls.Add(this.splitterControl);
      this.panelMain.Controls.Add(this.panelRuleDescription);
      this.panelMain.Location = new System.Drawing.Point(8, 161);
      this.panelMain.Name = "panelMain";
      this.panelMain.Size = new System.Drawing.Size(571, 335);
      this.panelMain.TabIndex = 5;
      // 
      // lineSeparator2
      // 
      this.lineSeparator2.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.lineSeparator2.Location = new System.Drawing.Point(0, 217);
      this.lineSeparator2.Name = "lineSeparator2";
      this.lineSeparator2.Size = new System.Drawing.Size(571, 1);
      this.lineSeparator2.TabIndex = 18;
      this.lineSeparator2.TabStop = false;
      this.lineSeparator2.UseDefaultStyle = true;
      // 
      // panelTreeList
      // 
      this.panelTreeList.BackColor = System.Drawing.Color.White;
      this.panelTreeList.Controls.Add(this.treeList);
      this.panelTreeList.Controls.Add(this.panelHeader);
      this.panelTreeList.Controls.Add(this.labelRadioRuleFromTemplate);
      this.panelTreeList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelTreeList.Location = new System.Drawing.Point(0, 0);
      this.panelTreeList.Name = "panelTreeList";
      this.panelTreeList.Size = new System.Drawing.Size(571, 218);
      this.panelTreeList.TabIndex = 5;
      // 
      // treeList
      // 
      this.treeList.Appearance.FocusedCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.treeList.Appearance.FocusedCell.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.Appearance.FocusedCell.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.treeList.Appearance.FocusedCell.Options.UseBackColor = true;
      this.treeList.Appearance.FocusedCell.Options.UseFont = true;
      this.treeList.Appearance.FocusedCell.Options.UseForeColor = true;
      this.treeList.Appearance.FocusedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.treeList.Appearance.FocusedRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.Appearance.FocusedRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.treeList.Appearance.FocusedRow.Options.UseBackColor = true;
      this.treeList.Appearance.FocusedRow.Options.UseFont = true;
      this.treeList.Appearance.FocusedRow.Options.UseForeColor = true;
      this.treeList.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.Appearance.HeaderPanel.Options.UseFont = true;
      this.treeList.Appearance.HideSelectionRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.treeList.Appearance.HideSelectionRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.Appearance.HideSelectionRow.Options.UseBackColor = true;
      this.treeList.Appearance.HideSelectionRow.Options.UseFont = true;
      this.treeList.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.Appearance.Row.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.treeList.Appearance.Row.Options.UseFont = true;
      this.treeList.Appearance.Row.Options.UseForeColor = true;
      this.treeList.Appearance.SelectedRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
      this.treeList.Appearance.SelectedRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.Appearance.SelectedRow.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.treeList.Appearance.SelectedRow.Options.UseBackColor = true;
      this.treeList.Appearance.SelectedRow.Options.UseFont = true;
      this.treeList.Appearance.SelectedRow.Options.UseForeColor = true;
      this.treeList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
      this.treeList.ColumnPanelRowHeight = 23;
      this.treeList.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.trcolCheck,
            this.trcolCondition,
            this.trcolNot});
      this.treeList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.treeList.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.treeList.ImageIndexFieldName = "";
      this.treeList.Location = new System.Drawing.Point(0, 31);
      this.treeList.LookAndFeel.SkinName = "Ixnenex_Blue1";
      this.treeList.Margin = new System.Windows.Forms.Padding(0);
      this.treeList.Name = "treeList";
      this.treeList.BeginUnboundLoad();
      this.treeList.AppendNode(new object[] {
            null,
            null,
            null}, -1);
      this.treeList.AppendNode(new object[] {
            null,
            null,
            null}, -1);
      this.treeList.AppendNode(new object[] {
            null,
            null,
            null}, -1);
      this.treeList.EndUnboundLoad();
      this.treeList.OptionsBehavior.AllowExpandOnDblClick = false;
      this.treeList.OptionsView.FocusRectStyle = DevExpress.XtraTreeList.DrawFocusRectStyle.RowFullFocus;
      this.treeList.OptionsView.ShowColumns = false;
      this.treeList.OptionsView.ShowIndicator = false;
      this.treeList.OptionsView.ShowRoot = false;
      this.treeList.OptionsView.ShowVertLines = false;
      this.treeList.Padding = new System.Windows.Forms.Padding(3);
      this.treeList.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheck,
            this.repositoryItemCheckNot});
      this.treeList.RowHeight = 29;
      this.treeList.ShowButtonMode = DevExpress.XtraTreeList.ShowButtonModeEnum.ShowForFocusedRow;
      this.treeList.Size = new System.Drawing.Size(571, 187);
      this.treeList.TabIndex = 5;
      this.treeList.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.onTree_NodeCellStyle);
      this.treeList.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(this.onTree_BeforeFocusNode);
      this.treeList.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.onTree_AfterCheckNode);
      this.treeList.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.onTree_FocusedNodeChanged);
      this.treeList.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.onTree_CustomDrawNodeCell);
      this.treeList.CellValueChanging += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.onTree_CellValueChanging);
      this.treeList.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.onTree_CellValueChanged);
      this.treeList.Enter += new System.EventHandler(this.onTree_Enter);
      this.treeList.KeyUp += new System.Windows.Forms.KeyEventHandler(this.onTree_ListKeyUp);
      this.treeList.Leave += new System.EventHandler(this.onTree_Leave);
      this.treeList.Resize += new System.EventHandler(this.onTree_Resize);
      // 
      // trcolCheck
      // 
      this.trcolCheck.Caption = "trcolCheck";
      this.trcolCheck.ColumnEdit = this.repositoryItemCheck;
      this.trcolCheck.FieldName = "trcolCheck";
      this.trcolCheck.MinWidth = 38;
      this.trcolCheck.Name = "trcolCheck";
      this.trcolCheck.OptionsColumn.FixedWidth = true;
      this.trcolCheck.Visible = true;
      this.trcolCheck.VisibleIndex = 0;
      this.trcolCheck.Width = 38;
      // 
      // repositoryItemCheck
      // 
      this.repositoryItemCheck.AutoHeight = false;
      this.repositoryItemCheck.Name = "repositoryItemCheck";
      this.repositoryItemCheck.EditValueChanged += new System.EventHandler(this.onRepositoryItemCheck_CheckedChanged);
      // 
      // trcolCondition
      // 
      this.trcolCondition.FieldName = "Condition";
      this.trcolCondition.MinWidth = 32;
      this.trcolCondition.Name = "trcolCondition";
      this.trcolCondition.OptionsColumn.AllowEdit = false;
      this.trcolCondition.OptionsColumn.AllowMove = false;
      this.trcolCondition.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.trcolCondition.OptionsColumn.AllowSize = false;
      this.trcolCondition.OptionsColumn.AllowSort = false;
      this.trcolCondition.OptionsColumn.ReadOnly = true;
      this.trcolCondition.OptionsColumn.ShowInCustomizationForm = false;
      this.trcolCondition.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
      this.trcolCondition.Visible = true;
      this.trcolCondition.VisibleIndex = 1;
      this.trcolCondition.Width = 382;
      // 
      // trcolNot
      // 
      this.trcolNot.Caption = "Invert";
      this.trcolNot.ColumnEdit = this.repositoryItemCheckNot;
      this.trcolNot.FieldName = "Not";
      this.trcolNot.MinWidth = 55;
      this.trcolNot.Name = "trcolNot";
      this.trcolNot.OptionsColumn.AllowMove = false;
      this.trcolNot.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.trcolNot.OptionsColumn.AllowSize = false;
      this.trcolNot.OptionsColumn.AllowSort = false;
      this.trcolNot.OptionsColumn.FixedWidth = true;
      this.trcolNot.OptionsColumn.ShowInCustomizationForm = false;
      this.trcolNot.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
      this.trcolNot.Visible = true;
      this.trcolNot.VisibleIndex = 2;
      this.trcolNot.Width = 55;
      // 
      // repositoryItemCheckNot
      // 
      this.repositoryItemCheckNot.AutoHeight = false;
      this.repositoryItemCheckNot.Name = "repositoryItemCheckNot";
      this.repositoryItemCheckNot.EditValueChanged += new System.EventHandler(this.onRepositoryItemCheckNot_CheckedChanged);
      // 
      // panelHeader
      // 
      this.panelHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(226)))), ((int)(((byte)(226)))));
      this.panelHeader.Controls.Add(this.labelInvert);
      this.panelHeader.Controls.Add(this.labelHeader);
      this.panelHeader.Controls.Add(this.lineSeparator);
      this.panelHeader.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelHeader.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.panelHeader.Location = new System.Drawing.Point(0, 0);
      this.panelHeader.Name = "panelHeader";
      this.panelHeader.Size = new System.Drawing.Size(571, 31);
      this.panelHeader.TabIndex = 13;
      // 
      // labelInvert
      // 
      this.labelInvert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.labelInvert.AutoSize = true;
      this.labelInvert.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelInvert.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
      this.labelInvert.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Hyperlink;
      this.labelInvert.Location = new System.Drawing.Point(517, 8);
      this.labelInvert.Name = "labelInvert";
      this.labelInvert.Size = new System.Drawing.Size(30, 15);
      this.labelInvert.TabIndex = 2;
      this.labelInvert.Text = "Invert";
      // 
      // labelHeader
      // 
      this.labelHeader.AutoSize = true;
      this.labelHeader.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
      this.labelHeader.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Hyperlink;
      this.labelHeader.Location = new System.Drawing.Point(10, 8);
      this.labelHeader.Name = "labelHeader";
      this.labelHeader.Size = new System.Drawing.Size(38, 15);
      this.labelHeader.TabIndex = 0;
      this.labelHeader.Text = "Criteria";
      // 
      // lineSeparator
      // 
      this.lineSeparator.BackColor = System.Drawing.Color.White;
      this.lineSeparator.Dock = System.Windows.Forms.DockStyle.Top;
      this.lineSeparator.Location = new System.Drawing.Point(0, 0);
      this.lineSeparator.Name = "lineSeparator";
      this.lineSeparator.Size = new System.Drawing.Size(571, 1);
      this.lineSeparator.TabIndex = 1;
      this.lineSeparator.TabStop = false;
      this.lineSeparator.UseDefaultStyle = true;
      // 
      // labelRadioRuleFromTemplate
      // 
      this.labelRadioRuleFromTemplate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.labelRadioRuleFromTemplate.AutoSize = true;
      this.labelRadioRuleFromTemplate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelRadioRuleFromTemplate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelRadioRuleFromTemplate.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Hyperlink;
      this.labelRadioRuleFromTemplate.Location = new System.Drawing.Point(15, 52);
      this.labelRadioRuleFromTemplate.Name = "labelRadioRuleFromTemplate";
      this.labelRadioRuleFromTemplate.Size = new System.Drawing.Size(19, 15);
      this.labelRadioRuleFromTemplate.TabIndex = 12;
      this.labelRadioRuleFromTemplate.Text = "text";
      this.labelRadioRuleFromTemplate.Visible = false;
      // 
      // splitterControl
      // 
      this.splitterControl.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.splitterControl.Location = new System.Drawing.Point(0, 218);
      this.splitterControl.MinExtra = 220;
      this.splitterControl.Name = "splitterControl";
      this.splitterControl.Size = new System.Drawing.Size(571, 5);
      this.splitterControl.TabIndex = 17;
      this.splitterControl.TabStop = false;
      // 
      // panelRuleDescription
      // 
      this.panelRuleDescription.Controls.Add(this.ruleDescriptionScroll);
      this.panelRuleDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelRuleDescription.Location = new System.Drawing.Point(0, 223);
      this.panelRuleDescription.Name = "panelRuleDescription";
      this.panelRuleDescription.Size = new System.Drawing.Size(571, 112);
      this.panelRuleDescription.TabIndex = 6;
      // 
      // ruleDescriptionScroll
      // 
      this.ruleDescriptionScroll.Appearance.BackColor = System.Drawing.Color.White;
      this.ruleDescriptionScroll.Appearance.Options.UseBackColor = true;
      this.ruleDescriptionScroll.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ruleDescriptionScroll.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.ruleDescriptionScroll.Location = new System.Drawing.Point(0, 0);
      this.ruleDescriptionScroll.Name = "ruleDescriptionScroll";
      this.ruleDescriptionScroll.Padding = new System.Windows.Forms.Padding(12);
      this.ruleDescriptionScroll.Size = new System.Drawing.Size(571, 112);
      this.ruleDescriptionScroll.TabIndex = 3;
      this.ruleDescriptionScroll.TabStop = false;
      // 
      // checkBoxApply2All
      // 
      this.checkBoxApply2All.AutoSize = true;
      this.checkBoxApply2All.Checked = true;
      this.checkBoxApply2All.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxApply2All.Location = new System.Drawing.Point(19, 63);
      this.checkBoxApply2All.Name = "checkBoxApply2All";
      this.checkBoxApply2All.Size = new System.Drawing.Size(234, 19);
      this.checkBoxApply2All.TabIndex = 1;
      this.checkBoxApply2All.Text = "Apply the rule for all outgoing messages";
      this.checkBoxApply2All.UseDefaultStyle = true;
      this.checkBoxApply2All.Visible = false;
      this.checkBoxApply2All.CheckedChanged += new System.EventHandler(this.onCheckBoxApply2All_CheckedChanged);
      // 
      // labelRuleName
      // 
      this.labelRuleName.AutoSize = true;
      this.labelRuleName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelRuleName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelRuleName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(38)))), ((int)(((byte)(38)))), ((int)(((byte)(38)))));
      this.labelRuleName.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Hyperlink;
      this.labelRuleName.Location = new System.Drawing.Point(18, 65);
      this.labelRuleName.Name = "labelRuleName";
      this.labelRuleName.Size = new System.Drawing.Size(117, 15);
      this.labelRuleName.TabIndex = 14;
      this.labelRuleName.Text = "Specify the rule name:";
      // 
      // labelRadioRuleEmpty
      // 
      this.labelRadioRuleEmpty.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.labelRadioRuleEmpty.AutoSize = true;
      this.labelRadioRuleEmpty.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelRadioRuleEmpty.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelRadioRuleEmpty.ForeColor = System.Drawing.Color.Black;
      this.labelRadioRuleEmpty.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Hyperlink;
      this.labelRadioRuleEmpty.Location = new System.Drawing.Point(20, 213);
      this.labelRadioRuleEmpty.Name = "labelRadioRuleEmpty";
      this.labelRadioRuleEmpty.Size = new System.Drawing.Size(19, 15);
      this.labelRadioRuleEmpty.TabIndex = 11;
      this.labelRadioRuleEmpty.Text = "text";
      this.labelRadioRuleEmpty.Visible = false;
      // 
      // textBoxRuleName
      // 
      this.textBoxRuleName.AllowOnlyNumbers = false;
      this.textBoxRuleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.textBoxRuleName.AutoResetErrorMode = true;
      this.textBoxRuleName.AutoScroll = false;
      this.textBoxRuleName.ErrorMode = ObroVik.AddIns.ObdelixControls.TextBoxErrorMode.HighlightBackground;
      this.textBoxRuleName.Location = new System.Drawing.Point(17, 91);
      this.textBoxRuleName.MaxLength = 32767;
      this.textBoxRuleName.Multiline = false;
      this.textBoxRuleName.Name = "textBoxRuleName";
      this.textBoxRuleName.NullValue = null;
      this.textBoxRuleName.PasswordChar = '\0';
      this.textBoxRuleName.Placeholder = null;
      this.textBoxRuleName.ReadOnly = false;
      this.textBoxRuleName.ShortcutsEnabled = true;
      this.textBoxRuleName.ShowButtonsOnlyFocused = false;
      this.textBoxRuleName.Size = new System.Drawing.Size(557, 24);
      this.textBoxRuleName.TabIndex = 2;
      this.textBoxRuleName.UseDefaultStyle = true;
      this.textBoxRuleName.TextChanged += new System.EventHandler(this.onTextBoxRuleName_TextChanged);
      // 
      // labelTip
      // 
      this.labelTip.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelTip.BackColor = System.Drawing.Color.Transparent;
      this.labelTip.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelTip.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
      this.labelTip.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Hyperlink;
      this.labelTip.Location = new System.Drawing.Point(15, 68);
      this.labelTip.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
      this.labelTip.Name = "labelTip";
      this.labelTip.Size = new System.Drawing.Size(494, 47);
      this.labelTip.TabIndex = 5;
      this.labelTip.Text = null;
      // 
      // checkBoxRule
      // 
      this.checkBoxRule.AutoSize = true;
      this.checkBoxRule.Location = new System.Drawing.Point(14, 191);
      this.checkBoxRule.Name = "checkBoxRule";
      this.checkBoxRule.Size = new System.Drawing.Size(108, 19);
      this.checkBoxRule.TabIndex = 8;
      this.checkBoxRule.Text = "Turn on this rule";
      this.checkBoxRule.UseDefaultStyle = true;
      this.checkBoxRule.Visible = false;
      // 
      // radioRuleFromTemplate
      // 
      this.radioRuleFromTemplate.AutoSize = true;
      this.radioRuleFromTemplate.Location = new System.Drawing.Point(196, 121);
      this.radioRuleFromTemplate.Name = "radioRuleFromTemplate";
      this.radioRuleFromTemplate.Size = new System.Drawing.Size(124, 19);
      this.radioRuleFromTemplate.TabIndex = 4;
      this.radioRuleFromTemplate.Text = "Start from template";
      this.radioRuleFromTemplate.UseDefaultStyle = true;
      this.radioRuleFromTemplate.CheckedChanged += new System.EventHandler(this.onRadioRuleFromTemplate_CheckedChanged);
      // 
      // radioRuleEmpty
      // 
      this.radioRuleEmpty.AutoSize = true;
      this.radioRuleEmpty.Location = new System.Drawing.Point(15, 121);
      this.radioRuleEmpty.Name = "radioRuleEmpty";
      this.radioRuleEmpty.Size = new System.Drawing.Size(129, 19);
      this.radioRuleEmpty.TabIndex = 3;
      this.radioRuleEmpty.Text = "Start from blank rule";
      this.radioRuleEmpty.UseDefaultStyle = true;
      this.radioRuleEmpty.CheckedChanged += new System.EventHandler(this.onRadioRuleEmpty_CheckedChanged);
      // 
      // panelLabelName
      // 
      this.panelLabelName.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
      this.panelLabelName.Controls.Add(this.labelName);
      this.panelLabelName.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelLabelName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.panelLabelName.Location = new System.Drawing.Point(0, 0);
      this.panelLabelName.Margin = new System.Windows.Forms.Padding(0);
      this.panelLabelName.Name = "panelLabelName";
      this.panelLabelName.Padding = new System.Windows.Forms.Padding(16, 0, 16, 0);
      this.panelLabelName.Size = new System.Drawing.Size(588, 59);
      this.panelLabelName.TabIndex = 15;
      // 
      // labelName
      // 
      this.labelName.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.labelName.BackColor = System.Drawing.Color.Transparent;
      this.labelName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelName.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.labelName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
      this.labelName.LabelType = ObroVik.AddIns.ObdelixControls.LabelType.Highlight;
      this.labelName.Location = new System.Drawing.Point(16, 0);
      this.labelName.Margin = new System.Windows.Forms.Padding(0);
      this.labelName.Name = "labelName";
      this.labelName.Padding = new System.Windows.Forms.Padding(18, 3, 0, 0);
      this.labelName.Size = new System.Drawing.Size(556, 59);
      this.labelName.TabIndex = 14;
      this.labelName.Text = "Create a rule from scratch or use a template";
      this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // imageListState
      // 
      this.imageListState.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListState.ImageStream")));
      this.imageListState.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListState.Images.SetKeyName(0, "node_rulempty.png");
      this.imageListState.Images.SetKeyName(1, "node_GrpTmplAttach.png");
      this.imageListState.Images.SetKeyName(2, "node_GrpTmplWord.png");
      this.imageListState.Images.SetKeyName(3, "node_GrpTmplRecipient.png");
      this.imageListState.Images.SetKeyName(4, "node_Tmpl.png");
      // 
      // frmRule
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.ClientSize = new System.Drawing.Size(588, 555);
      this.Controls.Add(this.dialogTemplate);
      this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(598, 587);
      this.Name = "frmRule";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = " Rule Wizard";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.on_FormClosing);
      this.Shown += new System.EventHandler(this.on_Shown);
      this.SizeChanged += new System.EventHandler(this.on_SizeChanged);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.on_KeyDown);
      this.dialogTemplate.BottomPanel.ResumeLayout(false);
      this.dialogTemplate.InnerPanel.ResumeLayout(false);
      this.dialogTemplate.InnerPanel.PerformLayout();
      this.panelMain.ResumeLayout(false);
      this.panelTreeList.ResumeLayout(false);
      this.panelTreeList.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.treeList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheck)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckNot)).EndInit();
      this.panelHeader.ResumeLayout(false);
      this.panelHeader.PerformLayout();
      this.panelRuleDescription.ResumeLayout(false);
      this.panelLabelName.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion

    #endregion
  }
}

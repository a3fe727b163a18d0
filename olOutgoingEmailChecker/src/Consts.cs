/*
 * Collects the add-in's fixed values, a table of rule condition descriptors and the rule wizard
 * texts in one place. Static fields such as CondDescrs, RuleWizardStr and RegistryOptionsKey are
 * filled once, when Consts is first used, so they keep the localized texts of that moment. The
 * property getters, by contrast, read the resources again on every access. GetConditionDescr4Type
 * and GetConditionDescr4ID search CondDescrs one entry at a time, and ConditionDescrsPrev and
 * ConditionDescrsMain sort the entries by their CondUseType. ConditionDescr and RuleWizardStrings
 * are set only through their constructors, so each table entry stays as it was built.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
  #region Classes
  /// <summary>
  /// Holds only const and static members and is never instantiated here. Its static initializers
  /// run once per AppDomain at first use, so a later change of UI culture does not refresh the
  /// texts already stored in the static lists.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  class Consts
  {
    /// <summary>
    /// Base of the private window message range, 0x400 = 1024.
    /// </summary>
    public const int WM_USER = 0x400;

    /// <summary>
    /// Both values are written as absolute numbers rather than as WM_USER plus an offset. They lie
    /// above WM_USER (1024), and changing WM_USER does not move them.
    /// </summary>
    public const int MSG_REPLY = 1301;
    public const int MSG_REPLY_ALL = 1302;

    /// <summary>
    /// ProductDirFull is built at compile time from a vendor folder, a backslash and ProductDir,
    /// which gives a relative two-level path. Editing ProductDir therefore changes both constants.
    /// </summary>
    public const string ProductDir = "Outgoing Email Checker for Microsoft Outlook";
    public const string ProductDirFull = @"Fabrikam\" + ProductDir;

    /// <summary>
    /// These are bare file names with no folder, so whatever opens them has to combine them with a
    /// directory first.
    /// </summary>
    public const string ADDIN_LOG_FILE_NAME = "Fabrikam-OutgoingEmailChecker.log";
    public const string ADDIN_MAIL_RULES_FILE_NAME = "OutgoingEmailChecker-Rules.xml";
    public const string ADDIN_MAIL_RULETEMPLATES_FILE_NAME = "OutgoingEmailChecker-Templates.xml";

    /// <summary>
    /// Format placeholder for the Office major version, e.g. 14 gives
    /// "Software\Microsoft\Office\14.0\Outlook\Preferences".
    /// </summary>
    public const string OutlookPreferencesKey = @"Software\Microsoft\Office\{0}.0\Outlook\Preferences";

    /// <summary>
    /// This is a string rather than a char, so it fits the string QuoteMark parameter of
    /// ListUtils.ToDelimitedText. For example, ["a","b"] with ", " gives "'a', 'b'".
    /// </summary>
    public const string WRAP_QUOTE_CHAR = "'";

    public const string FORWARD_ATTACHMENTS_FLAG = "FORWARDATTACHMENTSFLAG";

    /// <summary>
    /// These are literal identifiers. If their text changes, any value stored under the old name
    /// can no longer be found by code that looks it up through these constants.
    /// </summary>
    public const string IS_FORWARDED_PROP = "ISOEMFORWARDED";

    /// <summary>
    /// Static rather than const because it is built from a localized resource value at type
    /// initialization.
    /// </summary>
    public static string RegistryOptionsKey = @"Software\" + strings.ProductProtKey + @"\Options";

    /// <summary>
    /// These are static readonly rather than const because Color is a struct and cannot be a
    /// constant. FromArgb with three components sets alpha to 255. The two fields hold the same
    /// components today but are separate, so changing one leaves the other as it is.
    /// </summary>
    public static readonly Color LinkColor = Color.FromArgb(51, 102, 153);
    public static readonly Color ValueLinkColor = Color.FromArgb(51, 102, 153);

    public const int TRIAL_MIN_DAYS_LEFT = 1;

    public const string RuleWizard_PrefixCheck = "";

    /// <summary>
    /// Builds a fresh properties object on each call; the version comes from the executing
    /// assembly, so it follows this add-in's assembly version.
    /// </summary>
    public static ObdelixThreadInfoProperties GetThreadInfoProperties()
    {
      ObdelixThreadInfoProperties threadInfoProps = new ObdelixThreadInfoProperties();
      string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

      threadInfoProps.InterfaceType = typeof(ObdelixOECHThread.OECHThreadClass);
      threadInfoProps.ProductVersion = version;
      threadInfoProps.ProductName = strings.ProductName;
      threadInfoProps.ProductNameShort = strings.ProductNameShort;
      threadInfoProps.ProductKeyPrefix = strings.ProductKeyPrefix;
      threadInfoProps.ProductHomePage = strings.ProductHomePage;
      threadInfoProps.ProductBuyPage = strings.ProductBuyPage;
      // The help link passes through TryAddParams here, while ProductHelpFilePath and
      // ProductHelpLink below return the raw resource value.
      threadInfoProps.HelpFilename = obdelixHtmlHelp.TryAddParams(strings.ProductHelpLink);
      threadInfoProps.ProductProtKey = strings.ProductProtKey;
      threadInfoProps.ProductIcon = AddinImages.email_checker_all_16_96;

      // A new object is built on each call, so a caller that changes the returned properties does
      // not affect what the next caller gets.
      return threadInfoProps;
    }


    /// <summary>
    /// Each getter reads its resource on every access, so these values follow the current resource
    /// culture, unlike the static fields above.
    /// </summary>
    public static string ProductName { get { return strings.ProductName; } }
    public static string ProductNameWithCollectionName { get { return strings.ProductNameLong; } }
    public static string SupportMail { get { return strings.SupportMailAddress; } }
    /// <summary>
    /// ProductHelpFilePath and ProductHelpLink return the same resource value.
    /// </summary>
    public static string ProductHelpFilePath { get { return strings.ProductHelpLink; } }
    public static string ProductHelpLink { get { return strings.ProductHelpLink; } }
    /// <summary>
    /// This returns the Version object itself; msgNotSupportedVersion below formats the same
    /// version as a string.
    /// </summary>
    public static System.Version ProductVersion { get { return Assembly.GetExecutingAssembly().GetName().Version; } }
    /// <summary>
    /// Unlike the neighbouring texts, this message is a hard-coded English literal and is not taken
    /// from the localized resources.
    /// </summary>
    public const string msgObdelixThreadError = "The licensing component could not be started.";

    /// <summary>
    /// Appended to the version in the support mail: nothing for an activated copy.
    /// </summary>
    public static readonly Dictionary<bool, string> RegSuffixes = new Dictionary<bool, string> { { true, "" }, { false, " (trial)" } };

    /// <summary>
    /// The message is rebuilt on every access from the assembly version and the short product name,
    /// so no cached copy can go out of date.
    /// </summary>
    public static string msgNotSupportedVersion
    {
      get
      {
        string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
        return obdelixOfficeUtils.GetNotSupportedVersionMessage(strings.ProductNameShort, version);
      }
    }

    /// <summary>
    /// Lookup table for every rule condition type; the Type and ID lookups below search it, so each
    /// Type string and ID should stay unique or only the first match is ever returned. ID 41 uses
    /// cuNone, so neither ConditionDescrsPrev nor ConditionDescrsMain selects it.
    /// </summary>
    internal static List<ConditionDescr> CondDescrs = new List<ConditionDescr> 
    { 
      new ConditionDescr(15, conditions.c15Name, conditions.c15NameMultiOr, conditions.c15NameMultiAnd, conditions.c15NameNot,
            conditions.c15NameNotMultiOr, conditions.c15NameNotMultiAnd, "ctAccount", "dlgAccount", conditions.c15DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c15Condition4One, conditions.c15Condition4Multi, conditions.c15ConditionNot4One, conditions.c15ConditionNot4Multi),
      new ConditionDescr(19, conditions.c19Name, conditions.c19NameMultiOr, conditions.c19NameMultiAnd, conditions.c19NameNot,
            conditions.c19NameNotMultiOr, conditions.c19NameNotMultiAnd, "ctRecipientTODomainName", "dlgString", conditions.c19DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c19Condition4One, conditions.c19Condition4Multi, conditions.c19ConditionNot4One, conditions.c19ConditionNot4Multi),
      new ConditionDescr(20, conditions.c20Name, conditions.c20NameMultiOr, conditions.c20NameMultiAnd, conditions.c20NameNot,
            conditions.c20NameNotMultiOr, conditions.c20NameNotMultiAnd, "ctRecipientTO", "dlgRecipient", conditions.c20DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c20Condition4One, conditions.c20Condition4Multi, conditions.c20ConditionNot4One, conditions.c20ConditionNot4Multi),
      new ConditionDescr(21, conditions.c21Name, conditions.c21NameMultiOr, conditions.c21NameMultiAnd, conditions.c21NameNot,
            conditions.c21NameNotMultiOr, conditions.c21NameNotMultiAnd, "ctRecipientCC", "dlgRecipient", conditions.c21DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c21Condition4One, conditions.c21Condition4Multi, conditions.c21ConditionNot4One, conditions.c21ConditionNot4Multi),
      new ConditionDescr(22, conditions.c22Name, conditions.c22NameMultiOr, conditions.c22NameMultiAnd, conditions.c22NameNot,
            conditions.c22NameNotMultiOr, conditions.c22NameNotMultiAnd, "ctRecipientBCC", "dlgRecipient", conditions.c22DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c22Condition4One, conditions.c22Condition4Multi, conditions.c22ConditionNot4One, conditions.c22ConditionNot4Multi),
      new ConditionDescr(25, conditions.c25Name, conditions.c25NameMultiOr, conditions.c25NameMultiAnd, conditions.c25NameNot,
            conditions.c25NameNotMultiOr, conditions.c25NameNotMultiAnd, "ctSentOnBehalfIsSet", "dlgNot", conditions.c25DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c25Condition4One, conditions.c25Condition4Multi, conditions.c25ConditionNot4One, conditions.c25ConditionNot4Multi),
      new ConditionDescr(27, conditions.c27Name, conditions.c27NameMultiOr, conditions.c27NameMultiAnd, conditions.c27NameNot,
            conditions.c27NameNotMultiOr, conditions.c27NameNotMultiAnd, "ctSentOnBehalf", "dlgRecipientOR", conditions.c27DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c27Condition4One, conditions.c27Condition4Multi, conditions.c27ConditionNot4One, conditions.c27ConditionNot4Multi),
      new ConditionDescr(40, conditions.c40Name, conditions.c40NameMultiOr, conditions.c40NameMultiAnd, conditions.c40NameNot,
            conditions.c40NameNotMultiOr, conditions.c40NameNotMultiAnd, "ctHaveWords", "dlgString", conditions.c40DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c40Condition4One, conditions.c40Condition4Multi, conditions.c40ConditionNot4One, conditions.c40ConditionNot4Multi),
      new ConditionDescr(41, conditions.c41Name, conditions.c41NameMultiOr, conditions.c41NameMultiAnd, conditions.c41NameNot,
            conditions.c41NameNotMultiOr, conditions.c41NameNotMultiAnd, "ctEntireHaveWords", "dlgString", conditions.c41DialogName, ConditionDescr.CondUse.cuNone,
            conditions.c41Condition4One, conditions.c41Condition4Multi, conditions.c41ConditionNot4One, conditions.c41ConditionNot4Multi),
      new ConditionDescr(70, conditions.c70Name, conditions.c70NameMultiOr, conditions.c70NameMultiAnd, conditions.c70NameNot,
            conditions.c70NameNotMultiOr, conditions.c70NameNotMultiAnd, "ctNotSubjectEmpty", "dlgNot", conditions.c70DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c70Condition4One, conditions.c70Condition4Multi, conditions.c70ConditionNot4One, conditions.c70ConditionNot4Multi),
      new ConditionDescr(80, conditions.c80Name, conditions.c80NameMultiOr, conditions.c80NameMultiAnd, conditions.c80NameNot,
            conditions.c80NameNotMultiOr, conditions.c80NameNotMultiAnd, "ctHaveAttachment", "dlgNot", conditions.c80DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c80Condition4One, conditions.c80Condition4Multi, conditions.c80ConditionNot4One, conditions.c80ConditionNot4Multi),
      new ConditionDescr(90, conditions.c90Name, conditions.c90NameMultiOr, conditions.c90NameMultiAnd, conditions.c90NameNot,
            conditions.c90NameNotMultiOr, conditions.c90NameNotMultiAnd, "ctAttachmentsSizeLessThan", "dlgAttachmentsSize", conditions.c90DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c90Condition4One, conditions.c90Condition4Multi, conditions.c90ConditionNot4One, conditions.c90ConditionNot4Multi),
      new ConditionDescr(93, conditions.c93Name, conditions.c93NameMultiOr, conditions.c93NameMultiAnd, conditions.c93NameNot,
            conditions.c93NameNotMultiOr, conditions.c93NameNotMultiAnd, "ctHaveAttachmentNames", "dlgString", conditions.c93DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c93Condition4One, conditions.c93Condition4Multi, conditions.c93ConditionNot4One, conditions.c93ConditionNot4Multi),
      new ConditionDescr(95, conditions.c95Name, conditions.c95NameMultiOr, conditions.c95NameMultiAnd, conditions.c95NameNot,
            conditions.c95NameNotMultiOr, conditions.c95NameNotMultiAnd, "ctForwarded", "dlgNot", conditions.c95DialogName, ConditionDescr.CondUse.cuBoth,
            conditions.c95Condition4One, conditions.c95Condition4Multi, conditions.c95ConditionNot4One, conditions.c95ConditionNot4Multi)
    };

    /// <summary>
    /// Returns null when no entry has this Type, since List.Find yields the default for a reference
    /// type; callers must handle that.
    /// </summary>
    internal static ConditionDescr GetConditionDescr4Type(string stType)
    {
      // This is a linear search that returns the first match. String == compares ordinally and
      // with case, so "ctaccount" does not find the "ctAccount" entry.
      return CondDescrs.Find(cd => cd.Type == stType);
    }

    /// <summary>
    /// Returns null for an unknown ID, for example one read from a rules file that lists a
    /// condition no longer in CondDescrs.
    /// </summary>
    internal static ConditionDescr GetConditionDescr4ID(int id)
    {
      // This is a linear search by number. For example, 27 finds the ctSentOnBehalf entry, while
      // 26 finds nothing and returns null.
      return CondDescrs.Find(cd => cd.ID == id);
    }

    /// <summary>
    /// cuBoth counts for both filters, so a condition marked cuBoth appears in the Prev list and in
    /// the Main list.
    /// </summary>
    internal static bool ConditionDescrsPrev(ConditionDescr cd)
    {
      // For cuPrev or cuBoth this returns true, for cuMain false. For ID 41, which is cuNone, both
      // this filter and ConditionDescrsMain return false.
      return cd.CondUseType == ConditionDescr.CondUse.cuPrev || cd.CondUseType == ConditionDescr.CondUse.cuBoth;
    }

    internal static bool ConditionDescrsMain(ConditionDescr cd)
    {
      // This filter and ConditionDescrsPrev both have the Predicate<ConditionDescr> shape, so they
      // can be passed to List<T>.FindAll. With the current table, each of them returns 13 of the
      // 14 entries, all but ID 41.
      return cd.CondUseType == ConditionDescr.CondUse.cuMain || cd.CondUseType == ConditionDescr.CondUse.cuBoth;
    }

    /// <summary>
    /// One entry per wizard choice; only the first entry carries a tip, and the others pass an
    /// empty string for it.
    /// </summary>
    internal static List<RuleWizardStrings> RuleWizardStr= new List<RuleWizardStrings>
    { 
      new RuleWizardStrings(ui.RuleWizardStrings1, ui.RuleWizardStrings2, ui.RuleWizardStrings3),
      new RuleWizardStrings(ui.RuleWizardStrings4, string.Empty, ui.RuleWizardStrings5),
      new RuleWizardStrings(ui.RuleWizardStrings6, string.Empty, ui.RuleWizardStrings7),
      new RuleWizardStrings(ui.RuleWizardStrings8, string.Empty, ui.RuleWizardStrings9)
    };
  }

  /// <summary>
  /// Every property has a private setter that only the constructor assigns, so outside code can
  /// read an entry but cannot change it. Each condition carries six display names: plain and
  /// negated forms for one value, for several values joined by OR and for several joined by AND. It
  /// also holds four condition texts for one or several values, in plain and negated form.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  class ConditionDescr
  {
    public int ID {get; private set;}
    public string Name{get; private set;}
    public string NameMultiOr{get; private set;}
    public string NameMultiAnd{get; private set;}
    public string NameNot { get; private set; }
    public string NameNotMultiOr { get; private set; }
    public string NameNotMultiAnd { get; private set; }
    public string Type{get; private set;}
    public string DialogType { get; private set; }
    public string DialogName{get; private set;}
    /// <summary>
    /// ConditionDescrsPrev and ConditionDescrsMain decide on this value alone whether an entry
    /// belongs to the Prev list, the Main list or neither.
    /// </summary>
    public CondUse CondUseType {get; private set;}
    public string Event { get; private set; }
    public string Condition4One { get; private set; }
    public string Condition4Multi { get; private set; }
    public string ConditionNot4One { get; private set; }
    public string ConditionNot4Multi { get; private set; }

    /// <summary>
    /// cuNone is -1 and the rest count up from 0, so cuBoth = 0, cuPrev = 1, cuMain = 2; stored or
    /// compared numeric values depend on this order.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public enum CondUse { cuNone = -1, cuBoth, cuPrev, cuMain} ;

    /// <summary>
    /// stEvent is optional and defaults to an empty string, so none of the CondDescrs entries set
    /// an event.
    /// </summary>
    public ConditionDescr(int inID, string stName, string stNameMultiOr, string stNameMultiAnd, string stNameNot,
      string stNameNotMultiOr, string stNameNotMultiAnd, string stType,
      string stDialogType, string stDialogName, CondUse cuType,
      string stCondition4One, string stCondition4Multi, string stConditionNot4One,
      string stConditionNot4Multi, string stEvent = "")
    {
      ID = inID;
      Name = stName;
      NameMultiOr = stNameMultiOr;
      NameMultiAnd = stNameMultiAnd;
      NameNot = stNameNot;
      NameNotMultiOr = stNameNotMultiOr;
      NameNotMultiAnd = stNameNotMultiAnd;
      Type = stType;
      DialogType = stDialogType;
      DialogName = stDialogName;
      CondUseType = cuType;
      Condition4One = stCondition4One;
      Condition4Multi = stCondition4Multi;
      ConditionNot4One = stConditionNot4One;
      ConditionNot4Multi = stConditionNot4Multi;
      // Event is the only optional parameter. Because it defaults to an empty string, it is never
      // null unless a caller passes null explicitly.
      Event = stEvent;
    }
  }

  /// <summary>
  /// This class holds three wizard texts and can be read but not changed from outside. Nothing
  /// checks the arguments, so null or empty values are stored exactly as given.
  /// </summary>
  [System.Runtime.InteropServices.ComVisibleAttribute(false)]
  class RuleWizardStrings
  {
    public string Name { get; private set; }
    public string Tip { get; private set; }
    public string Step2 { get; private set; }

    public RuleWizardStrings(string stName, string stTip, string stStep2)
    {
      this.Name = stName;
      this.Tip = stTip;
      this.Step2 = stStep2;
    }
  }
  #endregion

}

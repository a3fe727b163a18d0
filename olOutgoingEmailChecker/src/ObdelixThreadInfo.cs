/*
 * Creates a COM licensing object and reports its activation, registration and trial state, builds
 * a mailto link for support requests, and shows the about and trial dialogs. Both dialog methods
 * pass the same appObject and a link from GenerateSupportMail to RegistratorInfo, clear the shared
 * supportButtonClicked flag, hook a support-button handler that sets it, and turn a set flag into
 * Ignore once the dialog has closed and been disposed. Dispose releases the COM object, so the
 * instance is not usable afterwards.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ObroVik.AddIns.Common.Windows;
using ObroVik.NativeMethods;
using ObroVik.AddIns.Templates;
using DevExpress.XtraBars;
using Office = Microsoft.Office.Core;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// Wraps the licensing COM object, which may be null if creation failed; the state properties
    /// then report not activated, not registered and 0 trial days.
    /// </summary>
    internal class ObdelixThreadInfo : IDisposable
    {
        /// <summary>
        /// Set only by the constructor; every member below reads through it.
        /// </summary>
        ObdelixOECHThread.OECHThreadClass appObject = null;

        /// <summary>
        /// Shared by both dialog methods and their click handlers; it is reset before each dialog,
        /// so it only reflects the dialog currently shown.
        /// </summary>
        bool supportButtonClicked = false;

        internal ObdelixOECHThread.OECHThreadClass AppObject { get { return appObject; } }

        /// <summary>
        /// Read by member name through late binding and need appObject set; a non-string value
        /// comes back as null.
        /// </summary>
        internal string InfRec
        {
            get
            {
                return this.appObject.GetType().InvokeMember("Property5",
                            BindingFlags.GetProperty, null, this.appObject, null) as string;
            }
        }
        /// <summary>
        /// Read the same way as InfRec, by the member name Property6.
        /// </summary>
        internal string DataPtr 
        {
            get 
            {
                return this.appObject.GetType().InvokeMember("Property6",
                            BindingFlags.GetProperty, null, this.appObject, null) as string;
            }
        }

        /// <summary>
        /// The null check comes first, so a failed creation reads as false instead of throwing.
        /// </summary>
        internal bool ActivatedVersion { get { return (this.appObject != null) && this.appObject.Property4; } }
        internal bool RegisteredVersion { get { return (this.appObject != null) && this.appObject.Property3; } }

        /// <summary>
        /// Falls back to 0 when appObject is null.
        /// </summary>
        internal int TrialDays
        {
            get 
            {
                return (this.appObject != null) ? this.appObject.Property7 : 0;
            }
        }

        /// <summary>
        /// On failure an error box is shown and appObject stays null, so Method1 runs only on a
        /// created object.
        /// </summary>
        internal ObdelixThreadInfo(ObroVik.AddIns.Common.ObdelixThreadInfoProperties properties) : this() { }

        internal ObdelixThreadInfo()
        {
            try
            {
                // Any exception from creation is caught below, so construction itself never
                // throws.
                appObject = new ObdelixOECHThread.OECHThreadClass();
            }
            catch
            {
                MessageBox.Show(Consts.msgObdelixThreadError, Consts.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                appObject = null;
            }
            if (appObject != null)
            {
                // Runs only after a successful creation; a failed creation has already shown the
                // error box and left appObject null.
                appObject.Method1(@"Add-in Express\" + Consts.ProductName, "TCHK2");
            }
        }

        /// <summary>
        /// Method3 is called before the COM reference is released; the object must not be used
        /// after this.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (this.appObject != null)
            {
                this.appObject.Method3();
                // Called only when creation succeeded, after Method3 has run.
                ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(this.appObject);
            }
        }

        /// <summary>
        /// Returns a mailto link whose subject and body describe the add-in, Outlook and the
        /// system.
        /// </summary>
        internal string GenerateSupportMail(ObroVik.MSO.OBDELIXOutlookVersionInfo obdelixOutlookVersionInfo)
        {
            string outResult = string.Empty;
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The version of the assembly that contains this code, not the version of Outlook.
            string addIn_Version = assembly.GetName().Version.ToString();
            // Read once here so the subject and the body use the same suffix.
            bool isActivated = this.ActivatedVersion;

            outResult = String.Format("mailto:{0}?subject={1}&body={2}",
                Consts.SupportMail,
                Uri.EscapeUriString(
                    String.Format("{0} version {1}/{2}",
                    Consts.ProductName,
                    addIn_Version + Consts.RegSuffixes[isActivated],
                    obdelixOutlookVersionInfo.ProductVersion
                    )
                ),
                Uri.EscapeUriString(
                    String.Format(
                    "{0} ({1})\n" +
                    "{2}{3} ({4}) {5}, {6}Locale - {7}\n" +
                    "{8}, User locale - {9}",
                    Consts.ProductName, addIn_Version + Consts.RegSuffixes[isActivated],
                    obdelixOutlookVersionInfo.ProductName,
                    obdelixOutlookVersionInfo.Is64bit ? " 64-bit" : string.Empty,
                    obdelixOutlookVersionInfo.ProductVersion,
                    obdelixOutlookVersionInfo.ProductServicePack,
                    obdelixOutlookVersionInfo.currentModule.OutlookApp.LanguageSettings[Office.MsoAppLanguageID.msoLanguageIDUI] !=
						obdelixOutlookVersionInfo.currentModule.OutlookApp.LanguageSettings[Office.MsoAppLanguageID.msoLanguageIDHelp] ? "MUI Pack " : string.Empty,
                    obdelixOutlookVersionInfo.OutlookCulture.EnglishName,
                    Environment.OSVersion.VersionString,
                    new CultureInfo(WinAPI.GetUserDefaultLCID()).EnglishName
                    ))
                    );

            return outResult;
        }

        private void AboutDialogButtonSupport_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only records the click and leaves the about dialog open; ShowAboutForm reads the
            // flag after the dialog closes.
            this.supportButtonClicked = true;
        }

        /// <summary>
        /// Unlike the about dialog, which only records the click, this closes the trial dialog at
        /// once with Ignore.
        /// </summary>
        private void TrialDialogButtonSupport_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.supportButtonClicked = true;
            // Setting DialogResult on a modal form closes it, so ShowDialog in ShowTrialForm
            // returns right away.
            Form.ActiveForm.DialogResult = System.Windows.Forms.DialogResult.Ignore;
        }

        internal System.Windows.Forms.DialogResult ShowAboutForm(bool firstStartCollection, ObroVik.MSO.OBDELIXOutlookVersionInfo obdelixOutlookVersionInfo)
        {
            // Passes no control, so the about form is built with the constructor that takes only
            // regInfo.
            return ShowAboutForm(firstStartCollection, obdelixOutlookVersionInfo, null);
        }

        /// <summary>
        /// The flag is reset before showing, so an earlier click cannot leak in; a support click
        /// yields Ignore whatever result the dialog closed with.
        /// </summary>
        internal System.Windows.Forms.DialogResult ShowAboutForm(bool firstStartCollection, ObroVik.MSO.OBDELIXOutlookVersionInfo obdelixOutlookVersionInfo, Control centerInControl)
        {
            var regInfo = new RegistratorInfo(Consts.ProductName, this.GenerateSupportMail(obdelixOutlookVersionInfo),
                "http://www.vendor.example/outlook-check-email/index.php?r1=visitsite&r2=outgoing-email-checker&r3=about",
                "http://www.vendor.example/purchase/index.php?r1=purchase&r2=outgoing-email-checker&r3=about",
                Consts.ProductVersion.ToString(), Consts.ProductHelpFilePath,
                this.appObject, null);

            // A given control selects the constructor that also takes that control.
            ObroVik.AddIns.Templates.aboutForm form =
                centerInControl == null ? new ObroVik.AddIns.Templates.aboutForm(regInfo) : new ObroVik.AddIns.Templates.aboutForm(regInfo, centerInControl);

            this.supportButtonClicked = false;
            // The handler stays attached only for the life of this form, which is disposed below.
            form.btnSupport.ItemClick += new ItemClickEventHandler(AboutDialogButtonSupport_ItemClick);

            DialogResult result = form.ShowDialog();
            if (form != null)
            {
                form.Dispose();
                form = null;
            }

            // A support click overrides the dialog's own result, telling the caller to open the
            // support link.
            if (this.supportButtonClicked) return System.Windows.Forms.DialogResult.Ignore;
            return result;
        }

        internal System.Windows.Forms.DialogResult ShowTrialForm()
        {
            // Takes the Outlook version info from the add-in module's current instance.
            return ShowTrialForm(AddinModule.CurrentInstance.obdelixOutlookVersionInfo);
        }

        internal System.Windows.Forms.DialogResult ShowTrialForm(ObroVik.MSO.OBDELIXOutlookVersionInfo obdelixOutlookVersionInfo)
        {
            // Passes a fixed identifier string where ShowAboutForm passes the product version.
            var regInfo = new RegistratorInfo(Consts.ProductNameWithCollectionName, this.GenerateSupportMail(obdelixOutlookVersionInfo),
                "http://www.vendor.example/outlook-check-email/index.php?r1=visitsite&r2=outgoing-email-checker&r3=about",
                "http://www.vendor.example/purchase/index.php?r1=purchase&r2=outgoing-email-checker&r3=about",
                "{DC240C55-E07F-46F7-B611-AFF2F87096DD}", Consts.ProductHelpFilePath,
                this.appObject, null);

            // Unlike the about form, the trial form has no overload that takes a control to center
            // in.
            ObroVik.AddIns.Templates.trialForm form = new ObroVik.AddIns.Templates.trialForm(regInfo);

            this.supportButtonClicked = false;
            // This handler also closes the form, unlike the about form's handler.
            form.ButtonSupport.ItemClick += new ItemClickEventHandler(TrialDialogButtonSupport_ItemClick);

            DialogResult result = form.ShowDialog();
            if (form != null)
            {
                form.Dispose();
                form = null;
            }

            // Ignore is returned here whatever the form closed with, matching the result set by
            // the handler.
            if (this.supportButtonClicked) return System.Windows.Forms.DialogResult.Ignore;
            return result;
        }
    }
}

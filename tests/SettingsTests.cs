/*
 * Exercises frmSettings inside a full AddinFixture. The logging test answers the modal settings
 * dialog from a timer that sets the logging box and presses OK, then searches the logger's .log
 * files for a fresh marker. The other two tests call the export and import paths directly, with
 * file dialogs and message boxes answered. They compare the message texts and what ends up in the
 * export file, the rules list and the rules file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 11: the settings dialog (frmSettings): logging, and export and import reached from it.
    /// </summary>
    public class SettingsTests
    {
        /// <summary>
        /// The check box is set inside the running dialog before OK is pressed. The test then
        /// checks both the saved option and whether a new message really reaches a log file.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void LoggingCheckBoxAndOkTurnTheLogOnOrOff(bool on)
        {
            using (new AddinFixture())
            using (var settings = new frmSettings(null))
            {
                using (Dialogs.Act("frmSettings", f =>
                {
                    Internals.Get<ObroVik.AddIns.ObdelixControls.CheckBox>(f, "checkBoxEnabledLogging").Checked = on;
                    Internals.Get<ObroVik.AddIns.Templates.OptionsTemplate>(f, "dialogTemplate").buttonOK.PerformClick();
                }))
                    Assert.Equal(DialogResult.OK, settings.ShowDialogEx());
                // The GUID keeps the marker from matching text left in older log files.
                string marker = "marker " + Guid.NewGuid();
                AddinManager.Logger.AddMessage(marker);
                string folder = Internals.Get<string>(AddinManager.Logger, "folder");
                // A missing log folder counts as nothing logged, so the off case passes even when
                // no folder exists.
                bool logged = Directory.Exists(folder) && Directory.GetFiles(folder, "*.log").Any(f => File.ReadAllText(f).Contains(marker));
                Assert.Equal(on, AppOptions.boEnableLogging);
                Assert.Equal(on, logged);
            }
        }

        /// <summary>
        /// Opened from the rules list, export and import work on the list's rules as edited there;
        /// opened on its own, on the rules file.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ExportAndImportGoToTheOwnerListOrTheRulesFile(bool fromList)
        {
            using (new AddinFixture())
            {
                string import = R.TempFile(R.Rules(R.Root, R.Rule("C", true)));
                string export = R.TempFile(null);
                R.WriteRules(R.Rule("A", true));
                using (frmOptionPage list = R.OpenList())
                using (var settings = new frmSettings(fromList ? list : null))
                {
                    R.Toggle(list, "A");
                    var texts = new List<string>();
                    using (Dialogs.MessageBoxes(texts, DialogResult.OK))
                    {
                        using (R.FileDialog(export))
                            Internals.Call(settings, "onButtonExport_Click", null, EventArgs.Empty);
                        using (R.FileDialog(import))
                            Internals.Call(settings, "onButtonImport_Click", null, EventArgs.Empty);
                    }
                    // Exactly one rule goes each way, so the singular export and import messages
                    // are expected.
                    Assert.Equal(new[] { messages.msgExportOne, messages.msgImportOne }, texts);
                    // From the list, the export differs from the file's A:1, so the list's unsaved
                    // state is what gets exported.
                    Assert.Equal(new[] { fromList ? "A:0" : "A:1" }, R.SavedRules(export));
                    // Imported rules land in the list ahead of its own (C before A) only when the
                    // list owns the settings dialog; otherwise the list stays as it was.
                    Assert.Equal(fromList ? new[] { "C", "A" } : new[] { "A" }, R.Names(list));
                    // The rules file is untouched when the list owns the dialog, and gains C ahead
                    // of A when settings work on the file.
                    Assert.Equal(fromList ? new[] { "A:1" } : new[] { "C:", "A:1" }, R.SavedRules());
                }
            }
        }

        /// <summary>
        /// With no rules file yet, settings export an empty rule set; the rules list takes it as a
        /// rules file holding no rules.
        /// </summary>
        [Fact]
        public void AnEmptyExportFromSettingsImportsIntoTheRulesList()
        {
            using (new AddinFixture())
            {
                string export = R.TempFile(null);
                // With no rules file, the export from settings has zero rules to write.
                File.Delete(AppOptions.stRulesFileName);
                var texts = new List<string>();
                using (Dialogs.MessageBoxes(texts, DialogResult.OK))
                {
                    using (var settings = new frmSettings(null))
                    using (R.FileDialog(export))
                        settings.DoExport();
                    using (frmOptionPage list = R.OpenList())
                    using (R.FileDialog(export))
                        list.DoImport();
                }
                // Both messages use the count formats with 0 rather than the singular texts.
                Assert.Equal(new[] { string.Format(messages.msgExportFormat, 0), string.Format(messages.msgImportFormat, 0) }, texts);
            }
        }
    }
}

/*
 * Tests the rules list form, frmOptionPage, over a rules file. The tests cover adding, editing,
 * deleting, reordering and enabling rules, saving only on OK or a confirmed close, importing and
 * exporting files, and naming new rules. The R helpers write the rules file, open the list through
 * its non-public constructor, find rows by name and read back name:enabled pairs. That lets each
 * test compare what the tree shows with what is on disk. R.RuleWizard, R.FileDialog and
 * Dialogs.MessageBoxes stand in for the user at each dialog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 8: the rules list (frmOptionPage), opened behind the licence check.
    /// </summary>
    public class RulesListTests
    {
        [Fact]
        public void RulesListAddsEditsDeletesMovesTogglesAndSavesOnOk()
        {
            using (new AddinFixture())
            {
                // Rules start as A on, B on, C off. N is added on top (N A B C), B is renamed B2,
                // and C is deleted (N A B2). B2 moves up (N B2 A), A moved down stays last, and A
                // is switched off. The file keeps A:1 B:1 C:0 until on_OkClick writes N:1 B2:1
                // A:0.
                R.WriteRules(R.Rule("A", true), R.Rule("B", true), R.Rule("C", false));
                using (frmOptionPage list = R.OpenList())
                {
                    using (R.RuleWizard("N"))
                        Internals.Call(list, "onButtonNewRule_Click", null, EventArgs.Empty);
                    R.Focus(list, "B");
                    using (R.RuleWizard("B2"))
                        Internals.Call(list, "onButtonChangeRule_Click", null, EventArgs.Empty);
                    R.Focus(list, "C");
                    // Deleting asks a question first; Yes confirms it.
                    using (Dialogs question = Dialogs.Answer("MessageBoxForm", DialogResult.Yes))
                    {
                        Internals.Call(list, "onButtonDelete_Click", null, EventArgs.Empty);
                        Assert.Equal(1, question.Answered);
                    }
                    R.Focus(list, "B2");
                    Internals.Call(list, "onButtonMoveUp_Click", null, EventArgs.Empty);
                    R.Focus(list, "A");
                    Internals.Call(list, "onButtonMoveDown_Click", null, EventArgs.Empty);
                    R.Toggle(list, "A");
                    Assert.Equal(new[] { "N", "B2", "A" }, R.Names(list));
                    // Nothing reaches the file before OK.
                    Assert.Equal(new[] { "A:1", "B:1", "C:0" }, R.SavedRules());
                    Internals.Call(list, "on_OkClick", null, EventArgs.Empty);
                }
                Assert.Equal(new[] { "N:1", "B2:1", "A:0" }, R.SavedRules());
            }
        }

        [Theory]
        [InlineData(DialogResult.Yes, "A:0", false)]
        [InlineData(DialogResult.No, "A:1", false)]
        [InlineData(DialogResult.Yes, "A:0", true)]
        public void ClosingWithChangesAsksWhetherToSave(DialogResult answer, string saved, bool bySpaceKey)
        {
            using (new AddinFixture())
            {
                R.WriteRules(R.Rule("A", true));
                using (frmOptionPage list = R.OpenList())
                {
                    // A Space key-up on the focused row toggles it from the keyboard; both ways
                    // count as a change.
                    if (bySpaceKey)
                    {
                        R.Focus(list, "A");
                        Internals.Call(list, "onTree_KeyUp", Internals.Get<TreeList>(list, "treeViewRules"), new KeyEventArgs(Keys.Space));
                    }
                    else
                        R.Toggle(list, "A");
                    // The form is set as closing with Cancel, and the closing question then
                    // decides. Yes turns the result into OK and saves A:0; No keeps Cancel and the
                    // file.
                    list.DialogResult = DialogResult.Cancel;
                    var texts = new List<string>();
                    using (Dialogs.MessageBoxes(texts, answer))
                        Internals.Call(list, "on_FormClosing", list, new FormClosingEventArgs(CloseReason.UserClosing, false));
                    Assert.Equal(new[] { messages.msgRulesWasChanged }, texts);
                    Assert.Equal(answer == DialogResult.Yes ? DialogResult.OK : DialogResult.Cancel, list.DialogResult);
                }
                Assert.Equal(new[] { saved }, R.SavedRules());
            }
        }

        /// <summary>An existing rule is replaced (its place and enabled state kept), skipped, or the import stops; new rules go on top.</summary>
        [Theory]
        [InlineData(DialogResult.Yes, "C A B", true, "2 rules have been imported.")]
        [InlineData(DialogResult.No, "C A B", false, "1 rule has been imported.")]
        [InlineData(DialogResult.Cancel, "A B", false, "0 rules have been imported.")]
        public void ImportMergesRulesByName(DialogResult answer, string names, bool replaced, string summary)
        {
            // Yes replaces A and adds C, No skips A but adds C, and Cancel stops at A before C is
            // reached, leaving A B.
            using (new AddinFixture())
            {
                // R.Root deletes the rules file to read the blank root name, so the import file is
                // built before WriteRules writes the list's own file.
                string file = R.TempFile(R.Rules(R.Root, R.Rule("A", false, "<Condition id=\"95\" type=\"ctForwarded\" not=\"0\" />"), R.Rule("C", true)));
                R.WriteRules(R.Rule("A", true), R.Rule("B", true));
                using (frmOptionPage list = R.OpenList())
                {
                    var texts = new List<string>();
                    using (R.FileDialog(file))
                    using (Dialogs.MessageBoxes(texts, answer, DialogResult.OK))
                        list.DoImport();
                    Assert.Equal(string.Format(messages.msgImportExistsFormat, "A"), texts[0]);
                    Assert.Equal(summary, texts.Last());
                    Assert.Equal(names.Split(' '), R.Names(list));
                    // The XPath picks the MailRule whose text starts with 'A', which is its name.
                    XmlElement a = Internals.Get<XmlDocument>(list, "xmlRules").SelectSingleNode("//MailRule[starts-with(., 'A')]") as XmlElement;
                    Assert.Equal(replaced, a.InnerXml.Contains("ctForwarded"));
                    // The imported A is disabled, yet the rule stays enabled: replacing keeps the
                    // existing rule's state.
                    Assert.Equal("1", a.GetAttribute("enabled"));
                }
            }
        }

        [Fact]
        public void ExportWritesTheRulesAsEditedSoFar()
        {
            using (new AddinFixture())
            {
                R.WriteRules(R.Rule("A", true), R.Rule("B", true));
                string file = R.TempFile(null);
                using (frmOptionPage list = R.OpenList())
                {
                    R.Toggle(list, "B");
                    var texts = new List<string>();
                    using (R.FileDialog(file))
                    using (Dialogs.MessageBoxes(texts, DialogResult.OK))
                        list.DoExport();
                    Assert.Equal(new[] { "2 rules have been exported." }, texts);
                }
                // Export writes the list as edited, with B off, while the rules file, never saved
                // with OK, still has B on.
                Assert.Equal(new[] { "A:1", "B:0" }, R.SavedRules(file));
                Assert.Equal(new[] { "A:1", "B:1" }, R.SavedRules());
            }
        }

        /// <summary>A file that is not a rules file is refused with a warning and changes nothing, in the list and in settings.</summary>
        [Theory]
        [InlineData("<Other version=\"1.0\"><MailRules><MailRule>X<Condition id=\"80\" type=\"ctHaveAttachment\" /></MailRule></MailRules></Other>", false)]
        [InlineData("<ROOT version=\"1.0\"><Rules><MailRule>X<Condition id=\"80\" type=\"ctHaveAttachment\" /></MailRule></Rules></ROOT>", false)]
        [InlineData("<Other version=\"1.0\"><MailRules><MailRule>X<Condition id=\"80\" type=\"ctHaveAttachment\" /></MailRule></MailRules></Other>", true)]
        public void ImportRefusesAFileWithoutMailRules(string content, bool fromSettings)
        {
            using (new AddinFixture())
            {
                // ROOT is swapped for the list's own root name, so the second case differs only in
                // lacking MailRules; the other two have a foreign root.
                string file = R.TempFile(content.Replace("ROOT", R.Root));
                R.WriteRules(R.Rule("A", true));
                using (frmOptionPage list = R.OpenList())
                using (var settings = new frmSettings(null))
                {
                    var texts = new List<string>();
                    using (R.FileDialog(file))
                    using (Dialogs.MessageBoxes(texts, DialogResult.OK))
                    {
                        if (fromSettings)
                            settings.DoImport();
                        else
                            list.DoImport();
                    }
                    // The message names the file without its folder.
                    Assert.Equal(new[] { string.Format(messages.msgFileWthoutRules, Path.GetFileName(file)) }, texts);
                    Assert.Equal(new[] { "A" }, R.Names(list));
                }
                Assert.Equal(new[] { "A:1" }, R.SavedRules());
            }
        }

        /// <summary>
        /// Only 'New rule' and 'New rule' plus a number count, and the result is one past the
        /// highest. No names gives 'New rule', and 'New rule' alone gives 'New rule 2'. 'New rule
        /// 3' gives 4 even with 2 unused, and 'New rules' or 'New rule x' are ignored.
        /// </summary>
        [Theory]
        [InlineData("", "New rule")]
        [InlineData("New rule", "New rule 2")]
        [InlineData("New rule|New rule 3|Other", "New rule 4")]
        [InlineData("New rule 7|New rules", "New rule 8")]
        [InlineData("New rules|New rule x", "New rule")]
        public void NewRuleNameTakesTheNextFreeNumber(string existing, string expected)
        {
            using (new AddinFixture())
            {
                // RemoveEmptyEntries turns the empty row into a rules file with no rules.
                R.WriteRules(existing.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(n => R.Rule(n, true)).ToArray());
                using (frmOptionPage list = R.OpenList())
                    Assert.Equal(expected, list.GetNewRuleName());
            }
        }

        /// <summary>Utils.XmlRulesSave with a file name: the export summary, and a warning when the file cannot be written.</summary>
        [Theory]
        [InlineData(1, true, "1 rule has been exported.")]
        [InlineData(3, true, "3 rules have been exported.")]
        [InlineData(1, false, "The rules file cannot be written.")]
        public void SavingRulesToAFileReportsTheCountOrTheFailure(int count, bool writable, string message)
        {
            // No fixture here: XmlRulesSave is called directly with a document and a file name.
            var doc = new XmlDocument();
            doc.LoadXml(R.Rules("Rules", Enumerable.Range(1, count).Select(i => R.Rule("R" + i, true)).ToArray()));
            // The unwritable path points into a random folder that does not exist.
            string file = writable ? R.TempFile("") : Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "x.xml");
            var texts = new List<string>();
            using (Dialogs.MessageBoxes(texts, DialogResult.OK))
                Assert.Equal(writable, Utils.XmlRulesSave(doc, file));
            // One message either way; StartsWith allows more text after the failure sentence.
            Assert.StartsWith(message, texts.Single());
            Assert.Equal(writable ? count : 0, writable ? R.SavedRules(file).Length : 0);
        }
    }

    /// <summary>Small helpers for the rules list, settings and preview tests.</summary>
    internal static class R
    {
        /// <summary>
        /// The name is the element's leading text, followed by the conditions; a new guid on each
        /// call keeps rules distinct.
        /// </summary>
        public static string Rule(string name, bool enabled, string conditions = "<Condition id=\"80\" type=\"ctHaveAttachment\" not=\"0\" />")
        {
            return "<MailRule guid=\"" + Guid.NewGuid() + "\" enabled=\"" + (enabled ? "1" : "0") + "\">" + name + conditions + "</MailRule>";
        }

        /// <summary>The rules document's root as the rules list itself writes it (its blank document).</summary>
        public static string Root
        {
            get
            {
                // Deletes the rules file so the list opens blank. Anything written there before is
                // lost, so read Root before writing the file.
                File.Delete(AppOptions.stRulesFileName);
                using (frmOptionPage list = OpenList())
                    return Internals.Get<XmlDocument>(list, "xmlRules").DocumentElement.Name;
            }
        }

        public static string Rules(string root, params string[] rules)
        {
            return "<" + root + " version=\"1.0\"><MailRules>" + string.Concat(rules) + "</MailRules></" + root + ">";
        }

        public static void WriteRules(params string[] rules)
        {
            File.WriteAllText(AppOptions.stRulesFileName, Rules(Root, rules));
        }

        public static string[] SavedRules(string file = null)
        {
            var doc = new XmlDocument();
            doc.Load(file ?? AppOptions.stRulesFileName);
            // Each entry is 'name:enabled', with the name taken from the rule's first child text,
            // e.g. 'A:1'.
            return doc.SelectNodes("/*/MailRules/MailRule").Cast<XmlElement>()
                .Select(e => e.FirstChild.InnerText + ":" + e.GetAttribute("enabled")).ToArray();
        }

        /// <summary>Answers the rule wizard: names its rule and presses Finish.</summary>
        public static Dialogs RuleWizard(string name)
        {
            return Dialogs.Act("frmRule", f => { Internals.Get<Control>(f, "textBoxRuleName").Text = name; Internals.Call(f, "on_CancelClick", null, EventArgs.Empty); });
        }

        /// <summary>Answers an open or save file dialog: types the file name and presses Open/Save.</summary>
        public static Dialogs FileDialog(string file)
        {
            return Dialogs.Act("DialogForm", f =>
            {
                // The file dialog form keeps its FileDialog in an owner field, whose private combo
                // box and button are driven here.
                FileDialog dialog = Internals.Get<FileDialog>(f, "owner");
                Internals.Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
                Internals.Get<Button>(dialog, "openSaveButton").PerformClick();
            });
        }

        public static string TempFile(string content)
        {
            string file = Path.Combine(Path.GetTempPath(), "rules-" + Guid.NewGuid() + ".xml");
            // Null content returns a path without creating the file, as the export test needs.
            if (content != null)
                File.WriteAllText(file, content);
            return file;
        }

        public static frmOptionPage OpenList()
        {
            var list = (frmOptionPage)Activator.CreateInstance(typeof(frmOptionPage), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new ObdelixThreadInfo() }, null);
            // CreateControl creates the form's handle and child controls before the tests drive
            // the tree.
            list.CreateControl();
            return list;
        }

        public static string[] Names(frmOptionPage list)
        {
            TreeList tree = Internals.Get<TreeList>(list, "treeViewRules");
            // Reads top-level rows only, with each rule column text trimmed.
            return tree.Nodes.Select(n => ((string)n.GetValue(Internals.Get<TreeListColumn>(list, "treeColumnRule"))).Trim()).ToArray();
        }

        public static TreeListNode Focus(frmOptionPage list, string name)
        {
            TreeList tree = Internals.Get<TreeList>(list, "treeViewRules");
            // First throws when no row has that name.
            TreeListNode node = tree.Nodes.First(n => ((string)n.GetValue(Internals.Get<TreeListColumn>(list, "treeColumnRule"))).Trim() == name);
            tree.FocusedNode = node;
            return node;
        }

        /// <summary>Ticks or clears a rule's box the way a click in the check column does.</summary>
        public static void Toggle(frmOptionPage list, string name)
        {
            TreeListNode node = Focus(list, name);
            // toggleCheck receives the focused row and the check column, as a click in that cell
            // would.
            Internals.Call(Internals.Get<TreeList>(list, "treeViewRules"), "toggleCheck", node, Internals.Get<TreeListColumn>(list, "treeColumnCheck"));
        }
    }
}

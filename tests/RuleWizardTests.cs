/*
 * Drives the rule wizard, frmRule, through the rules list's own entry points: addNewRule for a new
 * rule and showRuleEditor for an existing one. The tests check step captions, prompts and the XML
 * the wizard leaves in the list's elementRules. Each test writes a rules file and builds the list
 * with Ui.OptionPage. Ui.Modal then registers steps for the wizard form and calls the opener,
 * which returns only once the wizard has closed; value editors opened from inside the wizard get a
 * nested Ui.Modal. Ui.Messages answers and records every message box an action raises, and the
 * other Ui members reach private controls and handlers by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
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
    /// Job 9: the rule wizard, opened the way the rules list opens it (new rule, edit rule).
    /// </summary>
    public class RuleWizardTests
    {
        /// <summary>
        /// One enabled rule named 'Existing' with guid g1. It gives a name to clash with and a guid
        /// that a new rule must not reuse.
        /// </summary>
        private const string Existing = "<MailRule guid='g1' enabled='1'>Existing<Condition id='70' type='ctNotSubjectEmpty' not='0'/></MailRule>";

        /// <summary>
        /// Keeps each caption from '(Step' on, so '… (Step 2 of 4)' becomes '(Step 2 of 4)'. For a
        /// caption without it, IndexOf returns -1 and Substring throws.
        /// </summary>
        private static List<string> Steps(List<string> captions)
        {
            return captions.ConvertAll(c => c.Substring(c.IndexOf("(Step")));
        }

        [Fact]
        public void NewRuleFromTemplateIsCheckedNegatedNamedAndWritten()
        {
            using (new AddinFixture())
            {
                Ui.Options(false);
                frmOptionPage options = Ui.OptionPage(Existing);
                var captions = new List<string>();
                List<string> duplicate = null;
                bool finishWithDuplicate = true;
                // The path through the wizard goes to step 2, ticks ctRecipientTO and gives it a
                // value through its link, then negates ctNotSubjectEmpty on step 3. It goes back
                // to step 2, forward to step 4, tries the clashing name and then the real one.
                Ui.Modal("frmRule", w =>
                {
                    captions.Add(w.Text);
                    Ui.Next(w);
                    Ui.Toggle(w, "ctRecipientTO", "trcolCheck");
                    // This nested Modal runs while the wizard's steps are still executing, because
                    // the list editor opens modally over the wizard.
                    Ui.Modal("ListEditDialog", d =>
                    {
                        Ui.Add(d, "bob@fabrikam.example");
                        Ui.Template(d).buttonOK.PerformClick();
                    }, () => Ui.Link(w, "ctRecipientTO1"));
                    Ui.Next(w);
                    Ui.Toggle(w, "ctNotSubjectEmpty", "trcolNot");
                    Ui.Back(w);
                    captions.Add(w.Text);
                    Ui.Next(w);
                    Ui.Next(w);
                    captions.Add(w.Text);
                    Ui.Name(w).Text = "Existing";
                    // Read while the name duplicates 'Existing'; the test expects Finish to be
                    // disabled at that point.
                    finishWithDuplicate = Ui.Template(w).buttonCancel.Enabled;
                    // Enter goes through on_KeyDown instead of the disabled button and must
                    // produce exactly the duplicate-rule message.
                    duplicate = Ui.Messages(DialogResult.OK, () => Internals.Call(w, "on_KeyDown", w, new KeyEventArgs(Keys.Enter)));
                    Ui.Name(w).Text = "Attachment reminder";
                    Ui.Finish(w);
                }, () => Internals.Call(options, "addNewRule"));

                // A new rule has four steps; Back from step 3 shows step 2 again.
                Assert.Equal(new[] { "(Step 1 of 4)", "(Step 2 of 4)", "(Step 4 of 4)" }, Steps(captions));
                Assert.False(finishWithDuplicate);
                Assert.Equal(new[] { string.Format(messages.msgDuplicateRule, "Existing") }, duplicate);
                // The new rule is inserted before 'Existing', so it is the first child.
                XmlElement rule = (XmlElement)Internals.Get<XmlElement>(options, "elementRules").FirstChild;
                Assert.NotEqual("g1", rule.GetAttribute("guid"));
                // Guid.Parse throws on a malformed value, which fails the test.
                Guid.Parse(rule.GetAttribute("guid"));
                Assert.Equal("1", rule.GetAttribute("enabled"));
                // The template supplied the ctHaveWords and ctHaveAttachment conditions and the
                // test added the other two. All four come out in ascending id order: 20, 40, 70,
                // 80.
                Assert.Equal("Attachment reminder"
                    + "<Condition id=\"20\" type=\"ctRecipientTO\" prev=\"1\" and=\"0\" not=\"0\"><Value>bob@fabrikam.example</Value></Condition>"
                    + "<Condition id=\"40\" type=\"ctHaveWords\" prev=\"1\" and=\"0\" not=\"0\"><Value>attached</Value><Value>attachment</Value><Value>enclosed</Value></Condition>"
                    + "<Condition id=\"70\" type=\"ctNotSubjectEmpty\" not=\"1\" /><Condition id=\"80\" type=\"ctHaveAttachment\" not=\"0\" />",
                    rule.InnerXml);
                // The page is not in a using block, so it is disposed here while the fixture is
                // still active.
                options.Dispose();
            }
        }

        [Fact]
        public void EmptyRuleNeedsACheckAndIsNamedAfterIt()
        {
            using (new AddinFixture())
            {
                Ui.Options(false);
                frmOptionPage options = Ui.OptionPage("<MailRule guid='g1' enabled='1'>New rule<Condition id='80' type='ctHaveAttachment' not='0'/></MailRule>");
                XmlElement rule = null;
                var seen = new List<string>();
                List<string> noCheck = null;
                Ui.Modal("frmRule", w =>
                {
                    // elementRule is the element the wizard edits; holding it lets the asserts
                    // read its final content after the form closes.
                    rule = Internals.Get<XmlElement>(w, "elementRule");
                    Internals.Get<RadioButton>(w, "radioRuleEmpty").PerformClick();
                    Internals.Get<RadioButton>(w, "radioRuleFromTemplate").PerformClick();
                    seen.Add(rule.FirstChild.Value);
                    Internals.Get<RadioButton>(w, "radioRuleEmpty").PerformClick();
                    // The name becomes 'New rule 2' because 'New rule' already exists in the list.
                    seen.Add(rule.InnerXml + "|" + Ui.Name(w).Text);
                    Ui.Next(w);
                    Ui.Next(w);
                    // With nothing ticked, the third Next is refused with the no-check message;
                    // ticking ctHaveAttachment lets the following Next through.
                    noCheck = Ui.Messages(DialogResult.OK, () => Ui.Next(w));
                    Ui.Toggle(w, "ctHaveAttachment", "trcolCheck");
                    Ui.Next(w);
                    // An empty name at Finish makes the wizard name the rule after its condition,
                    // 'With attachments', as the final assert expects.
                    Ui.Name(w).Text = "";
                    Ui.Finish(w);
                }, () => Internals.Call(options, "addNewRule"));

                Assert.Equal(new[] { "Forgotten attachment", "wblank|New rule 2" }, seen);
                Assert.Equal(new[] { ui.RuleWizard_msgRuleHaveNotChecking }, noCheck);
                Assert.Equal("With attachments<Condition id=\"80\" type=\"ctHaveAttachment\" not=\"0\" />", rule.InnerXml);
                Assert.Equal("1", rule.GetAttribute("enabled"));
                options.Dispose();
            }
        }

        /// <summary>
        /// No keeps the template and the change, so Cancel still has a change to ask about. Yes
        /// loads the other template and discards the change, so Cancel closes without asking.
        /// Either way the new rule is dropped and only 'Existing' remains.
        /// </summary>
        [Theory]
        [InlineData(DialogResult.No, "Forgotten attachment|True", 1)]
        [InlineData(DialogResult.Yes, "Large attachments|False", 0)]
        public void AnotherTemplateAfterChangesAsksBeforeDiscardingAndCancelDropsTheNewRule(DialogResult answer, string expected, int askedOnCancel)
        {
            using (new AddinFixture())
            {
                Ui.Options(false);
                frmOptionPage options = Ui.OptionPage(Existing);
                List<string> asked = null, cancelAsked = null;
                string result = null;
                Ui.Modal("frmRule", w =>
                {
                    XmlElement rule = Internals.Get<XmlElement>(w, "elementRule");
                    Ui.Next(w);
                    // Any change counts; here it is a tick on a condition the template does not
                    // hold.
                    Ui.Toggle(w, "ctNotSubjectEmpty", "trcolCheck");
                    Ui.Back(w);
                    TreeList tree = Internals.Get<TreeList>(w, "treeList");
                    // Focusing another template row is how a template is chosen. The second child
                    // of the first group is 'Large attachments', as the Yes row shows.
                    asked = Ui.Messages(answer, () => tree.FocusedNode = tree.Nodes[0].Nodes[1]);
                    result = Ui.Name(w).Text + "|" + (rule.SelectSingleNode("Condition[@type='ctNotSubjectEmpty']") != null);
                    cancelAsked = Ui.Messages(DialogResult.OK, () => Internals.Get<Button>(w, "buttonCancel").PerformClick());
                }, () => Internals.Call(options, "addNewRule"));
                Assert.Equal(new[] { ui.RuleWizard_msgDiscardData }, asked);
                Assert.Equal(expected, result);
                Assert.Equal(askedOnCancel, cancelAsked.Count);
                Assert.Equal(1, Internals.Get<XmlElement>(options, "elementRules").ChildNodes.Count);
                options.Dispose();
            }
        }

        [Fact]
        public void EditedRuleKeepsItsStateAndCancelUndoesChangesAfterAsking()
        {
            using (new AddinFixture())
            {
                Ui.Options(false);
                frmOptionPage options = Ui.OptionPage(Existing + "<MailRule guid='g2' enabled='0'>Off<Condition id='80' type='ctHaveAttachment' not='0'/></MailRule>");
                TreeList rules = Internals.Get<TreeList>(options, "treeViewRules");
                var captions = new List<string>();
                Ui.Modal("frmRule", w =>
                {
                    captions.Add(w.Text);
                    Ui.Next(w);
                    Ui.Toggle(w, "ctNotSubjectEmpty", "trcolNot");
                    Ui.Finish(w);
                }, () => Internals.Call(options, "showRuleEditor", rules.Nodes[0]));
                List<string> asked = null;
                Ui.Modal("frmRule", w =>
                {
                    Ui.Next(w);
                    Ui.Toggle(w, "ctHaveAttachment", "trcolNot");
                    // Cancel after a change asks whether to drop it. OK drops it, so the second
                    // rule's XML comes out unchanged.
                    asked = Ui.Messages(DialogResult.OK, () => Internals.Get<Button>(w, "buttonCancel").PerformClick());
                }, () => Internals.Call(options, "showRuleEditor", rules.Nodes[1]));

                // Editing shows three steps where a new rule shows four.
                Assert.Equal(new[] { "(Step 1 of 3)" }, Steps(captions));
                XmlNodeList saved = Internals.Get<XmlElement>(options, "elementRules").ChildNodes;
                // The edited rule keeps its enabled state; only its negation changed.
                Assert.Equal("1", ((XmlElement)saved[0]).GetAttribute("enabled"));
                Assert.Equal("Existing<Condition id=\"70\" type=\"ctNotSubjectEmpty\" not=\"1\" />", saved[0].InnerXml);
                Assert.Equal(new[] { ui.RuleWizard_msgRuleWasChanged }, asked);
                Assert.Equal("Off<Condition id=\"80\" type=\"ctHaveAttachment\" not=\"0\" />", saved[1].InnerXml);
                options.Dispose();
            }
        }
    }

    /// <summary>Reflection and modal-dialog helpers for the wizard and value-editor tests.</summary>
    internal static class Ui
    {
        /// <summary>
        /// Invokes a named handler with a null sender and EventArgs.Empty.
        /// </summary>
        public static void Handler(object o, string name)
        {
            Internals.Call(o, name, null, EventArgs.Empty);
        }

        /// <summary>Runs open, which shows a modal form of that type, and drives it with steps; a failing step closes it and is rethrown.</summary>
        public static void Modal(string formType, Action<Form> steps, Action open)
        {
            // steps runs inside the hook that answers the dialog while open() is still inside the
            // call that showed it. A failure is stored and the form closed with Abort so that
            // open() returns. The failure is then rethrown with the form type in the message.
            Exception failure = null;
            using (Dialogs d = Dialogs.Act(formType, f =>
            {
                try
                {
                    steps(f);
                    // Steps must end by closing the form; a form still at DialogResult.None counts
                    // as a failure.
                    if (f.DialogResult == DialogResult.None)
                        throw new InvalidOperationException("left open");
                }
                catch (Exception e)
                {
                    failure = e;
                    f.DialogResult = DialogResult.Abort;
                }
            }))
            {
                open();
                if (failure != null)
                    throw new InvalidOperationException(formType + ": " + failure.Message, failure);
                // Exactly one form of that type must have appeared.
                Assert.Equal(1, d.Answered);
            }
        }

        /// <summary>Answers every message box shown during act; returns their texts.</summary>
        public static List<string> Messages(DialogResult answer, Action act)
        {
            var texts = new List<string>();
            using (Dialogs.MessageBoxes(texts, answer))
                act();
            return texts;
        }

        public static void Options(bool checkFirst)
        {
            AppOptions.boCheckFirst = checkFirst;
            AppOptions.boShowPrefix = false;
            AppOptions.boEnableAnd4ValueList = true;
        }

        /// <summary>The rules list over a rules file holding the given MailRule elements.</summary>
        public static frmOptionPage OptionPage(string rules)
        {
            // The root element name is written literally here, while R.WriteRules takes it from a
            // blank rules list.
            File.WriteAllText(AppOptions.stRulesFileName,
                "<AbleBits.OutgoingEmailChecker-Outlook version='1.0'><MailRules>" + rules + "</MailRules></AbleBits.OutgoingEmailChecker-Outlook>");
            // The constructor is non-public, hence reflection. Unlike R.OpenList, this creates no
            // control.
            return (frmOptionPage)Activator.CreateInstance(typeof(frmOptionPage), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new ObdelixThreadInfo() }, null);
        }

        public static ObroVik.AddIns.Templates.OptionsTemplate Template(Form f)
        {
            return Internals.Get<ObroVik.AddIns.Templates.OptionsTemplate>(f, "dialogTemplate");
        }

        public static void Next(Form w)
        {
            Template(w).buttonOK.PerformClick();
        }

        public static void Finish(Form w)
        {
            // In the wizard the template's cancel button serves as Finish; the form's own
            // buttonCancel is the real cancel.
            Template(w).buttonCancel.PerformClick();
        }

        public static void Back(Form w)
        {
            Internals.Get<Button>(w, "buttonPrev").PerformClick();
        }

        public static Control Name(Form w)
        {
            return Internals.Get<Control>(w, "textBoxRuleName");
        }

        public static TreeListNode Row(Form w, string type)
        {
            // Only top-level rows are searched. A row's Tag is either an XmlElement for a
            // condition the rule holds or a ConditionDescr for one on offer. Both are matched by
            // type, and no match throws.
            foreach (TreeListNode node in Internals.Get<TreeList>(w, "treeList").Nodes)
            {
                XmlElement element = node.Tag as XmlElement;
                ConditionDescr descr = node.Tag as ConditionDescr;
                if ((element != null ? element.GetAttribute("type") : descr != null ? descr.Type : null) == type)
                    return node;
            }
            throw new InvalidOperationException("no row " + type);
        }

        /// <summary>A click on a check-box cell of the condition tree.</summary>
        public static void Toggle(Form w, string type, string column)
        {
            TreeList tree = Internals.Get<TreeList>(w, "treeList");
            TreeListNode node = Row(w, type);
            // The row is focused first, as a click would do, and then toggleCheck gets the row and
            // the column.
            tree.FocusedNode = node;
            Internals.Call(tree, "toggleCheck", node, Internals.Get<TreeListColumn>(w, column));
        }

        /// <summary>A click on the value link of a condition in the rule description.</summary>
        public static void Link(Form w, string key)
        {
            // The description label is found by its control name, such as 'ctRecipientTO1', and
            // passed as sender with null event args.
            Control label = Internals.Get<Control>(w, "ruleDescriptionScroll").Controls[key];
            Internals.Call(Internals.Get<object>(w, "ruleDetails"), "onLinkClicked", label, null);
        }

        [System.Runtime.InteropServices.DllImport("libX11")]
        private static extern int XSetInputFocus(IntPtr display, IntPtr window, int revertTo, IntPtr time);

        /// <summary>
        /// Makes the form Form.ActiveForm, as a click in it does on Windows: with no window manager
        /// under Xvfb, Mono takes the active window from the X input focus.
        /// </summary>
        public static void Activate(Form f)
        {
            Type x11 = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11");
            // Works only on Mono's X11 backend: elsewhere GetType returns null and the GetField
            // call throws.
            XSetInputFocus((IntPtr)x11.GetField("DisplayHandle", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null), f.Handle, 1, IntPtr.Zero);
        }

        /// <summary>Types each value in a list editor and clicks Add.</summary>
        public static void Add(Form d, params string[] values)
        {
            foreach (string value in values)
            {
                Internals.Get<Control>(d, "textBoxAddText").Text = value;
                Internals.Get<Button>(d, "buttonAdd").PerformClick();
            }
        }

        public static List<string> Items(Form d)
        {
            var items = new List<string>();
            foreach (object item in Internals.Get<ListBox>(d, "listBox").Items)
                items.Add(item.ToString());
            return items;
        }
    }
}

/*
 * Drives the add-in's value editors as modal dialogs and checks both what they show and what they
 * write back. Described builds a one-rule XML document and lets ViewRuleDetails render it into a
 * scrollable panel. It opens an editor by invoking the private link handler on the link control
 * named after the condition, and the editor's changes are then read back from the same XmlElement.
 * Other tests call ListEditDialog.Execute and InputBoxDialog.InputValue directly. Every test runs
 * inside an AddinFixture, and each dialog is driven by a callback passed to Ui.Modal together with
 * the action that opens it.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 10: the value editors, opened from the value links of a rule's description.
    /// </summary>
    public class ValueEditorTests
    {
        /// <summary>A rule holding the conditions, shown in a description whose links open the editors.</summary>
        private sealed class Described
        {
            /// <summary>
            /// The MailRule element the editors write into; Condition reads from it after each
            /// edit.
            /// </summary>
            public readonly XmlElement Rule;
            /// <summary>
            /// Receives the link controls built by ViewRuleDetails; Edit finds a link here by
            /// control name.
            /// </summary>
            private readonly XtraScrollableControl scroll = new XtraScrollableControl();
            private readonly ViewRuleDetails details;

            public Described(string conditions)
            {
                var doc = new XmlDocument();
                // MailRules holds only the MailRule element, so the document element's first child
                // is the rule itself; the text R inside it comes before the conditions.
                doc.LoadXml("<MailRules><MailRule guid='g' enabled='1'>R" + conditions + "</MailRule></MailRules>");
                this.Rule = (XmlElement)doc.DocumentElement.FirstChild;
                // Rendering has to happen in the constructor, before any Edit, because it creates
                // the link controls that Edit looks up by key.
                this.details = new ViewRuleDetails(this.scroll, false);
                this.details.RefreshRuleDetails(this.Rule, string.Empty, 96, 1f);
            }

            public void Edit(string formType, string key, System.Action<Form> steps)
            {
                // Internals.Call finds onLinkClicked by name and a count of two arguments; the
                // link control is passed as the sender and the event argument is null.
                Ui.Modal(formType, steps, () => Internals.Call(this.details, "onLinkClicked", this.scroll.Controls[key], null));
            }

            public string Condition(string type)
            {
                // Returns the first condition of that type as serialized XML, so the tests compare
                // attribute order and child values exactly, with attributes written in double
                // quotes.
                return ((XmlElement)this.Rule.SelectSingleNode("Condition[@type='" + type + "']")).OuterXml;
            }
        }

        [Fact]
        public void WordAndRecipientListsAddRemoveAndSwitchAnyAll()
        {
            using (new AddinFixture())
            {
                Ui.Options(false);
                // Two conditions: a word list already holding cat, and a To recipient condition
                // with no values yet.
                var rule = new Described("<Condition id='40' type='ctHaveWords' and='0' not='0'><Value>cat</Value></Condition>"
                    + "<Condition id='20' type='ctRecipientTO' prev='1' and='0' not='0' />");
                List<string> shown = null, warned = null;
                rule.Edit("ListEditDialog", "ctHaveWords", d =>
                {
                    // CAT matches the stored cat apart from case, and exactly one msgDuplicateText
                    // warning is expected; only dog joins the list.
                    warned = Ui.Messages(DialogResult.OK, () => Ui.Add(d, "dog", "CAT"));
                    // After the switch to And and the ticked scope box, the expected XML carries
                    // and="1" and linktype="ctEntireHaveWords".
                    Internals.Get<RadioButton>(d, "radioButtonAnd").PerformClick();
                    Internals.Get<CheckBox>(d, "checkBoxSearchScopeAll").Checked = true;
                    shown = Ui.Items(d);
                    Ui.Template(d).buttonOK.PerformClick();
                });
                Assert.Equal(new[] { messages.msgDuplicateText }, warned);
                Assert.Equal(new[] { "'cat' and ", "'dog'" }, shown);
                Assert.Equal("<Condition id=\"40\" type=\"ctHaveWords\" and=\"1\" not=\"0\" linktype=\"ctEntireHaveWords\"><Value>cat</Value><Value>dog</Value></Condition>",
                    rule.Condition("ctHaveWords"));

                rule.Edit("ListEditDialog", "ctRecipientTO1", d =>
                {
                    Ui.Modal("Form", names =>
                    {
                        ListBox book = (ListBox)names.Controls["lstAddressBook"];
                        // Picks the first and third address-book rows and carries them over with
                        // btnSelector1; after carl is added, removing index 1 drops the third
                        // row's entry, leaving ann and carl.
                        book.SetSelected(0, true);
                        book.SetSelected(2, true);
                        ((Button)names.Controls["btnSelector1"]).PerformClick();
                        ((Button)names.Controls["btnOK"]).PerformClick();
                    }, () =>
                    {
                        Ui.Activate(d);
                        Internals.Get<Button>(d, "buttonAddressBook").PerformClick();
                    });
                    Ui.Add(d, "carl@example.com");
                    Internals.Get<ListBox>(d, "listBox").SelectedIndex = 1;
                    Internals.Get<Button>(d, "buttonRemove").PerformClick();
                    shown = Ui.Items(d);
                    Ui.Template(d).buttonOK.PerformClick();
                });
                // The condition keeps and='0', so the join word shown is or.
                Assert.Equal(new[] { "'ann@contoso.example' or ", "'carl@example.com'" }, shown);
                Assert.Equal("<Condition id=\"20\" type=\"ctRecipientTO\" prev=\"1\" and=\"0\" not=\"0\"><Value>ann@contoso.example</Value><Value>carl@example.com</Value></Condition>",
                    rule.Condition("ctRecipientTO"));
            }
        }

        [Fact]
        public void AccountsPickerListsTheProfileAccountsAndWantsOne()
        {
            using (new AddinFixture())
            {
                var rule = new Described("<Condition id='15' type='ctAccount' not='0' />");
                List<string> rows = new List<string>(), warned = null;
                rule.Edit("SelectAccountsDialog", "ctAccount", d =>
                {
                    // Column 1 holds the account name and column 0 the check state, so each row
                    // reads as name|checked.
                    TreeList tree = Internals.Get<TreeList>(d, "tree");
                    foreach (TreeListNode node in tree.Nodes)
                        rows.Add(node.GetValue(1) + "|" + node.GetValue(0));
                    // Pressing OK with nothing checked is expected to warn with msgSelectAccount
                    // and leave the dialog open, so the second OK below still reaches it.
                    warned = Ui.Messages(DialogResult.OK, () => Ui.Template(d).buttonOK.PerformClick());
                    // Checks the second row, Home; the stored Value then carries its name and the
                    // number and miniuid asserted below.
                    tree.Nodes[1].SetValue(tree.Columns[0], true);
                    Ui.Template(d).buttonOK.PerformClick();
                });
                Assert.Equal(new[] { "Work (default)|False", "Home|False" }, rows);
                Assert.Equal(new[] { messages.msgSelectAccount }, warned);
                XmlElement value = (XmlElement)rule.Rule.SelectSingleNode("Condition/Value");
                Assert.Equal("Home", value.InnerText);
                Assert.Equal("00000002", value.GetAttribute("number"));
                Assert.Equal("00000002", value.GetAttribute("miniuid"));
            }
        }

        [Fact]
        public void SizeInputTakesOnlyAPositiveNumber()
        {
            using (new AddinFixture())
            {
                var rule = new Described("<Condition id='90' type='ctAttachmentsSizeLessThan' not='0' />");
                var states = new List<string>();
                rule.Edit("InputBoxDialog", "ctAttachmentsSizeLessThan", d =>
                {
                    Control box = Internals.Get<Control>(d, "textBoxValue");
                    Button ok = Ui.Template(d).buttonOK;
                    // Trace: empty text leaves OK disabled; 0 is not positive, so OK stays
                    // disabled; 1x2y5 reads back as 125 with the letters dropped, which enables
                    // OK.
                    foreach (string typed in new[] { "", "0", "1x2y5" })
                    {
                        box.Text = typed;
                        states.Add(box.Text + "|" + ok.Enabled);
                    }
                    ok.PerformClick();
                });
                Assert.Equal(new[] { "|False", "0|False", "125|True" }, states);
                // The accepted size is stored as the size attribute of the condition.
                Assert.Equal("125", ((XmlElement)rule.Rule.SelectSingleNode("Condition")).GetAttribute("size"));
            }
        }

        [Theory]
        [InlineData(false, 2, false, "'a' or |'b'", "a,b")]
        [InlineData(false, 0, true, "'b' and |'c'", "b,c")]
        [InlineData(true, 1, true, "'a' or |'c'", "a,c")]
        public void ListWrapsEveryItemButTheLastWithTheAnyAllWord(bool and, int remove, bool switchLogic, string shown, string output)
        {
            using (new AddinFixture())
            {
                Ui.Options(false);
                var result = new List<string>();
                // listAnd starts as the case's and value and is passed by ref, so after OK it
                // holds the dialog's final logic.
                bool listAnd = and, scope = false;
                string items = null;
                Ui.Modal("ListEditDialog", d =>
                {
                    // Trace of the second case: the list is a,b,c with or logic, removing index 0
                    // leaves b,c, and switching to And shows 'b' and |'c'; only the last item
                    // lacks the join word.
                    Internals.Get<ListBox>(d, "listBox").SelectedIndex = remove;
                    Internals.Get<Button>(d, "buttonRemove").PerformClick();
                    if (switchLogic)
                        Internals.Get<RadioButton>(d, and ? "radioButtonOr" : "radioButtonAnd").PerformClick();
                    items = string.Join("|", Ui.Items(d));
                    Ui.Template(d).buttonOK.PerformClick();
                }, () => Assert.True(ListEditDialog.Execute("Words", new List<string> { "a", "b", "c" }, result, true, false, ref listAnd, ref scope, true)));
                Assert.Equal(shown, items);
                Assert.Equal(output, string.Join(",", result));
                // Each switch flips the logic once, so the final value is and XOR switchLogic.
                Assert.Equal(and != switchLogic, listAnd);
            }
        }

        [Fact]
        public void ListRefusesToBeEmptiedAndCancelKeepsTheValues()
        {
            using (new AddinFixture())
            {
                var result = new List<string> { "kept" };
                bool listAnd = false, scope = false, confirmed = true;
                List<string> warned = null;
                Ui.Modal("ListEditDialog", d =>
                {
                    Internals.Get<ListBox>(d, "listBox").SelectedIndex = 0;
                    Internals.Get<Button>(d, "buttonRemove").PerformClick();
                    // OK on the emptied list warns with msgListEditDialog; Cancel then closes the
                    // dialog.
                    warned = Ui.Messages(DialogResult.OK, () => Ui.Template(d).buttonOK.PerformClick());
                    Ui.Template(d).buttonCancel.PerformClick();
                }, () => confirmed = ListEditDialog.Execute("Words", new List<string> { "a" }, result, true, false, ref listAnd, ref scope, true));
                Assert.Equal(new[] { messages.msgListEditDialog }, warned);
                // Cancel makes Execute return false and leaves result untouched, so it still holds
                // kept rather than the dialog's a.
                Assert.False(confirmed);
                Assert.Equal(new[] { "kept" }, result);
            }
        }

        [Theory]
        [InlineData(0, "|False")]
        [InlineData(-5, "|False")]
        [InlineData(250, "250|True")]
        public void SizeInputStartsFromAStoredPositiveSizeOnly(int stored, string shown)
        {
            using (new AddinFixture())
            {
                string state = null;
                int result = 0;
                Ui.Modal("InputBoxDialog", d =>
                {
                    // Reads the initial state before cancelling: a stored 0 or -5 leaves the box
                    // empty and OK disabled, while 250 is shown and enables OK.
                    state = Internals.Get<Control>(d, "textBoxValue").Text + "|" + Ui.Template(d).buttonOK.Enabled;
                    Ui.Template(d).buttonCancel.PerformClick();
                }, () => result = InputBoxDialog.InputValue(stored));
                Assert.Equal(shown, state);
                // Cancel makes InputValue return -1 whatever size was stored.
                Assert.Equal(-1, result);
            }
        }
    }
}

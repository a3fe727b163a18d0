/*
 * Checks that the rule preview shows one link label per displayed condition, with the condition's
 * values as the link, and that clicking a link opens that condition's value editor and writes the
 * answer back. Preview stores one enabled rule in the rules file. Render reloads that file and has
 * ViewRuleDetails fill a new scrollable control, so a second render shows what was saved. Labels
 * reads the controls back as text with the link marked, and Answer fills whichever editor the
 * click opened.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using ObroVik.AddIns.olOutgoingEmailChecker;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 12: the rule preview (ViewRuleDetails): one link label per shown condition, its link on
    /// the values, opening the condition's editor.
    /// </summary>
    public class RulePreviewTests
    {
        /// <summary>
        /// Six conditions give five expected labels. The one with event="replay" gets no label, and
        /// the last, which has no Value elements, links the words 'specific words'. The second
        /// shows how and="1" with not="1" reads: 'without all of', with its values joined by 'and'.
        /// </summary>
        private const string Conditions =
            "<Condition id=\"40\" type=\"ctHaveWords\" prev=\"1\" and=\"0\" not=\"0\"><Value>a</Value><Value>b</Value></Condition>" +
            "<Condition id=\"20\" type=\"ctRecipientTO\" prev=\"1\" and=\"1\" not=\"1\"><Value>x</Value><Value>y</Value></Condition>" +
            "<Condition id=\"90\" type=\"ctAttachmentsSizeLessThan\" not=\"0\" size=\"100\" />" +
            "<Condition id=\"15\" type=\"ctAccount\" not=\"1\"><Value profile=\"P\" number=\"1\" miniuid=\"0A1B2C3D\">Work</Value></Condition>" +
            "<Condition id=\"40\" type=\"ctHaveWords\" event=\"replay\"><Value>hidden</Value></Condition>" +
            "<Condition id=\"40\" type=\"ctHaveWords\" linktype=\"ctEntireHaveWords\" not=\"0\" />";

        [Fact]
        public void PreviewDescribesEachConditionWithItsValuesAsTheLink()
        {
            using (new AddinFixture())
            {
                // The expected texts are for boCheckFirst false; the click test leaves the option
                // at the fixture's value.
                AppOptions.boCheckFirst = false;
                XtraScrollableControl scroll = Preview(Conditions);
                Assert.Equal(new[]
                {
                    "Apply this rule to messages with [['a' or 'b']] in the subject or body",
                    "and without all of [['x' and 'y']] in the To field",
                    "Expect messages with attachments smaller than [[100]] KB",
                    "and not sent through the [['Work']] account",
                    "and with [[specific words]] in the subject or the entire thread",
                }, Labels(scroll));
            }
        }

        /// <summary>
        /// Rows three and four drop the and attribute but expect the same 'or' wording as rows one
        /// and two. A value list gains the typed value after its existing one, the size input
        /// replaces 100, and an account condition with no values shows only the ticked account.
        /// </summary>
        [Theory]
        [InlineData("<Condition id=\"40\" type=\"ctHaveWords\" and=\"0\" not=\"0\"><Value>a</Value></Condition>", "ListEditDialog", "b",
            "Expect messages with [['a' or 'b']] in the subject or body")]
        [InlineData("<Condition id=\"20\" type=\"ctRecipientTO\" and=\"0\" not=\"0\"><Value>x</Value></Condition>", "ListEditDialog", "y",
            "Expect messages with [['x' or 'y']] in the To field")]
        [InlineData("<Condition id=\"40\" type=\"ctHaveWords\" not=\"0\"><Value>a</Value></Condition>", "ListEditDialog", "b",
            "Expect messages with [['a' or 'b']] in the subject or body")]
        [InlineData("<Condition id=\"20\" type=\"ctRecipientTO\" not=\"0\"><Value>x</Value></Condition>", "ListEditDialog", "y",
            "Expect messages with [['x' or 'y']] in the To field")]
        [InlineData("<Condition id=\"90\" type=\"ctAttachmentsSizeLessThan\" not=\"0\" size=\"100\" />", "InputBoxDialog", "250",
            "Expect messages with attachments smaller than [[250]] KB")]
        [InlineData("<Condition id=\"15\" type=\"ctAccount\" not=\"0\" />", "SelectAccountsDialog", "Home",
            "Expect messages sent through the [['Home']] account")]
        public void LinkOpensTheValueEditorAndSavesItsAnswer(string condition, string dialog, string input, string shown)
        {
            using (new AddinFixture())
            {
                XtraScrollableControl scroll = Preview(condition);
                var link = (System.Windows.Forms.LinkLabel)scroll.Controls[0];
                // Answered must end at 1: the click opened exactly one editor of the expected
                // type.
                using (Dialogs editor = Dialogs.Act(dialog, f => Answer(f, input)))
                {
                    // Calls the protected OnLinkClicked by reflection, as a real click on the
                    // first link would.
                    Internals.Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
                    Assert.Equal(1, editor.Answered);
                }
                Assert.Equal(new[] { shown }, Labels(scroll));
                // A second Render reads the rules file again, so the new text must have been
                // saved, not only redrawn in place.
                Assert.Equal(new[] { shown }, Labels(Render()));
            }
        }

        /// <summary>A rule saved in the rules file, shown (Render) in a preview that saves its edits.</summary>
        private static XtraScrollableControl Preview(string conditions)
        {
            R.WriteRules(R.Rule("P", true, conditions));
            return Render();
        }

        private static XtraScrollableControl Render()
        {
            var doc = new XmlDocument();
            doc.Load(AppOptions.stRulesFileName);
            var scroll = new XtraScrollableControl { Width = 2000 };
            // Only the first MailRule in the file is shown, which is why Preview writes exactly
            // one rule.
            new ViewRuleDetails(scroll, true).RefreshRuleDetails((XmlElement)doc.SelectSingleNode("//MailRule"), string.Empty, 96, 1f);
            return scroll;
        }

        /// <summary>The labels top to bottom, the link part in [[ ]].</summary>
        private static string[] Labels(XtraScrollableControl scroll)
        {
            // The collection holds the labels bottom first, hence Reverse. The closing marker is
            // inserted before the opening one so that LinkArea.Start still points at the right
            // place. For 'and with specific words in…', Start 9 and Length 14 put ']]' at 23, then
            // '[[' at 9.
            return scroll.Controls.Cast<System.Windows.Forms.LinkLabel>().Reverse()
                .Select(l => l.Text.Insert(l.LinkArea.Start + l.LinkArea.Length, "]]").Insert(l.LinkArea.Start, "[[")).ToArray();
        }

        /// <summary>
        /// Each editor kind takes its input differently: the accounts tree gets a tick in its check
        /// column, the input box gets its text, and the list editor gets a typed value plus Add.
        /// All three then close through on_OkClick.
        /// </summary>
        private static void Answer(Form editor, string input)
        {
            if (editor is SelectAccountsDialog)
            {
                TreeList tree = Internals.Get<TreeList>(editor, "tree");
                // First throws when no account row starts with input, which fails the test from
                // inside the editor.
                tree.Nodes.First(n => n.GetValue(Internals.Get<TreeListColumn>(editor, "treeColumnAccount")).ToString().StartsWith(input))
                    .SetValue(Internals.Get<TreeListColumn>(editor, "treeColumnCheck"), true);
            }
            else if (editor is InputBoxDialog)
                Internals.Get<Control>(editor, "textBoxValue").Text = input;
            else
            {
                Internals.Get<Control>(editor, "textBoxAddText").Text = input;
                Internals.Call(editor, "onButtonAdd_Click", null, EventArgs.Empty);
            }
            Internals.Call(editor, "on_OkClick", null, EventArgs.Empty);
        }
    }
}

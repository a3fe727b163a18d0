using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.Common.OL;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using Tests.Support;
using Xunit;
using ReplyAction = ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction;

namespace Tests
{
    /// <summary>
    /// Jobs 4 and 5: the reply and reply-all warnings, from behind the licence check (the handlers
    /// return there), and the library events that join Outlook's reply and reply-all to them.
    /// </summary>
    public class ReplyWarningTests
    {
        /// <summary>
        /// Takes comma-separated names. A name other than Ann, Bob or Team throws
        /// KeyNotFoundException.
        /// </summary>
        private static MemoryMailItem received(AddinFixture outlook, string to)
        {
            var book = new Dictionary<string, MemoryAddressEntry> { { "Ann", outlook.Ann }, { "Bob", outlook.Bob }, { "Team", outlook.Team } };
            return outlook.Received("Plans", to.Split(',').Select(n => book[n]).ToArray());
        }

        /// <summary>
        /// button null: no question may come up. Show() offers reply all (OK) / reply (buttonAlternate)
        /// / cancel; ShowReplyAll() offers reply (OK) / reply all (buttonAlternate) / cancel.
        /// </summary>
        [Theory]
        [InlineData(false, true, "Ann", null, ReplyAction.raReply)]
        [InlineData(false, false, "Ann,Bob", null, ReplyAction.raReply)]
        [InlineData(false, true, "Ann,Bob", "buttonOK", ReplyAction.raReplyAll)]
        [InlineData(false, true, "Ann,Bob", "buttonAlternate", ReplyAction.raReply)]
        [InlineData(false, true, "Team", "buttonCancel", ReplyAction.raCancel)]
        [InlineData(true, true, "Ann", null, ReplyAction.raReplyAll)]
        [InlineData(true, false, "Ann,Bob", null, ReplyAction.raReplyAll)]
        [InlineData(true, true, "Ann,Bob", "buttonOK", ReplyAction.raReply)]
        [InlineData(true, true, "Team", "buttonAlternate", ReplyAction.raReplyAll)]
        [InlineData(true, true, "Ann,Bob", "buttonCancel", ReplyAction.raCancel)]
        public void TheQuestionComesUpOnlyForSeveralRecipientsAndEachAnswerMapsToItsAction(
            bool replyAll, bool warningOn, string to, string button, ReplyAction expected)
        {
            using (var outlook = new AddinFixture())
            {
                // Only the warning of the action asked about counts; the other is set the other way.
                AppOptions.boEnableReplyWarning = replyAll ? !warningOn : warningOn;
                AppOptions.boEnableReplyAllWarning = replyAll ? warningOn : !warningOn;
                // The Team cases expect the question, so a distribution list alone counts as
                // several recipients.
                MemoryMailItem item = received(outlook, to);
                // When no question is expected, a form that still comes up is cancelled. It is
                // then counted, so it fails the Answered check instead of blocking the run.
                using (Dialogs question = Dialogs.Act("ReplyAllMessageBoxForm",
                    f => ((Button)f.Controls.Find(button ?? "buttonCancel", true)[0]).PerformClick()))
                {
                    // The handlers are reached by reflection because the add-in's own handlers
                    // return at the licence check. The reply and reply-all handlers have
                    // differently shaped names.
                    object answer = Internals.Call(AddinManager.GetInstance(), replyAll ? "checkReplyAllAction" : "check4ReplyAction", item);
                    Assert.Equal(expected, answer);
                    // Answered counts the forms shown, so 0 proves that no question came up.
                    Assert.Equal(button == null ? 0 : 1, question.Answered);
                }
            }
        }

        [Theory]
        [InlineData("reply", "Ann Lee")]
        [InlineData("replyAll", "Ann Lee;Bob Stone")]
        public void TheAnswerOpensTheOtherResponseWithItsRecipients(string method, string recipients)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem item = received(outlook, "Ann,Bob");
                var opened = new List<MailItem>();
                // Collects every response that gets opened. Exactly one must open.
                outlook.App.Inspectors.NewInspector += inspector => opened.Add((MailItem)inspector.CurrentItem);

                // Reply addresses "Ann Lee" alone; reply all gives both recipients in the order
                // shown. Both take the "RE: " subject.
                Internals.Call(AddinManager.GetInstance(), method, item);

                MailItem response = Assert.Single(opened);
                Assert.Equal("RE: Plans", response.Subject);
                var names = new List<string>();
                for (int i = 1; i <= response.Recipients.Count; i++)
                    names.Add(response.Recipients[i].Name);
                Assert.Equal(recipients, string.Join(";", names));
            }
        }

        /// <summary>
        /// The add-in's own handlers return at the licence check; this test's handler stands where
        /// they would decide.
        /// </summary>
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, true)]
        public void AReplyOnTheSelectedItemRaisesItsEventAndCancelStopsIt(bool replyAll, bool cancel)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem item = received(outlook, "Ann,Bob");
                // The events are raised for a reply on the explorer's selected item, so the item
                // is selected first.
                outlook.App.ActiveExplorer().Select(item);
                var raised = new List<obdelixItemActionEventArgs>();
                var other = new List<obdelixItemActionEventArgs>();
                System.EventHandler<obdelixItemActionEventArgs> handler = (s, e) =>
                {
                    raised.Add(e);
                    e.Cancel = cancel;
                };
                if (replyAll)
                {
                    obdelixOutlookEvents.Instance.ProcessReplyAll += handler;
                    obdelixOutlookEvents.Instance.ProcessReply += (s, e) => other.Add(e);
                }
                else
                {
                    obdelixOutlookEvents.Instance.ProcessReply += handler;
                    obdelixOutlookEvents.Instance.ProcessReplyAll += (s, e) => other.Add(e);
                }

                // Only the matching event may be raised. Setting Cancel in its handler makes Reply
                // or ReplyAll return null.
                MailItem response = replyAll ? item.ReplyAll() : item.Reply();

                obdelixItemActionEventArgs args = Assert.Single(raised);
                Assert.Empty(other);
                Assert.Same(item, args.Item);
                Assert.Equal(item.EntryID, args.ItemEntryID);
                Assert.Equal(cancel, response == null);
            }
        }
    }
}

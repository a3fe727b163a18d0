using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.MSO;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 6: a forward opened from the explorer is marked; the send handler (behind the licence
    /// check, reached by reflection) drops the attachments flag after a passing check, and the
    /// forwarded condition reads the mark.
    /// </summary>
    public class ForwardMarkTests
    {
        /// <summary>
        /// With not "0" the forwarded condition passes: no results form comes up, the send goes
        /// ahead and the attachments flag is dropped. With not "1" it fails: the results form comes
        /// up, its Cancel cancels the send and the flag stays.
        /// </summary>
        [Theory]
        [InlineData(true, "0")]
        [InlineData(true, "1")]
        [InlineData(false, "0")]
        public void ForwardIsMarkedAndTheSendHandlerDropsTheAttachmentsFlag(bool withAttachment, string not)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem received = outlook.Received("Plans", outlook.Bob);
                if (withAttachment)
                    received.Attachments.Add("plan.pdf", 2000);
                outlook.App.ActiveExplorer().Select(received);
                MemoryMailItem forward = (MemoryMailItem)received.Forward();
                forward.Display(false);
                Assert.NotNull(forward.UserProperties.Find(Consts.IS_FORWARDED_PROP, null));
                Assert.Equal(withAttachment, forward.UserProperties.Find(Consts.FORWARD_ATTACHMENTS_FLAG, null) != null);

                // Opening the received message itself must not mark it. Only the forward carries
                // the mark.
                received.Display(false);
                Assert.Null(received.UserProperties.Find(Consts.IS_FORWARDED_PROP, null));

                SendCheck.Write(SendCheck.Rule(SendCheck.Cond("ctForwarded", "", "0", not)));
                var args = new OBDELIXOlItemSendEventArgs(forward, false);
                using (Dialogs results = Dialogs.Answer("frmCheckingResults", DialogResult.Cancel))
                {
                    // events_ItemSend is private and is called straight on the add-in instance.
                    // The class summary puts this handler behind the licence check.
                    typeof(AddinManager).GetMethod("events_ItemSend", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(AddinManager.GetInstance(), new object[] { outlook.App, args });
                    Assert.Equal(not == "1" ? 1 : 0, results.Answered);
                }
                Assert.Equal(not == "1", args.Cancel);
                Assert.Equal(withAttachment && not == "1", forward.UserProperties.Find(Consts.FORWARD_ATTACHMENTS_FLAG, null) != null);
                Assert.NotNull(forward.UserProperties.Find(Consts.IS_FORWARDED_PROP, null));
            }
        }
    }
}

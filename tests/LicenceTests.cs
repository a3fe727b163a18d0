using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 2: with no licence and no trial days the add-in shows the trial form and checks nothing.
    /// </summary>
    public class LicenceTests
    {
        [Fact]
        public void WithoutLicenceNothingIsInterceptedAndOptionsNeedTheTrialForm()
        {
            using (var outlook = new AddinFixture())
            {
                Assert.Equal(1, outlook.TrialFormsAtStartup);
                AppOptions.boEnableReplyWarning = true;
                MemoryMailItem received = outlook.Received("Plans", outlook.Ann, outlook.Bob);
                outlook.App.ActiveExplorer().Select(received);

                // The reply warning is on, yet no question may come up. Without a licence the
                // reply is not intercepted.
                using (Dialogs question = Dialogs.Answer("ReplyAllMessageBoxForm", DialogResult.Cancel))
                {
                    MailItem reply = received.Reply();
                    Assert.NotNull(reply);
                    Assert.Equal(0, question.Answered);
                }

                using (Dialogs trial = Dialogs.Answer("trialForm", DialogResult.Cancel))
                {
                    // The options page shows the trial form instead. Cancelling that form makes
                    // Execute return false.
                    Assert.False(frmOptionPage.Execute());
                    Assert.Equal(1, trial.Answered);
                }

                MemoryMailItem mail = outlook.App.CreateMailItem();
                mail.Subject = "";
                mail.Recipients.Add(outlook.Bob, OlMailRecipientType.olTo);
                // The empty subject would give checking results. Without a licence no results form
                // comes up and the mail lands in Sent Items.
                using (Dialogs results = Dialogs.Answer("frmCheckingResults", DialogResult.Cancel))
                {
                    mail.Send();
                    Assert.Equal(0, results.Answered);
                }
                Assert.Single(outlook.Session.SentItems.Items);
            }
        }
    }
}

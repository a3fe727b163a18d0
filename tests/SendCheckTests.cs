/*
 * Drives the add-in's send check end to end: each test writes a one-rule rules file built from XML
 * strings, hands an in-memory message to Mail2Send.Check4Rules and answers the checking-results
 * dialog from a timer. SendCheck.Run returns whether the message went, how many results dialogs
 * came up and the warning they showed. SendCheck.Holds turns that send-or-ask outcome back into a
 * yes/no for a single condition, so the theories on accounts, recipients, sent-on-behalf, words,
 * subject and attachments read as truth tables. The answering Dialogs object has to exist before
 * Check4Rules is called, because the results dialog is modal and blocks the test thread.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 3: the send check (Mail2Send.Check4Rules, behind the licence check) on in-memory
    /// messages and a rules file, and each family of condition types.
    /// </summary>
    public class SendCheckTests
    {
        /// <summary>
        /// The pre-condition (a non-empty subject) holds, but the main condition (an attachment)
        /// fails on this attachment-free message, so the results dialog must come up once.
        /// Check4Rules then returns whatever the dialog's answer chose.
        /// </summary>
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void BrokenRuleShowsItsErrorAndTheAnswerDecides(bool sendAnyway)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem mail = outlook.App.CreateMailItem();
                mail.Subject = "Plans";
                // The prev attribute reaches the XML through the type string, which gives
                // <Condition type="ctNotSubjectEmpty" prev="1" ...> and marks the first condition
                // as a pre-condition.
                SendCheck.Write(SendCheck.Rule(SendCheck.Cond("ctNotSubjectEmpty\" prev=\"1") + SendCheck.Cond("ctHaveAttachment")));
                int shown;
                string text;
                Assert.Equal(sendAnyway, SendCheck.Run(mail, sendAnyway, out shown, out text));
                Assert.Equal(1, shown);
                // The warning shown is expected to be the single-condition text from the
                // conditions resources.
                Assert.Equal(conditions.c80Condition4One, text);
            }
        }

        /// <summary>
        /// There are two ways a rule that would fail gets ignored. With enabled="0", a holding
        /// pre-condition does not matter. With the rule enabled, a pre-condition that needs an
        /// attachment fails on this message, so the failing main condition is never checked. In
        /// both cases the message goes and no dialog appears.
        /// </summary>
        [Theory]
        [InlineData("0", "ctNotSubjectEmpty\" prev=\"1")]
        [InlineData("1", "ctHaveAttachment\" prev=\"1")]
        public void DisabledRuleOrFailingPreConditionIsSkipped(string enabled, string pre)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem mail = outlook.App.CreateMailItem();
                mail.Subject = "Plans";
                SendCheck.Write(SendCheck.Rule(SendCheck.Cond(pre) + SendCheck.Cond("ctHaveAttachment"), enabled));
                int shown;
                string text;
                Assert.True(SendCheck.Run(mail, false, out shown, out text));
                Assert.Equal(0, shown);
            }
        }

        [Fact]
        public void MissingRulesFileWarnsAndSends()
        {
            using (var outlook = new AddinFixture())
            {
                // Without a rules file, Check4Rules is expected to warn through exactly one
                // message box and still let the message go.
                File.Delete(AppOptions.stRulesFileName);
                using (Dialogs warning = Dialogs.Answer("MessageBoxForm", DialogResult.OK))
                {
                    Assert.True(new Mail2Send(outlook.App.CreateMailItem()).Check4Rules());
                    Assert.Equal(1, warning.Answered);
                }
            }
        }

        /// <summary>
        /// The values are a comma list compared with the sending account's display name.
        /// "work,home" holds for the Home account, so case is ignored and any one value is enough;
        /// not="1" inverts each outcome.
        /// </summary>
        [Theory]
        [InlineData("Work", "Work", "0", true)]
        [InlineData("Home", "Work", "0", false)]
        [InlineData("Home", "work,home", "0", true)]
        [InlineData("Work", "Work", "1", false)]
        [InlineData("Home", "Work", "1", true)]
        public void AccountCondition(string account, string values, string not, bool holds)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem mail = outlook.App.CreateMailItem();
                // Only the account whose DisplayName equals the requested name is set; both names
                // used in the data exist in the fixture.
                foreach (MemoryAccount a in outlook.Session.Accounts)
                {
                    if (a.DisplayName == account)
                        mail.SendUsingAccount = a;
                }
                Assert.Equal(holds, SendCheck.Holds(mail, SendCheck.Cond("ctAccount", values, "0", not)));
            }
        }

        /// <summary>
        /// Truth table over Ann (contoso.example), Bob (fabrikam.example) and Team, a list holding
        /// both. Address values match as part of the address and only in their own field (Cc=Bob
        /// fails ctRecipientTO), and Team is expanded to its members. and="1" needs every value;
        /// and="" acts like "0". For domain names each To domain must be listed, so Ann;Bob against
        /// contoso.example fails. With not="1", To=Team against fabrikam.example also fails, so
        /// there not is not a plain inversion.
        /// </summary>
        [Theory]
        [InlineData("To=Ann", "ctRecipientTO", "ann@", "0", "0", true)]
        [InlineData("To=Ann", "ctRecipientTO", "bob@", "0", "0", false)]
        [InlineData("Cc=Bob", "ctRecipientTO", "bob@", "0", "0", false)]
        [InlineData("Cc=Bob", "ctRecipientCC", "bob@", "0", "0", true)]
        [InlineData("Bcc=Bob", "ctRecipientBCC", "fabrikam", "0", "0", true)]
        [InlineData("To=Team", "ctRecipientTO", "bob@", "0", "0", true)]
        [InlineData("To=Ann", "ctRecipientTO", "ann@,bob@", "1", "0", false)]
        [InlineData("To=Ann;To=Bob", "ctRecipientTO", "ann@,bob@", "1", "0", true)]
        [InlineData("To=Ann", "ctRecipientTO", "ann@,bob@", "", "0", true)]
        [InlineData("To=Ann", "ctRecipientTO", "ann@", "0", "1", false)]
        [InlineData("To=Bob", "ctRecipientTO", "ann@", "0", "1", true)]
        [InlineData("To=Ann", "ctRecipientTODomainName", "contoso.example", "0", "0", true)]
        [InlineData("To=Ann", "ctRecipientTODomainName", "ann", "0", "0", false)]
        [InlineData("To=Ann;To=Bob", "ctRecipientTODomainName", "contoso.example", "0", "0", false)]
        [InlineData("To=Ann;To=Bob", "ctRecipientTODomainName", "contoso.example,fabrikam.example", "0", "0", true)]
        [InlineData("To=Ann", "ctRecipientTODomainName", "contoso.example,fabrikam.example", "1", "0", false)]
        [InlineData("To=Ann;To=Bob", "ctRecipientTODomainName", "contoso.example,fabrikam.example", "1", "0", true)]
        [InlineData("To=Bob", "ctRecipientTODomainName", "contoso.example", "0", "1", true)]
        [InlineData("To=Ann;Cc=Bob", "ctRecipientTODomainName", "fabrikam.example", "0", "1", true)]
        [InlineData("To=Team", "ctRecipientTODomainName", "contoso.example,fabrikam.example", "0", "0", true)]
        [InlineData("To=Team", "ctRecipientTODomainName", "contoso.example,fabrikam.example", "1", "0", true)]
        [InlineData("To=Team", "ctRecipientTODomainName", "contoso.example", "0", "0", false)]
        [InlineData("To=Team", "ctRecipientTODomainName", "fabrikam.example", "0", "1", false)]
        public void RecipientConditions(string recipients, string type, string values, string and, string not, bool holds)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem mail = outlook.App.CreateMailItem();
                foreach (string r in recipients.Split(';'))
                {
                    // Each entry is Field=Name; "Cc=Bob" adds Bob as olCC. Any name other than Ann
                    // or Bob means Team, and any field other than To or Cc means Bcc.
                    string[] p = r.Split('=');
                    MemoryAddressEntry entry = p[1] == "Ann" ? outlook.Ann : p[1] == "Bob" ? outlook.Bob : outlook.Team;
                    mail.Recipients.Add(entry, p[0] == "To" ? OlMailRecipientType.olTo : p[0] == "Cc" ? OlMailRecipientType.olCC : OlMailRecipientType.olBCC);
                }
                Assert.Equal(holds, SendCheck.Holds(mail, SendCheck.Cond(type, values, and, not)));
            }
        }

        /// <summary>
        /// ctSentOnBehalfIsSet holds once an on-behalf sender is given. ctSentOnBehalf matches its
        /// values as parts of that sender, and any one value suffices ("chief,boss" holds). not="1"
        /// inverts both.
        /// </summary>
        [Theory]
        [InlineData("", "", "ctSentOnBehalfIsSet", "", "0", false)]
        [InlineData("Boss", "", "ctSentOnBehalfIsSet", "", "0", true)]
        [InlineData("", "", "ctSentOnBehalfIsSet", "", "1", true)]
        [InlineData("Boss", "boss@contoso.example", "ctSentOnBehalf", "boss@", "0", true)]
        [InlineData("Boss", "boss@contoso.example", "ctSentOnBehalf", "chief,boss", "0", true)]
        [InlineData("Boss", "boss@contoso.example", "ctSentOnBehalf", "chief", "0", false)]
        [InlineData("Boss", "boss@contoso.example", "ctSentOnBehalf", "boss", "1", false)]
        public void SentOnBehalfConditions(string name, string address, string type, string values, string not, bool holds)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem mail = outlook.App.CreateMailItem();
                mail.SentOnBehalfOfName = name;
                mail.SentOnBehalfOfEmailAddress = address;
                Assert.Equal(holds, SendCheck.Holds(mail, SendCheck.Cond(type, values, "0", not)));
            }
        }

        /// <summary>
        /// On a reply "RE: Quarterly report" whose new text is "Thanks, see the concatenated
        /// notes" above the quoted original ("Please find the invoice attached"). The subject and
        /// body types have no description, so they are checked as pre-conditions.
        /// </summary>
        [Theory]
        [InlineData("ctHaveWords", "notes", "0", "0", true)]
        [InlineData("ctHaveWords", "report", "0", "0", true)]
        [InlineData("ctHaveWords", "invoice", "0", "0", false)]
        [InlineData("ctHaveWords\" linktype=\"ctEntireHaveWords", "invoice", "0", "0", true)]
        [InlineData("ctHaveWords", "missing,notes", "0", "0", true)]
        [InlineData("ctHaveWords", "missing,notes", "1", "0", false)]
        [InlineData("ctHaveWords", "report,notes", "1", "0", true)]
        [InlineData("ctHaveWords", "cat", "0", "0", true)]
        [InlineData("ctHaveWords", "\"cat\"", "0", "0", false)]
        [InlineData("ctHaveWords", "\"notes\"", "0", "0", true)]
        [InlineData("ctHaveWords", "notes", "0", "1", false)]
        [InlineData("ctHaveWords", "missing", "0", "1", true)]
        [InlineData("ctHaveWords", "missing,notes", "0", "1", false)]
        [InlineData("ctHaveWords", "missing,notes", "1", "1", true)]
        [InlineData("ctHaveWordsSubject\" prev=\"1", "report", "0", "0", true)]
        [InlineData("ctHaveWordsSubject\" prev=\"1", "notes", "0", "0", false)]
        [InlineData("ctHaveWordsBody\" prev=\"1", "notes", "0", "0", true)]
        [InlineData("ctHaveWordsBody\" prev=\"1", "report", "0", "0", false)]
        public void WordConditions(string type, string values, string and, string not, bool holds)
        {
            // The new text precedes the quoted original, so "invoice" exists only in the quoted
            // part: plain ctHaveWords misses it, while linktype ctEntireHaveWords finds it.
            // "report" holds through the subject. "cat" holds as part of "concatenated", but a
            // quoted "cat" asks for a whole word and fails, whereas a quoted "notes" holds. Here
            // not simply inverts the and/any result.
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem received = outlook.Received("Quarterly report");
                received.Body = "Please find the invoice attached";
                outlook.App.ActiveExplorer().Select(received);
                MemoryMailItem reply = (MemoryMailItem)received.Reply();
                reply.Body = "Thanks, see the concatenated notes" + reply.Body;
                Assert.Equal(holds, SendCheck.Holds(reply, SendCheck.Cond(type, values, and, not)));
            }
        }

        /// <summary>Attachments are "name:bytes" with ":h" for hidden and ":o" for OLE.</summary>
        [Theory]
        [InlineData("Hi", "", "ctNotSubjectEmpty", "", "0", true)]
        [InlineData("", "", "ctNotSubjectEmpty", "", "0", false)]
        [InlineData("", "", "ctNotSubjectEmpty", "", "1", true)]
        [InlineData("Hi", "", "ctHaveAttachment", "", "0", false)]
        [InlineData("Hi", "a.pdf:10", "ctHaveAttachment", "", "0", true)]
        [InlineData("Hi", "logo.png:10:h", "ctHaveAttachment", "", "0", false)]
        [InlineData("Hi", "", "ctHaveAttachment", "", "1", true)]
        [InlineData("Hi", "a.pdf:1500,logo.png:1600:h", "ctAttachmentsSizeLessThan\" size=\"4", "", "0", true)]
        [InlineData("Hi", "a.pdf:1500,logo.png:1600:h", "ctAttachmentsSizeLessThan\" size=\"3", "", "0", false)]
        [InlineData("Hi", "a.pdf:1500,logo.png:1600:h", "ctAttachmentsSizeLessThan\" size=\"3", "", "1", true)]
        [InlineData("Hi", "report.pdf:10", "ctHaveAttachmentNames", "REPORT", "0", true)]
        [InlineData("Hi", "report.pdf:10", "ctHaveAttachmentNames", "invoice", "0", false)]
        [InlineData("Hi", "report.pdf:10:o,b.txt:5", "ctHaveAttachmentNames", "report", "0", false)]
        [InlineData("Hi", "report.pdf:10", "ctHaveAttachmentNames", "report", "1", false)]
        [InlineData("Hi", "report.pdf:10", "ctHaveAttachmentNames", "invoice", "1", true)]
        public void SubjectAndAttachmentConditions(string subject, string attachments, string type, string values, string not, bool holds)
        {
            using (var outlook = new AddinFixture())
            {
                MemoryMailItem mail = outlook.App.CreateMailItem();
                mail.Subject = subject;
                // RemoveEmptyEntries lets an empty string mean no attachments at all.
                foreach (string a in attachments.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = a.Split(':');
                    // Only the end of an entry is checked for :o or :h, so an entry carries at
                    // most one flag.
                    mail.Attachments.Add(p[0], int.Parse(p[1]), a.EndsWith(":o") ? OlAttachmentType.olOLE : OlAttachmentType.olByValue, a.EndsWith(":h"));
                }
                // A hidden attachment does not count for ctHaveAttachment, and an OLE attachment
                // named report.pdf is not matched by name. Names match without regard to case
                // ("REPORT"). The data expects a.pdf (1500) and hidden logo.png (1600) together to
                // pass size="4" and fail size="3".
                Assert.Equal(holds, SendCheck.Holds(mail, SendCheck.Cond(type, values, "0", not)));
            }
        }
    }

    /// <summary>
    /// Rules files and the send check with the checking-results dialog answered by its own buttons.
    /// </summary>
    internal static class SendCheck
    {
        /// <summary>A condition; type may carry further attributes (ctX" prev="1).</summary>
        public static string Cond(string type, string values = "", string and = "0", string not = "0")
        {
            // and and not are copied as given, so an empty and yields and="" in the XML.
            string xml = "<Condition type=\"" + type + "\" and=\"" + and + "\" not=\"" + not + "\">";
            // Values are split on commas with empty entries dropped, so "" writes no Value element
            // and "a,b" writes two. A value therefore cannot contain a comma itself.
            foreach (string v in values.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
                xml += "<Value>" + v + "</Value>";
            return xml + "</Condition>";
        }

        public static string Rule(string conditions, string enabled = "1")
        {
            // Each rule gets a fresh GUID, and the text Test rule sits inside MailRule ahead of
            // the conditions.
            return "<MailRule guid=\"" + System.Guid.NewGuid() + "\" enabled=\"" + enabled + "\">Test rule" + conditions + "</MailRule>";
        }

        public static void Write(string rules)
        {
            // The whole rules file is overwritten with a single MailRules list, replacing whatever
            // a previous Write left there.
            File.WriteAllText(AppOptions.stRulesFileName, "<Rules version=\"1.0\"><MailRules>" + rules + "</MailRules></Rules>");
        }

        /// <summary>Check4Rules; a results dialog is answered with "Send anyway" or "Don't send".</summary>
        public static bool Run(MailItem mail, bool sendAnyway, out int shown, out string text)
        {
            string shownText = null;
            // The timer must be running before Check4Rules, because the results dialog is modal.
            // The action fires while the dialog's message loop is running.
            using (Dialogs results = Dialogs.Act("frmCheckingResults", f =>
            {
                var form = (frmCheckingResults)f;
                // memoEditWarning is private, so its text is read by reflection before the click
                // closes the form; without that field this line would throw. "Send anyway" clicks
                // the template's Cancel button and "Don't send" its OK button, and the first test
                // expects Check4Rules to return true after Cancel.
                shownText = ((Control)typeof(frmCheckingResults).GetField("memoEditWarning", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Text;
                (sendAnyway ? form.dialogTemplate.buttonCancel : form.dialogTemplate.buttonOK).PerformClick();
            }))
            {
                bool sent = new Mail2Send(mail).Check4Rules();
                // Without repeat, Dialogs stops after the first form it handles, so shown is 0 or
                // 1.
                shown = results.Answered;
                // shownText stays null when no dialog came up.
                text = shownText;
                return sent;
            }
        }

        /// <summary>
        /// Whether the condition holds: a main condition holds when the message goes without a
        /// dialog; a pre-condition when it lets a failing check (not forwarded) bring the dialog.
        /// </summary>
        public static bool Holds(MailItem mail, string condition)
        {
            // Any "prev=" marks a pre-condition. It is then paired with a ctForwarded main
            // condition, which fails on these unforwarded messages, so the dialog comes up exactly
            // when the pre-condition lets the rule run.
            bool prev = condition.Contains("prev=");
            Write(Rule(prev ? condition + Cond("ctForwarded") : condition));
            int shown;
            string text;
            bool sent = Run(mail, false, out shown, out text);
            // A held-back message must always come with one dialog, and a sent one with none.
            Assert.Equal(sent ? 0 : 1, shown);
            // XOR flips the result for pre-conditions. A main condition holds when the message was
            // sent (true ^ false); a pre-condition holds when it was held back (false ^ true).
            return sent ^ prev;
        }
    }
}

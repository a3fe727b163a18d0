using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.olOutgoingEmailChecker;
using Xunit;

namespace Tests.Support
{
    /// <summary>
    /// The add-in as Outlook loads it: an in-memory Outlook with two accounts and an address book
    /// holding a distribution list, and the AddinModule connected to it (host version 15). The trial
    /// form the licence stand-in brings up at startup is closed here.
    /// </summary>
    public sealed class AddinFixture : IDisposable
    {
        public MemoryApplication App { get; }
        public MemoryNameSpace Session { get { return this.App.Session; } }
        public AddinModule Module { get; }
        public MemoryAddressEntry Ann { get; }
        public MemoryAddressEntry Bob { get; }
        public MemoryAddressEntry Team { get; }
        /// <summary>How many trial forms came up while the add-in started.</summary>
        public int TrialFormsAtStartup { get; }

        public AddinFixture()
        {
            this.App = new MemoryApplication();
            this.Session.AddAccount("Work", "me@contoso.example");
            this.Session.AddAccount("Home", "me@home.example");
            MemoryAddressList gal = this.Session.AddressLists[1];
            this.Ann = new MemoryAddressEntry("Ann Lee", "SMTP", "ann@contoso.example");
            this.Bob = new MemoryAddressEntry("Bob Stone", "SMTP", "bob@fabrikam.example");
            this.Team = new MemoryAddressEntry("Team", "SMTP", "team@contoso.example", null, OlDisplayType.olDistList);
            this.Team.AddMember(this.Ann);
            this.Team.AddMember(this.Bob);
            gal.Add(this.Ann);
            gal.Add(this.Bob);
            gal.Add(this.Team);
            this.Module = new AddinModule();
            using (Dialogs trial = Dialogs.Answer("trialForm", DialogResult.Cancel))
            {
                this.Module.Connect(this.App, 15, "Outlook");
                this.TrialFormsAtStartup = trial.Answered;
            }
        }

        /// <summary>A received message in the Inbox, from Ann to the given recipients.</summary>
        public MemoryMailItem Received(string subject, params MemoryAddressEntry[] to)
        {
            MemoryMailItem item = this.App.CreateMailItem();
            item.Subject = subject;
            item.Body = "Hello";
            item.SenderName = "Ann Lee";
            item.SenderEmailAddress = "ann@contoso.example";
            item.ReceivedTime = new DateTime(2026, 12, 1, 10, 30, 0);
            foreach (MemoryAddressEntry entry in to)
                item.Recipients.Add(entry, OlMailRecipientType.olTo);
            this.Session.Inbox.Add(item);
            return item;
        }

        public void Dispose()
        {
            using (Dialogs.Answer("trialForm", DialogResult.Cancel))
                this.Module.Disconnect();
        }
    }

    /// <summary>
    /// Answers a modal dialog from the test thread: a Windows Forms timer, which ticks inside the
    /// dialog's own message loop, finds the first open form of the given type name and runs the
    /// action on it (by default it sets the form's DialogResult). Dispose stops it.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        private readonly Timer timer = new Timer { Interval = 50 };
        public int Answered { get; private set; }
        public string LastText { get; private set; }

        private Dialogs(string formTypeName, Action<Form> action, bool repeat)
        {
            this.timer.Tick += (s, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms)
                {
                    if (form.GetType().Name != formTypeName || !form.Visible)
                        continue;
                    if (!repeat)
                        this.timer.Stop();
                    this.Answered++;
                    this.LastText = form.Text;
                    action(form);
                    return;
                }
            };
            this.timer.Start();
        }

        public static Dialogs Answer(string formTypeName, DialogResult result, bool repeat = false)
        {
            return new Dialogs(formTypeName, f => f.DialogResult = result, repeat);
        }

        public static Dialogs Act(string formTypeName, Action<Form> action, bool repeat = false)
        {
            return new Dialogs(formTypeName, action, repeat);
        }

        /// <summary>Answers every message box, recording its text; the answers are used in turn, the last one repeated.</summary>
        public static Dialogs MessageBoxes(System.Collections.Generic.List<string> texts, params DialogResult[] answers)
        {
            return Act("MessageBoxForm", f =>
            {
                texts.Add(Internals.Get<string>(f, "msgbox_text"));
                f.DialogResult = answers[Math.Min(texts.Count, answers.Length) - 1];
            }, true);
        }

        public void Dispose()
        {
            this.timer.Stop();
            this.timer.Dispose();
        }
    }
}

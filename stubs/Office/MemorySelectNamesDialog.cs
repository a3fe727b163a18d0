// Stand-in for the Outlook select-names dialog (SelectNamesDialog of the Outlook object model),
// which the code reaches by name only: a small Windows Forms picker over the address book with up
// to three recipient selectors.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// Shows the pick as a Windows Forms dialog with fixed control names, where Outlook shows its
    /// own address book window. Display lists the entries of one address list, puts each preset
    /// recipient into the selector its Type names after resolving it, and on OK rebuilds Recipients
    /// from the selectors, setting Type to the selector's 1-based index. A Choice compares equal by
    /// entry reference, or by name when it has no entry, so adding the same entry to a selector
    /// twice has no effect.
    /// </summary>
    public class MemorySelectNamesDialog
    {
        private readonly MemoryNameSpace session;

        internal MemorySelectNamesDialog(MemoryNameSpace session)
        {
            this.session = session;
            this.Caption = "Select Names";
            this.ToLabel = "To ->";
            this.CcLabel = "Cc ->";
            this.BccLabel = "Bcc ->";
            this.NumberOfRecipientSelectors = 3;
            this.Recipients = new MemoryRecipients(session, null);
        }

        public string Caption { get; set; }

        public string ToLabel { get; set; }

        public string CcLabel { get; set; }

        public string BccLabel { get; set; }

        /// <summary>
        /// How many selectors (0 to 3) the dialog shows.
        /// </summary>
        public int NumberOfRecipientSelectors { get; set; }

        /// <summary>
        /// The list shown; the session's first list when not set.
        /// </summary>
        public AddressList InitialAddressList { get; set; }

        /// <summary>
        /// Before Display, the recipients shown in the selectors; after OK, the chosen ones. Type is
        /// the 1-based selector index.
        /// </summary>
        public MemoryRecipients Recipients { get; private set; }

        /// <summary>
        /// Shows the dialog modally; true on OK. The form is named "SelectNamesDialog", its controls
        /// "lstAddressBook", "btnSelector1".."btnSelector3", "lstSelector1".."lstSelector3", "btnOK"
        /// and "btnCancel". A double click on an address-book entry adds it to the first selector, a
        /// double click on a chosen one removes it.
        /// </summary>
        public bool Display()
        {
            MemoryAddressList list = this.InitialAddressList as MemoryAddressList ?? this.session.AddressLists[1];
            int count = Math.Max(0, Math.Min(3, this.NumberOfRecipientSelectors));
            string[] labels = new string[] { this.ToLabel, this.CcLabel, this.BccLabel };

            using (Form form = new Form())
            {
                form.Name = "SelectNamesDialog";
                form.Text = this.Caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(560, 360);

                ListBox entries = new ListBox();
                entries.Name = "lstAddressBook";
                entries.SelectionMode = SelectionMode.MultiExtended;
                entries.Bounds = new Rectangle(10, 10, 260, 300);
                for (int i = 1; i <= list.AddressEntries.Count; i++)
                    entries.Items.Add(new Choice(list.AddressEntries[i], null));
                form.Controls.Add(entries);

                ListBox[] selectors = new ListBox[count];
                for (int i = 0; i < count; i++)
                {
                    ListBox selector = new ListBox();
                    selector.Name = "lstSelector" + (i + 1).ToString();
                    selector.Bounds = new Rectangle(370, 10 + i * 100, 180, 90);
                    selector.DoubleClick += delegate
                    {
                        if (selector.SelectedIndex >= 0)
                            selector.Items.RemoveAt(selector.SelectedIndex);
                    };
                    selectors[i] = selector;

                    Button button = new Button();
                    button.Name = "btnSelector" + (i + 1).ToString();
                    button.Text = labels[i];
                    button.Bounds = new Rectangle(280, 10 + i * 100, 80, 24);
                    button.Click += delegate { AddChoices(entries, selector); };

                    form.Controls.Add(button);
                    form.Controls.Add(selector);
                }
                if (count > 0)
                    entries.DoubleClick += delegate { AddChoices(entries, selectors[0]); };

                for (int i = 1; i <= this.Recipients.Count; i++)
                {
                    MemoryRecipient recipient = (MemoryRecipient)this.Recipients[i];
                    recipient.Resolve();
                    if (recipient.Type >= 1 && recipient.Type <= count)
                        selectors[recipient.Type - 1].Items.Add(new Choice(recipient.Entry, recipient.Name));
                }

                Button ok = new Button();
                ok.Name = "btnOK";
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.Bounds = new Rectangle(390, 325, 75, 24);
                Button cancel = new Button();
                cancel.Name = "btnCancel";
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.Bounds = new Rectangle(475, 325, 75, 24);
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                if (form.ShowDialog() != DialogResult.OK)
                    return false;

                this.Recipients.Clear();
                for (int i = 0; i < count; i++)
                {
                    foreach (Choice choice in selectors[i].Items)
                    {
                        if (choice.Entry != null)
                            this.Recipients.Add(choice.Entry, (OlMailRecipientType)(i + 1));
                        else
                            this.Recipients.Add(choice.Name).Type = i + 1;
                    }
                }
                return true;
            }
        }

        private static void AddChoices(ListBox entries, ListBox selector)
        {
            foreach (Choice choice in entries.SelectedItems)
            {
                if (!selector.Items.Contains(choice))
                    selector.Items.Add(choice);
            }
        }

        /// <summary>
        /// A line of a list: an address-book entry, or the name of an unresolved recipient.
        /// </summary>
        private class Choice
        {
            public Choice(MemoryAddressEntry entry, string name)
            {
                this.Entry = entry;
                this.Name = name;
            }

            public MemoryAddressEntry Entry { get; private set; }

            public string Name { get; private set; }

            public override bool Equals(object obj)
            {
                Choice other = obj as Choice;
                return other != null && (this.Entry != null ? this.Entry == other.Entry : other.Entry == null && this.Name == other.Name);
            }

            public override int GetHashCode()
            {
                return this.Entry != null ? this.Entry.GetHashCode() : (this.Name ?? string.Empty).GetHashCode();
            }

            public override string ToString()
            {
                if (this.Entry == null)
                    return this.Name;
                string address = this.Entry.SmtpAddress ?? this.Entry.Address;
                return string.IsNullOrEmpty(address) ? this.Entry.Name : this.Entry.Name + " <" + address + ">";
            }
        }
    }
}

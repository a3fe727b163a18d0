// Stands in for Outlook's inspector window: the window of one mail item, shown for each inspector
// Outlook opens. A message not yet sent is edited here (account, To, Cc, Bcc, subject, body,
// attachments) and sent; a received or sent message is only read. The window closes when its
// inspector closes (a sent message closes it); closing the window closes the item, which may ask
// to save it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal class InspectorForm : Form
    {
        private readonly MemoryApplication application;
        private readonly MemoryInspector inspector;
        private readonly MemoryMailItem item;
        private readonly bool editable;
        private ComboBox accountBox;
        private TextBox toBox;
        private TextBox ccBox;
        private TextBox bccBox;
        private TextBox subjectBox;
        private ListBox attachmentList;
        private TextBox bodyBox;
        private bool inspectorClosed;
        private bool closingItem;

        public InspectorForm(MemoryApplication application, MemoryInspector inspector)
        {
            this.application = application;
            this.inspector = inspector;
            this.item = (MemoryMailItem)inspector.CurrentItem;
            this.editable = !this.item.Sent && this.item.Folder != application.Session.Inbox;
            this.InitializeComponent();
            this.LoadFields();
            this.inspector.Handle = this.Handle;
            this.inspector.Closed += this.inspector_Closed;
        }

        internal static string AttachmentNames(MemoryMailItem item)
        {
            List<string> names = new List<string>();
            for (int i = 1; i <= item.Attachments.Count; i++)
                names.Add(Describe(item.Attachments[i]));
            return string.Join("; ", names.ToArray());
        }

        private static string Describe(MemoryAttachment attachment)
        {
            return attachment.FileName + " (" + Math.Max(1, attachment.Size / 1024) + " KB)";
        }

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (!this.inspectorClosed)
                this.inspector.Activate();
        }

        /// <summary>
        /// Closing the window closes the item (olPromptForSave); the window stays if the item stays
        /// open.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!this.inspectorClosed)
            {
                this.closingItem = true;
                try
                {
                    if (this.editable)
                        this.ApplyFields();
                    this.item.Close(OlInspectorClose.olPromptForSave);
                    e.Cancel = !this.inspectorClosed;
                }
                catch (System.Exception exc)
                {
                    HostSession.Log("Close", exc);
                }
                finally
                {
                    this.closingItem = false;
                }
            }
            base.OnFormClosing(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            this.inspector.Closed -= this.inspector_Closed;
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            this.ClientSize = new Size(720, 560);
            this.StartPosition = FormStartPosition.WindowsDefaultLocation;

            ToolStrip tools = new ToolStrip();
            tools.GripStyle = ToolStripGripStyle.Hidden;
            tools.Visible = this.editable;
            if (this.editable)
            {
                tools.Items.Add(new ToolStripButton("Send", null, this.send_Click));
                tools.Items.Add(new ToolStripSeparator());
                tools.Items.Add(new ToolStripButton("Attach File...", null, this.attach_Click));
            }

            TableLayoutPanel header = new TableLayoutPanel();
            header.Dock = DockStyle.Top;
            header.ColumnCount = 2;
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 80));
            header.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            this.accountBox = new ComboBox();
            this.accountBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.accountBox.Enabled = this.editable;
            this.accountBox.Dock = DockStyle.Fill;
            this.toBox = this.CreateField();
            this.ccBox = this.CreateField();
            this.bccBox = this.CreateField();
            this.subjectBox = this.CreateField();
            this.attachmentList = new ListBox();
            this.attachmentList.Height = 48;
            this.attachmentList.Dock = DockStyle.Fill;
            AddRow(header, "From", this.accountBox);
            AddRow(header, "To", this.toBox);
            AddRow(header, "Cc", this.ccBox);
            AddRow(header, "Bcc", this.bccBox);
            AddRow(header, "Subject", this.subjectBox);
            AddRow(header, "Attached", this.attachmentList);
            header.Height = 6 * 28 + 30;

            this.bodyBox = new TextBox();
            this.bodyBox.Multiline = true;
            this.bodyBox.AcceptsReturn = true;
            this.bodyBox.ScrollBars = ScrollBars.Vertical;
            this.bodyBox.ReadOnly = !this.editable;
            this.bodyBox.Dock = DockStyle.Fill;

            this.Controls.Add(this.bodyBox);
            this.Controls.Add(header);
            this.Controls.Add(tools);
            this.ActiveControl = this.editable ? (Control)this.toBox : this.bodyBox;
        }

        private TextBox CreateField()
        {
            TextBox box = new TextBox();
            box.Dock = DockStyle.Fill;
            box.ReadOnly = !this.editable;
            return box;
        }

        private static void AddRow(TableLayoutPanel header, string caption, Control field)
        {
            Label label = new Label();
            label.Text = caption;
            label.TextAlign = ContentAlignment.MiddleLeft;
            label.Dock = DockStyle.Fill;
            header.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            header.Controls.Add(label);
            header.Controls.Add(field);
        }

        /// <summary>
        /// Shows the item as it is now.
        /// </summary>
        private void LoadFields()
        {
            this.SetTitle();
            // A message being written is sent from one of the accounts; one that was received or
            // sent shows its sender.
            this.accountBox.Items.Clear();
            if (this.editable)
            {
                foreach (MemoryAccount account in this.application.Session.Accounts)
                    this.accountBox.Items.Add(account.DisplayName + " <" + account.SmtpAddress + ">");
                this.accountBox.SelectedIndex = this.application.Session.Accounts.IndexOf(this.item.SendUsingAccount);
            }
            else
            {
                this.accountBox.Items.Add(this.item.SenderName + " <" + this.item.SenderEmailAddress + ">");
                this.accountBox.SelectedIndex = 0;
            }
            this.toBox.Text = ExplorerForm.Names(this.item, OlMailRecipientType.olTo);
            this.ccBox.Text = ExplorerForm.Names(this.item, OlMailRecipientType.olCC);
            this.bccBox.Text = ExplorerForm.Names(this.item, OlMailRecipientType.olBCC);
            this.subjectBox.Text = this.item.Subject;
            this.bodyBox.Text = this.item.Body;
            this.bodyBox.Select(0, 0);
            this.LoadAttachments();
        }

        private void LoadAttachments()
        {
            this.attachmentList.Items.Clear();
            for (int i = 1; i <= this.item.Attachments.Count; i++)
                this.attachmentList.Items.Add(Describe(this.item.Attachments[i]));
        }

        private void SetTitle()
        {
            this.Text = (this.item.Subject.Length > 0 ? this.item.Subject : "Untitled") + " - Message";
        }

        /// <summary>
        /// Writes what was changed in the window into the item. A name typed into To, Cc or Bcc is
        /// resolved against the address book as Outlook does, and added as a recipient of that kind;
        /// a name that does not resolve is not added. The Outlook stand-in cannot take a recipient
        /// off an item, so a name deleted here stays on it. Returns what could not be applied.
        /// </summary>
        private List<string> ApplyFields()
        {
            MemoryAccount account = this.accountBox.SelectedIndex < 0 ? null : this.application.Session.Accounts[this.accountBox.SelectedIndex];
            if (account != null && account != this.item.SendUsingAccount)
                this.item.SendUsingAccount = account;
            if (this.subjectBox.Text != this.item.Subject)
            {
                this.item.Subject = this.subjectBox.Text;
                this.SetTitle();
            }
            if (this.bodyBox.Text.Replace("\r\n", "\n") != this.item.Body.Replace("\r\n", "\n"))
                this.item.Body = this.bodyBox.Text;
            List<string> problems = new List<string>();
            this.ApplyRecipients(this.toBox, OlMailRecipientType.olTo, problems);
            this.ApplyRecipients(this.ccBox, OlMailRecipientType.olCC, problems);
            this.ApplyRecipients(this.bccBox, OlMailRecipientType.olBCC, problems);
            return problems;
        }

        /// <summary>
        /// Afterwards the box shows the item's recipients of that kind and the names that did not
        /// resolve.
        /// </summary>
        private void ApplyRecipients(TextBox box, OlMailRecipientType type, List<string> problems)
        {
            List<string> typed = new List<string>();
            foreach (string part in box.Text.Split(';', ','))
            {
                if (part.Trim().Length > 0)
                    typed.Add(part.Trim());
            }
            for (int i = this.item.Recipients.Count; i >= 1; i--)
            {
                Recipient recipient = this.item.Recipients[i];
                if (recipient.Type != (int)type)
                    continue;
                int at = typed.FindIndex(delegate(string name)
                {
                    return string.Equals(name, recipient.Name, StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(name, recipient.Address, StringComparison.OrdinalIgnoreCase);
                });
                if (at >= 0)
                    typed.RemoveAt(at);
                else
                    this.item.Recipients.Remove(i);
            }
            List<string> unresolved = new List<string>();
            foreach (string name in typed)
            {
                Recipient check = this.application.Session.GetSelectNamesDialog().Recipients.Add(name);
                if (check.Resolve())
                {
                    this.item.Recipients.Add((MemoryAddressEntry)check.AddressEntry, type);
                    continue;
                }
                unresolved.Add(name);
                problems.Add(name + ": Outlook does not recognize this name.");
            }
            string names = ExplorerForm.Names(this.item, type);
            if (unresolved.Count > 0)
                names += (names.Length > 0 ? "; " : string.Empty) + string.Join("; ", unresolved.ToArray());
            box.Text = names;
        }

        /// <summary>
        /// Send raises ItemSend; a cancelled send leaves the item here, unsent, and the window open.
        /// </summary>
        private void send_Click(object sender, EventArgs e)
        {
            HostSession.Run("Send", delegate
            {
                List<string> problems = this.ApplyFields();
                if (problems.Count > 0)
                {
                    MessageBox.Show(this, string.Join("\r\n", problems.ToArray()), "Microsoft Outlook", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                try
                {
                    this.item.Send();
                }
                catch (COMException exc)
                {
                    MessageBox.Show(this, exc.Message, "Microsoft Outlook", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                if (!this.item.Sent)
                    this.LoadFields();
            });
        }

        private void attach_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Insert File";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                FileInfo file = new FileInfo(dialog.FileName);
                HostSession.Run("Attach File", delegate
                {
                    this.item.Attachments.Add(file.Name, (int)Math.Min(file.Length, int.MaxValue));
                    this.LoadAttachments();
                });
            }
        }

        private void inspector_Closed(object sender, EventArgs e)
        {
            this.inspectorClosed = true;
            if (!this.closingItem)
                this.Close();
        }
    }
}

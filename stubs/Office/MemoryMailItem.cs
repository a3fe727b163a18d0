// Stand-in for a mail item of the Outlook object model and its parts: recipients, attachments,
// user properties and the property accessor. Replying, forwarding, displaying, sending and closing
// do what a mail client does, and tell the item's and the application's listeners first.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public class MemoryMailItem : MailItem
    {
        private readonly MemoryApplication application;
        private readonly MemoryRecipients recipients;
        private readonly MemoryAttachments attachments;
        private readonly MemoryUserProperties userProperties;
        private readonly MemoryPropertyAccessor propertyAccessor;
        private MemoryInspector inspector;
        private string subject = string.Empty;
        private string body = string.Empty;
        private string senderName;
        private string senderEmailAddress;
        private string sentOnBehalfOfName = string.Empty;
        private string sentOnBehalfOfEmailAddress = string.Empty;
        private MemoryAccount sendUsingAccount;
        private DateTime receivedTime;

        private ItemEvents_10_ReplyEventHandler replyHandlers;
        private ItemEvents_10_ReplyAllEventHandler replyAllHandlers;
        private ItemEvents_10_ForwardEventHandler forwardHandlers;
        private ItemEvents_10_OpenEventHandler openHandlers;
        private ItemEvents_10_SendEventHandler sendHandlers;
        private ItemEvents_10_CloseEventHandler closeHandlers;

        internal MemoryMailItem(MemoryApplication application, MemoryAccount account)
        {
            this.application = application;
            this.EntryID = MemoryNameSpace.NewEntryID();
            this.recipients = new MemoryRecipients(application.Session, this);
            this.attachments = new MemoryAttachments(this);
            this.userProperties = new MemoryUserProperties(this);
            this.sendUsingAccount = account;
            if (account != null)
            {
                this.senderName = account.DisplayName;
                this.senderEmailAddress = account.SmtpAddress;
            }
            this.receivedTime = DateTime.Now;
            this.propertyAccessor = new MemoryPropertyAccessor(new Dictionary<string, Func<object>>
            {
                { "0x0065001E", delegate { return this.SentOnBehalfOfEmailAddress ?? string.Empty; } },
                { "0x0042001F", delegate { return this.SentOnBehalfOfName ?? string.Empty; } },
                { "0x0E28001E", delegate { return this.SendUsingAccount != null ? this.SendUsingAccount.AccountString : string.Empty; } }
            });
            application.Session.Register(this);
        }

        event ItemEvents_10_ReplyEventHandler ItemEvents_10_Event.Reply
        {
            add { this.replyHandlers += value; }
            remove { this.replyHandlers -= value; }
        }

        event ItemEvents_10_ReplyAllEventHandler ItemEvents_10_Event.ReplyAll
        {
            add { this.replyAllHandlers += value; }
            remove { this.replyAllHandlers -= value; }
        }

        event ItemEvents_10_ForwardEventHandler ItemEvents_10_Event.Forward
        {
            add { this.forwardHandlers += value; }
            remove { this.forwardHandlers -= value; }
        }

        event ItemEvents_10_OpenEventHandler ItemEvents_10_Event.Open
        {
            add { this.openHandlers += value; }
            remove { this.openHandlers -= value; }
        }

        event ItemEvents_10_SendEventHandler ItemEvents_10_Event.Send
        {
            add { this.sendHandlers += value; }
            remove { this.sendHandlers -= value; }
        }

        event ItemEvents_10_CloseEventHandler ItemEvents_10_Event.Close
        {
            add { this.closeHandlers += value; }
            remove { this.closeHandlers -= value; }
        }

        /// <summary>
        /// Unique per item, given when the item is created.
        /// </summary>
        public string EntryID { get; private set; }

        public bool Saved { get; private set; }

        /// <summary>
        /// True once the item has been sent.
        /// </summary>
        public bool Sent { get; private set; }

        /// <summary>
        /// The folder holding the item, or null.
        /// </summary>
        public MemoryFolder Folder { get; internal set; }

        public string Subject
        {
            get { return this.subject; }
            set { this.subject = value; this.Touch(); }
        }

        public string Body
        {
            get { return this.body; }
            set { this.body = value; this.Touch(); }
        }

        public string SenderName
        {
            get { return this.senderName; }
            set { this.senderName = value; this.Touch(); }
        }

        public string SenderEmailAddress
        {
            get { return this.senderEmailAddress; }
            set { this.senderEmailAddress = value; this.Touch(); }
        }

        /// <summary>
        /// The sent-on-behalf name (0x0042001F); empty unless set.
        /// </summary>
        public string SentOnBehalfOfName
        {
            get { return this.sentOnBehalfOfName; }
            set { this.sentOnBehalfOfName = value; this.Touch(); }
        }

        /// <summary>
        /// The sent-on-behalf address (0x0065001E); empty unless set.
        /// </summary>
        public string SentOnBehalfOfEmailAddress
        {
            get { return this.sentOnBehalfOfEmailAddress; }
            set { this.sentOnBehalfOfEmailAddress = value; this.Touch(); }
        }

        /// <summary>
        /// The account the item belongs to (0x0E28001E); a new item gets the profile's first one.
        /// </summary>
        public MemoryAccount SendUsingAccount
        {
            get { return this.sendUsingAccount; }
            set { this.sendUsingAccount = value; this.Touch(); }
        }

        /// <summary>
        /// When the item arrived; a new item has its creation time, a sent item the sending time.
        /// </summary>
        public DateTime ReceivedTime
        {
            get { return this.receivedTime; }
            set { this.receivedTime = value; this.Touch(); }
        }

        public MemoryRecipients Recipients
        {
            get { return this.recipients; }
        }

        Recipients _MailItem.Recipients
        {
            get { return this.recipients; }
        }

        public MemoryAttachments Attachments
        {
            get { return this.attachments; }
        }

        Attachments _MailItem.Attachments
        {
            get { return this.attachments; }
        }

        public UserProperties UserProperties
        {
            get { return this.userProperties; }
        }

        /// <summary>
        /// Late-bound only, as in the code: 0x0065001E, 0x0042001F and 0x0E28001E.
        /// </summary>
        public MemoryPropertyAccessor PropertyAccessor
        {
            get { return this.propertyAccessor; }
        }

        /// <summary>
        /// The item's property accessor stands in for the MAPI message.
        /// </summary>
        public object MAPIOBJECT
        {
            get { return this.propertyAccessor; }
        }

        /// <summary>
        /// The item's inspector: the open one, or a new one that is not shown until Display.
        /// </summary>
        public Inspector GetInspector
        {
            get
            {
                if (this.inspector == null)
                    this.inspector = new MemoryInspector(this.application, this);
                return this.inspector;
            }
        }

        public void Save()
        {
            this.Saved = true;
        }

        /// <summary>
        /// A response to the sender. Null when a listener cancelled it.
        /// </summary>
        public MailItem Reply()
        {
            MemoryMailItem response = this.CreateResponse("RE: ");
            response.recipients.Add(this.application.Session.EntryForSmtp(this.SenderName, this.SenderEmailAddress), OlMailRecipientType.olTo);
            bool cancel = false;
            if (this.replyHandlers != null)
                this.replyHandlers(response, ref cancel);
            return response.KeepUnless(cancel);
        }

        /// <summary>
        /// A response to the sender and to the other To and CC recipients, without the account's
        /// own address. Null when a listener cancelled it.
        /// </summary>
        public MailItem ReplyAll()
        {
            MemoryMailItem response = this.CreateResponse("RE: ");
            List<string> added = new List<string>();
            if (this.SendUsingAccount != null && !string.IsNullOrEmpty(this.SendUsingAccount.SmtpAddress))
                added.Add(this.SendUsingAccount.SmtpAddress.ToLowerInvariant());
            MemoryAddressEntry sender = this.application.Session.EntryForSmtp(this.SenderName, this.SenderEmailAddress);
            response.AddResponseRecipient(sender, OlMailRecipientType.olTo, added);
            for (int i = 1; i <= this.recipients.Count; i++)
            {
                Recipient recipient = this.recipients[i];
                if (recipient.Resolved && (recipient.Type == (int)OlMailRecipientType.olTo || recipient.Type == (int)OlMailRecipientType.olCC))
                    response.AddResponseRecipient((MemoryAddressEntry)recipient.AddressEntry, (OlMailRecipientType)recipient.Type, added);
            }
            bool cancel = false;
            if (this.replyAllHandlers != null)
                this.replyAllHandlers(response, ref cancel);
            return response.KeepUnless(cancel);
        }

        /// <summary>
        /// A copy without recipients, with the attachments. Null when a listener cancelled it.
        /// </summary>
        public MailItem Forward()
        {
            MemoryMailItem response = this.CreateResponse("FW: ");
            for (int i = 1; i <= this.attachments.Count; i++)
            {
                MemoryAttachment attachment = this.attachments[i];
                response.attachments.Add(attachment.FileName, attachment.Size, attachment.Type, attachment.Hidden);
            }
            bool cancel = false;
            if (this.forwardHandlers != null)
                this.forwardHandlers(response, ref cancel);
            return response.KeepUnless(cancel);
        }

        /// <summary>
        /// Tells the listeners that the item opens (they may cancel), then shows its inspector and
        /// makes it the active one (Inspectors.NewInspector). An item already open is only
        /// activated.
        /// </summary>
        public void Display(object Modal)
        {
            if (this.inspector != null && this.inspector.IsOpen)
            {
                this.inspector.Activate();
                return;
            }
            bool cancel = false;
            if (this.openHandlers != null)
                this.openHandlers(ref cancel);
            if (cancel)
                return;
            ((MemoryInspector)this.GetInspector).Show();
        }

        /// <summary>
        /// Resolves the recipients, tells the application's listeners (ItemSend) and then the
        /// item's (Send); either may cancel. A sent item has the account it went through as its
        /// sender, closes its inspector and moves to Sent Items.
        /// </summary>
        public void Send()
        {
            if (!this.recipients.ResolveAll())
                throw new COMException("Outlook does not recognize one or more names.", unchecked((int)0x80004005));
            if (!this.application.RaiseItemSend(this))
                return;
            bool cancel = false;
            if (this.sendHandlers != null)
                this.sendHandlers(ref cancel);
            if (cancel)
                return;

            this.Sent = true;
            this.receivedTime = DateTime.Now;
            if (this.sendUsingAccount != null)
            {
                this.senderName = this.sendUsingAccount.DisplayName;
                this.senderEmailAddress = this.sendUsingAccount.SmtpAddress;
            }
            if (this.inspector != null)
            {
                MemoryInspector closing = this.inspector;
                this.inspector = null;
                closing.OnClosed();
            }
            this.application.Session.SentItems.Add(this);
        }

        /// <summary>
        /// Tells the listeners that the item closes (they may cancel), saves or discards the
        /// changes as asked (olPromptForSave asks only for an unsaved item) and closes the
        /// inspector.
        /// </summary>
        public void Close(OlInspectorClose SaveMode)
        {
            bool cancel = false;
            if (this.closeHandlers != null)
                this.closeHandlers(ref cancel);
            if (cancel)
                return;

            if (SaveMode == OlInspectorClose.olSave)
            {
                this.Save();
            }
            else if (SaveMode == OlInspectorClose.olPromptForSave && !this.Saved)
            {
                DialogResult answer = MessageBox.Show("Do you want to save changes?", this.Subject,
                    MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (answer == DialogResult.Cancel)
                    return;
                if (answer == DialogResult.Yes)
                    this.Save();
            }

            if (this.inspector != null)
            {
                MemoryInspector closing = this.inspector;
                this.inspector = null;
                closing.OnClosed();
            }
        }

        internal void Touch()
        {
            this.Saved = false;
        }

        private MemoryMailItem CreateResponse(string prefix)
        {
            MemoryMailItem response = new MemoryMailItem(this.application, this.SendUsingAccount);
            response.subject = this.Subject.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) ? this.Subject : prefix + this.Subject;
            response.body = "\r\n\r\n" + this.QuoteHeader() + this.Body;
            return response;
        }

        /// <summary>
        /// The header a mail client writes above the quoted original; the sent time is the long
        /// date and short time in the application's UI language.
        /// </summary>
        private string QuoteHeader()
        {
            CultureInfo culture;
            try
            {
                culture = new CultureInfo(this.application.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI]);
            }
            catch (ArgumentException)
            {
                culture = CultureInfo.CurrentCulture;
            }
            StringBuilder header = new StringBuilder();
            header.Append("-----Original Message-----\r\n");
            header.AppendFormat("From: {0} <{1}>\r\n", this.SenderName, this.SenderEmailAddress);
            header.AppendFormat("Sent: {0} {1}\r\n",
                this.ReceivedTime.ToString(culture.DateTimeFormat.LongDatePattern, culture),
                this.ReceivedTime.ToString(culture.DateTimeFormat.ShortTimePattern, culture));
            header.AppendFormat("To: {0}\r\n", this.recipients.Names(OlMailRecipientType.olTo));
            string cc = this.recipients.Names(OlMailRecipientType.olCC);
            if (cc.Length > 0)
                header.AppendFormat("Cc: {0}\r\n", cc);
            header.AppendFormat("Subject: {0}\r\n\r\n", this.Subject);
            return header.ToString();
        }

        private void AddResponseRecipient(MemoryAddressEntry entry, OlMailRecipientType type, List<string> added)
        {
            string key = (entry.SmtpAddress ?? entry.Address ?? string.Empty).ToLowerInvariant();
            if (added.Contains(key))
                return;
            added.Add(key);
            this.recipients.Add(entry, type);
        }

        private MemoryMailItem KeepUnless(bool cancel)
        {
            if (!cancel)
                return this;
            this.application.Session.Unregister(this);
            return null;
        }
    }

    public class MemoryRecipients : Recipients
    {
        private readonly MemoryNameSpace session;
        private readonly MemoryMailItem item;
        private readonly List<MemoryRecipient> recipients = new List<MemoryRecipient>();

        /// <param name="item">The item the recipients belong to; null for the select-names dialog.</param>
        internal MemoryRecipients(MemoryNameSpace session, MemoryMailItem item)
        {
            this.session = session;
            this.item = item;
        }

        public int Count
        {
            get { return this.recipients.Count; }
        }

        [IndexerName("Index")]
        public Recipient this[int Index]
        {
            get { return this.recipients[Index - 1]; }
        }

        public Recipient Item(int Index)
        {
            return this[Index];
        }

        /// <summary>
        /// An unresolved To recipient: a name, an address, or "Name[TYPE:address]".
        /// </summary>
        public Recipient Add(string Name)
        {
            MemoryRecipient recipient = new MemoryRecipient(this, Name, (int)OlMailRecipientType.olTo);
            this.recipients.Add(recipient);
            this.Touch();
            return recipient;
        }

        /// <summary>
        /// A recipient resolved to the given entry.
        /// </summary>
        public Recipient Add(MemoryAddressEntry entry, OlMailRecipientType type)
        {
            MemoryRecipient recipient = new MemoryRecipient(this, entry.Name, (int)type);
            recipient.Entry = entry;
            this.recipients.Add(recipient);
            this.Touch();
            return recipient;
        }

        /// <summary>
        /// Takes the recipient at that 1-based index off the item (the host's compose window).
        /// </summary>
        public void Remove(int Index)
        {
            this.recipients.RemoveAt(Index - 1);
            this.Touch();
        }

        public bool ResolveAll()
        {
            bool all = true;
            foreach (MemoryRecipient recipient in this.recipients)
                all &= recipient.Resolve();
            return all;
        }

        internal MemoryNameSpace Session
        {
            get { return this.session; }
        }

        internal void Clear()
        {
            this.recipients.Clear();
            this.Touch();
        }

        internal string Names(OlMailRecipientType type)
        {
            List<string> names = new List<string>();
            foreach (MemoryRecipient recipient in this.recipients)
            {
                if (recipient.Type == (int)type)
                    names.Add(recipient.Name);
            }
            return string.Join("; ", names.ToArray());
        }

        internal void Touch()
        {
            if (this.item != null)
                this.item.Touch();
        }
    }

    public class MemoryRecipient : Recipient
    {
        private readonly MemoryRecipients owner;
        private readonly string name;
        private int type;

        internal MemoryRecipient(MemoryRecipients owner, string name, int type)
        {
            this.owner = owner;
            this.name = name;
            this.type = type;
        }

        /// <summary>
        /// 1, 2, 3 for To, CC, BCC on a mail item; the 1-based selector in the select-names dialog.
        /// </summary>
        public int Type
        {
            get { return this.type; }
            set { this.type = value; this.owner.Touch(); }
        }

        /// <summary>
        /// Null until resolved.
        /// </summary>
        public AddressEntry AddressEntry
        {
            get { return this.Entry; }
        }

        public string Address
        {
            get { return this.Entry != null ? this.Entry.Address : string.Empty; }
        }

        public string Name
        {
            get { return this.Entry != null ? this.Entry.Name : this.name; }
        }

        public bool Resolved
        {
            get { return this.Entry != null; }
        }

        public OlDisplayType DisplayType
        {
            get { return this.Entry != null ? this.Entry.DisplayType : OlDisplayType.olUser; }
        }

        public bool Resolve()
        {
            if (this.Entry == null)
                this.Entry = this.owner.Session.Resolve(this.name);
            return this.Entry != null;
        }

        internal MemoryAddressEntry Entry { get; set; }
    }

    public class MemoryAttachments : Attachments
    {
        private readonly MemoryMailItem item;
        private readonly List<MemoryAttachment> attachments = new List<MemoryAttachment>();

        internal MemoryAttachments(MemoryMailItem item)
        {
            this.item = item;
        }

        public int Count
        {
            get { return this.attachments.Count; }
        }

        public MemoryAttachment this[int Index]
        {
            get { return this.attachments[Index - 1]; }
        }

        Attachment Attachments.this[int Index]
        {
            get { return this[Index]; }
        }

        public MemoryAttachment Add(string fileName, int size, OlAttachmentType type = OlAttachmentType.olByValue, bool hidden = false)
        {
            MemoryAttachment attachment = new MemoryAttachment(fileName, size, type, hidden);
            this.attachments.Add(attachment);
            this.item.Touch();
            return attachment;
        }
    }

    public class MemoryAttachment : Attachment
    {
        private readonly MemoryPropertyAccessor propertyAccessor;

        internal MemoryAttachment(string fileName, int size, OlAttachmentType type, bool hidden)
        {
            this.FileName = fileName;
            this.Size = size;
            this.Type = type;
            this.Hidden = hidden;
            this.propertyAccessor = new MemoryPropertyAccessor(new Dictionary<string, Func<object>>
            {
                { "0x7FFE000B", delegate { return this.Hidden; } }
            });
        }

        public string FileName { get; private set; }

        /// <summary>
        /// In bytes; read late-bound by the code.
        /// </summary>
        public int Size { get; private set; }

        public OlAttachmentType Type { get; private set; }

        /// <summary>
        /// The attachment-hidden flag (0x7FFE000B).
        /// </summary>
        public bool Hidden { get; private set; }

        public PropertyAccessor PropertyAccessor
        {
            get { return this.propertyAccessor; }
        }

        /// <summary>
        /// The attachment's property accessor stands in for the MAPI attachment.
        /// </summary>
        public object MAPIOBJECT
        {
            get { return this.propertyAccessor; }
        }
    }

    public class MemoryUserProperties : UserProperties
    {
        private readonly MemoryMailItem item;
        private readonly List<MemoryUserProperty> properties = new List<MemoryUserProperty>();

        internal MemoryUserProperties(MemoryMailItem item)
        {
            this.item = item;
        }

        public int Count
        {
            get { return this.properties.Count; }
        }

        /// <summary>
        /// Adds the property, or gives the existing one of that name.
        /// </summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, bool AddToFolderFields, object DisplayFormat)
        {
            UserProperty existing = this.Find(Name, null);
            if (existing != null)
                return existing;
            MemoryUserProperty property = new MemoryUserProperty(this, Name, Type);
            this.properties.Add(property);
            this.item.Touch();
            return property;
        }

        /// <summary>
        /// Null when the item has no property of that name.
        /// </summary>
        public UserProperty Find(string Name, object Custom)
        {
            foreach (MemoryUserProperty property in this.properties)
            {
                if (string.Equals(property.Name, Name, StringComparison.OrdinalIgnoreCase))
                    return property;
            }
            return null;
        }

        internal void Remove(MemoryUserProperty property)
        {
            this.properties.Remove(property);
            this.item.Touch();
        }

        internal void Touch()
        {
            this.item.Touch();
        }
    }

    public class MemoryUserProperty : UserProperty
    {
        private readonly MemoryUserProperties owner;
        private object value;

        internal MemoryUserProperty(MemoryUserProperties owner, string name, OlUserPropertyType type)
        {
            this.owner = owner;
            this.Name = name;
            this.Type = type;
        }

        public string Name { get; private set; }

        public OlUserPropertyType Type { get; private set; }

        public object Value
        {
            get { return this.value; }
            set { this.value = value; this.owner.Touch(); }
        }

        public void Delete()
        {
            this.owner.Remove(this);
        }
    }

    /// <summary>
    /// Reads an object's own data by MAPI property tag. The indexer named GetProperty serves the
    /// code's late-bound InvokeMember("GetProperty", BindingFlags.GetProperty, ...); the typed
    /// PropertyAccessor.GetProperty gives the same value. A tag the object does not have throws a
    /// COMException, as the real accessor does.
    /// </summary>
    public class MemoryPropertyAccessor : PropertyAccessor
    {
        private const string SchemaPrefix = "http://schemas.microsoft.com/mapi/proptag/";
        private const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);

        private readonly Dictionary<string, Func<object>> properties;

        internal MemoryPropertyAccessor(Dictionary<string, Func<object>> properties)
        {
            this.properties = new Dictionary<string, Func<object>>(properties, StringComparer.OrdinalIgnoreCase);
        }

        [IndexerName("GetProperty")]
        public object this[string SchemaName]
        {
            get
            {
                Func<object> read;
                object value = null;
                if (SchemaName != null && SchemaName.StartsWith(SchemaPrefix, StringComparison.OrdinalIgnoreCase) &&
                    this.properties.TryGetValue(SchemaName.Substring(SchemaPrefix.Length), out read))
                    value = read();
                if (value == null)
                    throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.", MAPI_E_NOT_FOUND);
                return value;
            }
        }

        object PropertyAccessor.GetProperty(string SchemaName)
        {
            return this[SchemaName];
        }
    }
}

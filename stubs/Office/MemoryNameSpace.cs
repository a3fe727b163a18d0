// Stand-in for the MAPI session of the Outlook object model (NameSpace) and what hangs off it: the
// folders Inbox, Outbox and Sent Items, the profile's mail accounts, and the address book (address
// lists, entries, distribution lists).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public class MemoryNameSpace : NameSpace
    {
        private const int MAPI_E_NOT_FOUND = unchecked((int)0x8004010F);

        private readonly MemoryApplication application;
        private readonly Dictionary<string, MemoryMailItem> items = new Dictionary<string, MemoryMailItem>(StringComparer.OrdinalIgnoreCase);
        private readonly List<MemoryAccount> accounts = new List<MemoryAccount>();
        private readonly MemoryAddressLists addressLists = new MemoryAddressLists();

        internal MemoryNameSpace(MemoryApplication application)
        {
            this.application = application;
            this.Inbox = new MemoryFolder("Inbox");
            this.Outbox = new MemoryFolder("Outbox");
            this.SentItems = new MemoryFolder("Sent Items");
            this.addressLists.Add("Global Address List").IsInitialAddressList = true;
        }

        public MemoryFolder Inbox { get; private set; }

        public MemoryFolder Outbox { get; private set; }

        public MemoryFolder SentItems { get; private set; }

        /// <summary>
        /// The profile's mail accounts in the order they were added; the first is the default one,
        /// used by new items.
        /// </summary>
        public ReadOnlyCollection<MemoryAccount> Accounts
        {
            get { return this.accounts.AsReadOnly(); }
        }

        /// <summary>
        /// Holds "Global Address List" (the initial list) from the start.
        /// </summary>
        public MemoryAddressLists AddressLists
        {
            get { return this.addressLists; }
        }

        AddressLists NameSpace.AddressLists
        {
            get { return this.addressLists; }
        }

        Accounts NameSpace.Accounts
        {
            get { return new MemoryAccounts(this.accounts); }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return FolderType == OlDefaultFolders.olFolderOutbox ? this.Outbox : FolderType == OlDefaultFolders.olFolderSentMail ? this.SentItems : this.Inbox;
        }

        public MemoryAccount AddAccount(string displayName, string smtpAddress)
        {
            MemoryAccount account = new MemoryAccount((this.accounts.Count + 1).ToString("X8"), displayName, smtpAddress);
            this.accounts.Add(account);
            return account;
        }

        /// <summary>
        /// Throws a COMException, as the real session does, when no item has that id.
        /// </summary>
        public object GetItemFromID(string EntryIDItem, object EntryIDStore)
        {
            MemoryMailItem item;
            if (EntryIDItem != null && this.items.TryGetValue(EntryIDItem, out item))
                return item;
            throw new COMException("The attempted operation failed. An object could not be found.", MAPI_E_NOT_FOUND);
        }

        /// <summary>
        /// Reached by name only, as on hosts from version 12 on.
        /// </summary>
        public MemorySelectNamesDialog GetSelectNamesDialog()
        {
            return new MemorySelectNamesDialog(this);
        }

        internal static string NewEntryID()
        {
            return "00000000" + Guid.NewGuid().ToString("N").ToUpperInvariant();
        }

        internal void Register(MemoryMailItem item)
        {
            this.items[item.EntryID] = item;
        }

        internal void Unregister(MemoryMailItem item)
        {
            this.items.Remove(item.EntryID);
        }

        /// <summary>
        /// Resolves a recipient string against the address book: "Name[TYPE:address]" (a one-off
        /// address), an entry's name or address, or a bare SMTP address. Returns null when the
        /// string matches nothing and is no address.
        /// </summary>
        internal MemoryAddressEntry Resolve(string text)
        {
            text = (text ?? string.Empty).Trim();
            Match oneOff = Regex.Match(text, @"^(.*)\[(\w+):([^\]]+)\]$");
            if (oneOff.Success)
            {
                string name = oneOff.Groups[1].Value.Trim();
                string type = oneOff.Groups[2].Value;
                string address = oneOff.Groups[3].Value.Trim();
                MemoryAddressEntry known = this.FindEntry(delegate(MemoryAddressEntry e)
                {
                    return string.Equals(e.Type, type, StringComparison.OrdinalIgnoreCase) &&
                        string.Equals(e.Address, address, StringComparison.OrdinalIgnoreCase);
                });
                if (known != null)
                    return known;
                bool isSmtp = string.Equals(type, "SMTP", StringComparison.OrdinalIgnoreCase);
                return new MemoryAddressEntry(name.Length > 0 ? name : address, type.ToUpperInvariant(), address, isSmtp ? address : null);
            }

            if (text.Length == 0)
                return null;
            MemoryAddressEntry entry = this.FindEntry(delegate(MemoryAddressEntry e)
            {
                return string.Equals(e.Name, text, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(e.Address, text, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(e.SmtpAddress, text, StringComparison.OrdinalIgnoreCase);
            });
            if (entry != null)
                return entry;
            if (text.IndexOf('@') > 0)
                return new MemoryAddressEntry(text, "SMTP", text, text);
            return null;
        }

        /// <summary>
        /// The address-book entry with this SMTP address, or a one-off SMTP entry for it.
        /// </summary>
        internal MemoryAddressEntry EntryForSmtp(string name, string smtpAddress)
        {
            MemoryAddressEntry entry = this.FindEntry(delegate(MemoryAddressEntry e)
            {
                return string.Equals(e.SmtpAddress, smtpAddress, StringComparison.OrdinalIgnoreCase);
            });
            return entry ?? new MemoryAddressEntry(string.IsNullOrEmpty(name) ? smtpAddress : name, "SMTP", smtpAddress, smtpAddress);
        }

        private MemoryAddressEntry FindEntry(Predicate<MemoryAddressEntry> match)
        {
            for (int i = 1; i <= this.addressLists.Count; i++)
            {
                MemoryAddressEntries entries = this.addressLists[i].AddressEntries;
                for (int j = 1; j <= entries.Count; j++)
                {
                    MemoryAddressEntry entry = entries[j];
                    if (match(entry))
                        return entry;
                }
            }
            return null;
        }
    }

    public class MemoryFolder : MAPIFolder
    {
        private readonly List<MemoryMailItem> items = new List<MemoryMailItem>();

        internal MemoryFolder(string name)
        {
            this.Name = name;
            this.EntryID = MemoryNameSpace.NewEntryID();
        }

        /// <summary>
        /// Raised after an item was added to or removed from the folder.
        /// </summary>
        public event EventHandler ItemsChanged;

        public string Name { get; private set; }

        public string EntryID { get; private set; }

        public ReadOnlyCollection<MemoryMailItem> Items
        {
            get { return this.items.AsReadOnly(); }
        }

        /// <summary>
        /// Stores the item in this folder, taking it out of the folder it was in, and saves it.
        /// </summary>
        public void Add(MemoryMailItem item)
        {
            if (item.Folder != null)
                item.Folder.Remove(item);
            this.items.Add(item);
            item.Folder = this;
            item.Save();
            this.OnItemsChanged();
        }

        internal void Remove(MemoryMailItem item)
        {
            this.items.Remove(item);
            item.Folder = null;
            this.OnItemsChanged();
        }

        private void OnItemsChanged()
        {
            EventHandler handler = this.ItemsChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A mail account of the profile.
    /// </summary>
    /// <summary>
    /// The profile's accounts as the object model hands them out, indexed from 1.
    /// </summary>
    public class MemoryAccounts : Accounts
    {
        private readonly List<MemoryAccount> accounts;

        internal MemoryAccounts(List<MemoryAccount> accounts)
        {
            this.accounts = accounts;
        }

        public int Count
        {
            get { return this.accounts.Count; }
        }

        public Account this[int Index]
        {
            get { return this.accounts[Index - 1]; }
        }
    }

    public class MemoryAccount : Account
    {
        internal MemoryAccount(string number, string displayName, string smtpAddress)
        {
            this.Number = number;
            this.DisplayName = displayName;
            this.SmtpAddress = smtpAddress;
        }

        /// <summary>
        /// The account's number in the profile, eight hex digits ("00000001" for the first).
        /// </summary>
        public string Number { get; private set; }

        public string DisplayName { get; private set; }

        public string SmtpAddress { get; private set; }

        /// <summary>
        /// The value a mail item gives for the account property (0x0E28001E): number, SMTP address
        /// and name separated by U+0001, the name last.
        /// </summary>
        internal string AccountString
        {
            get { return this.Number + "\u0001" + this.SmtpAddress + "\u0001" + this.DisplayName; }
        }
    }

    public class MemoryAddressLists : AddressLists
    {
        private readonly List<MemoryAddressList> lists = new List<MemoryAddressList>();

        internal MemoryAddressLists()
        {
        }

        public int Count
        {
            get { return this.lists.Count; }
        }

        public MemoryAddressList this[int Index]
        {
            get { return this.lists[Index - 1]; }
        }

        AddressList AddressLists.this[int Index]
        {
            get { return this[Index]; }
        }

        public MemoryAddressList Add(string name)
        {
            MemoryAddressList list = new MemoryAddressList(name);
            this.lists.Add(list);
            return list;
        }
    }

    public class MemoryAddressList : AddressList
    {
        internal MemoryAddressList(string name)
        {
            this.Name = name;
            this.AddressEntries = new MemoryAddressEntries();
        }

        public string Name { get; private set; }

        public bool IsInitialAddressList { get; set; }

        public MemoryAddressEntries AddressEntries { get; private set; }

        public MemoryAddressEntry Add(MemoryAddressEntry entry)
        {
            this.AddressEntries.Add(entry);
            return entry;
        }
    }

    public class MemoryAddressEntries : AddressEntries
    {
        private readonly List<MemoryAddressEntry> entries = new List<MemoryAddressEntry>();

        internal MemoryAddressEntries()
        {
        }

        public int Count
        {
            get { return this.entries.Count; }
        }

        public MemoryAddressEntry this[int Index]
        {
            get { return this.entries[Index - 1]; }
        }

        AddressEntry AddressEntries.this[int Index]
        {
            get { return this[Index]; }
        }

        internal void Add(MemoryAddressEntry entry)
        {
            this.entries.Add(entry);
        }
    }

    /// <summary>
    /// An address-book entry. Type is "SMTP" (Address is the SMTP address) or "EX" (Address is the
    /// Exchange address, smtpAddress the SMTP one). A distribution list (olDistList or
    /// olPrivateDistList) has Members; any other entry has none (null).
    /// </summary>
    public class MemoryAddressEntry : AddressEntry
    {
        private readonly MemoryAddressEntries members = new MemoryAddressEntries();

        public MemoryAddressEntry(string name, string type, string address, string smtpAddress = null, OlDisplayType displayType = OlDisplayType.olUser)
        {
            this.Name = name;
            this.Type = type;
            this.Address = address;
            this.SmtpAddress = smtpAddress ?? (string.Equals(type, "SMTP", StringComparison.OrdinalIgnoreCase) ? address : null);
            this.DisplayType = displayType;
            this.PropertyAccessor = new MemoryPropertyAccessor(new Dictionary<string, Func<object>>
            {
                { "0x39FE001E", delegate { return this.SmtpAddress; } }
            });
        }

        public string Name { get; private set; }

        public string Type { get; private set; }

        public string Address { get; private set; }

        public string SmtpAddress { get; private set; }

        public OlDisplayType DisplayType { get; private set; }

        public MemoryAddressEntries Members
        {
            get
            {
                if (this.DisplayType == OlDisplayType.olDistList || this.DisplayType == OlDisplayType.olPrivateDistList)
                    return this.members;
                return null;
            }
        }

        AddressEntries AddressEntry.Members
        {
            get { return this.Members; }
        }

        /// <summary>
        /// Late-bound only, as in the code: 0x39FE001E gives the SMTP address.
        /// </summary>
        public MemoryPropertyAccessor PropertyAccessor { get; private set; }

        /// <summary>
        /// Adds a member to this distribution list.
        /// </summary>
        public MemoryAddressEntry AddMember(MemoryAddressEntry member)
        {
            this.members.Add(member);
            return member;
        }
    }
}

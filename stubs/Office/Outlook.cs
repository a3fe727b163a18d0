// Stand-in for the Outlook object model (Microsoft.Office.Interop.Outlook): the interfaces, event
// interfaces, delegates and enums the add-in, the add-in framework stand-in and the host use, with
// the real numeric enum values. The in-memory mailbox (Memory*.cs) implements them.
using System.Runtime.CompilerServices;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlMailRecipientType
    {
        olOriginator = 0,
        olTo = 1,
        olCC = 2,
        olBCC = 3
    }

    public enum OlDisplayType
    {
        olUser = 0,
        olDistList = 1,
        olForum = 2,
        olAgent = 3,
        olOrganization = 4,
        olPrivateDistList = 5,
        olRemoteUser = 6
    }

    public enum OlUserPropertyType
    {
        olOutlookInternal = 0,
        olText = 1,
        olNumber = 3,
        olDateTime = 5,
        olYesNo = 6,
        olDuration = 7,
        olKeywords = 11,
        olPercent = 12,
        olCurrency = 14,
        olFormula = 18,
        olCombination = 19,
        olInteger = 20,
        olEnumeration = 21
    }

    public enum OlInspectorClose
    {
        olSave = 0,
        olDiscard = 1,
        olPromptForSave = 2
    }

    public enum OlAttachmentType
    {
        olByValue = 1,
        olByReference = 4,
        olEmbeddeditem = 5,
        olOLE = 6
    }

    public interface _Application
    {
        Inspectors Inspectors { get; }
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        NameSpace Session { get; }
        string Version { get; }
        Microsoft.Office.Core.LanguageSettings LanguageSettings { get; }
    }

    public delegate void ApplicationEvents_11_ItemSendEventHandler(object Item, ref bool Cancel);
    public delegate void ApplicationEvents_11_StartupEventHandler();
    public delegate void ApplicationEvents_11_QuitEventHandler();

    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_ItemSendEventHandler ItemSend;
        event ApplicationEvents_11_StartupEventHandler Startup;
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    public interface Application : _Application, ApplicationEvents_11_Event
    {
    }

    public interface NameSpace
    {
        object GetItemFromID(string EntryIDItem, object EntryIDStore);
        AddressLists AddressLists { get; }
        Accounts Accounts { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    /// <summary>
    /// This enum holds only these three folders, with Outlook's numbers; the real OlDefaultFolders
    /// has many more members.
    /// </summary>
    public enum OlDefaultFolders
    {
        olFolderOutbox = 4,
        olFolderSentMail = 5,
        olFolderInbox = 6,
    }

    public interface Accounts
    {
        int Count { get; }
        Account this[int Index] { get; }
    }

    public interface Account
    {
        string DisplayName { get; }
        string SmtpAddress { get; }
    }

    public interface MAPIFolder
    {
        string EntryID { get; }
    }

    public interface AddressLists
    {
        int Count { get; }
        AddressList this[int Index] { get; }
    }

    public interface AddressList
    {
        bool IsInitialAddressList { get; }
    }

    public interface AddressEntries
    {
        int Count { get; }
        AddressEntry this[int Index] { get; }
    }

    public interface AddressEntry
    {
        AddressEntries Members { get; }
        OlDisplayType DisplayType { get; }
        string Type { get; }
        string Address { get; }
    }

    public interface Selection
    {
        int Count { get; }
        object this[int Index] { get; }
    }

    public interface _Explorer
    {
        Microsoft.Office.Core.CommandBars CommandBars { get; }
        Selection Selection { get; }
    }

    public delegate void ExplorerEvents_10_SelectionChangeEventHandler();
    public delegate void ExplorerEvents_10_InlineResponseEventHandler(object Item);

    public interface ExplorerEvents_10_Event
    {
        event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        event ExplorerEvents_10_InlineResponseEventHandler InlineResponse;
    }

    public interface Explorer : _Explorer, ExplorerEvents_10_Event
    {
    }

    public interface _Inspector
    {
        object CurrentItem { get; }
        void Close(OlInspectorClose SaveMode);
    }

    public interface Inspector : _Inspector
    {
    }

    public delegate void InspectorsEvents_NewInspectorEventHandler(Inspector Inspector);

    public interface Inspectors
    {
        int Count { get; }
        event InspectorsEvents_NewInspectorEventHandler NewInspector;
    }

    public interface _MailItem
    {
        Recipients Recipients { get; }
        string EntryID { get; }
        Inspector GetInspector { get; }
        bool Saved { get; }
        UserProperties UserProperties { get; }
        Attachments Attachments { get; }
        /// <summary>
        /// Body and Subject are read-only in this stub, unlike Outlook's MailItem, where both can
        /// also be set.
        /// </summary>
        string Body { get; }
        string Subject { get; }
        object MAPIOBJECT { get; }
        void Save();
        MailItem Reply();
        MailItem ReplyAll();
        MailItem Forward();
        void Display(object Modal);
        void Send();
        void Close(OlInspectorClose SaveMode);
    }

    public delegate void ItemEvents_10_ReplyEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ReplyAllEventHandler(object Response, ref bool Cancel);
    public delegate void ItemEvents_10_ForwardEventHandler(object Forward, ref bool Cancel);
    public delegate void ItemEvents_10_OpenEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_SendEventHandler(ref bool Cancel);
    public delegate void ItemEvents_10_CloseEventHandler(ref bool Cancel);

    public interface ItemEvents_10_Event
    {
        event ItemEvents_10_ReplyEventHandler Reply;
        event ItemEvents_10_ReplyAllEventHandler ReplyAll;
        event ItemEvents_10_ForwardEventHandler Forward;
        event ItemEvents_10_OpenEventHandler Open;
        event ItemEvents_10_SendEventHandler Send;
        event ItemEvents_10_CloseEventHandler Close;
    }

    public interface MailItem : _MailItem, ItemEvents_10_Event
    {
    }

    public interface Recipients
    {
        int Count { get; }
        // The code uses both the method Item(i) and the indexer [i]; the indexer gets another
        // metadata name so the two do not clash.
        [IndexerName("Index")]
        Recipient this[int Index] { get; }
        Recipient Item(int Index);
        Recipient Add(string Name);
        bool ResolveAll();
    }

    public interface Recipient
    {
        int Type { get; set; }
        AddressEntry AddressEntry { get; }
        string Address { get; }
        string Name { get; }
        bool Resolved { get; }
        OlDisplayType DisplayType { get; }
        bool Resolve();
    }

    public interface UserProperties
    {
        int Count { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, bool AddToFolderFields, object DisplayFormat);
        UserProperty Find(string Name, object Custom);
    }

    public interface UserProperty
    {
        object Value { get; set; }
        void Delete();
    }

    public interface Attachments
    {
        int Count { get; }
        Attachment this[int Index] { get; }
    }

    public interface Attachment
    {
        PropertyAccessor PropertyAccessor { get; }
        OlAttachmentType Type { get; }
        string FileName { get; }
        object MAPIOBJECT { get; }
    }

    public interface PropertyAccessor
    {
        object GetProperty(string SchemaName);
    }
}

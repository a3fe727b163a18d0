using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using ObroVik.MSO;

namespace ObroVik.AddIns.Common.OL
{
    /// <summary>
    /// Turns Outlook's reply, reply-all, forward and open of an item into cancellable events. It
    /// follows the item selected in the active explorer, the item of every inspector that opens,
    /// and each reply, reply-all or forward it lets through until that opens. An item followed
    /// for several reasons is connected once, so each action is reported once.
    /// </summary>
    public class obdelixOutlookEvents
    {
        private static obdelixOutlookEvents instance;

        private readonly OBDELIXOutlookAppEvents appEvents;
        private readonly OBDELIXAddinModule module;
        private readonly _Application application;
        private readonly List<ItemEvents> followed = new List<ItemEvents>();
        private bool saveOriginalMessage;

        /// <summary>
        /// Connected to one followed item; passes its events to the owner.
        /// </summary>
        private class ItemEvents : OBDELIXOutlookItemEvents
        {
            private readonly obdelixOutlookEvents owner;

            public ItemEvents(obdelixOutlookEvents owner)
                : base(owner.module)
            {
                this.owner = owner;
            }

            /// <summary>
            /// The item is the one selected in the active explorer.
            /// </summary>
            public bool InExplorer;

            /// <summary>
            /// The number of inspectors open on the item.
            /// </summary>
            public int Inspectors;

            public bool Unused
            {
                get { return !this.InExplorer && this.Inspectors == 0; }
            }

            public override void ProcessReply(object response, OBDELIXCancelEventArgs e)
            {
                this.owner.onResponse(this.owner.ProcessReply, this, response, e);
            }

            public override void ProcessReplyAll(object response, OBDELIXCancelEventArgs e)
            {
                this.owner.onResponse(this.owner.ProcessReplyAll, this, response, e);
            }

            public override void ProcessForward(object forward, OBDELIXCancelEventArgs e)
            {
                this.owner.onResponse(this.owner.ProcessForward, this, forward, e);
            }

            public override void ProcessOpen(OBDELIXCancelEventArgs e)
            {
                this.owner.onOpen(this, e);
            }

            public override void ProcessClose(OBDELIXCancelEventArgs e)
            {
                this.owner.onClose(this, e);
            }

            public override void ProcessSend(OBDELIXCancelEventArgs e)
            {
                this.owner.onSend(this, e);
            }
        }

        /// <summary>
        /// Raised before a reply is shown; Item is the message replied to.
        /// </summary>
        public event EventHandler<obdelixItemActionEventArgs> ProcessReply;

        /// <summary>
        /// Raised before a reply-all is shown; Item is the message replied to.
        /// </summary>
        public event EventHandler<obdelixItemActionEventArgs> ProcessReplyAll;

        /// <summary>
        /// Raised before a forward is shown; Item is the message forwarded.
        /// </summary>
        public event EventHandler<obdelixItemActionEventArgs> ProcessForward;

        /// <summary>
        /// Raised before an item opens in an inspector; Item is the item opening, which after a
        /// reply, reply-all or forward is the new message.
        /// </summary>
        public event EventHandler<obdelixItemActionEventArgs> ProcessOpen;

        /// <summary>
        /// The single instance made by Init; null before Init and after Dispose.
        /// </summary>
        public static obdelixOutlookEvents Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Makes the single instance, replacing an earlier one.
        /// </summary>
        public static void Init(OBDELIXOutlookAppEvents appEvents, OBDELIXAddinModule module)
        {
            Dispose();
            instance = new obdelixOutlookEvents(appEvents, module);
        }

        /// <summary>
        /// Disconnects the instance from Outlook and drops it. Does nothing when there is none.
        /// </summary>
        public static void Dispose()
        {
            if (instance != null)
            {
                instance.disconnect();
                instance = null;
            }
        }

        /// <summary>
        /// True records on each reply, reply-all and forward let through the EntryID of the
        /// message it answers, for obdelixOutlookUtils.GetOriginalID.
        /// </summary>
        public bool SaveOriginalMessage
        {
            set { this.saveOriginalMessage = value; }
        }

        private obdelixOutlookEvents(OBDELIXOutlookAppEvents appEvents, OBDELIXAddinModule module)
        {
            this.appEvents = appEvents;
            this.module = module;
            this.application = module.HostApplication as _Application;

            this.appEvents.ExplorerSelectionChange += this.onExplorerSelectionChange;
            this.appEvents.NewInspector += this.onNewInspector;
            this.followSelection();
        }

        private void disconnect()
        {
            this.appEvents.ExplorerSelectionChange -= this.onExplorerSelectionChange;
            this.appEvents.NewInspector -= this.onNewInspector;
            foreach (ItemEvents itemEvents in this.followed)
            {
                itemEvents.RemoveConnection();
            }
            this.followed.Clear();
        }

        private void onExplorerSelectionChange(object sender, EventArgs e)
        {
            this.followSelection();
        }

        private void onNewInspector(object sender, object inspector)
        {
            _Inspector newInspector = inspector as _Inspector;
            object item = newInspector == null ? null : newInspector.CurrentItem;
            if (item != null)
            {
                this.follow(item).Inspectors++;
            }
        }

        /// <summary>
        /// Follows the first item selected in the active explorer instead of the one before, and
        /// drops every item no longer followed, among them replies that never opened.
        /// </summary>
        private void followSelection()
        {
            object item = null;
            Explorer explorer = this.application == null ? null : this.application.ActiveExplorer();
            if (explorer != null)
            {
                Selection selection = explorer.Selection;
                try
                {
                    if (selection != null && selection.Count > 0)
                    {
                        item = selection[1];
                    }
                }
                finally
                {
                    obdelixUtils.ReleaseComObject(selection);
                    obdelixUtils.ReleaseComObject(explorer);
                }
            }

            ItemEvents previous = this.followed.Find(delegate (ItemEvents f) { return f.InExplorer; });
            if (previous != null)
            {
                previous.InExplorer = false;
            }
            if (item != null)
            {
                this.follow(item).InExplorer = true;
            }
            foreach (ItemEvents unused in this.followed.FindAll(delegate (ItemEvents f) { return f.Unused; }))
            {
                this.drop(unused);
            }
        }

        /// <summary>
        /// The connection to the item, made when the item is not followed yet.
        /// </summary>
        private ItemEvents follow(object item)
        {
            ItemEvents itemEvents = this.followed.Find(delegate (ItemEvents f) { return object.ReferenceEquals(f.ItemObj, item); });
            if (itemEvents == null)
            {
                itemEvents = new ItemEvents(this);
                itemEvents.ConnectTo(item);
                this.followed.Add(itemEvents);
            }
            return itemEvents;
        }

        private void drop(ItemEvents itemEvents)
        {
            itemEvents.RemoveConnection();
            this.followed.Remove(itemEvents);
        }

        /// <summary>
        /// A reply, reply-all or forward of the item. When the handlers let it through, the new
        /// message is followed until it opens, and marked with the original's EntryID if asked.
        /// </summary>
        private void onResponse(EventHandler<obdelixItemActionEventArgs> handler, ItemEvents itemEvents, object response, OBDELIXCancelEventArgs e)
        {
            object original = itemEvents.ItemObj;
            this.raise(handler, itemEvents, e);
            if (e.Cancel || response == null)
            {
                return;
            }
            if (this.saveOriginalMessage)
            {
                this.saveOriginalID(original, response);
            }
            this.follow(response);
        }

        /// <summary>
        /// The item opens. A reply that opens is dropped here; its inspector follows it again.
        /// </summary>
        private void onOpen(ItemEvents itemEvents, OBDELIXCancelEventArgs e)
        {
            this.raise(this.ProcessOpen, itemEvents, e);
            if (itemEvents.Unused)
            {
                this.drop(itemEvents);
            }
        }

        /// <summary>
        /// The item's inspector closes.
        /// </summary>
        private void onClose(ItemEvents itemEvents, OBDELIXCancelEventArgs e)
        {
            if (e.Cancel || itemEvents.Inspectors == 0)
            {
                return;
            }
            itemEvents.Inspectors--;
            if (itemEvents.Unused)
            {
                this.drop(itemEvents);
            }
        }

        /// <summary>
        /// The item is sent, which closes its inspector.
        /// </summary>
        private void onSend(ItemEvents itemEvents, OBDELIXCancelEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }
            itemEvents.Inspectors = 0;
            if (itemEvents.Unused)
            {
                this.drop(itemEvents);
            }
        }

        private void raise(EventHandler<obdelixItemActionEventArgs> handler, ItemEvents itemEvents, OBDELIXCancelEventArgs e)
        {
            if (handler == null)
            {
                return;
            }
            object item = itemEvents.ItemObj;
            MailItem mail = item as MailItem;
            string entryID = mail == null ? null : mail.EntryID;
            obdelixItemActionEventArgs args = new obdelixItemActionEventArgs(item, entryID ?? string.Empty, this.isInspector(itemEvents), e.Cancel);
            handler(this, args);
            e.Cancel = args.Cancel;
        }

        /// <summary>
        /// An item open in an inspector and not selected in the explorer acts from its inspector;
        /// one that is both acts from the inspector only while that is the active one.
        /// </summary>
        private bool isInspector(ItemEvents itemEvents)
        {
            if (itemEvents.Inspectors == 0)
            {
                return false;
            }
            if (!itemEvents.InExplorer)
            {
                return true;
            }
            _Inspector activeInspector = this.application.ActiveInspector();
            try
            {
                return activeInspector != null && object.ReferenceEquals(activeInspector.CurrentItem, itemEvents.ItemObj);
            }
            finally
            {
                obdelixUtils.ReleaseComObject(activeInspector);
            }
        }

        private void saveOriginalID(object original, object response)
        {
            MailItem originalMail = original as MailItem;
            MailItem responseMail = response as MailItem;
            if (originalMail == null || responseMail == null || string.IsNullOrEmpty(originalMail.EntryID))
            {
                return;
            }
            UserProperties properties = responseMail.UserProperties;
            UserProperty property = null;
            try
            {
                property = properties.Add(obdelixOutlookUtils.OriginalIDPropertyName, OlUserPropertyType.olText, false, Type.Missing);
                property.Value = originalMail.EntryID;
            }
            finally
            {
                obdelixUtils.ReleaseComObject(property);
                obdelixUtils.ReleaseComObject(properties);
            }
        }
    }
}

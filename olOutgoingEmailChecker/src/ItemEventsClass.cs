/*
 * Intercepts Outlook's Reply and Reply All on a mail item. Before Outlook's own reply runs, it
 * checks the original's recipients and, if that warning is on, asks the user through
 * ReplyAllMessageBoxForm whether to reply, reply to all or cancel. When the user picks the other
 * action, the built-in event is cancelled and the chosen reply window is opened here instead. The
 * reply, reply-all and forward handlers also set static flags on AddinManager. The next item Open
 * handled here reads those flags, stores the item's body in an ORIGMESSAGE user property, saves
 * the item and clears all three flags, so a flag must already be set when the new item's Open is
 * processed.
 */
using System;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using ObroVik.MSO;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using ObroVik.AddIns.Common;
using Microsoft.Win32;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    ///<summary>
    /// OBDELIX Managed Outlook ItemEvents Class. OBDELIX wraps to .NET the following Outlook events: Application.ItemLoad, Application.ItemUnload, Explorer.SelectionChange.
    ///</summary>
    public class ItemEventsClass : OBDELIXOutlookItemEvents
    {
        ///<summary>
        /// A constructor. Called by the OBDELIX Outlook ItemEvents manager automatically.
        ///</summary>
        public ItemEventsClass(OBDELIXAddinModule module) : base(module) { }

        /// <summary>
        /// Casts the base module with as, so this is null when the module given to the constructor
        /// is not an AddinModule.
        /// </summary>
        public AddinModule Module { get { return base.Module as AddinModule; } }

        /// <summary>
        /// Decides what a plain Reply on ItemObj should become. The result is raReply unless the
        /// reply warning is on and the mail has more than one recipient, or has one To recipient
        /// whose address entry lists more than one member; in those cases
        /// ReplyAllMessageBoxForm.Show returns the user's choice. For example, one To recipient
        /// that is a list of five members prompts, while one ordinary contact does not. Items that
        /// are not MailItem always get raReply.
        /// </summary>
        private ReplyAllMessageBoxForm.ReplyAction Check4ReplyAction()
        {
            // Default returned whenever no prompt is shown, so the built-in reply goes ahead
            // unchanged.
            ReplyAllMessageBoxForm.ReplyAction replyAction = ReplyAllMessageBoxForm.ReplyAction.raReply;

            // With the warning off, no recipient is read at all.
            if (!AppOptions.boEnableReplyWarning)
                return replyAction;

            if (base.ItemObj is Outlook.MailItem)
            {
                // Each COM object taken here (recipients, recipient, address entry, members) is
                // released in its own finally, innermost first, so no reference to them outlives
                // the check even if the dialog or a property read throws.
                Outlook.Recipients recipients = null;
                try
                {
                    recipients = (base.ItemObj as Outlook.MailItem).Recipients;
                    if (recipients.Count == 1)
                    {
                        Outlook.Recipient recipient = null;
                        // Runs once, since Count is 1 in this branch; Outlook collections are
                        // indexed from 1.
                        for (int i = 1; i <= recipients.Count; i++)
                        {
                            recipient = recipients.Item(i);
                            if (recipient != null)
                            {
                                try
                                {
                                    // Only a To recipient is expanded; a single CC or BCC
                                    // recipient never prompts.
                                    if (recipient.Type == (int)Outlook.OlMailRecipientType.olTo)
                                    {
                                        Outlook.AddressEntry entry = recipient.AddressEntry;
                                        try
                                        {
                                            // Members lists the entries of a distribution list; a
                                            // null result counts as not a list and gives no
                                            // prompt.
                                            Outlook.AddressEntries dlEntries = entry.Members;
                                            if (dlEntries != null)
                                            {
                                                try
                                                {
                                                    if (dlEntries.Count > 1)
                                                    {
                                                        // The break leaves the loop once the user has
                                                        // answered, so this branch shows the dialog at most
                                                        // once.
                                                        replyAction = ReplyAllMessageBoxForm.Show();
                                                        break;
                                                    }
                                                }
                                                finally
                                                {
                                                    if (dlEntries != null)
                                                        obdelixUtils.ReleaseComObject(dlEntries);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (entry != null)
                                                obdelixUtils.ReleaseComObject(entry);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (recipient != null)
                                        obdelixUtils.ReleaseComObject(recipient);
                                }
                            }
                        }
                    }
                    // Exclusive with the single-recipient branch above: with two or more
                    // recipients of any type the prompt appears without the recipients being
                    // examined.
                    if (recipients.Count > 1)
                    {
                        if (AppOptions.boEnableReplyWarning)
                            replyAction = ReplyAllMessageBoxForm.Show();
                    }
                }
                finally
                {
                    if (recipients != null)
                        obdelixUtils.ReleaseComObject(recipients);

                    recipients = null;
                }
            }
            return replyAction;
        }
        /// <summary>
        /// Same test as Check4ReplyAction, but for a Reply All. The default is raReplyAll, and
        /// ReplyAllMessageBoxForm.ShowReplyAll returns the user's choice when the mail goes to one
        /// To list of more than one member or to several recipients.
        /// </summary>
        private ReplyAllMessageBoxForm.ReplyAction CheckReplyAllAction()
        {
            ReplyAllMessageBoxForm.ReplyAction replyAllAction = ReplyAllMessageBoxForm.ReplyAction.raReplyAll;

            if (!AppOptions.boEnableReplyAllWarning)
                return replyAllAction;

            if (base.ItemObj is Outlook.MailItem)
            {
                Outlook.Recipients recipients = null;
                try
                {
                    recipients = (base.ItemObj as Outlook.MailItem).Recipients;
                    if (recipients.Count == 1)
                    {
                        Outlook.Recipient recipient = null;
                        for (int i = 1; i <= recipients.Count; i++)
                        {
                            recipient = recipients.Item(i);
                            if (recipient != null)
                            {
                                try
                                {
                                    if (recipient.Type == (int)Outlook.OlMailRecipientType.olTo)
                                    {
                                        Outlook.AddressEntry entry = recipient.AddressEntry;
                                        try
                                        {
                                            Outlook.AddressEntries dlEntries = entry.Members;
                                            if (dlEntries != null)
                                            {
                                                try
                                                {
                                                    if (dlEntries.Count > 1)
                                                    {
                                                        replyAllAction = ReplyAllMessageBoxForm.ShowReplyAll();
                                                        break;
                                                    }
                                                }
                                                finally
                                                {
                                                    if (dlEntries != null)
                                                        obdelixUtils.ReleaseComObject(dlEntries);
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (entry != null)
                                                obdelixUtils.ReleaseComObject(entry);
                                        }
                                    }
                                }
                                finally
                                {
                                    if (recipient != null)
                                        obdelixUtils.ReleaseComObject(recipient);
                                }
                            }
                        }
                    }
                    if (recipients.Count > 1)
                    {
                        replyAllAction = ReplyAllMessageBoxForm.ShowReplyAll();
                    }
                }
                finally
                {
                    if (recipients != null)
                        obdelixUtils.ReleaseComObject(recipients);

                    recipients = null;
                }
            }
            return replyAllAction;
        }

        /// <summary>
        /// Tells whether the given inspector shows the same mail as Outlook's active inspector, by
        /// comparing the EntryID of both current items. A null inspector, no active inspector, or a
        /// current item that is not a MailItem on either side gives false.
        /// </summary>
        private bool IsActiveInspector(Outlook._Inspector mailItemInspector)
        {
            if (mailItemInspector == null)
                return false;

            Outlook._Inspector activeInspector = null;
            object inspectorItem = null;
            object activeItem = null;

            try
            {
                activeInspector = AddinModule.CurrentInstance.OutlookApp.ActiveInspector();
                if (activeInspector == null)
                    return false;

                inspectorItem = mailItemInspector.CurrentItem;
                if ((inspectorItem == null) || (!((inspectorItem) is Outlook.MailItem)))
                    return false;

                activeItem = activeInspector.CurrentItem;
                if ((activeItem == null) || (!((activeItem) is Outlook.MailItem)))
                    return false;

                // EntryID is compared case-sensitively (string.Compare), so a match means
                // both windows hold the same stored item.
                if (string.Compare((activeItem as Outlook.MailItem).EntryID, (inspectorItem as Outlook.MailItem).EntryID) == 0)
                    return true;
            }
            finally
            {
                // All three COM references are released on every path, including the early false
                // returns inside the try.
                if (activeInspector != null)
                {
                    obdelixUtils.ReleaseComObject(activeInspector);
                    activeInspector = null;
                }
                if (inspectorItem != null)
                {
                    obdelixUtils.ReleaseComObject(inspectorItem);
                    inspectorItem = null;
                }
                if (activeItem != null)
                {
                    obdelixUtils.ReleaseComObject(activeItem);
                    activeItem = null;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens a Reply All for mailItem in place of the built-in one. The original's inspector is
        /// closed first, with a prompt to save, when Outlook's CloseOrig preference is set, or else
        /// whenever it is not the active inspector. Then the reply is created and displayed, and
        /// its reference is released.
        /// </summary>
        private void ReplyAll(Outlook._MailItem mailItem)
        {
            bool closeOriginals = false;
            Outlook._Inspector inspector = mailItem.GetInspector;

            // The preference is read only for a saved mail that has an inspector; otherwise
            // closeOriginals stays false.
            if (mailItem.Saved && inspector != null)
            {
                AddinModule module = AddinModule.CurrentInstance;
                // Builds the per-version Outlook preferences key under HKEY_CURRENT_USER: a
                // VersionMajor of N gives Software\Microsoft\Office\N.0\Outlook\Preferences.
                string outlookKeyPath = String.Format(@"Software\Microsoft\Office\{0}.0\Outlook\Preferences", module.obdelixOutlookVersionInfo.VersionMajor.ToString());

                // Opened read-only; a missing key leaves closeOriginals false.
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(outlookKeyPath, false);
                try
                {
                    if (regKey != null)
                    {
                        // A missing CloseOrig value defaults to 0, which converts to false; a
                        // stored 1 gives true.
                        closeOriginals = Convert.ToBoolean(regKey.GetValue("CloseOrig", 0));
                    }
                }
                finally
                {
                    if (regKey != null)
                        regKey.Dispose();
                }
            }

            // With CloseOrig off, an inspector that is not the one on screen is still closed,
            // while the active one stays open beside the new reply.
            if (inspector != null && closeOriginals != false)
            {
                inspector.Close(Outlook.OlInspectorClose.olPromptForSave);
            }
            else if (inspector != null && !IsActiveInspector(inspector))
            {
                inspector.Close(Outlook.OlInspectorClose.olPromptForSave);
            }
            // Only the inspector is released here; mailItem is ItemObj, passed in by the caller,
            // and is not released by this method.
            obdelixUtils.ReleaseComObject(inspector);
            inspector = null;

            Outlook._MailItem mailReply = mailItem.ReplyAll();
            mailReply.Display(System.Type.Missing);

            // Releases only this local reference; the displayed reply window stays open.
            obdelixUtils.ReleaseComObject(mailReply);
            mailReply = null;
        }

        /// <summary>
        /// Mirror of ReplyAll that opens a plain Reply instead; it is used when the user turns a
        /// Reply All into a Reply.
        /// </summary>
        private void Reply(Outlook._MailItem mailItem)
        {
            bool closeOriginals = false;
            Outlook._Inspector inspector = mailItem.GetInspector;

            if (mailItem.Saved && inspector != null)
            {
                AddinModule module = AddinModule.CurrentInstance;
                string outlookKeyPath = String.Format(@"Software\Microsoft\Office\{0}.0\Outlook\Preferences", module.obdelixOutlookVersionInfo.VersionMajor.ToString());

                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(outlookKeyPath, false);
                try
                {
                    if (regKey != null)
                    {
                        closeOriginals = Convert.ToBoolean(regKey.GetValue("CloseOrig", 0));
                    }
                }
                finally
                {
                    if (regKey != null)
                        regKey.Dispose();
                }
            }

            if (inspector != null && closeOriginals != false)
            {
                inspector.Close(Outlook.OlInspectorClose.olPromptForSave);
            }
            else if (inspector != null && !IsActiveInspector(inspector))
            {
                inspector.Close(Outlook.OlInspectorClose.olPromptForSave);
            }
            obdelixUtils.ReleaseComObject(inspector);
            inspector = null;

            Outlook._MailItem mailReply = mailItem.Reply();
            mailReply.Display(System.Type.Missing);

            obdelixUtils.ReleaseComObject(mailReply);
            mailReply = null;
        }

        /// <summary>
        /// Handles Outlook's Reply event for ItemObj: e.Cancel false lets Outlook's own reply open,
        /// and true stops it. raReplyAll cancels the built-in reply after opening a Reply All here,
        /// and raCancel cancels without opening anything.
        /// </summary>
        public override void ProcessReply(object response, OBDELIXCancelEventArgs e)
        {
            ReplyAllMessageBoxForm.ReplyAction replyAction = Check4ReplyAction();
            switch (replyAction)
            {
                case ReplyAllMessageBoxForm.ReplyAction.raReply:
                    // Any of the flags makes SavePropReplyBody run, so a built-in reply going
                    // ahead is marked through boRunReplyAllEvent after the switch.
                    AddinManager.boRunReplyEvent = false;
                    e.Cancel = false;
                    break;
                case ReplyAllMessageBoxForm.ReplyAction.raReplyAll:
                    // Set before ReplyAll displays the new window, so the flag is already in place
                    // if that window's Open reaches SavePropReplyBody.
                    AddinManager.boRunReplyEvent = true;
                    ReplyAll((Outlook.MailItem)base.ItemObj);
                    e.Cancel = true;
                    break;
                case ReplyAllMessageBoxForm.ReplyAction.raCancel:
                    AddinManager.boRunReplyEvent = false;
                    e.Cancel = true;
                    break;
            }
            // Set only when the built-in reply goes ahead, so that reply has its body saved when it
            // opens; after a cancel, or a reply-all already opened above, no flag is left behind.
            AddinManager.boRunReplyAllEvent = !e.Cancel;
        }

        /// <summary>
        /// Mirror of ProcessReply for Reply All. raReply opens a plain Reply here and cancels the
        /// built-in one, raReplyAll lets Outlook continue, and the line after the switch marks the
        /// continuing case through boRunReplyEvent.
        /// </summary>
        public override void ProcessReplyAll(object response, OBDELIXCancelEventArgs e)
        {
            ReplyAllMessageBoxForm.ReplyAction replyAllAction = CheckReplyAllAction();
            switch (replyAllAction)
            {
                case ReplyAllMessageBoxForm.ReplyAction.raReply:
                    AddinManager.boRunReplyAllEvent = true;
                    Reply((Outlook.MailItem)base.ItemObj);
                    e.Cancel = true;
                    break;
                case ReplyAllMessageBoxForm.ReplyAction.raReplyAll:
                    AddinManager.boRunReplyAllEvent = false;
                    e.Cancel = false;
                    break;
                case ReplyAllMessageBoxForm.ReplyAction.raCancel:
                    AddinManager.boRunReplyAllEvent = false;
                    e.Cancel = true;
                    break;
            }
            AddinManager.boRunReplyEvent = !e.Cancel;
        }

        /// <summary>
        /// Marks a forward without cancelling it; with this flag set, SavePropReplyBody also adds
        /// FORWARDATTACHMENTSFLAG when the item has attachments.
        /// </summary>
        public override void ProcessForward(object forward, OBDELIXCancelEventArgs e)
        {
            AddinManager.boRunForwardEvent = true;
        }

        /// <summary>
        /// Passes ItemObj as MailItem, which is null for other item types; SavePropReplyBody logs
        /// that case when a flag is set.
        /// </summary>
        public override void ProcessOpen(OBDELIXCancelEventArgs e)
        {
            SavePropReplyBody(base.ItemObj as Outlook.MailItem);
        }

        /// <summary>
        /// Acts only while a reply, reply-all or forward flag is set. It stores the item's body in
        /// the ORIGMESSAGE user property and saves the item, returning true once UserProperties was
        /// obtained. Whatever the outcome, the finally clears all three flags, so the first Open
        /// that reaches here consumes them.
        /// </summary>
        public bool SavePropReplyBody(Outlook.MailItem miMail)
        {
            bool result = false;

            if (AddinManager.boRunReplyEvent || AddinManager.boRunForwardEvent || AddinManager.boRunReplyAllEvent)
            {
                Outlook.UserProperties ups = null;
                Outlook.UserProperty up = null;

                try
                {
                    if (miMail != null && miMail is Outlook.MailItem)
                    {
                        ups = miMail.UserProperties;
                        if (ups != null && ups is Outlook.UserProperties)
                        {
                            result = true;
                            miMail.Save();
                            // The yes/no property is added only for forwards that carry
                            // attachments; its reference is released at once so up can hold
                            // ORIGMESSAGE below.
                            if (AddinManager.boRunForwardEvent && miMail.Attachments.Count > 0)
                            {
                                up = ups.Add("FORWARDATTACHMENTSFLAG", Outlook.OlUserPropertyType.olYesNo, false, System.Type.Missing);
                                up.Value = true;
                                obdelixUtils.ReleaseComObject(up);
                                up = null;
                            }
                            up = ups.Add("ORIGMESSAGE", Outlook.OlUserPropertyType.olKeywords, false, System.Type.Missing);
                            string msg = miMail.Body;
                            // An empty or null Body falls back to reading the body through the
                            // item's MAPI object.
                            if (string.IsNullOrEmpty(msg))
                                msg = ObroVik.AddIns.Common.OL.MAPIFunctions.GetBody(miMail.MAPIOBJECT);
                            up.Value = msg;
                            // This second save writes the user properties just added into the
                            // stored item.
                            miMail.Save();

                        }
                        else
                        {
                            wUtils.LogFileWrite("SavePropReplyBody: miMail.UserProperties not is Outlook.UserProperties");
                        }
                    }
                    else
                    {
                        wUtils.LogFileWrite("SavePropReplyBody: miMail not is Outlook.MailItem");
                    }
                }
                finally
                {
                    AddinManager.boRunReplyEvent = false;
                    AddinManager.boRunReplyAllEvent = false;
                    AddinManager.boRunForwardEvent = false;

                    // Here up is the ORIGMESSAGE property, or null if adding it was never reached.
                    if (up != null)
                        obdelixUtils.ReleaseComObject(up);

                    if (ups != null)
                        obdelixUtils.ReleaseComObject(ups);
                }
            }
            return result;
        }

        /// <summary>
        /// The remaining item events are received but do nothing here, and none of them sets
        /// e.Cancel.
        /// </summary>
        public override void ProcessClose(OBDELIXCancelEventArgs e) { }
        public override void ProcessAttachmentAdd(object attachment) { }
        public override void ProcessAttachmentRead(object attachment) { }
        public override void ProcessBeforeAttachmentSave(object attachment, OBDELIXCancelEventArgs e) { }
        public override void ProcessBeforeCheckNames(OBDELIXCancelEventArgs e) { }
        public override void ProcessCustomAction(object action, object response, OBDELIXCancelEventArgs e) { }
        public override void ProcessCustomPropertyChange(string name) { }
        public override void ProcessPropertyChange(string name) { }
        public virtual void ProcessReadComplete(OBDELIXCancelEventArgs e) { }
        public override void ProcessRead() { }
        public override void ProcessSend(OBDELIXCancelEventArgs e) { }
        public override void ProcessWrite(OBDELIXCancelEventArgs e) { }
        public override void ProcessBeforeDelete(object item, OBDELIXCancelEventArgs e) { }
        public override void ProcessAttachmentRemove(object attachment) { }
        public override void ProcessBeforeAttachmentAdd(object attachment, OBDELIXCancelEventArgs e) { }
        public override void ProcessBeforeAttachmentPreview(object attachment, OBDELIXCancelEventArgs e) { }
        public override void ProcessBeforeAttachmentRead(object attachment, OBDELIXCancelEventArgs e) { }
        public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, OBDELIXCancelEventArgs e) { }
        public override void ProcessUnload() { }
        public override void ProcessBeforeAutoSave(OBDELIXCancelEventArgs e) { }
        public override void ProcessBeforeRead() { }
        public override void ProcessAfterWrite() { }
	}
}

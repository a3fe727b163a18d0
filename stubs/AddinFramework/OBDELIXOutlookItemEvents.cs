// Stands in for the add-in framework (ObroVik.MSO): the base class that passes one Outlook item's
// events to its Process* methods.
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ObroVik.MSO
{
    /// <summary>
    /// While connected to an item, the item's Reply, ReplyAll, Forward, Open, Send and Close events
    /// call ProcessReply, ProcessReplyAll, ProcessForward, ProcessOpen, ProcessSend and ProcessClose,
    /// and e.Cancel goes back to the item. The other Process* methods are never called by the
    /// stand-in. All of them do nothing here.
    /// </summary>
    public class OBDELIXOutlookItemEvents
    {
        private Outlook.ItemEvents_10_Event events;

        public OBDELIXOutlookItemEvents(OBDELIXAddinModule module)
        {
            this.Module = module;
        }

        public OBDELIXAddinModule Module { get; private set; }

        /// <summary>
        /// The connected item, null when not connected.
        /// </summary>
        public object ItemObj { get; private set; }

        public void ConnectTo(object item)
        {
            this.RemoveConnection();
            this.ItemObj = item;
            this.events = item as Outlook.ItemEvents_10_Event;
            if (this.events != null)
            {
                this.events.Reply += this.item_Reply;
                this.events.ReplyAll += this.item_ReplyAll;
                this.events.Forward += this.item_Forward;
                this.events.Open += this.item_Open;
                this.events.Send += this.item_Send;
                this.events.Close += this.item_Close;
            }
        }

        public void RemoveConnection()
        {
            if (this.events != null)
            {
                this.events.Reply -= this.item_Reply;
                this.events.ReplyAll -= this.item_ReplyAll;
                this.events.Forward -= this.item_Forward;
                this.events.Open -= this.item_Open;
                this.events.Send -= this.item_Send;
                this.events.Close -= this.item_Close;
                this.events = null;
            }
            this.ItemObj = null;
        }

        public virtual void ProcessReply(object response, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessReplyAll(object response, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessForward(object forward, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessOpen(OBDELIXCancelEventArgs e) { }
        public virtual void ProcessClose(OBDELIXCancelEventArgs e) { }
        public virtual void ProcessSend(OBDELIXCancelEventArgs e) { }
        public virtual void ProcessAttachmentAdd(object attachment) { }
        public virtual void ProcessAttachmentRead(object attachment) { }
        public virtual void ProcessAttachmentRemove(object attachment) { }
        public virtual void ProcessBeforeAttachmentSave(object attachment, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentAdd(object attachment, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentPreview(object attachment, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentRead(object attachment, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentWriteToTempFile(object attachment, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeCheckNames(OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeDelete(object item, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessBeforeAutoSave(OBDELIXCancelEventArgs e) { }
        public virtual void ProcessWrite(OBDELIXCancelEventArgs e) { }
        public virtual void ProcessCustomAction(object action, object response, OBDELIXCancelEventArgs e) { }
        public virtual void ProcessCustomPropertyChange(string name) { }
        public virtual void ProcessPropertyChange(string name) { }
        public virtual void ProcessRead() { }
        public virtual void ProcessUnload() { }
        public virtual void ProcessBeforeRead() { }
        public virtual void ProcessAfterWrite() { }

        private void item_Reply(object Response, ref bool Cancel)
        {
            OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs(Cancel);
            OBDELIXAddinModule.Guard(this.Module, delegate { this.ProcessReply(Response, e); });
            Cancel = e.Cancel;
        }

        private void item_ReplyAll(object Response, ref bool Cancel)
        {
            OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs(Cancel);
            OBDELIXAddinModule.Guard(this.Module, delegate { this.ProcessReplyAll(Response, e); });
            Cancel = e.Cancel;
        }

        private void item_Forward(object Forward, ref bool Cancel)
        {
            OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs(Cancel);
            OBDELIXAddinModule.Guard(this.Module, delegate { this.ProcessForward(Forward, e); });
            Cancel = e.Cancel;
        }

        private void item_Open(ref bool Cancel)
        {
            OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs(Cancel);
            OBDELIXAddinModule.Guard(this.Module, delegate { this.ProcessOpen(e); });
            Cancel = e.Cancel;
        }

        private void item_Send(ref bool Cancel)
        {
            OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs(Cancel);
            OBDELIXAddinModule.Guard(this.Module, delegate { this.ProcessSend(e); });
            Cancel = e.Cancel;
        }

        private void item_Close(ref bool Cancel)
        {
            OBDELIXCancelEventArgs e = new OBDELIXCancelEventArgs(Cancel);
            OBDELIXAddinModule.Guard(this.Module, delegate { this.ProcessClose(e); });
            Cancel = e.Cancel;
        }
    }
}

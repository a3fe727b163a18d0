// Stands in for the add-in framework (ObroVik.MSO): the component that passes Outlook's application,
// explorer and inspector events to the add-in while its module is connected.
using System;
using System.ComponentModel;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ObroVik.MSO
{
    public class OBDELIXOutlookAppEvents : Component
    {
        /// <summary>
        /// Which further event groups the component handles. The stand-in passes on the same events
        /// whatever it says.
        /// </summary>
        public class HandledOutlookEvents
        {
            public HandledOutlookEvents(bool first, bool second)
            {
            }
        }

        private OBDELIXAddinModule module;
        private Outlook.ApplicationEvents_11_Event application;
        private Outlook.Explorer explorer;
        private Outlook.Inspectors inspectors;

        public OBDELIXOutlookAppEvents(IContainer container)
        {
            container.Add(this);
        }

        public HandledOutlookEvents HandleEvents { get; set; }

        /// <summary>
        /// Raised by the module once it has connected (after AddinStartupComplete).
        /// </summary>
        public event EventHandler Startup;

        /// <summary>
        /// Outlook's application Quit.
        /// </summary>
        public event EventHandler Quit;

        /// <summary>
        /// Outlook's application ItemSend; e.Cancel set to true stops the send.
        /// </summary>
        public event OBDELIXOlItemSend_EventHandler ItemSend;

        /// <summary>
        /// The active explorer's InlineResponse, with the response item.
        /// </summary>
        public event OBDELIXOlExplorerInlineResponse_EventHandler ExplorerInlineResponse;

        /// <summary>
        /// The active explorer's SelectionChange; the selection is read from the explorer.
        /// </summary>
        public event EventHandler ExplorerSelectionChange;

        /// <summary>
        /// Inspectors.NewInspector, with the inspector that opened.
        /// </summary>
        public event OBDELIXOlNewInspector_EventHandler NewInspector;

        internal void Attach(OBDELIXAddinModule module)
        {
            this.module = module;

            this.application = module.HostApplication as Outlook.ApplicationEvents_11_Event;
            if (this.application != null)
            {
                this.application.ItemSend += this.application_ItemSend;
                this.application.Quit += this.application_Quit;
            }

            Outlook._Application app = module.HostApplication as Outlook._Application;
            if (app == null)
                return;

            this.explorer = app.ActiveExplorer();
            if (this.explorer != null)
            {
                this.explorer.SelectionChange += this.explorer_SelectionChange;
                this.explorer.InlineResponse += this.explorer_InlineResponse;
            }

            this.inspectors = app.Inspectors;
            if (this.inspectors != null)
                this.inspectors.NewInspector += this.inspectors_NewInspector;
        }

        internal void Detach()
        {
            if (this.application != null)
            {
                this.application.ItemSend -= this.application_ItemSend;
                this.application.Quit -= this.application_Quit;
                this.application = null;
            }
            if (this.explorer != null)
            {
                this.explorer.SelectionChange -= this.explorer_SelectionChange;
                this.explorer.InlineResponse -= this.explorer_InlineResponse;
                this.explorer = null;
            }
            if (this.inspectors != null)
            {
                this.inspectors.NewInspector -= this.inspectors_NewInspector;
                this.inspectors = null;
            }
        }

        internal void RaiseStartup()
        {
            this.RaiseEventHandler(this.Startup);
        }

        private void application_ItemSend(object Item, ref bool Cancel)
        {
            OBDELIXOlItemSend_EventHandler handler = this.ItemSend;
            if (handler == null)
                return;
            OBDELIXOlItemSendEventArgs e = new OBDELIXOlItemSendEventArgs(Item, Cancel);
            OBDELIXAddinModule.Guard(this.module, delegate { handler(this, e); });
            Cancel = e.Cancel;
        }

        private void application_Quit()
        {
            this.RaiseEventHandler(this.Quit);
        }

        private void explorer_SelectionChange()
        {
            this.RaiseEventHandler(this.ExplorerSelectionChange);
        }

        private void explorer_InlineResponse(object Item)
        {
            OBDELIXOlExplorerInlineResponse_EventHandler handler = this.ExplorerInlineResponse;
            if (handler != null)
                OBDELIXAddinModule.Guard(this.module, delegate { handler(this, Item); });
        }

        private void inspectors_NewInspector(Outlook.Inspector Inspector)
        {
            OBDELIXOlNewInspector_EventHandler handler = this.NewInspector;
            if (handler != null)
                OBDELIXAddinModule.Guard(this.module, delegate { handler(this, Inspector); });
        }

        private void RaiseEventHandler(EventHandler handler)
        {
            if (handler != null)
                OBDELIXAddinModule.Guard(this.module, delegate { handler(this, EventArgs.Empty); });
        }
    }
}

// Stand-in for the running Outlook application of the Outlook object model: the in-memory
// application with its version, session, explorer (selection, command bars), inspectors and
// language settings. The host creates it and raises Startup/Quit through it.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public class MemoryApplication : Application
    {
        private readonly MemoryNameSpace session;
        private readonly MemoryExplorer explorer;
        private readonly MemoryInspectors inspectors;
        private readonly MemoryLanguageSettings languageSettings;
        private ApplicationEvents_11_ItemSendEventHandler itemSend;

        public MemoryApplication()
        {
            this.Version = "15.0.0.0";
            this.session = new MemoryNameSpace(this);
            this.explorer = new MemoryExplorer();
            this.inspectors = new MemoryInspectors();
            this.languageSettings = new MemoryLanguageSettings();
        }

        public event ApplicationEvents_11_ItemSendEventHandler ItemSend
        {
            add { this.itemSend += value; }
            remove { this.itemSend -= value; }
        }

        public event ApplicationEvents_11_StartupEventHandler Startup;

        public event ApplicationEvents_11_QuitEventHandler Quit;

        /// <summary>
        /// The full dotted version, e.g. "15.0.0.0".
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// The part of Version before the first dot; setting it keeps the rest of the version.
        /// </summary>
        public int MajorVersion
        {
            get { return Convert.ToInt32(this.Version.Substring(0, this.Version.IndexOf('.'))); }
            set { this.Version = value.ToString() + this.Version.Substring(this.Version.IndexOf('.')); }
        }

        public MemoryNameSpace Session
        {
            get { return this.session; }
        }

        NameSpace _Application.Session
        {
            get { return this.session; }
        }

        public MemoryInspectors Inspectors
        {
            get { return this.inspectors; }
        }

        Inspectors _Application.Inspectors
        {
            get { return this.inspectors; }
        }

        public MemoryLanguageSettings LanguageSettings
        {
            get { return this.languageSettings; }
        }

        Microsoft.Office.Core.LanguageSettings _Application.LanguageSettings
        {
            get { return this.languageSettings; }
        }

        public MemoryExplorer ActiveExplorer()
        {
            return this.explorer;
        }

        Explorer _Application.ActiveExplorer()
        {
            return this.explorer;
        }

        /// <summary>
        /// The open inspector activated last, or null when none is open.
        /// </summary>
        public Inspector ActiveInspector()
        {
            return this.inspectors.Active;
        }

        /// <summary>
        /// A new, empty mail item of the profile's first account; it is in no folder.
        /// </summary>
        public MemoryMailItem CreateMailItem()
        {
            return new MemoryMailItem(this, this.session.Accounts.Count > 0 ? this.session.Accounts[0] : null);
        }

        public void RaiseStartup()
        {
            ApplicationEvents_11_StartupEventHandler handler = this.Startup;
            if (handler != null)
                handler();
        }

        public void RaiseQuit()
        {
            ApplicationEvents_11_QuitEventHandler handler = this.Quit;
            if (handler != null)
                handler();
        }

        /// <summary>
        /// Returns false when a listener cancelled the send.
        /// </summary>
        internal bool RaiseItemSend(MemoryMailItem item)
        {
            bool cancel = false;
            ApplicationEvents_11_ItemSendEventHandler handler = this.itemSend;
            if (handler != null)
                handler(item, ref cancel);
            return !cancel;
        }
    }

    /// <summary>
    /// Language ids by kind; every kind answers 1033 until set.
    /// </summary>
    public class MemoryLanguageSettings : Microsoft.Office.Core.LanguageSettings
    {
        private readonly Dictionary<Microsoft.Office.Core.MsoAppLanguageID, int> ids = new Dictionary<Microsoft.Office.Core.MsoAppLanguageID, int>();

        public int this[Microsoft.Office.Core.MsoAppLanguageID Id]
        {
            get
            {
                int id;
                return this.ids.TryGetValue(Id, out id) ? id : 1033;
            }
            set { this.ids[Id] = value; }
        }
    }

    public class MemoryExplorer : Explorer
    {
        private readonly MemorySelection selection = new MemorySelection();
        private readonly MemoryCommandBars commandBars;

        internal MemoryExplorer()
        {
            this.commandBars = new MemoryCommandBars(this);
        }

        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;

        public event ExplorerEvents_10_InlineResponseEventHandler InlineResponse;

        public Microsoft.Office.Core.CommandBars CommandBars
        {
            get { return this.commandBars; }
        }

        public Selection Selection
        {
            get { return this.selection; }
        }

        /// <summary>
        /// Makes the given items the selection (none clears it) and raises SelectionChange.
        /// </summary>
        public void Select(params MemoryMailItem[] items)
        {
            this.selection.Items.Clear();
            this.selection.Items.AddRange(items);
            ExplorerEvents_10_SelectionChangeEventHandler handler = this.SelectionChange;
            if (handler != null)
                handler();
        }

        /// <summary>
        /// Tells the listeners that a response is being written inline in the reading pane.
        /// </summary>
        public void RaiseInlineResponse(MemoryMailItem item)
        {
            ExplorerEvents_10_InlineResponseEventHandler handler = this.InlineResponse;
            if (handler != null)
                handler(item);
        }
    }

    public class MemorySelection : Selection
    {
        internal readonly List<object> Items = new List<object>();

        public int Count
        {
            get { return this.Items.Count; }
        }

        public object this[int Index]
        {
            get { return this.Items[Index - 1]; }
        }
    }

    public class MemoryCommandBars : Microsoft.Office.Core.CommandBars
    {
        private readonly MemoryExplorer explorer;

        internal MemoryCommandBars(MemoryExplorer explorer)
        {
            this.explorer = explorer;
        }

        /// <summary>
        /// "Reply" and "ReplyAll" run on the item selected in the explorer and display the response
        /// unless a listener cancelled it. Nothing happens when no mail item is selected.
        /// </summary>
        public void ExecuteMso(string idMso)
        {
            if (idMso != "Reply" && idMso != "ReplyAll")
                throw new ArgumentException("Value does not fall within the expected range.", "idMso");

            MemoryMailItem item = this.explorer.Selection.Count > 0 ? this.explorer.Selection[1] as MemoryMailItem : null;
            if (item == null)
                return;

            MailItem response = idMso == "Reply" ? item.Reply() : item.ReplyAll();
            if (response != null)
                response.Display(System.Type.Missing);
        }
    }

    public class MemoryInspectors : Inspectors
    {
        // The open inspectors; the last one is the active one.
        private readonly List<MemoryInspector> open = new List<MemoryInspector>();

        internal MemoryInspectors()
        {
        }

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        public int Count
        {
            get { return this.open.Count; }
        }

        internal MemoryInspector Active
        {
            get { return this.open.Count > 0 ? this.open[this.open.Count - 1] : null; }
        }

        internal bool Contains(MemoryInspector inspector)
        {
            return this.open.Contains(inspector);
        }

        internal void Add(MemoryInspector inspector)
        {
            this.open.Add(inspector);
            InspectorsEvents_NewInspectorEventHandler handler = this.NewInspector;
            if (handler != null)
                handler(inspector);
        }

        internal void Activate(MemoryInspector inspector)
        {
            if (this.open.Remove(inspector))
                this.open.Add(inspector);
        }

        internal void Remove(MemoryInspector inspector)
        {
            this.open.Remove(inspector);
        }
    }

    /// <summary>
    /// The window of one item. The host shows it on NewInspector, sets Handle to its window and
    /// closes that window on Closed.
    /// </summary>
    public class MemoryInspector : Inspector, IWin32Window
    {
        private readonly MemoryApplication application;
        private readonly MemoryMailItem item;

        internal MemoryInspector(MemoryApplication application, MemoryMailItem item)
        {
            this.application = application;
            this.item = item;
        }

        /// <summary>
        /// Raised after the inspector has closed.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// IntPtr.Zero until the host sets the handle of the window that shows the item.
        /// </summary>
        public IntPtr Handle { get; set; }

        public object CurrentItem
        {
            get { return this.item; }
        }

        public void Close(OlInspectorClose SaveMode)
        {
            this.item.Close(SaveMode);
        }

        /// <summary>
        /// Makes this open inspector the application's active inspector.
        /// </summary>
        public void Activate()
        {
            this.application.Inspectors.Activate(this);
        }

        internal bool IsOpen
        {
            get { return this.application.Inspectors.Contains(this); }
        }

        internal void Show()
        {
            if (this.IsOpen)
                this.Activate();
            else
                this.application.Inspectors.Add(this);
        }

        internal void OnClosed()
        {
            this.application.Inspectors.Remove(this);
            EventHandler handler = this.Closed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}

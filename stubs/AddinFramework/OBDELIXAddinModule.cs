// Stands in for the add-in framework (ObroVik.MSO): the add-in module, which a host connects and
// disconnects the way Office connects a COM add-in, and which registers the add-in for Outlook.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ObroVik.MSO
{
    public class OBDELIXAddinModule : Component
    {
        /// <summary>
        /// The ribbon Office asks for when an Outlook 2010 or later explorer opens; Outlook 2007 and
        /// older have no explorer ribbon.
        /// </summary>
        private const string ExplorerRibbonId = "Microsoft.Outlook.Explorer";
        private const string AddinsKey = @"Software\Microsoft\Office\Outlook\Addins\";
        private const string ClassesKey = @"Software\Classes\";

        private IContainer container;
        private Control messageWindow;

        public OBDELIXAddinModule()
        {
            CurrentInstance = this;
        }

        /// <summary>
        /// The module most recently created or connected.
        /// </summary>
        public static OBDELIXAddinModule CurrentInstance { get; private set; }

        public object HostApplication { get; private set; }

        public int HostMajorVersion { get; private set; }

        public OBDELIXHostBitness HostBitness { get; private set; }

        public string OutlookProfileName { get; private set; }

        /// <summary>
        /// Set by the host before it connects the module.
        /// </summary>
        public OutlookShutdownBehavior OutlookShutdownBehavior { get; set; }

        public string AddinName { get; set; }

        public string Namespace { get; set; }

        public OBDELIXOfficeHostApp SupportedApps { get; set; }

        /// <summary>
        /// Kept only; the stand-in always registers for the current user.
        /// </summary>
        public bool RegisterForAllUsers { get; set; }

        public event OBDELIXEvents_EventHandler AddinInitialize;

        public event OBDELIXRibbonBeforeCreate_EventHandler OnRibbonBeforeCreate;

        public event OBDELIXEvents_EventHandler AddinStartupComplete;

        public event OBDELIXEvents_EventHandler AddinBeginShutdown;

        public event OBDELIXEvents_EventHandler AddinFinalize;

        public event OBDELIXError_EventHandler OnError;

        public event OBDELIXSendMessage_EventHandler OnSendMessage;

        /// <summary>
        /// The container the module's components live in; a module built by the designer returns its
        /// own.
        /// </summary>
        public virtual IContainer GetContainer()
        {
            if (this.container == null)
                this.container = new Container();
            return this.container;
        }

        /// <summary>
        /// The stand-in leaves nothing in the host to remove.
        /// </summary>
        public virtual void UninstallControls()
        {
        }

        /// <summary>
        /// What Office does when it loads the add-in. Call it on the UI thread: posted messages
        /// (SendMessage) are delivered on the thread that connected the module, when its message
        /// loop runs.
        /// </summary>
        public void Connect(object application, int hostMajorVersion, string profileName)
        {
            this.HostApplication = application;
            this.HostMajorVersion = hostMajorVersion;
            this.OutlookProfileName = profileName;
            this.HostBitness = Environment.Is64BitProcess ? OBDELIXHostBitness.Bitness64 : OBDELIXHostBitness.Bitness32;
            CurrentInstance = this;

            this.messageWindow = new Control();
            this.messageWindow.CreateControl();

            foreach (OBDELIXOutlookAppEvents appEvents in this.GetAppEvents())
                appEvents.Attach(this);

            this.RaiseModuleEvent(this.AddinInitialize);
            if (this.HostMajorVersion >= 14)
            {
                this.Guard(delegate
                {
                    OBDELIXRibbonBeforeCreate_EventHandler handler = this.OnRibbonBeforeCreate;
                    if (handler != null)
                        handler(this, ExplorerRibbonId);
                });
            }
            this.RaiseModuleEvent(this.AddinStartupComplete);

            foreach (OBDELIXOutlookAppEvents appEvents in this.GetAppEvents())
                appEvents.RaiseStartup();
        }

        /// <summary>
        /// What Office does when it unloads the add-in. Outlook's Quit comes before it, raised by the
        /// host through the application.
        /// </summary>
        public void Disconnect()
        {
            this.RaiseModuleEvent(this.AddinBeginShutdown);
            this.RaiseModuleEvent(this.AddinFinalize);

            foreach (OBDELIXOutlookAppEvents appEvents in this.GetAppEvents())
                appEvents.Detach();

            if (this.messageWindow != null)
            {
                this.messageWindow.Dispose();
                this.messageWindow = null;
            }
        }

        /// <summary>
        /// Posts msg: OnSendMessage is raised with it after the current handler has returned, when
        /// the message loop of the thread that connected the module runs.
        /// </summary>
        public void SendMessage(int msg)
        {
            this.messageWindow.BeginInvoke(new MethodInvoker(delegate
            {
                this.Guard(delegate
                {
                    OBDELIXSendMessage_EventHandler handler = this.OnSendMessage;
                    if (handler != null)
                        handler(this, new OBDELIXSendMessageEventArgs(msg));
                });
            }));
        }

        /// <summary>
        /// The handle of the window the host shows for the inspector, zero if it shows none.
        /// </summary>
        public IntPtr GetOutlookWindowHandle(object inspector)
        {
            IWin32Window window = inspector as IWin32Window;
            return window != null ? window.Handle : IntPtr.Zero;
        }

        /// <summary>
        /// Registers the add-in for Outlook in the current user's registry: the add-in key with its
        /// friendly name and LoadBehavior 3 (load at startup), and the class under its ProgId and
        /// CLSID with the assembly path in CodeBase. The module is created once to read its name.
        /// </summary>
        public static void OBDELIXRegister(Type t)
        {
            string progId = GetProgId(t);
            string clsid = GetClsid(t);
            string friendlyName = progId;

            OBDELIXAddinModule current = CurrentInstance;
            using (OBDELIXAddinModule module = (OBDELIXAddinModule)Activator.CreateInstance(t))
            {
                if (!string.IsNullOrEmpty(module.AddinName))
                    friendlyName = module.AddinName;
            }
            CurrentInstance = current;

            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AddinsKey + progId))
            {
                key.SetValue("FriendlyName", friendlyName);
                key.SetValue("Description", friendlyName);
                key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
            }
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ClassesKey + progId + @"\CLSID"))
                key.SetValue("", clsid);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ClassesKey + @"CLSID\" + clsid + @"\InprocServer32"))
            {
                key.SetValue("", "mscoree.dll");
                key.SetValue("Class", t.FullName);
                key.SetValue("Assembly", t.Assembly.FullName);
                key.SetValue("CodeBase", t.Assembly.Location);
            }
        }

        /// <summary>
        /// Removes what OBDELIXRegister wrote.
        /// </summary>
        public static void OBDELIXUnregister(Type t)
        {
            string progId = GetProgId(t);
            Registry.CurrentUser.DeleteSubKeyTree(AddinsKey + progId, false);
            Registry.CurrentUser.DeleteSubKeyTree(ClassesKey + progId, false);
            Registry.CurrentUser.DeleteSubKeyTree(ClassesKey + @"CLSID\" + GetClsid(t), false);
        }

        /// <summary>
        /// Runs code that raises one of the add-in's handlers. An exception escaping it goes to
        /// OnError; it is rethrown if nobody handles it there.
        /// </summary>
        internal void Guard(Action raise)
        {
            try
            {
                raise();
            }
            catch (Exception exc)
            {
                OBDELIXError_EventHandler handler = this.OnError;
                if (handler == null)
                    throw;
                OBDELIXErrorEventArgs e = new OBDELIXErrorEventArgs(exc);
                handler(e);
                if (!e.Handled)
                    throw;
            }
        }

        /// <summary>
        /// Guard through the given module, else the current one; without a module the code just runs.
        /// </summary>
        internal static void Guard(OBDELIXAddinModule module, Action raise)
        {
            if (module == null)
                module = CurrentInstance;
            if (module != null)
                module.Guard(raise);
            else
                raise();
        }

        private void RaiseModuleEvent(OBDELIXEvents_EventHandler handler)
        {
            if (handler != null)
                this.Guard(delegate { handler(this, EventArgs.Empty); });
        }

        private System.Collections.Generic.List<OBDELIXOutlookAppEvents> GetAppEvents()
        {
            System.Collections.Generic.List<OBDELIXOutlookAppEvents> list = new System.Collections.Generic.List<OBDELIXOutlookAppEvents>();
            foreach (IComponent component in this.GetContainer().Components)
            {
                OBDELIXOutlookAppEvents appEvents = component as OBDELIXOutlookAppEvents;
                if (appEvents != null)
                    list.Add(appEvents);
            }
            return list;
        }

        private static string GetProgId(Type t)
        {
            ProgIdAttribute attribute = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
            return attribute != null ? attribute.Value : t.FullName;
        }

        private static string GetClsid(Type t)
        {
            GuidAttribute attribute = (GuidAttribute)Attribute.GetCustomAttribute(t, typeof(GuidAttribute));
            Guid guid = attribute != null ? new Guid(attribute.Value) : t.GUID;
            return guid.ToString("B").ToUpperInvariant();
        }
    }
}

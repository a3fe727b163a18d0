/*
 * Sets up an Outlook COM add-in module and wires its menu, ribbon tab and event components to an
 * AddinManager. The constructor builds the components, then replaces the skin name and captions
 * set there with shared and localized values, and only then creates the manager. At add-in
 * initialization the host version decides whether the explorer main menu is built or kept off the
 * ribbon, and the ribbon tab reaches the manager just before the ribbon is created. Static helpers
 * expose the running module and its Outlook application.
 */
namespace ObroVik.AddIns.olOutgoingEmailChecker {
    /// <summary>
    ///   Represents the Add-in Express add-in module class.
    /// </summary>
    [System.Runtime.InteropServices.ProgId("olOutgoingEmailChecker.AddinModule")]
    [System.Runtime.InteropServices.Guid("616A1C76-B9F3-4F38-ADEF-B16D3D3A1B84")]
    public class AddinModule : ObroVik.MSO.OBDELIXAddinModule, ObroVik.AddIns.Common.IMainModule {

        #region AddinModule class overrides

        /// <summary>
        /// Assigned last in the constructor, so CreateRibbon and CreateExplorerMainMenu check it
        /// for null and do nothing while it is unset.
        /// </summary>
        private AddinManager manager;
        /// <summary>
        ///   Represents the constructor for the AddinModule class.
        /// </summary>
        public AddinModule()
            : base() {
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.ABSkin2015 ).Assembly);
            InitializeComponent();
            // Runs after InitializeComponent so this shared skin name replaces the "Blue_buttons"
            // value assigned there.
            defaultLookAndFeel1.LookAndFeel.SkinName = ObroVik.AddIns.Common.DPIImages.SkinName;
            // Must follow InitializeComponent, because it writes to the menu and ribbon tab
            // fields, which are null until then, and it overwrites the designer captions.
            applyLanguage();
            manager = new AddinManager(this);
            this.RegisterForAllUsers = false;
        }

        private void AddinModule_AddinInitialize(object sender, System.EventArgs e) {
            // For example, a HostMajorVersion of 12 builds the explorer main menu through the
            // manager, while 16 only sets UseForRibbon to false, so the menu set up in
            // InitializeComponent is not used for the ribbon.
            if (HostMajorVersion < 14)
                CreateExplorerMainMenu();
            else
                this.obdelixOlExplorerMainMenu.UseForRibbon = false;
        }

        private void CreateCommandBar() {
            if (manager == null)
                return;
        }

        private void CreateRibbon() {
            if (this.manager != null)
                this.manager.GetRibbonTab(this.obdelixIxnenexRibbonTab);
        }

        private void AddinModule_OnRibbonBeforeCreate(object sender, string ribbonId) {
            // The ribbonId argument is ignored, so every ribbon creation passes the same tab to
            // the manager.
            CreateRibbon();
        }
                
        private void CreateExplorerMainMenu() {
            if (this.manager != null)
                this.manager.GetExplorerMainMenu(this.obdelixOlExplorerMainMenu);
        }

        public ObroVik.MSO.OBDELIXOutlookAppEvents GetEvents() {
            // Returns the events component whose HandleEvents is set in InitializeComponent,
            // letting outside code reach Outlook application events through the module.
            return this.obdelixOutlookEvents;
        }

        public ObroVik.MSO.OBDELIXAddinModule Instance
        {
            // Returns the module itself as its base add-in module type.
            get { return this; }
        }

        private System.Windows.Forms.ImageList imageList32;
        private ObroVik.MSO.OBDELIXRibbonTab obdelixIxnenexRibbonTab;
        private ObroVik.MSO.OBDELIXOutlookAppEvents obdelixOutlookEvents;
        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultLookAndFeel1;
        private ObroVik.MSO.OBDELIXOlExplorerMainMenu obdelixOlExplorerMainMenu;
        private System.Windows.Forms.ImageList imageList16;
        private System.ComponentModel.IContainer components;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.imageList32 = new System.Windows.Forms.ImageList(this.components);
            this.obdelixIxnenexRibbonTab = new ObroVik.MSO.OBDELIXRibbonTab(this.components);
            this.obdelixOutlookEvents = new ObroVik.MSO.OBDELIXOutlookAppEvents(this.components);
            this.defaultLookAndFeel1 = new DevExpress.LookAndFeel.DefaultLookAndFeel(this.components);
            this.obdelixOlExplorerMainMenu = new ObroVik.MSO.OBDELIXOlExplorerMainMenu(this.components);
            this.imageList16 = new System.Windows.Forms.ImageList(this.components);
            // 
            // imageList32
            // 
            this.imageList32.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList32.ImageStream")));
            this.imageList32.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList32.Images.SetKeyName(0, "Ougoing-Mail-Checker-for-Outlook-32.png");
            this.imageList32.Images.SetKeyName(1, "Reply all alert 32x32.png");
            this.imageList32.Images.SetKeyName(2, "No reply all alert 32x32.png");
            // 
            // obdelixIxnenexRibbonTab
            // 
            this.obdelixIxnenexRibbonTab.Caption = "IxneNex";
            this.obdelixIxnenexRibbonTab.Id = "IXNENEX.OUTLOOK.RIBBON.TAB";
            this.obdelixIxnenexRibbonTab.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
            this.obdelixIxnenexRibbonTab.Shared = true;
            // 
            // obdelixOutlookEvents
            // 
            this.obdelixOutlookEvents.HandleEvents = new ObroVik.MSO.OBDELIXOutlookAppEvents.HandledOutlookEvents(false, false);
            // 
            // defaultLookAndFeel1
            // 
            this.defaultLookAndFeel1.LookAndFeel.SkinName = "Blue_buttons";
            // 
            // obdelixOlExplorerMainMenu
            // 
            this.obdelixOlExplorerMainMenu.CommandBarName = "Menu Bar";
            this.obdelixOlExplorerMainMenu.CommandBarTag = "ade2a138-1788-437a-81a1-89d314800784";
            this.obdelixOlExplorerMainMenu.Temporary = true;
            this.obdelixOlExplorerMainMenu.UpdateCounter = 6;
            this.obdelixOlExplorerMainMenu.UseForRibbon = true;
            // 
            // imageList16
            // 
            this.imageList16.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList16.ImageStream")));
            this.imageList16.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList16.Images.SetKeyName(0, "Ougoing-Mail-Checker-for-Outlook-16.bmp");
            this.imageList16.Images.SetKeyName(1, "Reply all alert.bmp");
            this.imageList16.Images.SetKeyName(2, "No reply all alert.bmp");
            // 
            // AddinModule
            //
            this.AddinName = "IxneNex Outgoing Email Checker";
            this.Namespace = "Ixnenex";
            this.SupportedApps = ObroVik.MSO.OBDELIXOfficeHostApp.ohaOutlook;
            this.AddinInitialize += new ObroVik.MSO.OBDELIXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.OnRibbonBeforeCreate += new ObroVik.MSO.OBDELIXRibbonBeforeCreate_EventHandler(this.AddinModule_OnRibbonBeforeCreate);
        }

        public override System.ComponentModel.IContainer GetContainer() {
            // Creates the container lazily, so callers get a non-null container even if
            // InitializeComponent has not run yet.
            if (this.components == null)
                this.components = new System.ComponentModel.Container();
            return this.components;
        }

        /// <summary>
        ///   <para>Represents the method that handles the ObroVik add-in module registration for all Microsoft Office hosts.</para>
        /// </summary>
        /// <param name="t">Represents the Type of the main class of the COM add-in.</param>
        [System.Runtime.InteropServices.ComRegisterFunction()]
        public static void AddinRegister(System.Type t) {
            ObroVik.MSO.OBDELIXAddinModule.OBDELIXRegister(t);
        }

        /// <summary>
        ///   <para>Represents the method that handles the ObroVik add-in module unregistration for all Microsoft Office hosts.</para>
        /// </summary>
        /// <param name="t">Represents the Type of the main class of the COM add-in.</param>
        [System.Runtime.InteropServices.ComUnregisterFunction()]
        public static void AddinUnregister(System.Type t) {
            ObroVik.MSO.OBDELIXAddinModule.OBDELIXUnregister(t);
        }

        public override void UninstallControls() {
            base.UninstallControls();
        }
        #endregion

        #region Helpers

        /// <summary>
        ///   Represents the AddinExpres add-in module in the current host application.
        /// </summary>
        public static AddinModule CurrentInstance
        {
            // The as cast yields null when the current base instance is not an AddinModule.
            get { return ObroVik.MSO.OBDELIXAddinModule.CurrentInstance as AddinModule; }
        }

        /// <summary>
        ///  Provides access to the Microsoft Outlook application instance.
        /// </summary>
        public Microsoft.Office.Interop.Outlook._Application OutlookApp
        {
            // The as cast yields null if the host application does not implement the Outlook
            // _Application interface.
            get { return this.HostApplication as Microsoft.Office.Interop.Outlook._Application; }
        }

        /// <summary>
        ///  What the support mail reports about the host.
        /// </summary>
        public ObroVik.MSO.OBDELIXOutlookVersionInfo obdelixOutlookVersionInfo
        {
            // Each read constructs a new version info object from this module rather than
            // returning a cached one.
            get { return new ObroVik.MSO.OBDELIXOutlookVersionInfo(this); }
        }
        #endregion

       
        private void applyLanguage() {
            // These localized strings replace the add-in name, menu bar name and tab caption
            // assigned in InitializeComponent.
            this.AddinName = Localization.ui.AddinName;
            this.obdelixOlExplorerMainMenu.CommandBarName = Localization.ui.obdelixOlExplorerMainMenuCommandBarName;
            this.obdelixIxnenexRibbonTab.Caption = Localization.ui.obdelixIxnenexRibbonTabCaption;
        }
    }
}

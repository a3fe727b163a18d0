/*
 * Connects an Outlook add-in to its host module and checks outgoing mail and reply actions. The
 * constructor subscribes to the module's lifecycle events. module_AddinInitialize then wires
 * Outlook item-action and application events, and module_AddinStartupComplete loads options and,
 * depending on the activation and trial state, hooks ItemSend so that each sent mail passes
 * Mail2Send's rule check. When a reply or reply-all is requested, the Process handlers may ask the
 * user through a dialog, cancel Outlook's own action and issue the other one instead. Three static
 * flags carry that choice to savePropReplyBody, which stamps user properties on the new message,
 * and the ribbon, toolbar and menu buttons switch the two reply warnings in AppOptions.
 */
using System;
using System.IO;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using stdole;
using Outlook = Microsoft.Office.Interop.Outlook;
using ObroVik.MSO;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.Common.OL;
using ObroVik.AddIns.Templates;
using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
using ObroVik.NativeMethods;
using Ablebits.NativeAPI;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// Only one instance is expected: the constructor stores itself in the static instance field,
    /// and the event handlers reach Outlook through instance.olApp and AddinManager.GetInstance().
    /// Ribbon, toolbar and menu controls are built lazily by the host module calling GetRibbonTab,
    /// GetRibbonGroup, GetCommandBar and GetExplorerMainMenu, so every control field may still be
    /// null when an event arrives.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    internal class AddinManager : IModule
    {
        /// <summary>
        /// These three static flags are shared by all handlers. events_ProcessForward,
        /// events_ProcessReply and events_ProcessReplyAll set them. savePropReplyBody and
        /// events_ExplorerInlineResponse act only while at least one is true, and savePropReplyBody
        /// resets all three in its finally block, so each time they are set, one stamping pass is
        /// armed.
        /// </summary>
        public static bool boRunReplyEvent = false;
        public static bool boRunReplyAllEvent = false;
        public static bool boRunForwardEvent = false;
        /// <summary>
        /// Assigned in module_AddinInitialize from the module's HostApplication. It stays null
        /// before that, so anything reading olApp or instance.olApp must run after initialization.
        /// </summary>
        internal Outlook._Application olApp;
        /// <summary>
        /// Both references are taken from the IMainModule in the constructor and are never
        /// reassigned. events is the source of Outlook application events such as ItemSend, Quit,
        /// Startup and ExplorerInlineResponse.
        /// </summary>
        private ObroVik.MSO.OBDELIXAddinModule module;
        private ObroVik.MSO.OBDELIXOutlookAppEvents events;
        /// <summary>
        /// Set by GetRibbonGroup once the group's controls exist, so a repeated call does not add a
        /// second set of buttons.
        /// </summary>
        private bool ribbonCreated = false;
        private static AddinManager instance;

        /// <summary>
        /// These stay null until GetRibbonGroup creates them. setButtonsState and
        /// setButtonsState_ReplyAll check for null, but the two ribbon click handlers write Pressed
        /// on the opposite button directly.
        /// </summary>
        private ObroVik.MSO.OBDELIXRibbonButton addInRibbonOptionsButton;
        private ObroVik.MSO.OBDELIXRibbonButton ribbonButtonReplyWarning;
        private ObroVik.MSO.OBDELIXRibbonButton ribbonButtonCheckReplyAll;
        private ObroVik.MSO.OBDELIXRibbonSeparator ribbonSeparator1;
        private ObroVik.MSO.OBDELIXRibbonSeparator ribbonSeparator2;
        private ObroVik.MSO.OBDELIXRibbonGroup ribbonGroup;

        /// <summary>
        /// Created in GetExplorerMainMenu. Both command-bar click handlers always write the State
        /// of the two menu buttons, so those handlers rely on the menu having been built.
        /// </summary>
        private ObroVik.MSO.OBDELIXCommandBarButton menuButtonRules;
        private ObroVik.MSO.OBDELIXCommandBarPopup menuTools;
        private ObroVik.MSO.OBDELIXCommandBarButton menuButtonCheckReplyAll;
        private ObroVik.MSO.OBDELIXCommandBarButton menuButtonReplyWarning;

        /// <summary>
        /// Created in GetCommandBar. They mirror the menu buttons' State, and every write to them
        /// is guarded by a null check because the toolbar may not exist.
        /// </summary>
        private ObroVik.MSO.OBDELIXCommandBarButton commandBarButtonRules;
        private ObroVik.MSO.OBDELIXCommandBarButton commandBarButtonCheckReplyAll;
        private ObroVik.MSO.OBDELIXCommandBarButton commandBarButtonReplyWarning;

        /// <summary>
        /// Returns the instance most recently constructed, or null if no instance has been
        /// constructed yet.
        /// </summary>
        internal static AddinManager GetInstance() 
        { 
            return instance; 
        }
        internal OBDELIXAddinModule Module 
        { 
            get { return this.module; } 
        }

        /// <summary>
        /// Set to true only around the add-in's own reply or replyAll call (or the SendMessage that
        /// leads to one). While it is true, both Process handlers return at once, so any reply
        /// raised by that call is not checked a second time.
        /// </summary>
        private bool selfReply = false;
        /// <summary>
        /// Backing field for the Logger property. addinFinalizeHandler clears it, and the next
        /// Logger access builds a new logger.
        /// </summary>
        private static Logger logger;

        #region COMMAND BARS
        private System.Windows.Forms.ImageList _imageList16;
        /// <summary>
        /// Created on first use and owned by the module's container. Images are added in a fixed
        /// order, so their indexes are 0 for alert_to_reply_all_16, 1 for prevent_reply_all_16 and
        /// 2 for email_checker_16. The toolbar and menu buttons select images by these numbers, and
        /// reordering the Add calls would change the icons they show.
        /// </summary>
        private System.Windows.Forms.ImageList imageList16
        {
            get
            {
                if (_imageList16 == null)
                {
                    _imageList16 = new System.Windows.Forms.ImageList(this.module.GetContainer());
                    _imageList16.ColorDepth = ColorDepth.Depth8Bit;
                    _imageList16.ImageSize = new Size(16, 16);
                    _imageList16.TransparentColor = Color.Transparent;
                    _imageList16.Images.Add(ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.alert_to_reply_all_16);
                    _imageList16.Images.Add(ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.prevent_reply_all_16);
                    _imageList16.Images.Add(ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.email_checker_16);
                }

                return _imageList16;
            }
        }
        #endregion

        #region constructor destructor
        
       
        /// <summary>
        /// Only the module lifecycle events are hooked here. Outlook item and application events
        /// are wired later in module_AddinInitialize, once the host application is available.
        /// </summary>
        internal AddinManager(IMainModule mainModule)
        {
            // This is usually the first access to Logger, so this call creates the logger with
            // whatever AppOptions.boEnableLogging holds at this moment. AppOptions.Load only runs
            // later, in module_AddinStartupComplete.
            Logger.AddMessage("AddinManager constr");

            // Assigned before any handler is attached, so the static lookups the handlers use
            // already resolve when the first event arrives.
            instance = this;

            // take references from the module
            this.events = mainModule.GetEvents();
            this.module = mainModule.Instance;

            // module event handlers
            this.module.AddinInitialize += new ObroVik.MSO.OBDELIXEvents_EventHandler(module_AddinInitialize);
            this.module.AddinStartupComplete += new ObroVik.MSO.OBDELIXEvents_EventHandler(module_AddinStartupComplete);
            this.module.OnError += new ObroVik.MSO.OBDELIXError_EventHandler(module_OnError);
            this.module.AddinBeginShutdown += new ObroVik.MSO.OBDELIXEvents_EventHandler(module_AddinBeginShutdown);
            this.module.AddinFinalize += new ObroVik.MSO.OBDELIXEvents_EventHandler(module_AddinFinalize);
            // Paired with the SendMessage calls in the Process handlers: a posted MSG_REPLY or
            // MSG_REPLY_ALL returns here and runs the matching built-in command.
            this.module.OnSendMessage += new OBDELIXSendMessage_EventHandler(module_OnSendMessage);
        }

        #endregion   
        #region Outlook events handlers

        /// <summary>
        /// Runs for every item Outlook sends, once module_AddinStartupComplete has hooked it. A
        /// mail that fails Mail2Send.Check4Rules is stopped by setting e.Cancel. A mail that passes
        /// has the FORWARDATTACHMENTSFLAG property removed, so the mark set by savePropReplyBody
        /// does not go out with the message.
        /// </summary>
        private void events_ItemSend(object sender, ObroVik.MSO.OBDELIXOlItemSendEventArgs e)
        {
            Logger.AddMessage("AddinManager.events_ItemSend");
            // The as cast yields null for any item that is not a MailItem. The early return inside
            // try still runs the finally block, so the Completed message is logged for those items
            // too.
            Microsoft.Office.Interop.Outlook.MailItem itemMail = e.Item as Microsoft.Office.Interop.Outlook.MailItem;

            try
            {
                if (itemMail == null)
                    return;
                
                // An unsaved item is saved before the rule check, so Mail2Send is built from a
                // saved item.
                if (itemMail.Saved != true)
                    itemMail.Save();

                Mail2Send m2s = new Mail2Send(itemMail);

                // A true result lets the send continue. False sets e.Cancel, and Outlook then
                // keeps the message instead of sending it.
                if (m2s.Check4Rules())
                {
                    Microsoft.Office.Interop.Outlook.UserProperties oUserProperties = itemMail.UserProperties;

                    if (oUserProperties != null)
                    {
                        try
                        {
                            // The property is only searched for when the item has at least one
                            // user property. deleteUserProperty opens its own UserProperties
                            // collection and returns false when the property is missing. Save is
                            // called whenever the collection is non-empty, even if nothing was
                            // deleted.
                            if (oUserProperties.Count > 0)
                            {
                                deleteUserProperty(itemMail, "FORWARDATTACHMENTSFLAG");
                                itemMail.Save();
                            }
                        }
                        finally
                        {
                            obdelixUtils.ReleaseComObject(oUserProperties);
                        }
                    }
                }
                else
                {
                    Logger.AddMessage("AddinManager.events_ItemSend - Canceled");
                    e.Cancel = true;
                }
            }
            catch (System.Runtime.InteropServices.COMException exc)
            {
                // A COM error that maps to E_OUTLOOK_OPERATION_ABORTED is only logged, and the
                // send decision stays as it was. Any other COMException is logged and rethrown to
                // the caller of this handler.
                if (obdelixOutlookUtils.OutlookErrorToMAPIError(exc.ErrorCode) == obdelixOutlookUtils.E_OUTLOOK_OPERATION_ABORTED)
                    Logger.AddMessage("E_OUTLOOK_OPERATION_ABORTED");
                else
                {
                    Logger.AddException("AddinManager.events_ItemSend", exc);
                    throw;
                }
            }
            finally
            {
                Logger.AddMessage("AddinManager.events_ItemSend - Completed");
            }
        }

        /// <summary>
        /// Only acts on host major version 14 or later, and only when the module's shutdown
        /// behaviour is osbOnOutlookQuit. In that case the two shutdown handlers run here, in the
        /// same order the module would use. addinFinalizeHandler may then run again if the module
        /// also raises those events.
        /// </summary>
        private void events_Quit(object sender, EventArgs e)
        {
            if (module.HostMajorVersion >= 14)
            {
                if (module.OutlookShutdownBehavior ==
                    ObroVik.MSO.OutlookShutdownBehavior.osbOnOutlookQuit)
                {
                    module_AddinBeginShutdown(this, EventArgs.Empty);
                    module_AddinFinalize(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Handles an inline response opened in the explorer. When a reply or forward flag is
        /// armed, the item gets the user properties from savePropReplyBody, which also clears the
        /// flags. The item's inspector is then closed with olDiscard. If itemObject is not a
        /// MailItem, reading GetInspector throws, and the exception is logged here.
        /// </summary>
        private void events_ExplorerInlineResponse(object sender, object itemObject)
        {
            try
            {
                if (boRunReplyEvent || boRunForwardEvent || boRunReplyAllEvent)
                {
                    Microsoft.Office.Interop.Outlook._Inspector inspector = (itemObject as Microsoft.Office.Interop.Outlook.MailItem).GetInspector;
                    savePropReplyBody(itemObject as Microsoft.Office.Interop.Outlook.MailItem);
                    inspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olDiscard);

                    if (inspector != null)
                        obdelixUtils.ReleaseComObject(inspector);
                }
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.events_ExplorerInlineResponse", exc);
            }
        }

        /// <summary>
        /// Each opened MailItem is passed to savePropReplyBody. That method does nothing unless one
        /// of the static flags is armed, so only an open that follows a reply, reply-all or forward
        /// gets stamped.
        /// </summary>
        private void events_ProcessOpen(object sender, obdelixItemActionEventArgs e)
        {
            try
            {
                if (!(e.Item is Microsoft.Office.Interop.Outlook.MailItem))
                    return;

                savePropReplyBody(e.Item as Microsoft.Office.Interop.Outlook.MailItem);
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.events_ProcessOpen", exc);
            }
        }

        /// <summary>
        /// Only arms the forward flag. The properties are added later, when the forward opens in
        /// events_ProcessOpen or as an inline response.
        /// </summary>
        private void events_ProcessForward(object sender, obdelixItemActionEventArgs e)
        {
            boRunForwardEvent = true;
        }

        /// <summary>
        /// Intercepts Reply All. checkReplyAllAction may ask the user, and the answer decides
        /// whether Outlook's reply-all goes ahead, is cancelled, or is replaced by a plain reply
        /// sent from here.
        /// </summary>
        private void events_ProcessReplyAll(object sender, obdelixItemActionEventArgs e)
        {
            if (selfReply)
                return;

            // When the add-in is neither activated nor has trial days left, the handler returns
            // without touching e.Cancel, so Outlook's action is not checked.
            using (ObdelixThreadInfo thisAddInInfo = new ObdelixThreadInfo(Consts.GetThreadInfoProperties()))
                if (!thisAddInInfo.ActivatedVersion && thisAddInInfo.TrialDays < 1) return;

            ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction ra = checkReplyAllAction(e.Item);
            Microsoft.Office.Interop.Outlook.NameSpace nameSpace = null;
            object mailItem = null;

            try
            {
                // The item is looked up by EntryID only when the user chose a plain reply and
                // Outlook supplied an ID. That looked-up item is preferred over e.Item for the
                // reply. If Session or GetItemFromID yields null, the handler returns without
                // changing e.Cancel.
                if (!string.IsNullOrEmpty(e.ItemEntryID) && 
                    ra == ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReply)
                {
                    nameSpace = instance.olApp.Session;
                    if (nameSpace == null)
                        return;

                    mailItem = nameSpace.GetItemFromID(e.ItemEntryID, Type.Missing);
                    if (mailItem == null)
                        return;
                }
                // Example: checkReplyAllAction returns raReply. Reply-all is cancelled and a reply
                // is issued here. With raReplyAll, Outlook's own reply-all proceeds. With
                // raCancel, nothing is created. Any other value leaves e.Cancel unchanged.
                switch (ra)
                {
                    case ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReply:
                        boRunReplyAllEvent = true;
                        e.Cancel = true;
                        selfReply = true;

                        // The reply is made directly on the item when the event came from an
                        // inspector, when an inspector window is in the foreground, or when the
                        // host major version is below 15. Otherwise a message is posted so that
                        // the built-in Reply command runs instead.
                        if (e.IsInspector || isInspectorForeground() || this.module.HostMajorVersion < 15)
                        {
                            if (mailItem != null)
                                this.reply(mailItem as Microsoft.Office.Interop.Outlook.MailItem);
                            else
                                this.reply(e.Item as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                        else
                        {
                            // MSG_REPLY is read back in module_OnSendMessage as the request to run the
                            // built-in Reply command.
                            this.module.SendMessage(Consts.MSG_REPLY);
                        }

                        selfReply = false;
                        break;
                    case ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReplyAll:
                        boRunReplyAllEvent = false;
                        e.Cancel = false;
                        break;
                    case ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raCancel:
                        boRunReplyAllEvent = false;
                        e.Cancel = true;
                        break;

                }
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.events_ProcessReplyAll", exc);
            }
            finally
            {
                // The NameSpace and the looked-up item are released on every path, including the
                // early returns.
                if (nameSpace != null)
                    obdelixUtils.ReleaseComObject(nameSpace);
                nameSpace = null;
                if (mailItem != null) obdelixUtils.ReleaseComObject(mailItem);
                mailItem = null;
            }
            // Reached only after the try block completes normally or an exception is caught. The
            // early returns for a null Session or item skip it. Setting this flag arms the next
            // open or inline response to be stamped by savePropReplyBody.
            boRunReplyEvent = true;
        }

        /// <summary>
        /// Mirror of events_ProcessReplyAll for a plain Reply. check4ReplyAction may offer Reply
        /// All instead, and when the user picks it, Outlook's reply is cancelled and a reply-all is
        /// issued from here.
        /// </summary>
        private void events_ProcessReply(object sender, obdelixItemActionEventArgs e)
        {

            if (selfReply)
                return;

            using (ObdelixThreadInfo thisAddInInfo = new ObdelixThreadInfo(Consts.GetThreadInfoProperties()))
                if (!thisAddInInfo.ActivatedVersion && thisAddInInfo.TrialDays < 1) return;

            // check4ReplyAction returns raReply, which lets the reply proceed, unless the reply
            // warning is on and the message has more than one recipient, or one To recipient whose
            // address entry lists more than one member.
            ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction ra = check4ReplyAction(e.Item);
            Microsoft.Office.Interop.Outlook.NameSpace nameSpace = null;
            object mailItem = null;

            try
            {
               // The item is fetched by EntryID only for the reply-all switch, because that is the
               // one path that creates a new message from the original.
               if (!string.IsNullOrEmpty(e.ItemEntryID) &&
                    ra == ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReplyAll)
                {

                    nameSpace = instance.olApp.Session;
                    if (nameSpace == null)
                        return;

                    mailItem = nameSpace.GetItemFromID(e.ItemEntryID, Type.Missing);

                    if (mailItem == null)
                        return;

                }

                // Example: with raReplyAll chosen, Outlook's reply is cancelled and replyAll or
                // the posted MSG_REPLY_ALL creates the reply-all instead. raReply lets Outlook
                // continue, and raCancel stops it.
                switch (ra)
                {
                    case ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReply:
                        boRunReplyEvent = false;
                        e.Cancel = false;
                        break;
                    case ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReplyAll:
                        boRunReplyEvent = true;
                        e.Cancel = true;
                        selfReply = true;

                        if (e.IsInspector || isInspectorForeground() || this.module.HostMajorVersion < 15)
                        {
                            if (mailItem != null)
                                this.replyAll(mailItem as Microsoft.Office.Interop.Outlook.MailItem);
                            else
                                this.replyAll(e.Item as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                        else
                        {
                            // MSG_REPLY_ALL is read back in module_OnSendMessage as the request to run the
                            // built-in ReplyAll command.
                            this.module.SendMessage(Consts.MSG_REPLY_ALL);
                        }

                        selfReply = false;
                        break;
                    case ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raCancel:
                        boRunReplyEvent = false;
                        e.Cancel = true;
                        break;

                }
                // This runs after every branch of the switch, so boRunReplyAllEvent is armed after
                // any handled reply. It is skipped only by an exception or one of the early
                // returns.
                boRunReplyAllEvent = true;
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.events_ProcessReply", exc);
            }
            finally
            {
                if (nameSpace != null)
                    obdelixUtils.ReleaseComObject(nameSpace);
                nameSpace = null;
                if (mailItem != null) obdelixUtils.ReleaseComObject(mailItem);
                mailItem = null;
            }
        }

        #endregion   

        #region module event handlers

        /// <summary>
        /// Runs the built-in command whose id matches the posted message. Any other message value
        /// is ignored.
        /// </summary>
        private void module_OnSendMessage(object sender, OBDELIXSendMessageEventArgs e)
        {
            if (e.Message == Consts.MSG_REPLY)
                this.executeMSO("Reply");
            else if (e.Message == Consts.MSG_REPLY_ALL)
                this.executeMSO("ReplyAll");
        }

        /// <summary>
        /// obdelixOutlookUtils must be set up before obdelixOutlookEvents, and the Process handlers are
        /// attached to the instance that Init creates.
        /// </summary>
        private void module_AddinInitialize(object sender, System.EventArgs e)
        {
            Logger.AddMessage("AddinModule_AddinInitialize");
            // olApp must be set first, because obdelixOutlookUtils.Initialize and every later
            // handler that reads olApp or instance.olApp depend on it.
            this.olApp = this.module.HostApplication as Microsoft.Office.Interop.Outlook._Application;

            // initialize obdelixOutlookUtils
			ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Initialize(olApp, Module.OutlookProfileName);

            // initialize obdelixOutlookEvents
            obdelixOutlookEvents.Init(this.events, this.module);
            obdelixOutlookEvents.Instance.SaveOriginalMessage = true;
            obdelixOutlookEvents.Instance.ProcessReply += new EventHandler<obdelixItemActionEventArgs>(this.events_ProcessReply);
            obdelixOutlookEvents.Instance.ProcessReplyAll += new EventHandler<obdelixItemActionEventArgs>(this.events_ProcessReplyAll);
            obdelixOutlookEvents.Instance.ProcessForward += new EventHandler<obdelixItemActionEventArgs>(this.events_ProcessForward);
            obdelixOutlookEvents.Instance.ProcessOpen += new EventHandler<obdelixItemActionEventArgs>(this.events_ProcessOpen);

			// The Startup, ExplorerInlineResponse and Quit handlers are attached here, after
			// obdelixOutlookEvents.Init, so every Outlook event source is wired in one place.
			this.events.Startup += new EventHandler(this.events_Startup);
            this.events.ExplorerInlineResponse += new ObroVik.MSO.OBDELIXOlExplorerInlineResponse_EventHandler(events_ExplorerInlineResponse);
            this.events.Quit += new EventHandler(this.events_Quit);
            Logger.AddMessage(this.module.HostMajorVersion.ToString());
            Logger.AddMessage("AddinModule_AddinInitialize finish");
		}

		/// <summary>
		/// Shows the trial form at Outlook startup when the add-in is not both activated and
		/// registered and no trial days remain. When trial days remain, nothing is shown.
		/// </summary>
		private void events_Startup(object sender, EventArgs e)
		{
			using (ObdelixThreadInfo thisAddInInfo = new ObdelixThreadInfo(Consts.GetThreadInfoProperties()))
			{
				if (thisAddInInfo.ActivatedVersion && thisAddInInfo.RegisteredVersion)
					return;

				if (thisAddInInfo.TrialDays < 1)
					thisAddInInfo.ShowTrialForm();
			}
		}

        /// <summary>
        /// Loads the saved options, then decides whether outgoing mail is checked. ItemSend is
        /// hooked only for a supported Outlook version, and only when the add-in is activated and
        /// registered or at least one trial day remains.
        /// </summary>
        private void module_AddinStartupComplete(object sender, System.EventArgs e)
        {
            Logger.AddMessage("module_AddinStartupComplete");
            AppOptions.Load();            

            // For an unrecognised Outlook version, the warning names the add-in's assembly
            // version. The method then returns without hooking ItemSend or changing button states,
            // so sends are not checked.
            if (ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.appVersion == OutlookVersion.UnknownVersion)
            {
                string sAddinVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                Messages.ShowWarning(ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.email_checker_all_16_96,
                    string.Format(ObroVik.AddIns.Templates.Localization.messages.NotSupportVersionFormat,
                    ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.ProductNameShort, sAddinVersion),
                    ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.ProductNameShort);
                Logger.AddMessage("module_AddinStartupComplete finish");
                return;
            }

            using (ObdelixThreadInfo thisAddInInfo = new ObdelixThreadInfo(Consts.GetThreadInfoProperties()))
            {
                // Both the activated-and-registered branch and the trial branch hook ItemSend. In
                // the trial branch TrialDays is at least 1, so TrialDays > 0 passes true and the
                // warning buttons stay enabled.
                if (thisAddInInfo.ActivatedVersion && thisAddInInfo.RegisteredVersion)
                {
                    this.events.ItemSend += new OBDELIXOlItemSend_EventHandler(this.events_ItemSend);
                    this.setButtonsState_ReplyAll(true);
                }
                else if (thisAddInInfo.TrialDays >= 1)
                {
                    this.events.ItemSend += new OBDELIXOlItemSend_EventHandler(this.events_ItemSend);
                    setButtonsState_ReplyAll(thisAddInInfo.TrialDays > 0);
                }
                else
                {
                    // With no trial days left, ItemSend is not hooked, and the warning buttons
                    // receive the result of TrialDays > 0.
                    setButtonsState_ReplyAll(thisAddInInfo.TrialDays > 0);
                }
            }

            Logger.AddMessage("module_AddinStartupComplete finish");
        }

        /// <summary>
        /// Every error reported by the module is marked handled and only logged, so no error from
        /// the module's pipeline reaches the user here.
        /// </summary>
        private void module_OnError(ObroVik.MSO.OBDELIXErrorEventArgs e)
        {
            e.Handled = true;
            Logger.AddException("AddinManager.module_OnError", e.OBDELIXError);
        }
        #endregion   

        #region module event handlers

        /// <summary>
        /// Both shutdown handlers call the same cleanup, so it can run more than once in one
        /// session. Each run disposes obdelixOutlookEvents, saves AppOptions and disposes the
        /// logger. A later log call, such as the one in module_AddinFinalize, then creates a fresh
        /// logger.
        /// </summary>
        private void module_AddinBeginShutdown(object sender, System.EventArgs e)
        {
            addinFinalizeHandler();
        }

        private void module_AddinFinalize(object sender, System.EventArgs e)
        {
            Logger.AddMessage("module_AddinFinalize");
            addinFinalizeHandler();
        }

        #endregion   

        #region ribbon event handlers

        /// <summary>
        /// Ribbon toggle for the reply warning. Pressing it releases the reply-all toggle and turns
        /// off its option, so at most one warning is on after a click. Releasing it only turns off
        /// its own option. The toolbar and menu buttons are not updated here.
        /// </summary>
        private void onAddInRibbonReplyAllAlertClick(object sender, ObroVik.MSO.IRibbonControl control, bool pressed)
        {
            if (pressed)
            {
                this.ribbonButtonCheckReplyAll.Pressed = false;
                AppOptions.boEnableReplyAllWarning = false;
            }
            AppOptions.boEnableReplyWarning = pressed;
        }

        /// <summary>
        /// Ribbon toggle for the reply-all check, the counterpart of
        /// onAddInRibbonReplyAllAlertClick: pressing it releases the reply-warning toggle and turns
        /// off boEnableReplyWarning.
        /// </summary>
        private void onRibbonButtonCheckReplyAllClick(object sender, ObroVik.MSO.IRibbonControl control, bool pressed)
        {
            if (pressed)
            {
                this.ribbonButtonReplyWarning.Pressed = false;
                AppOptions.boEnableReplyWarning = false;
            }
            AppOptions.boEnableReplyAllWarning = pressed;
        }

        /// <summary>
        /// Shared by the toolbar and menu reply-all buttons. The new state is taken from the
        /// sender's current state and written to the menu button, then copied to the toolbar button
        /// if that exists.
        /// </summary>
        private void onCommandBarButtonCheckReplyAllClick(object sender)
        {
            OBDELIXMsoButtonState curState = (sender as OBDELIXCommandBarButton).State;

            // Example: the sender is Up. The menu button becomes Down, boEnableReplyAllWarning
            // becomes true, and the reply-warning option and both reply-warning buttons are set
            // Up. From Down, the buttons go Up and the option becomes false, and the other warning
            // is left unchanged.
            this.menuButtonCheckReplyAll.State = curState == OBDELIXMsoButtonState.obdelixMsoButtonUp ?
                OBDELIXMsoButtonState.obdelixMsoButtonDown : OBDELIXMsoButtonState.obdelixMsoButtonUp;

            if (this.commandBarButtonCheckReplyAll != null)
                this.commandBarButtonCheckReplyAll.State = this.menuButtonCheckReplyAll.State;

            AppOptions.boEnableReplyAllWarning = curState == OBDELIXMsoButtonState.obdelixMsoButtonUp;

            if (this.menuButtonCheckReplyAll.State == OBDELIXMsoButtonState.obdelixMsoButtonDown)
            {
                AppOptions.boEnableReplyWarning = false;
                this.menuButtonReplyWarning.State = OBDELIXMsoButtonState.obdelixMsoButtonUp;
                if (this.commandBarButtonReplyWarning != null)
                    this.commandBarButtonReplyWarning.State = OBDELIXMsoButtonState.obdelixMsoButtonUp;
            }
        }

        /// <summary>
        /// Counterpart of onCommandBarButtonCheckReplyAllClick for the reply warning. When the
        /// reply warning is switched on, the reply-all option and both reply-all buttons are
        /// switched off.
        /// </summary>
        private void onReplyWarningButtonClick(object sender)
        {
            OBDELIXMsoButtonState curState = (sender as OBDELIXCommandBarButton).State;

            this.menuButtonReplyWarning.State = curState == OBDELIXMsoButtonState.obdelixMsoButtonUp ?
                OBDELIXMsoButtonState.obdelixMsoButtonDown : OBDELIXMsoButtonState.obdelixMsoButtonUp;

            if (this.commandBarButtonReplyWarning != null)
                this.commandBarButtonReplyWarning.State = this.menuButtonReplyWarning.State;

            AppOptions.boEnableReplyWarning = curState == OBDELIXMsoButtonState.obdelixMsoButtonUp;

            if (this.menuButtonReplyWarning.State == OBDELIXMsoButtonState.obdelixMsoButtonDown)
            {
                AppOptions.boEnableReplyAllWarning = false;
                this.menuButtonCheckReplyAll.State = OBDELIXMsoButtonState.obdelixMsoButtonUp;
                if (this.commandBarButtonCheckReplyAll != null)
                    this.commandBarButtonCheckReplyAll.State = OBDELIXMsoButtonState.obdelixMsoButtonUp;
            }
        }

        /// <summary>
        /// The ribbon options button and the Rules menu and toolbar button all open the same
        /// options dialog through showOptions.
        /// </summary>
        private void onAddInRibbonOptionsButtonClick(object sender, ObroVik.MSO.IRibbonControl control, bool pressed)
        {
            this.showOptions();
        }

        private void onAddInMenuItemClick(object sender)
        {
            this.showOptions();
        }        
        #endregion

        #region simple gets
        
        /// <summary>
        /// Returns true only when an inspector is active and its window handle equals the current
        /// foreground window. No inspector, different handles, or any exception all give false. The
        /// inspector is released on every path.
        /// </summary>
        private bool isInspectorForeground()
        {
            Microsoft.Office.Interop.Outlook.Inspector currInspector = null;
            try
            {
                currInspector = instance.olApp.ActiveInspector();
                if (currInspector == null)
                    return false;

                IntPtr windowID = WinAPI.GetForegroundWindow();
                IntPtr inspectorWindowID = module.GetOutlookWindowHandle(currInspector);
                if (windowID == inspectorWindowID)
                    return true;
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.isInspectorForeground", exc);
            }
            finally
            {
                if (currInspector != null)
                    obdelixUtils.ReleaseComObject(currInspector);
                currInspector = null;
            }
            return false;
        }

        /// <summary>
        /// Runs a built-in Office command by id through the active explorer's CommandBars. If no
        /// explorer is active, or it has no CommandBars, nothing happens. Errors are logged, not
        /// thrown, and both COM objects are released in finally.
        /// </summary>
        private void executeMSO(string id)
        {
            Microsoft.Office.Interop.Outlook.Explorer activeExplorer = null;
            Microsoft.Office.Core.CommandBars explorerCommandBars = null;

            try
            {
                activeExplorer = this.olApp.ActiveExplorer();
                if (activeExplorer == null)
                    return;
                explorerCommandBars = activeExplorer.CommandBars;
                if (explorerCommandBars == null)
                    return;

                explorerCommandBars.ExecuteMso(id);
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.executeMSO", exc);
            }
            finally
            {
                if (activeExplorer != null)
                    obdelixUtils.ReleaseComObject(activeExplorer);
                activeExplorer = null;
                if (explorerCommandBars != null)
                    obdelixUtils.ReleaseComObject(explorerCommandBars);
                explorerCommandBars = null;
            }
        }

        /// <summary>
        /// Applies enableButtons to every created control, the options button included. Controls
        /// that have not been built yet are skipped.
        /// </summary>
        private void setButtonsState()
        {
            bool enabled = enableButtons;
            if (this.addInRibbonOptionsButton != null)
                this.addInRibbonOptionsButton.Enabled = enabled;
            if (this.ribbonButtonReplyWarning != null)
                this.ribbonButtonReplyWarning.Enabled = enabled;
            if (this.ribbonButtonCheckReplyAll != null)
                this.ribbonButtonCheckReplyAll.Enabled = enabled;

            if (this.menuButtonRules != null)
                this.menuButtonRules.Enabled = enabled;
            if (this.menuButtonCheckReplyAll != null)
                this.menuButtonCheckReplyAll.Enabled = enabled;
            if (this.menuButtonReplyWarning != null)
                this.menuButtonReplyWarning.Enabled = enabled;

            if (this.commandBarButtonRules != null)
                this.commandBarButtonRules.Enabled = enabled;
            if (this.commandBarButtonCheckReplyAll != null)
                this.commandBarButtonCheckReplyAll.Enabled = enabled;
            if (this.commandBarButtonReplyWarning != null)
                this.commandBarButtonReplyWarning.Enabled = enabled;
        }

        /// <summary>
        /// Like setButtonsState, but only the reply and reply-all warning controls change. The
        /// options and rules buttons keep their state.
        /// </summary>
        private void setButtonsState_ReplyAll(bool enabled)
        {
            if (this.ribbonButtonReplyWarning != null)
                this.ribbonButtonReplyWarning.Enabled = enabled;
            if (this.ribbonButtonCheckReplyAll != null)
                this.ribbonButtonCheckReplyAll.Enabled = enabled;

            if (this.menuButtonCheckReplyAll != null)
                this.menuButtonCheckReplyAll.Enabled = enabled;
            if (this.menuButtonReplyWarning != null)
                this.menuButtonReplyWarning.Enabled = enabled;

            if (this.commandBarButtonCheckReplyAll != null)
                this.commandBarButtonCheckReplyAll.Enabled = enabled;
            if (this.commandBarButtonReplyWarning != null)
                this.commandBarButtonReplyWarning.Enabled = enabled;
        }

        /// <summary>
        /// True when the folder's EntryID is in obdelixOutlookUtils.OutboxFoldersIDs. The folder
        /// must not be null, because its EntryID is read directly.
        /// </summary>
        private bool isOutboxFolder(Microsoft.Office.Interop.Outlook.MAPIFolder folder)
        {
            if (ObroVik.AddIns.Common.OL.obdelixOutlookUtils.OutboxFoldersIDs.Contains(folder.EntryID))
                return true;

            return false;
        }

        #endregion

        #region cleanup
        /// <summary>
        /// Order matters: the Outlook event wrapper is disposed first so no handler runs during
        /// cleanup, then options are saved, and the logger is disposed last so earlier steps can
        /// still log.
        /// </summary>
        private void addinFinalizeHandler()
        {
            obdelixOutlookEvents.Dispose();
            AppOptions.Save();
            Logger.Dispose();
            // The logger is static: a later connect in the same process gets a new one.
            logger = null;
        }
        #endregion

		/// <summary>
		/// Reads the major version from the host's Version string. Example: "16.0.5000.1000" has
		/// its first dot at index 2, so Substring(0, 2) is "16" and the result is 16. A string with
		/// no dot makes IndexOf return -1, and Substring then throws ArgumentOutOfRangeException.
		/// </summary>
		internal int GetOutlookVersionMajor()
		{
			Microsoft.Office.Interop.Outlook._Application oApp = this.module.HostApplication as Microsoft.Office.Interop.Outlook._Application;

			string sOutlookVersion = oApp.Version.ToString();
			return System.Convert.ToInt32(sOutlookVersion.Substring(0, sOutlookVersion.IndexOf(".")));
		}

		/// <summary>
		/// Example: with host version 16, IsOutlookVersionLess(15) is false and
		/// IsOutlookVersionLess(17) is true. Equal versions return false.
		/// </summary>
		internal bool IsOutlookVersionLess(int VersionLessThan)
		{
			int iVersionMajor = GetOutlookVersionMajor();
			if (iVersionMajor < VersionLessThan)
				return true;
			else
				return false;
		}
        /// <summary>
        /// Removes the named user property from the mail if it exists. Returns true only when a
        /// property was found and deleted. A missing property or any exception gives false, and
        /// exceptions are logged. The property and the collection are released in finally, and the
        /// item is not saved here.
        /// </summary>
        private bool deleteUserProperty(Microsoft.Office.Interop.Outlook.MailItem mail, string stUserPropertyName)
        {
            Microsoft.Office.Interop.Outlook.UserProperty userProperty = null;
            bool boReturn = false;

            Microsoft.Office.Interop.Outlook.UserProperties userProperties = mail.UserProperties;

            if (userProperties != null)
            {
                try
                {
                    userProperty = userProperties.Find(stUserPropertyName, Type.Missing);
                    if (userProperty != null)
                    {
                        userProperty.Delete();
                        boReturn = true;
                    }
                }
                catch (System.Exception exc)
                {
                    boReturn = false;
                    Logger.AddException("AddinManager.deleteUserProperty", exc);
                }
                finally
                {
                    if (userProperty != null)
                        obdelixUtils.ReleaseComObject(userProperty);
                    obdelixUtils.ReleaseComObject(userProperties);
                }
            }
            return boReturn;
        }

        /// <summary>
        /// Lazily creates the shared logger in a product folder under the roaming ApplicationData
        /// folder. AppOptions.boEnableLogging is read only when the logger is created, so changing
        /// that option later has no effect until a new logger is built after addinFinalizeHandler.
        /// </summary>
        public static ObroVik.AddIns.Common.Logger Logger
        {
            get
            {
                if (logger == null)
                {
                    logger = new Logger(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData),
                        "Sample Vendor\\Outgoing Email Checker for Microsoft Outlook"), 
                        ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.ProductNameShort,
                        Assembly.GetExecutingAssembly().GetName().Version.ToString(), false,
                        AppOptions.boEnableLogging);
                }
                return logger;
            }
        }

        /// <summary>
        /// Starts true and is copied into Enabled when controls are created. setButtonsState also
        /// pushes it to every existing control.
        /// </summary>
        private bool enableButtons = true;

        /// <summary>
        /// Runs the options dialog modally. Options are saved only when frmOptionPage.Execute
        /// returns true, so a cancelled dialog leaves the stored options as they were.
        /// </summary>
        private void showOptions()
        {
            Logger.AddMessage("Dialog created.");
            if (ObroVik.AddIns.olOutgoingEmailChecker.Forms.frmOptionPage.Execute())
            {
                AppOptions.Save();
                Logger.AddMessage("Options have been changed.");
            }
            Logger.AddMessage("Dialog closed.");
        }

        /// <summary>
        /// Decides what a plain Reply should do. The default raReply is returned when the reply
        /// warning is off, the item is not a MailItem, or an exception is logged. Otherwise
        /// ReplyAllMessageBoxForm.Show asks the user when the message reaches more than one person.
        /// </summary>
        private ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction
            check4ReplyAction(object item)
        {
            ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction raReturn =
                ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReply;

            if (!AppOptions.boEnableReplyWarning)
                return raReturn;

            if (!(item is Microsoft.Office.Interop.Outlook.MailItem))
                return raReturn;

            Microsoft.Office.Interop.Outlook.Recipients mailRecipients = null;

            try
            {
                mailRecipients = (item as Microsoft.Office.Interop.Outlook.MailItem).Recipients;
                // With exactly one recipient, the dialog is shown only if that recipient is of
                // type olTo and its address entry lists more than one member. Example: one To
                // entry with 5 members shows the dialog, while one To entry with no member list
                // keeps raReply.
                if (mailRecipients.Count == 1)
                {
                    Microsoft.Office.Interop.Outlook.Recipient mapiRecipient = null;
                    // Outlook's Recipients collection is 1-based, so the loop runs from 1 to
                    // Count. Inside this branch Count is 1, so there is one pass.
                    for (int i = 1; i <= mailRecipients.Count; i++)
                    {
                        mapiRecipient = mailRecipients[i];
                        if (mapiRecipient != null)
                        {
                            try
                            {
                                if (mapiRecipient.Type == (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo)
                                {
                                    Microsoft.Office.Interop.Outlook.AddressEntry ae = mapiRecipient.AddressEntry;
                                    try
                                    {
                                        Microsoft.Office.Interop.Outlook.AddressEntries addrEntries = null;
                                        try
                                        {
                                            // An exception from reading Members is swallowed, and
                                            // addrEntries stays null. That recipient is then
                                            // treated as having no members.
                                            addrEntries = ae.Members;
                                        }
                                        catch { }
                                        if (addrEntries != null)
                                        {
                                            try
                                            {
                                                if (addrEntries.Count > 1)
                                                {
                                                    raReturn = ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.Show();
                                                    break;
                                                }
                                            }
                                            finally
                                            {
                                                obdelixUtils.ReleaseComObject(addrEntries);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (ae != null)
                                            obdelixUtils.ReleaseComObject(ae);
                                    }
                                }
                            }
                            finally
                            {
                                obdelixUtils.ReleaseComObject(mapiRecipient);
                            }
                        }
                    }
                }

                // Example: three recipients in any mix of To and Cc give Count 3, and the dialog
                // is shown. The one-recipient branch does not run in that case, so the dialog
                // appears at most once.
                if (mailRecipients.Count > 1 && AppOptions.boEnableReplyWarning)
                    raReturn = ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.Show();
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.check4ReplyAction", exc);
            }
            finally
            {
                if (mailRecipients != null)
                    obdelixUtils.ReleaseComObject(mailRecipients);
                mailRecipients = null;
            }
            return raReturn;
        }

        /// <summary>
        /// Reply All counterpart of check4ReplyAction. The default is raReplyAll, the question
        /// comes from ShowReplyAll, and the check is gated by boEnableReplyAllWarning. Members is
        /// read without an inner catch, so an exception there reaches the outer catch, and the
        /// default raReplyAll is returned.
        /// </summary>
        private ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction
            checkReplyAllAction(object item)
        {
            ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction raReturn =
                ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ReplyAction.raReplyAll;

            if (!AppOptions.boEnableReplyAllWarning)
                return raReturn;

            if (!(item is Microsoft.Office.Interop.Outlook.MailItem))
                return raReturn;

            Microsoft.Office.Interop.Outlook.Recipients mailRecipients = null;

            try
            {
                mailRecipients = (item as Microsoft.Office.Interop.Outlook.MailItem).Recipients;
                if (mailRecipients.Count == 1)
                {
                    Microsoft.Office.Interop.Outlook.Recipient mapiRecipient = null;

                    for (int i = 1; i <= mailRecipients.Count; i++)
                    {
                        mapiRecipient = mailRecipients[i];
                        if (mapiRecipient != null)
                        {
                            try
                            {
                                if (mapiRecipient.Type == (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo)
                                {
                                    Microsoft.Office.Interop.Outlook.AddressEntry ae = mapiRecipient.AddressEntry;
                                    try
                                    {
                                        Microsoft.Office.Interop.Outlook.AddressEntries addrEntries = ae.Members;
                                        if (addrEntries != null)
                                        {
                                            try
                                            {
                                                if (addrEntries.Count > 1)
                                                {
                                                    raReturn = ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ShowReplyAll();
                                                    break;
                                                }
                                            }
                                            finally
                                            {
                                                obdelixUtils.ReleaseComObject(addrEntries);
                                            }
                                        }
                                    }
                                    finally
                                    {
                                        if (ae != null)
                                            obdelixUtils.ReleaseComObject(ae);
                                    }
                                }
                            }
                            finally
                            {
                                obdelixUtils.ReleaseComObject(mapiRecipient);
                            }
                        }
                    }
                }
                // More than one recipient always triggers the reply-all dialog here, because the
                // option was already checked at entry.
                if (mailRecipients.Count > 1)
                    raReturn = ObroVik.AddIns.olOutgoingEmailChecker.Forms.ReplyAllMessageBoxForm.ShowReplyAll();
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.checkReplyAllAction", exc);
            }
            finally
            {
                if (mailRecipients != null)
                    obdelixUtils.ReleaseComObject(mailRecipients);
                mailRecipients = null;
            }
            return raReturn;
        }

        /// <summary>
        /// True only when the given inspector's item and the application's active inspector item
        /// are both MailItems with equal EntryID strings. A null inspector, no active inspector, a
        /// non-mail item, or any exception gives false. All three COM references are released in
        /// finally.
        /// </summary>
        private bool isActiveInspector(Microsoft.Office.Interop.Outlook._Inspector mailItemInspector)
        {
            if (mailItemInspector == null)
                return false;

            Microsoft.Office.Interop.Outlook._Inspector inspector = null;
            object inspectorItem = null;
            object activeItem = null;

            try
            {
                Microsoft.Office.Interop.Outlook._Application olApplication = AddinManager.GetInstance().Module.HostApplication as Microsoft.Office.Interop.Outlook._Application;
                if (olApplication == null)
                    return false;

                inspector = olApplication.ActiveInspector();
                if (inspector == null)
                    return false;

                inspectorItem = mailItemInspector.CurrentItem;
                if (inspectorItem == null || !(inspectorItem is Microsoft.Office.Interop.Outlook.MailItem))
                    return false;

                activeItem = inspector.CurrentItem;
                if (activeItem == null || !(activeItem is Microsoft.Office.Interop.Outlook.MailItem))
                    return false;

                if (string.Compare((activeItem as Microsoft.Office.Interop.Outlook.MailItem).EntryID,
                    (inspectorItem as Microsoft.Office.Interop.Outlook.MailItem).EntryID) == 0)
                    return true;
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.isActiveInspector", exc);
            }
            finally
            {
                if (inspector != null)
                {
                    obdelixUtils.ReleaseComObject(inspector);
                    inspector = null;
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
        /// Before creating the reply-all, the original's inspector may be closed with a save
        /// prompt. That happens when the item is saved, has an inspector, and the CloseOrig
        /// registry value is set, or when that inspector is not the active one. The reply-all is
        /// then displayed and released, and errors are only logged.
        /// </summary>
        private void replyAll(Microsoft.Office.Interop.Outlook._MailItem mailItem)
        {
            try
            {
                bool boCloseOrig = false;
                Microsoft.Office.Interop.Outlook._Inspector mailItemInspector = mailItem.GetInspector;
                if (mailItem.Saved && mailItemInspector != null)
                {
                    // The registry path uses the host major version. Example: HostMajorVersion 16
                    // gives Software\Microsoft\Office\16.0\Outlook\Preferences under
                    // HKEY_CURRENT_USER, opened read-only.
                    string ptPreferences = string.Format("Software\\Microsoft\\Office\\{0}.0\\Outlook\\Preferences",
                     AddinManager.GetInstance().Module.HostMajorVersion.ToString());
                    using (Microsoft.Win32.RegistryKey readKey =
                           Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ptPreferences, false))
                    {
                        // A missing key or value leaves boCloseOrig false. A stored non-zero
                        // number converts to true, and 0 to false.
                        if (readKey != null)
                            boCloseOrig = System.Convert.ToBoolean(readKey.GetValue("CloseOrig", 0));
                    }
                }

                if (mailItemInspector != null && boCloseOrig)
                    mailItemInspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olPromptForSave);
                else if (mailItemInspector != null && !isActiveInspector(mailItemInspector))
                    mailItemInspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olPromptForSave);

                obdelixUtils.ReleaseComObject(mailItemInspector);
                mailItemInspector = null;

                // The new message is created from mailItem after its inspector reference has been
                // released. Display with Type.Missing uses the default mode, not modal.
                Microsoft.Office.Interop.Outlook.MailItem replyAllMessage = mailItem.ReplyAll();
                replyAllMessage.Display(Type.Missing);

                obdelixUtils.ReleaseComObject(replyAllMessage);
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.replyAll", exc);
            }
        }

        /// <summary>
        /// Same steps as replyAll, including the CloseOrig lookup and the inspector close rules,
        /// but creates the reply with Reply() instead of ReplyAll().
        /// </summary>
        private void reply(Microsoft.Office.Interop.Outlook._MailItem mailItem)
        {
            try
            {
                bool boCloseOrig = false;
                Microsoft.Office.Interop.Outlook._Inspector mailItemInspector = mailItem.GetInspector;
                if (mailItem.Saved && mailItemInspector != null)
                {
                    string ptPreferences = string.Format("Software\\Microsoft\\Office\\{0}.0\\Outlook\\Preferences",
                     AddinManager.GetInstance().Module.HostMajorVersion.ToString());
                    using (Microsoft.Win32.RegistryKey readKey =
                           Microsoft.Win32.Registry.CurrentUser.OpenSubKey(ptPreferences, false))
                    {
                        if (readKey != null)
                            boCloseOrig = System.Convert.ToBoolean(readKey.GetValue("CloseOrig", 0));
                    }
                }

                if (mailItemInspector != null && boCloseOrig)
                    mailItemInspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olPromptForSave);
                else if (mailItemInspector != null && !isActiveInspector(mailItemInspector))
                    mailItemInspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olPromptForSave);

                obdelixUtils.ReleaseComObject(mailItemInspector);
                mailItemInspector = null;

                Microsoft.Office.Interop.Outlook.MailItem replyMessage = mailItem.Reply();
                replyMessage.Display(Type.Missing);

                obdelixUtils.ReleaseComObject(replyMessage);
            }
            catch (System.Exception exc)
            {
                Logger.AddException("AddinManager.reply", exc);
            }
        }

        /// <summary>
        /// Stamps a newly opened reply or forward. A forward always gets ISOEMFORWARDED set to
        /// true, and also FORWARDATTACHMENTSFLAG set to true when it has attachments. Returns true
        /// once the item's UserProperties were obtained. When no flag is armed, it returns false
        /// without touching the item.
        /// </summary>
        private bool savePropReplyBody(Microsoft.Office.Interop.Outlook.MailItem miMail)
        {
            bool boReturn = false;

            if (boRunReplyEvent || boRunForwardEvent || boRunReplyAllEvent)
            {
                Microsoft.Office.Interop.Outlook.UserProperties oUserProperties = null;
                Microsoft.Office.Interop.Outlook.UserProperty oForwardedProperty = null;
                Microsoft.Office.Interop.Outlook.UserProperty oForwardAttachmentsProperty = null;

                try
                {
                    if (miMail != null && miMail is Microsoft.Office.Interop.Outlook.MailItem)
                    {
                        oUserProperties = miMail.UserProperties;
                        if (oUserProperties != null && (oUserProperties is Microsoft.Office.Interop.Outlook.UserProperties))
                        {

                            // Replies and reply-alls add no properties but still return true here.
                            // The flags are cleared below whether or not anything was added.
                            boReturn = true;

                            if (boRunForwardEvent)
                            {
                                oForwardedProperty = oUserProperties.Add("ISOEMFORWARDED", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo,
                                   false, Type.Missing);
                                oForwardedProperty.Value = true;
                            }
                            // Example: a forward with 2 attachments gets both properties. A
                            // forward without attachments gets only ISOEMFORWARDED.
                            // events_ItemSend later deletes FORWARDATTACHMENTSFLAG when the
                            // message passes the rule check.
                            if (boRunForwardEvent && miMail.Attachments.Count > 0)
                            {
                                oForwardAttachmentsProperty = oUserProperties.Add("FORWARDATTACHMENTSFLAG", Microsoft.Office.Interop.Outlook.OlUserPropertyType.olYesNo,
                                    false, Type.Missing);
                                oForwardAttachmentsProperty.Value = true;
                            }
                        }
                        else
                        {
                            Logger.AddMessage("SavePropReplyBody: miMail.UserProperties not is Outlook.UserProperties");
                        }
                    }
                    else
                    {
                        Logger.AddMessage("SavePropReplyBody: miMail not is Outlook.MailItem");
                    }
                }
                catch (System.Exception exc)
                {
                    Logger.AddException("AddinManager.savePropReplyBody", exc);
                }
                finally
                {
                    // All three flags are reset even after an exception or a non-mail item, so one
                    // armed action never stamps more than one item.
                    boRunReplyEvent = false;
                    boRunReplyAllEvent = false;
                    boRunForwardEvent = false;

                    if (oForwardedProperty != null)
                        obdelixUtils.ReleaseComObject(oForwardedProperty);
                    if (oForwardAttachmentsProperty != null)
                        obdelixUtils.ReleaseComObject(oForwardAttachmentsProperty);
                    if (oUserProperties != null)
                        obdelixUtils.ReleaseComObject(oUserProperties);
                }
            }

            return boReturn;
        }

        #region ribbon controls
        /// <summary>
        /// Adds a shared group to the explorer ribbon tab and fills it through GetRibbonGroup. The
        /// Id set here must match the one GetRibbonGroup checks, or the group stays empty.
        /// </summary>
        public void GetRibbonTab(ObroVik.MSO.OBDELIXRibbonTab tab)
        {
            WinAPI.GetSystemDpi();
            this.ribbonGroup = new ObroVik.MSO.OBDELIXRibbonGroup(tab.Container);
            tab.Controls.Add(this.ribbonGroup);
            this.ribbonGroup.Shared = true;
            this.ribbonGroup.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.captionRibbonGroup;
            this.ribbonGroup.Id = "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications";
            this.ribbonGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ribbonGroup.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
            this.ribbonGroup.Glyph = ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.email_checker_all_16_96;

            GetRibbonGroup(this.ribbonGroup);
        }        

        /// <summary>
        /// Builds the options button, two warning toggles and two separators only once, and only
        /// for the group whose Id matches. The controls are added in the order they appear in the
        /// group.
        /// </summary>
        public void GetRibbonGroup(ObroVik.MSO.OBDELIXRibbonGroup group)
        {
            if (!ribbonCreated)
            {
                if (group != null && group.Id == "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications")
                {
                    this.addInRibbonOptionsButton = new ObroVik.MSO.OBDELIXRibbonButton(module.GetContainer());
                    group.Controls.Add(this.addInRibbonOptionsButton);
                    this.addInRibbonOptionsButton.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.AddInRibbonOptionsButtonCaption;
                    this.addInRibbonOptionsButton.ScreenTip = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.AddInRibbonOptionsButtonScreenTip;
                    this.addInRibbonOptionsButton.SuperTip = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.AddInRibbonOptionsButtonSuperTip;
                    this.addInRibbonOptionsButton.Id = "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications.BTN_OPTIONS";
                    this.addInRibbonOptionsButton.ImageTransparentColor = System.Drawing.Color.Fuchsia;
                    this.addInRibbonOptionsButton.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
                    this.addInRibbonOptionsButton.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
                    this.addInRibbonOptionsButton.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.onAddInRibbonOptionsButtonClick);
                    this.addInRibbonOptionsButton.Enabled = enableButtons;
                    this.addInRibbonOptionsButton.Description = "OutgoingEmailChecer";
                    this.addInRibbonOptionsButton.Glyph = ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.email_checker_all_16_96;

                    this.ribbonSeparator1 = new ObroVik.MSO.OBDELIXRibbonSeparator(module.GetContainer());
                    group.Controls.Add(this.ribbonSeparator1);
                    this.ribbonSeparator1.Tag2 = "OutgoingEmailChecer";
                    this.ribbonSeparator1.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
                    this.ribbonSeparator1.Id = "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications.REPLY_ALL_ALERT_SEPARATOR";

                    this.ribbonButtonReplyWarning = new ObroVik.MSO.OBDELIXRibbonButton(module.GetContainer());
                    group.Controls.Add(this.ribbonButtonReplyWarning);
                    this.ribbonButtonReplyWarning.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonReplyWarningCaption;
                    this.ribbonButtonReplyWarning.ScreenTip = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonReplyWarningScreenTip;
                    this.ribbonButtonReplyWarning.SuperTip = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonReplyWarningSuperTip;
                    this.ribbonButtonReplyWarning.Id = "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications.BTN_REPLYALL_ALERT";
                    this.ribbonButtonReplyWarning.ImageTransparentColor = System.Drawing.Color.Transparent;
                    this.ribbonButtonReplyWarning.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
                    this.ribbonButtonReplyWarning.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
                    // As toggle buttons, these pass their pressed state to the click handlers,
                    // which write it straight into AppOptions.
                    this.ribbonButtonReplyWarning.ToggleButton = true;
                    this.ribbonButtonReplyWarning.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.onAddInRibbonReplyAllAlertClick);
                    this.ribbonButtonReplyWarning.Enabled = enableButtons;
                    this.ribbonButtonReplyWarning.Description = "OutgoingEmailChecer";
                    this.ribbonButtonReplyWarning.Glyph = ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.alert_to_reply_all_all_16_96;

                    this.ribbonButtonCheckReplyAll = new ObroVik.MSO.OBDELIXRibbonButton(module.GetContainer());
                    group.Controls.Add(this.ribbonButtonCheckReplyAll);
                    this.ribbonButtonCheckReplyAll.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonCheckReplyAllCaption;
                    this.ribbonButtonCheckReplyAll.ScreenTip = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonCheckReplyAllCaption;
                    this.ribbonButtonCheckReplyAll.SuperTip = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonCheckReplyAllSuperTip;
                    this.ribbonButtonCheckReplyAll.Id = "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications.REPLY_ALL";
                    this.ribbonButtonCheckReplyAll.ImageTransparentColor = System.Drawing.Color.Transparent;
                    this.ribbonButtonCheckReplyAll.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
                    this.ribbonButtonCheckReplyAll.Size = ObroVik.MSO.OBDELIXRibbonXControlSize.Large;
                    this.ribbonButtonCheckReplyAll.ToggleButton = true;
                    this.ribbonButtonCheckReplyAll.OnClick += new ObroVik.MSO.OBDELIXRibbonOnAction_EventHandler(this.onRibbonButtonCheckReplyAllClick);
                    this.ribbonButtonCheckReplyAll.Enabled = enableButtons;
                    this.ribbonButtonCheckReplyAll.Description = "OutgoingEmailChecer";
                    this.ribbonButtonCheckReplyAll.Glyph = ObroVik.AddIns.olOutgoingEmailChecker.AddinImages.prevent_reply_all_all_16_96;

                    this.ribbonSeparator2 = new ObroVik.MSO.OBDELIXRibbonSeparator(module.GetContainer());
                    group.Controls.Add(this.ribbonSeparator2);
                    this.ribbonSeparator2.Tag2 = "OutgoingEmailChecer";
                    this.ribbonSeparator2.Ribbons = ObroVik.MSO.OBDELIXRibbons.msrOutlookExplorer;
                    this.ribbonSeparator2.Id = "ABLEBITS.OUTLOOK.RIBBON.TAB.GroupNotifications.REPLY_ALL_SEPARATOR";

                    // The toggles start pressed according to the loaded options. Both can start
                    // pressed if both options are stored true.
                    this.ribbonButtonReplyWarning.Pressed = AppOptions.boEnableReplyWarning;
                    this.ribbonButtonCheckReplyAll.Pressed = AppOptions.boEnableReplyAllWarning;
                    this.ribbonCreated = true;
                }
            }
        }
        #endregion

        #region command bars
        /// <summary>
        /// Creates the three toolbar buttons. The Image values index imageList16, so 2 is the
        /// checker icon, 1 is prevent-reply-all and 0 is the reply alert. States are set only after
        /// the buttons are added to the bar.
        /// </summary>
        public void GetCommandBar(ObroVik.MSO.OBDELIXOlExplorerCommandBar bar)
        {
            this.commandBarButtonRules = new ObroVik.MSO.OBDELIXCommandBarButton(bar.Container);
            this.commandBarButtonRules.BeginGroup = true;
            this.commandBarButtonRules.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.AddInRibbonOptionsButtonCaption;
            this.commandBarButtonRules.ControlTag = "ABLEBITS.SINGLE.ADDINS.BUTTON.OECRULES";
            this.commandBarButtonRules.ImageList = this.imageList16;
            this.commandBarButtonRules.Image = 2;
            this.commandBarButtonRules.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.commandBarButtonRules.Style = ObroVik.MSO.OBDELIXMsoButtonStyle.obdelixMsoButtonIcon;
            this.commandBarButtonRules.Click += new ObroVik.MSO.OBDELIXClick_EventHandler(this.onAddInMenuItemClick);
            this.commandBarButtonRules.Temporary = true;
            this.commandBarButtonRules.Tag = "OutgoingEmailChecer";

            this.commandBarButtonCheckReplyAll = new ObroVik.MSO.OBDELIXCommandBarButton(bar.Container);
            this.commandBarButtonCheckReplyAll.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonCheckReplyAllCaption;
            this.commandBarButtonCheckReplyAll.ControlTag = "ABLEBITS.SINGLE.ADDINS.BUTTON.OECREPLYALL";
            this.commandBarButtonCheckReplyAll.ImageList = this.imageList16;
            this.commandBarButtonCheckReplyAll.Image = 1;
            this.commandBarButtonCheckReplyAll.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.commandBarButtonCheckReplyAll.Style = ObroVik.MSO.OBDELIXMsoButtonStyle.obdelixMsoButtonIcon;
            this.commandBarButtonCheckReplyAll.Click += new ObroVik.MSO.OBDELIXClick_EventHandler(this.onCommandBarButtonCheckReplyAllClick);
            this.commandBarButtonCheckReplyAll.Temporary = true;
            this.commandBarButtonCheckReplyAll.UpdateCounter = 14;
            this.commandBarButtonCheckReplyAll.Enabled = enableButtons;
            this.commandBarButtonCheckReplyAll.Tag = "OutgoingEmailChecer";

            this.commandBarButtonReplyWarning = new ObroVik.MSO.OBDELIXCommandBarButton(bar.Container);
            this.commandBarButtonReplyWarning.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonReplyWarningCaption;
            this.commandBarButtonReplyWarning.ControlTag = "ABLEBITS.SINGLE.ADDINS.BUTTON.OECREPLYWARNING";
            this.commandBarButtonReplyWarning.ImageList = this.imageList16;
            this.commandBarButtonReplyWarning.Image = 0;
            this.commandBarButtonReplyWarning.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.commandBarButtonReplyWarning.Style = ObroVik.MSO.OBDELIXMsoButtonStyle.obdelixMsoButtonIcon;
            this.commandBarButtonReplyWarning.Click += new ObroVik.MSO.OBDELIXClick_EventHandler(this.onReplyWarningButtonClick);
            this.commandBarButtonReplyWarning.Temporary = true;
            this.commandBarButtonReplyWarning.UpdateCounter = 12;
            this.commandBarButtonReplyWarning.Enabled = enableButtons;
            this.commandBarButtonReplyWarning.Tag = "OutgoingEmailChecer";

            bar.Controls.Add(this.commandBarButtonRules);
            bar.Controls.Add(this.commandBarButtonCheckReplyAll);
            bar.Controls.Add(this.commandBarButtonReplyWarning);

            // Down means the warning is on. The click handlers read this state back to decide the
            // new option value.
            this.commandBarButtonReplyWarning.State = AppOptions.boEnableReplyWarning ?
                OBDELIXMsoButtonState.obdelixMsoButtonDown : OBDELIXMsoButtonState.obdelixMsoButtonUp;

            this.commandBarButtonCheckReplyAll.State = AppOptions.boEnableReplyAllWarning ?
                OBDELIXMsoButtonState.obdelixMsoButtonDown : OBDELIXMsoButtonState.obdelixMsoButtonUp;
        }

        /// <summary>
        /// Builds a Tools popup holding the rules, reply-warning and reply-all buttons. Images use
        /// the same imageList16 indexes as the toolbar, and the click handlers are shared with the
        /// toolbar buttons.
        /// </summary>
        public void GetExplorerMainMenu(ObroVik.MSO.OBDELIXOlExplorerMainMenu menu)
        {
            this.menuTools = new ObroVik.MSO.OBDELIXCommandBarPopup(menu.Container);
            this.menuButtonRules = new ObroVik.MSO.OBDELIXCommandBarButton(menu.Container);
            this.menuButtonCheckReplyAll = new ObroVik.MSO.OBDELIXCommandBarButton(menu.Container);
            this.menuButtonReplyWarning = new ObroVik.MSO.OBDELIXCommandBarButton(menu.Container);
            this.menuTools.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.obdelixExplorerToolsMenuCaption;
            this.menuTools.Controls.Add(menuButtonRules);
            this.menuTools.Controls.Add(menuButtonReplyWarning);
            this.menuTools.Controls.Add(menuButtonCheckReplyAll);
            this.menuTools.ControlTag = "8ce591de-30bf-410f-adff-d4388008aaf6";
            this.menuTools.Id = 0x7547;
            this.menuTools.Temporary = true;
            this.menuTools.UpdateCounter = 4;
            menu.Controls.Add(this.menuTools);
            this.menuButtonRules.BeginGroup = true;
            this.menuButtonRules.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.AddInMenuItemCaption;
            this.menuButtonRules.ControlTag = "ABLEBITS.ADDINS.OUTEMAILCHECK.OPTIONS_BUTTON";
            this.menuButtonRules.ImageList = this.imageList16;
            this.menuButtonRules.Image = 2;
            this.menuButtonRules.ImageTransparentColor = Color.Fuchsia;
            this.menuButtonRules.Style = OBDELIXMsoButtonStyle.obdelixMsoButtonIconAndCaption;
            this.menuButtonRules.Temporary = true;
            this.menuButtonRules.UpdateCounter = 12;
            this.menuButtonRules.Tag = "OutgoingEmailChecer";
            this.menuButtonRules.Click += new OBDELIXClick_EventHandler(this.onAddInMenuItemClick);

            this.menuButtonCheckReplyAll.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonCheckReplyAllCaption;
            this.menuButtonCheckReplyAll.ControlTag = "7164f164-892d-4804-8c13-fa69588d8179";
            this.menuButtonCheckReplyAll.Image = 1;
            this.menuButtonCheckReplyAll.ImageList = this.imageList16;
            this.menuButtonCheckReplyAll.ImageTransparentColor = Color.Fuchsia;
            this.menuButtonCheckReplyAll.Style = OBDELIXMsoButtonStyle.obdelixMsoButtonIconAndCaption;
            this.menuButtonCheckReplyAll.Enabled = enableButtons;
            this.menuButtonCheckReplyAll.Temporary = true;
            this.menuButtonCheckReplyAll.UpdateCounter = 14;
            this.menuButtonCheckReplyAll.Tag = "OutgoingEmailChecer";
            this.menuButtonCheckReplyAll.Click += new OBDELIXClick_EventHandler(this.onCommandBarButtonCheckReplyAllClick);

            this.menuButtonReplyWarning.Caption = ObroVik.AddIns.olOutgoingEmailChecker.Localization.ui.RibbonButtonReplyWarningCaption;
            this.menuButtonReplyWarning.ControlTag = "ABLEBITS.ADDINS.OUTEMAILCHECK.BTN_REPLYALL_ALERT";
            this.menuButtonReplyWarning.Image = 0;
            this.menuButtonReplyWarning.ImageList = this.imageList16;
            this.menuButtonReplyWarning.ImageTransparentColor = Color.Fuchsia;
            this.menuButtonReplyWarning.Style = OBDELIXMsoButtonStyle.obdelixMsoButtonIconAndCaption;
            this.menuButtonReplyWarning.Temporary = true;
            this.menuButtonReplyWarning.Enabled = enableButtons;
            this.menuButtonReplyWarning.UpdateCounter = 12;
            this.menuButtonReplyWarning.Tag = "OutgoingEmailChecer";
            this.menuButtonReplyWarning.Click += new OBDELIXClick_EventHandler(this.onReplyWarningButtonClick);

            this.menuTools.Controls.Add(menuButtonRules);
            this.menuTools.Controls.Add(menuButtonCheckReplyAll);
            this.menuTools.Controls.Add(menuButtonReplyWarning);

            // The menu states come from the options, like the toolbar's, so the two command-bar
            // click handlers start from matching states.
            this.menuButtonReplyWarning.State = AppOptions.boEnableReplyWarning ?
                OBDELIXMsoButtonState.obdelixMsoButtonDown : OBDELIXMsoButtonState.obdelixMsoButtonUp;

            this.menuButtonCheckReplyAll.State = AppOptions.boEnableReplyAllWarning ?
                OBDELIXMsoButtonState.obdelixMsoButtonDown : OBDELIXMsoButtonState.obdelixMsoButtonUp;
        }
        #endregion

        #region IModule Members

        /// <summary>
        /// Returns the same string used as Tag, Tag2 and Description on every control this class
        /// creates.
        /// </summary>
        public string AddinKey
        {
            get
            {
                return "OutgoingEmailChecer";
            }
        }

        public bool AllowSettingsButton
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Opens the settings form modally without a taskbar entry. The using block disposes the
        /// form after it closes.
        /// </summary>
        public void ShowAddinSettings()
        {
            using (frmSettings frm = new frmSettings(null))
            {
                frm.ShowInTaskbar = false;
                frm.ShowDialogEx(null);
            }
        }

        #endregion

        #region IModule Members


        /// <summary>
        /// Adds nothing to the ribbon context menu.
        /// </summary>
        public void GetRibbonContextMenu(OBDELIXRibbonContextMenu menu)
        {
        }

        #endregion
    }
}

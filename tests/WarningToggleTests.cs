/*
 * Checks that the reply and reply-all warning toggles behave as a pair whose pressed state mirrors
 * AppOptions. Each test reads the two private button fields of the AddinManager instance and
 * enables them. It then presses one while the other is on, and expects the pressed one on, the
 * other off and the two options swapped; a second press turns both off. The ribbon test uses
 * AddinFixture. The menu test connects an AddinModule as host version 12 and disconnects it in a
 * finally block, answering trialForm with Cancel each time.
 */
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.MSO;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 7: the reply and reply-all warning toggles exclude each other and the options follow
    /// them. Without a licence the add-in disables the toggles at startup; the tests enable them,
    /// beginning behind that check.
    /// </summary>
    public class WarningToggleTests
    {
        /// <summary>The add-in as a host before version 14 loads it (as AddinFixture, with host 12).</summary>
        private static AddinModule connect12(MemoryApplication app)
        {
            // With host version 12 the add-in builds command-bar buttons; the menu test asserts
            // that the ribbon field stays null.
            app.MajorVersion = 12;
            var module = new AddinModule();
            // Any trialForm shown while Connect runs is answered with Cancel.
            using (Dialogs.Answer("trialForm", DialogResult.Cancel))
                module.Connect(app, 12, "Outlook");
            return module;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnTheRibbonPressingOneReleasesTheOtherAndTheOptionsFollow(bool replyAllFirst)
        {
            using (new AddinFixture())
            {
                var reply = Internals.Get<OBDELIXRibbonButton>(AddinManager.GetInstance(), "ribbonButtonReplyWarning");
                var replyAll = Internals.Get<OBDELIXRibbonButton>(AddinManager.GetInstance(), "ribbonButtonCheckReplyAll");
                OBDELIXRibbonButton pressed = replyAllFirst ? replyAll : reply;
                OBDELIXRibbonButton other = replyAllFirst ? reply : replyAll;
                reply.Enabled = replyAll.Enabled = true;
                other.Pressed = true;
                pressed.Pressed = false;
                // The options start out matching the buttons: the option of other is on and that
                // of pressed is off.
                AppOptions.boEnableReplyWarning = replyAllFirst;
                AppOptions.boEnableReplyAllWarning = !replyAllFirst;

                pressed.PerformClick();
                Assert.True(pressed.Pressed);
                Assert.False(other.Pressed);
                Assert.Equal(!replyAllFirst, AppOptions.boEnableReplyWarning);
                Assert.Equal(replyAllFirst, AppOptions.boEnableReplyAllWarning);

                // Pressing the now-pressed button again releases it, leaving both toggles and both
                // options off.
                pressed.PerformClick();
                Assert.False(pressed.Pressed || other.Pressed);
                Assert.False(AppOptions.boEnableReplyWarning || AppOptions.boEnableReplyAllWarning);
            }
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void OnTheMenuOfOldHostsPressingOneReleasesTheOtherAndTheOptionsFollow(bool replyAllFirst)
        {
            // No AddinFixture here; the module is created directly and must be disconnected in
            // finally, even when an assertion fails.
            AddinModule module = connect12(new MemoryApplication());
            try
            {
                var reply = Internals.Get<OBDELIXCommandBarButton>(AddinManager.GetInstance(), "menuButtonReplyWarning");
                var replyAll = Internals.Get<OBDELIXCommandBarButton>(AddinManager.GetInstance(), "menuButtonCheckReplyAll");
                Assert.Null(Internals.Get<OBDELIXRibbonButton>(AddinManager.GetInstance(), "ribbonButtonReplyWarning"));
                OBDELIXCommandBarButton pressed = replyAllFirst ? replyAll : reply;
                OBDELIXCommandBarButton other = replyAllFirst ? reply : replyAll;
                reply.Enabled = replyAll.Enabled = true;
                // obdelixMsoButtonDown is the pressed state of a command-bar button and
                // obdelixMsoButtonUp the released one.
                other.State = OBDELIXMsoButtonState.obdelixMsoButtonDown;
                pressed.State = OBDELIXMsoButtonState.obdelixMsoButtonUp;
                AppOptions.boEnableReplyWarning = replyAllFirst;
                AppOptions.boEnableReplyAllWarning = !replyAllFirst;

                pressed.PerformClick();
                Assert.Equal(OBDELIXMsoButtonState.obdelixMsoButtonDown, pressed.State);
                Assert.Equal(OBDELIXMsoButtonState.obdelixMsoButtonUp, other.State);
                Assert.Equal(!replyAllFirst, AppOptions.boEnableReplyWarning);
                Assert.Equal(replyAllFirst, AppOptions.boEnableReplyAllWarning);

                pressed.PerformClick();
                Assert.Equal(OBDELIXMsoButtonState.obdelixMsoButtonUp, pressed.State);
                Assert.Equal(OBDELIXMsoButtonState.obdelixMsoButtonUp, other.State);
                Assert.False(AppOptions.boEnableReplyWarning || AppOptions.boEnableReplyAllWarning);
            }
            finally
            {
                // Disconnect runs under the same trialForm answer as Connect.
                using (Dialogs.Answer("trialForm", DialogResult.Cancel))
                    module.Disconnect();
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using ObroVik.AddIns.olOutgoingEmailChecker;
using ObroVik.MSO;
using OutlookHost;
using Tests.Support;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Job 12: the program's start. The stand-in Outlook registers the add-in, finds it in the
    /// registry and creates it by its ProgId, connects it (the ribbon is built from the saved
    /// options), and closing its window quits Outlook and disconnects the add-in, which saves them.
    /// </summary>
    public class HostStartTests
    {
        private const string AddinKey = @"Software\Microsoft\Office\Outlook\Addins\olOutgoingEmailChecker.AddinModule";

        [Fact]
        public void HostLoadsTheAddinAsOutlookDoesAndClosingItSavesTheOptions()
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddinKey, false);
            AppOptions.boEnableReplyWarning = true;
            AppOptions.boEnableReplyAllWarning = false;
            AppOptions.Save();
            TextWriter console = Console.Error;
            StringWriter log = new StringWriter();
            Console.SetError(log);
            try
            {
                HostSession host;
                using (Dialogs trial = Dialogs.Answer("trialForm", DialogResult.Cancel))
                {
                    host = HostSession.Start();
                    Assert.Equal(1, trial.Answered);
                }
                Assert.IsType<AddinModule>(host.Module);
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AddinKey))
                    Assert.Equal(3, key.GetValue("LoadBehavior"));
                OBDELIXRibbonTab tab = host.Module.GetContainer().Components.OfType<OBDELIXRibbonTab>().Single();
                OBDELIXRibbonButton[] buttons = tab.Controls.Single().Controls.OfType<OBDELIXRibbonButton>().ToArray();
                Assert.Equal(new[] { false, true, false }, buttons.Select(b => b.Pressed));

                AppOptions.boEnableReplyAllWarning = true;
                using (ExplorerForm window = new ExplorerForm(host))
                {
                    window.Show();
                    window.Close();
                }
                using (RegistryKey options = Registry.CurrentUser.OpenSubKey(Consts.RegistryOptionsKey))
                    Assert.Equal(1, options.GetValue("EnableReplyAllWarning"));
                Assert.DoesNotContain("OutlookHost:", log.ToString());
            }
            finally
            {
                Console.SetError(console);
            }
        }
    }
}

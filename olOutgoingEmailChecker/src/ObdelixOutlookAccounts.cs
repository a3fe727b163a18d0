using System;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    /// <summary>
    /// The mail accounts of the current Outlook profile, read through the session. The first account
    /// is the profile's default one.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class ObdelixOutlookAccounts : MailAccounts
    {
        public void Load()
        {
            this.Clear();
            Microsoft.Office.Interop.Outlook._Application olApp = AddinManager.GetInstance().Module.HostApplication as Microsoft.Office.Interop.Outlook._Application;
            string stProfileName = AddinManager.GetInstance().Module.OutlookProfileName;
            Microsoft.Office.Interop.Outlook.Accounts accounts = olApp.Session.Accounts;
            for (int i = 1; i <= accounts.Count; i++)
            {
                Microsoft.Office.Interop.Outlook.Account olAccount = accounts[i];
                MailAccount account = new MailAccount();
                account.Clear();
                account.Default = (i == 1);
                account.AccountName = olAccount.DisplayName;
                account.EMailAddress = olAccount.SmtpAddress;
                account.ProfileName = stProfileName;
                account.AccountNumber = i.ToString("X8");
                account.MiniUID = (uint)i;
                this.Add(account);
            }
        }
    }
}

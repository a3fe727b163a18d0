/*
 * Holds mail accounts and finds the first one matching a name, a number or a MiniUID, returning
 * null when none matches. String keys are compared case-insensitively under the current culture.
 * When the host module reports major version 9, the profile name passed in is ignored; for any
 * other version, the account's ProfileName must match as well. Assign rebuilds the list from
 * another sequence, creating a new MailAccount for each source item.
 */
using System;
using System.Collections.Generic;

namespace ObroVik.AddIns.olOutgoingEmailChecker {
    #region Class MailAccounts
    [System.Runtime.InteropServices.ComVisible(false)]
    public class MailAccounts : List<MailAccount> {
        /// <summary>
        /// Searches for account by name
        /// </summary>
        public MailAccount FindByAccountName(string AccountName, string ProfileName) {
            // Stays null unless the loop finds a match, so callers must check for null; with
            // duplicate entries, the earliest one in list order wins.
            MailAccount retVal = null;
            // The host version is read on every call, so the same arguments can match different
            // accounts depending on the running host.
            if (AddinManager.GetInstance().Module.HostMajorVersion == 9) {
                foreach (MailAccount account in this) {
                    // A null argument simply fails to match, but an account stored with a null
                    // AccountName throws NullReferenceException here.
                    if (account.AccountName.Equals(AccountName, StringComparison.CurrentCultureIgnoreCase)) {
                        retVal = account;
                        break;
                    }
                }
            } else {
                foreach (MailAccount account in this) {
                    // Both conditions must hold, so an account with the right name under another
                    // profile is skipped and the search goes on.
                    if (account.AccountName.Equals(AccountName, StringComparison.CurrentCultureIgnoreCase) &&
                        account.ProfileName.Equals(ProfileName, StringComparison.CurrentCultureIgnoreCase)) {
                        retVal = account;
                        break;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Searches for account by account number
        /// </summary>
        public MailAccount FindByAccountNumber(string AccountNumber, string ProfileName) {
            MailAccount retVal = null;
            if (AddinManager.GetInstance().Module.HostMajorVersion == 9) {
                foreach (MailAccount account in this) {
                    // Account numbers are compared as text, case-insensitively, not as numbers, so
                    // "007" and "7" do not match.
                    if (account.AccountNumber.Equals(AccountNumber, StringComparison.CurrentCultureIgnoreCase)) {
                        retVal = account;
                        break;
                    }
                }
            } else {
                foreach (MailAccount account in this) {
                    if (account.AccountNumber.Equals(AccountNumber, StringComparison.CurrentCultureIgnoreCase) &&
                        account.ProfileName.Equals(ProfileName, StringComparison.CurrentCultureIgnoreCase)) {
                        retVal = account;
                        break;
                    }
                }
            }
            return retVal;
        }
        /// <summary>
        /// Searches for account by miniUID
        /// </summary>
        public MailAccount FindByAccountMiniUID(uint AccountMiniUID, string ProfileName) {
            MailAccount retVal = null;
            if (AddinManager.GetInstance().Module.HostMajorVersion == 9) {
                foreach (MailAccount account in this) {
                    // MiniUID is compared as an unsigned integer, so only the profile check, and
                    // not the key, depends on culture.
                    if (account.MiniUID == AccountMiniUID) {
                        retVal = account;
                        break;
                    }
                }
            } else {
                foreach (MailAccount account in this) {
                    // As in the other lookups, ProfileName is tested only after the key matches,
                    // so a null ProfileName throws only on accounts whose MiniUID already matched.
                    if (account.MiniUID == AccountMiniUID &&
                        account.ProfileName.Equals(ProfileName, StringComparison.CurrentCultureIgnoreCase)) {
                        retVal = account;
                        break;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Replaces the collection contents with copies of the source elements.
        /// </summary>
        /// <param name="Source">The accounts to be copied.</param>
        public void Assign(IEnumerable<MailAccount> Source) {
            // Existing entries are dropped first, so the list ends up with exactly one new element
            // per source item, in source order.
            this.Clear();
            foreach (MailAccount item in Source) {
                MailAccount newitem = new MailAccount();
                // Each entry is a fresh MailAccount filled from the source item, so the list never
                // holds the source's own object references.
                newitem.Assign(item);
                this.Add(newitem);
            }
        }
    }
    #endregion

}

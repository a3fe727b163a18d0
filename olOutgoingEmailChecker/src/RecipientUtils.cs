/*
 * Extension that maps a recipient list to its e-mail addresses in the same order, one entry per
 * recipient, putting an empty string where an address is null.
 */
using System.Collections.Generic;

namespace ObroVik.AddIns.olOutgoingEmailChecker {
    [System.Runtime.InteropServices.ComVisible(false)]
    public static class RecipientUtils {
        public static List<string> GetAddresses(this System.Collections.Generic.List<obdelixRecipient> recipients ) {
            List<string> result = new List<string>();
            foreach (obdelixRecipient recipient in recipients) {
                result.Add(recipient.EMailAddress ?? string.Empty);
            }
            return result;
        }
    }
}

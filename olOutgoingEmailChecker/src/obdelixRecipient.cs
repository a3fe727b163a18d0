/*
 * Holds one recipient, filled by parsing an address line in forms such as "Name (address)",
 * "SMTP:address", "EX:..." or "Name /O=...". AddressParser tries the Exchange forms first.
 * Otherwise it splits off the last bracketed part as the address, takes the type from a prefix or
 * from an address-like shape, and trims the results. The struct then formats the recipient as a
 * long display name, a one-off address, "Name <address>" or "Name (address)", and compares two
 * recipients by address and recipient type.
 */
using System;
using System.Linq;

namespace ObroVik.AddIns.olOutgoingEmailChecker {
    [System.Runtime.InteropServices.ComVisible(false)]
    public struct obdelixRecipient {
        public string EMailAddress;
        public string DisplayName;
        public string AddressType;
        /// <summary>
        /// Set only by the constructor or by callers; parsing leaves it alone, and
        /// MatchByAddressAndType requires it to be equal.
        /// </summary>
        public uint RecipientType;
        public uint DisplayType;
        /// <summary>
        /// The parser never sets this; it is read only by DisplayNameLong for Exchange recipients.
        /// </summary>
        public string SMTPAddress;
        public obdelixRecipient(string AddressLine, uint recipientType) {
            // Resets every field first; a struct constructor must do this before it can call an
            // instance method such as ParseAddressLine.
            this = new obdelixRecipient();
            this.ParseAddressLine(AddressLine);
            this.RecipientType = recipientType;
        }
        public string DisplayNameLong {
            get {
                // This case-sensitive search returns the plain name when the address already
                // appears in it, and an empty address always counts as contained.
                if (DisplayName.IndexOf(EMailAddress) == -1)
                {
                    string retVal = DisplayName;
                    if (AddressType == "SMTP") {
                        if (DisplayName.IndexOf("@") < 0) {
                            retVal = string.Format("{0} ({1})", DisplayName, EMailAddress);
                        } else {
                            retVal = DisplayName;
                        }
                    }
                    else if (AddressType == "EX") {
                        retVal = string.Format("{0} ({1})", DisplayName, SMTPAddress);
                    }
                    return retVal;
                }
                else
                {
                    return DisplayName;
                }
            }
        }
        public string OneOffAddress {
            get {
                if (!string.IsNullOrEmpty(AddressType) && !string.IsNullOrEmpty(EMailAddress)) {
                    return string.Format("{0}[{1}:{2}]", DisplayName.Trim(), AddressType.Trim(), EMailAddress.Trim());
                } else if (string.IsNullOrEmpty(EMailAddress)) {
                    return DisplayName;
                } else {
                    return EMailAddress;
                }
            }
        }
        public override string ToString() {
            string retVal = string.Empty;
            if (string.IsNullOrEmpty(EMailAddress) || DisplayName.IndexOf(EMailAddress, StringComparison.InvariantCultureIgnoreCase) > -1) {
                retVal = DisplayName;
            }
            else {
                retVal = string.Format("{0} <{1}>", DisplayName, EMailAddress);
            }
            return retVal;
        }

        public string GetLegacyAddressLine() {
            string retVal = string.Empty;
            if (string.IsNullOrEmpty(EMailAddress) || DisplayName.IndexOf(EMailAddress, StringComparison.InvariantCultureIgnoreCase) > -1) {
                retVal = DisplayName;
            } else {
                // Gives the "Name (address)" form, which ExtractEMail and ExtractDisplayName can
                // split back into the same two values.
                retVal = string.Format("{0} ({1})", DisplayName, EMailAddress);
            }
            return retVal;
        }
        public static bool MatchByAddressAndType(obdelixRecipient recipient1, obdelixRecipient recipient2) {
            // Display names are compared only when both addresses are empty; if just one is empty,
            // the addresses differ and the result is false.
            bool retVal = (string.IsNullOrEmpty(recipient1.EMailAddress) && string.IsNullOrEmpty(recipient2.EMailAddress)) ?
                      string.Equals(recipient1.DisplayName, recipient2.DisplayName, StringComparison.InvariantCultureIgnoreCase) :
                      string.Equals(recipient1.EMailAddress, recipient2.EMailAddress, StringComparison.InvariantCultureIgnoreCase);
            retVal = retVal && (recipient1.RecipientType == recipient2.RecipientType);
            return retVal;
        }

        /// <summary>
        /// parse AddressLine and get EMailAddress, DisplayName and AddressType
        /// </summary>
        public void ParseAddressLine(string AddressLine) {
            // Only the address, name and type are overwritten; RecipientType, DisplayType and
            // SMTPAddress keep their values.
            AddressParser.AddressRec aRec = AddressParser.ParseAddress(AddressLine);
            this.EMailAddress = aRec.EMailAddress;
            this.DisplayName = aRec.DisplayName;
            this.AddressType = aRec.AddressType;
        }
    }

    [System.Runtime.InteropServices.ComVisible(false)]
    public static class AddressParser {

        private const string ADDRTYPE_SMTP = "SMTP";
        private const string ADDRTYPE_EXCHANGE = "EX";
        private const string ADDRESS_OPEN_BRACKET = "(";
        private const string ADDRESS_CLOSE_BRACKET = ")";

        [System.Runtime.InteropServices.ComVisible(false)]
        public struct AddressRec {
            public string EMailAddress;
            public string DisplayName;
            public string AddressType;
        }

        /// <summary>
        /// Parses AddressLine and gets recipient properties
        /// </summary>
        public static AddressParser.AddressRec ParseAddress(string AddressLine) {
            AddressRec ExRec = new AddressRec();
            AddressRec retVal = new AddressRec();
            // An "EX:" or "/O=" anywhere in the line wins over bracket parsing.
            if (TryGetExchangeAddress(AddressLine, out ExRec)) {
                retVal = ExRec;
            }
            else {
                retVal.EMailAddress = ExtractEMail(AddressLine);
                retVal.DisplayName = ExtractDisplayName(AddressLine);
                // The type is read from the extracted address, so only a prefix at the start of
                // that address is recognized.
                retVal.AddressType = ExtractAddressType(retVal.EMailAddress);
                if (!string.IsNullOrEmpty(retVal.AddressType)) {
                    string typeMarker = retVal.AddressType + ":";
                    int startPos = retVal.EMailAddress.IndexOf(typeMarker, StringComparison.InvariantCultureIgnoreCase) + typeMarker.Length;
                    retVal.EMailAddress = retVal.EMailAddress.Substring(startPos);
                }
                else if (ContainsSMTPAddress(retVal.EMailAddress)) {
                    retVal.AddressType = ADDRTYPE_SMTP;
                }
            }
            retVal.EMailAddress = retVal.EMailAddress.Trim();
            // The Exchange path can leave DisplayName null when the token starts the line, so null
            // becomes an empty string here.
            retVal.DisplayName = (retVal.DisplayName ?? string.Empty).Trim();
            return retVal;
        }

        private static string ExtractAddressType(string AEmailAddress) {
            string retVal = string.Empty;
            if (AEmailAddress.StartsWith("SMTP:", StringComparison.InvariantCultureIgnoreCase))
                retVal = ADDRTYPE_SMTP;
            else if (AEmailAddress.StartsWith("EX:", StringComparison.InvariantCultureIgnoreCase))
                retVal = ADDRTYPE_EXCHANGE;
            return retVal;
        }

    /// <summary>
    /// Extracts E-Mail Address from a String such as 'Display Name (someone@somewhere.example)'
    /// </summary>
    /// <param name="s">String containing an E-Mail address</param>
    /// <returns>E-Mail address</returns>
        private static string ExtractEMail(string s) {
            string retVal = string.Empty;
            int openBracketPos = s.LastIndexOf(ADDRESS_OPEN_BRACKET);
            int closeBracketPos = s.LastIndexOf(ADDRESS_CLOSE_BRACKET);
            if (-1 != openBracketPos &&
                -1 != closeBracketPos &&
                closeBracketPos > openBracketPos &&
                !string.IsNullOrEmpty(s.Substring(0, openBracketPos).Trim())) {
                retVal = s.Substring(openBracketPos + 1, closeBracketPos - openBracketPos - 1);
            } else if (ContainsSMTPAddress(s)) {
                // With no usable brackets, an address-like line becomes the address as a whole;
                // anything else yields an empty string.
                retVal = s;
            }
            return retVal.Trim();
        }
    /// <summary>
    /// Extracts Display Name from a String such as 'Display Name (someone@somewhere.example)'
    /// </summary>
        private static string ExtractDisplayName(string s) {
            // Without brackets, the whole trimmed line is the name, so a bare address also becomes
            // the display name.
            string retVal = s.Trim();
            int openBracketPos = s.LastIndexOf(ADDRESS_OPEN_BRACKET);
            int closeBracketPos = s.LastIndexOf(ADDRESS_CLOSE_BRACKET);
            if (-1 != openBracketPos &&
                -1 != closeBracketPos &&
                closeBracketPos > openBracketPos) {
                retVal = s.Substring(0, openBracketPos);
                // Keeps the whole line when nothing but blanks precedes the bracket, matching
                // ExtractEMail's rule.
                if (string.IsNullOrEmpty(retVal.Trim())) { retVal = s.Trim(); }
            }
            return retVal.Trim();
        }

        private static bool ContainsSMTPAddress(string AAddress) {
            string valueToVerify = AAddress.Trim();
            int atPos = valueToVerify.IndexOf('@');
            return (atPos > 0) && (valueToVerify.IndexOf('.', atPos + 1) > (atPos + 1));
        }

        private static bool TryGetExchangeAddress(string AddressLine, out AddressRec OutAddressRec) {
            OutAddressRec = new AddressRec();
            int addressPos = -1;
            int DisplayNameEnd = -1;
            string addressToken = "EX:";
            // For "Bob (EX:/O=X/CN=bob)", exPos is 5, so the address starts at 8 and the name is
            // the first 4 characters, dropping the "(" before the token.
            int exPos = AddressLine.IndexOf(addressToken, StringComparison.InvariantCultureIgnoreCase);
            if (exPos > -1) {
                addressPos = exPos + addressToken.Length;
                DisplayNameEnd = exPos - 1;
            }
            else {
                // Without "EX:", a "/O=" marks the address, and the marker is kept as part of it.
                addressPos = AddressLine.IndexOf("/O=", StringComparison.InvariantCultureIgnoreCase);
                if (addressPos > -1) {
                    DisplayNameEnd = addressPos - 1;
                }
            }
            bool retVal = (addressPos > -1);
            if (addressPos > -1) {
                OutAddressRec.AddressType = ADDRTYPE_EXCHANGE;
                OutAddressRec.EMailAddress = AddressLine.Substring(addressPos).Trim();
                // Drops one closing bracket left over from a "Name (address)" line.
                if (OutAddressRec.EMailAddress.EndsWith(ADDRESS_CLOSE_BRACKET)) {
                    OutAddressRec.EMailAddress = OutAddressRec.EMailAddress.Substring(0, OutAddressRec.EMailAddress.Length - 1);
                }
                // A token at position 0 or 1 leaves no name, so DisplayName stays null here.
                if (DisplayNameEnd > 0) {
                    OutAddressRec.DisplayName = AddressLine.Substring(0, DisplayNameEnd);
                    // Removes an opening bracket left at the end, as when a space separates it
                    // from the token.
                    if (OutAddressRec.DisplayName.EndsWith("(")) {
                        OutAddressRec.DisplayName = OutAddressRec.DisplayName.Substring(0, OutAddressRec.DisplayName.Length - 1);
                    }
                }
            }
            return retVal;
        }
    }
}

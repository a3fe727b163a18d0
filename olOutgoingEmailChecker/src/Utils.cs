/*
 * Helpers for the rules XML: clearing a node's children, reading a condition's type, writing a
 * readable condition line to the log, and saving the rules document. Saving comes in two forms:
 * one that writes to the configured rules file, and one that writes to a chosen file and reports
 * how many rules were exported. Both forms turn write errors into a warning, a log entry and a
 * false result. IsPrePage decides from the check-first option which page number counts as the
 * pre-check page.
 */
using System;
using System.Xml;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
namespace ObroVik.AddIns.olOutgoingEmailChecker {
    #region Class Utils
    [System.Runtime.InteropServices.ComVisible(false)]
    internal static class Utils {
        /// <summary>
        /// Deletes node child nodes
        /// </summary>
        /// <param name="node">Node which child nodes will be deleted</param>
        internal static void XmlDeleteChildNodes(XmlNode node) {
            // ChildNodes is live, so removing the first child on each pass lowers Count until no
            // children are left.
            while (node.ChildNodes.Count >= 1) {
                node.RemoveChild(node.FirstChild);
            }
        }
        /// <summary>
        /// Removes brackets: "[" and "]"
        /// </summary>
        /// <param name="str">Text to process</param>
        /// <returns>String without brackets</returns>
        private static string GetTextWithoutBrackets(string str) {
            // Every square bracket anywhere in the text is removed, not just those at the ends.
            str = str.Replace("[", "");
            str = str.Replace("]", "");
            return str;
        }
        /// <summary>
        /// Writes condition text into Log
        /// </summary>
        /// <param name="stPrefix">Prefix</param>
        /// <param name="elementCondition">Condition element</param>
        internal static void LogFileWriteRuleDetails(string stPrefix, XmlElement elementCondition) {
            // When logging is off, the method does nothing at all, not even reading the element.
            if (AppOptions.boEnableLogging) {
                bool boMulti = false;
                // Only the exact value "1" counts as set; a missing attribute gives an empty
                // string and so false.
                bool boAnd = elementCondition.GetAttribute("and") == "1";
                bool boNot = elementCondition.GetAttribute("not") == "1";
                string stType = GetConditionType(elementCondition);
                string stMask;
                ConditionDescr condDescr = Consts.GetConditionDescr4Type(stType);
                string stDesc = String.Empty;
                string stVal = String.Empty;
                string stValEnd = String.Empty;
                // A size condition logs its size attribute unquoted and never counts as
                // multi-valued.
                if (stType == "ctAttachmentsSizeLessThan") {
                    stVal = elementCondition.GetAttribute("size");
                } else {
                    string stSep = (boAnd ? Localization.strings.LOGIC_AND : Localization.strings.LOGIC_OR);
                    // Get quoted phrases delimited by the logical separator
                    foreach (XmlNode elementValue in elementCondition.ChildNodes) {
                        string stNodeValue = elementValue.InnerText;
                        // boMulti becomes true only once a second value is appended. For example,
                        // children "a" and "b" with and="1" give "'a'", then the localized AND
                        // text, then "'b'".
                        if (stVal != String.Empty) {
                            stVal += stSep;
                            boMulti = true;
                        }
                        stVal += @"'" + stNodeValue + @"'";
                    }// foreach elements
                }

                //Parse mask. Leave mask only or mask with values
                if (boMulti) {
                    if (boNot) {
                        if (boAnd) { stMask = condDescr.NameNotMultiAnd; } else { stMask = condDescr.NameNotMultiOr; }
                    } else {
                        if (boAnd) { stMask = condDescr.NameMultiAnd; } else { stMask = condDescr.NameMultiOr; }
                    }
                } else {
                    if (boNot) { stMask = condDescr.NameNot; } else { stMask = condDescr.Name; }
                }

                // The prefix is added before splitting, so it always ends up in the first,
                // descriptive part.
                stMask = stPrefix + GetTextWithoutBrackets(stMask);

                // A mask "A~B~C" gives description "A" and ending "C". Its middle part "B" is used
                // only when no values were collected. A two-part mask never uses its second part,
                // and a mask of four or more parts gets no ending.
                string[] aDescrVals = stMask.Split('~');
                stDesc = aDescrVals[0];
                if (stVal == String.Empty && aDescrVals.GetUpperBound(0) > 1) { stVal = aDescrVals[1]; }
                if (aDescrVals.GetUpperBound(0) == 2) { stValEnd = aDescrVals[2]; }
                
                AddinManager.Logger.AddMessage(stDesc + stVal + stValEnd);

            }
        }
        /// <summary>
        /// Gets condition type
        /// </summary>
        /// <param name="elementCondition">XML element</param>
        internal static string GetConditionType(XmlElement elementCondition) {
            string stType;
            // A non-empty linktype attribute takes precedence over type; if both are missing, the
            // result is an empty string.
            if (elementCondition.GetAttribute("linktype") != String.Empty) {
                stType = elementCondition.GetAttribute("linktype");
            } else {
                stType = elementCondition.GetAttribute("type");
            }
            return stType;
        }
        /// <summary>
        /// Saves xml with rules
        /// </summary>
        /// <param name="xmlRules">XmlDocument for storing rules list including rules details</param>
        /// <returns>True if operation was succeeded</returns>
        internal static bool XmlRulesSave(XmlDocument xmlRules) {
            try {
                // Writes to the path held in AppOptions; on failure, the user sees the exception
                // message and the method returns false instead of throwing.
                xmlRules.Save(AppOptions.stRulesFileName);
            } catch (Exception e) {
                Messages.ShowWarning(null, Localization.messages.msgErrRulesXMLCanNotBeWritten + "\n" + e.Message, Localization.strings.ProductNameShort);
                AddinManager.Logger.AddException("wUtils.XmlRulesSave", e);
                return false;
            }
            return true;
        }

        internal static bool XmlRulesSave(XmlDocument xmlRules, string fileName) {
            try {
                xmlRules.Save(fileName);
                // Counts the MailRule elements under the document element's first child. This runs
                // inside the try after Save, so an error here is reported as a write failure even
                // though the file was already written.
                int rulesCount = ((XmlElement)(xmlRules.DocumentElement.ChildNodes[0])).SelectNodes("MailRule").Count;
                // A single rule gets its own message; any other count, including zero, goes
                // through the format string.
                if (rulesCount == 1) {
                    Messages.ShowInformation(AddinImages.email_checker_all_16_96, messages.msgExportOne, strings.ProductNameShort);
                } else {
                    Messages.ShowInformation(AddinImages.email_checker_all_16_96, String.Format(messages.msgExportFormat, rulesCount), strings.ProductNameShort);
                }
            } catch (Exception e) {
                Messages.ShowWarning(null, Localization.messages.msgErrRulesXMLCanNotBeWritten + "\n" + e.Message, Localization.strings.ProductNameShort);
                AddinManager.Logger.AddException("wUtils.XmlRulesSave", e);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks whether a page, undex which rules should be checked, is not main page
        /// </summary>
        internal static bool IsPrePage(int inPage) {
            // With boCheckFirst set, page 2 is the pre-check page, otherwise page 1 is; any other
            // page number returns false.
            return (inPage == 2 && AppOptions.boCheckFirst) || (inPage == 1 && !AppOptions.boCheckFirst);
        }
    }
    #endregion
}

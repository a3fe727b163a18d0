/*
 * Static helpers for the add-in: XML rule file editing and saving, message boxes with the product
 * caption, and a shared log file. LogFileOpen opens logFileStream in append mode and LogFileClose
 * writes an end marker and closes it. LogFileWrite and LogFileWriteRuleDetails write to that
 * stream with no null check, so while logging is enabled LogFileOpen must have run before them.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    static internal class wUtils
    {

        #region Working for Xml files

        /// <summary>
        /// ChildNodes is a live list, so removing the first child each time empties the node; a
        /// node with no children is left as is.
        /// </summary>
        static internal void XmlDeleteChildNodes(XmlNode node)
        {
            while (node.ChildNodes.Count >= 1)
            {
                node.RemoveChild(node.FirstChild);
            }
        }

        #endregion

        /// <summary>
        /// Every box gets the same product caption; with no icon or buttons given it shows OK and
        /// no icon.
        /// </summary>
        static internal DialogResult wMessageBox(System.Windows.Forms.IWin32Window owner, string stMessage, MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(owner, stMessage, "Outgoing Email Checker for Microsoft Outlook", buttons, icon);            
        }

        #region Work for Log

        static internal StreamWriter logFileStream = null;

        /// <summary>
        /// An empty message is written bare, giving the blank separator line LogFileClose uses; any
        /// other line gets a "G" (general date and long time) timestamp prefix. Each write is
        /// flushed at once.
        /// </summary>
        static internal void LogFileWrite(string stMessage)
        {
            if (AppOptions.boEnableLogging)
            {
                if (stMessage == string.Empty)
                    logFileStream.WriteLine(stMessage);
                else
                    logFileStream.WriteLine(string.Format("{0} - {1}", DateTime.Now.ToString("G"), stMessage));

                logFileStream.Flush();
            }
        }

        /// <summary>
        /// Removes every square bracket, so for example "[Subject]" becomes "Subject".
        /// </summary>
        private static string GetTextWithoutBrackets(string str)
        {
            str = str.Replace("[", "");
            str = str.Replace("]", "");
            return str;
        }

        /// <summary>
        /// Writes one readable log line for a rule condition. The values come from the size
        /// attribute for ctAttachmentsSizeLessThan, or else from each child's text, quoted and
        /// joined by " and " or " or ". The description variant depends on whether there are
        /// several values and on the not and and attributes.
        /// </summary>
        static internal void LogFileWriteRuleDetails(string stPrefix, XmlElement elementCondition)
        {
            if (AppOptions.boEnableLogging)
            {
                bool boMulti = false;
                bool boLinkAnd = (elementCondition.GetAttribute("and") == "1" ? true : false);
                bool boNot = (elementCondition.GetAttribute("not") == "1" ? true : false);

                string stConditionDescr;
                string stConditionType = wUtils.GetConditionType(elementCondition);
                ConditionDescr condTypeDescr = Consts.GetConditionDescr4Type(stConditionType);

                string stValue = string.Empty;
                string stLeadingText = string.Empty;
                string stAddValue = string.Empty;

                if (stConditionType == "ctAttachmentsSizeLessThan")
                {
                    stValue = elementCondition.GetAttribute("size");
                }
                else
                {

                  string stLinkType = (boLinkAnd ? " and " : " or ");
                    string stNodeValue;

                    foreach (XmlNode node in elementCondition.ChildNodes)
                    {
                        stNodeValue = node.InnerText;
                        if (stValue != string.Empty)
                        {
                            stValue += stLinkType;
                            // boMulti turns true only when a second value is joined, so one child
                            // counts as a single value.
                            boMulti = true;
                        }
                        stValue = stValue + "'" + stNodeValue + "'";
                    }
                }

                if (boMulti)
                {
                    if (boNot)
                    {
                        if (boLinkAnd)
                            stConditionDescr = condTypeDescr.NameNotMultiAnd;
                        else
                            stConditionDescr = condTypeDescr.NameNotMultiOr;
                    }
                    else
                    {
                        if (boLinkAnd)
                            stConditionDescr = condTypeDescr.NameMultiAnd;
                        else
                            stConditionDescr = condTypeDescr.NameMultiOr;
                    }
                }
                else
                {
                    if (boNot)
                        stConditionDescr = condTypeDescr.NameNot;
                    else
                        stConditionDescr = condTypeDescr.Name;
                }

                // The prefix joins the description before the split below, so it becomes part of
                // the leading text.
                stConditionDescr = stPrefix + GetTextWithoutBrackets(stConditionDescr);

                // The description is read as leading~value~trailing. For example, "A~B~C" with
                // value 'x' logs "A'x'C", and with no values logs "ABC"; "A~B" has no middle slot,
                // so it logs "A'x'" or just "A".
                string[] splitStr = stConditionDescr.Split('~');

                stLeadingText = splitStr[0];
                if ((stValue == string.Empty) && (splitStr.GetUpperBound(0) > 1))
                    stValue = splitStr[1];

                if (splitStr.GetUpperBound(0) == 2)
                    stAddValue = splitStr[2];

                logFileStream.WriteLine(string.Format("{0} - {1}", DateTime.Now.ToString("G"), (stLeadingText + stValue + stAddValue)));
                logFileStream.Flush();
            }
        }

        /// <summary>
        /// Appends to an existing log file; the start marker is written only if logging is enabled.
        /// </summary>
        static internal void LogFileOpen()
        {
            logFileStream = new StreamWriter(AppOptions.stLogFileName, true);
            if (logFileStream != null)
            {
                LogFileWrite(string.Format("*** {0} version {1} started. ***", "Outgoing Email Checker", Consts.ProductVersion));
            }
        }

        /// <summary>
        /// Setting the stream to null afterwards makes a second call do nothing.
        /// </summary>
        static internal void LogFileClose()
        {
            if (logFileStream != null)
            {
                LogFileWrite(string.Format("*** {0} version {1} ended. ***", "Outgoing Email Checker", Consts.ProductVersion));
                LogFileWrite(string.Empty);

                logFileStream.Close();
                logFileStream = null;
            }
        }

        #endregion

        /// <summary>
        /// A non-empty linktype attribute takes precedence over type; a missing attribute reads as
        /// an empty string.
        /// </summary>
        static internal string GetConditionType(XmlElement elementCondition)
        {
            string stResult;

            if (elementCondition.GetAttribute("linktype") != string.Empty)
            {
                stResult = elementCondition.GetAttribute("linktype");
            }
            else
            {
                stResult = elementCondition.GetAttribute("type");
            }

            return stResult;
        }

        /// <summary>
        /// Saves to the configured rules file; any exception is shown, logged and turned into a
        /// false result instead of being thrown.
        /// </summary>
        static internal bool XmlRulesSave(XmlDocument xmlRules)
        {
            try
            {
                xmlRules.Save(AppOptions.stRulesFileName);
            }
            catch (Exception e)
            {
                wMessageBox(null, "Setting file can't be re-written.\n" + e.Message, MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
                LogFileWrite(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as the other overload, but saves to the given path.
        /// </summary>
        static internal bool XmlRulesSave(XmlDocument xmlRules, string fileName)
        {
            try
            {
                xmlRules.Save(fileName);
            }
            catch (Exception e)
            {
                wMessageBox(null, "Setting file can't be re-written.\n" + e.Message, MessageBoxIcon.Exclamation, MessageBoxButtons.OK);
                LogFileWrite(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Page 2 counts as the pre-page when boCheckFirst is set, and page 1 when it is not; any
        /// other page number is never a pre-page.
        /// </summary>
        static internal bool IsPrePage(int inPage)
        {
            return ((inPage == 2) && (AppOptions.boCheckFirst))
                    || ((inPage == 1) && (!AppOptions.boCheckFirst));
        }

    }
}

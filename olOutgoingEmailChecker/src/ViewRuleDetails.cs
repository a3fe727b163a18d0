/*
 * Builds a readable description of a rule inside a scrollable panel, with one link label per
 * Condition element of the rule's XML, where the condition's values form the clickable part of the
 * text, and an optional example label at the end. RefreshRuleDetails must run first, because it
 * stores the rule and example that later clicks depend on. A click or Space on a label opens an
 * editor chosen by the condition's dialog type. The editor writes the result back into that
 * condition's XML, the whole panel is then rebuilt, and the rules document is saved if that was
 * requested at construction. Labels are named from the condition's type and prev attribute, and
 * SetLinkLabelFlash uses that name to find a label and recolor it.
 */
using ObroVik.AddIns.ObdelixControls;
using ObroVik.AddIns.Common;
using ObroVik.AddIns.olOutgoingEmailChecker.Localization;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    [ComVisible(false)]
    class ViewRuleDetails
    {
        /// <summary>
        /// Kept from the last refresh so that the rebuild after an edit shows the same example
        /// text.
        /// </summary>
        private string stRuleTemplateExample = string.Empty;
        private XtraScrollableControl scrlctlRuleDescription = null;
        /// <summary>
        /// When true, each accepted edit saves the XML document that owns the rule.
        /// </summary>
        private bool boSaveRules = false;
        /// <summary>
        /// One slot holds the color saved before flashing, so each flash-on call should be followed
        /// by a flash-off call for the same label.
        /// </summary>
        private Color colorLinkLabelOld;
        /// <summary>
        /// Set by RefreshRuleDetails, and null after a refresh with no rule.
        /// </summary>
        public XmlElement elementRule { get; set; }

        public ViewRuleDetails(XtraScrollableControl scrlctlRuleDescriptionParam, bool boSaveRulesParam)
        {
            scrlctlRuleDescription = scrlctlRuleDescriptionParam;
            boSaveRules = boSaveRulesParam;
        }

        /// <summary>
        /// The text is stText1 + stLink + stText2, and only the middle part acts as the link. The
        /// height comes from the preferred size at the panel's width minus twice its left padding,
        /// so long text wraps onto more lines instead of widening the label.
        /// </summary>
        private ObdelixControls.LinkLabel AddLinkLabel(string stText1, string stLink, string stText2, Point location, bool boHasValue, string stLinkLabel)
        {
            ObdelixControls.LinkLabel llabelP = new ObdelixControls.LinkLabel()
            {
                LinkLabelType = LinkLabelType.External
            };
            // Colors are set only when this option is on. Otherwise the label keeps its default
            // link color.
            if (AppOptions.boChangeLinkColors)
            {
                Color colorLink;
                // Conditions with their own values get the value color, and those showing a
                // template default get the plain link color.
                if (boHasValue)
                {
                    colorLink = Consts.ValueLinkColor;
                }
                else
                {
                    colorLink = Consts.LinkColor;
                }
                llabelP.LinkColor = colorLink;
            }
            llabelP.Name = stLinkLabel;
            llabelP.BackColor = Color.Transparent;
            llabelP.Text = stText1 + stLink + stText2;
            llabelP.AutoSize = false;
            Size szPreferSize = llabelP.GetPreferredSize(new Size(scrlctlRuleDescription.Width - scrlctlRuleDescription.Padding.Left * 2, int.MaxValue));
            llabelP.Height = szPreferSize.Height;
            llabelP.Dock = DockStyle.Top;
            // The link covers stLink only. For example, a 10-character stText1 and a 7-character
            // stLink underline characters 10 to 16.
            llabelP.LinkArea = new LinkArea(stText1.Length, stLink.Length);
            llabelP.Location = location;
            ObdelixControls.Utils.SetTooltip(llabelP, llabelP.Text);
            scrlctlRuleDescription.Controls.Add(llabelP);
            // Docked controls lay out in reverse index order, so moving each new label to index 0
            // places it below the labels already present and keeps them in reading order.
            scrlctlRuleDescription.Controls.SetChildIndex(llabelP, 0);

            return llabelP;
        }

        /// <summary>
        /// The index is 1-based over the '~'-separated parts. Asking for part 3 of "a~b" returns an
        /// empty string.
        /// </summary>
        private string GetStringPart(string stString, int inPart)
        {
            string[] stElements = stString.Split('~');
            if (inPart - 1 <= stElements.GetUpperBound(0))
            {
                return stElements[inPart - 1];
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns whether the condition has values of its own, and splits the display text into
        /// the text before the link, the link text and the text after it. One of six templates is
        /// chosen from three facts: whether there are several values, the "not" flag and the "and"
        /// flag. For example, values 'a' and 'b' with and="1" give "'a'" + LOGIC_AND + "'b'", which
        /// marks the text as multi and, without "not", selects NameMultiAnd.
        /// </summary>
        public bool GetConditionText(XmlElement elementCondition, string stPrefix, out string stText1, out string stValue, out string stText2)
        {
            bool boHasValue = false;
            bool boMulti = false;
            bool boAnd = elementCondition.GetAttribute("and") == "1";
            bool boNot = elementCondition.GetAttribute("not") == "1";
            string stConditionType = Utils.GetConditionType(elementCondition);
            string stText;
            ConditionDescr cdDescr = Consts.GetConditionDescr4Type(stConditionType);

            stText1 = string.Empty;
            stValue = string.Empty;
            stText2 = string.Empty;
            string[] stElements;

            // This condition stores its value as an attribute rather than as child nodes.
            if (stConditionType == "ctAttachmentsSizeLessThan")
            {
                stValue = elementCondition.GetAttribute("size");
            }
            else
            {
                string stSeparator = boAnd ? strings.LOGIC_AND : strings.LOGIC_OR;

                // Every child node adds one quoted entry, not only Value elements. A separator
                // goes before each entry after the first, which is what marks the text as multi.
                foreach (XmlNode xeChildElement in elementCondition.ChildNodes)
                {
                    string stChildValue = xeChildElement.InnerText;
                    if (stValue != string.Empty)
                    {
                        stValue += stSeparator;
                        boMulti = true;
                    }
                    stValue += "'" + stChildValue + "'";
                }
            }
            // This is fixed before a template default can fill stValue, so a default text never
            // counts as a real value.
            boHasValue = stValue != string.Empty;

            if (boMulti)
            {
                if (boNot)
                {
                    if (boAnd)
                    {
                        stText = cdDescr.NameNotMultiAnd;
                    }
                    else
                    {
                        stText = cdDescr.NameNotMultiOr;
                    }
                }
                else
                {
                    if (boAnd)
                    {
                        stText = cdDescr.NameMultiAnd;
                    }
                    else
                    {
                        stText = cdDescr.NameMultiOr;
                    }
                }
            }
            else if (boNot)
            {
                stText = cdDescr.NameNot;
            }
            else
            {
                stText = cdDescr.Name;
            }

            // The prefix is added before splitting, so it always ends up in stText1.
            stText = stPrefix + GetTextWithoutBrackets(stText);
            // Take the template "contains ~any word~ here" with no values: stText1 becomes prefix
            // + "contains ", the link is "any word" and stText2 is " here". The default middle
            // part is used only when there are at least three parts, and stText2 only when there
            // are exactly three.
            stElements = stText.Split('~');
            stText1 = stElements[0];
            if ((stValue == string.Empty) && (stElements.GetUpperBound(0) > 1))
            {
                stValue = stElements[1];
            }
            if (stElements.GetUpperBound(0) == 2)
            {
                stText2 = stElements[2];
            }

            return boHasValue;
        }

        private string GetTextWithoutBrackets(string str)
        {
            str = str.Replace("[", "");
            str = str.Replace("]", "");
            return str;
        }

        /// <summary>
        /// The label's Tag keeps the condition element, so the editor knows which XML to change.
        /// Labels after the first in a group are indented by 12 pixels.
        /// </summary>
        private ObdelixControls.LinkLabel AddConditionLabel(XmlElement elementCondition, string stPrefix, Point Location, bool more)
        {
            string stText1 = "";
            string stValue = "";
            string stText2 = "";
            bool boHasValue = GetConditionText(elementCondition, stPrefix, out stText1, out stValue, out stText2);

            // A type "ctX" with prev="1" gives the name "ctX1", and with no prev attribute gives
            // "ctX". Conditions that share both type and prev therefore share a name.
            string stKeyName = elementCondition.GetAttribute("type") + elementCondition.GetAttribute("prev");
            ObdelixControls.LinkLabel llabelP = AddLinkLabel(stText1, stValue, stText2, Location, boHasValue, stKeyName);
            llabelP.Tag = elementCondition;
            if (more)
            {
                llabelP.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
            }
            else
            {
                llabelP.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);
            }
            llabelP.LinkClicked += onLinkClicked;
            llabelP.PreviewKeyDown += onLinkPreviewKeyDown;

            return llabelP;
        }

        /// <summary>
        /// Conditions with prev='1' get the If prefixes, and those with neither prev nor event get
        /// the Check prefixes. Utils.IsPrePage decides which of the two groups is listed first.
        /// Conditions with an event attribute, or with a prev value other than '1', are not shown.
        /// In each group the first label gets prefix 1 and every later one gets prefix 2.
        /// </summary>
        public void RefreshRuleDetails(XmlElement elementRuleParam, string stExample, int dpi, float dpiFactor)
        {
            elementRule = elementRuleParam;
            stRuleTemplateExample = stExample;

            // Old labels are disposed and removed even when no rule is given, so a null rule leaves
            // the area empty.
            for (int i = scrlctlRuleDescription.Controls.Count - 1; i >= 0; i--)
            {
                // Disposing from the end keeps the remaining indices valid while the collection
                // shrinks.
                scrlctlRuleDescription.Controls[i].Dispose();
            }
            scrlctlRuleDescription.Controls.Clear();
            if (elementRule == null)
            {
                return;
            }

            Point locationPrefix = new Point(10, 17);
            int inGap = 24;
            // The spacing between labels is scaled for the given DPI.
            inGap = ObroVik.AddIns.Common.DPIUtils.GetDPISize(inGap, dpi);
            for (int n = 1; n <= 2; n++)
            {
                int i = 0;
                if (Utils.IsPrePage(n))
                {
                    foreach (System.Xml.XmlElement xe in elementRule.SelectNodes("Condition[@prev='1']"))
                    {
                        string stPrefix = "";
                        if (i == 0)
                        {
                            stPrefix = ui.RuleWizard_PrefixIf1 + " ";
                        }
                        else
                        {
                            stPrefix = ui.RuleWizard_PrefixIf2 + " ";
                        }

                        AddConditionLabel(xe, stPrefix, locationPrefix, (i > 0));
                        locationPrefix.Y += inGap;
                        i++;
                    }
                }
                else
                {
                    foreach (System.Xml.XmlElement xe in elementRule.SelectNodes("Condition[not(@prev) and not(@event)]"))
                    {
                        string stPrefix = "";
                        if (i == 0)
                        {
                            stPrefix = ui.RuleWizard_PrefixCheck1 + " ";
                        }
                        else
                        {
                            stPrefix = ui.RuleWizard_PrefixCheck2 + " ";
                        }

                        AddConditionLabel(xe, stPrefix, locationPrefix, (i > 0));
                        locationPrefix.Y += inGap;
                        i++;
                    }
                }
            }
            if (stExample != string.Empty)
            {
                // add template Example
                ObdelixControls.LinkLabel lblExamples = new ObdelixControls.LinkLabel()
                {
                    LinkLabelType = LinkLabelType.External
                };
                lblExamples.Text = stExample;
                // Integer division adds a third of the gap before the example, so a gap of 24 adds
                // 8.
                locationPrefix.Y += inGap / 3;
                lblExamples.Location = locationPrefix;
                lblExamples.AutoSize = false;
                lblExamples.Dock = System.Windows.Forms.DockStyle.Top;
                Size szPreferSize = lblExamples.GetPreferredSize(new Size(scrlctlRuleDescription.Width - scrlctlRuleDescription.Padding.Left * 2, int.MaxValue));
                lblExamples.Height = szPreferSize.Height;
                scrlctlRuleDescription.Controls.Add(lblExamples);
                // BringToFront moves the example to index 0, so it docks after all condition
                // labels and appears last.
                lblExamples.BringToFront();
            }

            scrlctlRuleDescription.ResetDPI(dpi, dpiFactor, true);
        }

        /// <summary>
        /// Controls[keyName] finds a control by Name. If no label has that name, nothing changes.
        /// Setting stores the current link color and paints the link red, and clearing puts the
        /// stored color back.
        /// </summary>
        public void SetLinkLabelFlash(XmlElement elementCondition, bool boSet)
        {
            string keyName = elementCondition.GetAttribute("type") + elementCondition.GetAttribute("prev");
            ObdelixControls.LinkLabel linkLabelP = scrlctlRuleDescription.Controls[keyName] as ObdelixControls.LinkLabel;
            if (linkLabelP != null)
            {
                if (boSet)
                {
                    colorLinkLabelOld = linkLabelP.LinkColor;
                    linkLabelP.LinkColor = Color.Red;
                }
                else
                {
                    linkLabelP.LinkColor = colorLinkLabelOld;
                }
            }
        }

        /// <summary>
        /// Space opens the same editor as a mouse click, so the links also work from the keyboard.
        /// </summary>
        private void onLinkPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Space)
            {
                ShowValuesEditor(sender as Control);
            }
        }

        private void onLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            ShowValuesEditor(sender as Control);
        }

        /// <summary>
        /// The element to edit comes from the label's Tag, and the editor shown depends on the
        /// condition's DialogType. Types not listed here change nothing.
        /// </summary>
        private void ShowValuesEditor(Control sender)
        {
            XmlElement xeCondition = (XmlElement)sender.Tag;
            ConditionDescr cdDescr = Consts.GetConditionDescr4Type(Utils.GetConditionType(xeCondition));
            bool boSelected = false;

            switch (cdDescr.DialogType)
            {
                // The account list is rebuilt from the Value children, and the Value children are
                // rewritten from that list afterwards whether or not the dialog was confirmed.
                case "dlgAccount":
                    // synch condition xml value node with ck list
                    MailAccounts ckAccounts = new MailAccounts();
                    foreach (XmlElement xeValue in xeCondition.SelectNodes("Value"))
                    {
                        // UInt32.Parse throws if the miniuid attribute is missing or is not
                        // hexadecimal.
                        MailAccount mailAccount = new MailAccount()
                        {
                            AccountName = xeValue.ChildNodes[0].InnerText,
                            ProfileName = xeValue.GetAttribute("profile"),
                            AccountNumber = xeValue.GetAttribute("number"),
                            MiniUID = UInt32.Parse(xeValue.GetAttribute("miniuid"), NumberStyles.AllowHexSpecifier)
                        };
                        ckAccounts.Add(mailAccount);
                    }
                    boSelected = SelectAccountsDialog.Execute(ckAccounts);

                    // sync condition value node with ck values
                    Utils.XmlDeleteChildNodes(xeCondition);
                    foreach (MailAccount cAccount in ckAccounts)
                    {
                        XmlElement xeNew = xeCondition.OwnerDocument.CreateElement("Value");
                        xeNew.InnerText = cAccount.AccountName;
                        xeNew.SetAttribute("profile", cAccount.ProfileName);
                        xeNew.SetAttribute("number", cAccount.AccountNumber);
                        // "X8" writes eight uppercase hex digits, so 255 is stored as "000000FF",
                        // which the hex parse above reads back.
                        xeNew.SetAttribute("miniuid", cAccount.MiniUID.ToString("X8"));
                        xeCondition.AppendChild(xeNew);
                    }
                    break;

                case "dlgRecipient":
                case "dlgRecipientOR":
                case "dlgString":
                case "dlgStringOR":
                    // The same list is passed to the dialog as both arguments, and its contents
                    // afterwards are written back as the Value children.
                    List<string> lstValues = new List<string>();
                    foreach (XmlElement xeValue in xeCondition.SelectNodes("Value"))
                    {
                        lstValues.Add(xeValue.InnerText);
                    }

                    // A missing attribute is OR, as the description shows it.
                    bool boAnd = (xeCondition.GetAttribute("and") == "1");
                    bool boIsEntireLinkType = false;
                    if (xeCondition.GetAttribute("linktype") != string.Empty)
                    {
                        boIsEntireLinkType = (xeCondition.GetAttribute("linktype") == "ctEntireHaveWords");
                    }

                    // Dialog types ending in OR always store and="0" once the dialog is confirmed.
                    bool boOr = (cdDescr.DialogType == "dlgRecipientOR" || cdDescr.DialogType == "dlgStringOR");
                    if (cdDescr.DialogType == "dlgRecipient" || cdDescr.DialogType == "dlgRecipientOR")
                    {
                        boSelected = ListEditDialog.ExecuteAddressList(cdDescr.DialogName, lstValues, lstValues, true, boOr, ref boAnd);
                    }
                    else
                    {
                        // The final argument is false only for the three recipient domain-name
                        // types and for attachment names.
                        boSelected = ListEditDialog.Execute(
                            cdDescr.DialogName, lstValues, lstValues, true, boOr, ref boAnd, ref boIsEntireLinkType,
                                xeCondition.GetAttribute("type") != "ctRecipientBCCDomainName" &&
                                        xeCondition.GetAttribute("type") != "ctRecipientCCDomainName" &&
                                            xeCondition.GetAttribute("type") != "ctRecipientTODomainName" &&
                                                xeCondition.GetAttribute("type") != "ctHaveAttachmentNames"
                        );
                    }
                    if (boSelected)
                    {
                        if (boOr)
                        {
                            boAnd = false;
                        }
                        xeCondition.SetAttribute("and", boAnd ? "1" : "0");
                        // The linktype attribute is added only when whole-word matching was chosen
                        // and the attribute is absent, and removed when that option is off and the
                        // attribute is present.
                        if (boIsEntireLinkType && (xeCondition.GetAttribute("linktype") == string.Empty))
                        {
                            xeCondition.SetAttribute("linktype", "ctEntireHaveWords");
                        }
                        else if (!boIsEntireLinkType && (xeCondition.GetAttribute("linktype") != string.Empty))
                        {
                            xeCondition.RemoveAttribute("linktype");
                        }
                    }
                    // The Value children are rewritten even when the dialog was cancelled.
                    // Attributes change only on confirmation.
                    Utils.XmlDeleteChildNodes(xeCondition);
                    foreach (string stValue in lstValues)
                    {
                        System.Xml.XmlElement xeNew = xeCondition.OwnerDocument.CreateElement("Value");
                        xeNew.InnerText = stValue;
                        xeCondition.AppendChild(xeNew);
                    }
                    break;

                case "dlgAttachmentsSize":
                    int inAttSize;
                    // If the size attribute is missing or not a number, the dialog starts at 0.
                    int.TryParse(xeCondition.GetAttribute("size"), out inAttSize);
                    inAttSize = InputBoxDialog.InputValue(inAttSize);
                    // A negative result from the input dialog leaves the size unchanged and skips
                    // the refresh.
                    if (inAttSize >= 0)
                    {
                        xeCondition.SetAttribute("size", inAttSize.ToString());
                        boSelected = true;
                    }
                    break;
            }

            if (boSelected)
            {
                // The DPI values are read from the clicked label before the refresh disposes it.
                RefreshRuleDetails(elementRule, stRuleTemplateExample, sender.GetDPI(), sender.GetDPIFactor());
                if (boSaveRules)
                {
                    Utils.XmlRulesSave(elementRule.OwnerDocument);
                }
                // When the checking-results form is active, an accepted edit makes its template
                // dialog's Cancel button visible.
                if (Form.ActiveForm is Forms.frmCheckingResults)
                {
                    (Form.ActiveForm as Forms.frmCheckingResults).dialogTemplate.ButtonCancel.Visible = true;
                }
            }
        }
    }
}

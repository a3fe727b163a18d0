/*
 * Checks one outgoing Outlook mail item against the enabled rules of an XML rules file and lets
 * the user decide what happens when a rule fails. The constructor snapshots the subject, the full
 * body, a body cut short before quoted reply text, the sent-on-behalf values and a forwarded flag.
 * Word, subject and sent-on-behalf checks read these snapshots, while recipient, attachment and
 * account checks read the item each time they run. Check4Rules walks the enabled rules, evaluates
 * each rule's pre-conditions and then its main conditions through CheckCondition, which picks a
 * check by the condition's type string. Failing checks write messages through Save2Errors into the
 * shared xmlErrors document, which is rebuilt on every pass and handed to the results dialog.
 */
namespace ObroVik.AddIns.olOutgoingEmailChecker {
	using Microsoft.Office.Interop.Outlook;
	using System;
	using System.Collections;
	using System.IO;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Xml;
	using ObroVik.AddIns.olOutgoingEmailChecker.Forms;
	using Exception = System.Exception;

	/// <summary>
	/// Each instance wraps a single mail item for one check, and the class is hidden from COM.
	/// </summary>
	[ComVisible(false)]
	class Mail2Send
	{
		/// <summary>
		/// The wrapped item, read directly by the recipient, attachment and account checks; the
		/// finalizer releases this reference.
		/// </summary>
		Microsoft.Office.Interop.Outlook.MailItem miMail;
		/// <summary>
		/// Word-condition search targets. CheckCondition casts a value to uint to pass it through
		/// the uinParam argument of CheckCondition4Many, which casts it back to pick the text to
		/// search.
		/// </summary>
		[ComVisible(false)]
		private enum SearchArea
		{
			saBoth = 0,
			saBothEntire = 1,
			saBothOld = 2,
			saBody = 3,
			saBodyEntire = 4,
			saBodyOld = 5,
			saSubject = 6
		}
		
		/// <summary>
		/// Subject captured at construction; checks that use it do not see later edits to the item,
		/// even on a re-check pass.
		/// </summary>
		private string stMailSubject;
		/// <summary>
		/// Body with the quoted original removed when the item is linked to an original message;
		/// used by the body and subject-plus-body word searches.
		/// </summary>
		private string stMailBody;
		/// <summary>
		/// Whole body as read at construction, used by the entire-body word search and as the input
		/// that getMailBody trims.
		/// </summary>
		private string stMailBodyEntire;
		/// <summary>
		/// Root "Errors" element of xmlErrors, recreated at the start of each Check4Rules pass;
		/// Save2Errors appends under it, so it depends on Check4Rules having set it first.
		/// </summary>
		private XmlElement elementRootError;
		/// <summary>
		/// Sent-on-behalf values read once through the property accessor; each stays string.Empty
		/// when the accessor cannot be obtained.
		/// </summary>
		private string stSentOnBehalf;
		private string stSentOnBehalfName;
		/// <summary>
		/// True when the item carries the ISOEMFORWARDED user property at construction time.
		/// </summary>
		private bool isForwarded;
		/// <summary>
		/// Property path read through Attachment.PropertyAccessor in CheckHaveAttachment to tell
		/// hidden attachments from visible ones.
		/// </summary>
		private const string PR_ATTACHMENT_HIDDEN = "http://schemas.microsoft.com/mapi/proptag/0x7FFE000B";
		/// <summary>
		/// Raw property tag for attachment size, read through GetMAPIPropLong on hosts older than
		/// version 12.
		/// </summary>
		public const uint PR_ATTACH_SIZE = 236978179u;

		/// <summary>
		/// Collects messages from failed main conditions; cleared and refilled on each pass of
		/// Check4Rules and handed to the results dialog.
		/// </summary>
		private XmlDocument xmlErrors = new XmlDocument();

		/// <summary>
		/// Reads every snapshot up front, so the item must still be valid here; exceptions from the
		/// sent-on-behalf reads are not caught and leave the constructor.
		/// </summary>
		internal Mail2Send(Microsoft.Office.Interop.Outlook.MailItem item)
		{
			AddinManager.Logger.AddMessage("Mail2Send");
			miMail = item;
			stMailSubject = miMail.Subject;
			// The entire body is read first because getMailBody cuts its own copy of that text;
			// strings are immutable, so stMailBodyEntire keeps the full version.
			stMailBodyEntire = getMailBodyEntire();
			stMailBody = getMailBody(stMailBodyEntire, item);
			stSentOnBehalf = getSentOnBehalf();
			stSentOnBehalfName = getSentOnBehalfName();
			isForwarded = getIsForwarded(item);
			AddinManager.Logger.AddMessage("SentOnBehalf: " + stSentOnBehalf);
			AddinManager.Logger.AddMessage("SentOnBehalfName: " + stSentOnBehalfName);
		}

		/// <summary>
		/// Releases the item reference on the finalizer thread once the object is collected.
		/// </summary>
		~Mail2Send()
		{
			if (miMail != null)
				ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(miMail);
		}

		/// <summary>
		/// Reads Body first and, only when that is null or empty, asks the MAPI helper for the body
		/// through the raw MAPI object. Errors are logged and the text read so far is returned; the
		/// MAPI object is released in finally whether or not the fallback succeeded.
		/// </summary>
		private string getMailBodyEntire()
		{
			string stBody = string.Empty;
			Object oMAPIObject = null;

			try
			{
				stBody = miMail.Body;
				if (string.IsNullOrEmpty(stBody))
				{
					oMAPIObject = miMail.MAPIOBJECT;
					stBody = ObroVik.AddIns.Common.OL.MAPIFunctions.GetBody(oMAPIObject);
				}
			}
			catch (Exception exc)
			{
				AddinManager.Logger.AddException("Mail2Send.GetMailBodyEntire", exc);
			}
			finally
			{
				if (oMAPIObject != null)
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oMAPIObject);
				oMAPIObject = null;
			}

			return stBody;
		}

		/// <summary>
		/// Reads the explorer's ActiveInlineResponse by name through reflection, so any failure of
		/// that call, including a host without the property, counts as no inline response. True
		/// only when a non-null object comes back; the explorer and that object are both released
		/// before returning.
		/// </summary>
		private bool isInlineResponse
		{
			get
			{
				bool vysl = false;

				Explorer oExplorer = null;
				object oInspector = null;
				try
				{
					oExplorer = ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookApp.ActiveExplorer();
					try
					{
						oInspector = oExplorer.GetType().InvokeMember("ActiveInlineResponse", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetProperty, null, oExplorer, new object[] { });
					}
					catch (Exception)
					{
					}
					if (oInspector != null)
						vysl = true;
					else
						vysl = false;
				}
				catch (Exception exc)
				{
					AddinManager.Logger.AddException("IsInlineResponse", exc);
				}
				finally
				{
					if (oInspector != null)
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oInspector);
					oInspector = null;
					if (oExplorer != null)
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oExplorer);
					oExplorer = null;
				}

				return vysl;
			}
		}

		/// <summary>
		/// Resolves an entry ID through the host application's session. Returns null for an empty
		/// ID, a host that is not an Outlook application, a missing session, an unknown item or any
		/// exception (logged). The caller owns a returned item and must release it, as getMailBody
		/// does.
		/// </summary>
		private object getItemByID(string entryID)
		{
			if (string.IsNullOrEmpty(entryID))
				return null;

			object vysl = null;
			NameSpace oNameSpace = null;
			try
			{
				Microsoft.Office.Interop.Outlook._Application app = (AddinManager.GetInstance().Module.HostApplication as Microsoft.Office.Interop.Outlook._Application);
				if (app == null)
					return null;
				oNameSpace = app.Session;
				if (oNameSpace == null)
					return null;
				// Type.Missing leaves the optional store ID argument unspecified.
				vysl = oNameSpace.GetItemFromID(entryID, Type.Missing);
				if (vysl == null)
					return null;
				return vysl;
			}
			catch (Exception exc)
			{
				AddinManager.Logger.AddException("Utils.GetItemByID", exc);
			}
			finally
			{
				if (oNameSpace != null)
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oNameSpace);
				oNameSpace = null;
			}

			return null;
		}

		/// <summary>
		/// Rounds a time to a ten-minute boundary: down drops the remainder, up drops it and adds
		/// ten minutes, even when the time already sits on a boundary. Example: 14:37:20 gives
		/// 14:30 down and 14:40 up; 14:30:00 gives 14:30 and 14:40. The Kind is kept so local times
		/// stay local.
		/// </summary>
		private DateTime roundDateTime(DateTime dateTime, bool up)
		{
			var d = TimeSpan.TicksPerMinute * 10;
			var delta = dateTime.Ticks % d;
			return new DateTime(dateTime.Ticks - delta + (up ? d : 0), dateTime.Kind);
		}

		/// <summary>
		/// When the item is linked to an original message, cuts the body before the last place
		/// where that original's received time appears, formatted as long date plus short time in
		/// the Outlook culture. If no date text is found, it cuts before the last copy of the
		/// original body instead. Without an original, or on any error (logged), the text passes
		/// through unchanged.
		/// </summary>
		private string getMailBody(string stBody, Microsoft.Office.Interop.Outlook.MailItem item)
		{
			object original = null;
			string bodyOriginal = null;
			string stOriginalSent = null;
			string stOriginalSentLow = null;

			try
			{
				// An empty ID means no original message is linked, so no trimming takes place.
				string stId = ObroVik.AddIns.Common.OL.obdelixOutlookUtils.GetOriginalID(item);
				if (!string.IsNullOrEmpty(stId))
				{
					// item is RE:
					original = getItemByID(stId);
					if (original != null)
					{
						// The original is held as a plain object, so Body and ReceivedTime are
						// read by name through reflection.
						bodyOriginal = original.GetType().InvokeMember("Body", System.Reflection.BindingFlags.GetProperty, null, original, null) as string;

						DateTime sendDateTime = Convert.ToDateTime(original.GetType().InvokeMember("ReceivedTime", System.Reflection.BindingFlags.GetProperty, null, original, null));
						// Two candidates are built, one per rounding direction: a received time of
						// 14:37 gives strings carrying 14:40 and 14:30 with the same long date,
						// while 23:55 rounds up to 00:00 on the next day and so changes the date
						// too.
						var roundHigh = roundDateTime(sendDateTime, true);
						stOriginalSent = $"{roundHigh.ToString(ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture.DateTimeFormat.LongDatePattern, ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture)} {roundHigh.ToString(ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture.DateTimeFormat.ShortTimePattern, ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture)}";

						var roundLow = roundDateTime(sendDateTime, false);
						stOriginalSentLow = $"{roundLow.ToString(ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture.DateTimeFormat.LongDatePattern, ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture)} {roundLow.ToString(ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture.DateTimeFormat.ShortTimePattern, ObroVik.AddIns.Common.OL.obdelixOutlookUtils.Application.outlookCulture)}";
					}
				}
			}
			catch (Exception exc)
			{
				AddinManager.Logger.AddException("Mail2Send.GetMailBody", exc);
			}
			finally
			{
				// The original is released here even when reading its properties failed.
				if (original != null)
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(original);
					original = null;
				}
			}

			// The rounded-up text is tried first and the rounded-down text only when the first is
			// absent; bSomeTrim then blocks the body-match fallback.
			bool bSomeTrim = false;
			if (!string.IsNullOrEmpty(stOriginalSent) || !string.IsNullOrEmpty(stOriginalSentLow))
			{
				if (!string.IsNullOrEmpty(stOriginalSent) && stBody.Contains(stOriginalSent))
				{
					// LastIndexOf keeps everything before the final occurrence, so an earlier copy
					// of the same date text stays in the result.
					int pos = stBody.LastIndexOf(stOriginalSent);
					if (pos >= 0)
						stBody = stBody.Substring(0, pos);
					bSomeTrim = true;
				}
				else if (!string.IsNullOrEmpty(stOriginalSentLow) && stBody.Contains(stOriginalSentLow))
				{
					int pos = stBody.LastIndexOf(stOriginalSentLow);
					if (pos >= 0)
						stBody = stBody.Substring(0, pos);
					bSomeTrim = true;
				}
			}

			// Fallback used when neither date string matched: the body is cut before the last full
			// copy of the original body.
			if (!bSomeTrim && !string.IsNullOrEmpty(bodyOriginal) && stBody.Contains(bodyOriginal))
			{
				int pos = stBody.LastIndexOf(bodyOriginal);
				if (pos >= 0)
					stBody = stBody.Substring(0, pos);
			}

			return stBody;
		}

		/// <summary>
		/// Returns true only when Find locates the ISOEMFORWARDED user property; a null collection
		/// or an exception from Find gives false. Both COM objects are released in finally.
		/// </summary>
		private bool getIsForwarded(Microsoft.Office.Interop.Outlook.MailItem item)
		{
			Microsoft.Office.Interop.Outlook.UserProperties userProperties = null;
			Microsoft.Office.Interop.Outlook.UserProperty userProperty = null;

			try
			{
				userProperties = item.UserProperties;
				if (userProperties == null)
					return false;
				try
				{
					userProperty = userProperties.Find(@"ISOEMFORWARDED", Type.Missing);
					if (userProperty != null)
						return true;
				}
				catch (Exception) { }
			}
			finally
			{
				if (userProperties != null)
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(userProperties);
				if (userProperty != null)
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(userProperty);
			}

			return false;
		}

		/// <summary>
		/// Dispatches one Condition element to its check by type string and passes the not flag,
		/// which is on only for not="1". An unknown type returns false without recording an error
		/// message. Recipient and word checks share CheckCondition4Many and differ only by the kind
		/// and the uint parameter.
		/// </summary>
		public bool CheckCondition(XmlElement elementCondition)
		{
			bool boResult = false;
			string stType = Utils.GetConditionType(elementCondition);
			bool boNot = (elementCondition.GetAttribute("not") == "1");

			Utils.LogFileWriteRuleDetails("Checking condition: ", elementCondition);

			switch (stType)
			{
				case "ctAccount":
					boResult = CheckAccount(boNot, elementCondition);
					break;
				case "ctRecipientTO":
					// The OlMailRecipientType value is cast to uint and later compared with
					// Recipient.Type, which selects To, CC or BCC recipients.
					boResult = CheckCondition4Many(CheckConditionType.cctRecepients, boNot, elementCondition, (uint)OlMailRecipientType.olTo);
					break;
				case "ctRecipientTODomainName":
					boResult = CheckCondition4Many(CheckConditionType.cctRecepientsDomainName, boNot, elementCondition, (uint)OlMailRecipientType.olTo);
					break;
				case "ctRecipientCCDomainName":
					boResult = CheckCondition4Many(CheckConditionType.cctRecepientsDomainName, boNot, elementCondition, (uint)OlMailRecipientType.olCC);
					break;
				case "ctRecipientBCCDomainName":
					boResult = CheckCondition4Many(CheckConditionType.cctRecepientsDomainName, boNot, elementCondition, (uint)OlMailRecipientType.olBCC);
					break;
				case "ctRecipientCC":
					boResult = CheckCondition4Many(CheckConditionType.cctRecepients, boNot, elementCondition, (uint)OlMailRecipientType.olCC);
					break;
				case "ctRecipientBCC":
					boResult = CheckCondition4Many(CheckConditionType.cctRecepients, boNot, elementCondition, (uint)OlMailRecipientType.olBCC);
					break;
				case "ctSentOnBehalfIsSet":
					boResult = CheckSentOnBehalfIsSet(boNot, elementCondition);
					break;
				case "ctSentOnBehalf":
					boResult = CheckCondition4Many(CheckConditionType.cctSendOnBehalf, boNot, elementCondition);
					break;
				case "ctHaveWordsSubject":
					// SearchArea picks which snapshot is searched; subject and body searches use
					// the trimmed body, and the "entire" variant uses the whole body.
					boResult = CheckCondition4Many(CheckConditionType.cctWords, boNot, elementCondition, (uint)SearchArea.saSubject);
					break;
				case "ctHaveWordsBody":
					boResult = CheckCondition4Many(CheckConditionType.cctWords, boNot, elementCondition, (uint)SearchArea.saBody);
					break;
				case "ctHaveWords":
					boResult = CheckCondition4Many(CheckConditionType.cctWords, boNot, elementCondition, (uint)SearchArea.saBoth);
					break;
				case "ctEntireHaveWords":
					boResult = CheckCondition4Many(CheckConditionType.cctWords, boNot, elementCondition, (uint)SearchArea.saBothEntire);
					break;
				case "ctNotSubjectEmpty":
					boResult = CheckNotSubjectEmpty(boNot, elementCondition);
					break;
				case "ctHaveAttachment":
					boResult = CheckHaveAttachment(boNot, elementCondition);
					break;
				case "ctAttachmentsSizeLessThan":
					boResult = CheckAttachmentsSizeLessThan(boNot, elementCondition);
					break;
				case "ctHaveAttachmentNames":
					boResult = CheckCondition4Many(CheckConditionType.cctAttachmentNames, boNot, elementCondition);
					break;
				case "ctForwarded":
					boResult = CheckIsForwarded(boNot, elementCondition);
					break;
			}

			return boResult;
		}

		/// <summary>
		/// Returns true when the mail may go out and false when the user chooses to return to
		/// editing. Each pass reloads the rules file, rebuilds xmlErrors and re-runs the enabled
		/// rules; passes repeat until every rule holds, the rules file is missing, or the dialog
		/// answers send or edit.
		/// </summary>
		public bool Check4Rules()
		{
			AddinManager.Logger.AddMessage("Check4Rules");
			XmlDocument xmlRules = new XmlDocument();
			bool boResult;
			frmCheckingResults.CheckAction retValue;

			do
			{
				// Clearing and recreating the root here keeps messages from an earlier pass out of
				// the dialog.
				xmlErrors.RemoveAll();
				elementRootError = xmlErrors.CreateElement("Errors");
				xmlErrors.AppendChild(elementRootError);
				boResult = true;
				XmlElement root;

				// A missing rules file shows a warning and returns true, so the mail goes out
				// unchecked.
				if (File.Exists(AppOptions.stRulesFileName))
				{
					xmlRules.Load(AppOptions.stRulesFileName);
					root = xmlRules.DocumentElement;
				}
				else
				{
					string stMsg = "Error: rules xml file (" + AppOptions.stRulesFileName + ") not found";
					AddinManager.Logger.AddMessage(stMsg);
					ObroVik.AddIns.Common.Messages.ShowWarning(AddinImages.email_checker_all_16_96, stMsg, Localization.strings.ProductNameShort);
					return true;
				}

				// Check for rules ( "[...]" - is Xpath syntax )
				foreach (XmlElement nodeRule in root.SelectNodes("MailRules/MailRule[@enabled='1']"))
				{
					// ChildNodes[0] of a rule is read as its name here and in Save2Errors.
					AddinManager.Logger.AddMessage("Check rule: '" + nodeRule.ChildNodes[0].InnerText + "' for pre conditions");
					bool boCheck = true;
					// Pre-conditions carry prev="1". The &= form evaluates every one even after a
					// failure, and Save2Errors ignores them, so a failed pre-condition only makes
					// the rule not apply.
					foreach (XmlElement nodeCondition in nodeRule.SelectNodes("Condition[@prev='1']"))
						boCheck &= CheckCondition(nodeCondition);
					// A rule whose pre-conditions fail is skipped and cannot make the overall
					// result false.
					if (boCheck)
					{
						AddinManager.Logger.AddMessage("Check rule '" + nodeRule.ChildNodes[0].InnerText + "' for main conditions");
						boCheck = true;
						// Main conditions are those without prev and without event="replay"; each
						// runs even after an earlier one failed, so every failing condition of the
						// rule adds its message.
						foreach (XmlElement nodeCondition in nodeRule.SelectNodes("Condition[not(@prev) and not(@event='replay')]"))
							boCheck &= CheckCondition(nodeCondition);
						// One failing rule is enough to make the whole check fail.
						boResult &= boCheck;
					}
				}

				if (boResult)
				{
					AddinManager.Logger.AddMessage("Check4Rules completed. All Rules are valid.");
					return true;
				}
				else
				{
					AddinManager.Logger.AddMessage("Check4Rules completed. There is a false rules. xmlErrors: " + xmlErrors.InnerXml);
					// The dialog receives the error list and the rules document; its answer
					// decides what happens next.
					retValue = frmCheckingResults.Execute(xmlErrors, xmlRules);
					switch (retValue)
					{
						case frmCheckingResults.CheckAction.caSend:
							return true;
						case frmCheckingResults.CheckAction.caEdit:
							return false;
						// Re-check leaves the switch only, so the do-while starts a new pass; any
						// other answer does the same.
						case frmCheckingResults.CheckAction.caCheck:
							break;
					}
				}
			} while (true);
		}

		/// <summary>
		/// Builds a display list of the accepted accounts joined by the localized OR word, then
		/// compares each accepted value with the current account, case-insensitively. A match
		/// passes unless not is set; no match fails unless not is set. The plain failure reports
		/// the account with the whole list, while a not failure reports only the account.
		/// </summary>
		private bool CheckAccount(bool boNotHave, XmlElement elementCondition)
		{
			string stAccount = GetAccountMailItem(miMail);
			string stFullExpression = string.Empty;
			bool boFullExpressionIsMulti = false;

			AddinManager.Logger.AddMessage("CheckAccount. Current account:" + stAccount + ".   " + (boNotHave ? "(not)" : ""));
			foreach (XmlNode nodeAccountValue in elementCondition.ChildNodes)
			{
				// Each child's first child holds the text of one value, the same layout
				// CheckCondition4Many reads.
				string stAccountValue = nodeAccountValue.ChildNodes[0].InnerText;
				if (stFullExpression != string.Empty)
				{
					stFullExpression += ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.LOGIC_OR;
					boFullExpressionIsMulti = true;
				}
				stFullExpression += "'" + stAccountValue + "'";
			}

			foreach (XmlNode nodeAccountValue in elementCondition.ChildNodes)
			{
				string stAccountValue = nodeAccountValue.ChildNodes[0].InnerText;
				// The first match decides; later values are not compared.
				if (stAccount.Equals(stAccountValue, StringComparison.CurrentCultureIgnoreCase))
				{
					if (boNotHave)
					{
						AddinManager.Logger.AddMessage("CheckAccount - False: '" + stAccount + "' in '" + stFullExpression + "'");
						Save2Errors(elementCondition, stAccount, "", false);
						return false;
					}
					else
					{
						AddinManager.Logger.AddMessage("CheckAccount - True: '" + stAccount + "' in '" + stFullExpression + "'");
						return true;
					}
				}
			}

			if (boNotHave)
			{
				AddinManager.Logger.AddMessage("CheckAccount - True: '" + stAccount + "' in '" + stFullExpression + "'");
				return true;
			}
			else
			{
				AddinManager.Logger.AddMessage("CheckAccount - False: '" + stAccount + "' in '" + stFullExpression + "'");
				Save2Errors(elementCondition, stAccount, stFullExpression, boFullExpressionIsMulti);
				return false;
			}
		}

		/// <summary>
		/// Counts as set when either the address or the name is non-empty; XOR with not flips the
		/// outcome. Example: both empty with not set gives false XOR true, a pass.
		/// </summary>
		private bool CheckSentOnBehalfIsSet(bool boNotHave, XmlElement elementCondition)
		{
			AddinManager.Logger.AddMessage("CheckSentOnBehalfIsSet. SentOnBehalf: '" + stSentOnBehalf + "'");
			AddinManager.Logger.AddMessage("CheckSentOnBehalfIsSet. SentOnBehalfName: '" + stSentOnBehalfName + "'");
			if (((!string.IsNullOrEmpty(stSentOnBehalf)) || (!string.IsNullOrEmpty(stSentOnBehalfName))) ^ boNotHave)
			{
				AddinManager.Logger.AddMessage("CheckSentOnBehalfIsSet - True");
				return true;
			}
			else
			{
				AddinManager.Logger.AddMessage("CheckSentOnBehalfIsSet - False");
				Save2Errors(elementCondition, "", "", false);
				return false;
			}
		}

		/// <summary>
		/// Passes for a non-empty subject snapshot, or for an empty one when not is set.
		/// </summary>
		private bool CheckNotSubjectEmpty(bool boNotHave, XmlElement elementCondition)
		{
			if (!string.IsNullOrEmpty(stMailSubject) ^ boNotHave)
			{
				AddinManager.Logger.AddMessage("CheckNotSubjectEmpty - True");
				return true;
			}
			else
			{
				AddinManager.Logger.AddMessage("CheckNotSubjectEmpty - False");
				Save2Errors(elementCondition, "", "", false);
				return false;
			}
		}

		/// <summary>
		/// Uses the forwarded flag captured at construction, inverted by not.
		/// </summary>
		private bool CheckIsForwarded(bool boNotHave, XmlElement elementCondition)
		{
			AddinManager.Logger.AddMessage("CheckIsForwarded.");
			if (isForwarded ^ boNotHave)
			{
				AddinManager.Logger.AddMessage("CheckIsForwarded - True");
				return true;
			}
			else
			{
				Save2Errors(elementCondition, "", "", false);
				AddinManager.Logger.AddMessage("CheckIsForwarded - False");
				return false;
			}
		}

		/// <summary>
		/// Passes when the item has at least one attachment whose hidden property reads as false,
		/// inverted by not.
		/// </summary>
		private bool CheckHaveAttachment(bool boNotHave, XmlElement elementCondition)
		{
			AddinManager.Logger.AddMessage("CheckHaveAttachment. IsForward.");
			bool boForwardAttachments = false;

			Microsoft.Office.Interop.Outlook.UserProperties userProperties = null;
			Microsoft.Office.Interop.Outlook.UserProperty userProperty = null;
			try
			{
				userProperties = miMail.UserProperties;
				if (userProperties != null)
				{
					try
					{
						userProperty = userProperties.Find(@"FORWARDATTACHMENTSFLAG", Type.Missing);
						if (userProperty != null)
							boForwardAttachments = true;
					}
					finally
					{
						// The collection is released here, inside the inner finally, whether or
						// not Find succeeded; the found property is released in the outer finally.
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(userProperties);
					}
				}
			}
			finally
			{
				if (userProperty != null)
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(userProperty);
			}

			AddinManager.Logger.AddMessage("CheckHaveAttachment. Main. ForwardAttachments=" + boForwardAttachments.ToString());

			bool boResult = false;
			Microsoft.Office.Interop.Outlook.Attachments attachments = miMail.Attachments;
			if (attachments != null)
			{
				try
				{
					for (int i = 1; i <= attachments.Count; i++)
					{
						try
						{
							// Attachment collections are 1-based, so the index runs from 1 to
							// Count.
							Microsoft.Office.Interop.Outlook.Attachment attachment = attachments[i];
							if (attachment != null)
							{
								try
								{
									Microsoft.Office.Interop.Outlook.PropertyAccessor oPropertyAccessor = null;
									try
									{
										oPropertyAccessor = attachment.PropertyAccessor;
										object oAttHide = null;
										try
										{
											oAttHide = oPropertyAccessor.GetProperty(PR_ATTACHMENT_HIDDEN);
										}
										catch (Exception) { }

										// A failed or missing read leaves oAttHide null and the
										// attachment is not counted, unlike CheckAttachmentName,
										// which treats such an attachment as visible.
										if (oAttHide != null && !(bool)oAttHide)
										{
											boResult = true;
											// break stops at the first visible attachment; the
											// finally blocks still release the accessor and the
											// attachment.
											break;
										}
									}
									finally
									{
										if (oPropertyAccessor != null)
											ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oPropertyAccessor);
										oPropertyAccessor = null;
									}
								}
								finally
								{
									ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(attachment);
								}
							}
						}
						catch (Exception exc)
						{
							// An error on one attachment is logged and the loop goes on to the
							// next.
							AddinManager.Logger.AddException("CheckHaveAttachment", exc);
						}
					}
				}
				finally
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(attachments);
				}
			}

			if (boResult ^ boNotHave)
			{
				AddinManager.Logger.AddMessage("CheckHaveAttachment - True");
				return true;
			}
			else
			{
				Save2Errors(elementCondition, "", "", false);
				AddinManager.Logger.AddMessage("CheckHaveAttachment - False");
				return false;
			}
		}

		/// <summary>
		/// Takes the text from the last dot, lowercases it and compares it with five image
		/// extensions. Example: "photo.JPG" gives ".jpg", true; "notes.tar.gz" gives ".gz", false;
		/// a name with no dot is false.
		/// </summary>
		private bool IsImage(string stFileName)
		{
			bool boImage = false;
			int inIndex = stFileName.LastIndexOf(@".");

			if (inIndex >= 0)
			{
				switch (stFileName.Substring(inIndex).ToLower())
				{
					case ".gif":
						boImage = true;
						break;
					case ".jpg":
						boImage = true;
						break;
					case ".jpeg":
						boImage = true;
						break;
					case ".png":
						boImage = true;
						break;
					case ".bmp":
						boImage = true;
						break;
				}
			}

			return boImage;
		}

		private static long GetMAPIPropLongOld(Object oMAPIObject, uint uiPropertyTag)
		{
			MAPI.MAPIInitialize(IntPtr.Zero);
			return 0;
		}

		/// <summary>
		/// Sums attachment sizes in bytes, divides by 1000 with truncation and compares the result
		/// with the size attribute. Example: 2,499,999 bytes gives 2499, which passes a limit of
		/// 2500, while 2,500,000 gives 2500 and fails. A missing or non-numeric size attribute
		/// makes long.Parse throw out of the check.
		/// </summary>
		private bool CheckAttachmentsSizeLessThan(bool boNotHave, System.Xml.XmlElement elementCondition)
		{
			AddinManager.Logger.AddMessage("CheckAttachmentsSizeLessThan.");
			long lSize = GetAttachmentSize(miMail) / 1000/*Kb*/;
			AddinManager.Logger.AddMessage("CheckAttachmentsSizeLessThan. Size: " + lSize.ToString());

			long lMaxSize = long.Parse(elementCondition.GetAttribute("size"));
			AddinManager.Logger.AddMessage("CheckAttachmentsSizeLessThan. Size Max: " + lMaxSize.ToString());

			// The comparison binds tighter than ^, so this reads as (lSize < lMaxSize) XOR not.
			if (lSize < lMaxSize ^ boNotHave)
			{
				AddinManager.Logger.AddMessage("CheckHaveAttachment - True");
				return true;
			}
			else
			{
				// The measured size and the limit go to Save2Errors as the first and second format
				// arguments.
				Save2Errors(elementCondition, lSize.ToString(), lMaxSize.ToString(), false);
				AddinManager.Logger.AddMessage("CheckHaveAttachment - False");
				return false;
			}
		}

		/// <summary>
		/// Reads one string property through a late-bound PropertyAccessor.GetProperty call;
		/// exceptions from GetProperty are not caught and reach the constructor, though the
		/// accessor is still released.
		/// </summary>
		private string getSentOnBehalfName()
		{
			string SentOnBehalfName = string.Empty;

			Object oProperty = miMail.GetType().InvokeMember("PropertyAccessor", BindingFlags.GetProperty, null, miMail, null);
			if (oProperty != null)
			{
				try
				{
					SentOnBehalfName = (string)oProperty.GetType().InvokeMember("GetProperty", BindingFlags.GetProperty, null, oProperty, new object[] { "http://schemas.microsoft.com/mapi/proptag/0x0042001F" });
				}
				finally
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oProperty);
				}
			}
			return SentOnBehalfName;
		}

		/// <summary>
		/// Same pattern as getSentOnBehalfName, with a different property tag.
		/// </summary>
		private string getSentOnBehalf()
		{
			string SentOnBehalf = string.Empty;

			Object oProperty = miMail.GetType().InvokeMember("PropertyAccessor", BindingFlags.GetProperty, null, miMail, null);
			if (oProperty != null)
			{
				try
				{
					SentOnBehalf = (string)oProperty.GetType().InvokeMember("GetProperty", BindingFlags.GetProperty, null, oProperty, new object[] { "http://schemas.microsoft.com/mapi/proptag/0x0065001E" });
				}
				finally
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oProperty);
				}
			}
			return SentOnBehalf;
		}

		/// <summary>
		/// Finds stString in stText, case-insensitively. With boWholeWord a hit counts only when
		/// the characters just before and after it are not ASCII letters or lie past the ends of
		/// the text; otherwise the search resumes one character after the rejected hit. Example:
		/// "cat" in "Concatenate, cat." first hits index 3, preceded by 'n', and is rejected; the
		/// next hit at 13 sits between a space and '.', so the result is true. Digits and accented
		/// letters count as boundaries.
		/// </summary>
		private bool IsTextHaveSubstring(string stText, string stString, bool boWholeWord)
		{
			bool boRet = false;
			bool boNext = false;
			int pos = -1;
			int len = stString.Length;
			int inTextLen = stText.Length;

			do
			{
				// Starting at pos + 1 lets overlapping hits be tried; the first search starts at 0
				// because pos begins at -1.
				pos = stText.IndexOf(stString, pos + 1, StringComparison.CurrentCultureIgnoreCase);
				if (pos < 0)
				{
					boRet = false;
					AddinManager.Logger.AddMessage("IsTextHaveSubstring - False");
					break;
				}
				else
				{
					if (boWholeWord)
					{
						// search whole word
						bool boPrev = (pos == 0) ||
									!System.Text.RegularExpressions.Regex.IsMatch(stText.Substring(pos - 1, 1), "^[a-zA-Z]+$");
						boNext = (pos + len == inTextLen) ||
									!System.Text.RegularExpressions.Regex.IsMatch(stText.Substring(pos + len, 1), "^[a-zA-Z]+$");
						if ((boPrev) && (boNext))
						{
							boRet = true;
							break;
						}
					}
					else // not whole word search
					{
						boRet = true;
						break;
					}
				}
			}
			while (pos >= 0);

			return boRet;
		}

		/// <summary>
		/// Evaluates a list of values under and/or and the not flag. When boAnd XOR boNotHave is
		/// true, every value must give boResultCondition XOR boNotHave true, and any miss fails the
		/// condition. Otherwise the first hit passes it. The and flag is on only when the attribute
		/// is exactly "1", as the rule description shows it. An empty value list passes in the first
		/// mode and fails in the second.
		/// Domain-name values are only collected here and are judged together afterwards.
		/// </summary>
		private bool CheckCondition4Many(CheckConditionType cctType, bool boNotHave, XmlElement elementCondition, uint uinParam = 0)
		{
			bool boResult = false;
			bool boResultCondition = false;
			string stFullExpression = string.Empty;
			string stSearchText = string.Empty;
			bool boFullExpressionIsMulti = false;

			bool boAnd = (elementCondition.GetAttribute("and") == "1");

			// The search text is picked once for the whole condition; the combined forms put a
			// newline between subject and body, which also counts as a word boundary.
			if (cctType == CheckConditionType.cctWords)
			{
				switch ((SearchArea)uinParam)
				{
					case SearchArea.saSubject:
						stSearchText = stMailSubject;
						break;
					case SearchArea.saBody:
						stSearchText = stMailBody;
						break;
					case SearchArea.saBoth:
						stSearchText = stMailSubject + "\n" + stMailBody;
						break;
					case SearchArea.saBodyEntire:
						stSearchText = stMailBodyEntire;
						break;
					case SearchArea.saBothEntire:
						stSearchText = stMailSubject + "\n" + stMailBodyEntire;
						break;
				}
			}

			ArrayList aRecipientsDomainName = new ArrayList();

			foreach (XmlNode nodeValue in elementCondition.ChildNodes)
			{
				string stValue = nodeValue.ChildNodes[0].InnerText;

				// In the first-hit mode every value is listed up front, joined by AND or OR
				// according to the and flag, since a failure in that mode means no value matched.
				if (!boAnd ^ boNotHave)
				{
					if (stFullExpression != string.Empty)
					{
						stFullExpression += boAnd ? ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.LOGIC_AND : ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.LOGIC_OR;
						boFullExpressionIsMulti = true;
					}
					stFullExpression += "'" + stValue + "'";
				}

				bool boWholeWord = false;
				// A value wrapped in double quotes and longer than two characters asks for a
				// whole-word match and loses its quotes, so a quoted cat is searched as cat; a
				// bare pair of quotes is searched as written.
				if ((stValue.Length > 2) &&
					(stValue.Substring(0, 1) == "\"") &&
					(stValue.Substring(stValue.Length - 1, 1) == "\""))
				{
					boWholeWord = true;
					stValue = stValue.Substring(1, stValue.Length - 2);
				}

				switch (cctType)
				{
					case CheckConditionType.cctWords:
						boResultCondition = IsTextHaveSubstring(stSearchText, stValue, boWholeWord);
						break;
					case CheckConditionType.cctRecepients:
						boResultCondition = CheckRecipient(stValue, uinParam);
						break;
					case CheckConditionType.cctRecepientsDomainName:
						aRecipientsDomainName.Add(stValue);
						break;
					case CheckConditionType.cctAttachmentNames:
						// The not flag goes along because CheckAttachmentName uses it for its
						// result when no attachment is eligible.
						boResultCondition = CheckAttachmentName(stValue, boNotHave);
						break;
					case CheckConditionType.cctSendOnBehalf:
						// A sent-on-behalf value matches when it is a substring of either the
						// address or the name, case-insensitively.
						boResultCondition = ((stSentOnBehalf.IndexOf(stValue, StringComparison.CurrentCultureIgnoreCase) >= 0) || (stSentOnBehalfName.IndexOf(stValue, StringComparison.CurrentCultureIgnoreCase) >= 0));
						break;
				}
				if (cctType != CheckConditionType.cctRecepientsDomainName)
				{
					if (boResultCondition ^ boNotHave)
					{
						// In all-must-hold mode a hit only moves on to the next value; in
						// first-hit mode it passes the condition at once.
						if (boAnd ^ boNotHave)
							continue;
						AddinManager.Logger.AddMessage("CheckCondition4Many - True - " + stFullExpression);
						return true;
					}
					else if (boAnd ^ boNotHave)
					{
						if (stFullExpression != string.Empty)
						{
							stFullExpression += ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.LOGIC_AND;
							boFullExpressionIsMulti = true;
						}
						stFullExpression += "'" + stValue + "'";
					}
				}
			}

			if (cctType == CheckConditionType.cctRecepientsDomainName)
			{
				// The domain result comes from one pass over the recipients; on failure the
				// message lists every value joined by AND or OR.
				if (CheckRecipientDomainName(aRecipientsDomainName, uinParam, boAnd, boNotHave))
				{
					AddinManager.Logger.AddMessage("CheckCondition4Many.CheckRecipientDomainName - True - " + stFullExpression);
					return true;
				}

				string stExpression = string.Empty;

				foreach (var recipient in aRecipientsDomainName)
				{
					if (stExpression != string.Empty)
					{
						stExpression += boAnd ? ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.LOGIC_AND : ObroVik.AddIns.olOutgoingEmailChecker.Localization.strings.LOGIC_OR;
						boFullExpressionIsMulti = true;
					}
					stExpression += "'" + recipient + "'";
				}

				Save2Errors(elementCondition, stExpression, "", boFullExpressionIsMulti);
				AddinManager.Logger.AddMessage("CheckCondition4Many.CheckRecipientDomainName - False - " + stFullExpression);
				return false;
			}

			// In all-must-hold mode an empty expression means no value missed, so the condition
			// passes.
			if (boAnd ^ boNotHave)
			{
				if (stFullExpression != string.Empty)
				{
					Save2Errors(elementCondition, stFullExpression, "", boFullExpressionIsMulti);
					AddinManager.Logger.AddMessage("CheckCondition4Many - False - " + stFullExpression);
					return false;
				}
				else
				{
					AddinManager.Logger.AddMessage("CheckCondition4Many - True");
					return true;
				}
			}
			else
			{
				// Reaching this branch in first-hit mode means no value matched.
				Save2Errors(elementCondition, stFullExpression, "", boFullExpressionIsMulti);
				AddinManager.Logger.AddMessage("CheckCondition4Many - False - " + stFullExpression);
				return false;
			}
		}

		/// <summary>
		/// Checks the domain values against the SMTP addresses of recipients of one type, expanding
		/// distribution lists one level into their members. A value matches an address when it
		/// occurs at or after the '@'. In and mode the result is whether every value matched at
		/// least one address, XOR invert. Otherwise each examined address must match some value
		/// (or, inverted, none), and the first address that breaks this returns false at once.
		/// </summary>
		bool CheckRecipientDomainName(ArrayList aValues, uint inRecipientType, bool conditionAnd, bool conditionInvert)
		{
			// Starting from the invert flag makes the non-and result false when no address is
			// examined, since invert XOR invert is false.
			var currentResult = conditionInvert;
			var aResult = new ArrayList();
			
			if (miMail == null)
			{
				AddinManager.Logger.AddMessage("CheckRecipientDomainName - False");
				return false;
			}
			Microsoft.Office.Interop.Outlook.Recipients recipients = null;
			try
			{
				recipients = miMail.Recipients;
				if (recipients == null)
				{
					AddinManager.Logger.AddMessage("CheckRecipientDomainName - False : recipients == null");
					return false;
				}

				int count = recipients.Count;
				for (int i = 1; i <= count; i++)
				{
					Recipient recipient = null;
					AddressEntry addressEntry = null;
					AddressEntries addressEntries = null;

					try
					{
						recipient = recipients[i];
						if (recipient != null)
						{
							addressEntry = recipient.AddressEntry;
							// The recipient type is compared with the OlMailRecipientType value
							// passed in; recipients of other types are skipped.
							if ((addressEntry != null) && (recipient.Type == inRecipientType))
							{
								if ((addressEntry.DisplayType == OlDisplayType.olDistList) ||
									(addressEntry.DisplayType == OlDisplayType.olPrivateDistList))
								{
									addressEntries = addressEntry.Members;
									if (addressEntries != null)
									{
										int len = addressEntries.Count;
										for (int j = 1; j <= len; j++)
										{
											Microsoft.Office.Interop.Outlook.AddressEntry theEntry = null;
											try
											{
												theEntry = addressEntries[j];
												if (theEntry != null)
												{
													string stEmailAddress = GetSMTPAddress(theEntry);
													var atPosition = stEmailAddress.IndexOf("@", StringComparison.CurrentCultureIgnoreCase);
													if (string.IsNullOrEmpty(stEmailAddress))
													{
														continue;
													}
													currentResult = false;
													foreach (string stringToCheck in aValues)
													{
														// A list's members count as recipients of their own.
														if (stEmailAddress.IndexOf(stringToCheck, atPosition, StringComparison.CurrentCultureIgnoreCase) >= 0)
														{
															if (!aResult.Contains(stringToCheck))
																aResult.Add(stringToCheck);
															AddinManager.Logger.AddMessage("CheckRecipientDomainName " + stringToCheck + " - True");
															currentResult = true;
														}
														else
															AddinManager.Logger.AddMessage("CheckRecipientDomainName " + stringToCheck + " - False");

													}

													if (!(currentResult ^ conditionInvert) && !conditionAnd)
													{
														return false;
													}
												}
											}
											catch (Exception exc)
											{
												AddinManager.Logger.AddMessage("Error: CheckRecipientDomainName - " + exc.Message);
												continue;
											}
											finally
											{
												if (theEntry != null)
												{
													ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(theEntry);
												}
												theEntry = null;
											}
										}
									}
								}
								else
								{
									string theAddress = GetSMTPAddressForRecipient(recipient);
									var atPosition = theAddress.IndexOf("@", StringComparison.CurrentCultureIgnoreCase);
									if (string.IsNullOrEmpty(theAddress))
									{
										continue;
									}
									currentResult = false;
									foreach (string stringToCheck in aValues)
									{
										if (theAddress.IndexOf(stringToCheck, atPosition, StringComparison.CurrentCultureIgnoreCase) >= 0)
										{
											if (!aResult.Contains(stringToCheck))
												aResult.Add(stringToCheck);
											currentResult = true;
											AddinManager.Logger.AddMessage("CheckRecipientDomainName " + stringToCheck + " - " + currentResult);
										}
										else
											AddinManager.Logger.AddMessage("CheckRecipientDomainName " + stringToCheck + " - " + currentResult);
									}

									// The same per-address rule as for a list member above,
									// applied to a single recipient.
									if (!(currentResult ^ conditionInvert) && !conditionAnd)
									{
										return false;
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						// A failure on one recipient is logged and the loop goes on; the finally
						// releases that recipient's objects.
						AddinManager.Logger.AddException("Error: CheckRecipientDomainName - ", ex);
					}
					finally
					{
						if (recipient != null)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(recipient);
						}
						recipient = null;
						if (addressEntry != null)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(addressEntry);
						}
						addressEntry = null;
						if (addressEntries != null)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(addressEntries);
						}
						addressEntries = null;
					}
				}
			}
			catch (Exception ex)
			{
				AddinManager.Logger.AddException("Error: CheckRecipientDomainName - ", ex);
			}
			finally
			{
				if (recipients != null)
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(recipients);
				}
				recipients = null;
			}

			if (conditionAnd)
			{
				AddinManager.Logger.AddMessage("CheckRecipientDomainName - " + ((aResult.Count == aValues.Count) ^ conditionInvert));
				return (aResult.Count == aValues.Count) ^ conditionInvert;
			}
			else
			{
				AddinManager.Logger.AddMessage("CheckRecipientDomainName - " + (currentResult ^ conditionInvert));
				return (currentResult ^ conditionInvert);
			}
		}

		bool CheckRecipient(string stValue, uint inRecipientType)
		{
			AddinManager.Logger.AddMessage("CheckRecipient. '" + stValue + "' RecipientType = " + inRecipientType.ToString());
			if (miMail == null)
			{
				AddinManager.Logger.AddMessage("CheckRecipient - False");
				return false;
			}
			Microsoft.Office.Interop.Outlook.Recipients recipients = null;
			try
			{
				recipients = miMail.Recipients;
				if (recipients == null)
				{
					AddinManager.Logger.AddMessage("CheckRecipient - False: recipients == null");
					return false;
				}

				int count = recipients.Count;
				for (int i = 1; i <= count; i++)
				{
					Recipient recipient = null;
					AddressEntry addressEntry = null;
					AddressEntries addressEntries = null;

					try
					{
						recipient = recipients[i];
						if (recipient != null)
						{
							addressEntry = recipient.AddressEntry;
							if ((addressEntry != null) && (recipient.Type == inRecipientType))
							{
								if ((addressEntry.DisplayType == OlDisplayType.olDistList) ||
									(addressEntry.DisplayType == OlDisplayType.olPrivateDistList))
								{
									addressEntries = addressEntry.Members;
									if (addressEntries != null)
									{
										int len = addressEntries.Count;
										for (int j = 1; j <= len; j++)
										{
											Microsoft.Office.Interop.Outlook.AddressEntry theEntry = null;

											try
											{
												theEntry = addressEntries[j];
												if (theEntry != null)
												{
													string theAddress = GetSMTPAddress(theEntry);
													if (string.IsNullOrEmpty(theAddress))
													{
														continue;
													}

													if (theAddress.IndexOf(stValue, StringComparison.CurrentCultureIgnoreCase) >= 0)
													{
														AddinManager.Logger.AddMessage("CheckRecipient - True : " + theAddress);
														return true;
													}
												}
											}
											catch (Exception exc)
											{
												AddinManager.Logger.AddMessage("Error: CheckRecipient - " + exc.Message);
												continue;
											}
											finally
											{
												if (theEntry != null)
												{
													ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(theEntry);
												}
												theEntry = null;
											}
										}
									}
								}
								else
								{
									string stEmailAddress = GetSMTPAddressForRecipient(recipient);
									if (string.IsNullOrEmpty(stEmailAddress))
									{
										continue;
									}

									if (stEmailAddress.IndexOf(stValue, StringComparison.CurrentCultureIgnoreCase) >= 0)
									{
										AddinManager.Logger.AddMessage("CheckRecipient - True : " + stEmailAddress);
										return true;
									}
								}
							}
						}
					}
					catch (Exception ex)
					{
						AddinManager.Logger.AddException("Error: CheckRecipient - ", ex);
					}
					finally
					{
						if (recipient != null)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(recipient);
						}
						recipient = null;
						if (addressEntry != null)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(addressEntry);
						}
						addressEntry = null;
						if (addressEntries != null)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(addressEntries);
						}
						addressEntries = null;
					}
				}
			}
			catch (Exception ex)
			{
				AddinManager.Logger.AddException("Error: CheckRecipient - ", ex);
			}
			finally
			{
				if (recipients != null)
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(recipients);
				}
				recipients = null;
			}

			AddinManager.Logger.AddMessage("CheckRecipient - False");
			return false;
		}

		/// <summary>
		/// Reads the recipient's AddressEntry again as a separate reference and resolves it through
		/// GetSMTPAddress; returns string.Empty when there is no entry or on an exception (logged).
		/// </summary>
		private string GetSMTPAddressForRecipient(Recipient recipient)
		{
			string stEntryAddr = string.Empty;
			AddressEntry addressEntry = null;

			try
			{
				addressEntry = recipient.AddressEntry;
				if (addressEntry != null)
				{
					try
					{
						return GetSMTPAddress(addressEntry);
					}
					finally
					{
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(addressEntry);
						// Nulling after the release keeps the outer finally from releasing the
						// same entry a second time.
						addressEntry = null;
					}
				}
			}
			catch (Exception exc)
			{
				AddinManager.Logger.AddException("Error: GetSMTPAddressForRecipient - ", exc);
			}
			finally
			{
				if (addressEntry != null)
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(addressEntry);
				}
				addressEntry = null;
			}

			return stEntryAddr;
		}

		/// <summary>
		/// OLE and hidden attachments are skipped. A name matches when it contains stValue,
		/// case-insensitive. A failed read of the hidden flag counts the attachment as visible.
		/// </summary>
		private bool CheckAttachmentName(string stValue, bool not)
		{
			AddinManager.Logger.AddMessage("CheckAttachmentName. '" + stValue + "'");
			// With no eligible attachment the result is !not; once an eligible name is checked
			// without a match it becomes false. Example: not set and no attachments give false,
			// which CheckCondition4Many turns into a pass through XOR with not.
			bool boResult = !not;
			Microsoft.Office.Interop.Outlook.Attachments oAttachments = null;
			try
			{
				oAttachments = miMail.Attachments;
				for (int i = 1; i <= oAttachments.Count; i++)
				{
					Microsoft.Office.Interop.Outlook.Attachment oAttachment = oAttachments[i];
					if (oAttachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olOLE)
					{
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachment);
						continue;
					}

					// PR_ATTACHMENT_HIDDEN
					Object propertyAccessor = oAttachment.MAPIOBJECT;
					try
					{
						bool attHidden = false;
						try {
							attHidden = ObroVik.AddIns.Common.OL.MAPIFunctions.GetBoolMAPIProp(propertyAccessor, MAPI.PR_ATTACHMENT_HIDDEN);
						}
						catch (Exception exc)
						{ AddinManager.Logger.AddException("CheckAttachmentName - Exception: ", exc); }

						if (attHidden)
						{
							ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachment);
							continue;
						}
					}
					finally
					{
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(propertyAccessor);
					}

					string attName = oAttachment.FileName;

					if (attName.IndexOf(stValue, StringComparison.CurrentCultureIgnoreCase) >= 0)
					{
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachment);
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachments);
						AddinManager.Logger.AddMessage("CheckAttachmentName - True: " + attName);
						return true;
					}
					boResult = false;

					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachment);
					oAttachment = null;
				}
			}
			finally
			{
				if (oAttachments != null)
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachments);
				}
			}
			return boResult;
		}

		/// <summary>
		/// Records one failed main condition; conditions marked prev="1" are ignored. Messages are
		/// grouped under one Condition element per type, each failure adding a Rule element with
		/// the rule's name, its guid and the formatted text. The template comes from the type's
		/// description, picked by the multi and not flags.
		/// </summary>
		private void Save2Errors(XmlElement elementCondition, string stParam, string stParam2, bool boParamMulti)
		{
			if (elementCondition.GetAttribute("prev") == "1")
				return;

			XmlElement elementRule = (XmlElement)elementCondition.ParentNode;

			string type = Utils.GetConditionType(elementCondition);
			bool not = (elementCondition.GetAttribute("not") == "1");

			ConditionDescr cd = Consts.GetConditionDescr4Type(type);

			// Reuses the group element for this type when an earlier failure in the same pass
			// created it.
			XmlElement elementRuleType = (XmlElement)elementRootError.SelectSingleNode("Condition[@type='" + type + "']");
			if (elementRuleType == null)
			{
				elementRuleType = xmlErrors.CreateElement("Condition");
				elementRuleType.SetAttribute("type", type);
				elementRootError.AppendChild(elementRuleType);
			}

			XmlElement errorEl = xmlErrors.CreateElement("Rule");
			errorEl.InnerText = elementRule.ChildNodes[0].InnerText;
			errorEl.SetAttribute("guid", elementRule.GetAttribute("guid"));

			string stError;
			if (boParamMulti)
				stError = not ? cd.ConditionNot4Multi : cd.Condition4Multi;
			else
				stError = not ? cd.ConditionNot4One : cd.Condition4One;

			// Formatting applies only when stParam is non-empty, and stParam2 is added as a second
			// argument only when it is non-empty too. Example: the size check passes "2600" and
			// "2500", filling both placeholders.
			if (stParam != string.Empty)
			{
				if (stParam2 == string.Empty)
					stError = string.Format(stError, stParam);
				else
					stError = string.Format(stError, stParam, stParam2);
			}

			errorEl.SetAttribute("text", stError);
			elementRuleType.AppendChild(errorEl);
		}

		/*GET MAIL INFO*/

		private string GetAccountMailItem(Microsoft.Office.Interop.Outlook.MailItem item)
		{
			// Reads the account property as one string, through raw MAPI on hosts older than
			// version 12 and through PropertyAccessor otherwise.
			string accountName = string.Empty;

			if (AddinManager.GetInstance().IsOutlookVersionLess(12))
			{
				accountName = GetMAPIProp(item.MAPIOBJECT, 237502494);
			}
			else
			{
				object oProperty = item.GetType().InvokeMember("PropertyAccessor", BindingFlags.GetProperty, null, item, null);
				try
				{
					accountName = (string)oProperty.GetType().InvokeMember("GetProperty", BindingFlags.GetProperty, null, oProperty,
						new object[] { @"http://schemas.microsoft.com/mapi/proptag/0x0E28001E" });
				}
				finally
				{
					if (oProperty != null)
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oProperty);
				}
			}
			AddinManager.Logger.AddMessage("GetAccountMailItem - accountInfo = " + accountName);
			// The value is split on U+0001 and the last piece is returned: three pieces ending in
			// "name" give "name", and a value without that character comes back whole.
			char separator = '\u0001';
			string[] accountInfo = accountName.Split(separator);
            return accountInfo[accountInfo.GetUpperBound(0)];
		}

		/// <summary>
		/// Adds up attachment sizes in bytes and returns 0 when the collection is null or empty.
		/// Older hosts read the raw size property, newer ones the late-bound Size property.
		/// </summary>
		private long GetAttachmentSize(Microsoft.Office.Interop.Outlook._MailItem mail)
		{
			Microsoft.Office.Interop.Outlook.Attachments att = mail.Attachments;
			long lSize = 0;
			if (att != null)
			{
				try
				{
					if (att.Count > 0)
					{
						for (int i = 1; i <= att.Count; i++)
						{
							object oAttachment = att[i];
							if (oAttachment != null)
							{
								try
								{
									if (AddinManager.GetInstance().IsOutlookVersionLess(12))
									{
										lSize = lSize + GetMAPIPropLong(((Microsoft.Office.Interop.Outlook.Attachment)oAttachment).MAPIOBJECT,
											PR_ATTACH_SIZE);
									}
									else
									{
										lSize += (int)oAttachment.GetType().InvokeMember("Size",
											BindingFlags.GetProperty, null, oAttachment, null);
									}
								}
								finally
								{
									ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oAttachment);
								}
							}
						}
					}
				}
				finally
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(att);
				}
			}
			return lSize;
		}

		/// <summary>
		/// Reads one numeric MAPI property: initializes MAPI, queries the object for IMAPIProp and
		/// calls HrGetOneProp. Returns 0 for a null object, a failed query or a null value; the
		/// value buffer and both interface pointers are freed in finally.
		/// </summary>
		private static long GetMAPIPropLong(Object oMAPIObject, uint uiPropertyTag)
		{
			if (oMAPIObject == null)
				return 0;
			long lResult = 0;
			IntPtr pMAPIProp = IntPtr.Zero;
			IntPtr pValue = IntPtr.Zero;
			IntPtr pUnknown = IntPtr.Zero;
			try
			{
				MAPI.MAPIInitialize(IntPtr.Zero);

				pUnknown = Marshal.GetIUnknownForObject(oMAPIObject);
				Guid iidMAPIProp = new Guid(MAPI.IID_IMAPIProp);
				if (Marshal.QueryInterface(pUnknown, ref iidMAPIProp, out pMAPIProp) != 0)
					return 0;

				// Message format and value can be NULL
				try
				{
					MAPI.HrGetOneProp(pMAPIProp, uiPropertyTag, out pValue);
				}
				catch (Exception exc)
				{ throw exc; }

				if (pValue == IntPtr.Zero)
					return 0;
				SPropValue sProp = (SPropValue)Marshal.PtrToStructure(pValue, typeof(SPropValue));
				// Only the low 32 bits of the value field are kept; a field of 0x0000000100002710
				// yields 0x2710, which is 10000.
				lResult = sProp.Value & 0xFFFFFFFF;
			}
			finally
			{
				if (pValue != IntPtr.Zero)
					MAPI.MAPIFreeBuffer(pValue);
				if (pMAPIProp != IntPtr.Zero)
					Marshal.Release(pMAPIProp);
				if (pUnknown != IntPtr.Zero)
					Marshal.Release(pUnknown);
			}
			return lResult;
		}

		/// <summary>
		/// String form of GetMAPIPropLong: the value field is taken as a pointer to an ANSI string,
		/// and string.Empty stands for every no-value case.
		/// </summary>
		private static string GetMAPIProp(Object oMAPIObject, uint uiPropertyTag)
		{
			if (oMAPIObject == null)
				return string.Empty;
			string stResult = string.Empty;
			IntPtr pMAPIProp = IntPtr.Zero;
			IntPtr pValue = IntPtr.Zero;
			IntPtr pUnknown = IntPtr.Zero;
			try
			{
				MAPI.MAPIInitialize(IntPtr.Zero);

				pUnknown = Marshal.GetIUnknownForObject(oMAPIObject);
				Guid iidMAPIProp = new Guid(MAPI.IID_IMAPIProp);
				if (Marshal.QueryInterface(pUnknown, ref iidMAPIProp, out pMAPIProp) != 0)
					return string.Empty;

				// Message format and value can be NULL
				try
				{
					MAPI.HrGetOneProp(pMAPIProp, uiPropertyTag, out pValue);
				}
				catch (Exception exc)
				{ throw exc; }

				if (pValue == IntPtr.Zero)
					return string.Empty;
				SPropValue sProp = (SPropValue)Marshal.PtrToStructure(pValue, typeof(SPropValue));

				// The string is copied into managed memory here, before finally frees the MAPI
				// buffer it points into.
				stResult = Marshal.PtrToStringAnsi(new IntPtr(sProp.Value));
			}
			finally
			{
				if (pValue != IntPtr.Zero)
					MAPI.MAPIFreeBuffer(pValue);
				if (pMAPIProp != IntPtr.Zero)
					Marshal.Release(pMAPIProp);
				if (pUnknown != IntPtr.Zero)
					Marshal.Release(pUnknown);
			}
			return stResult;
		}

		/// <summary>
		/// SMTP entries return Address directly; Exchange entries ("EX") read the SMTP address
		/// through the property accessor and give string.Empty on any error. Other address types
		/// yield string.Empty, which callers treat as no address.
		/// </summary>
		private string GetSMTPAddress(AddressEntry addressEntry)
		{
			string addressType = addressEntry.Type;
			if (addressType.Equals("SMTP", StringComparison.InvariantCultureIgnoreCase))
			{
				return addressEntry.Address;
			}
			if (addressType.Equals("EX", StringComparison.InvariantCultureIgnoreCase))
			{
				Object oProperty = null;
				try
				{
					oProperty = addressEntry.GetType().InvokeMember("PropertyAccessor", BindingFlags.GetProperty, null, addressEntry, null);
					return (string)oProperty.GetType().InvokeMember("GetProperty", BindingFlags.GetProperty, null, oProperty,
						new object[] { @"http://schemas.microsoft.com/mapi/proptag/0x39FE001E" });
				}
				catch (Exception)
				{
					return string.Empty;
				}
				finally
				{
					if (oProperty != null)
						ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(oProperty);
					oProperty = null;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Resolves an address through the MAPI address book: builds a one-entry address list in
		/// unmanaged memory, resolves it, opens the resolved entry and scans its proxy addresses
		/// for one that starts with "SMTP:".
		/// </summary>
		private string GetSMTPAddress(string exchangeAddress)
		{
			string theAddress = string.Empty;

			IAddrBook pAddrBook = GetAddrBook();

			if (pAddrBook != null)
			{
				try
				{
					IntPtr pExchangeAddress = IntPtr.Zero;

					// pInput holds one SPropValue: tag at offset 0, padding at 4 and the string
					// pointer at 8.
					IntPtr pInput = Marshal.AllocHGlobal(16);
					IntPtr pProps = Marshal.AllocHGlobal(16);

					Marshal.WriteInt32(pInput, (int)MAPI.PR_DISPLAY_NAME);
					Marshal.WriteInt32(pInput + 4, 0);

					pExchangeAddress = Marshal.StringToHGlobalAnsi(exchangeAddress);
					Marshal.WriteInt64(pInput + 8, (int)pExchangeAddress);	//exchangeAddress

					// pProps is laid out as an address list: entry count 1, a reserved field,
					// value count 1 and the pointer to pInput.
					Marshal.WriteInt32(pProps, 1);
					Marshal.WriteInt32(pProps + 4, 0);
					Marshal.WriteInt32(pProps + 8, 1);
					Marshal.WriteInt32(pProps + 12, pInput.ToInt32());

					try
					{
						if (pAddrBook.ResolveName(0, MAPI.MAPI_DIALOG, null, pProps) == MAPI.S_OK)
						{
							SPropValue sProp = new SPropValue();

							// After resolution the same offsets hold the resolved value count and
							// value array; each SPropValue takes 16 bytes.
							int cVal = Marshal.ReadInt32(pProps + 8);
							IntPtr lSVal = new IntPtr(Marshal.ReadInt32(pProps + 12));

							for (int i = 0; i < cVal; i++)
							{
								sProp = (SPropValue)Marshal.PtrToStructure(new IntPtr(lSVal.ToInt32() + 16 * i), typeof(SPropValue));
								if (sProp.ulPropTag == MAPI.PR_ENTRYID)
								{
									IntPtr pIMailUser = IntPtr.Zero;
									IntPtr pEmailAddress = IntPtr.Zero;
									uint ulObjType;
									// The binary entry ID is packed with its byte count in the low
									// half of Value and its pointer in the high half.
									uint cbeid = (uint)(sProp.Value & 0xFFFFFFFF);
									IntPtr lpEntryID = new IntPtr((int)(sProp.Value >> 32));
									if (pAddrBook.OpenEntry(cbeid, lpEntryID, IntPtr.Zero, 0, out ulObjType, out pIMailUser) == MAPI.S_OK)
									{
										try
										{
											if (MAPI.HrGetOneProp(pIMailUser, MAPI.PR_EMS_AB_PROXY_ADDRESSES, out pEmailAddress) == MAPI.S_OK)
											{
												sProp = (SPropValue)Marshal.PtrToStructure(pEmailAddress, typeof(SPropValue));
												// The multi-valued proxy list uses the same packing:
												// count in the low half, array pointer in the high
												// half.
												int cAddresses = (int)(sProp.Value & 0xFFFFFFFF);
												IntPtr lAddresses = new IntPtr((int)(sProp.Value >> 32));
												for (int j = 0; j < cAddresses; j++)
												{
													theAddress = Marshal.PtrToStringAnsi(new IntPtr(Marshal.ReadInt32(lAddresses + (4 * j))));

													// SMTP:
													if (theAddress.IndexOf("SMTP:") == 0)
													{
														theAddress = theAddress.Substring(5, theAddress.Length - 5);
														break;
													}
												} // for
											} // Sucessful HrGetOneProp
										} // Try get email list
										finally
										{
											if (pEmailAddress != IntPtr.Zero)
												Marshal.Release(pEmailAddress);
											if (pIMailUser != IntPtr.Zero)
												Marshal.Release(pIMailUser);
										}
									} // Sucessful OpenEntry
								}
							} // for
						} // Sucessful ResolveName
					} // Try resolve name
					finally
					{
						// The three unmanaged blocks are freed whether or not resolution
						// succeeded.
						Marshal.FreeHGlobal(pExchangeAddress);
						Marshal.FreeHGlobal(pInput);
						Marshal.FreeHGlobal(pProps);
					}
				} // Try resolbe address
				finally
				{
					ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(pAddrBook);
				}
			} // Pointer pAddrBook
			return theAddress;
		}

		/// <summary>
		/// Initializes MAPI, throwing ApplicationException if that fails, then logs on with one set
		/// of flags and retries with another when no session comes back. From the session it opens
		/// the address book without a dialog and returns it as IAddrBook, or null when a step
		/// yields nothing; the caller releases the returned object.
		/// </summary>
		private IAddrBook GetAddrBook()
		{
			if (MAPI.MAPIInitialize(IntPtr.Zero) == 0)
			{
				IntPtr pSession = IntPtr.Zero;

				MAPI.MAPILogonEx(0, null, null, 40, out pSession);
				if (pSession == IntPtr.Zero)
					MAPI.MAPILogonEx(0, null, null, 98, out pSession);

				if (pSession != IntPtr.Zero)
				{
					try
					{
						object sessionAccess = Marshal.GetObjectForIUnknown(pSession);
						if (sessionAccess != null)
						{
							try
							{
								IMAPISession pSess = sessionAccess as IMAPISession;
								if (pSess != null)
								{
									try
									{
										IntPtr pAddrBook = IntPtr.Zero;

										// Get AddressBook 
										pSess.OpenAddressBook(0, IntPtr.Zero, MAPI.AB_NO_DIALOG, out pAddrBook);

										if (pAddrBook != IntPtr.Zero)
										{
											try
											{
												object oAddrBook = Marshal.GetObjectForIUnknown(pAddrBook);
												if (oAddrBook != null)
													return oAddrBook as IAddrBook;
											}
											finally
											{
												// The raw pointer is released once the runtime
												// wrapper holds its own reference.
												Marshal.Release(pAddrBook);
											}
										}
									}
									finally
									{
										ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(pSess);
									}
								}
							}
							finally
							{
								ObroVik.AddIns.Common.obdelixUtils.ReleaseComObject(sessionAccess);
							}
						}
					}
					finally
					{
						Marshal.Release(pSession);
					}
				} // MAPILogonEx	
			} // MAPIInitialize
			else
				throw new ApplicationException("MAPI can not be initialized.");

			return null;
		}

		/// <summary>
		/// Chooses the per-value test inside CheckCondition4Many; domain names are the one kind
		/// judged after the loop instead of value by value.
		/// </summary>
		[ComVisible(false)]
		private enum CheckConditionType
		{
			cctRecepients = 0,
			cctWords = 1,
			cctAttachmentNames = 2,
			cctSendOnBehalf = 3,
			cctRecepientsDomainName = 4,
		}
	}
}

// Stands in for Outlook's mail store: fills the in-memory Outlook with the mailbox the host starts
// with, read from mailbox.xml beside the host: the accounts, the address book (with its
// distribution lists) and the messages in the Inbox.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Microsoft.Office.Interop.Outlook;

namespace OutlookHost
{
    internal static class Mailbox
    {
        public static void Load(MemoryApplication application, string fileName)
        {
            MemoryNameSpace session = application.Session;
            XmlDocument document = new XmlDocument();
            document.Load(fileName);
            XmlElement root = document.DocumentElement;

            Dictionary<string, MemoryAccount> accounts = new Dictionary<string, MemoryAccount>();
            foreach (XmlElement account in root.SelectNodes("account"))
                accounts[account.GetAttribute("name")] = session.AddAccount(account.GetAttribute("name"), account.GetAttribute("smtp"));

            Dictionary<string, MemoryAddressEntry> entries = new Dictionary<string, MemoryAddressEntry>();
            foreach (XmlElement element in root.SelectNodes("addressBook/entry|addressBook/list"))
            {
                string smtp = element.GetAttribute("smtp");
                MemoryAddressEntry entry = new MemoryAddressEntry(element.GetAttribute("name"),
                    element.HasAttribute("type") ? element.GetAttribute("type") : "SMTP", element.GetAttribute("address"),
                    smtp.Length > 0 ? smtp : null, element.Name == "list" ? OlDisplayType.olDistList : OlDisplayType.olUser);
                foreach (XmlElement member in element.SelectNodes("member"))
                    entry.AddMember(entries[member.GetAttribute("name")]);
                session.AddressLists[1].Add(entry);
                entries[entry.Name] = entry;
            }

            foreach (XmlElement message in root.SelectNodes("inbox/message"))
                session.Inbox.Add(LoadMessage(application, accounts, message));
        }

        private static MemoryMailItem LoadMessage(MemoryApplication application, Dictionary<string, MemoryAccount> accounts, XmlElement message)
        {
            MemoryMailItem item = application.CreateMailItem();
            item.SendUsingAccount = accounts[message.GetAttribute("account")];
            item.SenderName = message.GetAttribute("from");
            item.SenderEmailAddress = message.GetAttribute("fromAddress");
            item.Subject = message.GetAttribute("subject");
            foreach (XmlElement recipient in message.SelectNodes("to|cc|bcc"))
            {
                Recipient added = item.Recipients.Add(recipient.InnerText);
                added.Type = (int)(recipient.Name == "to" ? OlMailRecipientType.olTo : recipient.Name == "cc" ? OlMailRecipientType.olCC : OlMailRecipientType.olBCC);
                added.Resolve();
            }
            foreach (XmlElement attachment in message.SelectNodes("attachment"))
                item.Attachments.Add(attachment.GetAttribute("name"), int.Parse(attachment.GetAttribute("size"), CultureInfo.InvariantCulture));
            XmlNode body = message.SelectSingleNode("body");
            if (body != null)
                item.Body = Lines(body.InnerText);
            item.ReceivedTime = DateTime.ParseExact(message.GetAttribute("received"), "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
            return item;
        }

        /// <summary>
        /// The text without the file's indentation, in Outlook's line ends.
        /// </summary>
        private static string Lines(string text)
        {
            string[] lines = text.Trim().Split('\n');
            for (int i = 0; i < lines.Length; i++)
                lines[i] = lines[i].Trim();
            return string.Join("\r\n", lines);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Office.Interop.Outlook;

namespace ObroVik.AddIns.Common.OL
{
    /// <summary>
    /// The Outlook application the add-in runs in, set up once by Initialize when the add-in
    /// starts, and helpers for its items.
    /// </summary>
    public static class obdelixOutlookUtils
    {
        /// <summary>
        /// The user property in which obdelixOutlookEvents records, on a reply, reply-all or
        /// forward, the EntryID of the message it answers.
        /// </summary>
        internal const string OriginalIDPropertyName = "ORIGINALENTRYID";

        /// <summary>
        /// The application and what the add-in reads of it.
        /// </summary>
        public class ApplicationInfo
        {
            /// <summary>
            /// The Outlook version, UnknownVersion for a major version the enum does not name.
            /// </summary>
            public OutlookVersion appVersion;

            public _Application outlookApp;

            /// <summary>
            /// The culture of Outlook's user interface language, which Outlook writes dates in.
            /// </summary>
            public CultureInfo outlookCulture;
        }

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        public static ApplicationInfo Application { get; private set; }

        /// <summary>
        /// Reads the version and the interface language of the application. The session the
        /// application is logged on to is the one of profileName.
        /// </summary>
        public static void Initialize(_Application application, string profileName)
        {
            ApplicationInfo info = new ApplicationInfo();
            info.outlookApp = application;

            // "15.0.4420.1017" gives 15.
            string version = application.Version;
            int majorVersion;
            int dot = version.IndexOf('.');
            if (int.TryParse(dot < 0 ? version : version.Substring(0, dot), out majorVersion)
                && Enum.IsDefined(typeof(OutlookVersion), majorVersion))
            {
                info.appVersion = (OutlookVersion)majorVersion;
            }
            else
            {
                info.appVersion = OutlookVersion.UnknownVersion;
            }

            info.outlookCulture = new CultureInfo(application.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI]);

            Application = info;
        }

        /// <summary>
        /// The EntryIDs of the session's Outbox folders: the Outbox of the session's default
        /// store.
        /// </summary>
        public static List<string> OutboxFoldersIDs
        {
            get
            {
                List<string> ids = new List<string>();
                NameSpace session = Application.outlookApp.Session;
                MAPIFolder outbox = null;
                try
                {
                    outbox = session.GetDefaultFolder(OlDefaultFolders.olFolderOutbox);
                    if (outbox != null)
                    {
                        ids.Add(outbox.EntryID);
                    }
                }
                finally
                {
                    obdelixUtils.ReleaseComObject(outbox);
                    obdelixUtils.ReleaseComObject(session);
                }
                return ids;
            }
        }

        /// <summary>
        /// The EntryID of the message a reply, reply-all or forward answers, as recorded on it by
        /// obdelixOutlookEvents; empty for any other message.
        /// </summary>
        public static string GetOriginalID(MailItem mail)
        {
            UserProperties properties = mail.UserProperties;
            UserProperty property = null;
            try
            {
                property = properties.Find(OriginalIDPropertyName, Type.Missing);
                return property == null ? string.Empty : Convert.ToString(property.Value);
            }
            finally
            {
                obdelixUtils.ReleaseComObject(property);
                obdelixUtils.ReleaseComObject(properties);
            }
        }
    }
}

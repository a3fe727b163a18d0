using System;
using ObroVik.MSO;
namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// Static utility class working with the current Ofiice version
    /// </summary>
    public static class obdelixOfficeUtils
    {
        // Major Office versions
        const int OFFICE_2000 = 9;
        const int OFFICE_2002 = 10;
        const int OFFICE_2003 = 11;
        const int OFFICE_2007 = 12;
        /// <summary>
        /// The numbering goes from 12 straight to 14; there is no 13.
        /// </summary>
        const int OFFICE_2010 = 14;
        const int OFFICE_2013 = 15;

        // Always point to the Office top, currently 2013 according to the Outlook major version
        const int OFFICE_LATEST_SUPPORTED_VERSION = OFFICE_2013;

        const string urlIxnenexAddInDownload = "http://www.ixnenex.example/downloads/";
        const string urlIxnenexAddInDownloadDisplayText = "www.ixnenex.example";

        /// <summary>
        /// Each "\n\r" pair breaks the line, so two pairs leave a blank line before the second
        /// sentence. {0} takes the product name and {1} its version.
        /// </summary>
        const string msgNotSupportedVersion = "Sorry, {0} version {1} does not support your Microsoft Office version." +
                                      "\n\r" +
                                      "\n\r" +
                                      "Please go to ixnenex.example website to check for updates or email to support@ixnenex.example.";

        /// <summary>
        /// The text matches msgNotSupportedVersion; only the arguments passed in differ.
        /// </summary>
        const string msgNotSupportedVersionCollection = "Sorry, {0} version {1} does not support your Microsoft Office version." +
                              "\n\r" +
                              "\n\r" +
                              "Please go to ixnenex.example website to check for updates or email to support@ixnenex.example.";

        public static string GetNotSupportedVersionMessage(string productNameShort, string productVersion)
        {
            return String.Format(msgNotSupportedVersion, productNameShort, productVersion);
        }

        public static string GetNotSupportedVersionCollectionMessage(string collectionName, string collectionVersion)
        {
            return String.Format(msgNotSupportedVersionCollection, collectionName, collectionVersion);
        }
        /// <summary>
        /// Checks if the current Office version is supported.
        /// </summary>
        /// <param name="addinModule">TAddinModule derived object</param>
        /// <returns>True if the current Office version is supported, false otherwise</returns>
        public static bool CheckSupportedOfficeVersion(OBDELIXAddinModule addinModule)
        {
            // This is only an upper bound: any lower host version, e.g. 9, passes, while 16 fails.
            return (addinModule.HostMajorVersion <= OFFICE_LATEST_SUPPORTED_VERSION);
        }

        /// <summary>
        ///  Checks if the current Office version is supported and shows a message box if not
        /// </summary>
        /// <param name="addinModule">TAddinModule derived object</param>
        /// <param name="productNameShort">Short product name</param>
        /// <param name="message">Message to show when Office version does not support</param>
        /// <param name="icon">Product icon; the message box shows the standard information icon</param>
        /// <returns>True if the current Office version is supported, false otherwise</returns>
        public static bool CheckSupportedOfficeVersion(OBDELIXAddinModule addinModule, string productNameShort, string message, System.Drawing.Icon icon = null)
        {
            bool isAvailable = CheckSupportedOfficeVersion(addinModule);
            if (!isAvailable)
            {
                // A null or empty message skips both the box and the download page, but false is
                // still returned.
                if (!String.IsNullOrEmpty(message))
                {
                    System.Windows.Forms.MessageBox.Show(message, productNameShort
                                                                , System.Windows.Forms.MessageBoxButtons.OK
                                                                , System.Windows.Forms.MessageBoxIcon.Information);

                    // MessageBox.Show blocks, so the download page opens only after the user
                    // closes the box.
                    System.Diagnostics.Process.Start(urlIxnenexAddInDownload);
                }
            }

            return isAvailable;
        }
    }
}

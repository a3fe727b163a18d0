using System;
using System.Globalization;

namespace ObroVik.MSO
{
    /// <summary>
    /// What the support mail and the older dialogs report about the host: read from the module's
    /// Outlook application.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class OBDELIXOutlookVersionInfo
    {
        public OBDELIXOutlookVersionInfo(ObroVik.AddIns.olOutgoingEmailChecker.AddinModule module)
        {
            this.currentModule = module;
        }

        public ObroVik.AddIns.olOutgoingEmailChecker.AddinModule currentModule { get; private set; }

        public int VersionMajor
        {
            get { return this.currentModule.HostMajorVersion; }
        }

        public string ProductName
        {
            get { return "Microsoft Outlook"; }
        }

        /// <summary>
        /// The host's dotted version string, e.g. "15.0.4569.1506".
        /// </summary>
        public string ProductVersion
        {
            get { return this.currentModule.OutlookApp.Version; }
        }

        public string ProductServicePack
        {
            get { return string.Empty; }
        }

        public bool Is64bit
        {
            get { return this.currentModule.HostBitness == OBDELIXHostBitness.Bitness64; }
        }

        public CultureInfo OutlookCulture
        {
            get { return new CultureInfo(this.currentModule.OutlookApp.LanguageSettings[Microsoft.Office.Core.MsoAppLanguageID.msoLanguageIDUI]); }
        }
    }
}

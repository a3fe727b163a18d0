namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// What the about and trial forms show: the product, its links and the licence object whose
    /// state they report.
    /// </summary>
    public class RegistratorInfo
    {
        public RegistratorInfo(string productName, string supportMailtoUri, string homeUrl, string buyUrl,
            string versionOrGuid, string helpFilePath, ObdelixOECHThread.OECHThreadClass appObject, object extra)
        {
            this.ProductName = productName;
            this.SupportMailtoUri = supportMailtoUri;
            this.HomeUrl = homeUrl;
            this.BuyUrl = buyUrl;
            this.VersionOrGuid = versionOrGuid;
            this.HelpFilePath = helpFilePath;
            this.AppObject = appObject;
            this.Extra = extra;
        }

        public string ProductName { get; private set; }

        /// <summary>
        /// A mailto: URI that opens a message to support.
        /// </summary>
        public string SupportMailtoUri { get; private set; }

        public string HomeUrl { get; private set; }

        public string BuyUrl { get; private set; }

        /// <summary>
        /// The product version (about form) or an identifier of the product (trial form).
        /// </summary>
        public string VersionOrGuid { get; private set; }

        public string HelpFilePath { get; private set; }

        /// <summary>
        /// The licence object; null reads as not registered, not activated and no trial days left.
        /// </summary>
        public ObdelixOECHThread.OECHThreadClass AppObject { get; private set; }

        public object Extra { get; private set; }

        /// <summary>
        /// Whether the licence object reports the product activated, read at each call.
        /// </summary>
        internal bool Activated
        {
            get { return this.AppObject != null && this.AppObject.Property4; }
        }

        /// <summary>
        /// The licence state in words, read from the licence object at each call.
        /// </summary>
        internal string LicenceStateText
        {
            get
            {
                if (this.Activated)
                {
                    return "Activated";
                }
                if (this.AppObject != null && this.AppObject.Property3)
                {
                    return "Registered, not activated";
                }
                int trialDays = this.AppObject != null ? this.AppObject.Property7 : 0;
                if (trialDays > 0)
                {
                    return string.Format("Trial version: {0} day(s) left", trialDays);
                }
                return "The trial period has ended";
            }
        }
    }
}

using System;
using System.Drawing;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// The product and licensing data behind a dialog template's About, Activate, Support and
    /// Help buttons.
    /// </summary>
    public class ObdelixThreadInfoProperties
    {
        /// <summary>
        /// The type of the licence object.
        /// </summary>
        public Type InterfaceType { get; set; }

        public string ProductVersion { get; set; }

        public string ProductName { get; set; }

        public string ProductNameShort { get; set; }

        public string ProductKeyPrefix { get; set; }

        public string ProductHomePage { get; set; }

        public string ProductBuyPage { get; set; }

        public string HelpFilename { get; set; }

        public string ProductProtKey { get; set; }

        public Icon ProductIcon { get; set; }
    }
}

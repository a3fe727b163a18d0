namespace ObroVik.AddIns.Common.OL
{
    /// <summary>
    /// Defines collection info.
    /// </summary>
    public static class CollectionInfoStd
    {
        /// <summary>
        /// Collection simple name.
        /// </summary>
        public const string CollectionName = "IxneNex Add-ins Collection";

        /// <summary>
        /// Collection full name.
        /// </summary>
        public const string CollectionNameFull = "IxneNex Add-ins Collection for Microsoft Outlook";

        /// <summary>
        /// Collection name.
        /// </summary>
        public const string ProductCollection_Name = "IxneNex Add-ins Collection for Microsoft Outlook";

        /// <summary>
        /// The product protection key.
        /// </summary>
        public const string ProtKey = "Add-in Express\\Outlook Add-ins Collection";

        /// <summary>
        /// The product key prefix.
        /// </summary>
        public const string ProductKeyPrefix = "EACL2";

        /// <summary>
        /// The product purchase page address.
        /// </summary>
        public const string ProductBuyPage = "http://www.ixnenex.example/purchase/index.php?r1=purchase&r2=excel-collection&r3=about";

        /// <summary>
        /// The product web site address.
        /// </summary>
        public const string ProductHomePage = "http://www.ixnenex.example/excel-addins-collection/index.php";

        /// <summary>
        /// The product uninstall key GUID.
        /// </summary>
        public const string ProductUninstallCode = "{AA3C0565-C5BC-4643-8108-B0AD44C39298}";

        /// <summary>
        /// The product's HTML help file name
        /// </summary>
        public const string ProductHelpFile = "help_cl.chm";
    }
}

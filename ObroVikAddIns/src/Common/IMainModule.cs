namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// The add-in module as the add-in's manager sees it.
    /// </summary>
    public interface IMainModule
    {
        /// <summary>
        /// The module's Outlook application events component.
        /// </summary>
        ObroVik.MSO.OBDELIXOutlookAppEvents GetEvents();

        /// <summary>
        /// The module itself.
        /// </summary>
        ObroVik.MSO.OBDELIXAddinModule Instance { get; }
    }
}

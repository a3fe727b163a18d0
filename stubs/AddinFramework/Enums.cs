// Stands in for the add-in framework (ObroVik.MSO): the enumerations the add-in uses.
namespace ObroVik.MSO
{
    /// <summary>
    /// The Office applications a module is written for.
    /// </summary>
    public enum OBDELIXOfficeHostApp
    {
        ohaOutlook
    }

    /// <summary>
    /// The bitness of the host process.
    /// </summary>
    public enum OBDELIXHostBitness
    {
        Bitness32,
        Bitness64
    }

    /// <summary>
    /// When the module is shut down: when Office disconnects it (osbDefault), or already on the
    /// Outlook Quit event (osbOnOutlookQuit). The host chooses it through the module's property.
    /// </summary>
    public enum OutlookShutdownBehavior
    {
        osbDefault,
        osbOnOutlookQuit
    }

    /// <summary>
    /// The ribbons a ribbon control is shown on.
    /// </summary>
    public enum OBDELIXRibbons
    {
        msrOutlookExplorer = 1
    }

    public enum OBDELIXRibbonXControlSize
    {
        Regular,
        Large
    }

    /// <summary>
    /// Values as in the Office MsoButtonStyle enumeration.
    /// </summary>
    public enum OBDELIXMsoButtonStyle
    {
        obdelixMsoButtonIcon = 1,
        obdelixMsoButtonIconAndCaption = 3
    }

    /// <summary>
    /// Values as in the Office MsoButtonState enumeration.
    /// </summary>
    public enum OBDELIXMsoButtonState
    {
        obdelixMsoButtonUp = 0,
        obdelixMsoButtonDown = -1
    }
}

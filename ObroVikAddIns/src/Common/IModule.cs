using ObroVik.MSO;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// A module of the shared ribbon tab: its key, its settings dialog and its ribbon context menu.
    /// </summary>
    public interface IModule
    {
        string AddinKey { get; }

        bool AllowSettingsButton { get; }

        void ShowAddinSettings();

        void GetRibbonContextMenu(OBDELIXRibbonContextMenu menu);
    }
}

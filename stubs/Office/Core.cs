// Stand-in for the Office core library (Microsoft.Office.Core): the command bars of an Outlook
// window, the language settings of the application and their language-id kinds (real values).
namespace Microsoft.Office.Core
{
    public enum MsoAppLanguageID
    {
        msoLanguageIDInstall = 1,
        msoLanguageIDUI = 2,
        msoLanguageIDHelp = 3,
        msoLanguageIDExeMode = 4,
        msoLanguageIDUIPrevious = 5
    }

    public interface CommandBars
    {
        void ExecuteMso(string idMso);
    }

    public interface LanguageSettings
    {
        int this[MsoAppLanguageID Id] { get; }
    }
}

// Replacement for DevExpress, written from this project's calls: the skin marker types whose
// assembly the code registers with SkinManager; they hold nothing.
namespace DevExpress.UserSkins
{
    public static class ABSkin2015
    {
    }

    public static class AblebitsSP
    {
    }

    public static class IxnenexSP
    {
    }
}

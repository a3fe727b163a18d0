// Stand-in for the OLE automation types library (stdole). The add-in only imports the namespace,
// so it holds a single type for the namespace to exist.
namespace stdole
{
    public interface IPictureDisp
    {
    }
}

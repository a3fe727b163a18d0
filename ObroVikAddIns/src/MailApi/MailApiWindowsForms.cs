// Placeholder for the namespace ObroVik.MailApi.Windows.Forms, which obdelixSkinOL.cs imports
// without using anything from it; the namespace only has to exist.
namespace ObroVik.MailApi.Windows.Forms
{
}

using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// Message boxes with the product's caption. The icon argument is the product icon; the
    /// standard message box shows the matching system icon instead.
    /// </summary>
    public static class Messages
    {
        public static DialogResult ShowWarning(Icon icon, string text, string caption)
        {
            return ShowWarning(icon, text, caption, MessageBoxButtons.OK);
        }

        public static DialogResult ShowWarning(Icon icon, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowInformation(Icon icon, string text, string caption)
        {
            return MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static DialogResult ShowQuestion(Icon icon, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons, MessageBoxIcon.Question);
        }
    }
}

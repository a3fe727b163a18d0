// Replacement for DevExpress, written from this project's calls: copies an Appearance object's
// colours and font onto the Windows Forms control that shows them.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Keeps a control's BackColor, ForeColor and Font in step with an AppearanceObject. Only the
    /// value that changed is copied, so a colour set on the control itself stays until the
    /// appearance sets that same colour; an empty colour or a null font resets the control's own.
    /// </summary>
    internal sealed class AppearanceBinding
    {
        private readonly AppearanceObject appearance;
        private readonly Control control;
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;

        private AppearanceBinding(AppearanceObject appearance, Control control)
        {
            this.appearance = appearance;
            this.control = control;
            appearance.Changed += OnAppearanceChanged;
        }

        public static void Bind(AppearanceObject appearance, Control control)
        {
            new AppearanceBinding(appearance, control);
        }

        private void OnAppearanceChanged(object sender, EventArgs e)
        {
            if (appearance.BackColor != backColor)
            {
                backColor = appearance.BackColor;
                if (backColor.IsEmpty)
                    control.ResetBackColor();
                else
                    control.BackColor = backColor;
            }
            if (appearance.ForeColor != foreColor)
            {
                foreColor = appearance.ForeColor;
                if (foreColor.IsEmpty)
                    control.ResetForeColor();
                else
                    control.ForeColor = foreColor;
            }
            if (!Equals(appearance.Font, font))
            {
                font = appearance.Font;
                if (font == null)
                    control.ResetFont();
                else
                    control.Font = font;
            }
        }
    }
}

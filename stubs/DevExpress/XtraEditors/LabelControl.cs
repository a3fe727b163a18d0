// Replacement for DevExpress, written from this project's calls: LabelControl, a Windows Forms
// label that sizes itself to its text unless its appearance asks for word wrap.
using System;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    public class LabelControl : System.Windows.Forms.Label
    {
        private WordWrap wordWrap;

        public LabelControl()
        {
            AutoSize = true;
            AppearanceBinding.Bind(Appearance, this);
            Appearance.Changed += OnAppearanceChanged;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>A wrapped label keeps its size and breaks its text into lines; any other sizes itself to its text.</summary>
        private void OnAppearanceChanged(object sender, EventArgs e)
        {
            if (Appearance.TextOptions.WordWrap == wordWrap)
                return;
            wordWrap = Appearance.TextOptions.WordWrap;
            AutoSize = wordWrap != WordWrap.Wrap;
        }
    }
}

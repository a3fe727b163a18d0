// Replacement for DevExpress, written from this project's calls: look-and-feel settings. Skins are
// names only here; setting one is stored and reported, nothing is drawn differently.
using System;

namespace DevExpress.LookAndFeel
{
    public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

    public class UserLookAndFeel
    {
        [ThreadStatic]
        private static UserLookAndFeel defaultLookAndFeel;

        private string skinName = "DevExpress Style";
        private LookAndFeelStyle style = LookAndFeelStyle.Skin;

        /// <summary>The default look-and-feel of the calling thread.</summary>
        public static UserLookAndFeel Default
        {
            get { return defaultLookAndFeel ?? (defaultLookAndFeel = new UserLookAndFeel()); }
        }

        public event EventHandler StyleChanged;

        public string SkinName
        {
            get { return skinName; }
            set { if (skinName != value) { skinName = value; OnStyleChanged(); } }
        }

        public LookAndFeelStyle Style
        {
            get { return style; }
            set { if (style != value) { style = value; OnStyleChanged(); } }
        }

        public bool UseDefaultLookAndFeel { get; set; } = true;

        public void Assign(UserLookAndFeel source)
        {
            if (source == null)
                return;
            skinName = source.skinName;
            style = source.style;
            UseDefaultLookAndFeel = source.UseDefaultLookAndFeel;
            OnStyleChanged();
        }

        protected virtual void OnStyleChanged()
        {
            StyleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

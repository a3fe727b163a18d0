using System.Drawing;
using ObroVik.AddIns.Styles;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// The library's own images and skins for each DPI.
    /// </summary>
    public static class DPISprites
    {
        private static SpriteSet warning;

        /// <summary>
        /// The warning sign, 32 pixels at 96 DPI. The art is not in the repository, so each size
        /// is a blank placeholder.
        /// </summary>
        public static SpriteSet Warning
        {
            get
            {
                if (warning == null)
                {
                    warning = new SpriteSet();
                    warning.Sprite100 = new Bitmap(32, 32);
                    warning.Sprite125 = new Bitmap(40, 40);
                    warning.Sprite150 = new Bitmap(48, 48);
                    warning.Sprite200 = new Bitmap(64, 64);
                }
                return warning;
            }
        }

        /// <summary>
        /// The tree-list skin for the scale nearest to the DPI (100%, 125%, 150% or 200%), as
        /// SpriteSet.GetImage picks its sprite.
        /// </summary>
        public static string GetSkinName(int dpi)
        {
            if (dpi <= 108)
            {
                return "Blue_buttons";
            }
            if (dpi <= 132)
            {
                return "Blue_buttons_125";
            }
            if (dpi <= 168)
            {
                return "Blue_buttons_150";
            }
            return "Blue_buttons_200";
        }
    }
}

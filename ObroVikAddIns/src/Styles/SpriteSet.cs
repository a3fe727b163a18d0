using System;
using System.Drawing;

namespace ObroVik.AddIns.Styles
{
    /// <summary>
    /// One image drawn at four scales: 100% (96 DPI), 125% (120 DPI), 150% (144 DPI) and
    /// 200% (192 DPI).
    /// </summary>
    public class SpriteSet
    {
        public Bitmap Sprite100 { get; set; }

        public Bitmap Sprite125 { get; set; }

        public Bitmap Sprite150 { get; set; }

        public Bitmap Sprite200 { get; set; }

        /// <summary>
        /// Returns the sprite whose DPI is nearest to the given one; a tie goes to the smaller.
        /// Example: 110 DPI gives Sprite125, 168 DPI gives Sprite150.
        /// </summary>
        public Image GetImage(int dpi)
        {
            int[] dpis = { 96, 120, 144, 192 };
            Bitmap[] sprites = { this.Sprite100, this.Sprite125, this.Sprite150, this.Sprite200 };
            int nearest = 0;
            for (int i = 1; i < dpis.Length; i++)
            {
                if (Math.Abs(dpis[i] - dpi) < Math.Abs(dpis[nearest] - dpi))
                {
                    nearest = i;
                }
            }
            return sprites[nearest];
        }
    }
}

using System.Collections.Generic;
using System.Drawing;

namespace ObroVik.AddIns.Common
{
    /// <summary>
    /// Fonts scaled to a DPI, made once per font and DPI and then shared.
    /// </summary>
    public static class CachedFonts
    {
        private static readonly Dictionary<KeyValuePair<Font, int>, Font> fonts = new Dictionary<KeyValuePair<Font, int>, Font>();

        /// <summary>
        /// The given font, designed for 96 DPI, scaled to the given DPI. Example: 9 pt at 144 DPI
        /// gives 13.5 pt. The font returned is shared, so callers must not dispose it.
        /// </summary>
        public static Font GetFont(Font baseFont, int dpi)
        {
            KeyValuePair<Font, int> key = new KeyValuePair<Font, int>(baseFont, dpi);
            lock (fonts)
            {
                Font font;
                if (!fonts.TryGetValue(key, out font))
                {
                    font = new Font(baseFont.FontFamily, baseFont.Size * dpi / 96f, baseFont.Style, baseFont.Unit);
                    fonts.Add(key, font);
                }
                return font;
            }
        }
    }
}

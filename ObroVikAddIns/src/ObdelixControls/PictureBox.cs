using System.ComponentModel;
using ObroVik.AddIns.Styles;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// A Windows Forms picture box that, given an ImageSprite, shows the sprite for the DPI of its
    /// form instead of Image.
    /// </summary>
    public class PictureBox : System.Windows.Forms.PictureBox
    {
        private SpriteSet imageSprite;
        private int dpi;

        [DefaultValue(null)]
        public SpriteSet ImageSprite
        {
            get { return this.imageSprite; }
            set
            {
                this.imageSprite = value;
                this.updateImage();
            }
        }

        /// <summary>
        /// Shows the sprite for <paramref name="newDPI"/> (ControlDPIExtensions.ResetDPI).
        /// </summary>
        internal void SetDPI(int newDPI)
        {
            this.dpi = newDPI;
            this.updateImage();
        }

        private void updateImage()
        {
            if (this.imageSprite != null)
            {
                this.Image = this.imageSprite.GetImage(this.dpi != 0 ? this.dpi : this.GetDPI());
            }
        }
    }
}

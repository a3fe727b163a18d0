// Replacement for DevExpress, written from this project's calls: SimpleButton, a Windows Forms
// button with an appearance, a look-and-feel (stored only), an image placement and a tool tip.
using System.Drawing;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>Where a button draws its image.</summary>
    public enum ImageLocation { Default, MiddleCenter }

    public class SimpleButton : System.Windows.Forms.Button
    {
        private readonly System.Windows.Forms.ToolTip toolTip = new System.Windows.Forms.ToolTip();
        private string toolTipText;
        private ImageLocation imageLocation;

        public SimpleButton()
        {
            AppearanceBinding.Bind(Appearance, this);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>MiddleCenter centres the image (ImageAlign); Default leaves the button's own alignment.</summary>
        public ImageLocation ImageLocation
        {
            get { return imageLocation; }
            set
            {
                imageLocation = value;
                if (value == ImageLocation.MiddleCenter)
                    ImageAlign = ContentAlignment.MiddleCenter;
            }
        }

        public string ToolTip
        {
            get { return toolTipText; }
            set { toolTipText = value; toolTip.SetToolTip(this, value); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                toolTip.Dispose();
            base.Dispose(disposing);
        }
    }
}

using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// The role of a label's text. The designers give each label its own font and colour, so the
    /// role is recorded and not drawn differently.
    /// </summary>
    public enum LabelType
    {
        Normal,
        HeadingMedium,
        Highlight,
        Hyperlink
    }

    /// <summary>
    /// A Windows Forms label with a role (LabelType) and an AutoSizeMode: with AutoSize on,
    /// GrowOnly never lets the label shrink, GrowAndShrink fits it to its text.
    /// </summary>
    public class Label : System.Windows.Forms.Label
    {
        private LabelType labelType = LabelType.Normal;
        private AutoSizeMode autoSizeMode = AutoSizeMode.GrowAndShrink;

        [DefaultValue(LabelType.Normal)]
        public LabelType LabelType
        {
            get { return this.labelType; }
            set { this.labelType = value; }
        }

        [DefaultValue(AutoSizeMode.GrowAndShrink)]
        public AutoSizeMode AutoSizeMode
        {
            get { return this.autoSizeMode; }
            set { this.autoSizeMode = value; }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            if (this.autoSizeMode == AutoSizeMode.GrowOnly)
            {
                size = new Size(System.Math.Max(size.Width, this.Width), System.Math.Max(size.Height, this.Height));
            }
            return size;
        }
    }
}

// Replacement for DevExpress, written from this project's calls: the layout of a MemoEdit, read from
// the text box's real size, font and text.
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class MemoEditViewInfo
    {
        private readonly MemoEdit owner;

        internal MemoEditViewInfo(MemoEdit owner)
        {
            this.owner = owner;
        }

        /// <summary>The area inside the border.</summary>
        public Rectangle ClientRect
        {
            get { return new Rectangle(Point.Empty, owner.ClientSize); }
        }

        /// <summary>The area the text is laid out in: the client area less a shown vertical scroll bar.</summary>
        public Rectangle MaskBoxRect
        {
            get
            {
                Rectangle rect = ClientRect;
                if (VerticalScrollBarShown)
                    rect.Width = System.Math.Max(0, rect.Width - SystemInformation.VerticalScrollBarWidth);
                return rect;
            }
        }

        /// <summary>Turns a client rectangle into the editor's outer bounds.</summary>
        public MemoEditBorderPainter BorderPainter
        {
            get { return new MemoEditBorderPainter(owner.Size - owner.ClientSize); }
        }

        /// <summary>The height the editor's whole text needs when wrapped at <paramref name="width"/> pixels.</summary>
        public int CalcHeight(GraphicsCache cache, int width)
        {
            string text = owner.Text.Length == 0 ? " " : owner.Text;
            if (text.EndsWith("\n"))
                text += " ";
            Size size = TextRenderer.MeasureText(cache.Graphics, text, owner.Font, new Size(System.Math.Max(1, width), int.MaxValue),
                TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl | TextFormatFlags.NoPrefix);
            return System.Math.Max(size.Height, owner.Font.Height);
        }

        /// <summary>
        /// True when a vertical scroll bar is set and the client size still includes it (some
        /// Windows Forms implementations keep the scroll bar inside the client area).
        /// </summary>
        private bool VerticalScrollBarShown
        {
            get
            {
                bool vertical = owner.ScrollBars == ScrollBars.Vertical || owner.ScrollBars == ScrollBars.Both;
                int border = owner.Width - owner.ClientSize.Width;
                return vertical && border < SystemInformation.VerticalScrollBarWidth;
            }
        }
    }

    /// <summary>The border of a MemoEdit, as the difference between its outer size and its client size.</summary>
    public class MemoEditBorderPainter
    {
        private readonly Size border;

        internal MemoEditBorderPainter(Size border)
        {
            this.border = border;
        }

        public Rectangle CalcBoundsByClientRectangle(ObjectInfoArgs args)
        {
            Rectangle client = args.Bounds;
            return new Rectangle(client.X - border.Width / 2, client.Y - border.Height / 2,
                client.Width + border.Width, client.Height + border.Height);
        }
    }
}

using System;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.Templates
{
    internal static class ButtonBarLayout
    {
        /// <summary>
        /// Places <paramref name="bar"/> at <paramref name="left"/>, as wide as its shown controls
        /// in one row but no wider than <paramref name="maxWidth"/> (it then wraps into rows), as
        /// high as its content and centred in <paramref name="barHeight"/>. <paramref name="shown"/>
        /// holds the flags of bar.Controls in order: Visible reads false until the form shows.
        /// </summary>
        internal static void Place(FlowLayoutPanel bar, bool[] shown, int left, int maxWidth, int barHeight)
        {
            int rowWidth = 0;
            for (int i = 0; i < shown.Length; i++)
            {
                if (shown[i])
                {
                    rowWidth += bar.Controls[i].Width + bar.Controls[i].Margin.Horizontal;
                }
            }
            int width = Math.Max(0, Math.Min(rowWidth, maxWidth));
            // Laid out at full height first, so that the rows it wraps into can be measured.
            bar.Bounds = new Rectangle(left, 0, width, barHeight);
            int contentHeight = 0;
            for (int i = 0; i < shown.Length; i++)
            {
                if (shown[i])
                {
                    contentHeight = Math.Max(contentHeight, bar.Controls[i].Bottom + bar.Controls[i].Margin.Bottom);
                }
            }
            bar.SetBounds(left, (barHeight - contentHeight) / 2, width, contentHeight);
        }
    }
}

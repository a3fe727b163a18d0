// Replacement for DevExpress, written from this project's calls: ProgressBarControl and
// MarqueeProgressBarControl, Windows Forms progress bars whose settings live in Properties.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            Properties = new RepositoryItemProgressBar(this);
        }

        public RepositoryItemProgressBar Properties { get; }

        /// <summary>The bar's value, kept between Minimum and Maximum.</summary>
        public int Position
        {
            get { return Value; }
            set { Value = Math.Min(Maximum, Math.Max(Minimum, value)); }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Properties.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A progress bar that runs a marquee while it is shown.</summary>
    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl()
        {
            Style = ProgressBarStyle.Marquee;
        }

        public RepositoryItemMarqueeProgressBar Properties { get; } = new RepositoryItemMarqueeProgressBar();

        public object EditValue { get; set; }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Properties.Dispose();
            base.Dispose(disposing);
        }
    }
}

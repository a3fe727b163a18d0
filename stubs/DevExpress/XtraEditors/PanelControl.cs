// Replacement for DevExpress, written from this project's calls: PanelControl, a Windows Forms
// panel with an appearance, a look-and-feel (stored only), a BorderStyles border and a Scroll event
// of XtraScrollEventHandler.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public delegate void XtraScrollEventHandler(object sender, XtraScrollEventArgs e);

    public class XtraScrollEventArgs : ScrollEventArgs
    {
        public XtraScrollEventArgs(ScrollEventArgs e)
            : base(e.Type, e.OldValue, e.NewValue, e.ScrollOrientation)
        {
        }
    }

    public class PanelControl : System.Windows.Forms.Panel, ISupportInitialize
    {
        private BorderStyles borderStyle = BorderStyles.Default;
        private int scrollBarSmallChange;

        public PanelControl()
        {
            base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            AppearanceBinding.Bind(Appearance, this);
        }

        /// <summary>Raised when the panel scrolls (the panel scrolls only when AutoScroll is on).</summary>
        public new event XtraScrollEventHandler Scroll;

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        /// <summary>NoBorder draws none, Style3D a sunken border, any other a single line.</summary>
        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                switch (value)
                {
                    case BorderStyles.NoBorder:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        break;
                    case BorderStyles.Style3D:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                        break;
                    default:
                        base.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        break;
                }
            }
        }

        /// <summary>The small scroll step of both scroll bars.</summary>
        public int ScrollBarSmallChange
        {
            get { return scrollBarSmallChange; }
            set
            {
                scrollBarSmallChange = value;
                VerticalScroll.SmallChange = value;
                HorizontalScroll.SmallChange = value;
            }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);
            Scroll?.Invoke(this, new XtraScrollEventArgs(se));
        }
    }
}

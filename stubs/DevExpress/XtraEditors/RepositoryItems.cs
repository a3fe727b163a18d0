// Replacement for DevExpress, written from this project's calls: the Properties objects of the
// memo, text, progress bar and radio group editors. Each maps its settings onto the Windows Forms
// control that owns it; look-and-feel and ShowTitle are stored only.
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Properties of a MemoEdit: its appearance, border, read-only state and scroll bars are the text box's own.</summary>
    public class RepositoryItemMemoEdit : RepositoryItem
    {
        private readonly TextBox owner;
        private BorderStyles borderStyle = BorderStyles.Default;

        internal RepositoryItemMemoEdit(TextBox owner)
        {
            this.owner = owner;
            AppearanceBinding.Bind(Appearance, owner);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>NoBorder draws none, Simple and Flat a single line, any other the sunken text-box border.</summary>
        public BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                switch (value)
                {
                    case BorderStyles.NoBorder:
                        owner.BorderStyle = System.Windows.Forms.BorderStyle.None;
                        break;
                    case BorderStyles.Simple:
                    case BorderStyles.Flat:
                        owner.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                        break;
                    default:
                        owner.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                        break;
                }
            }
        }

        public bool ReadOnly
        {
            get { return owner.ReadOnly; }
            set { owner.ReadOnly = value; }
        }

        public ScrollBars ScrollBars
        {
            get { return owner.ScrollBars; }
            set { owner.ScrollBars = value; }
        }
    }

    /// <summary>Properties of a TextEdit.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    /// <summary>Properties of a ProgressBarControl: Maximum is the progress bar's own.</summary>
    public class RepositoryItemProgressBar : RepositoryItem
    {
        private readonly ProgressBar owner;

        internal RepositoryItemProgressBar(ProgressBar owner)
        {
            this.owner = owner;
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public int Maximum
        {
            get { return owner.Maximum; }
            set { owner.Maximum = value; }
        }

        public bool ShowTitle { get; set; }
    }

    /// <summary>Properties of a MarqueeProgressBarControl.</summary>
    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
    }

    /// <summary>Properties of a RadioGroup: its appearance colours and font are the group's own.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        internal RepositoryItemRadioGroup(Control owner)
        {
            AppearanceBinding.Bind(Appearance, owner);
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}

// Stands in for the add-in framework (ObroVik.MSO): the command bar components (the explorer's main
// menu and toolbars of Outlook 2007 and older). A host reads their controls and shows them; a click
// on a button goes through PerformClick.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.MSO
{
    /// <summary>
    /// What the explorer's main menu and command bars have in common.
    /// </summary>
    public abstract class OBDELIXCommandBar : Component
    {
        protected OBDELIXCommandBar(IContainer container)
        {
            container.Add(this);
            this.Controls = new OBDELIXControlCollection<OBDELIXCommandBarControl>();
        }

        public string CommandBarName { get; set; }

        public string CommandBarTag { get; set; }

        public bool Temporary { get; set; }

        public int UpdateCounter { get; set; }

        /// <summary>
        /// False: not shown when the host has a ribbon.
        /// </summary>
        public bool UseForRibbon { get; set; }

        public OBDELIXControlCollection<OBDELIXCommandBarControl> Controls { get; private set; }
    }

    public class OBDELIXOlExplorerMainMenu : OBDELIXCommandBar
    {
        public OBDELIXOlExplorerMainMenu(IContainer container)
            : base(container)
        {
        }
    }

    public class OBDELIXOlExplorerCommandBar : OBDELIXCommandBar
    {
        public OBDELIXOlExplorerCommandBar(IContainer container)
            : base(container)
        {
        }
    }

    /// <summary>
    /// What the controls on a command bar or popup have in common.
    /// </summary>
    public abstract class OBDELIXCommandBarControl : Component
    {
        protected OBDELIXCommandBarControl(IContainer container)
        {
            container.Add(this);
            this.Enabled = true;
        }

        public string Caption { get; set; }

        public string ControlTag { get; set; }

        public string Tag { get; set; }

        public int Id { get; set; }

        public bool BeginGroup { get; set; }

        public bool Temporary { get; set; }

        public int UpdateCounter { get; set; }

        public bool Enabled { get; set; }
    }

    public class OBDELIXCommandBarPopup : OBDELIXCommandBarControl
    {
        public OBDELIXCommandBarPopup(IContainer container)
            : base(container)
        {
            this.Controls = new OBDELIXControlCollection<OBDELIXCommandBarControl>();
        }

        public OBDELIXControlCollection<OBDELIXCommandBarControl> Controls { get; private set; }
    }

    public class OBDELIXCommandBarButton : OBDELIXCommandBarControl
    {
        public OBDELIXCommandBarButton(IContainer container)
            : base(container)
        {
            this.Image = -1;
        }

        /// <summary>
        /// Index into ImageList, -1 for none.
        /// </summary>
        public int Image { get; set; }

        public ImageList ImageList { get; set; }

        public Color ImageTransparentColor { get; set; }

        public OBDELIXMsoButtonStyle Style { get; set; }

        /// <summary>
        /// Changed only by the add-in; a click leaves it as it is.
        /// </summary>
        public OBDELIXMsoButtonState State { get; set; }

        public event OBDELIXClick_EventHandler Click;

        /// <summary>
        /// A click by the user: nothing if the button is disabled; otherwise Click is raised and
        /// State is left as it was.
        /// </summary>
        public void PerformClick()
        {
            if (!this.Enabled)
                return;
            OBDELIXClick_EventHandler handler = this.Click;
            if (handler != null)
                OBDELIXAddinModule.Guard(null, delegate { handler(this); });
        }
    }
}

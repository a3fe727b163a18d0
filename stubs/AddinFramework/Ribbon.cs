// Stands in for the add-in framework (ObroVik.MSO): the ribbon components. A host reads a tab's
// groups and their controls and shows them; a click on a button goes through PerformClick.
using System.ComponentModel;
using System.Drawing;

namespace ObroVik.MSO
{
    /// <summary>
    /// The control passed to a ribbon action handler.
    /// </summary>
    public interface IRibbonControl
    {
        string Id { get; }

        string Tag { get; }
    }

    /// <summary>
    /// What the ribbon controls inside a group have in common.
    /// </summary>
    public abstract class OBDELIXRibbonControl : Component
    {
        protected OBDELIXRibbonControl(IContainer container)
        {
            container.Add(this);
        }

        public string Id { get; set; }

        public OBDELIXRibbons Ribbons { get; set; }
    }

    public class OBDELIXRibbonTab : OBDELIXRibbonControl
    {
        public OBDELIXRibbonTab(IContainer container)
            : base(container)
        {
            this.Controls = new OBDELIXControlCollection<OBDELIXRibbonGroup>();
        }

        public string Caption { get; set; }

        public bool Shared { get; set; }

        /// <summary>
        /// The tab's groups.
        /// </summary>
        public OBDELIXControlCollection<OBDELIXRibbonGroup> Controls { get; private set; }
    }

    public class OBDELIXRibbonGroup : OBDELIXRibbonControl
    {
        public OBDELIXRibbonGroup(IContainer container)
            : base(container)
        {
            this.Controls = new OBDELIXControlCollection<OBDELIXRibbonControl>();
        }

        public string Caption { get; set; }

        public bool Shared { get; set; }

        public Color ImageTransparentColor { get; set; }

        public Icon Glyph { get; set; }

        /// <summary>
        /// The group's buttons and separators.
        /// </summary>
        public OBDELIXControlCollection<OBDELIXRibbonControl> Controls { get; private set; }
    }

    public class OBDELIXRibbonButton : OBDELIXRibbonControl, IRibbonControl
    {
        public OBDELIXRibbonButton(IContainer container)
            : base(container)
        {
            this.Enabled = true;
        }

        public string Caption { get; set; }

        public string ScreenTip { get; set; }

        public string SuperTip { get; set; }

        public string Description { get; set; }

        public Color ImageTransparentColor { get; set; }

        public Icon Glyph { get; set; }

        public OBDELIXRibbonXControlSize Size { get; set; }

        public bool Enabled { get; set; }

        public bool ToggleButton { get; set; }

        public bool Pressed { get; set; }

        /// <summary>
        /// pressed is the toggle state after the click (false for a plain button).
        /// </summary>
        public event OBDELIXRibbonOnAction_EventHandler OnClick;

        /// <summary>
        /// No tag is given to the add-in's ribbon controls.
        /// </summary>
        string IRibbonControl.Tag
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// A click by the user: nothing if the button is disabled; a toggle button flips Pressed
        /// first; then OnClick is raised with this button as the control.
        /// </summary>
        public void PerformClick()
        {
            if (!this.Enabled)
                return;
            if (this.ToggleButton)
                this.Pressed = !this.Pressed;
            OBDELIXRibbonOnAction_EventHandler handler = this.OnClick;
            if (handler != null)
                OBDELIXAddinModule.Guard(null, delegate { handler(this, this, this.Pressed); });
        }
    }

    public class OBDELIXRibbonSeparator : OBDELIXRibbonControl
    {
        public OBDELIXRibbonSeparator(IContainer container)
            : base(container)
        {
        }

        public string Tag2 { get; set; }
    }

    public class OBDELIXRibbonContextMenu : Component
    {
        public OBDELIXRibbonContextMenu(IContainer container)
        {
            container.Add(this);
        }
    }
}

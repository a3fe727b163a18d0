// Replacement for DevExpress, written from this project's calls: BarManager (the component that
// owns a form's bars and items), Bar, BarAndDockingController and the dock controls. The settings
// are stored; no bar is drawn.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;

namespace DevExpress.XtraBars
{
    public enum BarCanDockStyle { All, Standalone }

    public enum BarDockStyle { None, Standalone }

    /// <summary>The items of a BarManager, also found by name.</summary>
    public class BarItemCollection : List<BarItem>
    {
        /// <summary>The item with this Name, or null.</summary>
        public BarItem this[string name]
        {
            get { return Find(item => item.Name == name); }
        }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager()
        {
        }

        public BarManager(IContainer container)
        {
            container.Add(this);
        }

        public bool AllowCustomization { get; set; }

        public bool AllowMoveBarOnToolbar { get; set; }

        public bool AllowQuickCustomization { get; set; }

        public List<Bar> Bars { get; } = new List<Bar>();

        public BarAndDockingController Controller { get; set; }

        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        public Control Form { get; set; }

        public ImageCollection Images { get; set; }

        public BarItemCollection Items { get; } = new BarItemCollection();

        public int MaxItemId { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }

        public bool DrawDragBorder { get; set; }

        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }

        public BarCanDockStyle CanDockStyle { get; set; }

        public int DockCol { get; set; }

        public int DockRow { get; set; }

        public BarDockStyle DockStyle { get; set; }

        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();

        public BarOptions OptionsBar { get; } = new BarOptions();

        public StandaloneBarDockControl StandaloneBarDockControl { get; set; }

        public string Text { get; set; }
    }

    public class BarAndDockingController : Component, ISupportInitialize
    {
        public BarAndDockingController()
        {
        }

        public BarAndDockingController(IContainer container)
        {
            container.Add(this);
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        public string PaintStyleName { get; set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>The strip along a form edge where bars dock.</summary>
    public class BarDockControl : Control
    {
    }

    /// <summary>A dock strip placed anywhere in a container, for a bar docked Standalone.</summary>
    public class StandaloneBarDockControl : BarDockControl
    {
    }
}

// Replacement for DevExpress, written from this project's calls: the appearance object that
// controls expose as Appearance (colours, font, text options). Shared by the editors and the tree list.
using System;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum WordWrap { Default, Wrap, NoWrap }

    public class TextOptions
    {
        private WordWrap wordWrap;

        /// <summary>Raised when a text option changes; the owning AppearanceObject passes it on as Changed.</summary>
        internal event EventHandler Changed;

        public WordWrap WordWrap
        {
            get { return wordWrap; }
            set { wordWrap = value; Changed?.Invoke(this, EventArgs.Empty); }
        }
    }

    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
    }

    public class AppearanceObject
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private Font font;

        public AppearanceObject()
        {
            TextOptions.Changed += delegate { OnChanged(); };
        }

        /// <summary>Raised when a colour, the font or a text option changes, so an owner control can repaint or copy it.</summary>
        public event EventHandler Changed;

        public AppearanceOptions Options { get; } = new AppearanceOptions();
        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Options.UseBackColor = !value.IsEmpty; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; Options.UseForeColor = !value.IsEmpty; OnChanged(); }
        }

        public Font Font
        {
            get { return font; }
            set { font = value; Options.UseFont = value != null; OnChanged(); }
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}

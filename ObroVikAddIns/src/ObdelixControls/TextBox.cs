using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// How a TextBox shows that its text is wrong.
    /// </summary>
    public enum TextBoxErrorMode
    {
        None,
        HighlightBackground
    }

    /// <summary>
    /// A text box in a framed user control: the inner Windows Forms text box holds the text, and
    /// the frame adds a grey placeholder, an error highlight and a numbers-only mode. Text,
    /// TextChanged, Enter, Focus and SelectAll act on the inner box.
    /// </summary>
    public class TextBox : UserControl
    {
        private static readonly Color borderColor = Color.FromArgb(171, 171, 171);
        private static readonly Color errorBackColor = Color.FromArgb(255, 226, 226);

        // Created before the base constructor runs, which may already read Text.
        private readonly System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
        private readonly System.Windows.Forms.Label placeholderLabel = new System.Windows.Forms.Label();
        private bool allowOnlyNumbers;
        private bool autoResetErrorMode = true;
        private TextBoxErrorMode errorMode = TextBoxErrorMode.None;
        private string nullValue;
        private bool useDefaultStyle = true;

        public TextBox()
        {
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.textBox.BorderStyle = BorderStyle.None;
            this.textBox.TextChanged += new EventHandler(this.onInnerTextChanged);
            this.textBox.KeyPress += new KeyPressEventHandler(this.onInnerKeyPress);
            this.textBox.GotFocus += new EventHandler(this.onInnerFocusChanged);
            this.textBox.LostFocus += new EventHandler(this.onInnerFocusChanged);
            this.placeholderLabel.ForeColor = SystemColors.GrayText;
            this.placeholderLabel.Visible = false;
            this.placeholderLabel.Click += new EventHandler(this.onPlaceholderClick);
            this.Controls.Add(this.placeholderLabel);
            this.Controls.Add(this.textBox);
            this.Padding = new Padding(4, 3, 4, 3);
            this.BackColor = SystemColors.Window;
        }

        /// <summary>
        /// True refuses every character that is not a digit, typed or pasted.
        /// </summary>
        [DefaultValue(false)]
        public bool AllowOnlyNumbers
        {
            get { return this.allowOnlyNumbers; }
            set
            {
                this.allowOnlyNumbers = value;
                if (value)
                {
                    this.removeNonDigits();
                }
            }
        }

        /// <summary>
        /// True puts ErrorMode back to None as soon as the text changes.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoResetErrorMode
        {
            get { return this.autoResetErrorMode; }
            set { this.autoResetErrorMode = value; }
        }

        /// <summary>
        /// HighlightBackground colours the background to show the text is wrong.
        /// </summary>
        [DefaultValue(TextBoxErrorMode.None)]
        public TextBoxErrorMode ErrorMode
        {
            get { return this.errorMode; }
            set
            {
                this.errorMode = value;
                this.updateColors();
            }
        }

        /// <summary>
        /// Grey text shown while the box is empty and does not have the focus.
        /// </summary>
        [DefaultValue(null)]
        public string Placeholder
        {
            get { return this.placeholderLabel.Text.Length == 0 ? null : this.placeholderLabel.Text; }
            set
            {
                this.placeholderLabel.Text = value;
                this.updatePlaceholder();
            }
        }

        /// <summary>
        /// The text shown when Text is set to null.
        /// </summary>
        [DefaultValue(null)]
        public string NullValue
        {
            get { return this.nullValue; }
            set { this.nullValue = value; }
        }

        /// <summary>
        /// Kept for the designers that set it: this box has no side buttons to show or hide.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowButtonsOnlyFocused { get; set; }

        /// <summary>
        /// True draws the thin grey frame; false leaves the box without one.
        /// </summary>
        [DefaultValue(true)]
        public bool UseDefaultStyle
        {
            get { return this.useDefaultStyle; }
            set
            {
                this.useDefaultStyle = value;
                this.Invalidate();
            }
        }

        [DefaultValue(32767)]
        public int MaxLength
        {
            get { return this.textBox.MaxLength; }
            set { this.textBox.MaxLength = value; }
        }

        [DefaultValue(false)]
        public bool Multiline
        {
            get { return this.textBox.Multiline; }
            set
            {
                this.textBox.Multiline = value;
                this.PerformLayout();
            }
        }

        [DefaultValue('\0')]
        public char PasswordChar
        {
            get { return this.textBox.PasswordChar; }
            set { this.textBox.PasswordChar = value; }
        }

        [DefaultValue(false)]
        public bool ReadOnly
        {
            get { return this.textBox.ReadOnly; }
            set
            {
                this.textBox.ReadOnly = value;
                this.updateColors();
            }
        }

        [DefaultValue(true)]
        public bool ShortcutsEnabled
        {
            get { return this.textBox.ShortcutsEnabled; }
            set { this.textBox.ShortcutsEnabled = value; }
        }

        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override string Text
        {
            get { return this.textBox.Text; }
            set { this.textBox.Text = value ?? this.nullValue ?? string.Empty; }
        }

        public void SelectAll()
        {
            this.textBox.SelectAll();
        }

        public new bool Focus()
        {
            return this.textBox.Focus();
        }

        /// <summary>
        /// The windows of the inner controls exist now; the placeholder is put in front again.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            this.updatePlaceholder();
        }

        protected override Size DefaultSize
        {
            get { return new Size(100, 24); }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.textBox.Focus();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            this.updateColors();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            this.PerformLayout();
        }

        /// <summary>
        /// A single-line box is centred in the frame at its own height; a multiline one fills it.
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            Rectangle area = this.DisplayRectangle;
            if (this.textBox.Multiline)
            {
                this.textBox.Bounds = area;
            }
            else
            {
                int height = this.textBox.PreferredHeight;
                this.textBox.Bounds = new Rectangle(area.X, area.Y + (area.Height - height) / 2, area.Width, height);
            }
            // The placeholder spans the whole frame: a label shorter than its line shows nothing.
            this.placeholderLabel.Bounds = area;
            this.placeholderLabel.TextAlign = this.textBox.Multiline ? ContentAlignment.TopLeft : ContentAlignment.MiddleLeft;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.useDefaultStyle)
            {
                using (Pen pen = new Pen(this.textBox.Focused ? SystemColors.Highlight : borderColor))
                {
                    e.Graphics.DrawRectangle(pen, 0, 0, this.Width - 1, this.Height - 1);
                }
            }
        }

        private void onInnerTextChanged(object sender, EventArgs e)
        {
            if (this.allowOnlyNumbers && this.removeNonDigits())
            {
                // Removing the refused characters raises this event again, with the final text.
                return;
            }
            if (this.autoResetErrorMode && this.errorMode != TextBoxErrorMode.None)
            {
                this.ErrorMode = TextBoxErrorMode.None;
            }
            this.updatePlaceholder();
            this.OnTextChanged(e);
        }

        private void onInnerKeyPress(object sender, KeyPressEventArgs e)
        {
            if (this.allowOnlyNumbers && !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        private void onInnerFocusChanged(object sender, EventArgs e)
        {
            this.updatePlaceholder();
            this.Invalidate();
        }

        private void onPlaceholderClick(object sender, EventArgs e)
        {
            this.textBox.Focus();
        }

        /// <summary>
        /// Drops every character that is not a digit (text pasted or set in code); returns whether
        /// any was dropped.
        /// </summary>
        private bool removeNonDigits()
        {
            string text = this.textBox.Text;
            System.Text.StringBuilder digits = new System.Text.StringBuilder(text.Length);
            foreach (char c in text)
            {
                if (char.IsDigit(c))
                {
                    digits.Append(c);
                }
            }
            if (digits.Length == text.Length)
            {
                return false;
            }
            int caret = Math.Min(this.textBox.SelectionStart, digits.Length);
            this.textBox.Text = digits.ToString();
            this.textBox.SelectionStart = caret;
            return true;
        }

        private void updatePlaceholder()
        {
            this.placeholderLabel.Visible = this.placeholderLabel.Text.Length > 0
                && this.textBox.Text.Length == 0 && !this.textBox.Focused;
            if (this.placeholderLabel.Visible)
            {
                this.placeholderLabel.BringToFront();
            }
        }

        private void updateColors()
        {
            Color back;
            if (this.errorMode == TextBoxErrorMode.HighlightBackground)
            {
                back = errorBackColor;
            }
            else if (!this.Enabled || this.textBox.ReadOnly)
            {
                back = SystemColors.Control;
            }
            else
            {
                back = SystemColors.Window;
            }
            this.BackColor = back;
            this.textBox.BackColor = back;
            this.placeholderLabel.BackColor = back;
        }
    }
}

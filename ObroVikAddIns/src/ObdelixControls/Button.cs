/*
 * Draws a Windows Forms button in one of several looks, shows images picked per DPI and enabled
 * state, and paints a drop-down arrow and a badge over the base drawing. The ButtonType and
 * DisableTableStyle setters, the constructor and each enabled change run applyStyle, which sets
 * FlatStyle and the colours. The image setters, SetDPI and each enabled change run updateImage,
 * which alone writes base.Image. The badge and arrow setters only invalidate, so OnPaint draws
 * them afresh. The dpi field stays zero until SetDPI is called, and until then every image choice
 * asks GetDPI.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.AddIns.Styles;

namespace ObroVik.AddIns.ObdelixControls
{
    /// <summary>
    /// The look of a Button: Prominent is the main action of a dialog (filled), Standard a plain
    /// framed button, Secondary a lighter one, Regular a borderless tool button and Normal the
    /// system button.
    /// </summary>
    public enum ButtonType
    {
        /// <summary>
        /// Regular is the zero value of the enum, yet the field and the designer default are
        /// Standard.
        /// </summary>
        Regular,
        Secondary,
        Standard,
        Prominent,
        Normal
    }

    /// <summary>
    /// A Windows Forms button with a look (ButtonType), images per DPI and state, a badge and an
    /// optional drop-down arrow.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        /// <summary>
        /// Prominent's background while enabled; applyStyle runs again on each enabled change and
        /// switches to the lighter colour below while disabled.
        /// </summary>
        private static readonly Color prominentColor = Color.FromArgb(0, 114, 198);
        private static readonly Color disabledProminentColor = Color.FromArgb(153, 199, 232);

        /// <summary>
        /// Starts at Standard to match the DefaultValue attribute, so the designer writes the
        /// property only when it differs.
        /// </summary>
        private ButtonType buttonType = ButtonType.Standard;
        private bool disableTableStyle;
        /// <summary>
        /// The images as set; base.Image holds the one actually shown, which updateImage chooses
        /// from these and the sprites.
        /// </summary>
        private Image image;
        private Image disabledImage;
        private SpriteSet imageSprite;
        private SpriteSet disabledImageSprite;
        /// <summary>
        /// OnPaint draws a badge only for values of 0 or more, so 0 shows a circle with "0" and
        /// every negative value shows nothing.
        /// </summary>
        private int badge = -1;
        private Image badgeImage;
        private Image disabledBadgeImage;
        private Padding badgePaddings;
        private bool withArrow;
        /// <summary>
        /// Zero means no DPI was pushed yet; updateImage then falls back to GetDPI.
        /// </summary>
        private int dpi;

        public Button()
        {
            // Gives a new button the Standard flat look before any property is set.
            this.applyStyle();
        }

        [DefaultValue(ButtonType.Standard)]
        public ButtonType ButtonType
        {
            get { return this.buttonType; }
            set
            {
                this.buttonType = value;
                // The style is applied again on every set, even when the value is unchanged.
                this.applyStyle();
            }
        }

        /// <summary>
        /// True keeps the system button look whatever the ButtonType.
        /// </summary>
        [DefaultValue(false)]
        public bool DisableTableStyle
        {
            get { return this.disableTableStyle; }
            set
            {
                this.disableTableStyle = value;
                this.applyStyle();
            }
        }

        /// <summary>
        /// The image shown while enabled when there is no ImageSprite.
        /// </summary>
        public new Image Image
        {
            get { return this.image; }
            set
            {
                // The new Image hides the base one; updateImage decides whether this image or a
                // sprite reaches base.Image.
                this.image = value;
                this.updateImage();
            }
        }

        /// <summary>
        /// The image shown while disabled when there is no DisabledImageSprite; without either,
        /// the enabled image is shown greyed.
        /// </summary>
        [DefaultValue(null)]
        public Image DisabledImage
        {
            get { return this.disabledImage; }
            set
            {
                this.disabledImage = value;
                this.updateImage();
            }
        }

        /// <summary>
        /// The enabled image, drawn at the DPI of the button's form.
        /// </summary>
        [DefaultValue(null)]
        public SpriteSet ImageSprite
        {
            get { return this.imageSprite; }
            set
            {
                this.imageSprite = value;
                this.updateImage();
            }
        }

        [DefaultValue(null)]
        public SpriteSet DisabledImageSprite
        {
            get { return this.disabledImageSprite; }
            set
            {
                this.disabledImageSprite = value;
                this.updateImage();
            }
        }

        /// <summary>
        /// A number shown in a circle at the top right corner; -1 shows no badge. A BadgeImage,
        /// when set, is shown in place of the circle.
        /// </summary>
        [DefaultValue(-1)]
        public int Badge
        {
            get { return this.badge; }
            set
            {
                this.badge = value;
                this.Invalidate();
            }
        }

        [DefaultValue(null)]
        public Image BadgeImage
        {
            get { return this.badgeImage; }
            set
            {
                this.badgeImage = value;
                this.Invalidate();
            }
        }

        [DefaultValue(null)]
        public Image DisabledBadgeImage
        {
            get { return this.disabledBadgeImage; }
            set
            {
                this.disabledBadgeImage = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// The badge's distance from the top (Top) and right (Right) edges.
        /// </summary>
        public Padding BadgePaddings
        {
            get { return this.badgePaddings; }
            set
            {
                this.badgePaddings = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// True draws a drop-down arrow at the right edge.
        /// </summary>
        [DefaultValue(false)]
        public bool WithArrow
        {
            get { return this.withArrow; }
            set
            {
                this.withArrow = value;
                this.Invalidate();
            }
        }

        public void SetTooltip(string text)
        {
            Utils.SetTooltip(this, text);
        }

        /// <summary>
        /// Draws the sprites for <paramref name="newDPI"/> (ControlDPIExtensions.ResetDPI).
        /// </summary>
        internal void SetDPI(int newDPI)
        {
            // Stored before updateImage so that the sprite is read at this DPI instead of the one
            // GetDPI finds.
            this.dpi = newDPI;
            this.updateImage();
        }

        protected override void OnEnabledChanged(System.EventArgs e)
        {
            base.OnEnabledChanged(e);
            // Both run because Prominent's background and the shown image depend on Enabled.
            this.applyStyle();
            this.updateImage();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base drawing comes first, so the arrow and badge are painted over the text and
            // image.
            base.OnPaint(e);
            if (this.withArrow)
            {
                // Example: a client area of 100 by 24 with no right padding gives x = 88 and y =
                // 10, a triangle from 88 to 95 wide with its tip at (91, 14).
                int x = this.ClientSize.Width - this.Padding.Right - 12;
                int y = this.ClientSize.Height / 2 - 2;
                Point[] arrow = { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) };
                using (Brush brush = new SolidBrush(this.Enabled ? this.ForeColor : SystemColors.GrayText))
                {
                    e.Graphics.FillPolygon(brush, arrow);
                }
            }
            if (this.badge >= 0)
            {
                this.paintBadge(e.Graphics);
            }
        }

        private void paintBadge(Graphics graphics)
        {
            // While disabled, the badge image is used when no disabled badge image is set.
            Image shownImage = this.Enabled ? this.badgeImage : (this.disabledBadgeImage ?? this.badgeImage);
            if (shownImage != null)
            {
                // Drawn at the image's own pixel size, with its right edge BadgePaddings.Right
                // from the client edge.
                graphics.DrawImage(shownImage, this.ClientSize.Width - this.badgePaddings.Right - shownImage.Width,
                    this.badgePaddings.Top, shownImage.Width, shownImage.Height);
                return;
            }
            // Formatted with the current culture.
            string text = this.badge.ToString();
            using (Font font = new Font(this.Font.FontFamily, this.Font.Size * 0.75f, FontStyle.Bold))
            {
                Size textSize = TextRenderer.MeasureText(graphics, text, font, Size.Empty, TextFormatFlags.NoPadding);
                // The circle fits the longer side of the text plus 2: text of 8 by 11 pixels gives
                // 13, two digits of 15 by 11 give 17.
                int diameter = System.Math.Max(textSize.Width, textSize.Height) + 2;
                Rectangle circle = new Rectangle(this.ClientSize.Width - this.badgePaddings.Right - diameter,
                    this.badgePaddings.Top, diameter, diameter);
                using (Brush brush = new SolidBrush(this.Enabled ? Color.FromArgb(210, 40, 40) : SystemColors.GrayText))
                {
                    graphics.FillEllipse(brush, circle);
                }
                TextRenderer.DrawText(graphics, text, font, circle, Color.White,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }

        private void updateImage()
        {
            // Example: before SetDPI on a form that GetDPI reports at 144, the sprite images for
            // 144 are used.
            int shownDPI = this.dpi != 0 ? this.dpi : this.GetDPI();
            // A sprite takes precedence over the plain image of the same state.
            Image enabledImage = this.imageSprite != null ? this.imageSprite.GetImage(shownDPI) : this.image;
            Image shownDisabledImage = this.disabledImageSprite != null ? this.disabledImageSprite.GetImage(shownDPI) : this.disabledImage;
            // A disabled button shows the enabled image when neither a disabled sprite nor a
            // disabled image is set.
            base.Image = (!this.Enabled && shownDisabledImage != null) ? shownDisabledImage : enabledImage;
        }

        private void applyStyle()
        {
            // ResetBackColor and UseVisualStyleBackColor undo the colours a flat look may have
            // set, so switching from Prominent back to Normal restores the system button.
            if (this.disableTableStyle || this.buttonType == ButtonType.Normal)
            {
                this.FlatStyle = FlatStyle.Standard;
                this.ResetBackColor();
                this.UseVisualStyleBackColor = true;
                this.resetProminentForeColor();
                return;
            }
            // BorderSize goes back to 1 on each call because Regular sets it to 0 and a later type
            // would otherwise keep no border.
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 1;
            switch (this.buttonType)
            {
                case ButtonType.Prominent:
                    // The border takes the background colour, so a Prominent button shows no
                    // separate frame.
                    this.BackColor = this.Enabled ? prominentColor : disabledProminentColor;
                    this.ForeColor = Color.White;
                    this.FlatAppearance.BorderColor = this.BackColor;
                    this.FlatAppearance.MouseOverBackColor = Color.FromArgb(0, 96, 170);
                    break;
                case ButtonType.Secondary:
                    this.BackColor = Color.FromArgb(230, 230, 230);
                    this.resetProminentForeColor();
                    this.FlatAppearance.BorderColor = Color.FromArgb(230, 230, 230);
                    this.FlatAppearance.MouseOverBackColor = Color.FromArgb(215, 215, 215);
                    break;
                case ButtonType.Regular:
                    this.BackColor = Color.Transparent;
                    this.resetProminentForeColor();
                    this.FlatAppearance.BorderSize = 0;
                    this.FlatAppearance.MouseOverBackColor = Color.FromArgb(220, 220, 220);
                    break;
                // Covers Standard; Normal has already returned above.
                default:
                    this.BackColor = Color.White;
                    this.resetProminentForeColor();
                    this.FlatAppearance.BorderColor = Color.FromArgb(171, 171, 171);
                    this.FlatAppearance.MouseOverBackColor = Color.FromArgb(235, 235, 235);
                    break;
            }
        }

        /// <summary>
        /// Undoes the white text of Prominent and leaves any other text colour as it was set.
        /// </summary>
        private void resetProminentForeColor()
        {
            // Any white text is taken as Prominent's, so a white ForeColor on a button of another
            // type is reset as well on each applyStyle.
            if (this.ForeColor == Color.White)
            {
                this.ResetForeColor();
            }
        }
    }
}

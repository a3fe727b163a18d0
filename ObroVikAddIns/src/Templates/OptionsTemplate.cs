/*
 * Builds a dialog frame as a user control: a content panel filling the space above a 58-pixel bar
 * that holds OK, Cancel and a flow panel with a logo and four links. The logo and links stay
 * hidden until their Show* flags are set. The bar's Layout handler puts Cancel and OK at the
 * right, then passes the flags, in the flow panel's child order, to ButtonBarLayout.Place for the
 * left side. The link and logo handlers read ThreadInfoProperties, which should be set before the
 * dialog is shown. It supplies the logo image, help file, home page and support subject, plus the
 * type from which a new licence object is built each time the about or trial form opens.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.AddIns.Common;

namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// The frame of a dialog: InnerPanel holds the dialog's content; BottomPanel is the bar below
    /// it, with OK and Cancel on the right (DialogResult OK and Cancel) and, on the left, the
    /// product logo and the Help, About, Support and Activate links where shown. Help raises
    /// ObdelixHelpClick (or, without a handler, opens ThreadInfoProperties.HelpFilename), About
    /// shows the about form, Support opens a support message, Activate shows the trial form and the
    /// logo opens the product page; nothing here activates a licence.
    /// </summary>
    [Designer(typeof(OptionsDesigner))]
    public class OptionsTemplate : UserControl
    {
        public delegate void ClickEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Margin in pixels from the bar's right edge to the rightmost button; the flow panel
        /// starts 3 pixels less than this from the left.
        /// </summary>
        private const int barPadding = 12;
        /// <summary>
        /// Gap between Cancel and OK, and between OK and the end of the flow panel.
        /// </summary>
        private const int buttonSpacing = 8;

        public ObroVik.AddIns.ObdelixControls.Button buttonOK;
        public ObroVik.AddIns.ObdelixControls.Button buttonCancel;
        private Panel innerPanel;
        private Panel bottomPanel;
        private FlowLayoutPanel barButtons;
        private System.Windows.Forms.LinkLabel linkHelp;
        private System.Windows.Forms.LinkLabel linkAbout;
        private System.Windows.Forms.LinkLabel linkSupport;
        private System.Windows.Forms.LinkLabel linkActivate;
        private ObroVik.AddIns.ObdelixControls.PictureBox pictureLogo;
        /// <summary>
        /// These flags mirror the visibility of the links and the logo. The layout handler reads
        /// them instead of Visible, because a child's Visible also depends on whether its parent is
        /// on screen.
        /// </summary>
        private bool showHelpButton;
        private bool showAboutButton;
        private bool showSupportButton;
        private bool showActivateButton;
        private bool showLogoButton;
        /// <summary>
        /// These are the only flags that start true, matching their DefaultValue attributes.
        /// </summary>
        private bool showBarMenu = true;
        private bool showCancelButton = true;
        private bool showOptionsButton;
        private bool showNoticeButton;
        /// <summary>
        /// Only the Activate link's text reads this value.
        /// </summary>
        private int trialDays;
        private ObdelixThreadInfoProperties threadInfoProperties;

        /// <summary>
        /// Each Obdelix event is raised with the template as sender, and only when it has a
        /// subscriber.
        /// </summary>
        public event ClickEventHandler ObdelixOkClick;

        public event ClickEventHandler ObdelixCancelClick;

        public event ClickEventHandler ObdelixHelpClick;

        public OptionsTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The panel for the dialog's content (designer name "Panel").
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel InnerPanel
        {
            get { return this.innerPanel; }
        }

        /// <summary>
        /// The button bar (designer name "BPanel").
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel BottomPanel
        {
            get { return this.bottomPanel; }
        }

        /// <summary>
        /// buttonOK and buttonCancel under the names some dialogs use.
        /// </summary>
        [Browsable(false)]
        public ObroVik.AddIns.ObdelixControls.Button ButtonOK
        {
            get { return this.buttonOK; }
        }

        [Browsable(false)]
        public ObroVik.AddIns.ObdelixControls.Button ButtonCancel
        {
            get { return this.buttonCancel; }
        }

        [DefaultValue(true)]
        public bool EnableOkButton
        {
            get { return this.buttonOK.Enabled; }
            set { this.buttonOK.Enabled = value; }
        }

        public string TextOkButton
        {
            get { return this.buttonOK.Text; }
            set { this.buttonOK.Text = value; }
        }

        [DefaultValue(true)]
        public bool ShowCancelButton
        {
            get { return this.showCancelButton; }
            set
            {
                this.showCancelButton = value;
                this.buttonCancel.Visible = value;
                // Re-runs the bar layout, so OK moves into Cancel's place or back again.
                this.bottomPanel.PerformLayout();
            }
        }

        [DefaultValue(false)]
        public bool ShowHelpButton
        {
            get { return this.showHelpButton; }
            set
            {
                this.showHelpButton = value;
                this.linkHelp.Visible = value;
            }
        }

        [DefaultValue(false)]
        public bool ShowAboutButton
        {
            get { return this.showAboutButton; }
            set
            {
                this.showAboutButton = value;
                this.linkAbout.Visible = value;
            }
        }

        [DefaultValue(false)]
        public bool ShowSupportButton
        {
            get { return this.showSupportButton; }
            set
            {
                this.showSupportButton = value;
                this.linkSupport.Visible = value;
            }
        }

        /// <summary>
        /// Shows the Activate button, which reads the days left of the trial (TrialDays).
        /// </summary>
        [DefaultValue(false)]
        public bool ShowActivateButton
        {
            get { return this.showActivateButton; }
            set
            {
                this.showActivateButton = value;
                this.linkActivate.Visible = value;
            }
        }

        [DefaultValue(false)]
        public bool ShowLogoButton
        {
            get { return this.showLogoButton; }
            set
            {
                this.showLogoButton = value;
                this.pictureLogo.Visible = value;
            }
        }

        /// <summary>
        /// Draws the line that sets the button bar off from the content.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowBarMenu
        {
            get { return this.showBarMenu; }
            set
            {
                this.showBarMenu = value;
                this.bottomPanel.Invalidate();
            }
        }

        /// <summary>
        /// Kept for the designers that set it: no dialog of the add-in shows an options button on
        /// its frame.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowOptionsButton
        {
            get { return this.showOptionsButton; }
            set { this.showOptionsButton = value; }
        }

        /// <summary>
        /// Kept for the designers that set it: no dialog of the add-in shows a notice on its frame.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowNoticeButton
        {
            get { return this.showNoticeButton; }
            set { this.showNoticeButton = value; }
        }

        /// <summary>
        /// The product data behind the About, Support, Activate, Help and logo buttons.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ObdelixThreadInfoProperties ThreadInfoProperties
        {
            get { return this.threadInfoProperties; }
            set
            {
                this.threadInfoProperties = value;
                // ToBitmap turns the product icon into a bitmap for the picture box. A null value
                // or a null icon clears the logo.
                this.pictureLogo.Image = (value != null && value.ProductIcon != null) ? value.ProductIcon.ToBitmap() : null;
            }
        }

        /// <summary>
        /// The days left of the trial, shown on the Activate button.
        /// </summary>
        [DefaultValue(0)]
        public int TrialDays
        {
            get { return this.trialDays; }
            set
            {
                this.trialDays = value;
                // Example: 14 gives "Activate (14 days left)", while 0 or a negative count gives
                // plain "Activate". The link auto-sizes, so a longer text widens the row that
                // Place measures.
                this.linkActivate.Text = value > 0 ? string.Format("Activate ({0} days left)", value) : "Activate";
            }
        }

        /// <summary>
        /// innerPanel is added before bottomPanel because docking runs in reverse z-order, so the
        /// 58-pixel bar claims the bottom strip before the Fill panel takes the rest. The bar gets
        /// a Layout handler to place its buttons and a Paint handler for its top line.
        /// </summary>
        private void InitializeComponent()
        {
            this.innerPanel = new Panel();
            this.bottomPanel = new Panel();
            this.barButtons = new FlowLayoutPanel();
            this.buttonOK = new ObroVik.AddIns.ObdelixControls.Button();
            this.buttonCancel = new ObroVik.AddIns.ObdelixControls.Button();
            this.linkHelp = new System.Windows.Forms.LinkLabel();
            this.linkAbout = new System.Windows.Forms.LinkLabel();
            this.linkSupport = new System.Windows.Forms.LinkLabel();
            this.linkActivate = new System.Windows.Forms.LinkLabel();
            this.pictureLogo = new ObroVik.AddIns.ObdelixControls.PictureBox();
            this.bottomPanel.SuspendLayout();
            this.barButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // innerPanel
            // 
            this.innerPanel.Dock = DockStyle.Fill;
            this.innerPanel.Name = "Panel";
            this.innerPanel.TabIndex = 0;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.barButtons);
            this.bottomPanel.Controls.Add(this.buttonOK);
            this.bottomPanel.Controls.Add(this.buttonCancel);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Height = 58;
            this.bottomPanel.Name = "BPanel";
            this.bottomPanel.TabIndex = 1;
            this.bottomPanel.Layout += new LayoutEventHandler(this.onBottomPanel_Layout);
            this.bottomPanel.Paint += new PaintEventHandler(this.onBottomPanel_Paint);
            // 
            // barButtons
            // 
            this.barButtons.Controls.Add(this.pictureLogo);
            this.barButtons.Controls.Add(this.linkHelp);
            this.barButtons.Controls.Add(this.linkAbout);
            this.barButtons.Controls.Add(this.linkSupport);
            this.barButtons.Controls.Add(this.linkActivate);
            this.barButtons.Name = "barButtons";
            this.barButtons.TabIndex = 2;
            // 
            // pictureLogo
            // 
            this.pictureLogo.Cursor = Cursors.Hand;
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new Size(24, 24);
            this.pictureLogo.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureLogo.Visible = false;
            this.pictureLogo.Click += new EventHandler(this.onPictureLogo_Click);
            // 
            // linkHelp, linkAbout, linkSupport, linkActivate
            // 
            this.initBarLink(this.linkHelp, "linkHelp", "Help", this.onLinkHelp_LinkClicked);
            this.initBarLink(this.linkAbout, "linkAbout", "About", this.onLinkAbout_LinkClicked);
            this.initBarLink(this.linkSupport, "linkSupport", "Support", this.onLinkSupport_LinkClicked);
            this.initBarLink(this.linkActivate, "linkActivate", "Activate", this.onLinkActivate_LinkClicked);
            // 
            // buttonOK
            // 
            this.buttonOK.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Prominent;
            this.buttonOK.DialogResult = DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(96, 28);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new EventHandler(this.onButtonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.ButtonType = ObroVik.AddIns.ObdelixControls.ButtonType.Standard;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(96, 28);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new EventHandler(this.onButtonCancel_Click);
            // 
            // OptionsTemplate
            // 
            this.Controls.Add(this.innerPanel);
            this.Controls.Add(this.bottomPanel);
            this.Name = "OptionsTemplate";
            this.Size = new Size(400, 250);
            this.barButtons.ResumeLayout(false);
            this.barButtons.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private void initBarLink(System.Windows.Forms.LinkLabel link, string name, string text, LinkLabelLinkClickedEventHandler click)
        {
            link.AutoSize = true;
            link.LinkBehavior = LinkBehavior.HoverUnderline;
            // The margin counts in Place's sums: 3 + 6 = 9 pixels per shown link in the row width,
            // and 4 pixels below each link in the content height.
            link.Margin = new Padding(3, 4, 6, 4);
            link.Name = name;
            link.Text = text;
            // The link starts hidden, matching the false default of its Show* property.
            link.Visible = false;
            link.LinkClicked += click;
        }

        /// <summary>
        /// OK and Cancel keep their sizes and sit at the right of the bar, centred in its height,
        /// OK left of Cancel (or in its place while Cancel is hidden); the logo and links sit at the
        /// left.
        /// </summary>
        private void onBottomPanel_Layout(object sender, LayoutEventArgs e)
        {
            // Example: with a client area of 400 by 58, right starts at 388. Cancel goes to (292,
            // 15), right becomes 292 - 8 = 284, and OK goes to (188, 15).
            int right = this.bottomPanel.ClientSize.Width - barPadding;
            if (this.showCancelButton)
            {
                this.buttonCancel.Location = new Point(right - this.buttonCancel.Width,
                    (this.bottomPanel.ClientSize.Height - this.buttonCancel.Height) / 2);
                right = this.buttonCancel.Left - buttonSpacing;
            }
            // With Cancel hidden, right is still 388, so OK takes Cancel's spot at x = 292.
            this.buttonOK.Location = new Point(right - this.buttonOK.Width,
                (this.bottomPanel.ClientSize.Height - this.buttonOK.Height) / 2);
            // The order must match barButtons.Controls: logo, Help, About, Support, Activate.
            bool[] shown = { this.showLogoButton, this.showHelpButton, this.showAboutButton, this.showSupportButton, this.showActivateButton };
            // The left edge is 9. The right limit is one spacing and one padding short of OK: 188
            // - 8 - 12 = 168 pixels at most in the example, or 272 with Cancel hidden.
            ButtonBarLayout.Place(this.barButtons, shown, barPadding - 3, this.buttonOK.Left - buttonSpacing - barPadding,
                this.bottomPanel.ClientSize.Height);
        }

        private void onBottomPanel_Paint(object sender, PaintEventArgs e)
        {
            if (this.showBarMenu)
            {
                // Draws a 1-pixel light grey line along the bar's top edge. A new pen is made and
                // disposed on every paint.
                using (Pen pen = new Pen(Color.FromArgb(218, 218, 218)))
                {
                    e.Graphics.DrawLine(pen, 0, 0, this.bottomPanel.Width, 0);
                }
            }
        }

        private void onButtonOK_Click(object sender, EventArgs e)
        {
            if (this.ObdelixOkClick != null)
            {
                this.ObdelixOkClick(this, e);
            }
        }

        private void onButtonCancel_Click(object sender, EventArgs e)
        {
            if (this.ObdelixCancelClick != null)
            {
                this.ObdelixCancelClick(this, e);
            }
        }

        /// <summary>
        /// A subscriber replaces the default action. Without one, HelpFilename goes to
        /// Process.Start; with neither, the click does nothing.
        /// </summary>
        private void onLinkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.ObdelixHelpClick != null)
            {
                this.ObdelixHelpClick(this, e);
            }
            else if (this.threadInfoProperties != null && !string.IsNullOrEmpty(this.threadInfoProperties.HelpFilename))
            {
                Process.Start(this.threadInfoProperties.HelpFilename);
            }
        }

        private void onLinkAbout_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The form is disposed once its modal loop ends. Its owner is the form hosting the
            // template, looked up at click time.
            using (aboutForm form = new aboutForm(this.createRegistratorInfo(), this))
            {
                form.ShowDialog(this.FindForm());
            }
        }

        private void onLinkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start with a mailto URI opens a new message in the system's mail handler.
            Process.Start(this.supportMailtoUri());
        }

        /// <summary>
        /// Shows the licence state and the way to buy; the trial form's result unlocks nothing.
        /// </summary>
        private void onLinkActivate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The trial form is built from the same RegistratorInfo as the about form, and it is
            // disposed when it closes.
            using (trialForm form = new trialForm(this.createRegistratorInfo()))
            {
                form.ShowDialog(this.FindForm());
            }
        }

        private void onPictureLogo_Click(object sender, EventArgs e)
        {
            // Does nothing when the properties are missing or have no home page.
            if (this.threadInfoProperties != null && !string.IsNullOrEmpty(this.threadInfoProperties.ProductHomePage))
            {
                Process.Start(this.threadInfoProperties.ProductHomePage);
            }
        }

        private string supportMailtoUri()
        {
            // The URI has no recipient, only an escaped subject of product name and version: name
            // "X" with version "1.0" gives mailto:?subject=X%201.0. This expects
            // ThreadInfoProperties to be set.
            return "mailto:?subject=" + Uri.EscapeDataString(this.threadInfoProperties.ProductName + " " + this.threadInfoProperties.ProductVersion);
        }

        /// <summary>
        /// The licence object is made from ThreadInfoProperties.InterfaceType, so the forms read the
        /// state the licence reports now.
        /// </summary>
        private RegistratorInfo createRegistratorInfo()
        {
            // Expects ThreadInfoProperties to be set. Each call builds a new licence object.
            ObdelixThreadInfoProperties properties = this.threadInfoProperties;
            // The as cast leaves licence null when the created instance is not an OECHThreadClass.
            // A null InterfaceType also gives null, without creating anything.
            ObdelixOECHThread.OECHThreadClass licence = properties.InterfaceType != null
                ? Activator.CreateInstance(properties.InterfaceType) as ObdelixOECHThread.OECHThreadClass
                : null;
            // The support URI is rebuilt here, so the forms get the same subject the Support link
            // uses.
            return new RegistratorInfo(properties.ProductName, this.supportMailtoUri(), properties.ProductHomePage,
                properties.ProductBuyPage, properties.ProductVersion, properties.HelpFilename, licence, null);
        }
    }
}

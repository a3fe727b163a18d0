/*
 * Builds a user control that frames dialog content: a Fill panel for the content above a 44-pixel
 * bar docked at the bottom, which holds About, Help, Support and Activate in a flow panel plus OK
 * and Cancel. Each button click is passed on through its own Obdelix*Click event, with the
 * template as sender. The bar's Layout handler places Cancel and OK at the right, then hands the
 * flow panel and the Show*Button flags to ButtonBarLayout.Place, which sizes it in the space left
 * of OK. The layout reads the stored flags rather than the buttons' Visible.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;

namespace ObroVik.AddIns.Templates
{
    /// <summary>
    /// The older dialog frame: InnerPanel holds the content; the bar below it has About, Help,
    /// Support and Activate on the left (each raises its Obdelix*Click event) and OK and Cancel
    /// (btnOk, btnCancel) on the right.
    /// </summary>
    public class DialogTemplate : UserControl
    {
        public delegate void ClickEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Gap in pixels between the bar's right edge and Cancel, and between Cancel and OK. The
        /// flow panel starts 3 pixels less than this from the left and stops two gaps short of OK.
        /// </summary>
        private const int barPadding = 8;

        public SimpleButton btnOk;
        public SimpleButton btnCancel;
        private PanelControl innerPanel;
        private PanelControl bottomPanel;
        private FlowLayoutPanel barButtons;
        private SimpleButton btnAbout;
        private SimpleButton btnHelp;
        private SimpleButton btnSupport;
        private SimpleButton btnActivate;
        /// <summary>
        /// Always shows a button and any other value hides it. The layout handler reads these flags
        /// instead of Visible, because a child's Visible also depends on whether its parent is on
        /// screen.
        /// </summary>
        private BarItemVisibility showActivateButton = BarItemVisibility.Always;
        private BarItemVisibility showHelpButton = BarItemVisibility.Always;
        private BarItemVisibility showOptionsButton = BarItemVisibility.Always;
        private BarItemVisibility showSupportButton = BarItemVisibility.Always;

        public event ClickEventHandler ObdelixOkClick;

        public event ClickEventHandler ObdelixAboutClick;

        public event ClickEventHandler ObdelixHelpClick;

        public event ClickEventHandler ObdelixSupportClick;

        public event ClickEventHandler ObdelixActivateClick;

        public DialogTemplate()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The panel for the dialog's content (designer name "Panel").
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public PanelControl InnerPanel
        {
            get { return this.innerPanel; }
        }

        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();

        [DefaultValue(true)]
        public bool EnableOkButton
        {
            get { return this.btnOk.Enabled; }
            set { this.btnOk.Enabled = value; }
        }

        public string TextOkButton
        {
            get { return this.btnOk.Text; }
            set { this.btnOk.Text = value; }
        }

        [DefaultValue(BarItemVisibility.Always)]
        public BarItemVisibility ShowActivateButton
        {
            get { return this.showActivateButton; }
            set
            {
                this.showActivateButton = value;
                this.btnActivate.Visible = value == BarItemVisibility.Always;
            }
        }

        [DefaultValue(BarItemVisibility.Always)]
        public BarItemVisibility ShowHelpButton
        {
            get { return this.showHelpButton; }
            set
            {
                this.showHelpButton = value;
                this.btnHelp.Visible = value == BarItemVisibility.Always;
            }
        }

        /// <summary>
        /// Kept for the designer that sets it: this frame has no options button.
        /// </summary>
        [DefaultValue(BarItemVisibility.Always)]
        public BarItemVisibility ShowOptionsButton
        {
            get { return this.showOptionsButton; }
            set { this.showOptionsButton = value; }
        }

        [DefaultValue(BarItemVisibility.Always)]
        public BarItemVisibility ShowSupportButton
        {
            get { return this.showSupportButton; }
            set
            {
                this.showSupportButton = value;
                this.btnSupport.Visible = value == BarItemVisibility.Always;
            }
        }

        /// <summary>
        /// Controls are configured under suspended layout. innerPanel is added before bottomPanel
        /// because docking runs in reverse z-order: the bottom bar takes its 44-pixel strip first
        /// and the Fill panel gets the rest. WrapContents false keeps the four buttons in one row
        /// even when Place narrows the flow panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.innerPanel = new PanelControl();
            this.bottomPanel = new PanelControl();
            this.barButtons = new FlowLayoutPanel();
            this.btnAbout = new SimpleButton();
            this.btnHelp = new SimpleButton();
            this.btnSupport = new SimpleButton();
            this.btnActivate = new SimpleButton();
            this.btnOk = new SimpleButton();
            this.btnCancel = new SimpleButton();
            this.bottomPanel.SuspendLayout();
            this.barButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // innerPanel
            // 
            this.innerPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.innerPanel.Dock = DockStyle.Fill;
            this.innerPanel.Name = "Panel";
            this.innerPanel.TabIndex = 0;
            // 
            // bottomPanel
            // 
            this.bottomPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.bottomPanel.Controls.Add(this.barButtons);
            this.bottomPanel.Controls.Add(this.btnOk);
            this.bottomPanel.Controls.Add(this.btnCancel);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Height = 44;
            this.bottomPanel.Name = "BPanel";
            this.bottomPanel.TabIndex = 1;
            this.bottomPanel.Layout += new LayoutEventHandler(this.onBottomPanel_Layout);
            // 
            // barButtons
            // 
            this.barButtons.Controls.Add(this.btnAbout);
            this.barButtons.Controls.Add(this.btnHelp);
            this.barButtons.Controls.Add(this.btnSupport);
            this.barButtons.Controls.Add(this.btnActivate);
            this.barButtons.Name = "barButtons";
            this.barButtons.TabIndex = 2;
            this.barButtons.WrapContents = false;
            // 
            // btnAbout, btnHelp, btnSupport, btnActivate
            // 
            this.initBarButton(this.btnAbout, "btnAbout", "About", this.onBtnAbout_Click);
            this.initBarButton(this.btnHelp, "btnHelp", "Help", this.onBtnHelp_Click);
            this.initBarButton(this.btnSupport, "btnSupport", "Support", this.onBtnSupport_Click);
            this.initBarButton(this.btnActivate, "btnActivate", "Activate", this.onBtnActivate_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(88, 26);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new EventHandler(this.onBtnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(88, 26);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            // 
            // DialogTemplate
            // 
            this.Controls.Add(this.innerPanel);
            this.Controls.Add(this.bottomPanel);
            this.Name = "DialogTemplate";
            this.Size = new Size(400, 250);
            this.barButtons.ResumeLayout(false);
            this.barButtons.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.ResumeLayout(false);
        }

        private void initBarButton(SimpleButton button, string name, string text, EventHandler click)
        {
            // AutoSize lets each button's width follow its text; Place sums those widths to size
            // the bar.
            button.AutoSize = true;
            button.Name = name;
            button.Text = text;
            button.Click += click;
        }

        /// <summary>
        /// OK and Cancel sit at the right of the bar, the other buttons at the left.
        /// </summary>
        private void onBottomPanel_Layout(object sender, LayoutEventArgs e)
        {
            // Example: with a client area of 400 by 44, Cancel goes to x = 400 - 8 - 88 = 304, y =
            // (44 - 26) / 2 = 9, and OK goes to x = 304 - 8 - 88 = 208.
            int height = this.bottomPanel.ClientSize.Height;
            this.btnCancel.Location = new Point(this.bottomPanel.ClientSize.Width - barPadding - this.btnCancel.Width,
                (height - this.btnCancel.Height) / 2);
            this.btnOk.Location = new Point(this.btnCancel.Left - barPadding - this.btnOk.Width,
                (height - this.btnOk.Height) / 2);
            // The order must match barButtons.Controls (About, Help, Support, Activate). About has
            // no flag and always counts as shown.
            bool[] shown = { true, this.showHelpButton == BarItemVisibility.Always,
                this.showSupportButton == BarItemVisibility.Always, this.showActivateButton == BarItemVisibility.Always };
            // The flow panel starts at 5 pixels and may reach two gaps short of OK; in the example
            // that is 208 - 16 = 192 pixels at most.
            ButtonBarLayout.Place(this.barButtons, shown, barPadding - 3, this.btnOk.Left - barPadding - barPadding, height);
        }

        private void onBtnOk_Click(object sender, EventArgs e)
        {
            this.raise(this.ObdelixOkClick, e);
        }

        private void onBtnAbout_Click(object sender, EventArgs e)
        {
            this.raise(this.ObdelixAboutClick, e);
        }

        private void onBtnHelp_Click(object sender, EventArgs e)
        {
            this.raise(this.ObdelixHelpClick, e);
        }

        private void onBtnSupport_Click(object sender, EventArgs e)
        {
            this.raise(this.ObdelixSupportClick, e);
        }

        private void onBtnActivate_Click(object sender, EventArgs e)
        {
            this.raise(this.ObdelixActivateClick, e);
        }

        /// <summary>
        /// Raises the event only when it has a subscriber. The sender is the template, not the
        /// clicked button, so handlers cannot tell buttons apart by sender.
        /// </summary>
        private void raise(ClickEventHandler handler, EventArgs e)
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }
}

/*
 * Supplies the colors, font and button images for the add-in's wizard forms, and restyles a
 * finished wizard form in place. GetImage picks a resource name from one of two image-name tables
 * and loads it from the resource manager. It uses the Metro table when the default look-and-feel
 * has the Metro skin name checked there, and the default table otherwise.
 * MetroSkin.ApplyWizardAppearance reads the wizard's fields by name through reflection and
 * restyles each tab page and every tree list beneath the form. It then recolors the panels, moves
 * the Back button and swaps the toolbar glyphs. Both tables hold entries for all five ImageIndex
 * members.
 */
using System.Collections.Generic;
using ObroVik.MailApi.Windows.Forms;
using AddIns.Templates.Properties;
using DevExpress.Skins;
using DevExpress.UserSkins;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using System.Drawing;
using DevExpress.LookAndFeel;
using System.Reflection;



namespace ObroVik.AddIns.Common.OL {
    public static class obdelixSkinOL {
        /// <summary>
        /// Resource names used when the Metro skin is not active; filled once in the static
        /// constructor.
        /// </summary>
        private static readonly Dictionary<ImageIndex, string> defaultImageNames;
        public static readonly Font DefaultFont = new Font("Segoe UI", 9F);
        /// <summary>
        /// Taken from MetroSkin, so the outer class's row colors match the Metro tree-list colors.
        /// </summary>
        public static readonly Color RowFocusedSelectedColor = MetroSkin.TreelistFocusedRowBackColor;
        public static readonly Color RowSelectedColor = MetroSkin.TreelistSelectedRowBackColor;
        static obdelixSkinOL() {
            defaultImageNames = new Dictionary<ImageIndex, string>() {
				{ImageIndex.WizardSupportButton, "ico_support"},
				{ImageIndex.WizardAboutButton, "ico_about"},
				{ImageIndex.WizardHelpButton, "ico_help"},
				{ImageIndex.WizardRegButton, "key"},
				{ImageIndex.WizardSettingsButton, "ico_options"}
			};
        }

        /// <summary>
        /// Chooses the table by the default skin name at call time, so the result follows skin
        /// changes. A key missing from the chosen table throws KeyNotFoundException.
        /// </summary>
        public static object GetImage(ImageIndex imageIndex) {
            if (DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName == "Ablebits_MetroOL") {
                return Resources.ResourceManager.GetObject(MetroSkin.imageNames[imageIndex]);
            }
            return Resources.ResourceManager.GetObject(defaultImageNames[imageIndex]);
        }




        /// <summary>
        /// Color values and image names for the Metro look, plus the methods that push them onto a
        /// wizard form and its tree lists.
        /// </summary>
        public static class MetroSkin {
         
            public static readonly Color LeftPanelColor = Color.FromArgb(33, 115, 70);
            public static readonly Color PanelBackColor = Color.White;
            public static readonly Color TreelistFocusedCellBackColor = Color.FromArgb(160, 214, 184);
            public static readonly Color TreelistFocusedRowBackColor = Color.FromArgb(160, 214, 184);
            public static readonly Color TreelistHideSelectionRowBackColor = Color.FromArgb(235, 235, 235);
            public static readonly Color TreelistSelectedRowBackColor = Color.FromArgb(211, 240, 224);

            /// <summary>
            /// Same keys as defaultImageNames, mapped to the Metro resource names.
            /// </summary>
            internal static readonly Dictionary<ImageIndex, string> imageNames = new Dictionary<ImageIndex, string>() {
				{ImageIndex.WizardSupportButton, "m_support_ico_w"},
				{ImageIndex.WizardAboutButton, "m_about_ico_w"},
				{ImageIndex.WizardHelpButton, "m_help_ico_w"},
				{ImageIndex.WizardRegButton, "m_key_ico"},
				{ImageIndex.WizardSettingsButton, "m_setting_ico"}
			};
             


            /// <summary>
            /// Expects the form to declare fields named pcMain, pnlNavigation, pnlMainLeft,
            /// btnBack, btnNext and addinBarManager, public or not; reflection finds them only by
            /// these names, so renaming one on the form breaks this method. A missing field throws
            /// from InvokeMember, and a field of another type becomes null through the as cast and
            /// fails at its first use.
            /// </summary>
            public static void ApplyWizardAppearance(Form wizardForm) {

                XtraTabControl pcMain = wizardForm.GetType().InvokeMember("pcMain", BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField,
                    null, wizardForm, null) as XtraTabControl;

                
                foreach (XtraTabPage tabPage in pcMain.TabPages) {
                    ApplyWizardPageAppearance(tabPage);
                }

                // Every TreeList at any depth under the form is restyled, including ones on the
                // tab pages handled above.
                foreach (TreeList list in FindChildControlsByType<TreeList>(wizardForm)) {
                    ApplyTreelistAppearance(list);
                }

                Panel pnlNavi = wizardForm.GetType().InvokeMember("pnlNavigation", BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField,
                    null, wizardForm, null) as Panel;

                pnlNavi.BackColor = PanelBackColor;
                // The border image is stretched across the whole navigation panel by the next
                // line.
                pnlNavi.BackgroundImage = (Bitmap)Resources.ResourceManager.GetObject("top_border_line", Resources.Culture);
                pnlNavi.BackgroundImageLayout = ImageLayout.Stretch;

                PanelControl pnlMainLeft = wizardForm.GetType().InvokeMember("pnlMainLeft", BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField,
                    null, wizardForm, null) as PanelControl;

                pnlMainLeft.BackColor = LeftPanelColor;

                SimpleButton btnBack = wizardForm.GetType().InvokeMember("btnBack", BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField,
                    null, wizardForm, null) as SimpleButton;

                SimpleButton btnNext = wizardForm.GetType().InvokeMember("btnNext", BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField,
                    null, wizardForm, null) as SimpleButton;

                // Places Back 4 pixels to the left of Next on Back's own row: with Next.Left 300
                // and Back.Width 75, Back.Left becomes 300 - 75 - 4 = 221.
                btnBack.Location = new Point(btnNext.Left - btnBack.Width - 4 , btnBack.Top);

                BarManager barManager = wizardForm.GetType().InvokeMember("addinBarManager", BindingFlags.Instance |
                    BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField,
                    null, wizardForm, null) as BarManager;

                // Unqualified GetImage here resolves to MetroSkin.GetImage, so these glyphs come
                // from the Metro table whatever skin is active.
                barManager.Items["btnSupport"].Glyph = (Bitmap)GetImage(ImageIndex.WizardSupportButton);
                barManager.Items["btnAbout"].Glyph = (Bitmap)GetImage(ImageIndex.WizardAboutButton);
                barManager.Items["btnHelp"].Glyph = (Bitmap)GetImage(ImageIndex.WizardHelpButton);
                barManager.Items["btnReg"].Glyph = (Bitmap)GetImage(ImageIndex.WizardRegButton);
                barManager.Items["btnOptions"].Glyph = (Bitmap)GetImage(ImageIndex.WizardSettingsButton);
                
            }

            /// <summary>
            /// Looks only among direct children, by control Name, and returns null when IndexOfKey
            /// reports -1.
            /// </summary>
            private static Control getChildByName(Control control, string childControlname) {
                Control foundControl = null;
                int index = control.Controls.IndexOfKey(childControlname);
                if (index >= 0)
                {
                    foundControl = control.Controls[index];
                }
                return foundControl;
            }

            /// <summary>
            /// Derives the page's base name by dropping as many leading characters as "ts" has, so
            /// a page named tsOptions looks for OptionsMainPanel, OptionsTitlePanel and
            /// OptionsTitleImage. A page name shorter than two characters makes Substring throw.
            /// Each child that is not found is skipped.
            /// </summary>
            public static void ApplyWizardPageAppearance(Control wizardPage) {            

                string pageType = "ts";
                string pageName = wizardPage.Name.Substring(pageType.Length);

                Control pnlMain = getChildByName(wizardPage, pageName + "MainPanel");
                Control pnlTitle = getChildByName(wizardPage, pageName + "TitlePanel");

                if ( pnlMain != null) {
                    pnlMain.BackColor = PanelBackColor;
                }

                if (pnlTitle != null) {                    
                    pnlTitle.BackgroundImage = (Bitmap)Resources.ResourceManager.GetObject("bottom_border_line");
                    Control titleImage = getChildByName(pnlTitle, pageName + "TitleImage");
                    if (titleImage != null) { 
                        // The title image is hidden, not removed from the panel.
                        titleImage.Visible = false;
                    }                    
                }
            }

            /// <summary>
            /// Sets back colors for the four row and cell states; Color.Empty leaves each fore
            /// color unset.
            /// </summary>
            public static void ApplyTreelistAppearance(TreeList treelist) {
                treelist.Appearance.FocusedCell.BackColor = TreelistFocusedCellBackColor;
                treelist.Appearance.FocusedCell.ForeColor = Color.Empty;

                treelist.Appearance.FocusedRow.BackColor = TreelistFocusedRowBackColor;
                treelist.Appearance.FocusedRow.ForeColor = Color.Empty;

                treelist.Appearance.HideSelectionRow.BackColor = TreelistHideSelectionRowBackColor;
                treelist.Appearance.HideSelectionRow.ForeColor = Color.Empty;

                treelist.Appearance.SelectedRow.BackColor = TreelistSelectedRowBackColor;
                treelist.Appearance.SelectedRow.ForeColor = Color.Empty;
            }

            /// <summary>
            /// Always uses the Metro table, unlike the outer GetImage, which checks the active
            /// skin.
            /// </summary>
            public static object GetImage(ImageIndex imageIndex) {
                return Resources.ResourceManager.GetObject(imageNames[imageIndex]);
            }

            /// <summary>
            /// Walks the control tree depth-first with an explicit stack instead of recursion. The
            /// root itself is never tested against T, only its descendants, and a matching control
            /// that has children is still searched below. Results come grouped by parent, with the
            /// most recently pushed parent handled first.
            /// </summary>
            private static List<T> FindChildControlsByType<T>(Control control) where T : Control {
                Stack<Control> stack = new Stack<Control>();
                List<T> controls = new List<T>();
                Control pickedControl = null;
                stack.Push(control);

                while (stack.Count > 0) {
                    pickedControl = stack.Pop();
                    foreach (Control childControl in pickedControl.Controls) {
                        if (childControl is T) {
                            controls.Add((T)childControl);
                        }
                        if (childControl.HasChildren) {
                            stack.Push(childControl);
                        }
                    }
                }
                return controls;
            }
        }

        /// <summary>
        /// Values start at 1, so the default value 0 is in neither image table.
        /// </summary>
        public enum ImageIndex {
            WizardSupportButton = 1,
            WizardAboutButton = 2,
            WizardHelpButton = 3,
            WizardRegButton = 4,
            WizardSettingsButton = 5,

        }

    }
}

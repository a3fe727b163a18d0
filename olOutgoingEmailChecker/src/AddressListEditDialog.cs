/*
 * A modal dialog built on ListEditDialog for entering names or words to search for. It adds an
 * address book button that appends the SMTP addresses of chosen recipients to the list. Execute
 * seeds the dialog from the caller, shows it, and writes results back only on OK, disposing the
 * dialog whether or not it completes. The constructor subscribes to the shared look-and-feel style
 * event, and Dispose removes that handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObroVik.MSO;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    public class AddressListEditDialog : ListEditDialog
    {
        public DevExpress.XtraEditors.SimpleButton btnAddressBook;
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            // This undoes the constructor's subscription so the shared default look-and-feel stops
            // holding and calling into a disposed form.
            if (disposing)
                DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged -= DefaultLookAndFeel_StyleChanged;
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddressListEditDialog));
            this.btnAddressBook = new DevExpress.XtraEditors.SimpleButton();
            this.dialogTemplate.InnerPanel.SuspendLayout();
            this.dialogTemplate.SuspendLayout();
            this.SuspendLayout();
            this.dialogTemplate.InnerPanel.Controls.Add(this.btnAddressBook);
            this.textBoxAddText.Location = new System.Drawing.Point(37, 28);
            this.textBoxAddText.Size = new System.Drawing.Size(279, 20);
            this.labelAddText.Size = new System.Drawing.Size(203, 13);
            this.labelAddText.Text = "Specify a word or pharse to search for in :";
            this.checkBoxSearchScopeAll.Visible = false;
            this.btnAddressBook.Appearance.Options.UseBorderColor = true;
            this.btnAddressBook.Image = ((System.Drawing.Image)(resources.GetObject("btnAddressBook.Image")));
            this.btnAddressBook.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.btnAddressBook.Location = new System.Drawing.Point(7, 27);
            this.btnAddressBook.LookAndFeel.SkinName = "Ablebits_Blue1";
            this.btnAddressBook.Name = "btnAddressBook";
            this.btnAddressBook.Size = new System.Drawing.Size(27, 23);
            this.btnAddressBook.TabIndex = 3;
            this.btnAddressBook.ToolTip = "Address Book";
            this.btnAddressBook.Click += new System.EventHandler(this.btnAddressBook_Click);
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(431, 253);
            this.Name = "AddressListEditDialog";
            this.dialogTemplate.InnerPanel.ResumeLayout(false);
            this.dialogTemplate.InnerPanel.PerformLayout();
            this.dialogTemplate.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Returns true only when the user confirms with OK; on cancel, OutputList and boListAnd
        /// are left as they were.
        /// </summary>
        public static bool Execute(string SearchListName,
                                   List<string> InputList, List<string> OutputList, bool NonEmptyOutputList,
                                   bool boOnlyOr, ref bool boListAnd)
        {
            var result = false;
            var TheDialog = new AddressListEditDialog();
            try
            {
                TheDialog.BoOnlyOr = boOnlyOr;
                // When boOnlyOr is true, the caller's boListAnd is not passed in, yet on OK it is
                // still overwritten with the dialog's value.
                if (!boOnlyOr)
                    TheDialog.boListAnd = boListAnd; // initializing of AndOr radiogroup
                TheDialog.NonEmptyOutputList = NonEmptyOutputList; // checking of OutputList.Count
                TheDialog.labelAddText.Text = string.Format("Specify a name or word to search for in {0}:", SearchListName);
                TheDialog.FillListItemsFromStrings(InputList); // initializing of TextList

                result = (TheDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK);

                if (result)
                {
                    TheDialog.copyListItemsToStrings(OutputList);
                    boListAnd = TheDialog.boListAnd;
                }
            }
            finally
            {
                if (TheDialog != null)
                {
                    TheDialog.Dispose();
                    TheDialog = null;
                }
            }
            return result;
        }

        public AddressListEditDialog()
            : base()
        {
            // The assembly is registered before InitializeComponent, which assigns a skin name to
            // the button.
            DevExpress.Skins.SkinManager.Default.RegisterAssembly(typeof(DevExpress.UserSkins.AblebitsSP).Assembly);
            InitializeComponent();
            // This is applied at construction as well as on each style change, because the metro
            // skin may already be active when the dialog opens.
            ApplyDefaultSkinStyle();
            DevExpress.LookAndFeel.UserLookAndFeel.Default.StyleChanged += DefaultLookAndFeel_StyleChanged;
        }

        private void DefaultLookAndFeel_StyleChanged(object sender, EventArgs e)
        {
            ApplyDefaultSkinStyle();
        }

        private void ApplyDefaultSkinStyle()
        {
            const string metroSkinName = "Ablebits_MetroXL";

            // Only the metro skin moves the button; switching to another skin does not restore its
            // designed Top of 27.
            if (DevExpress.LookAndFeel.UserLookAndFeel.Default.SkinName == metroSkinName)
            {
                ApplyMetroSkinStyle();
            }
        }

        private void ApplyMetroSkinStyle()
        {
            // This lines the button up with the text box, which was designed one pixel lower (Top
            // 28 against 27).
            this.btnAddressBook.Top = this.textBoxAddText.Top;
        }

        private void btnAddressBook_Click(object sender, EventArgs e)
        {
            obdelixAddressBook obdelixAddressBook = new obdelixAddressBook();
            List<obdelixRecipient> recipients = new List<obdelixRecipient>();
            List<obdelixAddressBook.RecipientButtonCaption> buttonsCaption = new List<obdelixAddressBook.RecipientButtonCaption>
            {
                new obdelixAddressBook.RecipientButtonCaption("Address", MAPI.MAPI_TO)
            };
            bool showResult = false;
            // The recipient list starts empty, and showResult reports whether the user confirmed
            // the address book dialog.
            obdelixAddressBook.ShowRecipientsDialog(recipients, "Select Names", buttonsCaption, out showResult);

            if (showResult)
            {
                // The count check ensures at least one address was added before OK is enabled and
                // button states are refreshed.
                if (obdelixAddressBook.SelectedRecipients.Count > 0)
                {
                    foreach (obdelixRecipient recipient in obdelixAddressBook.SelectedRecipients)
                    {
                        this.AddListItem(recipient.SMTPAddress);
                    }
                    this.dialogTemplate.buttonOK.Enabled = true;
                    this.updateButtonStates();
                }
            }
        }
    }
}

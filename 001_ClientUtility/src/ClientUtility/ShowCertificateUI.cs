/*
 * The constructor fills a list view from the collection it is given, keeping each certificate in
 * its item's Tag. The caller shows the form and reads ocSelectedCertificate2Collection afterwards.
 * Alternatively showStandardUI fills the same field through the platform's dialog, with the form's
 * title and the same message and selection mode.
 */
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace ClientUtility
{
    /// <summary>
    /// Shows the message over a list of the certificates (owner, issuer, valid to). OK puts the
    /// chosen ones into ocSelectedCertificate2Collection; Cancel leaves it null.
    /// </summary>
    public class ShowCertificateUI : Form
    {
        /// <summary>
        /// The result the caller reads: null until OK or showStandardUI sets it.
        /// </summary>
        public X509Certificate2Collection ocSelectedCertificate2Collection;
        private readonly X509Certificate2Collection ocCertificate2Collection;
        private readonly string strMessage;
        private readonly bool bMultiSelection;
        private Label lblMessage;
        private ListView lvCertificates;
        private Button btnOk;
        private Button btnCancel;

        public ShowCertificateUI(X509Certificate2Collection ocCertificate2Collection, string strMessage, bool bMultiSelection)
        {
            InitializeComponent();
            this.ocCertificate2Collection = ocCertificate2Collection;
            this.strMessage = strMessage;
            this.bMultiSelection = bMultiSelection;
            lblMessage.Text = strMessage;
            // With bMultiSelection false, the user can pick only one row.
            lvCertificates.MultiSelect = bMultiSelection;
            foreach (X509Certificate2 ocCertificate in ocCertificate2Collection)
            {
                // The first column is the subject's simple name and the second the issuer's. The
                // date uses the current culture's calendar, so it may not be Gregorian.
                ListViewItem item = new ListViewItem(new[] {
                    ocCertificate.GetNameInfo(X509NameType.SimpleName, false),
                    ocCertificate.GetNameInfo(X509NameType.SimpleName, true),
                    ocCertificate.NotAfter.ToString("yyyy/MM/dd") });
                // Tag maps a selected row back to its certificate when OK is pressed.
                item.Tag = ocCertificate;
                lvCertificates.Items.Add(item);
            }
        }

        /// <summary>
        /// Picks through the system's own certificate dialog instead of this form.
        /// </summary>
        public void showStandardUI()
        {
            ocSelectedCertificate2Collection = X509Certificate2UI.SelectFromCollection(ocCertificate2Collection, this.Text, strMessage,
                bMultiSelection ? X509SelectionFlag.MultiSelection : X509SelectionFlag.SingleSelection);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // OK with no row selected gives an empty collection, not null, so a caller can tell it
            // apart from Cancel.
            ocSelectedCertificate2Collection = new X509Certificate2Collection();
            foreach (ListViewItem item in lvCertificates.SelectedItems)
                ocSelectedCertificate2Collection.Add((X509Certificate2)item.Tag);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.lvCertificates = new ListView();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(460, 20);
            this.lblMessage.TabIndex = 0;
            // 
            // lvCertificates
            // 
            this.lvCertificates.Columns.Add("صاحب گواهی", 170);
            this.lvCertificates.Columns.Add("صادر کننده", 170);
            this.lvCertificates.Columns.Add("تاریخ اعتبار", 110);
            this.lvCertificates.FullRowSelect = true;
            this.lvCertificates.HideSelection = false;
            this.lvCertificates.Location = new Point(12, 32);
            this.lvCertificates.Name = "lvCertificates";
            this.lvCertificates.Size = new Size(460, 180);
            this.lvCertificates.TabIndex = 1;
            this.lvCertificates.View = View.Details;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(12, 220);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(120, 25);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "تایید";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(142, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(120, 25);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "انصراف";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ShowCertificateUI
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(484, 257);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lvCertificates);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Name = "ShowCertificateUI";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "انتخاب گواهی";
            this.ResumeLayout(false);
        }
    }
}

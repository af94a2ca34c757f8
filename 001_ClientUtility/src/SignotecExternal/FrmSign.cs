/*
 * Runs one capture as a modal dialog. Load opens device 0 and starts a signature; OK confirms it,
 * reads the results and closes the device, while Cancel discards the signature and closes the
 * device. A caller reads LastSignCache and LastSignData after ShowDialog returns OK; after Cancel
 * they keep whatever value they had, null on a new form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using AxSTPadCaptLib;

namespace SignotecExternal
{
    /// <summary>
    /// Hosts the Signotec pad's control. On load it opens device 0 and starts a signature; OK
    /// confirms it and keeps the image (LastSignCache) and the sign data (LastSignData) as Base64.
    /// </summary>
    public class FrmSign : Form
    {
        private AxSTPadCapt axSTPadCapt1;
        private Button btnOk;
        private Button btnCancel;

        public FrmSign()
        {
            InitializeComponent();
        }

        public string LastSignCache { get; set; }

        public string LastSignData { get; set; }

        private void FrmSign_Load(object sender, EventArgs e)
        {
            axSTPadCapt1.DeviceOpen(0);
            axSTPadCapt1.SignatureStart();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            axSTPadCapt1.SignatureConfirm();
            // The cast takes the control's result as a byte array; Base64 turns it into text.
            LastSignCache = Convert.ToBase64String((byte[])axSTPadCapt1.SignatureSaveAsStream(300, false, 1, 1));
            LastSignData = Convert.ToBase64String((byte[])axSTPadCapt1.SignatureGetSignData());
            // The device is closed only after the image and the data have been read.
            axSTPadCapt1.DeviceClose(0);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Discards the signature before closing the device, so neither property is set.
            axSTPadCapt1.SignatureCancel();
            axSTPadCapt1.DeviceClose(0);
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.axSTPadCapt1 = new AxSTPadCapt();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            ((ISupportInitialize)(this.axSTPadCapt1)).BeginInit();
            this.SuspendLayout();
            // 
            // axSTPadCapt1
            // 
            this.axSTPadCapt1.Location = new Point(12, 12);
            this.axSTPadCapt1.Name = "axSTPadCapt1";
            this.axSTPadCapt1.Size = new Size(460, 200);
            this.axSTPadCapt1.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(12, 220);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(220, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "تایید امضاء";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(252, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(220, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "انصراف";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // FrmSign
            // 
            this.ClientSize = new Size(484, 257);
            this.Controls.Add(this.axSTPadCapt1);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Name = "FrmSign";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "امضاء";
            this.Load += new EventHandler(this.FrmSign_Load);
            ((ISupportInitialize)(this.axSTPadCapt1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Runs as a modal dialog: the constructor fills the list, OK saves the choice and closes with
 * DialogResult.OK, and Cancel closes without touching the file.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MEFPlugin;
using Newtonsoft.Json;
using Rad.CYVORIA.Classes4Serialize;

namespace ClientUtility
{
    /// <summary>
    /// Lets the user choose the signature pad: the three built in and the Model of each plug-in in
    /// the plug-in folder. OK writes the choice into DefaultPad of the settings file.
    /// </summary>
    public class SelectSignPlugin : Form
    {
        private ListBox lstPads;
        private Button btnOk;
        private Button btnCancel;

        public SelectSignPlugin()
        {
            InitializeComponent();
            lstPads.Items.AddRange(new object[] { "Signotec", "SignpadMIP", "STUWacom" });
            // Without the folder only the three built-in names are offered.
            if (Directory.Exists(@"C:\CmsHelperPlugins"))
            {
                foreach (PublicSignPad.ISignPad plugin in new GenericMEFPluginLoader<PublicSignPad.ISignPad>(@"C:\CmsHelperPlugins").Plugins)
                    lstPads.Items.Add(plugin.Model);
            }
            // The list always holds at least the three built-in names, so OK always has a
            // selection.
            lstPads.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Starting from the saved settings keeps their other fields; with no file, the rest
            // are defaults.
            AsanPardakhtSetting setting = frmMinPOS.GetAsanPardakhtSetting() ?? new AsanPardakhtSetting();
            setting.DefaultPad = (string)lstPads.SelectedItem;
            // Rewrites the whole file, indented, at the path that frmMinPOS reads from.
            File.WriteAllText(frmMinPOS.SettingFile, JsonConvert.SerializeObject(setting, Formatting.Indented));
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
            this.lstPads = new ListBox();
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lstPads
            // 
            this.lstPads.Location = new Point(12, 12);
            this.lstPads.Name = "lstPads";
            this.lstPads.Size = new Size(260, 120);
            this.lstPads.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Location = new Point(12, 140);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(125, 25);
            this.btnOk.TabIndex = 1;
            this.btnOk.Text = "تایید";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(147, 140);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(125, 25);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "انصراف";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // SelectSignPlugin
            // 
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(284, 177);
            this.Controls.Add(this.lstPads);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Name = "SelectSignPlugin";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "انتخاب دستگاه امضاء";
            this.ResumeLayout(false);
        }
    }
}

/*
 * Captures a handwritten signature through a signature-capture COM control and keeps the result as
 * base64 strings for callers to read. The constructor builds the form, stores the signer name and
 * reason, and runs a capture straight away. The first button repeats the capture and the second
 * closes the form. A successful capture renders a PNG through a temporary file, reads it back with
 * ReadFully, shows it with byteArrayToImage, and stores both the PNG and the raw signature data. A
 * failed or cancelled capture leaves the stored results unchanged.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ClientUtility
{
    public class stuSign : Form
    {
        private Button button1;
        private Button button2;
        private PictureBox sigImage;
        private IContainer components = null;

        /// <summary>
        /// Who and Why must be assigned before the capture call, because the capture passes them to
        /// the dialog. The capture runs inside the constructor, so it finishes before the caller
        /// can show the form.
        /// </summary>
        public stuSign(string who, string why)
        {
            InitializeComponent();
            this.Who = who;
            this.Why = why;
            button1_Click(null, null);
        }

        /// <summary>
        /// Base64 of the rendered PNG. It stays null until a capture succeeds and the PNG is read
        /// back.
        /// </summary>
        public string LastSignCache { get; set; }
        /// <summary>
        /// Base64 of the control's raw SigData bytes, as opposed to the rendered picture held in
        /// LastSignCache.
        /// </summary>
        public string LastSignData { get; set; }

        public string Who { get; set; }
        public string Why { get; set; }

        void button1_Click(object sender, EventArgs e)
        {
            // Create Topaz Signature object
            FLSIGCTLLib.SigCtl topazSigCtl = new FLSIGCTLLib.SigCtl();

            // Create Dynamic Capture dialog object
            FlSigCaptLib.DynamicCapture dynCapture = new FlSigCaptLib.DynamicCapture();

            // Call the Capture() method to initiate a signature capture
            FlSigCaptLib.DynamicCaptureResult res = dynCapture.Capture(topazSigCtl, Who, Why, null, null);

            // Only this branch changes LastSignCache, LastSignData or the picture.
            if (res == FlSigCaptLib.DynamicCaptureResult.DynCaptOK)
            {
                print("signature captured successfully");
                // Get the signature object from the Dynamic Capture dialog. Since this is a C# sample, it must be
                // cast from object to the appropriate interface in use.
                FLSIGCTLLib.SigObj topazSigObj = (FLSIGCTLLib.SigObj)topazSigCtl.Signature;

                // Set additional data in the signature object. This information will reside with the signature
                // and can be used to identify the signature for future comparisons. This requires cast to ISigObj3.
                ((FLSIGCTLLib.ISigObj3)topazSigObj)["AdditionalData"] = "C# test: Additional data";

                // Render the signature to a file as a PNG

                string filename = "sig1.png";
                // Only rendering and reading back are guarded. If they fail, LastSignData,
                // LastSignCache and the picture all keep the earlier signature.
                try
                {
                    topazSigObj.RenderBitmap(filename, 200, 150, "image/png",
                        0.5f, 0x00FF0000, 0x00FFFFFF,
                        10f, 10f,
                        FLSIGCTLLib.RBFlags.RBF_SIGN_ONLY |
                        FLSIGCTLLib.RBFlags.RBF_SCALETOFIT |
                        FLSIGCTLLib.RBFlags.RBF_INTERPOLATION_HIGH);
                    
                    // The PNG is read fully into memory and its stream is closed before
                    // File.Delete runs, because the file cannot be deleted while this stream still
                    // holds it open.
                    using (FileStream fs1 = new FileStream(filename, FileMode.Open, FileAccess.Read))
                    {
                        byte[] imgdata = ReadFully(fs1);
                        // The same bytes feed both the base64 cache and the displayed image, so
                        // the two always show the same rendering.
                        LastSignCache = Convert.ToBase64String(imgdata);
                        sigImage.Image = byteArrayToImage(imgdata);
                        fs1.Close();
                    }
                    File.Delete(filename);

                    // get all the featured data
                    LastSignData = Convert.ToBase64String((byte[])topazSigObj.SigData);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
            else
            {
                // Casting to int logs the numeric code next to the enum name, so undefined values
                // that fall to the default case can still be identified.
                print("Signature capture error res=" + (int)res + "  ( " + res + " )");
                switch (res)
                {
                    case FlSigCaptLib.DynamicCaptureResult.DynCaptCancel:
                        // The user has cancelled.
                        print("signature cancelled");
                        break;

                    case FlSigCaptLib.DynamicCaptureResult.DynCaptError:
                        print("no capture service available");
                        break;

                    case FlSigCaptLib.DynamicCaptureResult.DynCaptPadError:
                        print("signing device error");
                        break;

                    default:
                        print("Unexpected error code ");
                        break;
                }
            }
        }
        /// <summary>
        /// Copies the stream into memory in 16 KB chunks until Read returns 0. For example, a 40 KB
        /// stream would usually arrive as 16, 16 and 8 KB, then 0 ends the loop.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
        public Image byteArrayToImage(byte[] byteArrayIn)
        {
            // The MemoryStream is left undisposed because Image.FromStream needs its stream to
            // stay open for the lifetime of the image.
            MemoryStream ms = new MemoryStream(byteArrayIn);
            Image returnImage = Image.FromStream(ms);
            return returnImage;
        }

        private void print(object p)
        {
        }
        void button2_Click(object sender, EventArgs e)
        {
            // Closing only ends the form. Callers can still read the stored signature properties
            // afterwards.
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new Button();
            this.button2 = new Button();
            this.sigImage = new PictureBox();
            ((ISupportInitialize)(this.sigImage)).BeginInit();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new Point(13, 188);
            this.button1.Name = "button1";
            this.button1.Size = new Size(399, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "ارسال درخواست به دستگاه جهت دریافت امضاء";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new Point(13, 217);
            this.button2.Name = "button2";
            this.button2.Size = new Size(399, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "بستن صفحه";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // sigImage
            // 
            this.sigImage.Location = new Point(13, 12);
            this.sigImage.Name = "sigImage";
            this.sigImage.Size = new Size(399, 170);
            this.sigImage.TabIndex = 3;
            this.sigImage.TabStop = false;
            // 
            // stuSign
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(424, 240);
            this.Controls.Add(this.sigImage);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "stuSign";
            this.Text = "stuSign";
            ((ISupportInitialize)(this.sigImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Runs a Windows Forms dialog that drives a serial signature pad through native calls and keeps
 * one signature as a Base64 JPEG in LastSignCache and as a JSON point list in LastSignData. On
 * load it opens and initializes the pad and then starts capture, which arms a 10 ms timer. Each
 * tick polls the pad once and, depending on m_Mode, either streams points into xyl and onto
 * Sign_Picture or collects PIN keys into m_PinCode. On the completion event the tick reads the
 * image file the library wrote, encodes it, serializes the points, closes the pad and closes the
 * form. Closing the form also calls the pad close, including after a cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Newtonsoft.Json;
using System.Web.Script.Serialization;

namespace ClientUtility
{
    public class FormSignMSP5SerialLib : Form
    {
        private GroupBox groupBox2;
        /// <summary>
        /// Live dots are drawn straight onto this control while signing, and the finished image is
        /// assigned to it at the end.
        /// </summary>
        private PictureBox Sign_Picture;
        /// <summary>
        /// Polls the pad; it runs only between a start call that returned 0 and an event that ends
        /// the capture.
        /// </summary>
        private Timer timer1;

        /// <summary>
        /// Callers below treat a return of 0 as success; the string-taking imports marshal text as
        /// UTF-16.
        /// </summary>
        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_SetPadOpen();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_SetPadClose();

        [DllImport("MSP5SerialLib.dll")]
        public static extern IntPtr MSP5_GetPadID();

        [DllImport("MSP5SerialLib.dll")]
        public static extern IntPtr MSP5_GetSWVersion();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_SetPadInit();

        [DllImport("MSP5SerialLib.dll", CharSet = CharSet.Unicode)]
        public static extern int MSP5_SetSignImage(String sPart, String sFile);

        [DllImport("MSP5SerialLib.dll", CharSet = CharSet.Unicode)]
        public static extern int MSP5_SetMipSignStart(int Pen, String sText, String sFont, int size, int color, int nArray, int image);

        [DllImport("MSP5SerialLib.dll", CharSet = CharSet.Unicode)]
        public static extern int MSP5_SetPinPad(int nSize, int nCount, int nMode, String sText, String sFont, int color, int nArray);

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_SetPadEvent();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_GetPointSize();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_GetSignPointX();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_GetSignPointY();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_GetSignLevel();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_GetPinCodeSize();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_GetPinCode();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_SetDisplayClear();

        [DllImport("MSP5SerialLib.dll", CharSet = CharSet.Unicode)]
        public static extern int MSP5_SetTextMessage(int fHeight, String fName, String sText, int pos_x, int pos_y, int option, int nArray);

        [DllImport("MSP5SerialLib.dll")]
        public static extern IntPtr MSP5_GetImagePath();

        [DllImport("MSP5SerialLib.dll")]
        public static extern int MSP5_SetSignOption(int nDpi, int nPenColor, int nTextColor);

        /// <summary>
        /// Chooses the branch in timer1_Tick: 0 for signature points, 1 for PIN keys.
        /// </summary>
        private int m_Mode = 0;
        private string m_PinCode = "";
        /// <summary>
        /// Gets every point read from the pad, including those that are not drawn; it is replaced
        /// only when the pad is opened.
        /// </summary>
        private List<XYLevel> xyl = new List<XYLevel>();
        private System.ComponentModel.IContainer components = null;

        public FormSignMSP5SerialLib()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set to "" on load and filled only when a signature completes, so a cancel leaves it
        /// empty.
        /// </summary>
        public string LastSignCache { get; set; }

        /// <summary>
        /// Stays null unless a signature completes; otherwise a JSON array such as
        /// [{"X":12,"y":40,"Level":3}].
        /// </summary>
        public string LastSignData { get; set; }

        private void Form1_Load(object sender, EventArgs e)
        {
            // These pauses block the UI thread for half a second before and after the open.
            System.Threading.Thread.Sleep(500);
            Open_Bt_Click(null, null);
            System.Threading.Thread.Sleep(500);
            LastSignCache = "";
            // Capture is attempted even if the open failed, in which case "Sign Error!" follows
            // "Open Error!".
            sign_Bt_Click(null, null);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A cancelled or unfinished signature leaves the pad open until the form closes.
            Close_Bt_Click(null, null);
        }

        private void sign_Bt_Click(object sender, EventArgs e)
        {
            MSP5_SetSignOption(100, 0, 1);
            // On success the picture is cleared and polling begins every 10 ms.
            if (MSP5_SetMipSignStart(1, "Please enter your signature!", "Arial", 24, 0, 0, 0) == 0)
            {
                m_Mode = 0;
                Sign_Picture.ImageLocation = null;
                timer1.Interval = 10;
                timer1.Enabled = true;
            }
            else
            {
                MessageBox.Show("Sign Error!");
            }
        }

        private void Open_Bt_Click(object sender, EventArgs e)
        {
            // Points are cleared here rather than at capture start, so they reset only when the
            // pad is reopened.
            xyl = new List<XYLevel>();
            if (MSP5_SetPadOpen() == 0)
            {
                IntPtr ptr = MSP5_GetPadID();
                ptr = MSP5_GetSWVersion();
                MSP5_SetPadInit();
            }
            else
            {
                MessageBox.Show("Open Error!");
            }
        }

        private void Close_Bt_Click(object sender, EventArgs e)
        {
            MSP5_SetPadClose();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            int ret;
            int pointSize;
            int px, py;
            int nIdx, pinSize;
            int pen;
            if (m_Mode == 0)
            {
                ret = MSP5_SetPadEvent();
                // The timer is stopped first so that no further poll runs during the save and
                // close.
                if (ret == 0x4F)
                {
                    timer1.Enabled = false;
                    // The library writes the image, and GetImagePath then returns its full path as
                    // a UTF-16 string.
                    MSP5_SetSignImage("C:\\MipSign", "SignTemp");
                    MSP5_SetPadInit();
                    IntPtr pPath = MSP5_GetImagePath();
                    FileStream fsImg = new FileStream(Marshal.PtrToStringUni(pPath), FileMode.Open, FileAccess.Read);
                    Bitmap bm = (Bitmap)Image.FromStream(fsImg);

                    // An Image loaded from a stream needs that stream open for its lifetime, so it
                    // is copied into a new bitmap before the file is closed.
                    Bitmap dest = new Bitmap(bm.Width, bm.Height);
                    Graphics g = Graphics.FromImage(dest);
                    g.DrawImage(bm, new Point(0, 0));
                    Image img = dest;

                    g.Dispose();
                    bm.Dispose();
                    fsImg.Close();

                    Sign_Picture.Image = img;

                    // The copy is saved as JPEG bytes and Base64 encoded, so every 3 bytes become
                    // 4 characters.
                    MemoryStream ms = new MemoryStream();
                    img.Save(ms, ImageFormat.Jpeg);
                    byte[] arr = ms.ToArray();

                    LastSignCache = Convert.ToBase64String(arr);
                    JavaScriptSerializer jsSerializer = new JavaScriptSerializer();
                    LastSignData = jsSerializer.Serialize(xyl);

                    System.Threading.Thread.Sleep(500);
                    // Closing the form afterwards runs Form1_FormClosing, which calls the pad
                    // close again.
                    Close_Bt_Click(null, null);
                    System.Threading.Thread.Sleep(500);
                    this.Close();
                }
                else if (ret == 'Z')		//unLift
                {
                    // A repaint wipes dots drawn through CreateGraphics, because they are not part
                    // of the control's image.
                    Sign_Picture.Invalidate();
                }
                else if (ret == 'X')		//cancel
                {
                    // Polling stops, but the form stays open and LastSignCache stays empty; the
                    // pad is closed when the form closes.
                    timer1.Enabled = false;
                    MSP5_SetPadInit();
                }
                else
                {
                    // For each buffered point, X, Y and level are read in that order, so these
                    // three calls must stay together.
                    pointSize = MSP5_GetPointSize();
                    if (pointSize > 0)
                    {
                        Graphics g = Sign_Picture.CreateGraphics();
                        Brush br = Brushes.Black;
                        for (int i = 0; i < pointSize; i++)
                        {
                            px = MSP5_GetSignPointX();
                            py = MSP5_GetSignPointY();
                            pen = MSP5_GetSignLevel();
                            xyl.Add(new XYLevel() { X = px, y = py, Level = pen });
                            // Points with X of 10000 stay in xyl but are not drawn.
                            if (px == 10000)
                            {
                                continue;
                            }
                            // Each point becomes a 3x3 dot at the pad's coordinates, without
                            // scaling to the 576x300 box.
                            g.FillEllipse(br, (float)px, (float)py, 3, 3);
                        }
                        g.Dispose();
                    }
                }
            }
            else if (m_Mode == 1)
            {
                ret = MSP5_SetPadEvent();
                // PIN mode reacts only to event 0x50 and then reads pinSize key codes in turn; the
                // loop keeps reading after OK or cancel.
                if (ret == 0x50)
                {
                    pinSize = MSP5_GetPinCodeSize();
                    if (pinSize > 0)
                    {
                        for (int i = 0; i < pinSize; i++)
                        {
                            nIdx = MSP5_GetPinCode();
                            if (nIdx == 0x4F)	//OK
                            {
                                timer1.Enabled = false;
                                MSP5_SetPadInit();
                                MessageBox.Show(m_PinCode);
                            }
                            else if (nIdx == 0x43)	//cancel
                            {
                                timer1.Enabled = false;
                                MSP5_SetPadInit();
                            }
                            else if (nIdx == 0x42)
                            {
                                if (m_PinCode.Length > 0)
                                    m_PinCode = m_PinCode.Substring(0, m_PinCode.Length - 1);
                            }
                            else
                            {
                                if (nIdx == '#') m_PinCode += "#";
                                else if (nIdx == '*') m_PinCode += "*";
                                else
                                {
                                    // Subtracting 0x30, the code of '0', turns a digit code into
                                    // its value: 0x37 gives 7, appended as "7".
                                    nIdx = nIdx - 0x30;
                                    m_PinCode += nIdx.ToString();
                                }
                            }
                        }
                    }
                }
            }
        }

        private void PinPad_Bt_Click(object sender, EventArgs e)
        {
            MSP5_SetSignOption(100, 0, 1);
            // On success the mode switches to PIN keys and any earlier code is discarded.
            if (MSP5_SetPinPad(32, 4, 0, "Please enter your pin!", "Arial", 0, 0) == 0)
            {
                m_Mode = 1;
                m_PinCode = "";
                timer1.Interval = 10;
                timer1.Enabled = true;
            }
        }

        private void Text_Bt_Click(object sender, EventArgs e)
        {
            // Clears the display, then writes four lines at rising y positions with growing font
            // sizes.
            MSP5_SetDisplayClear();

            MSP5_SetSignOption(100, 0, 1);
            MSP5_SetTextMessage(20, "Arial", "Test Message1", 10, 10, 1, 0);
            MSP5_SetTextMessage(24, "Arial", "Test Message2", 10, 44, 1, 0);
            MSP5_SetTextMessage(28, "Arial", "Test Message3", 10, 80, 1, 1);
            MSP5_SetTextMessage(32, "Arial", "Test Message4", 10, 120, 1, 1);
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
            this.components = new System.ComponentModel.Container();
            this.groupBox2 = new GroupBox();
            this.Sign_Picture = new PictureBox();
            this.timer1 = new Timer(this.components);
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Sign_Picture)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.Sign_Picture);
            this.groupBox2.Location = new Point(12, 12);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new Size(597, 330);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Signature";
            // 
            // Sign_Picture
            // 
            this.Sign_Picture.BackColor = SystemColors.Window;
            this.Sign_Picture.Location = new Point(9, 21);
            this.Sign_Picture.Name = "Sign_Picture";
            this.Sign_Picture.Size = new Size(576, 300);
            this.Sign_Picture.TabIndex = 0;
            this.Sign_Picture.TabStop = false;
            // 
            // timer1
            // 
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FormSignMSP5SerialLib
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(623, 349);
            this.Controls.Add(this.groupBox2);
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "FormSignMSP5SerialLib";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Form1";
            this.FormClosing += new FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Sign_Picture)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

/*
 * Prints documents on the client in three ways: by opening a URL in the system browser and waiting
 * for a signal, by loading a URL into a WebBrowser control on a separate STA thread, or by writing
 * Base64 content to a file and printing it through the shell or System.Drawing. PrintProcess adds
 * a new GUID to the static dic, puts that GUID in the URL, and pumps the UI message loop until the
 * GUID leaves dic, appears in dicError, or the timeout passes. No method here removes the GUID
 * from dic, so the wait ends early only through changes made to these public dictionaries from
 * outside. Print shares complete, dt, wb, th and _resultIsReady between the calling thread and its
 * worker thread. PrintJpg passes its file path to the page handler through the static PathJPG.
 */
using System.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Diagnostics;
using System.Security.Cryptography;
using Microsoft.Win32;

namespace ClientUtility
{
    /// <summary>
    /// Print keeps its per-call state in instance fields, so two Print calls that overlap on one
    /// instance would overwrite each other's thread, control and flags.
    /// </summary>
    public class PrintUtility
    {

        /// <summary>
        /// Holds one entry per pending PrintProcess call, keyed by its GUID. Only the presence of
        /// the key is checked, and removing the key counts as success. The dictionary is static, so
        /// all instances share it.
        /// </summary>
        public static Dictionary<string, string> dic = new Dictionary<string, string>();
        /// <summary>
        /// Adding a pending GUID here makes the matching PrintProcess loop remove the key and
        /// return the error text.
        /// </summary>
        public static Dictionary<string, string> dicError = new Dictionary<string, string>();
        /// <summary>
        /// Returns an empty string on success and an error text otherwise. The literal
        /// "checkSettingsFile" only runs the settings check; any other delimiter is read as a
        /// timeout in seconds.
        /// </summary>
        public string PrintProcess(string url, string delimiter)
        {

            if (delimiter == "checkSettingsFile")
            {
                // checkSettingsFile as shown always returns true, so this branch returns an empty
                // string.
                if (checkSettingsFile())
                    return "";

                return "لطفا برای تنظیمات چاپ گروهی به منوی تنظیمات سمپ یار مراجعه فرمایید.";
                
            }
            string guid = Guid.NewGuid().ToString();
            dic[guid] = "1";
            try
            {
                // After percent-decoding, the suffix reads &NoticeGuid=<guid>&dupleprint=1.
                Process.Start(firefoxpath, url + "%26NoticeGuid%3d" + guid + "%26dupleprint%3d" + 1);
            }
            catch (Exception e)
            {
                // Every start failure is reported as a missing browser path with firefoxpath
                // appended, and the caught exception is not attached as the inner exception.
                throw new Exception("آدرس مرورگر یافت نشد " + firefoxpath);
            }

            // The wait is timed from this call and waits anew on a reused object.
            dt = DateTime.Now;
            // complete is an instance field that Print also sets. Resetting it here stops a true
            // value left by an earlier call from ending this loop at once.
            complete = false;
            var nowTime = DateTime.Now.ToLongTimeString();
            int addSecond = 20;

            // A failed parse sets addSecond to 0, and the floor below then raises it to 20. For
            // example, "45" waits 45 s, while "10" or "abc" waits 20 s.
            Int32.TryParse(delimiter, out addSecond);
            if (addSecond < 20)
                addSecond = 20;
            // CompareTo returning 1 means the deadline is still later than now. DoEvents keeps the
            // caller's window responsive while this loop polls.
            while (!complete && dt.AddSeconds(addSecond).CompareTo(DateTime.Now) == 1)
            {
                nowTime = DateTime.Now.ToLongTimeString();
                Application.DoEvents();

                // Errors are checked before completion in each pass, so an error entry wins if
                // both changes happen together.
                if (dicError.ContainsKey(guid))
                {
                    dicError.Remove(guid);
                    return "خطا در چاپ";
                }
                if (!dic.ContainsKey(guid))
                {
                    complete = true;
                }

            }

            // complete is false here only when the deadline passed before the GUID left dic.
            if (!complete)
            {
                return "خطا در چاپ";
            }

            return "";
        }

        public static bool checkSettingsFile()
        {

            return true;
        }


        public static void updateSettingsFile()
        {
        }


        /// <summary>
        /// Returns the prefs.js path in the first profile folder under
        /// %APPDATA%\Mozilla\Firefox\Profiles whose name contains ".default". It returns "" when
        /// profiles.ini is absent or no folder matches. prefs.js itself is not checked for
        /// existence.
        /// </summary>
        public static string GetPathOfPrefsFile()
        {
            var appdatapath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var fireFoxPath = appdatapath + @"\Mozilla\Firefox\profiles.ini";
            if (!File.Exists(fireFoxPath))
            {
                return "";
            }

            var contentFile = File.ReadAllText(fireFoxPath);
            // GetDirectories throws DirectoryNotFoundException if profiles.ini exists but the
            // Profiles folder does not.
            var dirsPrefsFile = Directory.GetDirectories(appdatapath + @"\Mozilla\Firefox\Profiles\");

            // The match is by substring, in the order GetDirectories returns the folders. With
            // "abc.default-release" and "xyz.default" present, whichever is listed first is
            // chosen.
            var dirPrefsFile = dirsPrefsFile.Where(c => c.Contains(".default")).FirstOrDefault();
            if (dirPrefsFile == null)
                return "";
            var curPath = dirPrefsFile+ @"\prefs.js";

            return curPath;
        }

        /// <summary>
        /// Loads url into a WebBrowser control, prints it from a worker thread once the document
        /// completes, and waits at most 20 seconds whatever the delimiter. Returns "" when
        /// _resultIsReady is true at the end.
        /// </summary>
        public string Print(string url, string delimiter)
        {
            // Resetting the flag and start time before the thread exists makes the 20-second
            // window start here.
            complete = false;
            dt = DateTime.Now;

            // wb is created on the calling thread, while Navigate, the event handlers and
            // Application.Run are set up on th.
            wb = new WebBrowser();
            // With AllowNavigation false, the control stays on the first page it loads.
            wb.AllowNavigation = false;
            wb.IsAccessible = false;
            wb.ScriptErrorsSuppressed = false;


            th = new Thread(delegate()
            {
                wb.Navigated += delegate(object sender, WebBrowserNavigatedEventArgs e)
                {


                };


                // DocumentCompleted can fire for frames as well. The first call that finds a
                // non-null Document prints, stops the message loop and disposes the control.
                wb.DocumentCompleted += delegate(object sender, WebBrowserDocumentCompletedEventArgs e)
                {
                    WebBrowser webBrowser = (WebBrowser)sender;

                    if (webBrowser.Document != null)
                    {
                        // With "CheckLoading", a function that reads qs['doneLoading'] is injected
                        // into the page head and invoked. Printing happens only if it returns the
                        // string "true", so qs must already exist in the page's scripts. Otherwise
                        // the thread still ends without setting _resultIsReady here.
                        if (delimiter == "CheckLoading")
                        {
                            string functionDefinition = "function printNoticeForSampYar() {\r\nif (qs['doneLoading'] == 'true')\r\n{return 'true';}\r\nreturn 'false';}";
                            HtmlElement head = wb.Document.GetElementsByTagName("head")[0];
                            HtmlElement scriptEl = wb.Document.CreateElement("script");
                            scriptEl.SetAttribute("text", functionDefinition);
                            var test2 = th.IsAlive;

                            head.AppendChild(scriptEl);
                            var result = webBrowser.Document.InvokeScript("printNoticeForSampYar");

                            if ((string)result == "true")
                            {
                                wb.Print();
                                _resultIsReady = true;
                            }

                        }


                        else
                        {

                            // Any other delimiter prints as soon as the first document completes.
                            wb.Print();
                            _resultIsReady = true;
                        }
                        // Ends the message loop below; the thread then ends by itself.
                        Application.ExitThread();
                        // Disposing the control makes wb.IsDisposed true, which is one of the
                        // conditions that ends the caller's wait loop.
                        wb.Dispose();
                        complete = true;
                    }
                };


                wb.Navigate(url);
                // DocumentCompleted is raised only while this thread pumps messages.
                Application.Run();
            });
            // The WebBrowser ActiveX control needs a single-threaded apartment, so the thread must
            // be STA before Start.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();

            var nowTime = dt.ToLongTimeString();
            if (wb != null)
            {

                WebBrowserReadyState t = wb.ReadyState;
            }

            nowTime = DateTime.Now.ToLongTimeString();
            // The loop keeps running while wb is null, or while it is undisposed, incomplete and
            // less than 20 s past dt. For example, a start at t means the loop gives up at t+20 s.
            while (wb == null || (!wb.IsDisposed && !complete && dt.AddSeconds(20).CompareTo(DateTime.Now) == 1))
            {
                nowTime = DateTime.Now.ToLongTimeString();
                Application.DoEvents();
            }

            // Aborts the worker if it is still running, as after a timeout, before the result is
            // read.
            killThread();

            if (!_resultIsReady)
                return "خطا در چاپ";

            return "";
        }

        /// <summary>
        /// Worker thread of the latest Print call; killThread aborts it and clears this field.
        /// </summary>
        Thread th = null;

        private void wb_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            WebBrowser webBrowser = (WebBrowser)sender;

            if (webBrowser.Document != null)
            {

                var result = webBrowser.Document.InvokeScript("printNoticeForSampYar");

                if ((string)result == "true")
                {
                    _resultIsReady = true;
                }


                killThread();
            }
        }

        /// <summary>
        /// Set by Print's worker thread and read by the wait loops in both Print and PrintProcess.
        /// </summary>
        private bool complete = false;

        /// <summary>
        /// Under code access security, callers need ControlThread permission. Any exception from
        /// Abort is swallowed, and th is cleared only when Abort returns normally.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand, ControlThread = true)]
        private void killThread()
        {

            try
            {
                if (th != null)
                {
                    th.Abort();
                    th = null;
                }
            }
            catch (Exception e)
            { }
        }

        WebBrowser wb = null;

        /// <summary>
        /// Start of the current wait; PrintProcess and Print each compare DateTime.Now against dt
        /// plus their own timeout.
        /// </summary>
        DateTime dt = DateTime.Now;

        /// <summary>
        /// Set once per instance when it is constructed, from whatever path
        /// GroupPrint.GetSystemDefaultBrowser returns.
        /// </summary>
        string firefoxpath = GroupPrint.GetSystemDefaultBrowser();

        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
        }


        private void wb_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            ((WebBrowser)sender).Print();
            _resultIsReady = true;
        }


        /// <summary>
        /// Set to true right after wb.Print() is called on the worker; Print decides success from
        /// this flag alone.
        /// </summary>
        private bool _resultIsReady = false;

        /// <summary>
        /// Decodes msg into a file in the current working directory. The file name is a GUID
        /// without dashes plus "." and type, for example 32 hex digits followed by ".pdf". The file
        /// is then opened through the shell with the program registered for that extension. The
        /// method returns "Ok" without waiting and leaves the file in place.
        /// </summary>
        public string ShowData(string msg, string type)
        {

            byte[] data = Convert.FromBase64String(msg);
            var n = Guid.NewGuid().ToString().Replace("-", "") + "." + type;
            File.WriteAllBytes(n, data);

            var procInfo = new ProcessStartInfo();
            procInfo.FileName = n;
            procInfo.CreateNoWindow = true;
            procInfo.WindowStyle = ProcessWindowStyle.Hidden;
            var proc = new Process();
            proc.StartInfo = procInfo;
            proc.Start();

            return "Ok";
        }

        /// <summary>
        /// Writes the file the same way but starts it with the shell verb "print", so the
        /// associated program prints it. The finally block always disposes the process and deletes
        /// the file, even when a step throws.
        /// </summary>
        public string PrintPdf(string msg, string type)
        {

            byte[] data = Convert.FromBase64String(msg);
            var n = Guid.NewGuid().ToString().Replace("-", "") + "." + type;
            File.WriteAllBytes(n, data);

            var procInfo = new ProcessStartInfo();
            procInfo.Verb = "print";
            procInfo.FileName = n;
            procInfo.CreateNoWindow = true;
            procInfo.WindowStyle = ProcessWindowStyle.Hidden;
            var proc = new Process();
            proc.StartInfo = procInfo;
            try
            {
                proc.Start();
                // WaitForInputIdle throws InvalidOperationException when the process has no
                // message loop; the file is still deleted and the exception reaches the caller.
                proc.WaitForInputIdle();

                System.Threading.Thread.Sleep(3000);
                // CloseMainWindow returns false when the process has no main window or the close
                // request cannot be sent; in that case the process is killed.
                if (!proc.CloseMainWindow())
                    proc.Kill();
                // This pause comes before File.Delete, which throws IOException if the printing
                // program still holds the file open.
                System.Threading.Thread.Sleep(3000);
            }
            finally
            {
                proc.Dispose();
                File.Delete(n);
            }

            return "Ok";
        }


        /// <summary>
        /// Writes the image to a .jpg file in the working directory and prints it on one page,
        /// scaled to fit the margins with its aspect ratio kept and centred on the paper. The file
        /// is deleted afterwards. StandardPrintController prints without the progress dialog.
        /// </summary>
        public string PrintJpg(string content)
        {
            byte[] data = Convert.FromBase64String(content);
            var n = Guid.NewGuid().ToString().Replace("-", "") + ".jpg";
            File.WriteAllBytes(n, data);

            System.Drawing.Printing.PrintDocument pd = new System.Drawing.Printing.PrintDocument();
            System.Drawing.Printing.PrintController printController = new System.Drawing.Printing.StandardPrintController();

            pd.PrintController = printController;
            pd.OriginAtMargins = true;
            pd.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);
            pd.PrinterSettings.DefaultPageSettings.Margins = new System.Drawing.Printing.Margins(0, 0, 0, 0);

            // The PrintPage handler reads the path from this static field when it runs, so
            // concurrent PrintJpg calls on any instances share one path.
            PathJPG = n;

            pd.PrintPage += new System.Drawing.Printing.PrintPageEventHandler((sndr, args) =>
            {


                using (var image = System.Drawing.Image.FromFile(PathJPG))
                {
                    var p = new System.Drawing.Point(0, 0);
                    var r = args.MarginBounds;


                    // A wider image keeps the full bound width and shrinks the height. For
                    // example, a 2000×1000 image in 700×1000 bounds compares 2.0 > 0.7, so Height
                    // = 1000/2000·700 = 350. A taller image instead keeps the height and shrinks
                    // the width.
                    if ((double)image.Width / (double)image.Height > (double)r.Width / (double)r.Height)
                    {
                        r.Height = (int)((double)image.Height / (double)image.Width * (double)r.Width);
                    }
                    else
                    {
                        r.Width = (int)((double)image.Width / (double)image.Height * (double)r.Height);
                    }
                    pd.DefaultPageSettings.Landscape = (r.Width > r.Height);
                    // PaperSize uses hundredths of an inch, the same unit as MarginBounds. For
                    // example, paper 827 wide with r.Width 700 gives X = 63.
                    r.Y = (((System.Drawing.Printing.PrintDocument)sndr).DefaultPageSettings.PaperSize.Height - r.Height) / 2;
                    r.X = (((System.Drawing.Printing.PrintDocument)sndr).DefaultPageSettings.PaperSize.Width - r.Width) / 2;
                    args.Graphics.DrawImage(image, r);
                }


            });

            // Print raises PrintPage synchronously, so the file is no longer needed when Delete
            // runs.
            pd.Print();

            File.Delete(n);

            return "Ok";
        }
    

        private static string PathJPG = "";
        private void PrintPage(object o, System.Drawing.Printing.PrintPageEventArgs e)
        {
        }
    }
}

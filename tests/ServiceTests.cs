/*
 * Starts the helper program once for the whole test class and checks its HTTP answers end to end:
 * the arithmetic and status calls, the cross-domain policy files, opening a URL, printing, POS
 * terminal calls, sign pad, scanner, fingerprint reader and certificate calls. Service runs the
 * program under mono, waits until it answers, and kills it when the fixture is disposed. Most
 * answers come back as a JSON string that Json unwraps first; some of those strings are themselves
 * JSON and are parsed again. Tests that start a browser point the DefaultBrowser setting at a
 * script written by Browser, then read the URL that the script logged.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using ClientUtility;
using CMSHelperService;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rad.CYVORIA.Classes4Serialize;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program as it starts: CMSHelperService.exe from the test's folder, on loopback port 8085.
    /// </summary>
    public sealed class Service : IDisposable
    {
        /// <summary>
        /// Get and Post add "CMSHelper/" to this root, while the policy-file test asks for its
        /// files directly at the root.
        /// </summary>
        public const string Root = "http://localhost:8085/";
        /// <summary>
        /// Kept so that Dispose can stop the same process that the constructor started.
        /// </summary>
        readonly Process process;

        public Service()
        {
            // UseShellExecute is false, so the returned Process refers to the mono process itself,
            // and Kill in Dispose reaches it.
            process = Process.Start(new ProcessStartInfo("mono", "CMSHelperService.exe") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false });
            // Polls up to 100 times, 200 ms apart, for about 20 seconds in all; a WebException
            // means the listener is not up yet. If every try fails, the constructor still returns,
            // and the tests then fail on their own requests.
            for (int i = 0; i < 100; i++)
            {
                try { Get("CheckAvailibale"); return; }
                catch (WebException) { Thread.Sleep(200); }
            }
        }

        /// <summary>
        /// The operation string already holds its query string, escaped by the caller; UTF-8 makes
        /// non-ASCII answers decode correctly.
        /// </summary>
        public static string Get(string operation)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
                return client.DownloadString(Root + "CMSHelper/" + operation);
        }

        /// <summary>
        /// The JSON body is sent as given, with a JSON content type, and the raw answer text is
        /// returned.
        /// </summary>
        public static string Post(string operation, string json)
        {
            using (WebClient client = new WebClient { Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(Root + "CMSHelper/" + operation, json);
            }
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes disposal return only once the process has ended.
            process.Kill();
            process.WaitForExit();
        }
    }

    /// <summary>
    /// As a class fixture, one Service is created before the first test of this class and disposed
    /// after the last, so every test shares one running program.
    /// </summary>
    public class ServiceTests : IClassFixture<Service>
    {
        /// <summary>
        /// A unique file name per run; every script that Browser writes echoes its arguments into
        /// this file.
        /// </summary>
        static readonly string BrowserLog = Path.Combine(Path.GetTempPath(), "browser-" + Guid.NewGuid().ToString("N") + ".txt");

        static string Json(string answer)
        {
            // Removes one layer of JSON string quoting and escaping, so "\"true\"" becomes true.
            return JsonConvert.DeserializeObject<string>(answer);
        }

        static string Param(object request)
        {
            // The request object is serialized to JSON and then percent-escaped so it can sit
            // inside a query parameter.
            return Uri.EscapeDataString(JsonConvert.SerializeObject(request));
        }

        /// <summary>
        /// A browser that notes the url it was started with.
        /// </summary>
        static string Browser()
        {
            string path = Path.Combine(Path.GetTempPath(), "browser.sh");
            // The script overwrites the log with its arguments on each launch, so the file holds
            // only the latest URL.
            File.WriteAllText(path, "#!/bin/sh\necho \"$@\" > " + BrowserLog + "\n");
            Process.Start("chmod", "+x " + path).WaitForExit();
            // Deleting the old log lets callers wait for the file to appear as the sign of a new
            // launch.
            File.Delete(BrowserLog);
            return path;
        }

        [Fact]
        public void Add_CheckAvailibale_and_GetDetailSystem()
        {
            // Add answers a bare number, not a JSON string, so Json is not applied.
            Assert.Equal("5", Service.Get("Add?lv=2&rv=3"));
            Assert.Equal("true", Json(Service.Get("CheckAvailibale")));
            JObject detail = JObject.Parse(Json(Service.Get("GetDetailSystem")));
            Assert.Equal(Environment.MachineName, (string)detail["MachineName"]);
            // LocalIPAddress is an array, and the loopback address must be one of its entries.
            Assert.Contains("127.0.0.1", detail["LocalIPAddress"].Values<string>());
            Assert.NotEmpty(detail["MACAddress"]);
        }

        [Fact]
        public void Policy_files_allow_every_domain()
        {
            using (WebClient client = new WebClient())
            {
                Assert.Contains("<allow-access-from domain=\"*\" />", client.DownloadString(Service.Root + "crossdomain.xml"));
                Assert.Contains("<domain uri=\"*\"/>", client.DownloadString(Service.Root + "clientaccesspolicy.xml"));
            }
        }

        [Fact]
        public void OpenUrl_starts_the_settings_browser_or_answers_the_error()
        {
            using (Helpers.Settings(s => s.DefaultBrowser = Browser()))
                Assert.Equal("", Json(Service.Get("OpenUrl?param=" + Uri.EscapeDataString("http://example.test/a?b"))));
            // The script runs apart from the request, so the test gives it 500 ms to write the log
            // before reading it.
            Thread.Sleep(500);
            // Trim removes the newline that echo adds.
            Assert.Equal("http://example.test/a?b", File.ReadAllText(BrowserLog).Trim());

            using (Helpers.Settings(s => s.DefaultBrowser = "/nonexistent/browser"))
                Assert.NotEqual("", Json(Service.Get("OpenUrl?param=x")));
        }

        [Fact]
        public void Office_Print_times_out_without_SetPrinted()
        {
            string answer;
            using (Helpers.Settings(s => s.DefaultBrowser = Browser()))
                answer = Json(Service.Get("Office_Print?text=" + Uri.EscapeDataString("http://example.test/notice") + "&delimiter=20"));

            Assert.Equal("خطا در چاپ", answer);
            // The launched URL carries the encoded "&NoticeGuid=", a 36-character GUID, and
            // "&dupleprint=1" after the given address, with nothing before or after.
            Assert.Matches("^http://example.test/notice%26NoticeGuid%3d[0-9a-f-]{36}%26dupleprint%3d1$", File.ReadAllText(BrowserLog).Trim());
        }

        /// <summary>
        /// The page the browser opens calls SetPrinted with its NoticeGuid. Mono's HTTP listener
        /// takes one request at a time, so here the page calls the program's CMSHelper directly.
        /// </summary>
        [Fact]
        public void SetPrinted_ends_the_wait_of_each_print_as_printed_or_failed()
        {
            // PrintUtility's dictionaries are not safe across threads: dicError gets its first
            // entry here, before a wait reads it while SetPrinted writes it.
            new CMSHelper().SetPrinted(Guid.NewGuid().ToString(), "0");
            using (Helpers.Settings(s => s.DefaultBrowser = Browser()))
            {
                // One object for a timed-out call and two more: each waits anew, from its own start.
                PrintUtility printer = new PrintUtility();
                // The first call times out because no SetPrinted arrives, which leaves this object
                // after a timed-out wait.
                Assert.Equal("خطا در چاپ", printer.PrintProcess("http://example.test/notice", "20"));
                // Removed so that the loop below can detect the next browser launch by the file
                // appearing again.
                File.Delete(BrowserLog);
                // State "1" ends the wait as printed, giving an empty answer; "0" ends it as
                // failed, giving the error text.
                foreach (string state in new[] { "1", "0" })
                {
                    string answer = null;
                    // PrintProcess blocks until SetPrinted or the timeout, so it runs on its own
                    // thread; answer is read only after Join.
                    Thread print = new Thread(() => answer = printer.PrintProcess("http://example.test/notice", "20"));
                    print.Start();
                    // Waits up to about 10 seconds for the script to create the log, then 300 ms
                    // more so that it has finished writing.
                    for (int i = 0; i < 100 && !File.Exists(BrowserLog); i++)
                        Thread.Sleep(100);
                    Thread.Sleep(300);
                    // The GUID is the 36 characters that follow the encoded "NoticeGuid=" in the
                    // logged URL.
                    string guid = File.ReadAllText(BrowserLog).Split(new[] { "NoticeGuid%3d" }, StringSplitOptions.None)[1].Substring(0, 36);
                    File.Delete(BrowserLog);
                    new CMSHelper().SetPrinted(guid, state);

                    // The print thread has to end within 10 seconds once SetPrinted is called.
                    Assert.True(print.Join(10000));
                    Assert.Equal(state == "1" ? "" : "خطا در چاپ", answer);
                }
            }
        }

        [Fact]
        public void POS_operations_go_to_the_terminal_the_request_or_the_settings_name()
        {
            // Each terminal name, plus an empty name, gets a bill number built from that name,
            // which the answer has to echo back.
            foreach (string pos in new[] { "Melli", "MelliNetWork", "Pec", "AsanPardakht", "" })
            {
                string answer = Json(Service.Get("POS_SendTrans?param=" + Param(new JudCashPosData { PosName = pos, BillNo = "H-" + pos, Amount = "4000", TransDate = "1403/05/10", TransTime = "101010" })));
                Assert.Contains("H-" + pos, answer);
            }
            // A name that matches no terminal gives an error message that names it.
            Assert.Equal("کارتخوان Saman شناخته نشد", JsonConvert.DeserializeObject<JudCashFromPerson>(Json(Service.Get("POS_SendTrans?param=" + Param(new JudCashPosData { PosName = "Saman" })))).ErrorMessage);

            // Looks up the transaction sent above with the bill number "H-Melli"; the amount comes
            // back as the number 4000.
            JudCashFromPerson byBill = JsonConvert.DeserializeObject<JudCashFromPerson>(Json(Service.Get("POS_InquiryByBillNo?param=" + Param(new JudCashPosData { BillNo = "H-Melli", Amount = "4000", TransDate = "1403/05/10" }))));
            Assert.Equal(4000, byBill.PayedAmount);
            // Feeds the bank reference number from the bill inquiry back in, which has to lead to
            // the same bill.
            JudCashFromPerson byRef = JsonConvert.DeserializeObject<JudCashFromPerson>(Json(Service.Get("POS_InquiryByRefNo?param=" + Param(new JudCashPosData { PosName = "Melli", RefNo = byBill.BankReferenceNo, Amount = "4000" }))));
            Assert.Equal("H-Melli", byRef.BillNo);
            // This terminal has no inquiry by reference number, so the answer is a message saying
            // so.
            Assert.Contains("این عملیات را ندارد", Json(Service.Get("POS_InquiryByRefNo?param=" + Param(new JudCashPosData { PosName = "Pec" }))));
        }

        [Fact]
        public void SignPad_GetSign_with_the_MIP_pad()
        {
            string answer;
            using (Helpers.Settings(s => s.DefaultPad = "SignpadMIP"))
                answer = Json(Service.Get("SignPad_GetSign?param=x"));

            // The answer is the prefix "WithBioMetricData" followed by the SignData JSON, so the
            // prefix is cut off before parsing.
            SignData data = JsonConvert.DeserializeObject<SignData>(answer.Substring("WithBioMetricData".Length));
            Assert.Equal("MIP", data.ModelName);
            Assert.NotEmpty(Convert.FromBase64String(data.SignImage));
        }

        [Fact]
        public void PrintJpg_and_Direct_Print_print_on_the_default_printer_and_a_wide_image_fits_the_page()
        {
            // The printed PDFs land in this folder, and the test counts its files; before is 0
            // when the folder does not exist yet.
            string output = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            int before = Directory.Exists(output) ? Directory.GetFiles(output).Length : 0;
            // The scanner's base64 JPEG is reused as the image to print.
            string jpg = Json(Service.Get("Scanner_Scan"));

            Assert.Equal("Ok", Json(Service.Post("PrintJpg", JsonConvert.SerializeObject(new { Content = jpg }))));
            Assert.Equal("Ok", Json(Service.Get("Direct_Print?data=" + Uri.EscapeDataString("Amount 50000") + "&leftRightCenter=2&headerText=Receipt")));

            // Waits up to 300 × 200 ms, which is 60 seconds, until both print jobs have written
            // their files.
            for (int i = 0; i < 300 && (!Directory.Exists(output) || Directory.GetFiles(output).Length < before + 2); i++)
                Thread.Sleep(200);
            Assert.Equal(before + 2, Directory.GetFiles(output).Length);

            // An image wider than the page is scaled down to fit: its red right half is printed too.
            using (Bitmap image = new Bitmap(3000, 1000))
            using (Graphics g = Graphics.FromImage(image))
            using (MemoryStream png = new MemoryStream())
            {
                g.Clear(Color.Blue);
                // The left half, x from 0 to 1499, stays blue; the right half, from x 1500 on, is
                // red.
                g.FillRectangle(Brushes.Red, 1500, 0, 1500, 1000);
                image.Save(png, ImageFormat.Png);
                Assert.Equal("Ok", Json(Service.Post("PrintJpg", JsonConvert.SerializeObject(new { Content = Convert.ToBase64String(png.ToArray()) }))));
            }
            // pdftoppm with -singlefile writes its output to this prefix plus ".png", which ends
            // the loop.
            string page = Path.Combine(Path.GetTempPath(), "page-" + Guid.NewGuid().ToString("N"));
            for (int i = 0; i < 300 && !File.Exists(page + ".png"); i++)
            {
                Thread.Sleep(200);
                // The newest PDF is converted only once a third new file exists, that is, once the
                // wide image has been printed.
                string pdf = Directory.GetFiles(output).OrderBy(File.GetLastWriteTimeUtc).Last();
                if (Directory.GetFiles(output).Length == before + 3)
                    Process.Start("pdftoppm", "-r 20 -png -singlefile \"" + pdf + "\" " + page).WaitForExit();
            }
            using (Bitmap printed = new Bitmap(page + ".png"))
                Assert.Contains(Enumerable.Range(0, printed.Width * printed.Height).Select(i => printed.GetPixel(i % printed.Width, i / printed.Width)), c => c.R > 200 && c.G < 60 && c.B < 60);
        }

        [Fact]
        public void Scanner_Scan_gives_a_jpeg_page()
        {
            byte[] page = Convert.FromBase64String(Json(Service.Get("Scanner_Scan")));
            // FF D8 is the JPEG start-of-image marker; a height greater than the width means a
            // portrait page.
            Assert.Equal(new byte[] { 0xFF, 0xD8 }, page.Take(2));
            using (System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(page)))
                Assert.True(image.Height > image.Width);
        }

        [Fact]
        public void FingerPrint_Scan_answers_the_error_of_the_missing_reader()
        {
            // The missing reader shows up as an error naming ole32, and the second call shows that
            // the program still answers afterwards.
            Assert.Contains("ole32", Json(Service.Get("FingerPrint_Scan")));
            Assert.Equal("true", Json(Service.Get("CheckAvailibale")));
        }

        [Fact]
        public void GetCertificate_posted_as_a_body_answers_that_no_certificate_was_chosen()
        {
            // The body is a JSON string literal, and the raw answer is checked without unwrapping
            // it.
            string answer = Service.Post("GetCertificate", "\"نامه\"");
            Assert.Contains("گواهی انتخاب نشد", answer);
        }
    }
}

/*
 * Maps each web call onto a helper class: PKE for certificates, SignPad for signatures,
 * PrintUtility for printing and showing files, and one of four terminal classes for card payments.
 * CallPos picks the terminal from the request or from the settings that frmMinPOS reads.
 * SetPrinted and Office_Print meet only through PrintUtility's static dic and dicError, so a
 * page's report on a job reaches a print run started by an earlier call. Where an operation
 * catches exceptions, the page gets the exception's message in place of the result. The two policy
 * operations return fixed XML that lets any domain call this host.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.ServiceModel.Web;
using System.Text;
using ClientUtility;
using FPTBLib;
using Newtonsoft.Json;
using Rad.CYVORIA.Classes4Serialize;

namespace CMSHelperService
{
    /// <summary>
    /// Answers the web pages' calls; each operation hands the work to the ClientUtility class that
    /// does it.
    /// </summary>
    public class CMSHelper : ICMSHelper, IPolicyRetriever
    {
        /// <summary>
        /// Identical to GetCertificate; both pass false as PKE's second argument.
        /// </summary>
        public string GetCertificateWeb(string msg)
        {
            return new PKE().GetCert(msg, false);
        }

        /// <summary>
        /// Any answer means the service is up; the body is the text true, not a JSON boolean.
        /// </summary>
        public string CheckAvailibale()
        {
            return "true";
        }

        public string OpenUrl(string url)
        {
            try
            {
                // When GroupPrint finds no browser it returns "", Process.Start then throws, and
                // the catch hands the page that message.
                Process.Start(GroupPrint.GetSystemDefaultBrowser(), url);
                // An empty string means success; a non-empty one is an error text.
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// State "1" ends PrintProcess's wait for id as printed; any other state as failed.
        /// </summary>
        public string SetPrinted(string id, string state)
        {
            // Only the exact string "1" counts as printed; "01", " 1" or null are all stored as
            // failures.
            if (state == "1")
                PrintUtility.dic.Remove(id);
            else
                PrintUtility.dicError[id] = state;
            return "";
        }

        public string POS_SendTrans(string msg)
        {
            // The method name must match a public method of the terminal class, because CallPos
            // finds it by reflection.
            return CallPos(msg, "SendTrans");
        }

        public string SignPad_GetSign(string msg)
        {
            return new SignPad().GetSignData(msg);
        }

        public string POS_InquiryByBillNo(string msg)
        {
            return CallPos(msg, "InquiryByBillNo");
        }

        public string POS_InquiryByRefNo(string msg)
        {
            return CallPos(msg, "InquiryByRefNo");
        }

        /// <summary>
        /// The request's PosName, else the settings' DefaultPos, picks the terminal; the answer is
        /// the JSON that the terminal's method of that name returns.
        /// </summary>
        private string CallPos(string msg, string method)
        {
            JudCashPosData posdata = JsonConvert.DeserializeObject<JudCashPosData>(msg);
            string posName = posdata.PosName;
            // Example: {"PosName":""} with DefaultPos "Pec" in the settings gives POSPecUtility.
            // With no settings file posName stays null and falls to the default branch's error
            // JSON.
            if (string.IsNullOrEmpty(posName))
            {
                AsanPardakhtSetting setting = frmMinPOS.GetAsanPardakhtSetting();
                posName = setting == null ? null : setting.DefaultPos;
            }
            object pos;
            // Names are matched exactly and case-sensitively; "pec" is not "Pec".
            switch (posName)
            {
                case "Melli": pos = new POSUtility(); break;
                case "MelliNetWork": pos = new POSMelliNetWork(); break;
                case "Pec": pos = new POSPecUtility(); break;
                case "AsanPardakht": pos = new POSAsanPardakhtUtility(); break;
                default:
                    return JsonConvert.SerializeObject(new JudCashFromPerson { ErrorMessage = "کارتخوان " + posName + " شناخته نشد" });
            }
            // This looks for a public method with exactly one JudCashPosData parameter, so the
            // four classes need no shared interface. A class without such a method gets the second
            // error JSON instead of an exception.
            System.Reflection.MethodInfo call = pos.GetType().GetMethod(method, new[] { typeof(JudCashPosData) });
            if (call == null)
                return JsonConvert.SerializeObject(new JudCashFromPerson { ErrorMessage = "کارتخوان " + posName + " این عملیات را ندارد: " + method });
            // An exception inside the terminal method arrives wrapped in
            // TargetInvocationException, and a non-string result fails this cast.
            return (string)call.Invoke(pos, new object[] { posdata });
        }

        public string GetCertificate(string msg)
        {
            return new PKE().GetCert(msg, false);
        }

        /// <summary>
        /// Writes text to no.doc in the temp folder and opens it with its program, as ShowData
        /// opens files.
        /// </summary>
        public string Office_OpenWord(string text, string no)
        {
            // A repeated no overwrites the earlier file. The text is written as UTF-8 under a .doc
            // name, whatever its content.
            string path = Path.Combine(Path.GetTempPath(), no + ".doc");
            File.WriteAllText(path, text);
            // FileName alone with the .NET Framework default UseShellExecute opens the file with
            // the program registered for .doc.
            var procInfo = new ProcessStartInfo();
            procInfo.FileName = path;
            var proc = new Process();
            proc.StartInfo = procInfo;
            proc.Start();
            // Returns at once; it does not wait for the document's program.
            return "Ok";
        }

        public string Office_Print(string urllist, string delimiter)
        {
            return new PrintUtility().PrintProcess(urllist, delimiter);
        }

        /// <summary>
        /// Prints headerText, then data, on the default printer in the settings' print font,
        /// aligned 0 left, 1 right, 2 centre.
        /// </summary>
        public string Direct_Print(string data, int leftRightCenter, string headerText)
        {
            AsanPardakhtSetting setting = frmMinPOS.GetAsanPardakhtSetting();
            // Falls back to the system font when the settings file is missing or has no print
            // font.
            Font font = (setting == null ? null : setting.Font4PaymentPrint) ?? SystemFonts.DefaultFont;
            StringFormat format = new StringFormat();
            // 1 gives Far (right), 2 gives Center, and any other value, 0 or 7 alike, gives Near
            // (left).
            format.Alignment = leftRightCenter == 1 ? StringAlignment.Far : leftRightCenter == 2 ? StringAlignment.Center : StringAlignment.Near;

            PrintDocument pd = new PrintDocument();
            // StandardPrintController prints without the progress dialog that PrintDocument shows
            // by default.
            pd.PrintController = new StandardPrintController();
            pd.PrintPage += (sndr, args) =>
            {
                // Everything goes on one page: HasMorePages is never set, and text beyond
                // MarginBounds is clipped.
                args.Graphics.DrawString(headerText + Environment.NewLine + data, font, Brushes.Black, args.MarginBounds, format);
            };
            // No PrinterSettings are set, so the job goes to the default printer.
            pd.Print();
            return "Ok";
        }

        public string GetDetailSystem()
        {
            NetworkInterface[] interfaces = NetworkInterface.GetAllNetworkInterfaces();
            ComputerDetail detail = new ComputerDetail();
            // Lists IPv4 addresses of every interface, including loopback and interfaces that are
            // down.
            detail.LocalIPAddress = interfaces.SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork).Select(a => a.Address.ToString()).ToList();
            // PhysicalAddress gives hex without separators, such as 001122334455; loopback's empty
            // address is dropped.
            detail.MACAddress = interfaces.Select(n => n.GetPhysicalAddress().ToString()).Where(m => m != "").ToList();
            detail.MachineName = Environment.MachineName;
            detail.DomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            return JsonConvert.SerializeObject(detail);
        }

        /// <summary>
        /// One page from the scanner, as Base64 JPEG.
        /// </summary>
        public string Scanner_Scan()
        {
            // WIA's own dialog lets the user pick the scanner and scan; JPEG is the format asked
            // for.
            WIA.ImageFile image = new WIA.CommonDialog().ShowAcquireImage(WIA.WiaDeviceType.ScannerDeviceType, WIA.FormatID.wiaFormatJPEG);
            return Convert.ToBase64String((byte[])image.FileData.get_BinaryData());
        }

        /// <summary>
        /// One image from the fingerprint reader, or the error text.
        /// </summary>
        public string FingerPrint_Scan()
        {
            try
            {
                FPTB fptb = new FPTB();
                fptb.Connect(fptb.GetDevice(), 0);
                string image = fptb.GetImage();
                fptb.DisConnect();
                return image;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Plain int addition, unchecked by default in C#, so int.MaxValue + 1 wraps to
        /// int.MinValue.
        /// </summary>
        public int Add(int lv, int rv)
        {
            return lv + rv;
        }

        public string PrintPdf(string Content)
        {
            // The type is fixed to "pdf"; ShowData is the operation that takes a caller's type.
            return new PrintUtility().PrintPdf(Content, "pdf");
        }

        public string PrintJpg(string Content)
        {
            return new PrintUtility().PrintJpg(Content);
        }

        public string ShowData(string Content, string Type)
        {
            return new PrintUtility().ShowData(Content, Type);
        }

        public Stream GetSilverlightPolicy()
        {
            // Allows any domain and any request headers on every path of this host.
            return Policy(@"<?xml version=""1.0"" encoding=""utf-8""?>
<access-policy>
  <cross-domain-access>
    <policy>
      <allow-from http-request-headers=""*"">
        <domain uri=""*""/>
      </allow-from>
      <grant-to>
        <resource path=""/"" include-subpaths=""true""/>
      </grant-to>
    </policy>
  </cross-domain-access>
</access-policy>");
        }

        public Stream GetFlashPolicy()
        {
            return Policy(@"<?xml version=""1.0""?>
<!DOCTYPE cross-domain-policy SYSTEM ""http://www.macromedia.com/xml/dtds/cross-domain-policy.dtd"">
<cross-domain-policy>
  <allow-access-from domain=""*"" />
</cross-domain-policy>");
        }

        private Stream Policy(string xml)
        {
            // WebOperationContext.Current exists only inside a WCF web call. Without this header
            // the returned Stream would go out as application/octet-stream.
            WebOperationContext.Current.OutgoingResponse.ContentType = "application/xml";
            // UTF-8 matches the encoding the XML declares; GetBytes adds no byte-order mark.
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }
    }
}

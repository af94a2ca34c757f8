// Stand-in for WIA (Windows Image Acquisition), the scanner device (a device). Acquiring gives one
// blank white A4 page at 100 dpi, in the format asked for.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WIA
{
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1
    }

    public static class FormatID
    {
        public const string wiaFormatJPEG = "{B96B3CAE-0728-11D3-9D7B-0000F81EF32E}";
    }

    public class Vector
    {
        readonly byte[] data;

        internal Vector(byte[] data)
        {
            this.data = data;
        }

        public object get_BinaryData()
        {
            return data;
        }
    }

    public class ImageFile
    {
        internal ImageFile(byte[] data)
        {
            FileData = new Vector(data);
        }

        public Vector FileData { get; private set; }
    }

    public class CommonDialog
    {
        /// <summary>
        /// Unlike WIA, which shows its dialogs and scans from the device, this stub shows no dialog
        /// and ignores DeviceType.
        /// </summary>
        public ImageFile ShowAcquireImage(WiaDeviceType DeviceType, string FormatID)
        {
            using (Bitmap page = new Bitmap(827, 1169))
            using (MemoryStream ms = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(page))
                    g.Clear(Color.White);
                page.Save(ms, FormatID == WIA.FormatID.wiaFormatJPEG ? ImageFormat.Jpeg : ImageFormat.Bmp);
                return new ImageFile(ms.ToArray());
            }
        }
    }
}

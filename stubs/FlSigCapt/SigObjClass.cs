// Stand-in for the signature object of the Wacom STU pad's COM server (a device); compiled into
// ClientUtility. It holds the strokes of one capture, renders them and gives them out as data.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace FLSIGCTLLib
{
    public class SigObjClass : SigObj
    {
        readonly List<Point[]> strokes;
        readonly string who, why;
        readonly Dictionary<string, string> extraData = new Dictionary<string, string>();

        internal SigObjClass(List<Point[]> strokes, string who, string why)
        {
            this.strokes = strokes;
            this.who = who;
            this.why = why;
        }

        public string SigText { get; set; }

        /// <summary>
        /// The strokes, who, why and the ExtraData entries, as UTF-8 JSON bytes.
        /// </summary>
        public object SigData
        {
            get
            {
                var data = new { Who = who, Why = why, Strokes = strokes.Select(s => s.Select(p => new[] { p.X, p.Y })), ExtraData = extraData };
                return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            }
            set { throw new NotSupportedException(); }
        }

        public string this[string Key]
        {
            get { return extraData.TryGetValue(Key, out string value) ? value : null; }
            set { extraData[Key] = value; }
        }

        /// <summary>
        /// Draws the strokes, scaled to fit inside the padding, into a PNG at OutputFilename.
        /// Colours are 0x00RRGGBB.
        /// </summary>
        public object RenderBitmap(string OutputFilename, int DimensionX, int DimensionY, string MimeType, float InkWidth, uint InkColor, uint BackgroundColor, float PaddingX, float PaddingY, RBFlags Flags)
        {
            int minX = strokes.SelectMany(s => s).Min(p => p.X), maxX = strokes.SelectMany(s => s).Max(p => p.X);
            int minY = strokes.SelectMany(s => s).Min(p => p.Y), maxY = strokes.SelectMany(s => s).Max(p => p.Y);
            float scale = Math.Min((DimensionX - 2 * PaddingX) / Math.Max(1, maxX - minX), (DimensionY - 2 * PaddingY) / Math.Max(1, maxY - minY));
            using (Bitmap bitmap = new Bitmap(DimensionX, DimensionY))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Pen pen = new Pen(Color.FromArgb(255, Color.FromArgb((int)InkColor)), InkWidth))
            {
                g.Clear(Color.FromArgb(255, Color.FromArgb((int)BackgroundColor)));
                g.SmoothingMode = SmoothingMode.AntiAlias;
                foreach (Point[] stroke in strokes)
                    g.DrawLines(pen, stroke.Select(p => new PointF(PaddingX + (p.X - minX) * scale, PaddingY + (p.Y - minY) * scale)).ToArray());
                bitmap.Save(OutputFilename, ImageFormat.Png);
            }
            return null;
        }
    }
}

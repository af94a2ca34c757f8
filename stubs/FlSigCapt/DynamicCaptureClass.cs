// Stand-in for the capture dialog of the Wacom STU pad's COM server (a device); compiled into
// ClientUtility. A capture always succeeds with three strokes the stand-in makes itself.
using System;
using System.Collections.Generic;
using System.Drawing;
using FLSIGCTLLib;

namespace FlSigCaptLib
{
    public class DynamicCaptureClass : DynamicCapture
    {
        public DynamicCaptureResult Capture(ISigCtl2 SigCtl, object Who, object Why, object What, object Key)
        {
            List<Point[]> strokes = new List<Point[]>();
            for (int s = 0; s < 3; s++)
            {
                Point[] stroke = new Point[20];
                for (int i = 0; i < stroke.Length; i++)
                {
                    double t = i / 19.0;
                    stroke[i] = s == 2
                        ? new Point(100 + (int)(1600 * t), 1100)
                        : new Point(100 + 800 * s + (int)(700 * t), 700 + (int)(300 * Math.Sin(t * Math.PI * (s + 1))));
                }
                strokes.Add(stroke);
            }
            ((SigCtlClass)SigCtl).Signature = new SigObjClass(strokes, Who as string, Why as string);
            return DynamicCaptureResult.DynCaptOK;
        }
    }
}

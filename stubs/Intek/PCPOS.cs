// Stand-in for Intek.PcPosLibrary, the Parsian card terminal (a device). It approves the sale it
// is sent and answers it as raw text; the card and reference numbers are its own.
using System;
using System.Threading;

namespace Intek.PcPosLibrary
{
    public class PCPOS
    {
        public enum cnType
        {
            LAN,
            SERIAL
        }

        public class PosResponse
        {
            public string RawResponse { get; set; }
        }

        static int lastTrace;

        public cnType ConnectionType { get; set; }
        public string Ip { get; set; }
        public int Port { get; set; }
        public string ComPort { get; set; }
        public string Amount { get; set; }
        public string Warehoff1 { get; set; }
        public PosResponse Response { get; private set; }

        public void send_transaction()
        {
            if (ConnectionType == cnType.LAN && (string.IsNullOrEmpty(Ip) || Port == 0))
                throw new InvalidOperationException("LAN connection needs Ip and Port");
            if (ConnectionType == cnType.SERIAL && string.IsNullOrEmpty(ComPort))
                throw new InvalidOperationException("SERIAL connection needs ComPort");
            DateTime now = DateTime.Now;
            string trace = Interlocked.Increment(ref lastTrace).ToString("D6");
            Response = new PosResponse
            {
                RawResponse = "RespCode=00;Amount=" + Amount + ";Warehoff1=" + Warehoff1 + ";PAN=589210******3321;Trace=" + trace
                    + ";RRN=" + now.ToString("yyMMddHH") + trace + ";DateTime=" + now.ToString("yyyyMMddHHmmss")
            };
        }
    }
}

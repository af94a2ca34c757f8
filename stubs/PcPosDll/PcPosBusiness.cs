// Stand-in for PcPosDll, the Bank Melli card terminal on the network (a device). The sale is
// identified by the sale id it is given; the amount keyed in at the terminal, the card, terminal
// and merchant numbers are its own.
using System;
using System.Threading;

namespace PcPosDll
{
    public enum PcPosConnectionType
    {
        Lan,
        Serial
    }

    public class PosResult
    {
        public string ResponseCode { get; set; }
        public string CardNo { get; set; }
        public string OptionalField { get; set; }
        public string Merchant { get; set; }
        public string Amount { get; set; }
        public string Rrn { get; set; }
        public string TransactionNo { get; set; }
        public string Terminal { get; set; }
        public string TransactionDate { get; set; }
        public string TransactionTime { get; set; }
    }

    public class PcPosBusiness
    {
        const string KeyedInAmount = "120000";
        static int lastTrace;
        string saleId;

        public string PcPosIp { get; set; }
        public int PcPosPort { get; set; }
        public PcPosConnectionType PcPosMode { get; set; }
        public int[] PcPosRetryTimeOut { get; set; }
        public int[] PcPosResponseTimeout { get; set; }

        public void SetSaleId(string saleId)
        {
            this.saleId = saleId;
        }

        public PosResult SyncPcPosInquiriedSaleIdentifiedTransaction()
        {
            if (string.IsNullOrEmpty(PcPosIp))
                return new PosResult { ResponseCode = "91", OptionalField = saleId };
            DateTime now = DateTime.Now;
            string trace = Interlocked.Increment(ref lastTrace).ToString("D6");
            return new PosResult
            {
                ResponseCode = "00", OptionalField = saleId, Amount = KeyedInAmount,
                CardNo = "627353******7788", Merchant = "000000011223344", Terminal = "76001234",
                TransactionNo = trace, Rrn = now.ToString("yyMMddHH") + trace,
                TransactionDate = now.ToString("yyyy/MM/dd"), TransactionTime = now.ToString("HH:mm:ss")
            };
        }
    }
}

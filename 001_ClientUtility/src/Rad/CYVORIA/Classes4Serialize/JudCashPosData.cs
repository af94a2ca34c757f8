/*
 * Groups the inputs for one device transaction as auto-properties: only Timeout is numeric, while
 * the amount, dates and codes stay strings whose format is not checked here.
 */
namespace Rad.CYVORIA.Classes4Serialize
{
    public class JudCashPosData
    {
        public string ComportName { get; set; }
        public string TerminalNo { get; set; }
        public string MerchantNo { get; set; }
        public string BillNo { get; set; }
        public string Amount { get; set; }
        public string TransDate { get; set; }
        public string TransTime { get; set; }
        public int Timeout { get; set; }
        public string RefNo { get; set; }
        public string PosName { get; set; }
        public string Tashim { get; set; }

        public JudCashPosData()
        {

        }
    }
}

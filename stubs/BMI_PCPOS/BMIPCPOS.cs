// Stand-in for the BMI_PCPOS library of the Bank Melli card terminal on a serial port (a device).
// It answers from the request it is given, the clock and its own memory of the sales it approved
// in this process; the card number and its balance are its own. The terminal sits on COM1.
using System;
using System.Collections.Generic;
using System.Threading;

namespace BMI_PCPOS
{
    public class BMIPCPOS
    {
        public class PCPOSEventArg : EventArgs
        {
            public string BillNo { get; set; }
            public string Amount { get; set; }
            public string PosRes { get; set; }
            public string SwitchRes { get; set; }
            public string SwitchDate { get; set; }
            public string SwitchTime { get; set; }
            public string TerminalNo { get; set; }
            public string TraceNo { get; set; }
            public string CardNo { get; set; }
            public string RefNo { get; set; }
            public string MerchantNo { get; set; }
        }

        public event EventHandler<PCPOSEventArg> Data_Received;

        const string TerminalPort = "COM1";
        const int PortNotOpened = -90;
        static readonly List<PCPOSEventArg> approved = new List<PCPOSEventArg>();
        static int lastTrace;
        static long cardBalance = 900000000;

        public int SendTrans(string comPort, string terminalNo, string merchantNo, string billNo, string amount, string transDate, string transTime, int timeout)
        {
            if (comPort != TerminalPort)
                return PortNotOpened;
            DateTime now = DateTime.Now;
            PCPOSEventArg sale = new PCPOSEventArg
            {
                BillNo = billNo, Amount = amount, TerminalNo = terminalNo, MerchantNo = merchantNo,
                PosRes = "00", SwitchRes = "00", CardNo = "603799******4021",
                SwitchDate = now.ToString("yyyyMMdd"), SwitchTime = now.ToString("HHmmss")
            };
            lock (approved)
            {
                lastTrace++;
                sale.TraceNo = lastTrace.ToString("D6");
                sale.RefNo = now.ToString("yyMMddHH") + sale.TraceNo;
                approved.Add(sale);
                long paid;
                long.TryParse(amount, out paid);
                cardBalance -= paid;
            }
            Answer(sale);
            return 0;
        }

        public int InquiryByBillNo(string comPort, string terminalNo, string merchantNo, string billNo, string amount, string transDate, int timeout)
        {
            if (comPort != TerminalPort)
                return PortNotOpened;
            Answer(Find(s => s.BillNo == billNo) ?? NotFound(billNo, amount, terminalNo, merchantNo));
            return 0;
        }

        public int InquiryByRefNo(string comPort, string terminalNo, string merchantNo, string refNo, int timeout)
        {
            if (comPort != TerminalPort)
                return PortNotOpened;
            PCPOSEventArg answer = Find(s => s.RefNo == refNo) ?? NotFound("", "0", terminalNo, merchantNo);
            Answer(answer);
            return 0;
        }

        /// <summary>
        /// The card's balance comes back in Amount.
        /// </summary>
        public int GetBalance(string comPort, string terminalNo, string merchantNo, int timeout)
        {
            if (comPort != TerminalPort)
                return PortNotOpened;
            DateTime now = DateTime.Now;
            lock (approved)
                Answer(new PCPOSEventArg
                {
                    Amount = cardBalance.ToString(), TerminalNo = terminalNo, MerchantNo = merchantNo, PosRes = "00", SwitchRes = "00",
                    CardNo = "603799******4021", SwitchDate = now.ToString("yyyyMMdd"), SwitchTime = now.ToString("HHmmss")
                });
            return 0;
        }

        static PCPOSEventArg Find(Predicate<PCPOSEventArg> match)
        {
            lock (approved)
                return approved.FindLast(match);
        }

        /// <summary>
        /// "25": the terminal holds no such transaction.
        /// </summary>
        static PCPOSEventArg NotFound(string billNo, string amount, string terminalNo, string merchantNo)
        {
            DateTime now = DateTime.Now;
            return new PCPOSEventArg
            {
                BillNo = billNo, Amount = amount, TerminalNo = terminalNo, MerchantNo = merchantNo,
                PosRes = "25", SwitchRes = "00", SwitchDate = now.ToString("yyyyMMdd"), SwitchTime = now.ToString("HHmmss")
            };
        }

        /// <summary>
        /// The terminal answers on its own thread, as the serial port does.
        /// </summary>
        void Answer(PCPOSEventArg e)
        {
            new Thread(() => Data_Received?.Invoke(this, e)) { IsBackground = true }.Start();
        }
    }
}

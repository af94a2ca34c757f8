// Stand-in for PosInterface, the Asan Pardakht card terminal (a device). It approves the payment it
// is asked for and answers an inquiry with the last payment it approved in this process; card,
// terminal and merchant numbers are its own.
using System;
using System.Threading;

namespace PosInterface
{
    public class PaymentResult
    {
        public int ErrorCode { get; set; }
        public string ErrorMsg { get; set; }
        public string CardNumber { get; set; }
        public string InvoiceNumber { get; set; }
        public string MerchantId { get; set; }
        public string PaymentAmount { get; set; }
        public string RRN { get; set; }
        public string Stan { get; set; }
        public string TerminalId { get; set; }
        public string DateTime { get; set; }
    }

    public class PCPos
    {
        static PaymentResult lastApproved;
        static int lastStan;
        bool initialised;

        public bool DisablePosResponse { get; set; }
        public int TimeOutPerTransaction { get; set; }

        public void InitLAN(string ip, int port)
        {
            initialised = true;
        }

        public void InitSerial(string comPort, int baudRate)
        {
            initialised = true;
        }

        public PaymentResult DoSyncPaymentWithInquiry(int serviceCode, string amount, string payerId, string invoiceNumber, DateTime date)
        {
            if (!initialised)
                return NotInitialised();
            string stan = Interlocked.Increment(ref lastStan).ToString("D6");
            PaymentResult approved = new PaymentResult
            {
                ErrorCode = 0, CardNumber = "504172******6012", InvoiceNumber = invoiceNumber, MerchantId = "330000123",
                PaymentAmount = amount, Stan = stan, RRN = date.ToString("yyMMddHH") + stan, TerminalId = "33001122",
                DateTime = date.ToString("yyyyMMddHHmmss")
            };
            lastApproved = approved;
            return approved;
        }

        public PaymentResult DoSyncInquiry()
        {
            if (!initialised)
                return NotInitialised();
            return lastApproved ?? new PaymentResult { ErrorCode = 25, ErrorMsg = "تراکنشی یافت نشد" };
        }

        static PaymentResult NotInitialised()
        {
            return new PaymentResult { ErrorCode = 2, ErrorMsg = "ارتباط با کارتخوان برقرار نشد" };
        }
    }
}

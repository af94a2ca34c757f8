/*
 * Drives the terminal utilities of ClientUtility through their public calls and checks their JSON
 * answers, read as JudCashFromPerson. Each request is a JudCashPosData with a fixed terminal, date
 * and time. Settings come from the shipped AsanPardakhtSetting.json, changed or removed for one
 * block through Helpers.Settings and NoSettings. Some tests send a sale and then use it in a later
 * call, so they depend on state kept within the process, such as POSUtility.hashposdata and the
 * last approved AsanPardakht payment.
 */
using ClientUtility;
using Newtonsoft.Json;
using Rad.CYVORIA.Classes4Serialize;
using Xunit;

namespace Tests
{
    public class PosTests
    {
        static JudCashFromPerson Record(string json)
        {
            return JsonConvert.DeserializeObject<JudCashFromPerson>(json);
        }

        /// <summary>
        /// By default the port is COM1 and there is no merchant number; tests pass another port and
        /// merchant 111 to reach other paths.
        /// </summary>
        static JudCashPosData Sale(string bill, string amount, string port = "COM1", string merchant = null)
        {
            return new JudCashPosData { BillNo = bill, Amount = amount, ComportName = port, MerchantNo = merchant, TerminalNo = "T7", TransDate = "1403/05/10", TransTime = "101010" };
        }

        [Fact]
        public void Melli_SendTrans_returns_the_sale_and_caches_it()
        {
            // Amount is a string in the request, but PayedAmount comes back as a number: "50000"
            // gives 50000.
            JudCashFromPerson pc = Record(new POSUtility().SendTrans(Sale("M-1", "50000")));

            Assert.Null(pc.ErrorMessage);
            Assert.Equal(50000, pc.PayedAmount);
            Assert.Equal("M-1", pc.BillNo);
            Assert.False(string.IsNullOrEmpty(pc.BankReferenceNo));
            // The expected ClientNumber is the same fixed merchant number that GetMerchantNo
            // returns further down.
            Assert.Equal("000000001234567", pc.ClientNumber);
            // hashposdata is keyed by the bank reference number followed by the amount string, for
            // example reference + "50000".
            Assert.Equal("M-1", POSUtility.hashposdata[pc.BankReferenceNo + "50000"].BillNo);
        }

        [Fact]
        public void Melli_retries_COM9_on_COM1_and_reports_a_refused_port()
        {
            // COM9 with merchant 111 must still succeed (retried on COM1, by the test's name),
            // while COM5 must give error -90.
            Assert.Equal("M-2", Record(new POSUtility().SendTrans(Sale("M-2", "1000", "COM9", "111"))).BillNo);
            Assert.Equal("-90", Record(new POSUtility().SendTrans(Sale("M-3", "1000", "COM5", "111"))).ErrorMessage);
        }

        [Fact]
        public void Melli_InquiryByBillNo_finds_an_approved_sale_and_reports_an_unknown_bill()
        {
            new POSUtility().SendTrans(Sale("M-4", "7000"));

            // Both inquiries use the same amount; only the bill number differs.
            JudCashFromPerson found = Record(new POSUtility().InquiryByBillNo(Sale("M-4", "7000")));
            JudCashFromPerson missing = Record(new POSUtility().InquiryByBillNo(Sale("M-404", "7000")));

            Assert.Equal(7000, found.PayedAmount);
            Assert.Null(found.ErrorMessage);
            // An unknown bill gives terminal code 25, both in PosRes and in the error text.
            Assert.Equal("25", missing.PosRes);
            Assert.Contains("25", missing.ErrorMessage);
        }

        [Fact]
        public void Melli_InquiryByRefNo_answers_from_the_cache_without_the_terminal()
        {
            JudCashFromPerson sale = Record(new POSUtility().SendTrans(Sale("M-5", "9000")));
            // The inquiry goes to COM5, where a sale fails in the test above, so success here
            // shows the answer comes from hashposdata by RefNo and amount.
            JudCashPosData inquiry = Sale("M-5", "9000", "COM5", "111");
            inquiry.RefNo = sale.BankReferenceNo;

            JudCashFromPerson pc = Record(new POSUtility().InquiryByRefNo(inquiry));

            Assert.Equal("M-5", pc.BillNo);
            Assert.Null(pc.ErrorMessage);
        }

        [Fact]
        public void Melli_GetBalance_and_merchant_number_from_the_settings_and_each_call_gets_its_own_answer()
        {
            POSUtility pos = new POSUtility();
            JudCashFromPerson balance = Record(pos.GetBalance(Sale(null, null, "COM9")));
            Assert.Null(balance.ErrorMessage);
            // After the COM9 balance call, the utility's ComunicationMelli must read COM1.
            Assert.Equal("COM1", pos.ComunicationMelli);
            Assert.Equal("M-6", Record(pos.SendTrans(Sale("M-6", "1500"))).BillNo);
            // The second balance must be the first minus the 1500 sale, so each call must read a
            // fresh balance.
            Assert.Equal(balance.PayedAmount - 1500, Record(pos.GetBalance(Sale(null, null))).PayedAmount);
            Assert.Equal("000000001234567", new POSUtility().GetMerchantNo(""));
        }

        [Fact]
        public void MelliNetWork_SendTrans_carries_the_terminals_result()
        {
            // Amount 0 is sent, yet PayedAmount must be positive, so the amount must come from the
            // terminal.
            JudCashFromPerson pc = Record(new POSMelliNetWork().SendTrans(Sale("N-1", "0")));

            // The expected code is the three-digit 000, unlike AsanPardakht's two-digit 00.
            Assert.Equal("000", pc.PosRes);
            Assert.Equal("N-1", pc.BillNo);
            Assert.True(pc.PayedAmount > 0);
            Assert.False(string.IsNullOrEmpty(pc.BankReferenceNo));
            Assert.False(string.IsNullOrEmpty(pc.SourceCreditCardNo));
            // PaymentTime keeps only hours and minutes.
            Assert.Matches(@"^\d\d:\d\d$", pc.PaymentTime);
        }

        [Fact]
        public void Pec_SendTrans_over_LAN_and_COM_returns_the_raw_response()
        {
            // A successful Pec sale returns the terminal's raw text and not JSON, so it is
            // searched with Contains; the blocks after it switch the settings to COM.
            Assert.Contains("Warehoff1=P-1", new POSPecUtility().SendTrans(Sale("P-1", "3000")));
            using (Helpers.Settings(s => { s.pcPosConfigPEC.ComunicationType = "COM"; s.pcPosConfigPEC.ComportName = "COM1"; }))
                Assert.Contains("Amount=3100", new POSPecUtility().SendTrans(Sale("P-2", "3100")));
            // COM with no port name must fail with the Parsian connection error, given as JSON.
            using (Helpers.Settings(s => { s.pcPosConfigPEC.ComunicationType = "COM"; s.pcPosConfigPEC.ComportName = null; }))
                Assert.Contains("خطا در ارتباط با دستگاه کارتخوان پارسیان", Record(new POSPecUtility().SendTrans(Sale("P-3", "1"))).ErrorMessage);
        }

        [Fact]
        public void Pec_and_AsanPardakht_report_missing_settings()
        {
            using (Helpers.NoSettings())
            {
                // The expected text ends in a space.
                Assert.Equal("خطا در بازخوانی تنظیمات ", Record(new POSPecUtility().SendTrans(Sale("P-4", "1"))).ErrorMessage);
                Assert.Equal("خطا در بازخوانی تنظیمات ", Record(new POSAsanPardakhtUtility().SendTrans(Sale("A-0", "1"))).ErrorMessage);
            }
        }

        [Fact]
        public void AsanPardakht_SendTrans_then_InquiryByBillNo_on_both_utilities_finds_only_that_bill()
        {
            JudCashFromPerson sale = Record(new POSAsanPardakhtUtility().SendTrans(Sale("A-1", "25000")));
            Assert.Equal("00", sale.PosRes);
            Assert.Equal(25000, sale.PayedAmount);

            Assert.Equal("A-1", Record(new POSAsanPardakhtUtility().InquiryByBillNo(Sale("A-1", null))).BillNo);
            // POSPecUtility's bill inquiry must return the same BankReferenceNo as the
            // AsanPardakht sale.
            Assert.Equal(sale.BankReferenceNo, Record(new POSPecUtility().InquiryByBillNo(Sale("A-1", null))).BankReferenceNo);
            // A-0 was never approved, so both utilities must report that no transaction has that
            // invoice number.
            Assert.Equal("تراکنشی با این شماره فاکتور یافت نشد", Record(new POSAsanPardakhtUtility().InquiryByBillNo(Sale("A-0", null))).ErrorMessage);
            Assert.Equal("تراکنشی با این شماره فاکتور یافت نشد", Record(new POSPecUtility().InquiryByBillNo(Sale("A-0", null))).ErrorMessage);
        }

        [Fact]
        public void AsanPardakht_rejects_a_bad_port_and_an_unset_connection()
        {
            // A non-numeric PortNO must fail while the settings are read; StartsWith allows text
            // after the fixed prefix.
            using (Helpers.Settings(s => s.PortNO = "port"))
                Assert.StartsWith("خطا در بازخوانی تنظیمات ", Record(new POSAsanPardakhtUtility().SendTrans(Sale("A-2", "1"))).ErrorMessage);
            // An empty ComunicationType must give the terminal's not-connected message.
            using (Helpers.Settings(s => s.ComunicationType = ""))
                Assert.Equal("ارتباط با کارتخوان برقرار نشد", Record(new POSAsanPardakhtUtility().SendTrans(Sale("A-3", "1"))).ErrorMessage);
        }

        [Fact]
        public void ToPersianCalender_converts_and_ignores_empty_dates()
        {
            // Gregorian 2024-03-20 is 1 Farvardin 1403, and 2024-03-19 is 29 Esfand 1402, the last
            // day of that year.
            Assert.Equal("1403/01/01", POSAsanPardakhtUtility.ToPersianCalender("20240320120000"));
            Assert.Equal("1402/12/29", POSPecUtility.ToPersianCalender("20240319000000"));
            Assert.Equal("", POSAsanPardakhtUtility.ToPersianCalender("00000000000000"));
        }

        [Fact]
        public void SecurityUtility_Base64_round_trip()
        {
            // "سلام" is 8 UTF-8 bytes, which Base64 turns into 12 characters ending in one padding
            // '='.
            Assert.Equal("2LPZhNin2YU=", SecurityUtility.Base64Encode("سلام"));
            Assert.Equal("سلام", SecurityUtility.Base64Decode("2LPZhNin2YU="));
        }
    }
}

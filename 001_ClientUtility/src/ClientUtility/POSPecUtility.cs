/*
 * Sends a sale to a card terminal, or asks the terminal for a bill's transaction, and returns the
 * outcome as text. Each public method loads connection settings from the shared settings form and
 * builds its own device object. On failure it writes the error into a fresh JudCashFromPerson in
 * _pc and serializes it. The sale and the inquiry use two different device libraries and read
 * different settings fields: the sale uses the nested per-terminal configuration, the inquiry uses
 * the top-level IP, port, COM port and baud rate. ToPersianCalender turns the terminal's Gregorian
 * timestamp into a Persian-calendar date.
 */
using System;
using System.Collections.Generic;
using Rad.CYVORIA.Classes4Serialize;
using Newtonsoft.Json;
using Intek.PcPosLibrary;
using PosInterface;

namespace ClientUtility
{
    public class POSPecUtility
    {
        JudCashFromPerson _pc = null;
        /// <summary>
        /// ارسال برای پرداخت 
        /// </summary>
        public string SendTrans(JudCashPosData posreqdata)
        {
            PCPOS posDevice = null;
            _pc = new JudCashFromPerson();
            try
            {
                posDevice = new PCPOS();

                AsanPardakhtSetting asanpardakhtsetting = frmMinPOS.GetAsanPardakhtSetting();
                // Null settings end the call with the settings error; a communication type other
                // than "LAN" or "COM" leaves the connection type unset by this code.
                if (asanpardakhtsetting != null)
                {
                    if (asanpardakhtsetting.pcPosConfigPEC.ComunicationType == "LAN")
                    {
                        posDevice.ConnectionType = PCPOS.cnType.LAN;
                        posDevice.Ip = asanpardakhtsetting.pcPosConfigPEC.PosIpAdress;
                        posDevice.Port = asanpardakhtsetting.pcPosConfigPEC.PosPort;
                    }
                    else if(asanpardakhtsetting.pcPosConfigPEC.ComunicationType=="COM")
                    {
                        posDevice.ConnectionType = PCPOS.cnType.SERIAL;
                        posDevice.ComPort = asanpardakhtsetting.pcPosConfigPEC.ComportName;
                    }
                }
                else
                {
                    _pc.ErrorMessage = "خطا در بازخوانی تنظیمات ";
                    return JsonConvert.SerializeObject(_pc);
                }
            }
            catch (Exception ex)
            {

                _pc.ErrorMessage = "خطا در بازخوانی تنظیمات "  + ex.Message + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }

            // Control only reaches this block once the device object has been built, because every
            // failure above has already returned.
            try
            {

                if (string.IsNullOrEmpty(posreqdata.Tashim)) posreqdata.Tashim = "";

                posDevice.Amount = posreqdata.Amount;
                // The bill number travels in the device's Warehoff1 field.
                posDevice.Warehoff1 = posreqdata.BillNo;
        
                posDevice.send_transaction();
                // On success the terminal's raw response text is returned as is, not wrapped in
                // JudCashFromPerson, so success and failure replies differ in format.
                string pp = posDevice.Response.RawResponse;
                return pp;
                
            }
            catch (Exception ex)
            {
                _pc.ErrorMessage = "خطا در ارتباط با دستگاه کارتخوان پارسیان  " + ex.Message + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }



        }

        /// <summary>
        /// استعلام شماره فاکتور
        /// </summary>
        public string InquiryByBillNo(JudCashPosData posreqdata)
        {
            PosInterface.PCPos posDevice = null;

            _pc = new JudCashFromPerson();
            try
            {
                posDevice = new PosInterface.PCPos();

                AsanPardakhtSetting asanpardakhtsetting = frmMinPOS.GetAsanPardakhtSetting();
                // With null settings no Init call runs and execution continues to the inquiry; an
                // int.Parse failure on the port or baud rate lands in the catch as a settings
                // error.
                if (asanpardakhtsetting != null)
                {
                    if (!string.IsNullOrEmpty(asanpardakhtsetting.ComunicationType) && asanpardakhtsetting.ComunicationType == "LAN")
                    {
                        posDevice.InitLAN(asanpardakhtsetting.IP, int.Parse(asanpardakhtsetting.PortNO));
                    }
                    else if (!string.IsNullOrEmpty(asanpardakhtsetting.ComunicationType) && asanpardakhtsetting.ComunicationType == "COM")
                    {
                        posDevice.InitSerial(asanpardakhtsetting.ComportName, int.Parse(asanpardakhtsetting.BoudRate));
                    }
                }
            }
            catch (Exception)
            {
                _pc.ErrorMessage = "خطا در بازخوانی تنظیمات ";
                return JsonConvert.SerializeObject(_pc);
            }

            try
            {
                posDevice.DisablePosResponse = true;
                // 120000 ms allows two minutes for the terminal to answer.
                posDevice.TimeOutPerTransaction = 120000;

                PosInterface.PaymentResult posres = posDevice.DoSyncInquiry();
                // The terminal answers with its last transaction, which must be the requested bill.
                if (posres.ErrorCode == 0 && posres.InvoiceNumber == posreqdata.BillNo)
                {
                    // ErrorCode is 0 on this branch, so PosRes and SwitchRes both become "00".
                    _pc.PosRes = posres.ErrorCode.ToString() +"0";
                    _pc.SwitchRes = posres.ErrorCode.ToString() + "0";

                    _pc.SourceCreditCardNo = posres.CardNumber;
                    _pc.BillNo = posres.InvoiceNumber;
                    _pc.ClientNumber = posres.MerchantId;
                    // A non-numeric amount makes long.Parse throw, and the catch then reports it
                    // as a terminal communication error.
                    _pc.PayedAmount = long.Parse(posres.PaymentAmount);
                    _pc.BankReferenceNo = posres.RRN;
                    _pc.ReferenceNo = posres.RRN;
                    _pc.TransactionNo = posres.Stan;
                    _pc.PosNo = posres.TerminalId;
                    _pc.PaymentDate = ToPersianCalender( posres.DateTime);
                    // Characters 8 to 11 of the timestamp are hour and minute, so a time part
                    // "1430" gives "14:30".
                    if (!string.IsNullOrEmpty(posres.DateTime))
                        _pc.PaymentTime = posres.DateTime.Substring(8, 2) + ":" + posres.DateTime.Substring(10, 2);
                    return JsonConvert.SerializeObject(_pc);
                }
                else
                {
                    // A zero code with a different invoice number means the terminal's transaction
                    // belongs to another bill, so a fixed message is used; otherwise the device's
                    // own error text is passed on.
                    _pc.ErrorMessage = posres.ErrorCode == 0 ? "تراکنشی با این شماره فاکتور یافت نشد" : posres.ErrorMsg;
                    return JsonConvert.SerializeObject(_pc);
                }

            }
            catch (Exception)
            {
                _pc.ErrorMessage = "خطا در ارتباط با دستگاه کارتخوان ";
                return JsonConvert.SerializeObject(_pc);
            }



        }

        /// <summary>
        /// Returns "" for empty input or fourteen zeros. Otherwise only the first eight characters
        /// are read, as Gregorian year, month and day, and the time is ignored. The result is
        /// written as Persian-calendar year/MM/DD with month and day padded, so month 3 becomes
        /// "03". An impossible date or non-digit text throws.
        /// </summary>
        public static string ToPersianCalender(string dateTime)
        {
            if (string.IsNullOrEmpty(dateTime) || dateTime == "00000000000000")
                return "";
           // YYYYMMDDHHmmss
            DateTime dt = new DateTime(int.Parse(dateTime.Substring(0, 4)), int.Parse(dateTime.Substring(4, 2)), int.Parse(dateTime.Substring(6, 2)));
            System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();
            string result = pc.GetYear(dt) + "/" + pc.GetMonth(dt).ToString().PadLeft(2, '0') + "/" + pc.GetDayOfMonth(dt).ToString().PadLeft(2, '0');
            return result;
        }

        public static Dictionary<string, JudCashFromPerson> hashposdata = new Dictionary<string, JudCashFromPerson>();
    }
}

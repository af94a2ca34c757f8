/*
 * Drives a card-payment terminal through the PCPos library. Each call reads connection settings
 * from frmMinPOS.GetAsanPardakhtSetting, opens a LAN or serial link, and runs either a payment or
 * an inquiry of the terminal's last transaction. A PaymentResult with ErrorCode 0 is copied field
 * by field into a JudCashFromPerson, with its date converted by ToPersianCalender, and returned as
 * JSON. Failures, from settings to device errors, put a text in ErrorMessage and come back in that
 * same JSON shape. The _pc field holds the result of the call in progress.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.DirectoryServices;
using System.Web.Security;
using System.Security.Cryptography;
using Rad.CYVORIA.Classes4Serialize;
using System.Globalization;
using Newtonsoft.Json;
using PosInterface;
using System.Xml.Serialization;

namespace ClientUtility
{
   public class POSAsanPardakhtUtility
    {
       public static Dictionary<string, JudCashFromPerson> hashposdata = new Dictionary<string, JudCashFromPerson>();
       /// <summary>
       /// Replaced at the start of each public method, so no result carries over from one call to
       /// the next.
       /// </summary>
       JudCashFromPerson _pc = null;
       public string SendTrans(JudCashPosData posreqdata)
        {
            PCPos pcPos = null;
            _pc = new JudCashFromPerson();
         
            try
            {
                pcPos = new PCPos();
                AsanPardakhtSetting aps= frmMinPOS.GetAsanPardakhtSetting();
               
                 if (aps != null)
                {
                    if (aps.ComunicationType == "LAN")
                    {
                       
                           // PortNO and BoudRate are stored as text; a non-numeric value throws
                           // here and is reported as a settings error with the exception text and
                           // stack trace.
                           pcPos.InitLAN(aps.IP, int.Parse(aps.PortNO));
                    }
                    else if (aps.ComunicationType == "COM")
                    {
                       
                        pcPos.InitSerial(aps.ComportName, int.Parse(aps.BoudRate));
                    }
                }
                else
                {
                     _pc.ErrorMessage = "خطا در بازخوانی تنظیمات " ;
                    return JsonConvert.SerializeObject(_pc);
                }

            }
            catch (Exception ex)
            {
                _pc.ErrorMessage = "خطا در بازخوانی تنظیمات " + ex.Message + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }
   
            try
            {
                if (string.IsNullOrEmpty(posreqdata.Tashim))
                    posreqdata.Tashim= "";
               pcPos.TimeOutPerTransaction = 120000;
               pcPos.DisablePosResponse = true;
               // Blocks until the terminal answers or the timeout passes; BillNo goes out as the
               // invoice number, which InquiryByBillNo later compares with the terminal's
               // InvoiceNumber.
               PaymentResult po= pcPos.DoSyncPaymentWithInquiry(313, posreqdata.Amount, "",posreqdata.BillNo, DateTime.Now);
                 if(po.ErrorCode==0)
                    { 
                        // ErrorCode is 0 in this branch, so both codes become the text "00".
                        _pc.PosRes=po.ErrorCode.ToString() + "0";
                        _pc.SwitchRes = po.ErrorCode.ToString() + "0";
                       _pc.SourceCreditCardNo = po.CardNumber;
                        _pc.BillNo  =po.InvoiceNumber;
                        _pc.ClientNumber =po.MerchantId;
                        // PaymentAmount arrives as text; a non-numeric value throws and is
                        // reported by the catch below as a device error.
                        _pc.PayedAmount = long.Parse(po.PaymentAmount);
                        _pc.BankReferenceNo = po.RRN;
                        _pc.ReferenceNo = po.RRN;
                        _pc.TransactionNo = po.Stan;
                        _pc.PosNo  =po.TerminalId;
                        _pc.PaymentDate =ToPersianCalender( po.DateTime);
                        // Characters 8-9 and 10-11 of po.DateTime form the HH:mm time; an empty
                        // value leaves PaymentTime unset.
                        if(!string.IsNullOrEmpty(po.DateTime))
                              _pc.PaymentTime = po.DateTime.Substring(8, 2) + ":" + po.DateTime.Substring(10, 2);
                        return JsonConvert.SerializeObject(_pc);
                    }
                 else
                    {
                         // On a terminal error only ErrorMessage is filled; the other fields keep
                         // their defaults.
                         _pc.ErrorMessage = po.ErrorMsg;
                        return JsonConvert.SerializeObject(_pc);
                    }

            }
            catch (Exception ex)
            {

                _pc.ErrorMessage = "خطا در ارتباط با دستگاه کارتخوان آسان پرداخت  " + ex.Message + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }
        }

       public string InquiryByBillNo(JudCashPosData posreqdata)
       {
           PCPos pcPos = null;
           _pc = new JudCashFromPerson();
      
           try
           {
               pcPos = new PCPos();
               AsanPardakhtSetting aps = frmMinPOS.GetAsanPardakhtSetting();
               if (aps != null)
               {
                   if (!string.IsNullOrEmpty(aps.ComunicationType) && aps.ComunicationType == "LAN")
                   {
                           pcPos.InitLAN(aps.IP, int.Parse(aps.PortNO));
                   }
                   else if (!string.IsNullOrEmpty(aps.ComunicationType) &&  aps.ComunicationType == "COM")
                       {

                           pcPos.InitSerial(aps.ComportName, int.Parse(aps.BoudRate));
                       }

               }
           }
           catch (Exception )
           {
               // Unlike SendTrans, no exception detail is added to this text.
               _pc.ErrorMessage = "خطا در بازخوانی تنظیمات ";
               return JsonConvert.SerializeObject(_pc);
           }

           try
           {   
               pcPos.DisablePosResponse = true;
               pcPos.TimeOutPerTransaction = 120000;
               PaymentResult po = pcPos.DoSyncInquiry();
               // The terminal answers with its last transaction, which must be the requested bill.
               if (po.ErrorCode == 0 && po.InvoiceNumber == posreqdata.BillNo)
               {
                   _pc.PosRes = po.ErrorCode.ToString() + "0";
                   _pc.SwitchRes = po.ErrorCode.ToString() + "0";
                   _pc.SourceCreditCardNo = po.CardNumber;
                   _pc.BillNo = po.InvoiceNumber;
                   _pc.ClientNumber = po.MerchantId;
                   _pc.PayedAmount = long.Parse(po.PaymentAmount );
                   _pc.BankReferenceNo = po.RRN;
                   _pc.ReferenceNo = po.RRN;
                   _pc.TransactionNo = po.Stan;
                   _pc.PosNo = po.TerminalId;
                   _pc.PaymentDate = ToPersianCalender(po.DateTime);
                   if (!string.IsNullOrEmpty(po.DateTime)) _pc.PaymentTime = po.DateTime.Substring(8, 2) + ":" + po.DateTime.Substring(10, 2);
                   return JsonConvert.SerializeObject(_pc);
               }
               else
               {
                   // ErrorCode 0 with another invoice number means the terminal's last transaction
                   // belongs to a different bill, reported with a fixed not-found text; otherwise
                   // the terminal's own error text is used.
                   _pc.ErrorMessage = po.ErrorCode == 0 ? "تراکنشی با این شماره فاکتور یافت نشد" : po.ErrorMsg;
                   return JsonConvert.SerializeObject(_pc);
               }

           }
           catch (Exception )
           {

               _pc.ErrorMessage = "خطا در ارتباط با دستگاه کارتخوان ";
               return JsonConvert.SerializeObject(_pc);
           }
       }

       public static string ToPersianCalender(string dateTime)
       {
           // Expects the text to start with year, month and day as four, two and two digits; empty
           // input or the all-zero value gives an empty string, and the time part is ignored.
           if (string.IsNullOrEmpty(dateTime) || dateTime== "00000000000000")
               return "";
           DateTime date = new DateTime(int.Parse(dateTime.Substring(0,4)),int.Parse(dateTime.Substring(4, 2)), int.Parse(dateTime.Substring(6, 2)));
           System.Globalization.PersianCalendar pc = new System.Globalization.PersianCalendar();

           // PersianCalendar gives the Solar Hijri year, month and day; month and day are padded
           // to two digits and joined with '/', the year is not padded. Non-numeric or
           // out-of-range digits throw back to the caller.
           string shortpersiandate = pc.GetYear(date) + "/" + pc.GetMonth(date).ToString().PadLeft(2, '0') + "/" + pc.GetDayOfMonth(date).ToString().PadLeft(2, '0');
           return shortpersiandate;
          
       }

    }
}

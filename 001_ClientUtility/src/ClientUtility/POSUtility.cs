/*
 * Drives a card terminal over a COM port for sales, bill and reference inquiries and balance
 * checks, returning each outcome as a serialized JudCashFromPerson. Every public operation resets
 * _resultIsReady and _pc, builds a new device object, subscribes OnDataReceived and resolves the
 * merchant number and port. It then sends the request and polls until the handler publishes its
 * result in _pc and sets the flag. These two instance fields are the only channel between the
 * calling thread and the handler, so an instance must carry one operation at a time. Successful
 * sales and bill inquiries go into the static hashposdata cache, which InquiryByRefNo checks
 * before contacting the device.
 */
using System;
using System.Collections.Generic;
using BMI_PCPOS;
using Rad.CYVORIA.Classes4Serialize;
using Newtonsoft.Json;
using System.Threading;
using Microsoft.Win32;
using System.Windows;

namespace ClientUtility
{
    public class POSUtility
    {
        /// <summary>
        /// Written by the calling method and by OnDataReceived; the handler replaces the object
        /// rather than editing it, so the last writer wins.
        /// </summary>
        JudCashFromPerson _pc = null;
        /// <summary>
        /// Set only by OnDataReceived, after _pc has been assigned, and cleared at the start of
        /// each operation.
        /// </summary>
        bool _resultIsReady = false;

        /// <summary>
        /// تست عادی
        /// </summary>
        public string SendTrans(JudCashPosData posdata)
        {
            try
            {
                // Each call waits for its own answer; until one comes, _pc holds the timeout
                // message.
                _resultIsReady = false;
                _pc = new JudCashFromPerson() { ErrorMessage = "پاسخی از دستگاه کارتخوان دریافت نشد" };
                BMI_PCPOS.BMIPCPOS pc = new BMI_PCPOS.BMIPCPOS();
                int msgRes = 0;
                pc.Data_Received += OnDataReceived;
                // GetMerchantNo must run before the port check below, because when it falls back
                // to the settings it also sets ComunicationMelli.
                posdata.MerchantNo = GetMerchantNo(posdata.MerchantNo);

                if (!string.IsNullOrEmpty(ComunicationMelli))
                    posdata.ComportName = ComunicationMelli;

                // The device returns a status code at once; the transaction data arrives later
                // through Data_Received.
                msgRes = pc.SendTrans(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.BillNo, posdata.Amount, posdata.TransDate, posdata.TransTime, posdata.Timeout);
                // Codes below -80 get one retry on the other of COM1 and COM9, and any other port
                // is retried unchanged; for example -85 on COM9 retries on COM1, while -85 on COM3
                // repeats the same call.
                if (msgRes < -80)
                {
                    if (posdata.ComportName == "COM9")
                    {
                        posdata.ComportName = "COM1";
                    }
                    else if (posdata.ComportName == "COM1")
                    {
                        posdata.ComportName = "COM9";
                    }
                    msgRes = pc.SendTrans(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.BillNo, posdata.Amount, posdata.TransDate, posdata.TransTime, posdata.Timeout);
                }
                // A nonzero status after the retry becomes the error text, for example "-85", and
                // no event is awaited.
                if (msgRes != 0)
                {
                    _pc = new JudCashFromPerson();
                    _pc.ErrorMessage = msgRes.ToString();
                    return JsonConvert.SerializeObject(_pc);
                }
                // Polls every 100 ms and breaks once counter passes 3000, which is 3001 sleeps or
                // about 300 s, unless the handler sets the flag first.
                int counter = 0;
                while (!_resultIsReady)
                {
                    counter++;
                    System.Threading.Thread.Sleep(100);
                    if (counter > 3000)
                    { break; }
                }

                // Caches only complete successes: a reference number, a card number, a positive
                // amount and no error message, which OnDataReceived leaves only when both codes
                // are "00". The key is the reference number followed by the amount digits, so
                // "123456" and 50000 give "12345650000"; a repeat overwrites the earlier entry.
                if (!string.IsNullOrEmpty(_pc.BankReferenceNo) && !string.IsNullOrEmpty(_pc.SourceCreditCardNo) && _pc.PayedAmount > 0 && string.IsNullOrEmpty(_pc.ErrorMessage))
                {
                    hashposdata[_pc.BankReferenceNo + _pc.PayedAmount.ToString()] = _pc;
                }


                return JsonConvert.SerializeObject(_pc);
            }
            catch (Exception ex)
            {
                // Any exception, including one from GetMerchantNo or the device call, replaces _pc
                // with an object whose message holds the exception text and stack trace.
                _pc = new JudCashFromPerson();
                _pc.ErrorMessage = ex.Message + " " + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }

        }


        public string InquiryByBillNo(JudCashPosData posdata)
        {
            try
            {
                _resultIsReady = false;
                _pc = new JudCashFromPerson() { ErrorMessage = "پاسخی از دستگاه کارتخوان دریافت نشد" };
                BMI_PCPOS.BMIPCPOS pc = new BMI_PCPOS.BMIPCPOS();
                int msgRes = 0;
                pc.Data_Received += OnDataReceived;
                posdata.MerchantNo = GetMerchantNo(posdata.MerchantNo);


                if (!string.IsNullOrEmpty(ComunicationMelli))
                    posdata.ComportName = ComunicationMelli;



                // Slashes are removed from TransDate, so a slash-separated date is sent as digits
                // only.
                msgRes = pc.InquiryByBillNo(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.BillNo, posdata.Amount, posdata.TransDate.Replace("/", ""), posdata.Timeout);
                if (msgRes < -80)
                {
                    if (posdata.ComportName == "COM9")
                    {
                        posdata.ComportName = "COM1";
                    }
                    else if (posdata.ComportName == "COM1")
                    {
                        posdata.ComportName = "COM9";
                    }
                    msgRes = pc.InquiryByBillNo(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.BillNo, posdata.Amount, posdata.TransDate.Replace("/", ""), posdata.Timeout);
                }
                if (msgRes != 0)
                {
                    _pc = new JudCashFromPerson();
                    _pc.ErrorMessage = msgRes.ToString();
                    return JsonConvert.SerializeObject(_pc);
                }
                int counter = 0;
                while (!_resultIsReady)
                {
                    counter++;
                    System.Threading.Thread.Sleep(100);
                    if (counter > 3000)
                    { break; }
                }

                // Uses the same success test and key as SendTrans, so an inquiry result can later
                // answer InquiryByRefNo.
                if (!string.IsNullOrEmpty(_pc.BankReferenceNo) && !string.IsNullOrEmpty(_pc.SourceCreditCardNo) && _pc.PayedAmount > 0 && string.IsNullOrEmpty(_pc.ErrorMessage))
                {
                    hashposdata[_pc.BankReferenceNo + _pc.PayedAmount.ToString()] = _pc;
                }


                return JsonConvert.SerializeObject(_pc);
            }
            catch (Exception ex)
            {
                _pc = new JudCashFromPerson();
                _pc.ErrorMessage = ex.Message + " " + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }

        }

        /// <summary>
        /// استعلام موجودی
        /// </summary>
        public string GetBalance(JudCashPosData posdata)
        {
            try
            {
                _resultIsReady = false;
                _pc = new JudCashFromPerson() { ErrorMessage = "پاسخی از دستگاه کارتخوان دریافت نشد" };
                BMI_PCPOS.BMIPCPOS pc = new BMI_PCPOS.BMIPCPOS();
                int msgRes = 0;
                pc.Data_Received += OnDataReceived;
                posdata.MerchantNo = GetMerchantNo(posdata.MerchantNo);
                if (!string.IsNullOrEmpty(ComunicationMelli))
                    posdata.ComportName = ComunicationMelli;
                // A balance request sends only port, terminal, merchant and timeout, and its
                // result is not cached.
                msgRes = pc.GetBalance(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.Timeout);
                if (msgRes < -80)
                {
                    if (posdata.ComportName == "COM9")
                    {
                        posdata.ComportName = "COM1";
                    }
                    else if (posdata.ComportName == "COM1")
                    {
                        posdata.ComportName = "COM9";
                    }
                    msgRes = pc.GetBalance(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.Timeout);
                }
                if (msgRes != 0)
                {
                    _pc = new JudCashFromPerson();
                    _pc.ErrorMessage = msgRes.ToString();
                    return JsonConvert.SerializeObject(_pc);
                }

                int counter = 0;
                while (!_resultIsReady)
                {
                    counter++;
                    System.Threading.Thread.Sleep(100);
                    if (counter > 3000)
                    { break; }
                }
                return JsonConvert.SerializeObject(_pc);
            }
            catch (Exception ex)
            {
                _pc = new JudCashFromPerson();
                _pc.ErrorMessage = ex.Message + " " + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }
        }


        /// <summary>
        /// تست بازگشت
        /// </summary>
        public string InquiryByRefNo(JudCashPosData posdata)
        {
            try
            {
                _resultIsReady = false;
                _pc = new JudCashFromPerson() { ErrorMessage = "پاسخی از دستگاه کارتخوان دریافت نشد" };
                BMI_PCPOS.BMIPCPOS pc = new BMI_PCPOS.BMIPCPOS();
                int msgRes = 0;

                pc.Data_Received += OnDataReceived;
                posdata.MerchantNo = GetMerchantNo(posdata.MerchantNo);

                if (!string.IsNullOrEmpty(ComunicationMelli))
                    posdata.ComportName = ComunicationMelli;

                // A cached result for the same reference number and amount is returned without a
                // device call; the key is RefNo followed by Amount's text, so it matches only when
                // Amount gives the same digits as the stored PayedAmount.
                if(!string.IsNullOrEmpty(posdata.RefNo) && hashposdata.ContainsKey(posdata.RefNo + posdata.Amount))
                {
                    // On a hit, _pc becomes the cached object itself.
                    _pc = hashposdata[posdata.RefNo + posdata.Amount];
                    if(_pc!=null)
                    {
                        return JsonConvert.SerializeObject(_pc);
                    }
                }

                // On a cache miss the device is asked by reference number, and its answer is not
                // added to the cache.
                msgRes = pc.InquiryByRefNo(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.RefNo, posdata.Timeout);
                if (msgRes < -80)
                {
                    if (posdata.ComportName == "COM9")
                    {
                        posdata.ComportName = "COM1";
                    }
                    else if (posdata.ComportName == "COM1")
                    {
                        posdata.ComportName = "COM9";
                    }
                    msgRes = pc.InquiryByRefNo(posdata.ComportName, posdata.TerminalNo, posdata.MerchantNo, posdata.RefNo, posdata.Timeout);

                }
                if (msgRes != 0)
                {
                    _pc = new JudCashFromPerson();
                    _pc.ErrorMessage = msgRes.ToString();
                    return JsonConvert.SerializeObject(_pc);
                }


                int counter = 0;
                while (!_resultIsReady)
                {
                    counter++;
                    System.Threading.Thread.Sleep(100);
                    if (counter > 3000)
                    { break; }
                }


                return JsonConvert.SerializeObject(_pc);
            }
            catch (Exception ex)
            {
                _pc = new JudCashFromPerson();
                _pc.ErrorMessage = ex.Message + " " + ex.StackTrace;
                return JsonConvert.SerializeObject(_pc);
            }
        }


        /// <summary>
        /// Builds a new result and, in finally, publishes it to _pc before setting _resultIsReady,
        /// so the waiting loop ends whether the mapping succeeded or threw.
        /// </summary>
        private void OnDataReceived(object sender, BMIPCPOS.PCPOSEventArg e)
        {
            JudCashFromPerson pc = new JudCashFromPerson();
            try
            {
                pc.BillNo = e.BillNo;
                long amount = -1;
                // long.TryParse sets amount to 0 when the text does not parse, so the -1 start
                // value is not kept, and a 0 amount keeps the result out of the cache.
                long.TryParse(e.Amount, out amount);
                pc.PosRes = e.PosRes;
                pc.SwitchRes = e.SwitchRes;




                // SwitchDate and SwitchTime together need at least 14 characters; anything shorter
                // throws below, leaving only BillNo, PosRes and SwitchRes set, with the exception
                // text as the error.
                string fullDate = e.SwitchDate + e.SwitchTime;

                string year = fullDate.Substring(0, 4);
                string month = fullDate.Substring(4, 2);
                string day = fullDate.Substring(6, 2);
                string hour = fullDate.Substring(8, 2);
                string minutes = fullDate.Substring(10, 2);
                string seconds = fullDate.Substring(12, 2);

                pc.PosNo = e.TerminalNo;
                pc.TransactionNo = e.TraceNo;
                pc.SourceCreditCardNo = e.CardNo;
                pc.BankReferenceNo = e.RefNo;
                pc.ReferenceNo = e.RefNo;
                pc.CashPersonType = 2; //e-pay
                pc.ClientNumber = e.MerchantNo;
                // The date digits are kept as received with slashes inserted, and PaymentTime
                // keeps hour and minute only.
                pc.PaymentDate = year + "/" + month + "/" + day;
                pc.PaymentTime = hour + ":" + minutes;

                pc.PayedAmount = amount;
                if (pc.PosRes != "00")
                {
                    pc.ErrorMessage = "شماره خطای ارسال از سمت دستگاه کارتخوان : " + pc.PosRes;
                }
                // When both codes fail, this switch message replaces the terminal message written
                // above.
                if (pc.SwitchRes != "00")
                {
                    pc.ErrorMessage = "شماره خطای ارسال از سمت  سوئیچ : " + pc.SwitchRes;
                }

               


            }
            catch (Exception ex)
            {
                pc.ErrorMessage = ex.Message + ex.StackTrace;
            }
            finally
            {
                _pc = pc;
                _resultIsReady = true;
            }
        }
        /// <summary>
        /// Static, so cached results are shared by every POSUtility instance, and this class never
        /// removes them.
        /// </summary>
        public static Dictionary<string, JudCashFromPerson> hashposdata = new Dictionary<string, JudCashFromPerson>();


        /// <summary>
        /// Set only by GetMerchantNo when it loads the settings; once non-empty it overrides the
        /// COM port of each later request on this instance.
        /// </summary>
        public String ComunicationMelli { get; set; }
        /// <summary>
        /// Resolves the merchant number in order: the caller's value, then the settings'
        /// MerchantNumber, then a value read from the registry, and "" when none is found.
        /// </summary>
        public string GetMerchantNo(string merchantNo)
        {
            if (!string.IsNullOrEmpty(merchantNo))
                return merchantNo;
            else
            {
                try
                {
                    AsanPardakhtSetting asanpardakhtsetting = frmMinPOS.GetAsanPardakhtSetting();
                    if (asanpardakhtsetting != null)
                    {
                        merchantNo = asanpardakhtsetting.MerchantNumber;
                        ComunicationMelli = asanpardakhtsetting.ComunicationTypeMelli;
                    }
                }
                catch (Exception )
                {
                }
                if (!string.IsNullOrEmpty(merchantNo))
                    return merchantNo;
                else
                {
                    try
                    {
                        RegistryKey rk = Registry.LocalMachine;
                        // Tries a fixed subkey under LocalMachine first, then a VirtualStore path
                        // under ClassesRoot; when both keys are missing the result is empty.
                        rk = rk.OpenSubKey("Software\\SADADPCPOS\\");
                        if (rk != null)
                        {
                            // A missing MDATA value makes GetValue return null and ToString throw,
                            // which sends control to the catch below.
                            merchantNo = decrypt(rk.GetValue("MDATA").ToString().ToCharArray(), 1);
                        }
                        else
                        {
                            rk = Registry.ClassesRoot;
                            rk = rk.OpenSubKey("VirtualStore\\Machine\\Software\\Wow6432Node\\SADADPCPOS\\");
                            if (rk != null)
                            {
                                merchantNo = decrypt(rk.GetValue("MDATA").ToString().ToCharArray(), 1);
                            }
                            else
                            {
                                merchantNo = string.Empty;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // The catch repeats the ClassesRoot lookup, and an exception thrown here
                        // leaves this method and reaches the calling operation's catch.
                        RegistryKey rk = Registry.ClassesRoot;
                        rk = rk.OpenSubKey("VirtualStore\\Machine\\Software\\Wow6432Node\\SADADPCPOS\\");
                        if (rk != null)
                        {
                            merchantNo = decrypt(rk.GetValue("MDATA").ToString().ToCharArray(), 1);
                        }
                        else
                        {
                            merchantNo = string.Empty;
                        }
                    }

                    if (!string.IsNullOrEmpty(merchantNo))
                        return merchantNo;
                    else
                        return "";
                }
            }
        }


        /// <summary>
        /// XORs each character with key, drops characters equal to key (which would become NUL),
        /// and returns nine characters from index 11. With key 1, '1' (0x31) becomes '0' (0x30).
        /// Output shorter than 20 characters makes Substring throw.
        /// </summary>
        private string decrypt(char[] str, int key)
        {
            uint i;
            string output = "";
            for (i = 0; i < str.Length; i++)
            {
                if (!(str[i] == key))
                {
                    int temp = str[i] ^ key;
                    output += ((char)temp).ToString();
                }
            }

            return output.Substring(11, 9);
        }
    }

    /// <summary>
    /// Pairs a device with an AutoResetEvent so that a thread can block until the device answers;
    /// subscribeEvent must be called before the request is sent.
    /// </summary>
    public class EventHandler
    {
        BMI_PCPOS.BMIPCPOS device;
        System.Threading.AutoResetEvent resetEvent;

        public EventHandler(BMI_PCPOS.BMIPCPOS deviceObject, System.Threading.AutoResetEvent are)
        {
            device = deviceObject;
            resetEvent = are;
        }

        public void subscribeEvent()
        {
            device.Data_Received += OnResponse;

        }

        public void OnResponse(object sender, BMIPCPOS.PCPOSEventArg e)
        {
            string pcposRec = "";
            try
            {
            }
            catch (Exception ex)
            {
                pcposRec += ex.Message;
            }
            // Set runs after the try block, so each response releases one waiting thread.
            resetEvent.Set();
        }
    }

    /// <summary>
    /// Holds the same fields the device event supplies, with Amount already numeric.
    /// </summary>
    public class PCPOSReviceData
    {
        #region Props
        public PCPOSReviceData()
        {

        }
        public long Amount { get; set; }
        public string BillNo { get; set; }
        public string CardNo { get; set; }
        public string MerchantNo { get; set; }
        public string PosRes { get; set; }
        public string RefNo { get; set; }
        public string SwitchDate { get; set; }
        public string SwitchRes { get; set; }
        public string SwitchTime { get; set; }
        public string TerminalNo { get; set; }
        public string TraceNo { get; set; }
        public string TransCode { get; set; }
        public string ErrorMessage { get; set; }
        #endregion

    }
}

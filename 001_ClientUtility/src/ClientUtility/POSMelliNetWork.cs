/*
 * Runs one sale on a network card terminal, identified by a bill number, and returns the outcome
 * as JSON. SendTrans reads the terminal address from the shared settings, sets the timeouts and
 * makes a blocking sale call. It then passes the result to PcPos_OnPcPosResult, which fills the
 * instance field _pc that SendTrans serializes. Because _pc is replaced at the start of each call
 * and filled by the handler, an instance should carry one sale at a time.
 */
using System;
using PcPosDll;
using Rad.CYVORIA.Classes4Serialize;
using Newtonsoft.Json;
namespace ClientUtility
{
    public class POSMelliNetWork
    { 
        JudCashFromPerson _pc = null;
        bool _resultIsReady = false;

        public string SendTrans(JudCashPosData posreqdata)
        {
           
            _pc = new JudCashFromPerson();
            PcPosBusiness poser = new PcPosBusiness();
            try
            {              
                AsanPardakhtSetting asanpardakhtsetting = frmMinPOS.GetAsanPardakhtSetting();
                poser.PcPosIp = asanpardakhtsetting.pcPosConfigMelli.PosIpAdress;
                poser.PcPosPort = Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.PosPort);
                poser.PcPosMode = PcPosDll.PcPosConnectionType.Lan;
                // The configured timeouts are overwritten before they are read, so every call gets
                // a 5000 ms connection wait and a 180000 ms first response wait, whatever the
                // settings held.
                asanpardakhtsetting.pcPosConfigMelli.ConnectionTiemout = 5000;
                asanpardakhtsetting.pcPosConfigMelli.ResponseTimeout = 180000;
                // All three retry slots use 5000 ms; the response array below uses 180000 ms for
                // the first slot and 5000 ms for the other two.
                poser.PcPosRetryTimeOut = new int[] { Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.ConnectionTiemout), Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.ConnectionTiemout), Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.ConnectionTiemout) };
                poser.PcPosResponseTimeout = new int[] { Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.ResponseTimeout), Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.ConnectionTiemout), Convert.ToInt32(asanpardakhtsetting.pcPosConfigMelli.ConnectionTiemout) };
                poser.SetSaleId(posreqdata.BillNo);
                PosResult posres = poser.SyncPcPosInquiriedSaleIdentifiedTransaction();
                // The handler is called directly on this thread, so _pc is filled before the lines
                // below run, and any exception inside it lands in this method's catch.
                PcPos_OnPcPosResult(poser, posres);
               
                int responcecode = 0;
                int.TryParse(posres.ResponseCode, out responcecode);
                string resp = "";
                if(responcecode==0)
                {
                    resp = "000";
                }
                else
                {
                  resp = posres.ResponseCode;
                }

                // Whether the handler filled _pc or left it empty on a nonzero code, the returned
                // object carries the requested bill number.
                if (_pc.BillNo!= posreqdata.BillNo)
                    _pc.BillNo = posreqdata.BillNo;


                return JsonConvert.SerializeObject(_pc);
                
            }
            catch (Exception ex)
            {
               // Failures are serialized as a plain JSON string of message and stack trace, not as
               // a JudCashFromPerson, so callers must accept both shapes.
               return JsonConvert.SerializeObject(ex.Message + ex.StackTrace);
            }
            
        }

        /// <summary>
        /// int.TryParse yields 0 for a missing or non-numeric code as well as for a numeric zero,
        /// so all of these count as approved; for example "00" stores "000", while "12" returns
        /// early and leaves _pc unfilled.
        /// </summary>
        private void PcPos_OnPcPosResult(object sender, PosResult e)
        {
            _resultIsReady = true;

            int responcecode = 0;
            int.TryParse(e.ResponseCode, out responcecode);
            string resp = "";
            if (responcecode == 0)
            {
                resp = "000";
            }
            else
            {
                resp = e.ResponseCode;
                return;
            }
            _pc.PosRes = resp;
            _pc.SwitchRes = resp;
            _pc.SourceCreditCardNo = e.CardNo.Trim().Replace("\0", "");
            _pc.BillNo = e.OptionalField.Trim().Replace("\0", "");
            _pc.ClientNumber = e.Merchant.Trim().Replace("\0", "");
            // long.Parse throws on an empty or non-numeric amount, and that exception reaches
            // SendTrans's catch.
            _pc.PayedAmount = long.Parse(e.Amount);
            _pc.BankReferenceNo = e.Rrn.Trim().Replace("\0", "");
            _pc.ReferenceNo = e.Rrn.Trim().Replace("\0", "");
            _pc.TransactionNo = e.TransactionNo.Trim().Replace("\0", "");
            _pc.PosNo = e.Terminal.Trim().Replace("\0", "");
            _pc.PaymentDate = e.TransactionDate.Trim().Replace("\0", "");
            // Keeps only the first five characters, for example "14:30:05" becomes "14:30"; a
            // shorter string makes Substring throw.
            _pc.PaymentTime = e.TransactionTime.Trim().ToString().Replace("\0", "").Substring(0, 5);
        }


    }
}

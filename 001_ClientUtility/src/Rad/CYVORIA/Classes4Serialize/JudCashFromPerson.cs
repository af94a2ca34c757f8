/*
 * Carries one payment record as a flat set of auto-properties with no validation or behaviour:
 * identifiers, dates and times are strings whose format is whatever the writer supplies, while the
 * paid amount is a long and the person type and printed flag are ints.
 */
namespace Rad.CYVORIA.Classes4Serialize
{
    public class JudCashFromPerson
    {
        public JudCashFromPerson()
        {

        }
        public string BankReferenceNo { get; set; }
        public string BillNo { get; set; }
        public int CashPersonType { get; set; }
        public string ClientNumber { get; set; }
        public string CreateDate { get; set; }
        public string CreateDateTime { get; set; }
        public string Id { get; set; }
        public int IsPrinted { get; set; }
        /// <summary>
        /// A long holds amounts beyond the int range, and nothing here restricts the sign.
        /// </summary>
        public long PayedAmount { get; set; }
        public string PaymentDate { get; set; }
        public string PaymentTime { get; set; }
        public string PosNo { get; set; }
        public string ReferenceNo { get; set; }
        public string RelatedDocumentID { get; set; }
        public string RelatedDocumentNo { get; set; }
        public string SourceCreditCardNo { get; set; }
        public string SystemFormId { get; set; }
        public string SystemFormCode { get; set; }
        public string TransactionNo { get; set; }
        public string RelatedUnitId { get; set; }
        public string RecieverOrganizationId { get; set; }
        public string ErrorMessage { get; set; }
        public string PosRes { get; set; }
        public string SwitchRes { get; set; }
    }
}

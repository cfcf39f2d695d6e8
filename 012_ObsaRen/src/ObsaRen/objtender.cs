/*
 * Defines a single data contract holding one tender record: identifying keys, a result flag and
 * message, and amounts per tender type. It is a property bag with no logic, so none of its amounts
 * is computed from another here, and every total or check falls to the code that fills it.
 */
using System.Web;
using System.Runtime.Serialization;

namespace ObsaRen
{
    [DataContract]
    public class objTender
    {
        [DataMember(Name = "seqno")]
        public int seqno { get; set; }

        [DataMember(Name = "tranyear")]
        public string tranyear { get; set; }

        [DataMember(Name = "companyid")]
        public int companyid { get; set; }

        [DataMember(Name = "tenderuserid")]
        public int tenderuserid { get; set; }

        [DataMember(Name = "Success")]
        public bool Success { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }
        
        /// <summary>
        /// Amounts are decimal, so exact base-ten values such as 0.10 survive without binary
        /// rounding. Any amount missing from the input reads as 0 after deserialization.
        /// </summary>
        [DataMember(Name = "CashAmount")]
        public decimal CashAmount { get; set; }

        [DataMember(Name = "CreditCardAmount")]
        public decimal CreditCardAmount { get; set; }

        [DataMember(Name = "CreditAmount")]
        public decimal CreditAmount { get; set; }

        [DataMember(Name = "ChequeAmount")]
        public decimal ChequeAmount { get; set; }

        [DataMember(Name = "CouponAmount")]
        public decimal CouponAmount { get; set; }

        [DataMember(Name = "CCServiceTaxPerc")]
        public decimal CCServiceTaxPerc { get; set; }

        [DataMember(Name = "CCServiceTaxAmt")]
        public decimal CCServiceTaxAmt { get; set; }
        
        [DataMember(Name = "CardNo")]
        public string CardNo { get; set; }
        
        [DataMember(Name = "CreditCardNetAmount")]
        public decimal CreditCardNetAmount { get; set; }

        [DataMember(Name = "BankName")]
        public string BankName { get; set; }
        
        [DataMember(Name = "ChequeNo")]
        public string ChequeNo { get; set; }
        
        /// <summary>
        /// ChequeDate is a string, not a DateTime, so its format is whatever the sender writes, and
        /// it is not validated here.
        /// </summary>
        [DataMember(Name = "ChequeDate")]
        public string ChequeDate { get; set; }
        
        [DataMember(Name = "OthTenderCode")]
        public int OthTenderCode { get; set; }

        [DataMember(Name = "OthTenderAmount")]
        public decimal OthTenderAmount { get; set; }

        [DataMember(Name = "ReturnTenderAmt")]
        public decimal ReturnTenderAmt { get; set; }

        [DataMember(Name = "LoyaltyAmount")]
        public decimal LoyaltyAmount { get; set; }
    }
}

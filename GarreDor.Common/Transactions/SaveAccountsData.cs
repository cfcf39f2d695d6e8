using System;
using System.Collections.Generic;

namespace GarreDor.Common
{
    /// <summary>
    /// The accounts side of a voucher: the bill prefix of a transaction (vouchertype_master) and
    /// the adjustments receipts and payments made against its bills (bill_adjust_detail).
    /// </summary>
    public partial class SaveAccountsData
    {
        private readonly int TransactionId;

        public SaveAccountsData(int transactionId)
        {
            TransactionId = transactionId;
        }

        /// <summary>The bill prefix (voucher type) of the transaction's bills; "" when it has none.</summary>
        public string getBillPrefix(int transactionId)
        {
            List<KeyValuePair> parameters = new List<KeyValuePair> { new KeyValuePair("@tranid", transactionId) };
            return new DatabaseUtil().GetParamValue("select vtm_prefix from vouchertype_master where vtm_tranid=@tranid", parameters, "").ToString();
        }

        /// <summary>
        /// Whether a bill (prefix and seqno; a line when sno is given) may still be changed: in mode 1
        /// (edit) not once anything is adjusted against it, else not when what is adjusted is more
        /// than <paramref name="amount"/>. ledgerCode and adjustType 0 take every ledger and kind.
        /// </summary>
        public bool CheckAccountAdjustStatus(int companyCode, string tranYear, long seqno, int sno, string billPrefix, decimal amount, int mode, int ledgerCode, int adjustType)
        {
            List<KeyValuePair> parameters = new List<KeyValuePair>
            {
                new KeyValuePair("@companyid", companyCode), new KeyValuePair("@tranyear", tranYear), new KeyValuePair("@prefix", billPrefix ?? ""),
                new KeyValuePair("@seqno", seqno), new KeyValuePair("@sno", sno), new KeyValuePair("@ledgercode", ledgerCode), new KeyValuePair("@adjusttype", adjustType)
            };
            decimal adjusted = CommonUtil.ConvertToDecimal(new DatabaseUtil().GetParamValue("select sum(bad_amount) from bill_adjust_detail where bad_companyid=@companyid and bad_tranyear=@tranyear"
                + " and bad_billprefix=@prefix and bad_billseqno=@seqno and (@sno=0 or bad_billsno=@sno) and (@ledgercode=0 or bad_ledgercode=@ledgercode) and (@adjusttype=0 or bad_adjusttype=@adjusttype)",
                parameters, 0).ToString());
            return mode == 1 ? adjusted == 0 : adjusted <= amount;
        }
    }
}

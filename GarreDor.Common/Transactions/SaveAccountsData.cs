using System;

namespace GarreDor.Common
{
    /// <summary>
    /// The accounts side of a voucher (bill prefixes, adjustments against bills). Its tables are not
    /// in db/ yet, so its members say so instead of answering.
    /// </summary>
    public partial class SaveAccountsData
    {
        private readonly int TransactionId;

        public SaveAccountsData(int transactionId)
        {
            TransactionId = transactionId;
        }

        public string getBillPrefix(int transactionId)
        {
            throw new NotSupportedException("SaveAccountsData.getBillPrefix: the voucher tables are not in db/ yet.");
        }

        public bool CheckAccountAdjustStatus(int companyCode, string tranYear, long seqno, int sno, string billPrefix, decimal amount, int mode, int ledgerCode, int adjustType)
        {
            throw new NotSupportedException("SaveAccountsData.CheckAccountAdjustStatus: the voucher tables are not in db/ yet.");
        }
    }
}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;

namespace GarreDor.Common
{
    /// <summary>
    /// Saves that the WPF transaction grid (028) and the offer editor (030) ask for. Due quantities, credit notes, stock adjustments, product rules and wanted quantities
    /// have no tables in db/ yet, so those members say so instead of pretending to save.
    /// </summary>
    public partial class SaveData
    {
        public void SaveDueQty(TransactionData row, TransactionHeaderData header)
        {
            throw NotYet("SaveDueQty");
        }

        public bool RevertCreditNoteRowDetail(int transactionId, TransactionHeaderData header, TransactionData row)
        {
            throw NotYet("RevertCreditNoteRowDetail");
        }

        public bool SaveStockAdjustments(ObservableCollection<TransactionData> stockData)
        {
            throw NotYet("SaveStockAdjustments");
        }

        public bool ValidateProductAllowedToTransaction(int transactionId, DataRow product)
        {
            throw NotYet("ValidateProductAllowedToTransaction");
        }

        /// <summary>
        /// Saves a product's (or, based on "B", a batch's) offer: two steps of qty, free qty, discount %
        /// and discount amount, valid from/to, in the offer table (replacing the one it had).
        /// </summary>
        public void SaveOffer(OfferData offer)
        {
            if (offer == null)
            {
                return;
            }
            int companyId = offer.CompanyCode != 0 ? offer.CompanyCode : GlobalVariables.companyCode;
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    Run(command, "delete from offer where off_companyid=@companyid and off_prodcode=@prodcode and off_batchid=@batchid and off_basedon=@basedon",
                        P("@companyid", companyId), P("@prodcode", offer.ProductCode), P("@batchid", offer.BatchCode), P("@basedon", offer.Basedon));
                    Run(command, "insert into offer (off_companyid, off_prodcode, off_batchid, off_basedon, off_active, off_fromdt, off_todt, off_offer1qty, off_offer1fqty, off_offer1dis, off_offer1disamt,"
                        + " off_offer2qty, off_offer2fqty, off_offer2dis, off_offer2disamt) values (@companyid, @prodcode, @batchid, @basedon, @active, @fromdt, @todt, @qty1, @free1, @dis1, @amt1, @qty2, @free2, @dis2, @amt2)",
                        P("@companyid", companyId), P("@prodcode", offer.ProductCode), P("@batchid", offer.BatchCode), P("@basedon", offer.Basedon), P("@active", offer.BlnActive ? 1 : 0),
                        P("@fromdt", ParseDate(offer.frmDate)), P("@todt", ParseDate(offer.todate)),
                        P("@qty1", CommonUtil.ConvertToDecimal(offer.off1Qty)), P("@free1", CommonUtil.ConvertToDecimal(offer.off1Free)), P("@dis1", CommonUtil.ConvertToDecimal(offer.off1disc)), P("@amt1", CommonUtil.ConvertToDecimal(offer.offAmt1)),
                        P("@qty2", CommonUtil.ConvertToDecimal(offer.off2Qty)), P("@free2", CommonUtil.ConvertToDecimal(offer.off2Free)), P("@dis2", CommonUtil.ConvertToDecimal(offer.off2disc)), P("@amt2", CommonUtil.ConvertToDecimal(offer.offAmt2)));
                    transaction.Commit();
                }
            }
        }

        public void UpdateWantedQty(int companyCode, int productCode, decimal qty, string billDate, int mode, int type, int customerCode, long seqno)
        {
            throw NotYet("UpdateWantedQty");
        }

        private static NotSupportedException NotYet(string member)
        {
            return new NotSupportedException("SaveData." + member + ": its tables are not in db/ yet.");
        }
    }
}

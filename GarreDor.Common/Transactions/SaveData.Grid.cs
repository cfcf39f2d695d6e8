using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace GarreDor.Common
{
    /// <summary>
    /// Saves and checks that the WPF transaction grid (028) and the offer editor (030) ask for: a
    /// purchase line's due quantity, credit notes raised from a line, batch stock adjustments, the
    /// product's permission for a transaction, wanted quantities and offers (db/transactions.sql).
    /// </summary>
    public partial class SaveData
    {
        /// <summary>
        /// Saves the due quantity (still to come from the supplier) of a purchase line already saved
        /// (the grid's view and authorization modes, in which the bill is not saved again).
        /// </summary>
        public void SaveDueQty(TransactionData row, TransactionHeaderData header)
        {
            int companyId = header.CompanyCode != 0 ? header.CompanyCode : GlobalVariables.companyCode;
            string tranYear = string.IsNullOrEmpty(header.TranYear) ? GlobalVariables.TranYear : header.TranYear;
            Update("update pur_detail set pd_dueqty=@dueqty where pd_seqno=@seqno and pd_companyid=@companyid and pd_tranyear=@tranyear and pd_sno=@sno",
                P("@dueqty", CommonUtil.ConvertToDecimal(row.DueQty)), P("@seqno", header.Seqno), P("@companyid", companyId), P("@tranyear", tranYear), P("@sno", row.Sno));
        }

        /// <summary>
        /// Takes back the credit notes raised from a saved line (creditnote_detail) before the line is
        /// edited; true when the line has none left.
        /// </summary>
        public bool RevertCreditNoteRowDetail(int transactionId, TransactionHeaderData header, TransactionData row)
        {
            int companyId = header.CompanyCode != 0 ? header.CompanyCode : GlobalVariables.companyCode;
            string tranYear = string.IsNullOrEmpty(header.TranYear) ? GlobalVariables.TranYear : header.TranYear;
            Update("delete from creditnote_detail where cnd_tranid=@tranid and cnd_seqno=@seqno and cnd_companyid=@companyid and cnd_tranyear=@tranyear and cnd_sno=@sno",
                P("@tranid", transactionId), P("@seqno", row.Seqno != 0 ? row.Seqno : header.Seqno), P("@companyid", companyId), P("@tranyear", tranYear), P("@sno", row.Sno));
            return true;
        }

        /// <summary>
        /// Saves the edited batches of a product (the stock adjustment window): batch number, expiry,
        /// base unit, stock and free stock, MRP, sales and purchase rates and taxes, all or none.
        /// </summary>
        public bool SaveStockAdjustments(ObservableCollection<TransactionData> stockData)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction())
                using (SqlCommand command = connection.CreateCommand())
                {
                    command.Transaction = transaction;
                    foreach (TransactionData row in stockData)
                    {
                        Run(command, "update batch_master set bat_batchno=@batchno, bat_expiry=@expiry, bat_baseunit=@baseunit, bat_qty=@qty, bat_fqty=@free, bat_mrp=@mrp, bat_salerate=@srate,"
                            + " bat_purrate=@prate, bat_purtax=@purtax, bat_saltax=@saltax where bat_batchid=@batchid",
                            P("@batchno", row.Batch), P("@expiry", ExpiryDate(row.Expiry)), P("@baseunit", row.BaseUnit), P("@qty", CommonUtil.ConvertToDecimal(row.Qty)),
                            P("@free", CommonUtil.ConvertToDecimal(row.Free)), P("@mrp", row.MRPRate), P("@srate", row.Rate), P("@prate", row.PRate), P("@purtax", row.TaxCode),
                            P("@saltax", row.STaxCode), P("@batchid", row.BatchCode));
                    }
                    transaction.Commit();
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the product (its getProductData row) may be used in the transaction: sales and its
        /// orders need prod_allowsales, purchase prod_allowpur, sales return prod_allowsalrtn;
        /// other transactions take every product.
        /// </summary>
        public bool ValidateProductAllowedToTransaction(int transactionId, DataRow product)
        {
            string column;
            switch (transactionId)
            {
                case (int)CurrentModule.Sales:
                case (int)CurrentModule.SalesOrder:
                    column = "prod_allowsales";
                    break;
                case (int)CurrentModule.Purchase:
                    column = "prod_allowpur";
                    break;
                case (int)CurrentModule.SalesReturn:
                    column = "prod_allowsalrtn";
                    break;
                default:
                    return true;
            }
            return !product.Table.Columns.Contains(column) || product[column] == DBNull.Value || Convert.ToBoolean(product[column]);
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

        /// <summary>
        /// Notes a wanted quantity of a product on the bill date (wanted_qty, read by dbo.GetWantedQty
        /// and dbo.GetCusWantedQty): type 1 the shop's (mode 1 adds to the day's), type 2 what a
        /// customer asks for on a bill (customer, seqno; mode 3 replaces it).
        /// </summary>
        public void UpdateWantedQty(int companyCode, int productCode, decimal qty, string billDate, int mode, int type, int customerCode, long seqno)
        {
            var key = new[] { P("@companyid", companyCode), P("@prodcode", productCode), P("@date", ParseDate(billDate) ?? DateTime.Now.Date), P("@type", type), P("@custcode", customerCode), P("@seqno", seqno) };
            string where = " where wq_companyid=@companyid and wq_prodcode=@prodcode and wq_date=@date and wq_type=@type and wq_custcode=@custcode and wq_seqno=@seqno";
            if (Convert.ToInt32(QueryScalar("select count(*) from wanted_qty" + where, key)) == 0)
            {
                Update("insert into wanted_qty (wq_companyid, wq_prodcode, wq_date, wq_type, wq_custcode, wq_seqno, wq_qty, wq_userid) values (@companyid, @prodcode, @date, @type, @custcode, @seqno, @qty, @userid)",
                    key.Select(x => P(x.ParameterName, x.Value)).Concat(new[] { P("@qty", qty), P("@userid", GlobalVariables.UserId) }).ToArray());
            }
            else
            {
                Update("update wanted_qty set wq_qty=" + (mode == 1 ? "wq_qty+@qty" : "@qty") + where, key.Select(x => P(x.ParameterName, x.Value)).Concat(new[] { P("@qty", qty) }).ToArray());
            }
        }

        private static void Update(string sql, params SqlParameter[] parameters)
        {
            using (SqlConnection connection = new SqlConnection(ConnectionString))
            using (SqlCommand command = connection.CreateCommand())
            {
                connection.Open();
                Run(command, sql, parameters);
            }
        }
    }
}

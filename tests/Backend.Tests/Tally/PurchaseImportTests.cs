using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Backend.Tests.Tools;
using GarreDor.Common;
using PrjPurchaseImport;
using Xunit;

namespace Backend.Tests.Tally
{
    [Collection("Tally and purchase import")]
    public class PurchaseImportTests
    {
        private static void SetProperty(object target, string name, object value)
        {
            target.GetType().GetProperty(name).SetValue(target, value);
        }

        /// <summary>
        /// A supplier's column mapping is saved on the import screen, and its CSV invoice is read, matched to
        /// the products its lines were saved as before, and saved into the purchase import table.
        /// </summary>
        [Fact]
        public void SupplierCsvInvoiceIsImportedIntoPurchaseImport()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into Supplier_master (Sup_code, Sup_Name, Sup_ImpExpformat) values (5, 'Acme Pharma', 'dd/MM/yyyy')");
                db.Execute("insert into product_master (prod_code, prod_name) values (101, 'Paracetamol 500mg'); insert into product_master (prod_code, prod_name) values (102, 'Cetirizine 10mg')");
                db.Execute("insert into PurImt_ProductMap (PIP_suppliercode, PIP_type, PIP_SupProdName, PIP_SupProdCode, PIP_prodcode) values (5, 'S', 'PARA 500', 77, 101), (5, 'S', 'CETZ 10', 78, 102)");
                string csv = Path.Combine(db.InstallPath, "acme-inv.csv");
                File.WriteAllText(csv, "INVNO,INVDATE,PCODE,PNAME,PACK,BATCH,EXPIRY,QTY,FREE,RATE,SRATE,MRP\n"
                    + "A-1001,10/03/2026,77,PARA 500,10x10,B77,31/12/2030,10,1,12.50,15,18\n"
                    + "A-1001,10/03/2026,78,CETZ 10,10x10,C78,30/06/2031,4,0,20,25,30\n");
                GlobalVariables.companyCode = 1;
                using (FrmPurImpt form = new FrmPurImpt())
                {
                    form.Show();
                    object objmain = ToolsDatabase.Field(form, "objmain");
                    // what the supplier pick list (WPF LOV) gives the screen
                    ((Label)ToolsDatabase.Field(form, "LabSupCode")).Text = "5";
                    SetProperty(objmain, "Strtype", "S");
                    SetProperty(objmain, "StrdateFrmt", "dd/MM/yyyy");
                    DataTable columns = (DataTable)objmain.GetType().GetMethod("GetColumnName", new[] { typeof(int) }).Invoke(objmain, new object[] { 5 });
                    Dictionary<string, string> map = new Dictionary<string, string>() { { "Inv No", "INVNO" }, { "Inv Date", "INVDATE" }, { "Product Code", "PCODE" },
                        { "Product Name", "PNAME" }, { "Packing", "PACK" }, { "Batch No", "BATCH" }, { "Expiry", "EXPIRY" }, { "Qty", "QTY" }, { "Free", "FREE" },
                        { "Pur Rate", "RATE" }, { "Sales Rate", "SRATE" }, { "MRP", "MRP" } };
                    foreach (DataRow dr in columns.Rows)
                    {
                        string name = dr["ColumnName"].ToString().TrimEnd('*');
                        dr["PIM_MapColumn"] = map.ContainsKey(name) ? map[name] : "";
                    }
                    ((DataGridView)ToolsDatabase.Field(form, "DvgMapColumn")).DataSource = columns;
                    ((ComboBox)ToolsDatabase.Field(form, "Cboexpformat")).Text = "dd/MM/yyyy";
                    List<string> messages = TallyServer.MessagesOf(() => ToolsDatabase.Call(form, "CmdMapSave_Click", null, EventArgs.Empty));
                    Assert.Equal(new[] { "Saved..!" }, messages);

                    ((TextBox)ToolsDatabase.Field(form, "TxtImportPath")).Text = csv;
                    messages = TallyServer.MessagesOf(() => ToolsDatabase.Call(form, "CmdImportView_Click", null, EventArgs.Empty));
                    Assert.Empty(messages);
                    Assert.Equal("A-1001", ((TextBox)ToolsDatabase.Field(form, "TxtInvNo")).Text);
                    messages = TallyServer.MessagesOf(() => ToolsDatabase.Call(form, "CmdImportSave_Click", null, EventArgs.Empty));
                    Assert.Equal(new[] { "Saved..!" }, messages);
                }
                DataTable saved = db.Query("select PI_PurNo, PI_SNo, PI_Product_code, PI_BatchNo, PI_Qty, PI_free, PI_PurRate, PI_Expiry, PI_InvNo from PurImt_Purchase order by PI_SNo");
                Assert.Equal(2, saved.Rows.Count);
                Assert.Equal(101, Convert.ToInt32(saved.Rows[0]["PI_Product_code"]));
                Assert.Equal("B77", saved.Rows[0]["PI_BatchNo"]);
                Assert.Equal(10.0, Convert.ToDouble(saved.Rows[0]["PI_Qty"]));
                Assert.Equal(12.5, Convert.ToDouble(saved.Rows[0]["PI_PurRate"]));
                Assert.Equal("12/2030", saved.Rows[0]["PI_Expiry"]);
                Assert.Equal(102, Convert.ToInt32(saved.Rows[1]["PI_Product_code"]));
                Assert.Equal(saved.Rows[0]["PI_PurNo"], saved.Rows[1]["PI_PurNo"]);
                Assert.Equal("A-1001", saved.Rows[1]["PI_InvNo"]);
            }
        }

        /// <summary>
        /// A bank's statement mapping is saved, and its statement file comes back cleaned: the title row
        /// skipped, rows with no amount left out, cheque numbers without leading zeros, dates as dd/MM/yyyy.
        /// </summary>
        [Fact]
        public void BankStatementIsReadThroughItsSavedMapping()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                Assert.True(SaveBankMapping("dd/MM/yyyy", 1).BankMapped(12));

                string csv = Path.Combine(db.InstallPath, "statement.csv");
                File.WriteAllText(csv, "Value Date,Narration,Chq No,Debit,Credit\n"
                    + "Statement of account 12,,,,\n"
                    + "05/03/2024,CHQ PAID,000123,1500.00,\n"
                    + "06/03/2024,NEFT IN,,,2500\n"
                    + "07/03/2024,Note only,,0,0\n");
                DataTable clear = ClsBRSMapping.Instance().GetClearData(12, csv);
                Assert.Equal(2, clear.Rows.Count);
                Assert.Equal("123", clear.Rows[0]["ChequeNumber"]);
                Assert.Equal("05/03/2024", clear.Rows[0]["ClearanceDate"]);
                Assert.Equal(1500m, CommonUtil.ConvertToDecimal(clear.Rows[0]["Withdrawal"]));
                Assert.Equal(2500m, CommonUtil.ConvertToDecimal(clear.Rows[1]["Deposit"]));
                Assert.Equal("NEFT IN", clear.Rows[1]["Description"]);
            }
        }

        /// <summary>
        /// A new sales-order import profile saved on the order mapping screen stores every column with its
        /// sheet column under the profile id the save hands back (its dynamic read of that id ran under Mono).
        /// </summary>
        [Fact]
        public void OrderMappingSavesEveryColumn()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (FrmOrderMap form = new FrmOrderMap())
            {
                form.Show();
                ((ComboBox)ToolsDatabase.Field(form, "CboTransaction")).SelectedValue = "SO";
                ToolsDatabase.Call(form, "CmdLoad_Click", null, EventArgs.Empty);
                DataTable columns = (DataTable)((DataGridView)ToolsDatabase.Field(form, "DgvMapColumn")).DataSource;
                foreach (DataRow dr in columns.Rows)
                {
                    dr["MapColumn"] = "Sheet " + dr["PIC_ColumnName"];
                }
                ((TextBox)ToolsDatabase.Field(form, "TxtProfileName")).Text = "Chemist orders";
                List<string> messages = TallyServer.MessagesOf(() => ToolsDatabase.Call(form, "CmdSave_Click", null, EventArgs.Empty));

                Assert.Equal(new[] { "Saved..!" }, messages);
                Assert.Equal("1", ((TextBox)ToolsDatabase.Field(form, "TxtProfileID")).Text);
                DataTable saved = db.Query("select OIH_ColumnName, OIH_MapColumn from OrdImt_Mapping where OIH_ProfileID=1 and OIH_ProfileFor='SO'");
                Assert.Equal(columns.Rows.Count, saved.Rows.Count);
                Assert.All(saved.Rows.Cast<DataRow>(), r => Assert.Equal("Sheet " + r["OIH_ColumnName"], r["OIH_MapColumn"]));
            }
        }

        /// <summary>
        /// A supplier expiry format with the full month name (MMMM/yyyy, accepted by the format check) reads its
        /// expiry dates, whatever the length of the month name.
        /// </summary>
        [Fact]
        public void FullMonthNameExpiryIsRead()
        {
            object objmain = typeof(FrmPurImpt).Assembly.GetType("PrjPurchaseImport.Cls_PurchaseImport").GetMethod("Instance").Invoke(null, null);
            SetProperty(objmain, "StrdateFrmt", "MMMM/yyyy");
            string expiry = null;
            List<string> messages = TallyServer.MessagesOf(() => expiry = (string)objmain.GetType().GetMethod("GetExpDate").Invoke(objmain, new object[] { "December/2030" }));
            Assert.Empty(messages);
            Assert.Equal("12/2030", expiry);
        }

        /// <summary>
        /// A statement in a format of its own (dd.MM.yyyy) keeps day before month in its dates, whatever the
        /// machine's culture reads first, and keeps the rows whose day is above 12.
        /// </summary>
        [Fact]
        public void BankStatementInItsOwnDateFormatKeepsDayAndMonth()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                SaveBankMapping("dd.MM.yyyy", 0);

                string csv = Path.Combine(db.InstallPath, "statement.csv");
                File.WriteAllText(csv, "Value Date,Narration,Chq No,Debit,Credit\n"
                    + "05.03.2024,CHQ PAID,123,1500.00,\n"
                    + "25.03.2024,NEFT IN,,,2500\n");
                DataTable clear = ClsBRSMapping.Instance().GetClearData(12, csv);
                Assert.Equal(new[] { "05/03/2024", "25/03/2024" }, clear.Rows.Cast<DataRow>().Select(r => r["ClearanceDate"].ToString()).ToArray());
            }
        }

        /// <summary>Saves ledger 12's statement mapping (its columns, date format and first row).</summary>
        private static ClsBRSMapping SaveBankMapping(string dateFormat, int startRow)
        {
            ClsBRSMapping brs = ClsBRSMapping.Instance();
            brs.LedgerCode = 12;
            brs.DateFormat = dateFormat;
            brs.StartRow = startRow;
            DataTable columns = brs.GetColumnName();
            Dictionary<string, string> map = new Dictionary<string, string>() { { "ClearanceDate", "Value Date" }, { "ChequeNumber", "Chq No" },
                { "Description", "Narration" }, { "Withdrawal", "Debit" }, { "Deposit", "Credit" } };
            foreach (DataRow dr in columns.Rows)
            {
                dr["MapColumn"] = map[dr["BIC_ColumnName"].ToString()];
            }
            brs.SaveMapdetails(columns);
            return brs;
        }

        /// <summary>A statement file that cannot be read gives no data (null), not an empty statement.</summary>
        [Fact]
        public void UnreadableBankStatementGivesNoData()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                DataTable clear = null;
                List<string> messages = TallyServer.MessagesOf(() => clear = ClsBRSMapping.Instance().GetClearData(12, Path.Combine(db.InstallPath, "missing.csv")));
                Assert.Null(clear);
                Assert.Single(messages);
            }
        }
    }
}

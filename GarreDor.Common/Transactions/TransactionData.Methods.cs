using System;
using System.Data;
using System.Reflection;

namespace GarreDor.Common
{
    public partial class TransactionData
    {
        private int _DecimalPlace = 2;

        public TransactionData()
        {
        }

        /// <summary>A line whose amounts are rounded to <paramref name="decimalPlace"/> places.</summary>
        public TransactionData(int decimalPlace)
        {
            _DecimalPlace = decimalPlace;
        }

        /// <summary>A line of the given kind (Insert: a line the grid adds itself, such as a free-quantity line).</summary>
        public TransactionData(TransactionType type)
        {
            LineType = type;
        }

        /// <summary>The kind of line given at creation (Insert for a line the grid adds itself).</summary>
        public TransactionType LineType { get; private set; }

        /// <summary>Decimal places the amounts of this line are rounded to (2 unless the grid says).</summary>
        public int DecimalPlace
        {
            get { return _DecimalPlace; }
        }

        /// <summary>
        /// Profit of the line: the amount before tax less the cost (CostRate x qty), and that profit
        /// as a percentage of the cost.
        /// </summary>
        public void CalculateProfit()
        {
            decimal qty = CommonUtil.ConvertToDecimal(Qty);
            decimal cost = CostRate * qty;
            decimal sale = Amount - TCSAmt;
            decimal tax = Math.Round((Amount - TCSAmt) * (TaxPercentage + CGSTPercentage) / (100 + TaxPercentage + CGSTPercentage), DecimalPlace);
            ProfitValue = Math.Round(sale - tax - cost, DecimalPlace);
            ProfitPercent = cost > 0 ? Math.Round(ProfitValue * 100 / cost, 2) : 0;
        }

        /// <summary>Empties the line but keeps its place (Sno, RowSerial) in the grid.</summary>
        public void ResetCurrentData()
        {
            int sno = Sno;
            int rowSerial = RowSerial;
            TransactionData blank = new TransactionData(DecimalPlace);
            DataClass.CopyData(blank, this);
            Sno = sno;
            RowSerial = rowSerial;
        }

        /// <summary>A copy of the line (the grid keeps it to see what an edit changed).</summary>
        public TransactionData CopyData()
        {
            TransactionData copy = new TransactionData(DecimalPlace);
            DataClass.CopyData(this, copy);
            return copy;
        }

        /// <summary>
        /// The line as a one-row table, one column per property, to pass to a procedure as a
        /// table-valued parameter; the transaction id goes in a TransactionId column.
        /// </summary>
        public DataTable CreateDataTable(int transactionId)
        {
            DataTable table = new DataTable("TransactionData");
            DataRow row = table.NewRow();
            foreach (PropertyInfo property in typeof(TransactionData).GetProperties())
            {
                Type type = property.PropertyType;
                if (property.GetIndexParameters().Length > 0 || !(type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)))
                {
                    continue;
                }
                table.Columns.Add(property.Name, type);
                object value = property.GetValue(this, null);
                row[property.Name] = value ?? DBNull.Value;
            }
            table.Columns.Add("TransactionId", typeof(int));
            row["TransactionId"] = transactionId;
            table.Rows.Add(row);
            return table;
        }
    }
}

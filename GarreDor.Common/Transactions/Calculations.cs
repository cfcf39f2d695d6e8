using System;

namespace GarreDor.Common
{
    /// <summary>
    /// Works out the amounts of one transaction line from what the line holds (qty, rate, discount %,
    /// scheme discount %, cash discount %, tax %, TCS %). The constructor does the work and writes the
    /// results back into the line (DiscountAmount, SchDiscountAmount, CashDiscAmt, TCSAmt, Amount);
    /// the grid and SaveData read them from the line, and the instance keeps the parts for the save.
    /// The rate is before tax: the tax is added on the amount left after the discounts, and TCS on the
    /// amount with tax (Amount 1050 = 1000 + tax 0 + TCS 50 for 10 x 100 at 5 % TCS).
    /// </summary>
    public partial class Calculations
    {
        /// <summary>Qty x rate.</summary>
        public decimal GrossAmount { get; private set; }

        /// <summary>Gross less the discount, scheme discount and cash discount.</summary>
        public decimal TaxableAmount { get; private set; }

        /// <summary>Tax on the taxable amount (TaxPercentage + CGSTPercentage).</summary>
        public decimal TaxAmount { get; private set; }

        /// <summary>The CGST part of the tax (CGSTPercentage).</summary>
        public decimal CGSTAmount { get; private set; }

        public Calculations(TransactionData row, int transactionId)
            : this(row, transactionId, true)
        {
        }

        /// <summary>
        /// <paramref name="withProfit"/> false leaves ProfitPercent/ProfitValue alone (the profit
        /// message calls CalculateProfit itself afterwards).
        /// </summary>
        public Calculations(TransactionData row, int transactionId, bool withProfit)
        {
            if (row == null)
            {
                return;
            }
            int decimals = row.DecimalPlace;
            decimal qty = CommonUtil.ConvertToDecimal(row.Qty);

            GrossAmount = Math.Round(qty * row.Rate, decimals);
            row.DiscountAmount = Math.Round(GrossAmount * row.Discount / 100, decimals);
            row.SchDiscountAmount = Math.Round((GrossAmount - row.DiscountAmount) * row.SchDiscount / 100, decimals);
            row.CashDiscAmt = Math.Round((GrossAmount - row.DiscountAmount - row.SchDiscountAmount) * row.CashDiscPerc / 100, decimals);
            TaxableAmount = GrossAmount - row.DiscountAmount - row.SchDiscountAmount - row.CashDiscAmt;
            TaxAmount = Math.Round(TaxableAmount * (row.TaxPercentage + row.CGSTPercentage) / 100, decimals);
            CGSTAmount = Math.Round(TaxableAmount * row.CGSTPercentage / 100, decimals);
            row.TCSAmt = Math.Round((TaxableAmount + TaxAmount) * row.TCSPercentage / 100, decimals);
            row.Amount = TaxableAmount + TaxAmount + row.TCSAmt;

            if (withProfit)
            {
                row.CalculateProfit();
            }
        }
    }
}

using System.Collections.ObjectModel;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Transactions
{
    public class CalculationsTests
    {
        /// <summary>
        /// The web order's path: CalculateTotal works out every line (discount, tax, TCS) and the
        /// header totals; the grid's empty new row is left out.
        /// </summary>
        [Fact]
        public void CalculateTotalWorksOutLinesWithDiscountTaxAndTcs()
        {
            var header = new TransactionHeaderData { CashAmount = "1000" };
            var lines = new ObservableCollection<TransactionData>
            {
                new TransactionData { ProductCode = 11, Qty = "10", Rate = 100, Discount = 10, TaxPercentage = 6, CGSTPercentage = 6 },
                new TransactionData { ProductCode = 12, Qty = "3", Free = "1", Rate = 50, TaxPercentage = 2.5m, CGSTPercentage = 2.5m, TCSPercentage = 1 },
                new TransactionData()
            };

            new SaveData(1).CalculateTotal((int)SaveData.CurrentModule.SalesOrder, header, lines, true, true, false);

            // 10 x 100 = 1000, less 10 % = 900, plus 12 % tax = 1008
            Assert.Equal(100m, lines[0].DiscountAmount);
            Assert.Equal(1008m, lines[0].Amount);
            // 3 x 50 = 150, plus 5 % tax = 157.50, plus 1 % TCS = 1.58
            Assert.Equal(1.58m, lines[1].TCSAmt);
            Assert.Equal(159.08m, lines[1].Amount);
            Assert.Equal(1167.08m, header.NetAmount);
            Assert.Equal(100m, header.DiscountAmount);
            Assert.Equal(1m, header.TotFQty);
            Assert.Equal(167.08m, header.RemainingBalance);
        }

        /// <summary>The scheme and cash discounts come off what the earlier discount leaves.</summary>
        [Fact]
        public void DiscountsApplyOneAfterAnother()
        {
            var row = new TransactionData { ProductCode = 5, Qty = "4", Rate = 250, Discount = 10, SchDiscount = 5, CashDiscPerc = 2 };

            new Calculations(row, (int)SaveData.CurrentModule.Sales);

            Assert.Equal(100m, row.DiscountAmount);
            Assert.Equal(45m, row.SchDiscountAmount);
            Assert.Equal(17.1m, row.CashDiscAmt);
            Assert.Equal(837.9m, row.Amount);
        }
    }
}

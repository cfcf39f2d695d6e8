namespace GarreDor.Common
{
    public partial class TransactionHeaderData
    {
        private int _DecimalPlace = 2;

        public TransactionHeaderData()
        {
        }

        /// <summary>A header whose totals are rounded to <paramref name="decimalPlace"/> places.</summary>
        public TransactionHeaderData(int decimalPlace)
        {
            _DecimalPlace = decimalPlace;
        }

        /// <summary>Decimal places the totals are rounded to.</summary>
        public int DecimalPlace
        {
            get { return _DecimalPlace; }
        }

        /// <summary>Empties the header for the next transaction (callers reuse one header in a loop).</summary>
        public void ClearData()
        {
            DataClass.CopyData(new TransactionHeaderData(DecimalPlace), this);
        }
    }
}

// Stands in for ExtendedGrid's summary settings: the operations a column sums up in the summary rows.
using System.Collections.ObjectModel;

namespace ExtendedGrid.Classes
{
    public abstract class SummaryOperands
    {
        /// <summary>Row of the summary table that holds this operation (Sum, Avg, Count, Min, Max, Smallest, Largest).</summary>
        internal abstract int Row { get; }
    }

    public class SumSummaryOperands : SummaryOperands { internal override int Row { get { return 0; } } }
    public class AverageSummaryOperands : SummaryOperands { internal override int Row { get { return 1; } } }
    public class CountSummaryOperands : SummaryOperands { internal override int Row { get { return 2; } } }
    public class MinimumSummaryOperands : SummaryOperands { internal override int Row { get { return 3; } } }
    public class MaximumSummaryOperands : SummaryOperands { internal override int Row { get { return 4; } } }
    /// <summary>The smallest non-zero value.</summary>
    public class SmallestSummaryOperands : SummaryOperands { internal override int Row { get { return 5; } } }
    /// <summary>The largest non-zero value.</summary>
    public class LargestSummaryOperands : SummaryOperands { internal override int Row { get { return 6; } } }

    public class SummaryColumnSettings
    {
        public SummaryColumnSettings()
        {
            SummaryOperands = new ObservableCollection<SummaryOperands>();
        }

        public ObservableCollection<SummaryOperands> SummaryOperands { get; private set; }
    }

    public enum ExcelTableStyle
    {
        TableStyleLight1, TableStyleLight18, TableStyleMedium2
    }
}

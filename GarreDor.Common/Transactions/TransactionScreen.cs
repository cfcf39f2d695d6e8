using System.Collections.Generic;

namespace GarreDor.Common
{
    /// <summary>Screen captions of the transactions, for messages such as "Product Not Allowed to do Sales".</summary>
    public static partial class TransactionScreen
    {
        public static readonly Captions ScreenCaption = new Captions();

        public partial class Captions
        {
            private readonly Dictionary<int, string> names = new Dictionary<int, string>
            {
                { 1, "Sales" }, { 2, "Purchase" }, { 13, "Sales Order" }, { 18, "Purchase Return" }, { 103, "Receipt" }
            };

            /// <summary>The caption of transaction <paramref name="transactionId"/>; "Transaction n" for one without a name.</summary>
            public string this[int transactionId]
            {
                get
                {
                    string name;
                    return names.TryGetValue(transactionId, out name) ? name : "Transaction " + transactionId;
                }
            }
        }
    }
}

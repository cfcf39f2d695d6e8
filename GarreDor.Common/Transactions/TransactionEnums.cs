namespace GarreDor.Common
{
    // Modes and transaction ids the transaction grid (028) compares with its int OperationMode,
    // RowMode and TransactionId. Where the callers show a number it is used: SaveData's mode 1 = add
    // and 2 = edit; OfferGrid switches on 1, 2, 3 and IntModes.ViewMode, and "mode 4" is the one in
    // which the grid saves a due quantity at once because the bill is not saved again (view); sales
    // is transaction 1, purchase 2, the sales quotation/order 13 and purchase return 18. The other
    // ids are not shown by any caller: they get numbers of their own (from 301 on) that match no
    // transaction id the grid uses with a literal.

    public enum OperationModes
    {
        Add = 1,
        Delete = 3,
        View = 4,
        Cancel = 5
    }

    public enum ModuleOperationMode
    {
        View = 4,
        Authorization = 6
    }

    public enum ScreenMode
    {
        OnAddMode = 1,
        OnEditMode = 2,
        ViewOnly = 4
    }

    public enum RowOperations
    {
        None = 0,
        AddNew = 1,
        Edit = 2,
        Delete = 3,
        NoOperation = 4
    }

    public enum RowModes
    {
        NewRow = 1
    }

    public static class IntModes
    {
        public const int ViewMode = 4;
    }

    public enum Transactions
    {
        Sales = 1,
        Purchase = 2,
        Quotation = 13,
        SalesReturn = 301,
        Proforma = 302,
        DirectCashSales = 303,
        NewPurchase = 304
    }

    public enum TransactionType
    {
        /// <summary>A line added by the grid itself (a free-quantity or kit line).</summary>
        Insert = 0,
        Purchase = 2,
        PurchaseReturn = 18,
        Expenses = 311,
        SaleExchange = 312,
        prodrt = 313,
        PRNorm = 314,
        Product_Assemble = 315,
        Conversion = 316,
        Barcode_Conversion = 317
    }

    public enum TransactionEntryID
    {
        BARCODE = 321
    }

    public static class SalesTranType
    {
        public const int Sales = 1;
        public const int PurchaseReturn = 18;
        public const int VanSales = 331;
        public const int GatePass = 332;
    }

    public static class PurchaseOrderTranType
    {
        public const int PurchaseOrderPhar = 341;
        public const int PurchaseOrderRetailVan = 342;
        public const int PurchaseOrderVanSales = 343;
    }

    public static class CancelTranType
    {
        public const int CancelPharmacy = 351;
        public const int CancelRetail = 352;
    }
}

namespace GarreDor.Common
{
    public static partial class GlobalVariables
    {
        /// <summary>
        /// Transaction (voucher) ids of the transaction screens, compared with TransactionId.
        /// The ids of SALES (1, "Invoice"), SALESRETURN (9), SALESORDER (13) and STKJOURNAL (24)
        /// are the ones the screens' own code and comments give. The ids of the others are not
        /// known from the code: they are given numbers no screen uses (from 1001), so their
        /// special branches stay off until their ids are known.
        /// </summary>
        public enum Vouchers
        {
            SALES = 1,
            SALESRETURN = 9,
            SALESORDER = 13,
            STKJOURNAL = 24,
            PACKING = 1001,
            OINV,
            SALESENQUIRY,
            PURCHASEENQUIRY,
            PRO,
            PDC,
            WPO,
            WPI,
            PDA,
            OTHERDC,
            MFG,
            PURCHASERETURN,
            PDR,
            NOP,
            NIP,
            WPR,
            DNWSRETURN,
            ADVJURNAL
        }

        /// <summary>
        /// The grid's row modes (RowMode): 0 none/new row, 2 a row opened for editing, 3 a row
        /// being deleted, 4 moving on after a delete.
        /// </summary>
        public enum RowOperations
        {
            NONE = 0,
            EDIT = 2,
            DELETE = 3,
            DELETENAVIGATION = 4
        }
    }
}

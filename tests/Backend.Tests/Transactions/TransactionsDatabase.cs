using System;
using Backend.Tests.SqlServer;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Transactions
{
    /// <summary>
    /// A SQL Server stand-in of the transaction tests' own (stubs/SqlServer on a free port, fresh data
    /// folder, schema from db/) with a tax code; GlobalVariables points the save engine at it.
    /// </summary>
    public sealed class TransactionsDatabase : IDisposable
    {
        private readonly StandInServer server = new StandInServer();
        public const int CompanyCode = 1;
        public const string TranYear = "2024";

        public TransactionsDatabase()
        {
            GlobalVariables.ConnectionString = server.ConnectionString();
            GlobalVariables.companyCode = CompanyCode;
            GlobalVariables.TranYear = TranYear;
            GlobalVariables.DateFormat = "dd/MM/yyyy";
            new DatabaseUtil().ExecuteStatement("insert into tax_master (tax_code, tax_description, tax_type, tax_vat, tax_cgst) values (5, 'GST 12%', 3, 6, 6)");
        }

        public void Dispose()
        {
            GlobalVariables.ConnectionString = "";
            server.Dispose();
        }
    }

    [CollectionDefinition("Transactions database")]
    public class TransactionsDatabaseCollection : ICollectionFixture<TransactionsDatabase>
    {
    }
}

// Stand-in for a resource Mono's System.Data.dll lacks: OdbcConnection.GetSchema loads its schema collections from
// the manifest resource "System.Data.Odbc.OdbcMetaData.xml" of System.Data, which Mono does not ship (GetSchema then
// throws ArgumentNullException "xmlStream"). Register() answers the runtime's ResourceResolve for that name with the
// assembly this file is built into, which embeds stubs/TallyOdbc/OdbcMetaData.xml under that name.
using System;
using System.Reflection;

namespace TallyOdbc
{
    public static class OdbcMetaData
    {
        public const string ResourceName = "System.Data.Odbc.OdbcMetaData.xml";

        public static void Register()
        {
            AppDomain.CurrentDomain.ResourceResolve -= Resolve;
            AppDomain.CurrentDomain.ResourceResolve += Resolve;
        }

        private static Assembly Resolve(object sender, ResolveEventArgs args)
        {
            return args.Name == ResourceName ? typeof(OdbcMetaData).Assembly : null;
        }
    }
}

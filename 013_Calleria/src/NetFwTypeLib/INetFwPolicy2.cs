/*
 * Declares INetFwPolicy2 with two read-only members: CurrentProfileTypes as an int at dispatch id
 * 1 and Rules at 7.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace NetFwTypeLib
{
    [ComImport, TypeIdentifier, Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    public interface INetFwPolicy2
    {
        int CurrentProfileTypes { [DispId(1)] get; }
        INetFwRules Rules { [DispId(7)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}

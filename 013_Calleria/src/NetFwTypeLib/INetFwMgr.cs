/*
 * Declares the COM interface INetFwMgr with one member: LocalPolicy, an INetFwPolicy at dispatch
 * id 1.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace NetFwTypeLib
{
    [ComImport, TypeIdentifier, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2"), ]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { [return: MarshalAs(UnmanagedType.Interface)] [DispId(1)] get; }
    }
}

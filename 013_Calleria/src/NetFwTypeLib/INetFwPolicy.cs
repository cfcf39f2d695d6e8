/*
 * Declares INetFwPolicy with one read-only member, CurrentProfile, returning an INetFwProfile at
 * dispatch id 1.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace NetFwTypeLib
{
    [ComImport, TypeIdentifier, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC"), ]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { [return: MarshalAs(UnmanagedType.Interface)] [DispId(1)] get; }
    }
}

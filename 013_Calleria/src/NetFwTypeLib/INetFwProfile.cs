/*
 * Declares INetFwProfile with one member, FirewallEnabled, a read-write bool at dispatch id 2.
 */
using System;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace NetFwTypeLib
{
    [ComImport, TypeIdentifier, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456"), ]
    public interface INetFwProfile
    {
        bool FirewallEnabled { [DispId(2)] get; [param: In] [DispId(2)] set; }
    }
}

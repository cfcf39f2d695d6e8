/*
 * Declares the Windows Firewall COM interfaces the program uses. INetFwMgr leads through
 * LocalPolicy and CurrentProfile to the FirewallEnabled switch. INetFwPolicy2 exposes the Rules
 * collection, where INetFwRule2 objects are added, removed or enumerated. Each interface is a
 * type-equivalent interop declaration, so member order and DispIds must match the COM definitions.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{

    [ComImport]
    [Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [TypeIdentifier]
    public interface INetFwPolicy2
    {
        /// <summary>
        /// A bit mask of the active profile types, which can hold more than one profile at once.
        /// </summary>
        int CurrentProfileTypes
        {
            [DispId(1)]
            get;
        }

        INetFwRules Rules
        {
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport]
    [TypeIdentifier]
    [Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1)]
            get;
        }
    }

    [Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    [TypeIdentifier]
    [ComImport]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [DispId(1)]
            get;
        }
    }

    [Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    [TypeIdentifier]
    [ComImport]
    public interface INetFwProfile
    {
        bool FirewallEnabled { [DispId(2)] get; [param: In] [DispId(2)] set; }
    }

    [ComImport]
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [TypeIdentifier]
    public interface INetFwRules : IEnumerable
    {
        [DispId(2)]
        void Add([MarshalAs(UnmanagedType.Interface), In] INetFwRule rule);

        [DispId(3)]
        void Remove([MarshalAs(UnmanagedType.BStr), In] string Name);

        /// <summary>
        /// DispId -4 is the standard new-enum ID. The custom marshaler wraps the returned
        /// IEnumVARIANT as an IEnumerator, so a foreach over Rules works.
        /// </summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        /// <summary>
        /// The values follow declaration order: BLOCK is 0, ALLOW is 1 and MAX is 2.
        /// </summary>
        NET_FW_ACTION_BLOCK,
        NET_FW_ACTION_ALLOW,
        NET_FW_ACTION_MAX
    }

    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_
    {
        /// <summary>
        /// Numbering starts at 1, so IN is 1, OUT is 2 and MAX is 3. A default-initialized value of
        /// 0 matches no named member.
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,
        NET_FW_RULE_DIR_OUT,
        NET_FW_RULE_DIR_MAX
    }

    [Guid("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    [TypeIdentifier]
    [ComImport]
    public interface INetFwRule
    {
        string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1)] set; }

        string LocalPorts { [return: MarshalAs(UnmanagedType.BStr)] [DispId(6)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(6)] set; }

        NET_FW_RULE_DIRECTION_ Direction { [DispId(11)] get; [param: In] [DispId(11)] set; }
    }

    [TypeIdentifier]
    [Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C")]
    [ComImport]
    public interface INetFwRule2 : INetFwRule
    {
        /// <summary>
        /// These are redeclared with new, repeating the DispIds of INetFwRule, so they can be
        /// called on an INetFwRule2 reference.
        /// </summary>
        new string Name { [return: MarshalAs(UnmanagedType.BStr)] [DispId(1)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(1)] set; }

        /// <summary>
        /// An IP protocol number, such as 6 for TCP or 17 for UDP.
        /// </summary>
        int Protocol { [DispId(5)] get; [param: In] [DispId(5)] set; }

        new string LocalPorts { [return: MarshalAs(UnmanagedType.BStr)] [DispId(6)] get; [param: MarshalAs(UnmanagedType.BStr), In] [DispId(6)] set; }

        new NET_FW_RULE_DIRECTION_ Direction { [DispId(11)] get; [param: In] [DispId(11)] set; }

        bool Enabled { [DispId(14)] get; [param: In] [DispId(14)] set; }

        /// <summary>
        /// A bit mask of the profiles the rule applies to, the same kind of value as
        /// CurrentProfileTypes.
        /// </summary>
        int Profiles { [DispId(16)] get; [param: In] [DispId(16)] set; }

        NET_FW_ACTION_ Action { [DispId(18)] get; [param: In] [DispId(18)] set; }
    }
}

/*
 * Declares the Windows Script Host shortcut object for COM interop, so code can set a shortcut's
 * target, arguments, working directory, description and icon and then save it. ComImport with
 * TypeIdentifier makes the runtime treat this interface as equivalent to any other declaration
 * with the same GUID and name. The interface is dual by default, so its members map to vtable
 * slots in declaration order, and reordering or inserting members breaks calls.
 */
namespace IWshRuntimeLibrary
{ 
    [global::System.Runtime.InteropServices.ComImport]
    [global::System.Reflection.DefaultMember("FullName")]
    [global::System.Runtime.InteropServices.Guid("F935DC23-1CF0-11D0-ADB9-00C04FD58A0B")]
    [global::System.Runtime.InteropServices.TypeIdentifier]
    public interface IWshShortcut
    {
        /// <summary>
        /// All string properties cross as BSTRs in both directions. The DispId values match the
        /// dispatch IDs the COM object uses for late-bound calls.
        /// </summary>
        string Arguments
        {
            [global::System.Runtime.InteropServices.DispId(1000)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [global::System.Runtime.InteropServices.DispId(1000)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        string Description
        {
            [global::System.Runtime.InteropServices.DispId(1001)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [global::System.Runtime.InteropServices.DispId(1001)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// This uses the shell's "path,index" form, where the index picks an icon inside the file.
        /// </summary>
        string IconLocation
        {
            [global::System.Runtime.InteropServices.DispId(1003)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [global::System.Runtime.InteropServices.DispId(1003)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        string TargetPath
        {
            [global::System.Runtime.InteropServices.DispId(1005)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [global::System.Runtime.InteropServices.DispId(1005)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        string WorkingDirectory
        {
            [global::System.Runtime.InteropServices.DispId(1007)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            [global::System.Runtime.InteropServices.DispId(1007)]
            [param: global::System.Runtime.InteropServices.In]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Property assignments stay in memory until Save writes the shortcut file, so Save must
        /// come after all of them.
        /// </summary>
        [global::System.Runtime.InteropServices.DispId(2001)]
        void Save();
    }
}

/*
 * Describes an Excel font object to .NET as a late-bound COM interface with six read-write
 * formatting properties, each passed as a VARIANT and reached through IDispatch by its dispatch
 * id. Code holding an Excel font object casts it to this interface. Every get or set of Bold,
 * Color, Italic, Size, Strikethrough or Underline then becomes an IDispatch call that Excel
 * answers.
 */
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// ComImport marks the interface as defined in COM rather than implemented in .NET.
    /// TypeIdentifier with this GUID lets the runtime treat it as equivalent to any other interface
    /// type that carries the same GUID. InterfaceIsIDispatch sends every member call through
    /// IDispatch::Invoke instead of a vtable slot.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.TypeIdentifier()]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.GuidAttribute("0002084D-0000-0000-C000-000000000046")]
    public interface Font
    {
        /// <summary>
        /// Each property is typed object because the value crosses as a VARIANT
        /// (UnmanagedType.Struct), so callers must cast what they read, for example to bool or
        /// double.
        /// </summary>
        object Bold
        {
            // The getter and setter share DispId 96, so Excel sees them as the get and put halves
            // of one property; with late binding the id, not the property name, selects which
            // Excel property is called.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(96)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(96)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Color uses DispId 99; as with the other members, the id and not the position in this
        /// interface decides which Excel property is reached.
        /// </summary>
        object Color
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(99)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(99)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        object Italic
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(101)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(101)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Size, DispId 104, also comes back as object, so a numeric size has to be converted by
        /// the caller before use.
        /// </summary>
        object Size
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(104)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(104)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        object Strikethrough
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(105)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(105)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// Underline, DispId 106, follows the same pattern as the others: get and put share one id
        /// and exchange a VARIANT.
        /// </summary>
        object Underline
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(106)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
            [System.Runtime.InteropServices.DispIdAttribute(106)]
            [param: System.Runtime.InteropServices.In]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
}

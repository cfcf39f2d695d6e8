/*
 * Declares a late-bound COM view of an Excel Font exposing only Bold (dispatch id 96) and Color
 * (dispatch id 99). Each is a VARIANT read and written through IDispatch, so callers pass and
 * receive plain objects.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[TypeIdentifier]
	[Guid("0002084D-0000-0000-C000-000000000046")]
	public interface Font
	{
		object Bold
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(96)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(96)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		object Color
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(99)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(99)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}

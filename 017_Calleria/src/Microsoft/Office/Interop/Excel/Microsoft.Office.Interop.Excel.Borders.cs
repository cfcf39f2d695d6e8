/*
 * Declares a late-bound COM view of an Excel Borders collection as an embedded interop type,
 * exposing only the LineStyle and Weight properties. Both are read and written as VARIANTs through
 * IDispatch, with dispatch ids 119 and 120.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
	[ComImport]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	[Guid("00020855-0000-0000-C000-000000000046")]
	[TypeIdentifier]
	[DefaultMember("_Default")]
	public interface Borders : IEnumerable
	{
		object LineStyle
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(119)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(119)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		object Weight
		{
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(120)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.PreserveSig)]
			[DispId(120)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}
	}
}

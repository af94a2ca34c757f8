/*
 * Declares a capture interface that extends IDynamicCapture2 with a single call taking a signature
 * control.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using FLSIGCTLLib;

namespace FlSigCaptLib
{
	[Guid("048EF18C-9066-4516-BCCA-C7057B73BEDE")]
	[TypeIdentifier]
	[ComImport]
	public interface IDynamicCapture3 : IDynamicCapture2
	{
		/// <summary>
		/// Takes an ISigCtl2 plus four optional VARIANT arguments. The outcome comes back as a
		/// DynamicCaptureResult code, with DynCaptOK equal to 0.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		DynamicCaptureResult Capture([In][MarshalAs(UnmanagedType.Interface)] ISigCtl2 SigCtl, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Who, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Why, [In][Optional][MarshalAs(UnmanagedType.Struct)] object What, [In][Optional][MarshalAs(UnmanagedType.Struct)] object Key);
	}
}

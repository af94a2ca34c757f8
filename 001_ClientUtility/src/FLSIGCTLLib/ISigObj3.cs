/*
 * Declares the third signature-object interface. It adds raw signature data, a string-keyed
 * extra-data indexer, and a bitmap-rendering call on top of ISigObj2.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
	[ComImport]
	[Guid("4FCEFD0C-1054-47F0-AF82-4BD571D50A88")]
	[TypeIdentifier]
	public interface ISigObj3 : ISigObj2
	{
		/// <summary>
		/// Marshaled as a VARIANT, so the value can carry any COM-compatible type.
		/// </summary>
		[DispId(1)]
		object SigData
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1)]
			[param: In]
			[param: MarshalAs(UnmanagedType.Struct)]
			set;
		}

		[DispId(0)]
		new string SigText
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// IndexerName makes the COM member name "ExtraData". In C# it is still used as obj["key"],
		/// with the key and value passed as BSTRs.
		/// </summary>
		[IndexerName("ExtraData")]
		[DispId(12)]
		string this[[In][MarshalAs(UnmanagedType.BStr)] string Key]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(12)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(12)]
			[param: In]
			[param: MarshalAs(UnmanagedType.BStr)]
			set;
		}

		/// <summary>
		/// Flags takes RBFlags values, which are separate bits and can be combined. For example,
		/// RenderOutputBase64 | RenderColor24BPP gives 0x2000 | 0x40000 = 0x42000.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(27)]
		[return: MarshalAs(UnmanagedType.Struct)]
		object RenderBitmap([In][MarshalAs(UnmanagedType.BStr)] string OutputFilename, [In] int DimensionX, [In] int DimensionY, [In][MarshalAs(UnmanagedType.BStr)] string MimeType, [In] float InkWidth, [In] uint InkColor, [In] uint BackgroundColor, [In] float PaddingX, [In] float PaddingY, [In] RBFlags Flags);
	}
}

/*
 * Declares the second version of the signature-object interface, which extends ISigObj.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
	[ComImport]
	[Guid("26E59DD5-389B-4D42-ABEC-0FE6B957296D")]
	[TypeIdentifier]
	[DefaultMember("SigText")]
	public interface ISigObj2 : ISigObj
	{
		/// <summary>
		/// new hides the inherited SigText but keeps the same dispatch ID 0 and the same BSTR
		/// marshaling.
		/// </summary>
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

	}
}

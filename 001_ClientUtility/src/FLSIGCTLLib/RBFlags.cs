/*
 * Lists the option bits passed to ISigObj3.RenderBitmap.
 */
using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
	/// <summary>
	/// The scope GUID and type name let this embedded copy match the COM type library's enum.
	/// </summary>
	[TypeIdentifier("b0452e4e-db2a-472d-91ea-9f77c9885a39", "FLSIGCTLLib.RBFlags")]
	public enum RBFlags
	{
		/// <summary>
		/// Each member is a distinct single bit, so values can be OR-ed together.
		/// </summary>
		RenderOutputBinary = 0x800,
		RenderOutputFilename = 0x1000,
		RenderOutputPicture = 0x200000,
		RenderOutputBase64 = 0x2000,
		RenderBackgroundTransparent = 0x10000,
		RenderColor1BPP = 0x20000,
		RenderColor24BPP = 0x40000,
		RenderColor32BPP = 0x80000,
		RenderColorAntiAlias = 0x100000,
		RenderEncodeData = 0x400000,
		RenderWatermark = 0x800000,
		RenderClipped = 0x1000000,
		RenderRelative = 0x2000000,
		RBF_SIGN_ONLY = 0x4000000,
		RBF_SCALETOFIT = 0x8000000,
		RBF_INTERPOLATION_HIGH = 0x10000000
	}
}

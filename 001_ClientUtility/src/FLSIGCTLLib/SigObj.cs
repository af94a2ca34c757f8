using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
	/// <summary>
	/// Coclass interface of the signature object that a capture leaves in SigCtl.Signature.
	/// </summary>
	[ComImport]
	[Guid("4FCEFD0C-1054-47F0-AF82-4BD571D50A88")]
	[CoClass(typeof(SigObjClass))]
	[TypeIdentifier]
	public interface SigObj : ISigObj3
	{
	}
}

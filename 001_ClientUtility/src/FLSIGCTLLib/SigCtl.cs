using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
	/// <summary>
	/// Coclass interface: "new SigCtl()" creates SigCtlClass.
	/// </summary>
	[ComImport]
	[Guid("9EBCCB0E-EC68-4B56-8133-F4E16B0C52A8")]
	[CoClass(typeof(SigCtlClass))]
	[TypeIdentifier]
	public interface SigCtl : ISigCtl2
	{
	}
}

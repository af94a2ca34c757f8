using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
	/// <summary>
	/// The signature control. Signature holds the signature object of the last capture, to be cast
	/// to SigObj. The IID is this assembly's own.
	/// </summary>
	[ComImport]
	[Guid("9EBCCB0E-EC68-4B56-8133-F4E16B0C52A8")]
	[TypeIdentifier]
	public interface ISigCtl2
	{
		object Signature
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[return: MarshalAs(UnmanagedType.IDispatch)]
			get;
		}
	}
}

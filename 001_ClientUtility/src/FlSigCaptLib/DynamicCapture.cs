using System.Runtime.InteropServices;

namespace FlSigCaptLib
{
	/// <summary>
	/// Coclass interface: "new DynamicCapture()" creates DynamicCaptureClass, the capture dialog.
	/// </summary>
	[ComImport]
	[Guid("048EF18C-9066-4516-BCCA-C7057B73BEDE")]
	[CoClass(typeof(DynamicCaptureClass))]
	[TypeIdentifier]
	public interface DynamicCapture : IDynamicCapture3
	{
	}
}

using System.Runtime.InteropServices;

namespace FlSigCaptLib
{
	/// <summary>
	/// Base of IDynamicCapture3; nothing here calls it directly. The IID is this assembly's own.
	/// </summary>
	[ComImport]
	[Guid("5DF2268F-6F8F-4D34-94DD-0F86975AA687")]
	[TypeIdentifier]
	public interface IDynamicCapture2
	{
	}
}

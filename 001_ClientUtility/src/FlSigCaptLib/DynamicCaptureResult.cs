/*
 * Lists the result codes returned by IDynamicCapture3.Capture.
 */
using System.Runtime.InteropServices;

namespace FlSigCaptLib
{
	[TypeIdentifier("a3a5c7d3-0d07-40f6-905f-b0c501538cb6", "FlSigCaptLib.DynamicCaptureResult")]
	public enum DynamicCaptureResult
	{
		/// <summary>
		/// The codes are not consecutive. 102 is listed last but falls between 101 and 103.
		/// </summary>
		DynCaptOK = 0,
		DynCaptCancel = 1,
		DynCaptPadError = 100,
		DynCaptError = 101,
		DynCaptNotLicensed = 103,
		DynCaptAbort = 200,
		DynCaptIntegrityKeyInvalid = 102
	}
}

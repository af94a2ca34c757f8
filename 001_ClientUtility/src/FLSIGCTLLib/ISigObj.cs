/*
 * Declares a dispatch interface on a COM signature object that exposes a single string property,
 * SigText.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace FLSIGCTLLib
{
    /// <summary>
    /// TypeIdentifier marks an embedded interop type, matched to the COM type by its GUID.
    /// DefaultMember names SigText as the default member.
    /// </summary>
    [ComImport]
    [Guid("DCB4391F-BA9B-4753-B673-E281F91B9397")]
    [TypeIdentifier]
    [DefaultMember("SigText")]
    public interface ISigObj
    {
        /// <summary>
        /// Dispatch ID 0 is the COM default value. The value crosses the COM boundary as a BSTR in
        /// both directions.
        /// </summary>
        [DispId(0)]
        string SigText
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

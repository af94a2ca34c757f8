#pragma warning disable 1591

namespace STPadCaptLib
{


    /// <summary>
    /// Outgoing event interface the capture component calls through IDispatch, so calls resolve by
    /// DispId rather than by vtable slot; the GUID and DispIds must match the type library or
    /// callbacks go unrouted.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("30C53BC9-DAF3-423A-A283-BFEF408BD0A9")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DSTPadCaptEvents
    {

        /// <summary>
        /// DispIds 1 to 5 pair each method with the component's event numbering; reordering methods
        /// is harmless but changing an id silently breaks that event.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SensorHotSpotPressed(short nHotSpotId);

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeviceDisconnected(int nIndex);

        /// <summary>
        /// Spelling "Occured" must stay, since late-bound hosts may also bind by name.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SensorTimeoutOccured(int nPointsCount);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DisplayScrollPosChanged(int nXPos, int nYPos);

        /// <summary>
        /// One call per pen sample, so handlers run at sampling rate and should return quickly.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SignatureDataReceived(int nXPos, int nYPos, int nPressure, int nTimestamp);
    }


    /// <summary>
    /// Delegates are hidden from COM; they only give .NET subscribers typed handlers matching each
    /// interface method's parameters.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_SensorHotSpotPressedEventHandler(short nHotSpotId);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_DeviceDisconnectedEventHandler(int nIndex);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler(int nPointsCount);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler(int nXPos, int nYPos);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_SignatureDataReceivedEventHandler(int nXPos, int nYPos, int nPressure, int nTimestamp);
}
#pragma warning restore 1591

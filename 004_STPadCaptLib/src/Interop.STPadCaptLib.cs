#pragma warning disable 1591

namespace STPadCaptLib
{


    /// <summary>
    /// Dispatch interface of the capture control, called by AxSTPadCapt through ocx. Calls go
    /// through IDispatch; the properties keep the DispIds that AxSTPadCapt shows for them. The IID
    /// is this assembly's own.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("E81B3ADB-8BD6-4BDF-8CD5-65576704AEAA")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DSTPadCapt
    {

        /// <summary>
        /// Properties carry explicit DispIds, and the numbers skip values (3, 4, 13, 16, and so on)
        /// that this interface does not declare. Dispatch matches members by id, so each number
        /// must stay as written rather than be renumbered to close the gaps.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        int DisplayWidth { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        int DisplayHeight { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(13)]
        bool SignatureState { get; set; }

        /// <summary>
        /// Typed object, so the value crosses as a VARIANT. The caller must inspect or cast
        /// whatever the control puts in it, since nothing here fixes its content type.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        object SignatureSignData { get; set; }

        /// <summary>
        /// Colors are plain uint values here and in DisplaySetFontColor, DisplayConfigPen,
        /// RSACreateHashedImage and the SignatureSaveAs*Ex methods. This file does not define how
        /// the 32 bits are packed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        uint ControlBackColor { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(20)]
        uint ControlPenColor { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(25)]
        bool DeviceLedDefaultFlag { get; set; }

        /// <summary>
        /// short maps to a 16-bit value, so widths outside -32768..32767 cannot be passed through
        /// this property.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(32)]
        short ControlPenWidth { get; set; }

        /// <summary>
        /// Typed short rather than bool, unlike the flag properties above. Keep the declared type,
        /// because the dispatch call marshals the argument by it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(36)]
        short ControlMirrorDisplay { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(37)]
        uint ControlRectColor { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(60)]
        string ControlAppName { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(64)]
        int DisplayTargetWidth { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(65)]
        int DisplayTargetHeight { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(66)]
        int DisplayScrollSpeed { get; set; }

        /// <summary>
        /// A settable property at DispId 68. ControlGetVersion further down is a separate method
        /// with no DispIdAttribute, so the two are distinct dispatch members.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(68)]
        string ControlVersion { get; set; }

        [System.Runtime.InteropServices.DispIdAttribute(86)]
        int DisplayRotation { get; set; }

        /// <summary>
        /// Methods from here on carry no DispIdAttribute, unlike the properties above. Most return
        /// int. Those typed object hand back VARIANTs whose contents the caller must check.
        /// </summary>
        object SignatureGetSignData();

        int SignatureScaleToDisplay(int nSensorValue);

        int ControlSetLogDirectory(string bstrPath);

        /// <summary>
        /// The control writes its answer into the string passed by ref, and the caller reads it
        /// after the call. nIndex picks a device, as it does in DeviceGetInfo, DeviceGetVersion,
        /// DeviceGetComPort, DeviceGetConnectionType, DeviceOpen and DeviceClose.
        /// </summary>
        int DeviceGetIPAddress(ref string pbstrAddress, int nIndex);

        int RSAGenerateSigningCert(int nKeyLen, int nValidity);

        int RSASetSigningCert(object vaCert, string bstrPassword);

        object RSASaveSigningCertAsStream(int nType);

        int RSASaveSigningCertAsFile(string bstrPath, int nType);

        int RSASetHash(object vaHash, int nAlgorithm, int nOptions);

        object RSASign(int nScheme, int nHashValue, int nOptions);

        int RSASetEncryptionCert(object vaCert);

        string RSAGetEncryptionCertId();

        object RSAGetSignData(int nOptions);

        /// <summary>
        /// Takes VARIANT inputs and a string, and also hands back an int through pnExtraParams,
        /// which the call may overwrite.
        /// </summary>
        object RSADecryptSignData(object vaEncrypted, object vaCert, string bstrPassword, ref int pnExtraParams);

        object RSACreateDisplayHash(int nAlgorithm, int nSource);

        /// <summary>
        /// Mixes a VARIANT payload, a uint color, an int model type and a short file type. Each
        /// argument's width must match the declared type for the dispatch call to marshal it.
        /// </summary>
        object RSACreateHashedImage(object vaImageData, uint clrBack, int nModelType, short nFileType);

        int DeviceDisableFeature(string bstrFeature);

        int DeviceSetPassword(string bstrKey, string bstrCurrentPassword, string bstrNewPassword);

        int RSAGenerateSigningCertPw(int nKeyLen, int nValidity, string bstrDevicePassword);

        int RSASetSigningCertPw(object vaCert, string bstrPassword, string bstrDevicePassword);

        int RSASetEncryptionCertPw(object vaCert, string bstrDevicePassword);

        object SignatureGetIsoData(int nOptions, object vaCustomData, int nCustomDataBlocks);

        int SignatureSetSecureMode(bool bEnable);

        int ControlSetHotspotMode(short nMode, int nHotSpotId);

        int DeviceGetConnectionType(int nIndex);

        int DeviceStartService(int nType);

        int DisplaySetPDF(int nXPos, int nYPos, int nPage, double dScale, int nOptions);

        int PDFLoad(object vaDocument, string bstrPassword);

        int PDFGetPageCount();

        double PDFGetWidth(int nPage, int nUnit);

        double PDFGetHeight(int nPage, int nUnit);

        int PDFSelectRect(int nPage, double dLeft, double dTop, double dWidth, double dHeight, int nUnit);

        int DeviceGetCount();

        int DeviceGetInfo(ref string pbstrSerial, ref int pnType, int nIndex);

        /// <summary>
        /// With [Optional] on an object parameter, C# callers may leave bEraseDisplay out. The
        /// compiler then passes Type.Missing, which goes through IDispatch as a missing argument,
        /// so the control falls back on its own default.
        /// </summary>
        int DeviceOpen(int nIndex, [System.Runtime.InteropServices.Optional] object bEraseDisplay);

        int DeviceClose(int nIndex);

        int SignatureStart();

        int SignatureConfirm();

        int DeviceSetLed(short nLedColor);

        int SensorSetSignRect(short nLeft, short nTop, short nWidth, short nHeight);

        int DisplayErase();

        int SensorAddHotSpot(short nLeft, short nTop, short nWidth, short nHeight);

        int SensorClearHotSpots();

        int ControlErase();

        int SensorGetSampleRateMode();

        int SensorSetSampleRateMode(int nMode);

        int DisplaySetFont(string bstrName, short nSize, short nOptions);

        int DisplaySetText(short nXPos, short nYPos, short nAlignment, string bstrText);

        int DisplaySetTextInRect(short nLeft, short nTop, short nWidth, short nHeight, short nAlignment, string bstrText);

        int DisplaySetImage(short nXPos, short nYPos, int nImageHandle);

        int SignatureRetry();

        /// <summary>
        /// nErase is optional in the same way as bEraseDisplay in DeviceOpen: if it is omitted,
        /// Type.Missing is sent.
        /// </summary>
        int SignatureCancel([System.Runtime.InteropServices.Optional] object nErase);

        int DisplaySetImageFromFile(short nXPos, short nYPos, string bstrPath);

        int SignatureSaveAsFile(string bstrPath, short nResolution, bool bTimeStamp, short nFileType, short nPenWidth);

        object SignatureSaveAsStream(short nResolution, bool bTimeStamp, short nFileType, short nPenWidth);

        int SensorClearSignRect();

        int DeviceGetVersion(ref string pbstrVersion, int nIndex);

        int DisplaySetStandbyImage(int nImageHandle);

        int DisplaySetStandbyImageFromFile(string bstrPath);

        int DeviceSetComPort(string bstrPortList);

        int DeviceGetComPort(int nIndex);

        object DisplaySaveImageAsStream(short nFileType, short nOptions);

        int DisplaySaveImageAsFile(string bstrPath, short nFileType, short nOptions);

        /// <summary>
        /// The four shorts are outputs written back through ref, while nOptions goes in by value.
        /// The caller must pass variables, not constants, for the bounds.
        /// </summary>
        int SignatureGetBounds(ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom, short nOptions);

        int SensorStartTimer(int nDurationBeforeAction, int nDurationAfterAction, short nOptions);

        int SensorStopTimer();

        int DisplaySetFontColor(uint clrFont);

        int ControlGetErrorString(ref string pbstrError, int nErrorId);

        int DisplaySetImageFromStore(short nStoreId);

        int DisplaySetTarget(int nTarget);

        string ControlGetVersion();

        int DisplayConfigPen(short nWidth, uint color);

        int DisplayConfigSlideShow(string bstrSlideList, int nDuration);

        int SetOEMKey(string bstrOEMKey);

        object SignatureSaveAsStreamEx(short nResolution, int nWidth, int nHeight, short nFileType, short nPenWidth, uint penColor, int nOptions);

        int SignatureSaveAsFileEx(string bstrPath, short nResolution, int nWidth, int nHeight, short nFileType, short nPenWidth, uint penColor, int nOptions);

        int SignatureStop();

        int DisplayGetStandbyId(ref string pbstrId);

        int SensorSetHotspotMode(short nMode, int nHotSpotId);

        int DisplayEraseRect(short nLeft, short nTop, short nWidth, short nHeight);

        int DisplaySetBacklight(short nMode);

        int DisplaySetOverlayRect(short nLeft, short nTop, short nWidth, short nHeight);

        int SensorAddScrollHotSpot(short nLeft, short nTop, short nWidth, short nHeight, int nOptions);

        int DisplaySetScrollPos(int nXPos, int nYPos);

        /// <summary>
        /// Reads the position through two ref ints, the counterpart of DisplaySetScrollPos. The
        /// same x/y pair also arrives through the DisplayScrollPosChanged event.
        /// </summary>
        int DisplayGetScrollPos(ref int pnXPos, ref int pnYPos);
    }


    /// <summary>
    /// The event interface. A sink object that implements it and is connected to the control
    /// receives each event as an IDispatch call matched by DispIds 1 to 5. Those ids must match the
    /// ones the control fires, or handlers are never reached.
    /// </summary>
    [System.Runtime.InteropServices.ComImport()]
    [System.Runtime.InteropServices.Guid("30C53BC9-DAF3-423A-A283-BFEF408BD0A9")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    public interface _DSTPadCaptEvents
    {

        /// <summary>
        /// All five event methods share these flags. PreserveSig keeps the signature exactly as
        /// written, with no HRESULT translated into an exception, and InternalCall marks the body
        /// as supplied by the runtime rather than by IL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SensorHotSpotPressed(short nHotSpotId);

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeviceDisconnected(int nIndex);

        /// <summary>
        /// Reports a count as an int. The method name is matched through its DispId, so its
        /// spelling does not affect dispatch.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SensorTimeoutOccured(int nPointsCount);

        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DisplayScrollPosChanged(int nXPos, int nYPos);

        /// <summary>
        /// Carries x, y, pressure and timestamp as four ints in this order. A sink must keep the
        /// parameter order, because dispatch passes the arguments by position.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.PreserveSig | System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SignatureDataReceived(int nXPos, int nYPos, int nPressure, int nTimestamp);
    }


    /// <summary>
    /// The delegates are ComVisible(false), so they stay out of the COM type information. Each one
    /// mirrors the parameter list of one event method, so a handler typed by it accepts exactly
    /// that event's arguments.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_SensorHotSpotPressedEventHandler(short nHotSpotId);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_DeviceDisconnectedEventHandler(int nIndex);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler(int nPointsCount);

    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler(int nXPos, int nYPos);

    /// <summary>
    /// Four ints in the same order as SignatureDataReceived. A change to either declaration must be
    /// made to both to keep them in step.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _DSTPadCaptEvents_SignatureDataReceivedEventHandler(int nXPos, int nYPos, int nPressure, int nTimestamp);
}
#pragma warning restore 1591

/*
 * Hosts an ActiveX control inside Windows Forms and exposes its COM interface as .NET properties,
 * methods and events. AxHost creates the COM object from the class ID. AttachInterfaces casts it
 * to _DSTPadCapt and stores it in ocx. Every property accessor and public method other than the
 * constructor checks ocx for null before forwarding the call and returning the control's result.
 * Events run the other way: CreateSink links an event multicaster to the control's
 * _DSTPadCaptEvents connection point, and DetachSink breaks that link. The internal RaiseOn
 * methods invoke the delegate fields behind the five public events. Warning 1591, for missing XML
 * documentation, is suppressed across the file.
 */
#pragma warning disable 1591

namespace AxSTPadCaptLib
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using STPadCaptLib;
    using System.Reflection;
    

    /// <summary>
    /// The class ID here is the same one passed to the base constructor without braces. AxHost
    /// creates the COM object from the constructor's string, so the two must be changed together.
    /// DefaultEvent makes SensorHotSpotPressed the event the Forms designer wires up on
    /// double-click. DesignTimeVisible lets the control appear on the designer surface.
    /// </summary>
    [ClsidAttribute("{3946312b-1829-4d4f-a2df-cd35c8908ba1}")]
    [DefaultEvent("SensorHotSpotPressed")]
    [DesignTimeVisible(true)]
    public class AxSTPadCapt : AxHost
    {
        /// <summary>
        /// Typed COM interface of the hosted control. It stays null until AttachInterfaces
        /// succeeds, and a failed cast there also leaves it null. In that state every forwarding
        /// member below throws InvalidActiveXStateException rather than dereferencing it.
        /// </summary>
        private STPadCaptLib._DSTPadCapt ocx = null;
        /// <summary>
        /// Event sink created in CreateSink and given this host instance. It is the object the
        /// connection point is told to deliver the control's events to.
        /// </summary>
        private AxSTPadCaptEventMulticaster eventMulticaster;
        /// <summary>
        /// Handle on the connection between the control and eventMulticaster. DetachSink calls
        /// Disconnect on it. If CreateSink failed before assigning it, that call throws and
        /// DetachSink's catch absorbs the exception.
        /// </summary>
        private ConnectionPointCookie cookie;

        /// <summary>
        /// Only passes the class ID to AxHost; the ActiveX object is not created here. So ocx is
        /// still null after construction, and any member used before AxHost calls AttachInterfaces
        /// throws InvalidActiveXStateException.
        /// </summary>
        public AxSTPadCapt() : 
                base("3946312b-1829-4d4f-a2df-cd35c8908ba1")
        {
        }

        /// <summary>
        /// Hidden keeps the Forms designer from writing this value into its initialization code,
        /// where reading it before the control exists would throw. DispId 3 ties the property to
        /// the member with that dispatch ID on the control's interface.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(3)]
        public virtual int DisplayWidth
        {
            // Reads the width straight from the control with no cached copy in the wrapper, so
            // each read is a call into COM.
            get
            {
                // This guard is shared by every accessor and method. With no interface there is
                // nothing to call, so the exception names the member and records whether it was a
                // get, a set or a method call.
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayWidth;
            }
            // The wrapper does no range check; the value goes to the control as given.
            set
            {
                if ((ocx == null))
                {
                    // PropertySet marks the failure as an assignment, which distinguishes it from
                    // the getter's exception above.
                    throw new AxHost.InvalidActiveXStateException("DisplayWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayWidth = value;
            }
        }

        /// <summary>
        /// Same forwarding and null guard as DisplayWidth, for the height, bound to DispId 4.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(4)]
        public virtual int DisplayHeight
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayHeight;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayHeight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayHeight = value;
            }
        }

        /// <summary>
        /// Boolean passed to and from the control as is; the wrapper gives true or false no meaning
        /// of its own.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(13)]
        public virtual bool SignatureState
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SignatureState", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SignatureState;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SignatureState", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SignatureState = value;
            }
        }

        /// <summary>
        /// Typed as object because the COM side uses a variant. Whatever the control places in it
        /// reaches the caller without conversion, and an assigned value is handed over the same
        /// way.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(16)]
        public virtual object SignatureSignData
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SignatureSignData", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.SignatureSignData;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("SignatureSignData", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.SignatureSignData = value;
            }
        }

        /// <summary>
        /// ComAliasName records that the COM type behind this property is a 32-bit unsigned OLE
        /// color. The wrapper exposes System.Drawing.Color and converts in both directions.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        [DispId(17)]
        public virtual System.Drawing.Color ControlBackColor
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlBackColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // GetColorFromOleColor turns the OLE color, laid out as 0x00BBGGRR, into a Color.
                // For example, 0x000000FF becomes red with R=255, G=0, B=0.
                return ((System.Drawing.Color)(GetColorFromOleColor(ocx.ControlBackColor)));
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlBackColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // This is the reverse conversion: a Color with R=255, G=0, B=0 is stored as
                // 0x000000FF, with red in the low byte.
                ocx.ControlBackColor = ((uint)(GetOleColorFromColor(value)));
            }
        }

        /// <summary>
        /// The pen color uses the same two-way conversion between Color and OLE color as
        /// ControlBackColor.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        [DispId(20)]
        public virtual System.Drawing.Color ControlPenColor
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlPenColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The getter converts the OLE value coming from the control into a Color before
                // returning it.
                return ((System.Drawing.Color)(GetColorFromOleColor(ocx.ControlPenColor)));
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlPenColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The setter converts the Color to the unsigned OLE value the COM interface takes
                // before assigning it.
                ocx.ControlPenColor = ((uint)(GetOleColorFromColor(value)));
            }
        }

        /// <summary>
        /// Boolean forwarded in both directions with no conversion.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(25)]
        public virtual bool DeviceLedDefaultFlag
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DeviceLedDefaultFlag", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DeviceLedDefaultFlag;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DeviceLedDefaultFlag", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DeviceLedDefaultFlag = value;
            }
        }

        /// <summary>
        /// A short, so only values from -32768 to 32767 can be passed; the wrapper applies no
        /// narrower limit.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(32)]
        public virtual short ControlPenWidth
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlPenWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ControlPenWidth;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlPenWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ControlPenWidth = value;
            }
        }

        /// <summary>
        /// Typed short rather than bool. The wrapper passes any short through and gives none of the
        /// values a meaning.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(36)]
        public virtual short ControlMirrorDisplay
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlMirrorDisplay", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ControlMirrorDisplay;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlMirrorDisplay", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ControlMirrorDisplay = value;
            }
        }

        /// <summary>
        /// This is the third color property and uses the same OLE color conversion as
        /// ControlBackColor, performed by AxHost's helpers rather than by this class.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [ComAliasName("System.UInt32")]
        [DispId(37)]
        public virtual System.Drawing.Color ControlRectColor
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlRectColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(GetColorFromOleColor(ocx.ControlRectColor)));
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlRectColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ControlRectColor = ((uint)(GetOleColorFromColor(value)));
            }
        }

        /// <summary>
        /// Strings cross as COM BSTRs; this wrapper neither trims nor validates the text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(60)]
        public virtual string ControlAppName
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlAppName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ControlAppName;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlAppName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ControlAppName = value;
            }
        }

        /// <summary>
        /// An int forwarded unchanged in both directions; no relation to DisplayWidth is enforced
        /// here.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(64)]
        public virtual int DisplayTargetWidth
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayTargetWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayTargetWidth;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayTargetWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayTargetWidth = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(65)]
        public virtual int DisplayTargetHeight
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayTargetHeight", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayTargetHeight;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayTargetHeight", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayTargetHeight = value;
            }
        }

        /// <summary>
        /// An int with no bounds applied by the wrapper.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(66)]
        public virtual int DisplayScrollSpeed
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayScrollSpeed", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayScrollSpeed;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayScrollSpeed", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayScrollSpeed = value;
            }
        }

        /// <summary>
        /// It has a setter because the COM interface exposes one. Assignments are forwarded without
        /// checks.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(68)]
        public virtual string ControlVersion
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlVersion", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.ControlVersion;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ControlVersion", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.ControlVersion = value;
            }
        }

        /// <summary>
        /// An int passed through unchanged; the wrapper does not restrict which values reach the
        /// control.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [DispId(86)]
        public virtual int DisplayRotation
        {
            get
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayRotation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ocx.DisplayRotation;
            }
            set
            {
                if ((ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DisplayRotation", AxHost.ActiveXInvokeKind.PropertySet);
                }
                ocx.DisplayRotation = value;
            }
        }

        /// <summary>
        /// Backing delegate for SensorHotSpotPressed. It is null while nobody is subscribed, and
        /// the add and remove accessors replace it as a whole because delegates are immutable.
        /// </summary>
        private _DSTPadCaptEvents_SensorHotSpotPressedEventHandler _DSTPadCaptEvents_SensorHotSpotPressedEvent;

        /// <summary>
        /// Backing field for DeviceDisconnected, maintained with the same compare-and-swap loop as
        /// the hot spot event.
        /// </summary>
        private _DSTPadCaptEvents_DeviceDisconnectedEventHandler _DSTPadCaptEvents_DeviceDisconnectedEvent;

        /// <summary>
        /// Backing field for SensorTimeoutOccured; RaiseOnSensorTimeoutOccured reads it.
        /// </summary>
        private _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler _DSTPadCaptEvents_SensorTimeoutOccuredEvent;

        /// <summary>
        /// Backing field for DisplayScrollPosChanged; RaiseOnDisplayScrollPosChanged reads it.
        /// </summary>
        private _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler _DSTPadCaptEvents_DisplayScrollPosChangedEvent;

        /// <summary>
        /// Backing field for SignatureDataReceived; RaiseOnSignatureDataReceived reads it.
        /// </summary>
        private _DSTPadCaptEvents_SignatureDataReceivedEventHandler _DSTPadCaptEvents_SignatureDataReceivedEvent;

        /// <summary>
        /// Custom accessors update the backing field with an atomic compare-and-swap, so concurrent
        /// subscriptions from several threads cannot overwrite one another.
        /// </summary>
        public event _DSTPadCaptEvents_SensorHotSpotPressedEventHandler SensorHotSpotPressed
        {
            add
            {
                _DSTPadCaptEvents_SensorHotSpotPressedEventHandler handler;
                _DSTPadCaptEvents_SensorHotSpotPressedEventHandler prev;
                // Snapshot of the current list. If this snapshot goes stale, the loop retries from
                // whatever value CompareExchange reports.
                handler = this._DSTPadCaptEvents_SensorHotSpotPressedEvent;
                do
                {
                    prev = handler;
                    // Delegate.Combine returns a new delegate. Combining with a null list yields
                    // just value, so the first subscriber needs no special case.
                    _DSTPadCaptEvents_SensorHotSpotPressedEventHandler newHandler = ((_DSTPadCaptEvents_SensorHotSpotPressedEventHandler)(System.Delegate.Combine(prev, value)));
                    // Stores newHandler only if the field still equals prev, and returns the value
                    // that was actually there. For example, threads adding A and B to an empty
                    // field both read null. One stores A; the other gets back A instead of null,
                    // loops again, and stores Combine(A, B).
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_SensorHotSpotPressedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }

            remove
            {
                _DSTPadCaptEvents_SensorHotSpotPressedEventHandler handler;
                _DSTPadCaptEvents_SensorHotSpotPressedEventHandler prev;
                handler = this._DSTPadCaptEvents_SensorHotSpotPressedEvent;
                do
                {
                    prev = handler;
                    // Delegate.Remove drops the last occurrence of value from the list. Removing a
                    // handler that is not subscribed returns the list unchanged, and removing the
                    // only handler yields null.
                    _DSTPadCaptEvents_SensorHotSpotPressedEventHandler newHandler = ((_DSTPadCaptEvents_SensorHotSpotPressedEventHandler)(System.Delegate.Remove(prev, value)));
                    // Same compare-and-swap as in add: if another thread changed the list after
                    // the snapshot, the removal is recomputed against the newer list.
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_SensorHotSpotPressedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }
        }

        /// <summary>
        /// Handlers are stored in the DeviceDisconnected backing field and run from
        /// RaiseOnDeviceDisconnected, using the same update loop as SensorHotSpotPressed.
        /// </summary>
        public event _DSTPadCaptEvents_DeviceDisconnectedEventHandler DeviceDisconnected
        {
            add
            {
                _DSTPadCaptEvents_DeviceDisconnectedEventHandler handler;
                _DSTPadCaptEvents_DeviceDisconnectedEventHandler prev;
                handler = this._DSTPadCaptEvents_DeviceDisconnectedEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_DeviceDisconnectedEventHandler newHandler = ((_DSTPadCaptEvents_DeviceDisconnectedEventHandler)(System.Delegate.Combine(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_DeviceDisconnectedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }

            remove
            {
                _DSTPadCaptEvents_DeviceDisconnectedEventHandler handler;
                _DSTPadCaptEvents_DeviceDisconnectedEventHandler prev;
                handler = this._DSTPadCaptEvents_DeviceDisconnectedEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_DeviceDisconnectedEventHandler newHandler = ((_DSTPadCaptEvents_DeviceDisconnectedEventHandler)(System.Delegate.Remove(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_DeviceDisconnectedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }
        }

        /// <summary>
        /// Handlers land in _DSTPadCaptEvents_SensorTimeoutOccuredEvent and run from
        /// RaiseOnSensorTimeoutOccured.
        /// </summary>
        public event _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler SensorTimeoutOccured
        {
            add
            {
                _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler handler;
                _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler prev;
                handler = this._DSTPadCaptEvents_SensorTimeoutOccuredEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler newHandler = ((_DSTPadCaptEvents_SensorTimeoutOccuredEventHandler)(System.Delegate.Combine(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_SensorTimeoutOccuredEvent, newHandler, prev);
                }
                while ((handler != prev));
            }

            remove
            {
                _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler handler;
                _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler prev;
                handler = this._DSTPadCaptEvents_SensorTimeoutOccuredEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler newHandler = ((_DSTPadCaptEvents_SensorTimeoutOccuredEventHandler)(System.Delegate.Remove(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_SensorTimeoutOccuredEvent, newHandler, prev);
                }
                while ((handler != prev));
            }
        }

        /// <summary>
        /// Handlers land in _DSTPadCaptEvents_DisplayScrollPosChangedEvent and run from
        /// RaiseOnDisplayScrollPosChanged.
        /// </summary>
        public event _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler DisplayScrollPosChanged
        {
            add
            {
                _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler handler;
                _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler prev;
                handler = this._DSTPadCaptEvents_DisplayScrollPosChangedEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler newHandler = ((_DSTPadCaptEvents_DisplayScrollPosChangedEventHandler)(System.Delegate.Combine(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_DisplayScrollPosChangedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }

            remove
            {
                _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler handler;
                _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler prev;
                handler = this._DSTPadCaptEvents_DisplayScrollPosChangedEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler newHandler = ((_DSTPadCaptEvents_DisplayScrollPosChangedEventHandler)(System.Delegate.Remove(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_DisplayScrollPosChangedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }
        }

        /// <summary>
        /// Handlers land in _DSTPadCaptEvents_SignatureDataReceivedEvent and run from
        /// RaiseOnSignatureDataReceived.
        /// </summary>
        public event _DSTPadCaptEvents_SignatureDataReceivedEventHandler SignatureDataReceived
        {
            add
            {
                _DSTPadCaptEvents_SignatureDataReceivedEventHandler handler;
                _DSTPadCaptEvents_SignatureDataReceivedEventHandler prev;
                handler = this._DSTPadCaptEvents_SignatureDataReceivedEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_SignatureDataReceivedEventHandler newHandler = ((_DSTPadCaptEvents_SignatureDataReceivedEventHandler)(System.Delegate.Combine(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_SignatureDataReceivedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }

            remove
            {
                _DSTPadCaptEvents_SignatureDataReceivedEventHandler handler;
                _DSTPadCaptEvents_SignatureDataReceivedEventHandler prev;
                handler = this._DSTPadCaptEvents_SignatureDataReceivedEvent;
                do
                {
                    prev = handler;
                    _DSTPadCaptEvents_SignatureDataReceivedEventHandler newHandler = ((_DSTPadCaptEvents_SignatureDataReceivedEventHandler)(System.Delegate.Remove(prev, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this._DSTPadCaptEvents_SignatureDataReceivedEvent, newHandler, prev);
                }
                while ((handler != prev));
            }
        }

        /// <summary>
        /// Method counterpart of the SignatureSignData getter. It hands back the control's variant
        /// as object without conversion.
        /// </summary>
        public virtual object SignatureGetSignData()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureGetSignData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.SignatureGetSignData();
            return retVal;
        }

        /// <summary>
        /// Forwards nSensorValue and returns the control's int; no scaling happens in the wrapper
        /// itself.
        /// </summary>
        public virtual int SignatureScaleToDisplay(int nSensorValue)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureScaleToDisplay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureScaleToDisplay(nSensorValue);
            return retVal;
        }

        /// <summary>
        /// The path string goes to the control unchanged; the wrapper does not check that the
        /// directory exists.
        /// </summary>
        public virtual int ControlSetLogDirectory(string bstrPath)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ControlSetLogDirectory", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.ControlSetLogDirectory(bstrPath);
            return retVal;
        }

        /// <summary>
        /// With ref, the control can write the address string back into the caller's variable, and
        /// the caller's current value is sent in as well. The int return arrives separately from
        /// that output. nIndex is forwarded unchecked.
        /// </summary>
        public virtual int DeviceGetIPAddress(ref string pbstrAddress, int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceGetIPAddress", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceGetIPAddress(ref pbstrAddress, nIndex);
            return retVal;
        }

        /// <summary>
        /// Both ints are forwarded as given; no bounds check on either happens in the wrapper.
        /// </summary>
        public virtual int RSAGenerateSigningCert(int nKeyLen, int nValidity)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSAGenerateSigningCert", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSAGenerateSigningCert(nKeyLen, nValidity);
            return retVal;
        }

        /// <summary>
        /// vaCert is an object, so the caller passes whatever variant the control accepts, and the
        /// wrapper does not inspect it. The password travels as a plain string.
        /// </summary>
        public virtual int RSASetSigningCert(object vaCert, string bstrPassword)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASetSigningCert", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSASetSigningCert(vaCert, bstrPassword);
            return retVal;
        }

        /// <summary>
        /// nType is forwarded unchecked, and the control's variant result is returned as object.
        /// </summary>
        public virtual object RSASaveSigningCertAsStream(int nType)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASaveSigningCertAsStream", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.RSASaveSigningCertAsStream(nType);
            return retVal;
        }

        public virtual int RSASaveSigningCertAsFile(string bstrPath, int nType)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASaveSigningCertAsFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSASaveSigningCertAsFile(bstrPath, nType);
            return retVal;
        }

        /// <summary>
        /// The hash variant and both ints are forwarded in order without inspection.
        /// </summary>
        public virtual int RSASetHash(object vaHash, int nAlgorithm, int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASetHash", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSASetHash(vaHash, nAlgorithm, nOptions);
            return retVal;
        }

        /// <summary>
        /// Returns the control's variant result as object; the three int arguments pass through
        /// unchanged.
        /// </summary>
        public virtual object RSASign(int nScheme, int nHashValue, int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASign", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.RSASign(nScheme, nHashValue, nOptions);
            return retVal;
        }

        /// <summary>
        /// The certificate variant is forwarded without inspection.
        /// </summary>
        public virtual int RSASetEncryptionCert(object vaCert)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASetEncryptionCert", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSASetEncryptionCert(vaCert);
            return retVal;
        }

        public virtual string RSAGetEncryptionCertId()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSAGetEncryptionCertId", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = this.ocx.RSAGetEncryptionCertId();
            return retVal;
        }

        /// <summary>
        /// nOptions is forwarded as given, and the result is the control's variant as object.
        /// </summary>
        public virtual object RSAGetSignData(int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSAGetSignData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.RSAGetSignData(nOptions);
            return retVal;
        }

        /// <summary>
        /// pnExtraParams is passed by reference, so a value the control writes there reaches the
        /// caller along with the returned object. The two variants and the password go in
        /// unchanged.
        /// </summary>
        public virtual object RSADecryptSignData(object vaEncrypted, object vaCert, string bstrPassword, ref int pnExtraParams)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSADecryptSignData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.RSADecryptSignData(vaEncrypted, vaCert, bstrPassword, ref pnExtraParams);
            return retVal;
        }

        /// <summary>
        /// Both ints are forwarded in order, and the control's variant result is returned
        /// untouched.
        /// </summary>
        public virtual object RSACreateDisplayHash(int nAlgorithm, int nSource)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSACreateDisplayHash", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.RSACreateDisplayHash(nAlgorithm, nSource);
            return retVal;
        }

        /// <summary>
        /// clrBack is a raw uint, so, unlike the color properties, no Color conversion happens
        /// here. A caller holding a Color must supply the OLE layout, in which red is 0x000000FF.
        /// </summary>
        public virtual object RSACreateHashedImage(object vaImageData, uint clrBack, int nModelType, short nFileType)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSACreateHashedImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.RSACreateHashedImage(vaImageData, clrBack, nModelType, nFileType);
            return retVal;
        }

        /// <summary>
        /// The feature name is passed as a string; the wrapper keeps no record of disabled
        /// features.
        /// </summary>
        public virtual int DeviceDisableFeature(string bstrFeature)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceDisableFeature", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceDisableFeature(bstrFeature);
            return retVal;
        }

        /// <summary>
        /// Three strings are forwarded in order; the wrapper neither compares nor stores them.
        /// </summary>
        public virtual int DeviceSetPassword(string bstrKey, string bstrCurrentPassword, string bstrNewPassword)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceSetPassword", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceSetPassword(bstrKey, bstrCurrentPassword, bstrNewPassword);
            return retVal;
        }

        /// <summary>
        /// Same two ints as RSAGenerateSigningCert plus a device password string, all forwarded in
        /// order.
        /// </summary>
        public virtual int RSAGenerateSigningCertPw(int nKeyLen, int nValidity, string bstrDevicePassword)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSAGenerateSigningCertPw", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSAGenerateSigningCertPw(nKeyLen, nValidity, bstrDevicePassword);
            return retVal;
        }

        /// <summary>
        /// Certificate variant plus two password strings, forwarded in order without inspection.
        /// </summary>
        public virtual int RSASetSigningCertPw(object vaCert, string bstrPassword, string bstrDevicePassword)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASetSigningCertPw", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSASetSigningCertPw(vaCert, bstrPassword, bstrDevicePassword);
            return retVal;
        }

        public virtual int RSASetEncryptionCertPw(object vaCert, string bstrDevicePassword)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("RSASetEncryptionCertPw", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RSASetEncryptionCertPw(vaCert, bstrDevicePassword);
            return retVal;
        }

        /// <summary>
        /// vaCustomData goes through as a variant and nCustomDataBlocks as an int. The wrapper does
        /// not check that the count matches the data.
        /// </summary>
        public virtual object SignatureGetIsoData(int nOptions, object vaCustomData, int nCustomDataBlocks)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureGetIsoData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.SignatureGetIsoData(nOptions, vaCustomData, nCustomDataBlocks);
            return retVal;
        }

        /// <summary>
        /// The bool is forwarded as is; the wrapper does not track the resulting mode.
        /// </summary>
        public virtual int SignatureSetSecureMode(bool bEnable)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureSetSecureMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureSetSecureMode(bEnable);
            return retVal;
        }

        /// <summary>
        /// A short mode and an int hot spot id are forwarded in order.
        /// </summary>
        public virtual int ControlSetHotspotMode(short nMode, int nHotSpotId)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ControlSetHotspotMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.ControlSetHotspotMode(nMode, nHotSpotId);
            return retVal;
        }

        public virtual int DeviceGetConnectionType(int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceGetConnectionType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceGetConnectionType(nIndex);
            return retVal;
        }

        /// <summary>
        /// nType is forwarded unchecked.
        /// </summary>
        public virtual int DeviceStartService(int nType)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceStartService", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceStartService(nType);
            return retVal;
        }

        /// <summary>
        /// The positions and page are ints, the scale a double, and all five arguments reach the
        /// control unchanged.
        /// </summary>
        public virtual int DisplaySetPDF(int nXPos, int nYPos, int nPage, double dScale, int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetPDF", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetPDF(nXPos, nYPos, nPage, dScale, nOptions);
            return retVal;
        }

        /// <summary>
        /// vaDocument is a variant, so the document is passed in whatever form the control accepts.
        /// The password travels as a string.
        /// </summary>
        public virtual int PDFLoad(object vaDocument, string bstrPassword)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PDFLoad", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.PDFLoad(vaDocument, bstrPassword);
            return retVal;
        }

        public virtual int PDFGetPageCount()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PDFGetPageCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.PDFGetPageCount();
            return retVal;
        }

        /// <summary>
        /// Page and unit are forwarded, and the control's numeric result is returned as a double.
        /// </summary>
        public virtual double PDFGetWidth(int nPage, int nUnit)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PDFGetWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The explicit cast sets the result type to double before it is returned.
            double retVal = ((double)(this.ocx.PDFGetWidth(nPage, nUnit)));
            return retVal;
        }

        public virtual double PDFGetHeight(int nPage, int nUnit)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PDFGetHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            double retVal = ((double)(this.ocx.PDFGetHeight(nPage, nUnit)));
            return retVal;
        }

        /// <summary>
        /// Rectangle in doubles plus page and unit ints, forwarded in order.
        /// </summary>
        public virtual int PDFSelectRect(int nPage, double dLeft, double dTop, double dWidth, double dHeight, int nUnit)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PDFSelectRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.PDFSelectRect(nPage, dLeft, dTop, dWidth, dHeight, nUnit);
            return retVal;
        }

        /// <summary>
        /// Returns the control's int directly; the wrapper does not cache it.
        /// </summary>
        public virtual int DeviceGetCount()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceGetCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceGetCount();
            return retVal;
        }

        /// <summary>
        /// Two outputs come back by reference, the serial string and the type number, for the
        /// device selected by nIndex. Both variables' prior values are also sent in.
        /// </summary>
        public virtual int DeviceGetInfo(ref string pbstrSerial, ref int pnType, int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceGetInfo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceGetInfo(ref pbstrSerial, ref pnType, nIndex);
            return retVal;
        }

        /// <summary>
        /// Overload that omits the second argument. It calls the interface through reflection so
        /// that Missing.Value can stand in for the optional parameter, letting the control use its
        /// own default.
        /// </summary>
        public virtual int DeviceOpen(int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceOpen", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Two slots, matching the interface method's two parameters; Invoke throws
            // TargetParameterCountException if the count differs.
            object[] paramsArray = new object[2];
            paramsArray[0] = nIndex;
            // Missing.Value marks the optional argument as not supplied, which COM interop passes
            // as an omitted optional parameter rather than a null.
            paramsArray[1] = System.Reflection.Missing.Value;


            System.Type type = typeof(STPadCaptLib._DSTPadCapt);
            // GetMethod by name alone throws AmbiguousMatchException if the type declares more
            // than one public method of that name.
            System.Reflection.MethodInfo methInfo = type.GetMethod("DeviceOpen");
            // Unlike the direct call in the other overload, an exception raised inside the called
            // method comes back wrapped in TargetInvocationException.
            System.Object result = methInfo.Invoke(this.ocx, paramsArray);
            // Unboxes the returned object, which requires the boxed value to be exactly an int.
            int retVal = (int)result;

            return retVal;
        }

        /// <summary>
        /// bEraseDisplay is an object, so the caller may pass a value or Missing.Value. It goes to
        /// the control without conversion through a direct interface call.
        /// </summary>
        public virtual int DeviceOpen(int nIndex, object bEraseDisplay)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceOpen", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceOpen(nIndex, bEraseDisplay);
            return retVal;
        }

        /// <summary>
        /// nIndex is forwarded unchecked; the wrapper holds no open or closed state of its own.
        /// </summary>
        public virtual int DeviceClose(int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceClose", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceClose(nIndex);
            return retVal;
        }

        /// <summary>
        /// Forwards the call and returns the control's int; the wrapper tracks no capture state.
        /// </summary>
        public virtual int SignatureStart()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureStart", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureStart();
            return retVal;
        }

        public virtual int SignatureConfirm()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureConfirm", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureConfirm();
            return retVal;
        }

        /// <summary>
        /// A short value is passed straight through to the control.
        /// </summary>
        public virtual int DeviceSetLed(short nLedColor)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceSetLed", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceSetLed(nLedColor);
            return retVal;
        }

        /// <summary>
        /// The rectangle is given as left, top, width and height in shorts, each limited to -32768
        /// to 32767.
        /// </summary>
        public virtual int SensorSetSignRect(short nLeft, short nTop, short nWidth, short nHeight)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorSetSignRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorSetSignRect(nLeft, nTop, nWidth, nHeight);
            return retVal;
        }

        public virtual int DisplayErase()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplayErase", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplayErase();
            return retVal;
        }

        /// <summary>
        /// Same rectangle layout as SensorSetSignRect; the returned int comes from the control.
        /// </summary>
        public virtual int SensorAddHotSpot(short nLeft, short nTop, short nWidth, short nHeight)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorAddHotSpot", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorAddHotSpot(nLeft, nTop, nWidth, nHeight);
            return retVal;
        }

        public virtual int SensorClearHotSpots()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorClearHotSpots", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorClearHotSpots();
            return retVal;
        }

        public virtual int ControlErase()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ControlErase", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.ControlErase();
            return retVal;
        }

        public virtual int SensorGetSampleRateMode()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorGetSampleRateMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorGetSampleRateMode();
            return retVal;
        }

        public virtual int SensorSetSampleRateMode(int nMode)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorSetSampleRateMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorSetSampleRateMode(nMode);
            return retVal;
        }

        /// <summary>
        /// Font name as a string, with size and options as shorts, forwarded in order.
        /// </summary>
        public virtual int DisplaySetFont(string bstrName, short nSize, short nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetFont", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetFont(bstrName, nSize, nOptions);
            return retVal;
        }

        public virtual int DisplaySetText(short nXPos, short nYPos, short nAlignment, string bstrText)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetText(nXPos, nYPos, nAlignment, bstrText);
            return retVal;
        }

        /// <summary>
        /// Rectangle as left, top, width and height, then alignment and text, all forwarded in that
        /// order.
        /// </summary>
        public virtual int DisplaySetTextInRect(short nLeft, short nTop, short nWidth, short nHeight, short nAlignment, string bstrText)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetTextInRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetTextInRect(nLeft, nTop, nWidth, nHeight, nAlignment, bstrText);
            return retVal;
        }

        /// <summary>
        /// nImageHandle is an int handle passed straight to the control; this wrapper neither
        /// creates nor releases it.
        /// </summary>
        public virtual int DisplaySetImage(short nXPos, short nYPos, int nImageHandle)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetImage(nXPos, nYPos, nImageHandle);
            return retVal;
        }

        public virtual int SignatureRetry()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureRetry", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureRetry();
            return retVal;
        }

        /// <summary>
        /// Overload without the erase argument. Like the one-argument DeviceOpen, it goes through
        /// reflection so the optional parameter can be omitted.
        /// </summary>
        public virtual int SignatureCancel()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureCancel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // One slot for the single optional parameter, filled with Missing.Value so the control
            // applies its default.
            object[] paramsArray = new object[1];
            paramsArray[0] = System.Reflection.Missing.Value;


            System.Type type = typeof(STPadCaptLib._DSTPadCapt);
            System.Reflection.MethodInfo methInfo = type.GetMethod("SignatureCancel");
            // As in DeviceOpen, an exception from the control arrives wrapped in
            // TargetInvocationException.
            System.Object result = methInfo.Invoke(this.ocx, paramsArray);
            // The boxed result must be exactly an int for this unboxing to succeed.
            int retVal = (int)result;

            return retVal;
        }

        /// <summary>
        /// Explicit-argument form. nErase goes to the control unchanged through a direct call, so
        /// exceptions are not wrapped by reflection.
        /// </summary>
        public virtual int SignatureCancel(object nErase)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureCancel", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureCancel(nErase);
            return retVal;
        }

        public virtual int DisplaySetImageFromFile(short nXPos, short nYPos, string bstrPath)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetImageFromFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetImageFromFile(nXPos, nYPos, bstrPath);
            return retVal;
        }

        /// <summary>
        /// Path, resolution, timestamp flag, file type and pen width are forwarded in that order,
        /// with no defaults filled in.
        /// </summary>
        public virtual int SignatureSaveAsFile(string bstrPath, short nResolution, bool bTimeStamp, short nFileType, short nPenWidth)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureSaveAsFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureSaveAsFile(bstrPath, nResolution, bTimeStamp, nFileType, nPenWidth);
            return retVal;
        }

        /// <summary>
        /// Same settings as SignatureSaveAsFile without the path; the result is the control's
        /// variant as object.
        /// </summary>
        public virtual object SignatureSaveAsStream(short nResolution, bool bTimeStamp, short nFileType, short nPenWidth)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureSaveAsStream", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.SignatureSaveAsStream(nResolution, bTimeStamp, nFileType, nPenWidth);
            return retVal;
        }

        public virtual int SensorClearSignRect()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorClearSignRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorClearSignRect();
            return retVal;
        }

        /// <summary>
        /// The version string comes back through ref for the device at nIndex; the returned int
        /// arrives separately.
        /// </summary>
        public virtual int DeviceGetVersion(ref string pbstrVersion, int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceGetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceGetVersion(ref pbstrVersion, nIndex);
            return retVal;
        }

        public virtual int DisplaySetStandbyImage(int nImageHandle)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetStandbyImage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetStandbyImage(nImageHandle);
            return retVal;
        }

        public virtual int DisplaySetStandbyImageFromFile(string bstrPath)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetStandbyImageFromFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetStandbyImageFromFile(bstrPath);
            return retVal;
        }

        public virtual int DeviceSetComPort(string bstrPortList)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceSetComPort", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceSetComPort(bstrPortList);
            return retVal;
        }

        public virtual int DeviceGetComPort(int nIndex)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DeviceGetComPort", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DeviceGetComPort(nIndex);
            return retVal;
        }

        /// <summary>
        /// File type and options shorts are forwarded, and the variant result is returned
        /// untouched.
        /// </summary>
        public virtual object DisplaySaveImageAsStream(short nFileType, short nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySaveImageAsStream", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.DisplaySaveImageAsStream(nFileType, nOptions);
            return retVal;
        }

        public virtual int DisplaySaveImageAsFile(string bstrPath, short nFileType, short nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySaveImageAsFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySaveImageAsFile(bstrPath, nFileType, nOptions);
            return retVal;
        }

        /// <summary>
        /// All four bounds come back through ref shorts, and the values those variables held before
        /// the call are passed in too. nOptions is the only input that is not by reference.
        /// </summary>
        public virtual int SignatureGetBounds(ref short pnLeft, ref short pnTop, ref short pnRight, ref short pnBottom, short nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureGetBounds", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureGetBounds(ref pnLeft, ref pnTop, ref pnRight, ref pnBottom, nOptions);
            return retVal;
        }

        /// <summary>
        /// Two int durations and a short options value are forwarded in order; the wrapper runs no
        /// timer itself.
        /// </summary>
        public virtual int SensorStartTimer(int nDurationBeforeAction, int nDurationAfterAction, short nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorStartTimer", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorStartTimer(nDurationBeforeAction, nDurationAfterAction, nOptions);
            return retVal;
        }

        public virtual int SensorStopTimer()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorStopTimer", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorStopTimer();
            return retVal;
        }

        /// <summary>
        /// Takes a raw uint color, not a Color, so the caller supplies the OLE layout 0x00BBGGRR
        /// directly. For example, blue alone is 0x00FF0000.
        /// </summary>
        public virtual int DisplaySetFontColor(uint clrFont)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetFontColor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetFontColor(clrFont);
            return retVal;
        }

        /// <summary>
        /// The message text arrives through pbstrError for the id in nErrorId; the returned int is
        /// separate from it.
        /// </summary>
        public virtual int ControlGetErrorString(ref string pbstrError, int nErrorId)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ControlGetErrorString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.ControlGetErrorString(ref pbstrError, nErrorId);
            return retVal;
        }

        public virtual int DisplaySetImageFromStore(short nStoreId)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetImageFromStore", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetImageFromStore(nStoreId);
            return retVal;
        }

        public virtual int DisplaySetTarget(int nTarget)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetTarget", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetTarget(nTarget);
            return retVal;
        }

        public virtual string ControlGetVersion()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ControlGetVersion", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = this.ocx.ControlGetVersion();
            return retVal;
        }

        /// <summary>
        /// Width as a short and color as a raw OLE uint, both passed through without the Color
        /// conversion the pen properties use.
        /// </summary>
        public virtual int DisplayConfigPen(short nWidth, uint color)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplayConfigPen", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplayConfigPen(nWidth, color);
            return retVal;
        }

        /// <summary>
        /// The list string and duration are forwarded unchanged; the wrapper does not parse the
        /// list.
        /// </summary>
        public virtual int DisplayConfigSlideShow(string bstrSlideList, int nDuration)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplayConfigSlideShow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplayConfigSlideShow(bstrSlideList, nDuration);
            return retVal;
        }

        public virtual int SetOEMKey(string bstrOEMKey)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetOEMKey", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SetOEMKey(bstrOEMKey);
            return retVal;
        }

        /// <summary>
        /// Seven arguments are forwarded in order. penColor is a raw uint in OLE layout, unlike the
        /// Color-typed ControlPenColor.
        /// </summary>
        public virtual object SignatureSaveAsStreamEx(short nResolution, int nWidth, int nHeight, short nFileType, short nPenWidth, uint penColor, int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureSaveAsStreamEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.SignatureSaveAsStreamEx(nResolution, nWidth, nHeight, nFileType, nPenWidth, penColor, nOptions);
            return retVal;
        }

        /// <summary>
        /// Same arguments as SignatureSaveAsStreamEx with a target path first; the returned int
        /// comes from the control.
        /// </summary>
        public virtual int SignatureSaveAsFileEx(string bstrPath, short nResolution, int nWidth, int nHeight, short nFileType, short nPenWidth, uint penColor, int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureSaveAsFileEx", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureSaveAsFileEx(bstrPath, nResolution, nWidth, nHeight, nFileType, nPenWidth, penColor, nOptions);
            return retVal;
        }

        public virtual int SignatureStop()
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SignatureStop", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SignatureStop();
            return retVal;
        }

        /// <summary>
        /// The id string returns through ref, and the caller's prior value is sent in as well.
        /// </summary>
        public virtual int DisplayGetStandbyId(ref string pbstrId)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplayGetStandbyId", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplayGetStandbyId(ref pbstrId);
            return retVal;
        }

        public virtual int SensorSetHotspotMode(short nMode, int nHotSpotId)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorSetHotspotMode", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorSetHotspotMode(nMode, nHotSpotId);
            return retVal;
        }

        public virtual int DisplayEraseRect(short nLeft, short nTop, short nWidth, short nHeight)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplayEraseRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplayEraseRect(nLeft, nTop, nWidth, nHeight);
            return retVal;
        }

        public virtual int DisplaySetBacklight(short nMode)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetBacklight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetBacklight(nMode);
            return retVal;
        }

        public virtual int DisplaySetOverlayRect(short nLeft, short nTop, short nWidth, short nHeight)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetOverlayRect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetOverlayRect(nLeft, nTop, nWidth, nHeight);
            return retVal;
        }

        /// <summary>
        /// Rectangle in shorts plus an int options value, forwarded in order.
        /// </summary>
        public virtual int SensorAddScrollHotSpot(short nLeft, short nTop, short nWidth, short nHeight, int nOptions)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SensorAddScrollHotSpot", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.SensorAddScrollHotSpot(nLeft, nTop, nWidth, nHeight, nOptions);
            return retVal;
        }

        public virtual int DisplaySetScrollPos(int nXPos, int nYPos)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplaySetScrollPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplaySetScrollPos(nXPos, nYPos);
            return retVal;
        }

        /// <summary>
        /// Both coordinates return through ref, and their values before the call are also sent to
        /// the control.
        /// </summary>
        public virtual int DisplayGetScrollPos(ref int pnXPos, ref int pnYPos)
        {
            if ((ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisplayGetScrollPos", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DisplayGetScrollPos(ref pnXPos, ref pnYPos);
            return retVal;
        }

        /// <summary>
        /// AxHost calls this to hook up events. The multicaster has to exist before the cookie,
        /// because the cookie registers it with the control as the sink for _DSTPadCaptEvents.
        /// </summary>
        protected override void CreateSink()
        {
            // Any failure is swallowed. The control stays usable for calls, but no events are
            // delivered and cookie may remain null.
            try
            {
                // Built with this host instance; it is created first because the next line hands
                // it to the connection point.
                this.eventMulticaster = new AxSTPadCaptEventMulticaster(this);
                // Connects to the control's connection point for _DSTPadCaptEvents with ocx as the
                // source, so it depends on AttachInterfaces having set ocx.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(STPadCaptLib._DSTPadCaptEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this to undo CreateSink.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // Disconnect stops event delivery. If cookie is null or the connection is already
                // broken, the call throws and the empty catch lets teardown continue.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this once the COM object exists; it is the only place in this class where
        /// ocx is assigned.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the underlying object, and the cast queries it for _DSTPadCapt.
                // If either step fails, the empty catch leaves ocx null, and every forwarding
                // member then throws InvalidActiveXStateException.
                this.ocx = ((STPadCaptLib._DSTPadCapt)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }
        
        /// <summary>
        /// Invokes every SensorHotSpotPressed handler in subscription order, passing sender and
        /// event arguments unchanged. With no subscribers, the event is dropped.
        /// </summary>
        internal void RaiseOnSensorHotSpotPressed(object sender, _DSTPadCaptEvents_SensorHotSpotPressedEvent e)
        {
            if ((this._DSTPadCaptEvents_SensorHotSpotPressedEvent != null))
            {
                // An exception thrown by one handler stops the handlers after it and propagates to
                // whoever called this method.
                this._DSTPadCaptEvents_SensorHotSpotPressedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for DeviceDisconnected: nothing happens when no handler is attached.
        /// </summary>
        internal void RaiseOnDeviceDisconnected(object sender, _DSTPadCaptEvents_DeviceDisconnectedEvent e)
        {
            if ((this._DSTPadCaptEvents_DeviceDisconnectedEvent != null))
            {
                this._DSTPadCaptEvents_DeviceDisconnectedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for SensorTimeoutOccured; sender and e pass through untouched.
        /// </summary>
        internal void RaiseOnSensorTimeoutOccured(object sender, _DSTPadCaptEvents_SensorTimeoutOccuredEvent e)
        {
            if ((this._DSTPadCaptEvents_SensorTimeoutOccuredEvent != null))
            {
                this._DSTPadCaptEvents_SensorTimeoutOccuredEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for DisplayScrollPosChanged; handlers run in the order they were added.
        /// </summary>
        internal void RaiseOnDisplayScrollPosChanged(object sender, _DSTPadCaptEvents_DisplayScrollPosChangedEvent e)
        {
            if ((this._DSTPadCaptEvents_DisplayScrollPosChangedEvent != null))
            {
                this._DSTPadCaptEvents_DisplayScrollPosChangedEvent(sender, e);
            }
        }
        
        /// <summary>
        /// Same pattern for SignatureDataReceived; the event arguments reach handlers exactly as
        /// passed in.
        /// </summary>
        internal void RaiseOnSignatureDataReceived(object sender, _DSTPadCaptEvents_SignatureDataReceivedEvent e)
        {
            if ((this._DSTPadCaptEvents_SignatureDataReceivedEvent != null))
            {
                this._DSTPadCaptEvents_SignatureDataReceivedEvent(sender, e);
            }
        }
    }
}

#pragma warning restore 1591

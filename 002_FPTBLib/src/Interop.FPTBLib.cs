/*
 * Declares .NET bindings for a COM object reached through IDispatch: a sixteen-method interface
 * whose calls pass and return BSTR strings, an outgoing interface with three callbacks, and a
 * creatable class that forwards every call to the COM object. Calling code creates the object
 * through the FPTB interface, calls its methods by dispatch ID, and subscribes to the callbacks as
 * ordinary .NET events. On first use, adding a handler makes the event provider find the
 * container's connection point. Each add then creates a sink holding that one delegate, advises
 * it, and keeps the sink and its cookie in a list. Removing a handler unadvises the first sink
 * whose delegate equals it, and when the last sink goes the provider releases the connection
 * point, so the next add looks it up again. Add and remove lock the provider, so they run one at a
 * time.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;
namespace FPTBLib
{

    /// <summary>
    /// Dispatch-only interface: each call goes through IDispatch with the DispId shown, so the
    /// DispIds, not the order of the methods, must match the COM object's; string arguments and
    /// results cross as BSTRs.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("8455B40F-9EAE-4C39-A39D-074D49B2E2A1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DFPTB
    {

        /// <summary>
        /// Connect returns an int while every other method here returns a BSTR string; the int
        /// argument travels as a plain 32-bit value.
        /// </summary>
        [DispId(1)]
        int Connect([MarshalAs(UnmanagedType.BStr)] string DeviceName, int Number);

        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetDevice();

        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string DisConnect();

        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImage();

        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetLiveImage();

        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFeature([MarshalAs(UnmanagedType.BStr)] string rawImage);

        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFeatureFromImage();

        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string MatchFeature([MarshalAs(UnmanagedType.BStr)] string f_PFeature, [MarshalAs(UnmanagedType.BStr)] string s_PFeature, int Number);

        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string MatchImage([MarshalAs(UnmanagedType.BStr)] string f_PImage, [MarshalAs(UnmanagedType.BStr)] string s_PImage);

        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string MatchImageFeature([MarshalAs(UnmanagedType.BStr)] string PImage, [MarshalAs(UnmanagedType.BStr)] string PFeature);

        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetVersion();

        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFeatureImage();

        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetFeatureFromFeatureImage([MarshalAs(UnmanagedType.BStr)] string featureImage);

        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetImageFromFeatureImage([MarshalAs(UnmanagedType.BStr)] string featureImage);

        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string BitmapToJpeg([MarshalAs(UnmanagedType.BStr)] string bitmap);

        /// <summary>
        /// X and Y go across as 32-bit ints beside the string; nothing on this side checks their
        /// range.
        /// </summary>
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string RawImageToBitmap([MarshalAs(UnmanagedType.BStr)] string rawImage, int X, int Y);
    }

    /// <summary>
    /// Outgoing interface the COM object calls back on; the sink helper implements it, and the
    /// DispIds 1 to 3 pick which sink method runs.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable)]
    [Guid("E793704D-28CB-487D-9661-A4DF75ED976A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _DFPTBEvents
    {

        /// <summary>
        /// The only callback with an argument, a BSTR passed straight to the handler; the other two
        /// take none.
        /// </summary>
        [DispId(1)]
        void SmartCardRemoval([MarshalAs(UnmanagedType.BStr)] string tokenName);

        [DispId(2)]
        void TokenRemoveHandler();

        [DispId(3)]
        void TokenInsertHandler();
    }

    /// <summary>
    /// Handler types whose signatures mirror the callback methods, so the sink can forward
    /// arguments unchanged.
    /// </summary>
    [ComVisible(false)]
    public delegate void _DFPTBEvents_SmartCardRemovalEventHandler([MarshalAs(UnmanagedType.BStr)] string tokenName);

    [ComVisible(false)]
    public delegate void _DFPTBEvents_TokenRemoveHandlerEventHandler();

    [ComVisible(false)]
    public delegate void _DFPTBEvents_TokenInsertHandlerEventHandler();

    /// <summary>
    /// Coclass interface: "new FPTB()" creates FPTBClass, and through it the COM object.
    /// </summary>
    [ComImport]
    [Guid("8455B40F-9EAE-4C39-A39D-074D49B2E2A1")]
    [CoClass(typeof(FPTBClass))]
    public interface FPTB : _DFPTB, _DFPTBEvents_Event
    {
    }

    /// <summary>
    /// Events of _DFPTBEvents as .NET events; the provider advises a sink for each handler added.
    /// </summary>
    [ComVisible(false)]
    [ComEventInterface(typeof(_DFPTBEvents), typeof(_DFPTBEvents_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface _DFPTBEvents_Event
    {
        /// <summary>
        /// Adding or removing a handler on this event goes to the provider's add_SmartCardRemoval
        /// or remove_SmartCardRemoval method; the other two events follow the same naming.
        /// </summary>
        event _DFPTBEvents_SmartCardRemovalEventHandler SmartCardRemoval;

        event _DFPTBEvents_TokenRemoveHandlerEventHandler TokenRemoveHandler;

        event _DFPTBEvents_TokenInsertHandlerEventHandler TokenInsertHandler;
    }

    /// <summary>
    /// Creatable class for the coclass GUID; its members have no body, so the runtime supplies each
    /// call to the COM object, and ComSourceInterfaces names _DFPTBEvents as the interface its
    /// events come from.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(_DFPTBEvents))]
    [Guid("FBD334E8-38F6-410C-BD60-888C5928B706")]
    public class FPTBClass : _DFPTB, FPTB, _DFPTBEvents_Event
    {

        
         
        /// <summary>
        /// The attributes on each member below tell the runtime to supply the body, so the call
        /// reaches the COM object under the DispId shown, the same one used in _DFPTB.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(1)]
        public virtual extern int Connect([MarshalAs(UnmanagedType.BStr)] string DeviceName, int Number);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(2)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetDevice();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(3)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string DisConnect();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(4)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetImage();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetLiveImage();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(6)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetFeature([MarshalAs(UnmanagedType.BStr)] string rawImage);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(7)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetFeatureFromImage();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(8)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MatchFeature([MarshalAs(UnmanagedType.BStr)] string f_PFeature, [MarshalAs(UnmanagedType.BStr)] string s_PFeature, int Number);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MatchImage([MarshalAs(UnmanagedType.BStr)] string f_PImage, [MarshalAs(UnmanagedType.BStr)] string s_PImage);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string MatchImageFeature([MarshalAs(UnmanagedType.BStr)] string PImage, [MarshalAs(UnmanagedType.BStr)] string PFeature);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(11)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetVersion();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(12)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetFeatureImage();

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetFeatureFromFeatureImage([MarshalAs(UnmanagedType.BStr)] string featureImage);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetImageFromFeatureImage([MarshalAs(UnmanagedType.BStr)] string featureImage);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string BitmapToJpeg([MarshalAs(UnmanagedType.BStr)] string bitmap);

        
    
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string RawImageToBitmap([MarshalAs(UnmanagedType.BStr)] string rawImage, int X, int Y);

        /// <summary>
        /// Event accessors here are also supplied by the runtime, which routes them to the event
        /// provider named on _DFPTBEvents_Event.
        /// </summary>
        public virtual extern event _DFPTBEvents_SmartCardRemovalEventHandler SmartCardRemoval;

        public virtual extern event _DFPTBEvents_TokenRemoveHandlerEventHandler TokenRemoveHandler;

        public virtual extern event _DFPTBEvents_TokenInsertHandlerEventHandler TokenInsertHandler;
    }

    /// <summary>
    /// Receives callbacks from the COM object; the provider makes one instance per handler added
    /// and sets only the delegate for that handler's event, so the other two methods do nothing
    /// when called on it.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _DFPTBEvents_SinkHelper : _DFPTBEvents
    {
        /// <summary>
        /// Exactly one of these three delegates is set by the provider on each sink; the others
        /// stay null from the constructor.
        /// </summary>
        public _DFPTBEvents_SmartCardRemovalEventHandler m_SmartCardRemovalDelegate;
        public _DFPTBEvents_TokenRemoveHandlerEventHandler m_TokenRemoveHandlerDelegate;
        public _DFPTBEvents_TokenInsertHandlerEventHandler m_TokenInsertHandlerDelegate;
        /// <summary>
        /// Cookie returned by Advise; the matching remove method passes it to Unadvise to detach
        /// this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Forwards tokenName unchanged to the handler, if one is set on this sink.
        /// </summary>
        public void SmartCardRemoval([MarshalAs(UnmanagedType.BStr)] string tokenName)
        {
            // Reads the field once into a local, so the null check and the call see the same
            // delegate even if the field changes in between.
            _DFPTBEvents_SmartCardRemovalEventHandler _lastDelegate = m_SmartCardRemovalDelegate;
            if (_lastDelegate != null)
            {
                _lastDelegate(tokenName);
                return;
            }
        }

        /// <summary>
        /// Does nothing on sinks made for the other two events, because their field here is null.
        /// </summary>
        public void TokenRemoveHandler()
        {
            _DFPTBEvents_TokenRemoveHandlerEventHandler _lastDelegate = m_TokenRemoveHandlerDelegate;
            if (_lastDelegate != null)
            {
                _lastDelegate();
                return;
            }
        }

        /// <summary>
        /// Same pattern as the two methods above, for the third callback.
        /// </summary>
        public void TokenInsertHandler()
        {
            _DFPTBEvents_TokenInsertHandlerEventHandler _lastDelegate = m_TokenInsertHandlerDelegate;
            if (_lastDelegate != null)
            {
                _lastDelegate();
                return;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly such as the provider creates sinks; the cookie
        /// is zero until Advise fills it in.
        /// </summary>
        internal _DFPTBEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_SmartCardRemovalDelegate = null;
            m_TokenRemoveHandlerDelegate = null;
            m_TokenInsertHandlerDelegate = null;
        }
    }

    internal sealed partial class _DFPTBEvents_EventProvider : _DFPTBEvents_Event, IDisposable
    {
        /// <summary>
        /// Container given to the constructor; Init asks it for the connection point.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sinks advised so far, in the order they were added; null before the first add and again
        /// after the last sink is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Connection point every sink is advised on; while it is null, the next add calls Init
        /// first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the connection point for the GUID built below and starts an empty sink list;
        /// add methods call it whenever no connection point is held.
        /// </summary>
        private void Init()
        {
            IConnectionPoint pCP = null;
            // GUID built from sixteen bytes and passed by ref, as FindConnectionPoint requires.
            Guid g = new Guid(new byte[] { 77, 112, 147, 231, 203, 40, 125, 72, 150, 97, 164, 223, 117, 237, 151, 106 });
            // A failing HRESULT here surfaces as an exception, leaving m_ConnectionPoint null, so
            // a later add runs Init again.
            m_ConnectionPointContainer.FindConnectionPoint(ref g, out pCP);
            m_ConnectionPoint = (IConnectionPoint)pCP; 
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        /// Each call advises a new sink, so adding the same handler twice makes two sinks, and the
        /// handler then runs twice per callback.
        /// </summary>
        public void add_SmartCardRemoval(_DFPTBEvents_SmartCardRemovalEventHandler handler)
        {
            // Locks on the provider so adds and removes cannot interleave with Init or with
            // changes to the list.
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _DFPTBEvents_SinkHelper sinkHelper = new _DFPTBEvents_SinkHelper();
                int cookie;
                // Advise happens before the delegate is set, so a callback arriving in between
                // finds the field null and does nothing.
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_SmartCardRemovalDelegate = handler;
                // Kept so a remove can find this sink by its delegate and unadvise it with its
                // cookie.
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Detaches only the first sink whose SmartCardRemoval delegate equals handler, then stops;
        /// a handler never added, or a provider with no list, leaves everything unchanged.
        /// </summary>
        public void remove_SmartCardRemoval(_DFPTBEvents_SmartCardRemovalEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    // Count taken before removal; the loop breaks right after RemoveAt, so shifted
                    // indices are never read.
                    int length = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < length; i++)
                    {
                        _DFPTBEvents_SinkHelper sinkHelper = (_DFPTBEvents_SinkHelper)m_aEventSinkHelpers[i];
                        // Sinks made for other events have a null field here and are skipped;
                        // delegate Equals compares target and method, so a separately created but
                        // equal delegate also matches.
                        if (sinkHelper.m_SmartCardRemovalDelegate != null && sinkHelper.m_SmartCardRemovalDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // length is the count before removal: with one sink, length is 1, the
                            // list becomes empty, and the connection point is released and
                            // dropped; with three sinks, length is 3 and two stay advised.
                            if (length <= 1)
                            {
                                // Releasing the connection point and nulling the list means the
                                // next add rebuilds both through Init.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as add_SmartCardRemoval, storing the handler in the sink's TokenRemoveHandler
        /// field.
        /// </summary>
        public void add_TokenRemoveHandler(_DFPTBEvents_TokenRemoveHandlerEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _DFPTBEvents_SinkHelper sinkHelper = new _DFPTBEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_TokenRemoveHandlerDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same search as remove_SmartCardRemoval, matching on the TokenRemoveHandler field, so
        /// sinks for other events are never detached here.
        /// </summary>
        public void remove_TokenRemoveHandler(_DFPTBEvents_TokenRemoveHandlerEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int length = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < length; i++)
                    {
                        _DFPTBEvents_SinkHelper sinkHelper = (_DFPTBEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_TokenRemoveHandlerDelegate != null && sinkHelper.m_TokenRemoveHandlerDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            // Same rule as above: the connection point is released only when this
                            // removal empties the list.
                            if (length <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Same steps as the other add methods, storing the handler in the TokenInsertHandler
        /// field.
        /// </summary>
        public void add_TokenInsertHandler(_DFPTBEvents_TokenInsertHandlerEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_ConnectionPoint == null)
                    Init();
                _DFPTBEvents_SinkHelper sinkHelper = new _DFPTBEvents_SinkHelper();
                int cookie;
                m_ConnectionPoint.Advise(sinkHelper, out cookie);
                sinkHelper.m_dwCookie = cookie;
                sinkHelper.m_TokenInsertHandlerDelegate = handler;
                m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Matches on the TokenInsertHandler field and, like the other removes, detaches at most
        /// one sink per call.
        /// </summary>
        public void remove_TokenInsertHandler(_DFPTBEvents_TokenInsertHandlerEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if (m_aEventSinkHelpers != null)
                {
                    int length = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < length; i++)
                    {
                        _DFPTBEvents_SinkHelper sinkHelper = (_DFPTBEvents_SinkHelper)m_aEventSinkHelpers[i];
                        if (sinkHelper.m_TokenInsertHandlerDelegate != null && sinkHelper.m_TokenInsertHandlerDelegate.Equals(handler))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                            if (length <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// The cast asks the COM object for IConnectionPointContainer and throws
        /// InvalidCastException if the object lacks it; nothing else is set up until the first add.
        /// </summary>
        public _DFPTBEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Runs Finalize, then tells the garbage collector not to call the finalizer for this
        /// object again.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Turns callbacks on the COM _DSTPadCaptEvents interface into .NET calls on an AxSTPadCapt
 * control. Each callback's parameters are copied into a small argument class whose public fields
 * match them one for one. The multicaster then passes that object to the matching RaiseOn method
 * of the control it was built with. That control is the only shared state, and it is fixed at
 * construction.
 */
namespace AxSTPadCaptLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Holds the hot spot id from SensorHotSpotPressed, keeping its short type rather than widening
    /// it to int.
    /// </summary>
    public class _DSTPadCaptEvents_SensorHotSpotPressedEvent {
        
        public short nHotSpotId;

        public _DSTPadCaptEvents_SensorHotSpotPressedEvent(short nHotSpotId) {
            this.nHotSpotId = nHotSpotId;
        }
    }
    
    /// <summary>
    /// Holds the index value passed to DeviceDisconnected, unchanged.
    /// </summary>
    public class _DSTPadCaptEvents_DeviceDisconnectedEvent {
        
        public int nIndex;
        
        public _DSTPadCaptEvents_DeviceDisconnectedEvent(int nIndex) {
            this.nIndex = nIndex;
        }
    }
    
    /// <summary>
    /// Holds the point count passed to SensorTimeoutOccured, unchanged.
    /// </summary>
    public class _DSTPadCaptEvents_SensorTimeoutOccuredEvent {
        
        public int nPointsCount;
        
        public _DSTPadCaptEvents_SensorTimeoutOccuredEvent(int nPointsCount) {
            this.nPointsCount = nPointsCount;
        }
    }
    
    public class _DSTPadCaptEvents_DisplayScrollPosChangedEvent {
        
        public int nXPos;
        
        public int nYPos;
        
        public _DSTPadCaptEvents_DisplayScrollPosChangedEvent(int nXPos, int nYPos) {
            this.nXPos = nXPos;
            this.nYPos = nYPos;
        }
    }
    
    /// <summary>
    /// Holds one sample per callback, with fields copied in parameter order; for example,
    /// SignatureDataReceived(10, 20, 512, 3) gives nXPos 10, nYPos 20, nPressure 512 and nTimestamp
    /// 3.
    /// </summary>
    public class _DSTPadCaptEvents_SignatureDataReceivedEvent {
        
        public int nXPos;
        
        public int nYPos;
        
        public int nPressure;
        
        public int nTimestamp;
        
        public _DSTPadCaptEvents_SignatureDataReceivedEvent(int nXPos, int nYPos, int nPressure, int nTimestamp) {
            this.nXPos = nXPos;
            this.nYPos = nYPos;
            this.nPressure = nPressure;
            this.nTimestamp = nTimestamp;
        }
    }
    
    /// <summary>
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
    /// this object only through the _DSTPadCaptEvents interface it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxSTPadCaptEventMulticaster : STPadCaptLib._DSTPadCaptEvents {
        
        /// <summary>
        /// This control receives every event and is also passed on as the sender, so handlers get
        /// the control and not this multicaster.
        /// </summary>
        private AxSTPadCapt parent;
        
        public AxSTPadCaptEventMulticaster(AxSTPadCapt parent) {
            this.parent = parent;
        }
        
        /// <summary>
        /// All five callbacks follow the same pattern: wrap the parameters, then call the parent's
        /// matching RaiseOn method. Being virtual, each callback can be overridden by a subclass.
        /// </summary>
        public virtual void SensorHotSpotPressed(short nHotSpotId) {
            _DSTPadCaptEvents_SensorHotSpotPressedEvent e = new _DSTPadCaptEvents_SensorHotSpotPressedEvent(nHotSpotId);
            parent.RaiseOnSensorHotSpotPressed(parent, e);
        }
        
        public virtual void DeviceDisconnected(int nIndex) {
            _DSTPadCaptEvents_DeviceDisconnectedEvent e = new _DSTPadCaptEvents_DeviceDisconnectedEvent(nIndex);
            parent.RaiseOnDeviceDisconnected(parent, e);
        }
        
        public virtual void SensorTimeoutOccured(int nPointsCount) {
            _DSTPadCaptEvents_SensorTimeoutOccuredEvent e = new _DSTPadCaptEvents_SensorTimeoutOccuredEvent(nPointsCount);
            parent.RaiseOnSensorTimeoutOccured(parent, e);
        }
        
        public virtual void DisplayScrollPosChanged(int nXPos, int nYPos) {
            _DSTPadCaptEvents_DisplayScrollPosChangedEvent e = new _DSTPadCaptEvents_DisplayScrollPosChangedEvent(nXPos, nYPos);
            parent.RaiseOnDisplayScrollPosChanged(parent, e);
        }
        
        public virtual void SignatureDataReceived(int nXPos, int nYPos, int nPressure, int nTimestamp) {
            _DSTPadCaptEvents_SignatureDataReceivedEvent e = new _DSTPadCaptEvents_SignatureDataReceivedEvent(nXPos, nYPos, nPressure, nTimestamp);
            parent.RaiseOnSignatureDataReceived(parent, e);
        }
    }
}

/*
 * Handler signature for the device-disconnected event's sender and arguments.
 */
namespace AxSTPadCaptLib {
    public delegate void _DSTPadCaptEvents_DeviceDisconnectedEventHandler(object sender, _DSTPadCaptEvents_DeviceDisconnectedEvent e);
}

/*
 * Handler signature for the hot-spot event's sender and arguments.
 */
namespace AxSTPadCaptLib {
    public delegate void _DSTPadCaptEvents_SensorHotSpotPressedEventHandler(object sender, _DSTPadCaptEvents_SensorHotSpotPressedEvent e);
}

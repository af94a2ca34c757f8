/*
 * Handler signature for the sensor-timeout event's sender and arguments.
 */
namespace AxSTPadCaptLib {
    public delegate void _DSTPadCaptEvents_SensorTimeoutOccuredEventHandler(object sender, _DSTPadCaptEvents_SensorTimeoutOccuredEvent e);
}

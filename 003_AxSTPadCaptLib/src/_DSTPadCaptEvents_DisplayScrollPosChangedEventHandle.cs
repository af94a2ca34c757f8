/*
 * Handler signature for the scroll-position event's sender and arguments.
 */
namespace AxSTPadCaptLib {
    public delegate void _DSTPadCaptEvents_DisplayScrollPosChangedEventHandler(object sender, _DSTPadCaptEvents_DisplayScrollPosChangedEvent e);
}

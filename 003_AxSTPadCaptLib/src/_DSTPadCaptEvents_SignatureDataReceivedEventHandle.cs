/*
 * Handler signature for the signature-sample event's sender and arguments.
 */
namespace AxSTPadCaptLib {
    public delegate void _DSTPadCaptEvents_SignatureDataReceivedEventHandler(object sender, _DSTPadCaptEvents_SignatureDataReceivedEvent e);
}

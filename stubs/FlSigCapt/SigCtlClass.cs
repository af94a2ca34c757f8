// Stand-in for the signature control of the Wacom STU pad's COM server (a device); compiled into
// ClientUtility. Signature holds what the last capture left.
namespace FLSIGCTLLib
{
    public class SigCtlClass : SigCtl
    {
        public object Signature { get; internal set; }
    }
}

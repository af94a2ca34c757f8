namespace PublicSignPad
{
    /// <summary>
    /// Contract of a signature pad plug-in, exported with [Export(typeof(ISignPad))]. DoSign takes
    /// a signature and leaves its image and biometric data in the two properties.
    /// </summary>
    public interface ISignPad
    {
        string Model { get; }
        void DoSign(string msg);
        string SignImage { get; }
        string BioMetricSignData { get; }
    }
}

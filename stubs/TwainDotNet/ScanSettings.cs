// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): the settings
// a scan is started with (see Twain.cs). The stand-in scanner has no dialog of its own, so it
// shows none whatever ShowTwainUI says.
namespace TwainDotNet
{
    public class ScanSettings
    {
        public bool ShowTwainUI { get; set; }
    }
}

// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): namespace
// TwainDotNet, which the program's files import. The program calls nothing from it yet. The
// scanner members the acquire job calls are added here by the scan issue's helper; this class
// only makes the namespace exist until then.
namespace TwainDotNet
{
    internal static class TwainDotNetNamespace
    {
    }
}

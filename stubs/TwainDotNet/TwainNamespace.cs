// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): namespace
// Twain, which AlbumForm_Ribbon.cs imports and from which the program calls nothing. The scanner
// itself is class TwainDotNet.Twain (Twain.cs); because of this namespace, the program's files
// must name that class in full. This class only makes the namespace exist.
namespace Twain
{
    internal static class TwainNamespace
    {
    }
}

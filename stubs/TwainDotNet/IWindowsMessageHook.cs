// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): the hook into
// the window whose messages carry the scanner's pages to the program (see Twain.cs).
using System;

namespace TwainDotNet
{
    public interface IWindowsMessageHook
    {
        IntPtr WindowHandle { get; }
    }
}

// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): namespace
// TwainDotNet.WinFroms (so spelt by the library), the message hook of a Windows Forms window
// through which the scanner's pages reach the program (see Twain.cs).
using System;
using System.Windows.Forms;

namespace TwainDotNet.WinFroms
{
    public class WinFormsWindowMessageHook : IWindowsMessageHook
    {
        private readonly Form window;

        public WinFormsWindowMessageHook(Form window)
        {
            this.window = window;
        }

        public IntPtr WindowHandle
        {
            get { return window.Handle; }
        }
    }
}

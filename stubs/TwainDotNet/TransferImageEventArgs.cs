// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): one scanned
// page handed to the program (see Twain.cs).
using System;
using System.Drawing;

namespace TwainDotNet
{
    public class TransferImageEventArgs : EventArgs
    {
        public Bitmap Image { get; private set; }

        public TransferImageEventArgs(Bitmap image)
        {
            Image = image;
        }
    }
}

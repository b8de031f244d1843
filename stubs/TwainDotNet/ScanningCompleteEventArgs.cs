// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): the end of a
// scan, with the error that ended it, if any (see Twain.cs).
using System;

namespace TwainDotNet
{
    public class ScanningCompleteEventArgs : EventArgs
    {
        public Exception Exception { get; private set; }

        public ScanningCompleteEventArgs(Exception exception)
        {
            Exception = exception;
        }
    }
}

// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): the error it
// raises when there is no scanner or a page cannot be transferred (see Twain.cs).
using System;

namespace TwainDotNet
{
    public class TwainException : ApplicationException
    {
        public TwainException(string message)
            : base(message)
        {
        }

        public TwainException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

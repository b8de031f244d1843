// Stand-in for the TWAIN scanner library (the scanner is a device that is not here): its Twain
// class, with the members the program's acquire command calls. StartScanning does the work of a
// scanner: it "scans" the image file that the environment variable SAS_SCANNER_IMAGE names and
// hands it back through TransferImage and then ScanningComplete, on the window's message loop as
// the library does. Without the variable, or when its file does not exist, there is no scanner:
// StartScanning throws a TwainException, as the library does when it finds no data source.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace TwainDotNet
{
    public class Twain
    {
        /// <summary>
        /// The environment variable naming the image file the stand-in scanner hands back.
        /// </summary>
        public const string SCANNER_IMAGE_VARIABLE = "SAS_SCANNER_IMAGE";

        private readonly IWindowsMessageHook messageHook;

        public event EventHandler<TransferImageEventArgs> TransferImage;
        public event EventHandler<ScanningCompleteEventArgs> ScanningComplete;

        public Twain(IWindowsMessageHook messageHook)
        {
            this.messageHook = messageHook;
        }

        public void StartScanning(ScanSettings settings)
        {
            string fileName = Environment.GetEnvironmentVariable(SCANNER_IMAGE_VARIABLE);
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                throw new TwainException("Error opening data source: no scanner was found.");
            }

            // The page arrives after StartScanning has returned, through the window's messages.
            Control window = Control.FromHandle(messageHook.WindowHandle);
            window.BeginInvoke(new Action(() => Scan(fileName)));
        }

        private void Scan(string fileName)
        {
            Exception error = null;
            try
            {
                Bitmap page;
                using (Bitmap original = new Bitmap(fileName))
                {
                    page = new Bitmap(original);
                    page.SetResolution(original.HorizontalResolution, original.VerticalResolution);
                }
                TransferImage?.Invoke(this, new TransferImageEventArgs(page));
            }
            catch (Exception ex)
            {
                error = new TwainException("Error transferring the image: " + ex.Message, ex);
            }
            ScanningComplete?.Invoke(this, new ScanningCompleteEventArgs(error));
        }
    }
}

/*
 * Checks two panes. The catalogue tests run a CatalogForm subclass against a local ServiceStandIn
 * HTTP server. WithCatalogStandIn picks a free loopback port, rewrites the two static catalogue
 * URL constants to it and starts the server. It then runs the test, and in every case stops the
 * server and restores the constants. Selecting a combo entry by its shown text drives the form's
 * loading, and messages are collected rather than shown. The image toolbar test builds a throwaway
 * folder of images and checks the files listed and their sizes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SAS;
using SAS.CatalogClasses;
using Xunit;

namespace SAS.Tests
{
    public class PaneTests : TempFolderTests
    {
        // The catalogue pane with its messages kept instead of shown.
        class TestCatalogForm : CatalogForm
        {
            /// <summary>
            /// Keeps each message in the order it is raised; the tests compare the whole list, so
            /// an extra or missing one fails them.
            /// </summary>
            public List<string> Messages = new List<string>();

            /// <summary>
            /// Replaces the message box, so a failed load records its text instead of blocking on a
            /// modal dialog; the icon is ignored.
            /// </summary>
            protected override void ShowMessage(string message, MessageBoxIcon icon)
            {
                Messages.Add(message);
            }
        }

        // Runs the test against the stand-in server on a free loopback port, the catalogue
        // addresses pointed at it as the ServiceUrl setting does.
        static void WithCatalogStandIn(Action test)
        {
            // Port 0 lets the system choose a free port; the listener only serves to read that
            // number and is stopped so the server can bind it.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            StandIn.ServiceStandIn server = new StandIn.ServiceStandIn(port, "4.26", null);
            string url = Constants.COLNECT_URL, imageUrl = Constants.COLNECT_IMAGE_URL;
            Constants.COLNECT_URL = Regex.Replace(url, "^[a-z]+://[^/]+", "http://127.0.0.1:" + port);
            Constants.COLNECT_IMAGE_URL = Regex.Replace(imageUrl, "^[a-z]+://[^/]+", "http://127.0.0.1:" + port);
            server.Start();
            try
            {
                test();
            }
            finally
            {
                // Runs even when an assertion throws, so later tests see the original addresses
                // again.
                server.Stop();
                Constants.COLNECT_URL = url;
                Constants.COLNECT_IMAGE_URL = imageUrl;
            }
        }

        /// <summary>
        /// Finds the item whose displayed text equals the given text and selects it by index, which
        /// raises the box's selection change; a text not present gives -1 and clears the selection.
        /// </summary>
        static void Select(ComboBox comboBox, string text)
        {
            comboBox.SelectedIndex = comboBox.Items.Cast<object>().Select(comboBox.GetItemText).ToList().IndexOf(text);
        }

        [Fact]
        public void CatalogListsTheCountriesAndTheItemsOfACountryAndYear()
        {
            WithCatalogStandIn(() =>
            {
                using (TestCatalogForm form = new TestCatalogForm())
                {
                    form.LoadCatalog();
                    Assert.Equal(new[] { "(select a country)", "Netherlands (4)", "Belgium (3)", "France (3)", "Switzerland (1)" },
                        form.cbCountry.Items.Cast<object>().Select(form.cbCountry.GetItemText));

                    Select(form.cbCountry, "Netherlands (4)");
                    // Picking a country fills the year box and lists all four items before any
                    // year is chosen.
                    Assert.Equal(new[] { "1990", "1992" }, form.cbYear.Items.Cast<CatalogYear>().Select(y => y.YearString));
                    Assert.Equal(4, form.lvItems.Items.Count);

                    Select(form.cbYear, "1990");
                    Assert.Equal(new[] { "Tulips", "Windmill" }, form.lvItems.Items.Cast<ListViewItem>().Select(i => i.Text));
                    Assert.Equal(new object[] { 1101, 1102 }, form.lvItems.Items.Cast<ListViewItem>().Select(i => i.Tag));
                    Assert.Empty(form.Messages);
                }
            });
        }

        [Fact]
        public void CatalogShowsTheLoadErrorsForACountryTheServiceDoesNotKnow()
        {
            WithCatalogStandIn(() =>
            {
                using (TestCatalogForm form = new TestCatalogForm())
                {
                    form.LoadCatalog();
                    // An id the server does not know is added straight to the box; selecting it
                    // makes both loads fail, the years first and then the list.
                    form.cbCountry.Items.Add(new Country { CountryId = "99", CountryName = "Atlantis" });
                    form.cbCountry.SelectedIndex = form.cbCountry.Items.Count - 1;

                    Assert.Equal(new[] { Properties.Resources.CatalogForm_MsgCatalogLoadYearsError, Properties.Resources.CatalogForm_MsgCatalogLoadListError }, form.Messages);
                    Assert.Empty(form.cbYear.Items);
                    Assert.Empty(form.lvItems.Items);
                }
            });
        }

        [Fact]
        public void ImageToolbarListsTheImagesOfTheFolderWithTheirSizes()
        {
            // A folder of its own, apart from the inherited one, removed with its contents at the
            // end.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (Bitmap bmp = new Bitmap(96, 48))
                {
                    // At 96 dpi, 96 by 48 pixels are 1 by 0.5 inch, that is 25.4 by 12.7 mm,
                    // checked below within 0.6 mm.
                    bmp.SetResolution(96, 96);
                    bmp.Save(Path.Combine(folder, "a.bmp"), ImageFormat.Bmp);
                }
                // A GIF is always indexed, and keeps no resolution.
                using (Bitmap gif = new Bitmap(96, 192))
                {
                    gif.Save(Path.Combine(folder, "b.gif"), ImageFormat.Gif);
                }
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "not an image");

                using (ImageToolbarForm form = new ImageToolbarForm())
                {
                    form.MeasurementUnit = MeasurementUnitEnum.INCH;
                    form.ImagePath = folder;
                    List<ToolbarImage> images = form.ToolbarImages;

                    Assert.Equal(new[] { "a.bmp", "b.gif" }, images.Select(i => Path.GetFileName(i.FileName)));
                    Assert.InRange(images[0].StampWidthMM, 25.4f - 0.6f, 25.4f + 0.6f);
                    Assert.InRange(images[0].StampHeightMM, 12.7f - 0.6f, 12.7f + 0.6f);
                    Assert.InRange(images[1].StampWidthMM, 25.4f - 0.6f, 25.4f + 0.6f);
                    Assert.InRange(images[1].StampHeightMM, 50.8f - 0.6f, 50.8f + 0.6f);
                    Assert.All(images, i => Assert.Equal(MeasurementUnitEnum.INCH, i.MeasurementUnit));
                    // A change seen as the window closes no longer reaches its pane.
                    File.Copy(Path.Combine(folder, "a.bmp"), Path.Combine(folder, "c.bmp"));
                    // Gives the folder watch time to notice the new file before the using block
                    // disposes the form.
                    System.Threading.Thread.Sleep(200);
                }
                // Pumps the message loop for two seconds after disposal so that any queued
                // notification runs now; the test fails only if that throws.
                for (DateTime end = DateTime.Now.AddSeconds(2); DateTime.Now < end; )
                {
                    Application.DoEvents();
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

/*
 * Tests the version check and the crash report against a local HTTP service on a free loopback
 * port. Each test points the static Constants paths at that service, and Dispose puts them back
 * along with VERSION_MINOR. The constructor clears the saved reminder date so that Check really
 * contacts the service. The Check helper runs CheckVersion.Check while a WinForms timer watches
 * for an UpgradeForm, reads its text and closes it with OK, so the modal form never blocks the
 * test. The crash test starts the program's entry point with a broken settings file and looks for
 * the description in captured console output.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using StandIn;
using Xunit;

namespace SAS.Tests
{
    /// <summary>
    /// CheckVersion.Check and the crash report against the publisher's service stand-in, started on
    /// a free loopback port with 4.26 as the latest version.
    /// </summary>
    public class CheckVersionTests : TempFolderTests
    {
        readonly ServiceStandIn server;
        readonly string baseUrl;
        /// <summary>
        /// The original static values are kept so Dispose can restore them. Constants is shared by
        /// every test, so a value left behind would redirect later tests.
        /// </summary>
        readonly string checkVersionPath = Constants.CHECK_VERSION_PATH;
        readonly string sendErrorPath = Constants.SEND_ERROR_PATH;
        readonly int versionMinor = Constants.VERSION_MINOR;

        public CheckVersionTests()
        {
            // Port 0 lets the OS choose a free port. The listener is stopped straight away so the
            // service can bind that port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server = new ServiceStandIn(port, "4.26", null);
            server.Start();
            baseUrl = "http://127.0.0.1:" + port;
            // The {0} slot carries the query. One test drops it to get an answer with no result.
            Constants.CHECK_VERSION_PATH = baseUrl + "/CheckVersion.php?{0}";
            Constants.SEND_ERROR_PATH = baseUrl + "/SendError.php";

            // The service is asked only once a "remind me later" date has passed.
            ProgramSettings settings = AlbumForm.GetProgramSettings(true);
            // DateTime.MinValue is earlier than any date, so the reminder always counts as passed.
            settings.ReminderDateTime = DateTime.MinValue;
            AlbumForm.SetProgramSettings(settings);
        }

        public override void Dispose()
        {
            base.Dispose();
            server.Stop();
            Constants.CHECK_VERSION_PATH = checkVersionPath;
            Constants.SEND_ERROR_PATH = sendErrorPath;
            Constants.VERSION_MINOR = versionMinor;
        }

        /// <summary>
        /// Runs Check; an upgrade form that opens is read and accepted (OK) from a timer, as the
        /// user would.
        /// </summary>
        static bool Check(out string upgradeText)
        {
            string text = null;
            // A WinForms timer ticks on the UI message loop, so Tick still runs while Check's
            // modal form pumps messages.
            using (Timer timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    UpgradeForm form = Application.OpenForms.OfType<UpgradeForm>().FirstOrDefault();
                    // Visible is checked so the form is not answered before it shows. Setting
                    // DialogResult closes a modal form.
                    if (form != null && form.Visible)
                    {
                        text = form.Controls.Find("richTextBox1", true)[0].Text;
                        form.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                bool result = CheckVersion.Check();
                // text stays null when no UpgradeForm appeared, which the tests read as "no
                // upgrade offered".
                upgradeText = text;
                return result;
            }
        }

        [Fact]
        public void AnOlderVersionOpensTheUpgradeWithItsTextAndTheSameVersionDoesNot()
        {
            string upgradeText;
            // 4.9 is older than 4.26.
            Constants.VERSION_MINOR = 9;
            // As the asserts show, Check returns false after an upgrade is offered and accepted.
            Assert.False(Check(out upgradeText));
            Assert.Contains("A new version is available", upgradeText);

            // 26 equals the service's 4.26, so no form opens and true comes back.
            Constants.VERSION_MINOR = 26;
            Assert.True(Check(out upgradeText));
            Assert.Null(upgradeText);
        }

        [Fact]
        public void AnAnswerWithoutResultIsLoggedAndTheProgramGoesOn()
        {
            // Without its query the service answers an error text with no <RESULT>.
            Constants.CHECK_VERSION_PATH = baseUrl + "/CheckVersion.php";
            Directory.CreateDirectory(Constants.SAS_PATH);
            string log = Path.Combine(Constants.SAS_PATH, "SASError.log");
            // The log may already exist from earlier runs, so growth is measured against its prior
            // size, or 0 when it is absent.
            long before = File.Exists(log) ? new FileInfo(log).Length : 0;
            string upgradeText;

            // A malformed answer still returns true, so start-up continues as if the version were
            // current.
            Assert.True(Check(out upgradeText));
            Assert.Null(upgradeText);
            Assert.True(new FileInfo(log).Length > before);
        }

        [Fact]
        public void TheCrashReportReachesTheServiceWithItsDescriptionWhole()
        {
            // A settings file without a language stops the start with an error.
            string settingsFile = Path.Combine(Constants.SAS_PATH, "SASSettings.xml");
            // Replace is a plain text swap, so it only acts if the file holds exactly
            // <Culture>en</Culture>.
            File.WriteAllText(settingsFile, File.ReadAllText(settingsFile).Replace("<Culture>en</Culture>", "<Culture></Culture>"));
            // The console is restored in finally so a failing run does not leave later output
            // going into this StringWriter.
            TextWriter console = Console.Out;
            StringWriter printed = new StringWriter();
            Console.SetOut(printed);
            try
            {
                Answering(DialogResult.OK, () => typeof(AlbumForm).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] }), dialog =>
                {
                    if (dialog is ExceptionForm)
                    {
                        ((ExceptionForm)dialog).txtDescription.Text = "settings & it stopped; 1+1=2";
                    }
                });
            }
            finally
            {
                Console.SetOut(console);
            }

            // The description holds &, ;, + and =, which are special in form-encoded data. The
            // whole string must arrive unchanged, followed by CRLF.
            Assert.Contains("Description: settings & it stopped; 1+1=2\r\n", printed.ToString());
        }
    }
}

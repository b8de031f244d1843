/*
 * Runs the application so that a second launch hands its command-line arguments to the running
 * instance over a named pipe and then exits. Otherwise it loads or creates program settings, sets
 * the thread culture, and shows a startup about box. On the first run it also shows a setup dialog
 * that can copy files from folders recorded in the registry. It then opens an album window, opens
 * any file passed on the command line, starts a background pipe server that does the same for
 * later launches, and runs the message loop. Any exception that escapes startup is logged, and the
 * user can choose to send a report over HTTP.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows.Forms;

namespace SAS
{
    /// <summary>
    /// Application entry point
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The pipe name is shared by StartPipeClient and CreatePipeServer; both must use it for a
        /// second launch to reach the running instance, and the client connects on the local
        /// machine only (server name ".").
        /// </summary>
        const string SAS_PIPE = "SASPipe";

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The result is true only when a running instance accepted the connection within
                // 250 ms and received the arguments. This process then calls Application.Exit
                // before any message loop has started, and Main simply returns.
                if (StartPipeClient(args))
                {
                    // Close this instance as a message has been sent to the pipe server
                    Application.Exit();
                }
                else
                {
                    // A null result is treated as a first run: the language stays "en" and the
                    // setup dialog further down collects culture and measurement unit.
                    ProgramSettings settings = AlbumForm.GetProgramSettings(false);
                    string twoLetterISOLanguageName = "en";
                    //Display logo
                    if (settings != null)
                    {
                        // The culture is applied before the about box so the startup screen
                        // already uses the saved language; it is applied again below, because
                        // setup may have chosen a different one.
                        twoLetterISOLanguageName = settings.Culture.TwoLetterISOLanguageName;
                        Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(twoLetterISOLanguageName);
                        Thread.CurrentThread.CurrentUICulture = new CultureInfo(twoLetterISOLanguageName);
                    }

                    using (AboutForm aboutForm = new AboutForm())
                    {
                        aboutForm.AboutState = AboutForm.AboutStateEnum.StartUp;
                        aboutForm.ShowDialog();
                    }

                    //Display setup form if it is the first time this version is run
                    if (settings == null)
                    {
                        using (SetupForm setupForm = new SetupForm())
                        {
                            // Copying old files is offered only when all three old folder values
                            // are present in the registry.
                            setupForm.ShowOldFilesOption = HasOldFileLocations();
                            // If the dialog is not confirmed, settings stays null, nothing is
                            // stored and startup continues with "en" as the language.
                            if (setupForm.ShowDialog() == DialogResult.OK)
                            {
                                settings = new ProgramSettings();
                                settings.Culture = setupForm.Culture;
                                settings.MeasurementUnit = setupForm.MeasurementUnit;
                                // The settings are handed to AlbumForm.SetProgramSettings before
                                // the optional copy, so a failed copy, which is only logged, does
                                // not affect the chosen culture and unit.
                                AlbumForm.SetProgramSettings(settings);
                                twoLetterISOLanguageName = settings.Culture.TwoLetterISOLanguageName;
                                //Copy old files if selected
                                if (setupForm.CopyOldFiles)
                                {
                                    try
                                    {
                                        CopyOldFiles(settings);
                                    }
                                    catch (Exception exc)
                                    {
                                        Util.WriteToLog(exc);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        twoLetterISOLanguageName = settings.Culture.TwoLetterISOLanguageName;
                    }

                    Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture(twoLetterISOLanguageName);
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(twoLetterISOLanguageName);

                    // The start message is sent before the version check; when Check returns false
                    // the process ends without opening any window.
                    CheckVersion.SendStartMessage();

                    if (CheckVersion.Check())
                    {
                        // Order matters here. The first album window exists before HandleArgs
                        // runs, so a file passed on the command line opens with a window already
                        // present. The pipe server starts only after that, and Application.Run
                        // blocks until the application context ends, after which the exit message
                        // is sent.
                        NewFormEventArgs e = new NewFormEventArgs(typeof(Album), null);
                        SASAApplicationContext.Instance.NewForm(null, e);
                        HandleArgs(args);
                        StartPipeServer();
                        Application.Run(SASAApplicationContext.Instance);
                        CheckVersion.SendExitMessage();
                    }
                    else
                    {
                        Application.Exit();
                    }
                }
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
                using (ExceptionForm exceptionForm = new ExceptionForm())
                {
                    if (exceptionForm.ShowDialog() == DialogResult.OK)
                    {
                        //Send error report
                        try
                        {
                            // programInfo may hold fewer than three entries, so each field is read
                            // only when its index exists and falls back to an empty string
                            // otherwise; the report is a plain text block with CRLF line endings.
                            string[] programInfo = RegistrationForm.ReadLicenseInfo();
                            string newLine = "\r\n";
                            StringBuilder builder = new StringBuilder();
                            builder.AppendFormat("Name: {0}" + newLine, programInfo.Length > 0 ? programInfo[0] : string.Empty);
                            builder.AppendFormat("Email: {0}" + newLine, programInfo.Length > 1 ? programInfo[1] : string.Empty);
                            builder.AppendFormat("Key: {0}" + newLine, programInfo.Length > 2 ? programInfo[2] : string.Empty);
                            builder.AppendFormat("Version: {0}.{1}" + newLine, Constants.VERSION_MAJOR, Constants.VERSION_MINOR);
                            builder.AppendFormat("Installation folder: {0}" + newLine, Path.GetDirectoryName(Application.ExecutablePath));
                            builder.AppendFormat("Open forms: {0}" + newLine, Application.OpenForms.Count);
                            //attempt to get program settings
                            ProgramSettings settings = AlbumForm.GetProgramSettings(false);
                            if (settings != null)
                            {
                                builder.AppendFormat("Album folder: {0}" + newLine, settings.AlbumPath);
                                builder.AppendFormat("Template folder: {0}" + newLine, settings.TemplatePath);
                                builder.AppendFormat("Image folder: {0}" + newLine, settings.ImagePath);
                            }
                            builder.AppendFormat("OS version: {0}" + newLine, Environment.OSVersion);
                            builder.AppendFormat("CLR version: {0}" + newLine, Environment.Version);
                            builder.AppendFormat("Documents folder: {0}" + newLine, Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                            builder.AppendFormat("Description: {0}" + newLine, exceptionForm.txtDescription.Text);
                            builder.AppendFormat("Exception: {0}" + newLine, exc.Message);
                            builder.AppendFormat("StackTrace: {0}" + newLine, exc.StackTrace);

                            // Any failure while building the report is swallowed by the empty
                            // catch, and SendError logs its own failures, so the thank-you message
                            // appears whether or not the report was sent.
                            SendError(builder.ToString(), programInfo.Length > 0 ? programInfo[0] : string.Empty);
                        }
                        catch { }
                        MessageBox.Show(Properties.Resources.AlbumForm_MsgFatalErrorThankYou, Constants.APPLICATION_NAME,
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
            }
        }

        /// <summary>
        /// Sends error information to author
        /// </summary>
        private static void SendError(string body, string licName)
        {
            try
            {
                // Each value is form-encoded, so an "&", "+" or "=" in it arrives as written
                string postString = "info=" + HttpUtility.UrlEncode(body) + "&licname=" + HttpUtility.UrlEncode(licName);
                HttpWebRequest webRequest = (HttpWebRequest)HttpWebRequest.Create(Constants.SEND_ERROR_PATH);
                // HTTP/1.0 with keep-alive turned off, so the connection is closed after the
                // single response.
                webRequest.KeepAlive = false;
                webRequest.ProtocolVersion = HttpVersion.Version10;
                webRequest.Method = "POST";

                // UrlEncode output contains only ASCII characters, so ASCII encoding yields
                // exactly the bytes whose count is set as ContentLength.
                byte[] bytes = Encoding.ASCII.GetBytes(postString);
                webRequest.ContentType = "application/x-www-form-urlencoded";
                webRequest.ContentLength = bytes.Length;

                Stream outputStream = webRequest.GetRequestStream();
                outputStream.Write(bytes, 0, bytes.Length);
                outputStream.Close();

                // The response body and status code are only written to the console; a failed
                // request is logged and not rethrown to the caller.
                HttpWebResponse webResponse = (HttpWebResponse)webRequest.GetResponse();
                Console.WriteLine(new StreamReader(webResponse.GetResponseStream()).ReadToEnd());
                Console.WriteLine(webResponse.StatusCode);
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
            }
        }

        private static bool HasOldFileLocations()
        {
            // GetOldFileLocations returns an empty array when reading the registry fails, so the
            // length is checked first. Registry.GetValue returns null when the key is missing and
            // the "" default when a value is missing, and IsNullOrEmpty rejects both. Example:
            // with only AlbumDir and PictureDir set, the result is false.
            string[] dirs = GetOldFileLocations();
            return dirs.Length == 3 && !string.IsNullOrEmpty(dirs[0]) && !string.IsNullOrEmpty(dirs[1]) && !string.IsNullOrEmpty(dirs[2]);
        }

        private static string[] GetOldFileLocations()
        {
            string registryKey = @"HKEY_CURRENT_USER\Software\Cyravan\Stamp Album Studio\Directory";
            string valueAlbumDir = "AlbumDir";
            string valuePictureDir = "PictureDir";
            string valueTemplateDir = "TemplateDir";
            try
            {
                // The casts expect string values. A registry value of another type throws
                // InvalidCastException, which the catch logs before returning an empty array.
                string albumPath = (string)Microsoft.Win32.Registry.GetValue(registryKey, valueAlbumDir, "");
                string imagePath = (string)Microsoft.Win32.Registry.GetValue(registryKey, valuePictureDir, "");
                string templatePath = (string)Microsoft.Win32.Registry.GetValue(registryKey, valueTemplateDir, "");
                return new string[] { albumPath, imagePath, templatePath };
            }
            catch (Exception exc)
            {
                Util.WriteToLog(exc);
                return new string[0];
            }
        }

        private static void CopyOldFiles(ProgramSettings settings)
        {
            // Expects three entries in album, image, template order; an empty array throws here,
            // and the caller's catch logs that. Images use "*" so every file is copied, while
            // albums and templates are filtered by their extensions.
            string[] dirs = GetOldFileLocations();
            CopyFiles(dirs[0], settings.AlbumPath, Constants.ALBUM_FILE_EXTENSION);
            CopyFiles(dirs[1], settings.ImagePath, "*");
            CopyFiles(dirs[2], settings.TemplatePath, Constants.TEMPLATE_FILE_EXTENSION);
        }

        private static void CopyFiles(string sourcePath, string destPath, string ext)
        {
            if (Directory.Exists(sourcePath))
            {
                // On the first run the new folders do not exist yet
                Directory.CreateDirectory(destPath);
                // The search pattern is "*" followed by the extension, so for images it becomes
                // "**" and matches every file. A destination file that already exists is skipped,
                // so files in the new folder are never replaced.
                foreach (string srcFile in Directory.GetFiles(sourcePath, "*" + ext))
                {
                    string fileName = Path.GetFileName(srcFile);
                    string destFile = Path.Combine(destPath, fileName);
                    if (!File.Exists(destFile))
                    {
                        File.Copy(srcFile, destFile, true);
                    }
                }
            }
        }

        private static void HandleArgs(string[] args)
        {
            // The first argument is the file to open, and the optional second one is passed along
            // as imagePath. With no arguments nothing is opened, which leaves just the album
            // window created before this call.
            if (args.Length >= 1)
            {
                string imagePath = args.Length >= 2 ? args[1] : string.Empty;
                OpenFormEventArgs e = new OpenFormEventArgs(args[0], imagePath);
                SASAApplicationContext.Instance.OpenForm(e);
            }
        }

        #region Server/Client

        private static bool StartPipeClient(string[] args)
        {
            // The client connects with a 250 ms timeout, which is the longest a normal start
            // waits. It always writes two lines, each empty when its argument is absent, because
            // the server reads exactly two lines per connection. Any failure means no instance is
            // running, and the stream is disposed in every case.
            NamedPipeClientStream pipeClient = new NamedPipeClientStream(".", SAS_PIPE, PipeDirection.InOut,
                PipeOptions.Asynchronous, TokenImpersonationLevel.Impersonation);
            try
            {
                pipeClient.Connect(250);
                StreamWriter sw = new StreamWriter(pipeClient);
                sw.WriteLine(args.Length >= 1 ? args[0] : string.Empty);
                sw.WriteLine(args.Length >= 2 ? args[1] : string.Empty);
                sw.Flush();
                return true;
            }
            catch
            {
                //tried to connect to server, but no server available
                return false;
            }
            finally
            {
                pipeClient.Dispose();
            }
        }

        private static void StartPipeServer()
        {
            // The thread is a background thread, so the listener does not keep the process alive
            // after the message loop ends; it is set to STA, the apartment model Windows Forms
            // requires.
            Thread thread = new Thread(CreatePipeServer);
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        private static void CreatePipeServer()
        {
            try
            {
                // There is only one server instance (maximum one), so clients are served one at a
                // time: each pass waits for a client, reads two lines, acts on them, then
                // disconnects so the same stream can accept the next client.
                NamedPipeServerStream pipeServer = new NamedPipeServerStream(SAS_PIPE, PipeDirection.InOut, 1, 
                    PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                while (true)
                {
                    pipeServer.WaitForConnection();
                    StreamReader sr = new StreamReader(pipeServer);
                    string line1 = sr.ReadLine();
                    string line2 = sr.ReadLine();

                    //create a new album
                    NewFormEventArgs e = new NewFormEventArgs(typeof(Album), null);
                    // Each message from a client opens a new album window first, then opens the
                    // passed file in the same way as at startup. A connection that brought no
                    // line is no client (Mono on Unix reports one after each client): it opens nothing.
                    if (line1 != null)
                        SASAApplicationContext.Instance.NewForm(null, e);
                    //handle the arguments as well
                    List<string> args = new List<string>();
                    // Empty lines are dropped. A launch without arguments sends two empty lines,
                    // which opens a new album and then calls HandleArgs with an empty array, which
                    // opens nothing more. A file path followed by an empty line gives an array of
                    // length 1.
                    if (!string.IsNullOrEmpty(line1))
                        args.Add(line1);
                    if (!string.IsNullOrEmpty(line2))
                        args.Add(line2);
                    HandleArgs(args.ToArray());

                    pipeServer.Disconnect();
                }
            }
            catch (Exception exc)
            {
                // Any exception ends the loop: it is logged, and this thread stops listening for
                // later launches.
                Util.WriteToLog(exc);
            }
        }

        #endregion
    }
}

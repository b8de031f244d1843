// Stand-in for the publisher's web service, which cannot be had here: CheckVersion.php (is there a
// newer version than the one sent?), the upgrade text and download it names, SendStartMessage.php,
// SendExitMessage.php and SendError.php. One small HttpListener server on 127.0.0.1 that computes
// each answer from the request and its data folder and prints every request it gets.
//
//   mono ServiceStandIn.exe PORT LATEST_VERSION [DATA_FOLDER]
//
// e.g. "mono ServiceStandIn.exe 8080 4.27"; DATA_FOLDER defaults to the data folder beside the exe.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

namespace StandIn
{
    public class ServiceStandIn
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Version latestVersion;
        private readonly string dataPath;

        public ServiceStandIn(int port, string latestVersion, string dataPath)
        {
            this.latestVersion = Version.Parse(latestVersion);
            this.dataPath = dataPath ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: mono ServiceStandIn.exe PORT LATEST_VERSION [DATA_FOLDER]");
                return;
            }
            ServiceStandIn server = new ServiceStandIn(int.Parse(args[0]), args[1], args.Length > 2 ? args[2] : null);
            server.Start();
            Console.WriteLine("Listening on http://127.0.0.1:{0}/, latest version {1}, data in {2}", args[0], args[1], server.dataPath);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Answer(context);
                }
                catch (Exception exc)
                {
                    Console.WriteLine("  error: {0}", exc.Message);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.ASCII).ReadToEnd();
            Console.WriteLine("{0:HH:mm:ss} {1} {2}", DateTime.Now, request.HttpMethod, request.RawUrl);
            NameValueCollection query = HttpUtility.ParseQueryString(request.Url.Query);
            // Form data, decoded as a web server decodes it ("+" is a space).
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            string baseUrl = request.Url.GetLeftPart(UriPartial.Authority);

            switch (request.Url.AbsolutePath.ToLowerInvariant())
            {
                case "/checkversion.php":
                    Print(query);
                    Send(context, CheckVersion(query, baseUrl));
                    break;
                case "/sendstartmessage.php":
                case "/sendexitmessage.php":
                    Print(query);
                    Send(context, "OK");
                    break;
                case "/senderror.php":
                    Print(form);
                    Send(context, "OK");
                    break;
                default:
                    // The catalogue's actions and images (CatalogStandIn.cs).
                    if (CatalogStandIn.Answer(context, dataPath))
                        break;
                    // Any other path is a file of the data folder (the upgrade text, the download).
                    string file = Path.Combine(dataPath, Path.GetFileName(request.Url.AbsolutePath));
                    if (File.Exists(file))
                    {
                        byte[] bytes = File.ReadAllBytes(file);
                        context.Response.ContentLength64 = bytes.Length;
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    }
                    else
                    {
                        context.Response.StatusCode = 404;
                    }
                    Console.WriteLine("  -> {0}", context.Response.StatusCode);
                    break;
            }
        }

        /// <summary>
        /// MESSAGE=yes when the version sent is older than the latest one; the upgrade text is
        /// Upgrade_LANGUAGE.rtf of the data folder where there is one, else Upgrade.rtf.
        /// </summary>
        private string CheckVersion(NameValueCollection query, string baseUrl)
        {
            Version current;
            if (!Version.TryParse(query["currentversion"] ?? "", out current))
                return "ERROR: currentversion is missing or not a version";

            bool newer = current < latestVersion;
            string rtfFile = string.Format("Upgrade_{0}.rtf", query["language"]);
            if (!File.Exists(Path.Combine(dataPath, rtfFile)))
                rtfFile = "Upgrade.rtf";
            return string.Format("<RESULT>MESSAGE={0};MESSAGEURL={1};RTFDIR={2};RTFFILE={3};DOWNLOADDIR={2};DOWNLOADFILE=SASSetup.exe;NEWVERSION={4}</RESULT>",
                newer ? "yes" : "no", newer ? baseUrl + "/" + rtfFile : "", baseUrl, rtfFile, latestVersion);
        }

        private static void Print(NameValueCollection values)
        {
            foreach (string name in values.AllKeys)
                Console.WriteLine("  {0}: {1}", name, values[name]);
        }

        private static void Send(HttpListenerContext context, string text)
        {
            Console.WriteLine("  -> {0}", text);
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            context.Response.ContentType = "text/plain; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}

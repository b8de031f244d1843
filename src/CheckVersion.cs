/*
 * Queries a version server with the UI language, the current version and any stored license
 * details, sent as a query string. Check only contacts it once the reminder date has passed. It
 * reads `name=value` pairs from the reply's RESULT block and offers an upgrade dialog when the
 * reply asks for one. The start and exit messages send the same data, and every network or parse
 * error is logged instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace SAS
{
  public static class CheckVersion
  {
    const string INFO_STRING = "language={0}&currentversion={1}&licname={2}&licemail={3}&lickey={4}";

    private static string GetInfoString() {
      string current_version = String.Format("{0}.{1}", Constants.VERSION_MAJOR, Constants.VERSION_MINOR);
      string[] lic_info = RegistrationForm.ReadLicenseInfo();
      // A non-empty license array is indexed up to 2, so it must hold at least three entries;
      // otherwise the license fields are sent blank.
      if (lic_info.Length > 0)
        return String.Format(INFO_STRING, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, current_version, lic_info[0], lic_info[1], lic_info[2]);
      else
        return String.Format(INFO_STRING, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName, current_version, "", "", "", "");
    }

    private static Dictionary<string, string> GetNameValues(string s) {
      Dictionary<string, string> d = new Dictionary<string, string>();

      // For example, "<RESULT>A=1;B=2</RESULT>" yields {A: "1", B: "2"}. Missing tags or malformed
      // pairs throw, and Check catches and logs these.
      int startp = s.IndexOf("<RESULT>") + "<RESULT>".Length;
      int endp = s.IndexOf("</RESULT>");
      string[] nv = s.Substring(startp, (endp - startp)).Split(";".ToCharArray());

      foreach (string line in nv) {
        string[] parts = line.Split("=".ToCharArray());
        // A repeated name throws, and text after a second '=' in a pair is dropped.
        d.Add(parts[0], parts[1]);
      }

      return d;
    }

    public static bool Check()
    {
      ProgramSettings ps = AlbumForm.GetProgramSettings(true);

      if (DateTime.Now > ps.ReminderDateTime) {
        WebClient client = null;

        try {
          client = new WebClient();

          // If the reply lacks MESSAGE or MESSAGEURL, the lookup throws and is logged, and Check
          // returns true.
          Dictionary<string, string> d = GetNameValues(client.DownloadString(String.Format(Constants.CHECK_VERSION_PATH, GetInfoString())));

          if (d["MESSAGE"].ToLower() == "yes" && !String.IsNullOrEmpty(d["MESSAGEURL"])) {
            using (UpgradeForm upgr_form = new UpgradeForm()) {
              upgr_form.NameValues = d;

              // False tells the caller the user accepted the upgrade; the finally block still
              // disposes the client.
              if (upgr_form.ShowDialog() == DialogResult.OK)
                return false;
            }
          }
        } catch (Exception ex) {
          Util.WriteToLog(ex);
        } finally {
          if (client != null)
            client.Dispose();
        }
      }

      return true;
    }

    public static void SendStartMessage()
    {
      try {
        WebClient client = new WebClient();
        // Only the request matters here; the reply is discarded.
        client.DownloadString(String.Format(Constants.SEND_START_MESSAGE_PATH, GetInfoString()));
      }

      catch (Exception ex) {
        Util.WriteToLog(ex);
      }
    }

    public static void SendExitMessage()
    {
      try {
        WebClient client = new WebClient();
        client.DownloadString(String.Format(Constants.SEND_EXIT_MESSAGE_PATH, GetInfoString()));
      }

      catch (Exception ex) {
        Util.WriteToLog(ex);
      }
    }
  }
}

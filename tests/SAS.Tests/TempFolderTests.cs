using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SAS;

namespace SAS.Tests
{
    /// <summary>
    /// Base of the tests of the program: each test has the files the program keeps (settings,
    /// recent list, error log, ...) in a fresh temp folder, removed with the windows it opened
    /// after it.
    /// </summary>
    public abstract class TempFolderTests : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), "SASTests" + Guid.NewGuid().ToString("N"));

        protected TempFolderTests()
        {
            Directory.CreateDirectory(folder);
            // Every kept path of the program lies under Constants.SAS_PATH: moved to the folder
            string oldPath = Constants.SAS_PATH;
            foreach (FieldInfo field in typeof(AlbumForm).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => f.FieldType == typeof(string) && !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.IsGenericTypeDefinition))
            {
                string value = field.GetValue(null) as string;
                if (value != null && value.StartsWith(oldPath))
                {
                    field.SetValue(null, folder + value.Substring(oldPath.Length));
                }
            }
        }

        public virtual void Dispose()
        {
            foreach (AlbumForm form in SASAApplicationContext.Instance.Forms)
            {
                form.Album.History.HasChanges = false;
                form.Close();
            }
            Application.DoEvents();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A new window as Main opens it, with settings that don't show the catalogue pane (it
        /// would load from the online catalogue).
        /// </summary>
        protected static AlbumForm NewWindow()
        {
            ProgramSettings settings = AlbumForm.GetProgramSettings(true);
            settings.ShowCatalogOnStartup = false;
            AlbumForm.SetProgramSettings(settings);
            SASAApplicationContext.Instance.NewForm(null, new NewFormEventArgs(typeof(Album), null));
            Application.DoEvents();
            return SASAApplicationContext.Instance.Forms.Last();
        }
        protected static void Close(AlbumForm form)
        {
            form.Album.History.HasChanges = false;
            form.Close();
        }

        /// <summary>
        /// Runs a ribbon handler of the window as the ribbon runs it.
        /// </summary>
        protected static void Execute(AlbumForm form, string handler)
        {
            typeof(AlbumForm).GetMethod(handler + "_ExecuteEvent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { form, null });
        }

        protected static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Runs the action and answers every modal dialog it shows, after fill (when given) has
        /// filled it in; gives the dialogs' captions.
        /// </summary>
        protected static List<string> Answering(DialogResult answer, Action action, Action<Form> fill = null)
        {
            List<string> shown = new List<string>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        shown.Add(dialog.Text);
                        fill?.Invoke(dialog);
                        dialog.DialogResult = answer;
                    }
                };
                timer.Start();
                action();
            }
            return shown;
        }
    }
}

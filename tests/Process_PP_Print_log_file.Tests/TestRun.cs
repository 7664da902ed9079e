using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NetTopologySuite.Features;
using NetTopologySuite.IO.Esri;

namespace EvnoMex.Tests
{
    /// <summary>Runs the program's forms as a user would, answering the dialogs they open.</summary>
    static class TestRun
    {
        /// <summary>A fresh folder holding a copy of the README's example.</summary>
        public static string CopyOfExample()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pp_print_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            foreach (string f in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "example")))
                File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
            return dir;
        }

        /// <summary>Runs action while a timer closes each message box (recording its caption) and hands other dialogs to onDialog.</summary>
        public static List<string> AnsweringDialogs(Action action, Action<Form> onDialog = null)
        {
            var captions = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name.Contains("MessageBox")) { captions.Add(f.Text); f.Close(); }
                    else if (onDialog != null && f.Modal) onDialog(f);
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return captions;
        }

        public static T Field<T>(object form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static string Count(Form form, string textBox)
        {
            return Field<TextBox>(form, textBox).Text;
        }

        public static Feature[] Shapes(string dir, string name)
        {
            return Shapefile.ReadAllFeatures(Path.Combine(dir, name + ".shp")).ToArray();
        }
    }
}

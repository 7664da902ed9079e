using System;
using System.Windows.Forms;

namespace EvnoMex
{
    static class Program
    {
        /// <summary>
        /// Opens the window; with arguments (X_PP_Print.log [river.res11]) the form processes the
        /// file quietly and closes itself, so the window is only run when it is still there.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            FormProcess_PP_Print_log_file form = new FormProcess_PP_Print_log_file(args);
            if (!form.IsDisposed) Application.Run(form);
        }
    }
}

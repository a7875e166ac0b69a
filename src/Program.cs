/*
 * Starts the Windows Forms app with visual styles on, hands the command-line arguments to the main
 * form and blocks until that form closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace EVLEVAN.DataBoss
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] argsCommandline)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Forms.Main(argsCommandline));
        }

        /// <summary>
        /// Returns true only when the folder itself directly holds at least one file; files in
        /// subfolders don't count.
        /// </summary>
        private static bool GetFolderIncludingFile(string sFolder)
        {
            if (!Directory.GetFiles(sFolder).Any())
                return false;

            return true;
        }
    }
}

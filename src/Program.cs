using System;
using System.Windows.Forms;

namespace DRARORO
{
    static class Program
    {
        /// <summary>
        /// The program's start: the main window, with the settings of Editor.exe.config and the command line.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DG2Editor.MainForm(new EditorSettings(args)));
        }
    }
}

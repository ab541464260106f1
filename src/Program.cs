using System;
using System.Windows.Forms;

namespace Share_File_Editor
{
    static class Program
    {
        /// <summary>
        /// Opens the main window, which owns the one DataManager of the program.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}

/*
 * Entry point that turns on visual styles, sets the text rendering default, then runs the
 * DalrozoWindowsServiceInstaller form on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace Dalrozo.WindowsServiceInstaller
{
    internal static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new DalrozoWindowsServiceInstaller());
        }
    }
}

/*
 * Starts the installer by running frmMain as the main window.
 */
using System;
using System.Windows.Forms;

namespace Installer
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.Run( new frmMain() );
        }
    }
}

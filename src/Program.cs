/*
 * Starts the console through ConsoleShell, sets WinForms visual styles and text rendering before
 * any window exists, then runs the serial window.
 */
using System;
using System.Windows.Forms;

namespace StudentSerialPort
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            ConsoleShell.StartConsole();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new StudentSerialPort());
        }
    }
}

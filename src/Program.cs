/*
 * Starts the Windows Forms application with the SM2 tool window as its main form, and if an
 * exception escapes the message loop, writes its details to crash.log next to the executable.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Sm2Tool
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            // The path is computed before the try block so that the catch handler can use it.
            string logPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "crash.log");
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new Sm2ToolForm());
            }
            catch (Exception ex)
            {
                // WriteAllText replaces any earlier log, so only the latest crash is kept; the
                // inner exception is written after the main one, or "(null)" if there is none.
                File.WriteAllText(logPath,
                    "=== SM2Tool Crash at " + DateTime.Now + " ===\r\n" +
                    ex.ToString() + "\r\n\r\nInner:\r\n" +
                    (ex.InnerException != null ? ex.InnerException.ToString() : "(null)"));
            }
        }
    }
}

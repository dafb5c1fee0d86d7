/*
 * Starts the application by running MainWindow on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace TiffConverterWizard
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainWindow());
        }
    }
}

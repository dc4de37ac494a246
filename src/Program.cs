/*
 * Starts the program by running the start window's message loop on a single-threaded apartment
 * thread.
 */
using System;
using System.Windows.Forms;

namespace QG40NConfiguratorToolX86
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new UI_StartWindow());
        }
    }
}

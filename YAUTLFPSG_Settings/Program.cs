using System;
using System.Windows.Forms;

namespace YAUTLFPSG_Settings
{
    internal static class Program
    {
        /// <summary>
        /// Shows the dialog and returns its DialogResult as the exit code; the game quits on 3
        /// (DialogResult.Abort).
        /// </summary>
        [STAThread]
        private static int Main()
        {
            Application.EnableVisualStyles();
            DialogResult result = new Settings(true).ShowDialog();
            return (int)result;
        }
    }
}

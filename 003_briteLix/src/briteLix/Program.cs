using System;
using System.Windows.Forms;

namespace briteLix
{
    static class Program
    {
        /// <summary>
        /// args[0]: the folder that holds the deployments folder; args[1..3]: e-mail notification GUID, redirect URL, e-mail address.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args));
        }
    }
}

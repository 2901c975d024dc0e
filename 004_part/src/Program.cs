using System;
using System.Windows.Forms;

namespace Material_Editor
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application. Argument 1 is the folder of choicesset.chs.
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1());
		}
	}
}

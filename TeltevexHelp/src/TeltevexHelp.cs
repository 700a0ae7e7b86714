/*
 * Starts the help viewer. It looks for XML\Contents.xml under the program folder, then under a
 * fixed installer folder, which marks the run as from the back office, and stops with an error box
 * when neither has it. The icons are loaded before the form opens and disposed after it closes.
 */
using System;
using System.Windows.Forms;

namespace Teltevex.Help
{
	static class TeltevexHelp
	{
		[STAThread]
		static void Main(string[] Args)
		{
			// admin
			string Path = Application.StartupPath;
			bool FromBackOffice = false;
			if (!System.IO.File.Exists(Path + @"\XML\Contents.xml"))
			{
				Path = @"C:\ZALDETO BackOffice\Installers\FendeTor 1\Files";
				FromBackOffice = true;

				// exists?
				if (!System.IO.File.Exists(Path + @"\XML\Contents.xml"))
				{
					MessageBox.Show("Help content could not be found.", "Help", MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}

		    // comp setup
			Application.EnableVisualStyles();
    		Application.SetCompatibleTextRenderingDefault(false);

			// icons ext
			Array MyIcons = Enum.GetValues(typeof(Teltevex.Client.GUI.Tico));
			// Every Tico value is passed, so each icon is loaded before the form opens.
			Teltevex.Client.GUI.Icons.LoadIcons(MyIcons as Teltevex.Client.GUI.Tico[]);

			// run and then destroy
			Application.Run(new HelpForm(Path, null, FromBackOffice));

			// destroy icons
			Teltevex.Client.GUI.Icons.Dispose();
		}
	}
}

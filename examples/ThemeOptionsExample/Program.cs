using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Photo.Library;

// Hosts the library's ThemeOptions screen over the sample Albums folder beside this program.
// Touching a theme shows which one was chosen.
static class Program
{
	[STAThread]
	static void Main()
	{
		// The library joins paths by adding names, so the folder ends with a backslash.
		AlbumSettings.Load(Application.StartupPath + "\\Albums\\");
		LoadMedia2.Progress = 100; // no media is loading here, so no progress bar

		ThemeOptions Options = new ThemeOptions();
		Options.Dock = DockStyle.Fill;
		Options.OnSelected += (Layout Chosen, bool Full) => MessageBox.Show(Chosen.ThemeName + (Full ? " (full)" : " (blank)"));

		Form Window = new Form();
		Window.Text = "Theme Options";
		Window.ClientSize = new Size(1000, 700);
		Window.Controls.Add(Options);
		Options.Refresh(AlbumSettings.GetAlbum(0));
		Application.Run(Window);
	}
}

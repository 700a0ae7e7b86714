using System;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Photo.Library;

namespace Teltevex.Photo
{
	static class TeltevexPhoto
	{
		[STAThread]
		static void Main(string[] Args)
		{
			// comp setup
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// icons ext
			Array MyIcons = Enum.GetValues(typeof(Teltevex.Client.GUI.Tico));
			Teltevex.Client.GUI.Icons.LoadIcons(MyIcons as Teltevex.Client.GUI.Tico[]);

			// preferences and the kiosk's settings (the strings load on first use)
			AppSettings.Load();
			PrinterSettings.Load();
			FrameSettings.Load();

			// workers
			FTPUploader.Start();

			// run and then destroy
			Application.Run(new PhotoForm());

			FTPUploader.Stop();

			// destroy icons
			Teltevex.Client.GUI.Icons.Dispose();
		}
	}
}

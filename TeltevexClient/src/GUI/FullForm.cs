using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// The main window of a program; the kiosk members are in FullForm.Kiosk.cs.
	/// </summary>
	public partial class FullForm : Form
	{
		protected bool MyKiosk = false;

		public FullForm(string Title, Icon NewIcon, bool Kiosk)
		{
			MyKiosk = Kiosk;
			Text = Title;
			Icon = NewIcon;
			InitKiosk();
		}

		// menu items a program leaves to the base
		public virtual void OnMenuPress(object Sender, EventArgs e)
		{
			switch (((MenuItem)Sender).Text)
			{
				case "About":
					MessageBox.Show(this, Text + "\nVersion " + Tools.Version, "About " + Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
					break;
				case "TELTEVEX.com":
					// Mono 6.8's shell open never reaches the desktop's opener, so it is named
					Process.Start("xdg-open", "http://www.teltevex.com");
					break;
				case "Preferences":
					ShowPreferences();
					break;
				case "Styles":
					ShowStyles();
					break;
				case "License":
					ShowLicense();
					break;
				case "Check For Updates":
					CheckForUpdates(true);
					break;
				case "Help":
					ShowHelp();
					break;
				case "Quit":
					Close();
					break;
			}
		}
	}
}

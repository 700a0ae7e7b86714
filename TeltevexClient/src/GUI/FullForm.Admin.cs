using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using Teltevex.Client.GUI.Controls;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// The admin menu items that FullForm.OnMenuPress hands here: Preferences, Styles, License,
	/// Check For Updates and Help.
	/// </summary>
	public partial class FullForm
	{
		// the Style colours that the Styles dialog edits and the preferences keep, in this order;
		// without the spaces each names a Style property
		private static string[] StyleColours = { "Background Color", "Background Color 2", "Panel Color", "Menu Color", "Highlight Color", "Fore Color", "Text Color", "Symbol Color" };

		// true once the licence server has accepted a key
		private static bool MyLicensed = false;

		protected override void OnLoad(EventArgs e)
		{
			SetStyles(AppSettings.Styles);
			if (MyKiosk && AppSettings.AutoUpdate)
				CheckForUpdates(false);
			base.OnLoad(e);
		}

		/// <summary>
		/// Shows Values under Title with Apply and Cancel; Apply hands the results to Result and
		/// closes the dialog.
		/// </summary>
		private void ShowInputDialog(string Title, Tico Icon, InputValue[] Values, InputResultEventHandler Result)
		{
			Form Window = new Form();
			InputControl Input = new InputControl(400);
			InputApply Apply = new InputApply(true, true);
			Window.Text = Title;
			Window.FormBorderStyle = FormBorderStyle.FixedDialog;
			Window.MaximizeBox = false;
			Window.MinimizeBox = false;
			Window.ShowInTaskbar = false;
			Window.StartPosition = FormStartPosition.CenterScreen;
			Input.Icon = Icon;
			foreach (InputValue V in Values)
				Input.Add(V);
			Input.ShowNoButtons(Title);
			Input.InputResult += Result;
			Window.ClientSize = new Size(Input.Width, Input.Height + 40);
			Apply.Bounds = new Rectangle(0, Input.Height, Input.Width, 40);
			Apply.OnApply += new SimpleEventHandler(Dialog_OnApply);
			Window.Controls.Add(Input);
			Window.Controls.Add(Apply);
			ShowCursor(true);
			Window.ShowDialog(this);
			Window.Dispose();
			UpdateCursor();
		}

		// Apply: the dialog's values go to its result handler, and the dialog closes
		private void Dialog_OnApply(object Sender)
		{
			Form Window = ((Control)Sender).FindForm();
			foreach (Control C in Window.Controls)
			{
				if (C is InputControl)
					((InputControl)C).OK();
			}
			Window.Close();
		}

		private void ShowPreferences()
		{
			InputValue Pin = new InputValue("Admin Pin", 0, 8, AppSettings.AdminPin, InputValueTypes.Text);
			Pin.Icon = Tico.Lock;
			ShowInputDialog("Preferences", Tico.Edit, new InputValue[] {
				new InputValue("Timeout", 0, 3600, AppSettings.Timeout.ToString()),
				new InputValue("Touch Keyboard", AppSettings.TouchKeyboard),
				new InputValue("Menu Lock", AppSettings.MenuLock),
				new InputValue("Confirm Exit", AppSettings.ConfirmExit),
				Pin,
				new InputValue("Update Server", AppSettings.UpdateServer, InputValueTypes.Text)
			}, new InputResultEventHandler(Preferences_InputResult));
		}

		private void Preferences_InputResult(object Sender, Hashtable Results)
		{
			AppSettings.Timeout = (int)(long)Results["Timeout"];
			AppSettings.ConfirmExit = (bool)Results["Confirm Exit"];
			AppSettings.AdminPin = (string)Results["Admin Pin"];
			AppSettings.UpdateServer = (string)Results["Update Server"];
			// these two raise OnTouchKeyboardChanged and OnMenuLockChanged
			AppSettings.TouchKeyboard = (bool)Results["Touch Keyboard"];
			AppSettings.MenuLock = (bool)Results["Menu Lock"];
			AppSettings.Save();
		}

		private void ShowStyles()
		{
			InputValue[] Values = new InputValue[StyleColours.Length];
			for (int i = 0; i < StyleColours.Length; i++)
				Values[i] = new InputValue(StyleColours[i], (Color)typeof(Style).GetProperty(StyleColours[i].Replace(" ", "")).GetValue(null, null));
			ShowInputDialog("Styles", Tico.Custom0, Values, new InputResultEventHandler(Styles_InputResult));
		}

		private void Styles_InputResult(object Sender, Hashtable Results)
		{
			string[] Codes = new string[StyleColours.Length];
			for (int i = 0; i < StyleColours.Length; i++)
				Codes[i] = Art.FromColor((Color)Results[StyleColours[i]]);
			AppSettings.Styles = string.Join(",", Codes);
			// each colour set raises Style.OnStyleChanged
			SetStyles(AppSettings.Styles);
			AppSettings.Save();
		}

		/// <summary>
		/// Sets the Style colours from the codes the preferences keep; an empty list keeps them.
		/// </summary>
		private static void SetStyles(string Styles)
		{
			string[] Codes = Styles.Split(',');
			if (Codes.Length != StyleColours.Length)
				return;
			for (int i = 0; i < StyleColours.Length; i++)
				typeof(Style).GetProperty(StyleColours[i].Replace(" ", "")).SetValue(null, Art.ToColor(Codes[i], Color.Black), null);
		}

		private void ShowLicense()
		{
			ShowInputDialog("License", Tico.Lock, new InputValue[] {
				new InputValue("State", MyLicensed ? "Licensed." : "Not licensed. Enter the licence key and press Apply.", InputValueTypes.Label),
				new InputValue("Key", "", InputValueTypes.Text)
			}, new InputResultEventHandler(License_InputResult));
		}

		private void License_InputResult(object Sender, Hashtable Results)
		{
			MyLicensed = LicenseServer.Activate((string)Results["Key"]);
			if (!MyLicensed)
				MessageBox.Show(this, "The licence server refused the key.", "License", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// Asks the update server (AppSettings.UpdateServer, a url or a file) for the newest version
		/// and says whether this one is current; Show says so also when it is, and shows a failure.
		/// </summary>
		private void CheckForUpdates(bool Show)
		{
			Version Newest;
			try
			{
				Newest = new Version(new WebClient().DownloadString(AppSettings.UpdateServer).Trim());
			}
			catch (Exception exp)
			{
				Errors.AddError("Check For Updates", "The update server could not be asked: " + exp.Message, Show);
				return;
			}
			if (Newest > Tools.Version)
				MessageBox.Show(this, "Version " + Newest + " is available. This is version " + Tools.Version + ".", "Update Available", MessageBoxButtons.OK, MessageBoxIcon.Information);
			else if (Show)
				MessageBox.Show(this, "This version (" + Tools.Version + ") is current.", "Up To Date", MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		// the help viewer, built beside the program
		private void ShowHelp()
		{
			Process.Start(Path.Combine(Application.StartupPath, "TeltevexHelp.exe"));
		}
	}
}

using System;
using System.IO;
using System.Xml;

namespace Teltevex.Client
{
	public enum PinpadPositions { Centre }

	/// <summary>
	/// The program's preferences, kept as attributes of one element in Preferences.xml.
	/// </summary>
	public static class AppSettings
	{
		public static event SimpleEventHandler OnMenuLockChanged;
		public static event SimpleEventHandler OnTouchKeyboardChanged;

		/// <summary>
		/// Where the preferences are kept.
		/// </summary>
		public static string FileName = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Teltevex"), "Preferences.xml");

		/// <summary>
		/// The content folder (clip art, frames, albums, temporary images), shipped beside the program; it ends with a separator.
		/// </summary>
		public static string ContentFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content") + Path.DirectorySeparatorChar;

		public static PinpadPositions PinpadPosition = PinpadPositions.Centre;
		public static bool AutoUpdate;
		public static bool ConfirmExit = true;
		/// <summary>
		/// Seconds without a touch before the kiosk returns to its attract screen.
		/// </summary>
		public static int Timeout = 120;
		public static string BluetoothPin = "";
		public static string AdminPin = "1234";
		public static string UpdateServer = "http://127.0.0.1:8765/version";
		/// <summary>
		/// The touch screens' colours, as the Styles dialog keeps them; empty for the defaults.
		/// </summary>
		public static string Styles = "";

		private static bool MyMenuLock;
		private static bool MyTouchKeyboard = true;

		public static bool MenuLock
		{
			get { return MyMenuLock; }
			set
			{
				MyMenuLock = value;
				if (OnMenuLockChanged != null)
					OnMenuLockChanged(null);
			}
		}

		public static bool TouchKeyboard
		{
			get { return MyTouchKeyboard; }
			set
			{
				MyTouchKeyboard = value;
				if (OnTouchKeyboardChanged != null)
					OnTouchKeyboardChanged(null);
			}
		}

		public static void Load()
		{
			if (!File.Exists(FileName))
				return;
			XmlDocument Doc = new XmlDocument();
			Doc.Load(FileName);
			XmlElement E = Doc.DocumentElement;
			AutoUpdate = bool.Parse(E.GetAttribute("autoupdate"));
			ConfirmExit = bool.Parse(E.GetAttribute("confirmexit"));
			Timeout = int.Parse(E.GetAttribute("timeout"));
			BluetoothPin = E.GetAttribute("bluetoothpin");
			AdminPin = E.GetAttribute("adminpin");
			UpdateServer = E.GetAttribute("updateserver");
			Styles = E.GetAttribute("styles");
			MyMenuLock = bool.Parse(E.GetAttribute("menulock"));
			MyTouchKeyboard = bool.Parse(E.GetAttribute("touchkeyboard"));
		}

		public static void Save()
		{
			XmlDocument Doc = new XmlDocument();
			XmlElement E = Doc.CreateElement("preferences");
			Doc.AppendChild(E);
			E.SetAttribute("autoupdate", AutoUpdate.ToString());
			E.SetAttribute("confirmexit", ConfirmExit.ToString());
			E.SetAttribute("timeout", Timeout.ToString());
			E.SetAttribute("bluetoothpin", BluetoothPin);
			E.SetAttribute("adminpin", AdminPin);
			E.SetAttribute("updateserver", UpdateServer);
			E.SetAttribute("styles", Styles);
			E.SetAttribute("menulock", MyMenuLock.ToString());
			E.SetAttribute("touchkeyboard", MyTouchKeyboard.ToString());
			Directory.CreateDirectory(Path.GetDirectoryName(FileName));
			Doc.Save(FileName);
		}
	}
}

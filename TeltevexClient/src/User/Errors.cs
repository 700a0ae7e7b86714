using System;
using System.IO;
using System.Windows.Forms;

namespace Teltevex.Client.User
{
	/// <summary>
	/// Appends each of the program's errors to Errors.log in the content folder and shows those asked for.
	/// </summary>
	public static class Errors
	{
		public static void AddError(string Title, string Message, bool Show)
		{
			string Line = DateTime.Now.ToString("s") + " " + Title + ": " + Message;
			lock (typeof(Errors))
			{
				try
				{
					Directory.CreateDirectory(AppSettings.ContentFolder);
					File.AppendAllText(AppSettings.ContentFolder + "Errors.log", Line + Environment.NewLine);
				}
				catch (IOException) { }
			}
			if (Show)
				MessageBox.Show(Message, Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}

	/// <summary>
	/// Counts events (customers, orders) per day in Reports.xml in the content folder.
	/// </summary>
	public static class Reports
	{
		public static void Count(string Name)
		{
			string FileName = AppSettings.ContentFolder + "Reports.xml";
			System.Xml.XmlDocument Doc = new System.Xml.XmlDocument();
			lock (typeof(Reports))
			{
				if (File.Exists(FileName))
					Doc.Load(FileName);
				else
					Doc.AppendChild(Doc.CreateElement("reports"));
				string Day = DateTime.Today.ToString("yyyy-MM-dd");
				System.Xml.XmlElement Node = Doc.DocumentElement.SelectSingleNode("count[@name='" + Name + "'][@day='" + Day + "']") as System.Xml.XmlElement;
				if (Node == null)
				{
					Node = Doc.CreateElement("count");
					Node.SetAttribute("name", Name);
					Node.SetAttribute("day", Day);
					Node.SetAttribute("value", "0");
					Doc.DocumentElement.AppendChild(Node);
				}
				Node.SetAttribute("value", (int.Parse(Node.GetAttribute("value")) + 1).ToString());
				Directory.CreateDirectory(AppSettings.ContentFolder);
				Doc.Save(FileName);
			}
		}
	}
}

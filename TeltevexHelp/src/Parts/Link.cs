/*
 * Places a real button control on the viewer for a help-page link and acts on the link's URL when
 * the button is released. A local link opens a file under the viewer's Local folder, an open link
 * hands the URL itself to xdg-open, and any other link asks where to save before starting a
 * download dialog. The button is a child control, so layout only moves it and Render draws
 * nothing. In print the link takes no height.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;

namespace Teltevex.Help.Parts
{
	internal class Link : IPart, IDisposable
	{
		private DownloadButton LinkButton;
		private HelpViewer MyViewer;
		private string MyText = null;
		private string MyUrl = null;
		private int LastWidth = 0;
		private int BorderWidth = 10;
		private bool MyLocal = false;
		private bool MyOpen = false;

		/// <summary>
		/// The url attribute must be present. local and open are true only for a case-insensitive
		/// "true".
		/// </summary>
		public Link(HelpViewer NewViewer, XmlNode NewPart)
		{
			// attributes
			MyViewer = NewViewer;
			MyUrl = NewPart.Attributes["url"].Value;
			if (NewPart.Attributes["local"] != null) MyLocal = string.Compare(NewPart.Attributes["local"].Value, "true", true) == 0;
			if (NewPart.Attributes["open"] != null) MyOpen = string.Compare(NewPart.Attributes["open"].Value, "true", true) == 0;

			// inner text
			MyText = NewPart.InnerText.Trim();

			// links
			LinkButton = new DownloadButton(MyText);
			LinkButton.MouseUp +=new MouseEventHandler(LinkButton_MouseUp);

			// add
			NewViewer.Controls.Add(LinkButton);
		}

		public IPart GetOver(Graphics Canvas, int Y, int Pos)
		{
			return this;
		}

		public void Dispose()
		{
			LinkButton.Dispose();
		}

		private void LinkButton_MouseUp(object sender, MouseEventArgs e)
		{
			string File = null;
			string Path = null;

			// local is checked before open, so a link marked both opens the local file.
			if (MyLocal)
			{
				// A url of docs\guide.pdf becomes BaseUrl\Local\docs\guide.pdf, with backslashes
				// turned to forward slashes and the whole path quoted for xdg-open.
				Path = MyViewer.BaseUrl + @"\Local\" + MyUrl;
				// Mono's shell open never reaches the desktop's opener: name it
				ProcessStartInfo psi = new ProcessStartInfo("xdg-open", "\"" + Path.Replace('\\', '/') + "\"");
				Process p = new Process();
				p.StartInfo = psi;
				p.Start();
				p.Dispose();
			}
			else if (MyOpen)
			{
				Path = MyUrl;
				ProcessStartInfo psi = new ProcessStartInfo("xdg-open", "\"" + Path.Replace('\\', '/') + "\"");
				Process p = new Process();
				p.StartInfo = psi;
				p.Start();
				p.Dispose();
			}
			else
			{
				File = MyUrl.Substring(MyUrl.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
				Path = MyUrl;

				SaveFileDialog MyBrowse = new SaveFileDialog();
				MyBrowse.Filter = "All files (*.*)|*.*";
				MyBrowse.RestoreDirectory = true;
				MyBrowse.FileName = System.Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\" + File;
				if (MyBrowse.ShowDialog() == DialogResult.OK)
				{
					DownloadDialog Dialog = new DownloadDialog(Path, MyBrowse.FileName);
					Dialog.Show();
				}
			}
		}

		public int GetHeight(Graphics Canvas, int Pos, int Width)
		{
			// if different
			if (LastWidth != Width)
			{
				// The button is moved only when the width differs from the last call. The fixed 24
				// returned holds its row in the page.
				LinkButton.Location = new Point(BorderWidth, Pos);

				// record
				LastWidth = Width;
			}

			// return
			return 24;
		}

		public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
		{
			return 0;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
		{
		}
	}
}

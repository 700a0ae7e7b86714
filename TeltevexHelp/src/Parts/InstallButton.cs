/*
 * A clickable control that draws a bold product label followed by a download image. Clicking it
 * asks where to save the file and then opens a download dialog for a URL built from the control
 * name, the current culture and the client version. The image is held in a static field, so it is
 * loaded once and shared by every instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Help.Parts
{
	internal class InstallButton: Control
	{

		private ToolTip TT;
		private Brush Blue = new SolidBrush(Color.FromArgb(2,92,122));
		/// <summary>
		/// This image is shared by all instances and is not released in Dispose.
		/// </summary>
		private static Bitmap MyDownloadImage = null;

		public InstallButton(string NewName) : base() {
			Name = NewName;
			if(MyDownloadImage == null) {
				MyDownloadImage = new Bitmap(typeof(DownloadButton),"DownloadButtonImage.png");
			}
			Size = new Size(250,20);
			Cursor = Cursors.Hand;
			TT = new ToolTip();
			TT.SetToolTip(this, "Download the latest version of Teltevex " + Name);
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				TT.Dispose();
				Blue.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnPaint(PaintEventArgs e) {
			Size TextSize = e.Graphics.MeasureString("Teltevex " + this.Name + " 3",StandardFonts.BoldFont).ToSize();			
			e.Graphics.DrawString("Teltevex " + this.Name + " 3", StandardFonts.BoldFont, Blue, 0, 0, Art.SFormat);
			// The image is placed directly after the measured width of the label.
			e.Graphics.DrawImage(MyDownloadImage, TextSize.Width, 0, MyDownloadImage.Width, MyDownloadImage.Height);
		}

		protected override void OnClick(EventArgs e) {
			string Url = "http://www.downloads.example/CreateDownload.aspx?DownloadName=" + Name + " 3&Country=" + System.Globalization.CultureInfo.CurrentCulture.Name + "&EmailAddress=Help " + Tools.Version;

			SaveFileDialog Saver = new SaveFileDialog();
			Saver.Filter = "All files (*.*)|*.*";
			Saver.RestoreDirectory = true;
			// The suggested file is on the desktop, named after the control with " 3.exe"
			// appended.
			Saver.FileName = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + @"\" + Name + " 3.exe";
			if(Saver.ShowDialog() == DialogResult.OK) {
				// The download starts only when the user confirms the save dialog.
				DownloadDialog DD = new DownloadDialog(Url, Saver.FileName);
				DD.Show();
			}
		}
	}
}

/*
 * A fixed dialog that downloads one url to one file. The transfer starts when the form loads, and
 * progress events move the bar and show the kilobytes received. When the download finishes, it
 * either deletes the part file and reports the cancel or error, or fills the bar. The one button
 * cancels while the download runs and closes the dialog afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Net;
using System.Windows.Forms;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// Downloads a url into a file, showing progress; Cancel stops it.
	/// </summary>
	public class DownloadDialog : Form
	{
		WebClient Client = new WebClient();
		string MyUrl;
		string MyFile;
		Label Info = new Label();
		ProgressBar Bar = new ProgressBar();
		Button Stop = new Button();

		public DownloadDialog(string Url, string File)
		{
			MyUrl = Url;
			MyFile = File;

			Text = "Download";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(400, 110);
			StartPosition = FormStartPosition.CenterScreen;

			Info.Bounds = new Rectangle(10, 10, 380, 20);
			Info.Text = "Downloading " + System.IO.Path.GetFileName(File);
			Bar.Bounds = new Rectangle(10, 40, 380, 20);
			Stop.Bounds = new Rectangle(310, 72, 80, 26);
			Stop.Text = "Cancel";
			Stop.Click += new EventHandler(Stop_Click);
			Controls.Add(Info);
			Controls.Add(Bar);
			Controls.Add(Stop);

			Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
			Client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// The download starts when the form loads, not when the dialog is built.
			Client.DownloadFileAsync(new Uri(MyUrl), MyFile);
		}

		void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
		{
			Bar.Value = e.ProgressPercentage;
			// This is integer division, so 1536000 bytes shows as 1500 KB.
			Info.Text = "Downloading " + System.IO.Path.GetFileName(MyFile) + " (" + e.BytesReceived / 1024 + " KB)";
		}

		void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Cancelled || e.Error != null)
			{
				// no part file is left behind
				if (System.IO.File.Exists(MyFile))
					System.IO.File.Delete(MyFile);
				// When the download was not cancelled, Error is set here, since one of the two led
				// into this branch.
				Info.Text = e.Cancelled ? "The download was cancelled." : "The download failed: " + e.Error.Message;
			}
			else
			{
				Bar.Value = 100;
				Info.Text = "The download is complete.";
			}
			// From now on the button closes the dialog, because the client is no longer busy.
			Stop.Text = "Close";
		}

		void Stop_Click(object sender, EventArgs e)
		{
			if (Client.IsBusy)
				Client.CancelAsync();
			else
				Close();
		}
	}
}

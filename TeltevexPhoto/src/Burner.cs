using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using Teltevex.Client;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;
using Teltevex.Photo.Library;

namespace Teltevex.Photo
{
	/// <summary>
	/// Writes the items marked to burn (an edited photo as its edited copy) to the burn drive of
	/// PrinterSettings.CDBurnDrive ("Auto" is the first, else its number) on a worker thread, with a
	/// progress bar. OnComplete is raised from that thread once every file is written; Stop cancels
	/// the burn and nothing is raised.
	/// </summary>
	public class Burner : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private HelpText MyHelp = new HelpText();
		private Progress MyProgress = new Progress();

		private ArrayList MyFiles = new ArrayList();
		private string MyDrive = null;
		private int MyDone = 0;
		private bool Stopped = true;

		public Burner()
		{
			Text = Language.Get("BurnTitle");
			AddRenderControl(MyHelp);
			AddRenderControl(MyProgress);
		}

		public void Start()
		{
			MyFiles.Clear();
			for (int i = 0; i < Images.Count; i++)
			{
				PhotoImage PI = Images.Get(i);
				if (PI.Burn)
					MyFiles.Add(PrintMedia.GetFile(PI));
			}
			for (int i = 0; i < Images.CountVideos; i++)
			{
				if (Images.GetVideo(i).Burn)
					MyFiles.Add(Images.GetVideo(i).Filename);
			}
			for (int i = 0; i < Images.CountDocuments; i++)
			{
				if (Images.GetDocument(i).Burn)
					MyFiles.Add(Images.GetDocument(i).Filename);
			}
			string[] Drives = CDWriter.Drives;
			int Drive = PrinterSettings.CDBurnDrive == "Auto" ? 0 : Tools.ToInt(PrinterSettings.CDBurnDrive) - 1;
			MyDrive = Drive >= 0 && Drive < Drives.Length ? Drives[Drive] : null;
			MyDone = 0;
			MyHelp.Text = Language.Get("BurnHelp");
			UpdateProgress();
			Stopped = false;
			Thread Worker = new Thread(new ThreadStart(Burn));
			Worker.IsBackground = true;
			Worker.Start();
		}

		public void Stop()
		{
			Stopped = true;
		}

		private void Burn()
		{
			try
			{
				if (MyDrive == null)
					throw new IOException(Language.Get("BurnNoDrive", PrinterSettings.CDBurnDrive));
				CDWriter Writer = new CDWriter(MyDrive);
				for (int i = 0; i < MyFiles.Count; i++)
				{
					if (Stopped)
						return;
					Writer.Write((string)MyFiles[i]);
					MyDone = i + 1;
					if (InvokeRequired)
						BeginInvoke(new VEmpty(UpdateProgress));
					else
						UpdateProgress();
				}
			}
			catch (Exception exp)
			{
				// the customer sees the failure; Back or Exit leaves it
				Errors.AddError("CD Burn", exp.Message, false);
				MyHelp.Text = Language.Get("BurnFailed");
				return;
			}
			if (!Stopped && OnComplete != null)
				OnComplete(this);
		}

		private void UpdateProgress()
		{
			MyProgress.Text = MyDone + " / " + MyFiles.Count;
			MyProgress.Percent = MyFiles.Count > 0 ? MyDone * 100 / MyFiles.Count : 100;
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = (int)(Width * 0.7);
			int H = Math.Min(Height, B * 6 + M * 5);
			InnerBounds = new Rectangle((Width - W) / 2, (Height - H) / 2, W, H);
			MyHelp.Bounds = new Rectangle(InnerBounds.Left + M, InnerBounds.Top + M * 2 + B, W - M * 2 - Style.ShadowWidth, B * 2);
			MyProgress.Bounds = new Rectangle(InnerBounds.Left + M, MyHelp.Bounds.Bottom + M, W - M * 2 - Style.ShadowWidth, B * 2);
			base.OnResize(e);
		}
	}
}

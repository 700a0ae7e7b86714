using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo
{
	/// <summary>
	/// Shows a photo that has just arrived by Bluetooth. Ok, or the timeout once started, raises
	/// OnComplete (on the form's thread).
	/// </summary>
	public class BluetoothImage : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// The thumbnail of the photo that arrived last.
		/// </summary>
		public Bitmap CurrentImage;

		private HelpText MyHelp = new HelpText();
		private Button MyOk = new Button();
		private Timer MyTimer = new Timer();

		public BluetoothImage()
		{
			Text = Language.Get("BluetoothTitle");
			MyHelp.Text = Language.Get("BluetoothHelp");
			AddRenderControl(MyHelp);
			MyOk.Symbol = Symbols.Ok;
			MyOk.Offset = 4;
			MyOk.OnClick += new SimpleEventHandler(Complete);
			AddRenderControl(MyOk);
			// seconds the photo shows before the photos come up, restarted by each new photo
			MyTimer.Interval = 10000;
			MyTimer.Tick += new EventHandler(MyTimer_Tick);
		}

		public void StartTimeout()
		{
			MyTimer.Stop();
			MyTimer.Start();
			Invalidate();
		}

		public void StopTimeout()
		{
			MyTimer.Stop();
		}

		private void MyTimer_Tick(object sender, EventArgs e)
		{
			Complete(this);
		}

		private void Complete(object Sender)
		{
			MyTimer.Stop();
			if (OnComplete != null)
				OnComplete(this);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = Width - Style.ShadowWidth;
			MyOk.Bounds = new Rectangle(W - M - B * 2, Height - Style.ShadowWidth - M - B * 2, B * 2, B * 2);
			MyHelp.Bounds = new Rectangle(M, MyOk.Bounds.Top, MyOk.Bounds.Left - M * 2, B * 2);
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (CurrentImage != null)
				Art.DrawImageInMiddle(e.Graphics, CurrentImage, new Rectangle(Style.DefaultMargin, Style.DefaultMargin * 2 + Style.DefaultBarHeight, Width - Style.ShadowWidth - Style.DefaultMargin * 2, MyOk.Bounds.Top - Style.DefaultMargin * 3 - Style.DefaultBarHeight), Style.DefaultMargin);
		}

		protected override void Dispose(bool disposing)
		{
			MyTimer.Dispose();
			base.Dispose(disposing);
		}
	}
}

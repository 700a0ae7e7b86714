using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A screen that waits for a touch to start.
	/// </summary>
	public interface IAttract
	{
		event SimpleEventHandler OnStart;
	}

	/// <summary>
	/// The attract screen: a message to touch the screen; any touch raises OnStart. A dot in the
	/// corner shows the connection state that RedrawConnection sets.
	/// </summary>
	public class Attract : RenderContainer, IAttract
	{
		public event SimpleEventHandler OnStart;

		private static List<Attract> Screens = new List<Attract>();
		private static bool ConnectionShown = false;
		private static Color ConnectionColor = Color.Red;

		private Title MyText = new Title();

		public Attract()
		{
			MyText.Text = Language.Get("AttractTouch");
			AddRenderControl(MyText);
			lock (Screens)
				Screens.Add(this);
		}

		/// <summary>
		/// Shows (or hides) the connection dot in Colour on every attract screen; safe from any thread.
		/// </summary>
		public static void RedrawConnection(bool Show, Color Colour)
		{
			ConnectionShown = Show;
			ConnectionColor = Colour;
			lock (Screens)
			{
				foreach (Attract A in Screens)
				{
					if (A.IsHandleCreated && !A.IsDisposed)
						A.BeginInvoke(new MethodInvoker(A.Invalidate));
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			int W = Width * 6 / 10;
			int H = Height * 4 / 10;
			InnerBounds = new Rectangle((Width - W) / 2, (Height - H) / 2, W, H);
			MyText.Bounds = new Rectangle(InnerBounds.Left + Style.DefaultMargin, InnerBounds.Top + Style.DefaultMargin, W - Style.DefaultMargin * 2 - Style.ShadowWidth, H - Style.DefaultMargin * 2 - Style.ShadowWidth);
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (ConnectionShown)
			{
				int S = Style.DefaultMargin * 2;
				using (Brush B = new SolidBrush(ConnectionColor))
					e.Graphics.FillEllipse(B, Width - S - Style.DefaultMargin, Height - S - Style.DefaultMargin, S, S);
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (OnStart != null)
				OnStart(this);
		}

		protected override void Dispose(bool disposing)
		{
			lock (Screens)
				Screens.Remove(this);
			base.Dispose(disposing);
		}
	}
}

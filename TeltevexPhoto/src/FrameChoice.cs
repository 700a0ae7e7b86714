using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;

namespace Teltevex.Photo
{
	/// <summary>
	/// The frames of FrameSettings, a page at a time, each drawn with RenderFrame; touching one
	/// raises OnComplete with that Frame as Sender.
	/// </summary>
	public class FrameChoice : PagedCells
	{
		public event SimpleEventHandler OnComplete;

		public FrameChoice() : base("FrameTitle", 2, Style.DefaultMargin)
		{
		}

		protected override int Count { get { return FrameSettings.FrameCount; } }
		protected override int Columns { get { return 4; } }
		protected override int Rows { get { return 2; } }

		protected override void OnResize(EventArgs e)
		{
			Rectangle G = Grid;
			MyUp.Bounds = new Rectangle(G.Right + Style.DefaultMargin, G.Top, Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);
			MyDown.Bounds = new Rectangle(G.Right + Style.DefaultMargin, G.Bottom - Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);
			base.OnResize(e);
		}

		protected override void OnCell(int Index)
		{
			if (OnComplete != null)
				OnComplete(FrameSettings.GetFrame(Index));
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			MyUp.Visible = Pages > 1;
			MyDown.Visible = Pages > 1;
			if (MyPage >= Pages)
				MyPage = Pages - 1;
			base.OnVisibleChanged(e);
		}

		// a 3 x 2 photo space in the middle of the tile, the frame round it
		protected override void PaintCell(Graphics G, int Index, Rectangle R)
		{
			Frame F = FrameSettings.GetFrame(Index);
			int W = Math.Min(R.Width - Style.DefaultMargin * 2, (R.Height - Style.DefaultMargin * 2) * 3 / 2);
			Rectangle Outer = new Rectangle(R.Left + (R.Width - W) / 2, R.Top + (R.Height - W * 2 / 3) / 2, W, W * 2 / 3);
			int Band = (int)Math.Round(Outer.Width * (F.Width / 100f));
			Rectangle Inner = new Rectangle(Outer.Left + Band, Outer.Top + Band, Outer.Width - Band * 2, Outer.Height - Band * 2);
			G.FillRectangle(Brushes.LightGray, Inner);
			FrameSettings.RenderFrame(G, Outer, Inner, F);
		}
	}
}

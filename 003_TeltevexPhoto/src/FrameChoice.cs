using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo
{
	/// <summary>
	/// The frames of FrameSettings, a page at a time, each drawn with RenderFrame; touching one
	/// raises OnComplete with that Frame as Sender.
	/// </summary>
	public class FrameChoice : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private const int Columns = 4;
		private const int Rows = 2;

		private Button MyUp = new Button();
		private Button MyDown = new Button();
		private int MyPage = 0;
		private int Selected = -1;

		public FrameChoice()
		{
			Text = Language.Get("FrameTitle");
			AddRenderControl(MyUp);
			MyUp.Symbol = Symbols.ArrowUp;
			MyUp.OnClick += new SimpleEventHandler(MyUp_OnClick);
			AddRenderControl(MyDown);
			MyDown.Symbol = Symbols.ArrowDown;
			MyDown.OnClick += new SimpleEventHandler(MyDown_OnClick);
		}

		private int Pages
		{
			get { return Math.Max(1, (FrameSettings.FrameCount + Columns * Rows - 1) / (Columns * Rows)); }
		}

		private void MyUp_OnClick(object Sender)
		{
			if (MyPage > 0)
				MyPage--;
			Invalidate();
		}

		private void MyDown_OnClick(object Sender)
		{
			if (MyPage < Pages - 1)
				MyPage++;
			Invalidate();
		}

		private Rectangle Grid
		{
			get
			{
				Rectangle R = InnerBounds;
				int Top = R.Top + Style.DefaultMargin * 2 + Style.DefaultBarHeight;
				return new Rectangle(R.Left + Style.DefaultMargin, Top, R.Width - Style.DefaultMargin * 3 - Style.DefaultBarHeight * 2 - Style.ShadowWidth, R.Bottom - Top - Style.DefaultMargin - Style.ShadowWidth);
			}
		}

		private Rectangle GetCell(int Cell)
		{
			Rectangle G = Grid;
			int W = G.Width / Columns;
			int H = G.Height / Rows;
			return new Rectangle(G.Left + (Cell % Columns) * W, G.Top + (Cell / Columns) * H, W - Style.DefaultMargin, H - Style.DefaultMargin);
		}

		protected override void OnResize(EventArgs e)
		{
			Rectangle G = Grid;
			MyUp.Bounds = new Rectangle(G.Right + Style.DefaultMargin, G.Top, Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);
			MyDown.Bounds = new Rectangle(G.Right + Style.DefaultMargin, G.Bottom - Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);
			base.OnResize(e);
		}

		private int FrameAt(int X, int Y)
		{
			for (int Cell = 0; Cell < Columns * Rows; Cell++)
			{
				int Index = MyPage * Columns * Rows + Cell;
				if (Index < FrameSettings.FrameCount && GetCell(Cell).Contains(X, Y))
					return Index;
			}
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Selected = FrameAt(e.X, e.Y);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int Index = Selected;
			Selected = -1;
			Invalidate();
			if (Index != -1 && FrameAt(e.X, e.Y) == Index && OnComplete != null)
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

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int Cell = 0; Cell < Columns * Rows; Cell++)
			{
				int Index = MyPage * Columns * Rows + Cell;
				if (Index >= FrameSettings.FrameCount)
					break;
				Rectangle R = GetCell(Cell);
				Art.FillRoundRectangle(e.Graphics, Index == Selected ? Style.HighlightBrush : Style.MenuBrush, R, 0.1f);
				// a 3 x 2 photo space in the middle of the tile, the frame round it
				Frame F = FrameSettings.GetFrame(Index);
				int W = Math.Min(R.Width - Style.DefaultMargin * 2, (R.Height - Style.DefaultMargin * 2) * 3 / 2);
				Rectangle Outer = new Rectangle(R.Left + (R.Width - W) / 2, R.Top + (R.Height - W * 2 / 3) / 2, W, W * 2 / 3);
				int Band = (int)Math.Round(Outer.Width * (F.Width / 100f));
				Rectangle Inner = new Rectangle(Outer.Left + Band, Outer.Top + Band, Outer.Width - Band * 2, Outer.Height - Band * 2);
				e.Graphics.FillRectangle(Brushes.LightGray, Inner);
				FrameSettings.RenderFrame(e.Graphics, Outer, Inner, F);
			}
		}
	}
}

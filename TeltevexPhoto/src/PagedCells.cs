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
	/// The screen that ViewImages and FrameChoice share: cells a page at a time in a grid below the
	/// title, left of a column of buttons, with Up and Down to turn the pages. The cell under the
	/// finger is drawn pressed; a touch that goes down and up on one cell raises OnCell.
	/// </summary>
	public abstract class PagedCells : RenderContainer
	{
		protected Button MyUp = new Button();
		protected Button MyDown = new Button();
		protected int MyPage = 0;
		private int Selected = -1;
		private int MyColumnBars;
		private int MyGap;

		/// <summary>
		/// ColumnBars is the width of the button column in bar heights; Gap is the space between cells.
		/// </summary>
		protected PagedCells(string TitleKey, int ColumnBars, int Gap)
		{
			Text = Language.Get(TitleKey);
			MyColumnBars = ColumnBars;
			MyGap = Gap;
			AddRenderControl(MyUp);
			MyUp.Symbol = Symbols.ArrowUp;
			MyUp.OnClick += new SimpleEventHandler(MyUp_OnClick);
			AddRenderControl(MyDown);
			MyDown.Symbol = Symbols.ArrowDown;
			MyDown.OnClick += new SimpleEventHandler(MyDown_OnClick);
		}

		protected abstract int Count { get; }
		protected abstract int Columns { get; }
		protected abstract int Rows { get; }

		/// <summary>
		/// A cell was touched: Index counts from the first cell of the first page.
		/// </summary>
		protected abstract void OnCell(int Index);

		/// <summary>
		/// Draws cell Index on its pressed or plain tile R.
		/// </summary>
		protected abstract void PaintCell(Graphics G, int Index, Rectangle R);

		protected int Pages
		{
			get { return Math.Max(1, (Count + Columns * Rows - 1) / (Columns * Rows)); }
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

		// the grid: below the title, left of the button column
		protected Rectangle Grid
		{
			get
			{
				Rectangle R = InnerBounds;
				int Top = R.Top + Style.DefaultMargin * 2 + Style.DefaultBarHeight;
				return new Rectangle(R.Left + Style.DefaultMargin, Top, R.Width - Style.DefaultMargin * 3 - Style.DefaultBarHeight * MyColumnBars - Style.ShadowWidth, R.Bottom - Top - Style.DefaultMargin - Style.ShadowWidth);
			}
		}

		private Rectangle GetCell(int Cell)
		{
			Rectangle G = Grid;
			int W = G.Width / Columns;
			int H = G.Height / Rows;
			return new Rectangle(G.Left + (Cell % Columns) * W, G.Top + (Cell / Columns) * H, W - MyGap, H - MyGap);
		}

		private int CellAt(int X, int Y)
		{
			for (int Cell = 0; Cell < Columns * Rows; Cell++)
			{
				int Index = MyPage * Columns * Rows + Cell;
				if (Index < Count && GetCell(Cell).Contains(X, Y))
					return Index;
			}
			return -1;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Selected = CellAt(e.X, e.Y);
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			int Index = Selected;
			Selected = -1;
			Invalidate();
			if (Index != -1 && CellAt(e.X, e.Y) == Index)
				OnCell(Index);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int Cell = 0; Cell < Columns * Rows && MyPage * Columns * Rows + Cell < Count; Cell++)
			{
				int Index = MyPage * Columns * Rows + Cell;
				Rectangle R = GetCell(Cell);
				Art.FillRoundRectangle(e.Graphics, Index == Selected ? Style.HighlightBrush : Style.MenuBrush, R, 0.1f);
				PaintCell(e.Graphics, Index, R);
			}
		}
	}
}

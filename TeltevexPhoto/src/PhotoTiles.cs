/*
 * Lays out and pages a grid of photo tiles for the screens that derive from it. OnResize fixes the
 * grid, tile size and button places from the share of the width. OnPaint and TileAt both walk the
 * same page of MyPhotos starting at MyTop, and Up and Down move MyTop a page at a time. Subclasses
 * fill MyPhotos, draw each tile and decide through CanComplete whether Ok raises OnComplete.
 */
using System;
using System.Collections.Generic;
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
	/// The screen that ChooseImages2 and ChooseBurn share: photos as pages of tiles on the left
	/// share of the width with their page buttons beside them, help and Ok underneath. Ok raises
	/// OnComplete once CanComplete.
	/// </summary>
	public abstract class PhotoTiles : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private Button MyUp = new Button();
		private Button MyDown = new Button();
		private Button MyOk = new Button();
		protected HelpText MyHelp = new HelpText();

		protected List<PhotoImage> MyPhotos = new List<PhotoImage>();
		/// <summary>
		/// Index in MyPhotos of the first photo on the page shown; it moves in steps of a whole
		/// page, MyColumns * MyRows.
		/// </summary>
		protected int MyTop = 0;

		protected Rectangle MyGrid;
		private float MyShare;
		private int MyTile = 1;
		private int MyColumns = 1;
		private int MyRows = 1;

		protected PhotoTiles(string TitleKey, float Share)
		{
			Text = Language.Get(TitleKey);
			MyShare = Share;
			AddRenderControl(MyHelp);

			MyUp.Symbol = Symbols.ArrowUp;
			MyUp.OnClick += new SimpleEventHandler(MyUp_OnClick);
			AddRenderControl(MyUp);
			MyDown.Symbol = Symbols.ArrowDown;
			MyDown.OnClick += new SimpleEventHandler(MyDown_OnClick);
			AddRenderControl(MyDown);

			MyOk.Symbol = Symbols.Ok;
			MyOk.Offset = 4;
			MyOk.OnClick += new SimpleEventHandler(MyOk_OnClick);
			AddRenderControl(MyOk);
		}

		protected abstract bool CanComplete { get; }

		/// <summary>
		/// Draws one photo's tile.
		/// </summary>
		protected abstract void PaintTile(Graphics G, PhotoImage PI, Rectangle R);

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = Width - Style.ShadowWidth;
			int Top = M * 2 + B;
			int Bottom = Height - Style.ShadowWidth - M * 2 - B * 2;

			// The grid takes Share of the width less the margins and the two-bar-wide column for
			// Up and Down. Its height stops two bars and two margins above the bottom, where help
			// and Ok go.
			MyGrid = new Rectangle(M, Top, (int)(W * MyShare) - M * 3 - B * 2, Bottom - Top);
			MyUp.Bounds = new Rectangle(MyGrid.Right + M, Top, B * 2, B * 2);
			MyDown.Bounds = new Rectangle(MyGrid.Right + M, MyGrid.Bottom - B * 2, B * 2, B * 2);

			// Tiles are square and a third of the grid's height, so a page holds three rows. For
			// example, a 600 x 300 grid gives 100-pixel tiles, 6 columns and 3 rows: 18 photos a
			// page. Max(1, ...) keeps the divisions from dividing by zero on a tiny grid.
			MyTile = Math.Max(1, MyGrid.Height / 3);
			MyColumns = Math.Max(1, MyGrid.Width / MyTile);
			MyRows = Math.Max(1, MyGrid.Height / MyTile);

			MyOk.Bounds = new Rectangle(W - M - B * 2, Height - Style.ShadowWidth - M - B * 2, B * 2, B * 2);
			MyHelp.Bounds = new Rectangle(M, MyOk.Bounds.Top, MyOk.Bounds.Left - M * 2, B * 2);
			base.OnResize(e);
		}

		private Rectangle GetTile(int i)
		{
			// Tiles run left to right, then down, each shrunk by a margin so neighbours show a
			// gap.
			return new Rectangle(MyGrid.Left + (i % MyColumns) * MyTile, MyGrid.Top + (i / MyColumns) * MyTile, MyTile - Style.DefaultMargin, MyTile - Style.DefaultMargin);
		}

		/// <summary>
		/// The photo whose tile on this page holds the point, or null.
		/// </summary>
		protected PhotoImage TileAt(int X, int Y)
		{
			for (int i = 0; i < MyColumns * MyRows && MyTop + i < MyPhotos.Count; i++)
			{
				if (GetTile(i).Contains(X, Y))
					return MyPhotos[MyTop + i];
			}
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < MyColumns * MyRows && MyTop + i < MyPhotos.Count; i++)
				PaintTile(e.Graphics, MyPhotos[MyTop + i], GetTile(i));
		}

		private void MyUp_OnClick(object Sender)
		{
			MyTop = Math.Max(0, MyTop - MyColumns * MyRows);
			Invalidate();
		}

		private void MyDown_OnClick(object Sender)
		{
			// Up stops at the first photo; Down moves only when a photo lies past the current
			// page, so it never turns to an empty page.
			if (MyTop + MyColumns * MyRows < MyPhotos.Count)
				MyTop += MyColumns * MyRows;
			Invalidate();
		}

		private void MyOk_OnClick(object Sender)
		{
			if (CanComplete && OnComplete != null)
				OnComplete(this);
		}
	}
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Photo.Library;

namespace Teltevex.Photo
{
	/// <summary>
	/// The photos as pages of tiles on the left; for the chosen photo, each size that is not Off
	/// with minus, copies and plus on the right. A size refuses a photo below its minimum pixels
	/// (either way round), and the order stops at MaxPrints. Ok raises OnComplete once the order
	/// holds a copy.
	/// </summary>
	public class ChooseImages2 : PhotoTiles
	{
		private List<PrintSize> MySizes = new List<PrintSize>();
		private string MyFolder = null;
		private PhotoImage MySelected = null;

		private Rectangle MyList;

		public ChooseImages2() : base("ChooseImages", 0.55f)
		{
			MyHelp.Text = Language.Get("ChooseImagesHelp");
		}

		/// <summary>
		/// Reset starts at the first photo of NewFolder (null for every photo); without it the
		/// lists are only read again, as while the media loads.
		/// </summary>
		public void Refresh(bool Reset, string NewFolder)
		{
			if (Reset)
			{
				MyFolder = NewFolder;
				MyTop = 0;
				MySelected = null;
			}
			MyPhotos.Clear();
			for (int i = 0; i < Images.Count; i++)
			{
				PhotoImage PI = Images.Get(i);
				if (PI != null && (MyFolder == null || PI.Folder == MyFolder))
					MyPhotos.Add(PI);
			}
			MySizes.Clear();
			for (int i = 0; i < PrinterSettings.SizeCount; i++)
			{
				if (PrinterSettings.GetSize(i).Type != IPrintSizeType.Off)
					MySizes.Add(PrinterSettings.GetSize(i));
			}
			if (MySelected == null && MyPhotos.Count > 0)
				MySelected = MyPhotos[0];
			Invalidate();
		}

		/// <summary>
		/// True when the photo is below the size's minimum pixels, matched long side to long side.
		/// </summary>
		private static bool TooSmall(PrintSize Size, PhotoImage Photo)
		{
			return Math.Max(Photo.Width, Photo.Height) < Math.Max(Size.MinPixelWidth, Size.MinPixelHeight)
				|| Math.Min(Photo.Width, Photo.Height) < Math.Min(Size.MinPixelWidth, Size.MinPixelHeight);
		}

		protected override void OnResize(EventArgs e)
		{
			// photos on the left 55% with their page buttons, the sizes on the right
			base.OnResize(e);
			int Left = MyGrid.Right + Style.DefaultMargin * 2 + Style.DefaultBarHeight * 2;
			MyList = new Rectangle(Left, MyGrid.Top, Width - Style.ShadowWidth - Left - Style.DefaultMargin, MyGrid.Height);
		}

		private int RowHeight
		{
			get { return Math.Min(Style.DefaultBarHeight + Style.DefaultMargin, MyList.Height / Math.Max(1, MySizes.Count)); }
		}

		// the minus and plus squares of a size row; the copies sit between them
		private Rectangle GetMinus(int Row)
		{
			int S = RowHeight - Style.DefaultMargin / 2;
			return new Rectangle(MyList.Right - S * 3, MyList.Top + Row * RowHeight, S, S);
		}

		private Rectangle GetPlus(int Row)
		{
			int S = RowHeight - Style.DefaultMargin / 2;
			return new Rectangle(MyList.Right - S, MyList.Top + Row * RowHeight, S, S);
		}

		protected override void PaintTile(Graphics G, PhotoImage PI, Rectangle R)
		{
			Art.FillRoundRectangle(G, PI == MySelected ? Style.HighlightBrush : Style.MenuBrush, R, 0.1f);
			Art.DrawImageInMiddle(G, PI.EditThumb != null ? PI.EditThumb : PI.Thumb, R, Style.DefaultMargin);
			int Copies = 0;
			foreach (PrintSize PS in MySizes)
				Copies += PS.GetCopies(PI);
			if (Copies > 0)
			{
				Rectangle Badge = new Rectangle(R.Right - Style.DefaultBarHeight, R.Top, Style.DefaultBarHeight, Style.DefaultBarHeight);
				Brush Fore = Style.GetForeBrush(Badge);
				Art.FillRoundRectangle(G, Fore, Badge, 0.5f);
				Fore.Dispose();
				Art.DrawTextInCenter(G, Copies.ToString(), Badge.Height * 0.5f, Style.SymbolBrush, Badge);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics G = e.Graphics;
			if (MySelected == null)
				return;
			int Total = PrinterSettings.GetTotalCopies();
			for (int i = 0; i < MySizes.Count; i++)
			{
				PrintSize PS = MySizes[i];
				Rectangle Minus = GetMinus(i);
				Rectangle Plus = GetPlus(i);
				Rectangle Row = new Rectangle(MyList.Left, Minus.Top, MyList.Width, Minus.Height);
				Art.FillRoundRectangle(G, Style.MenuBrush, Row, 0.2f);
				string Name = PS.GetName();
				if (!string.IsNullOrEmpty(PS.Time))
					Name += ", " + PS.Time;
				Name += "  " + PrinterSettings.CurrencySymbol + Tools.ToMoney(PS.FindPrice(Total));
				Art.DrawTextInMiddleLeft(G, Name, Row.Height * 0.45f, Style.TextBrush, new Rectangle(Row.Left + Style.DefaultMargin, Row.Top, Minus.Left - Row.Left - Style.DefaultMargin, Row.Height));
				if (TooSmall(PS, MySelected))
				{
					Art.DrawTextInMiddle(G, Language.Get("PhotoTooSmall"), Row.Height * 0.3f, Style.TextBrush, new Rectangle(Minus.Left, Row.Top, Plus.Right - Minus.Left - Style.DefaultMargin, Row.Height));
					continue;
				}
				Brush Fore = Style.GetForeBrush(Row);
				Art.FillRoundRectangle(G, Fore, Minus, 0.3f);
				Art.FillRoundRectangle(G, Fore, Plus, 0.3f);
				Fore.Dispose();
				Art.DrawTextInCenter(G, "-", Minus.Height * 0.6f, Style.SymbolBrush, Minus);
				Art.DrawTextInCenter(G, "+", Plus.Height * 0.6f, Style.SymbolBrush, Plus);
				Art.DrawTextInCenter(G, PS.GetCopies(MySelected).ToString(), Row.Height * 0.5f, Style.TextBrush, new Rectangle(Minus.Right, Row.Top, Plus.Left - Minus.Right, Row.Height));
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			PhotoImage Touched = TileAt(e.X, e.Y);
			if (Touched != null)
			{
				MySelected = Touched;
				Invalidate();
				return;
			}
			if (MySelected == null)
				return;
			for (int i = 0; i < MySizes.Count; i++)
			{
				PrintSize PS = MySizes[i];
				int Copies = PS.GetCopies(MySelected);
				if (GetMinus(i).Contains(e.X, e.Y) && Copies > 0)
				{
					PS.SetCopies(MySelected, Copies - 1);
				}
				else if (GetPlus(i).Contains(e.X, e.Y) && !TooSmall(PS, MySelected) && PrinterSettings.GetTotalCopies() < PrinterSettings.MaxPrints && (PrinterSettings.AllowCopies || Copies == 0))
				{
					PS.SetCopies(MySelected, Copies + 1);
				}
				else
				{
					continue;
				}
				Invalidate();
				return;
			}
		}

		protected override bool CanComplete
		{
			get { return PrinterSettings.GetTotalCopies() > 0; }
		}
	}
}

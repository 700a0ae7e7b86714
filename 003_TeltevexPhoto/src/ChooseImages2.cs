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
	/// The photos as pages of tiles on the left; for the chosen photo, each size that is not Off
	/// with minus, copies and plus on the right. A size refuses a photo below its minimum pixels
	/// (either way round), and the order stops at MaxPrints. Ok raises OnComplete once the order
	/// holds a copy.
	/// </summary>
	public class ChooseImages2 : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private Button MyUp = new Button();
		private Button MyDown = new Button();
		private Button MyOk = new Button();
		private HelpText MyHelp = new HelpText();

		private List<PhotoImage> MyPhotos = new List<PhotoImage>();
		private List<PrintSize> MySizes = new List<PrintSize>();
		private string MyFolder = null;
		private int MyTop = 0;
		private PhotoImage MySelected = null;

		private Rectangle MyGrid;
		private Rectangle MyList;
		private int MyTile = 1;
		private int MyColumns = 1;
		private int MyRows = 1;

		public ChooseImages2()
		{
			Text = Language.Get("ChooseImages");
			MyHelp.Text = Language.Get("ChooseImagesHelp");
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
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = Width - Style.ShadowWidth;
			int Top = M * 2 + B;
			int Bottom = Height - Style.ShadowWidth - M * 2 - B * 2;

			// photos on the left 55%, their page buttons beside them, the sizes on the right
			MyGrid = new Rectangle(M, Top, (int)(W * 0.55) - M * 2 - B * 2, Bottom - Top);
			MyUp.Bounds = new Rectangle(MyGrid.Right + M, Top, B * 2, B * 2);
			MyDown.Bounds = new Rectangle(MyGrid.Right + M, MyGrid.Bottom - B * 2, B * 2, B * 2);
			MyList = new Rectangle(MyUp.Bounds.Right + M, Top, W - MyUp.Bounds.Right - M * 2, Bottom - Top);

			MyTile = Math.Max(1, MyGrid.Height / 3);
			MyColumns = Math.Max(1, MyGrid.Width / MyTile);
			MyRows = Math.Max(1, MyGrid.Height / MyTile);

			MyOk.Bounds = new Rectangle(W - M - B * 2, Height - Style.ShadowWidth - M - B * 2, B * 2, B * 2);
			MyHelp.Bounds = new Rectangle(M, MyOk.Bounds.Top, MyOk.Bounds.Left - M * 2, B * 2);
			base.OnResize(e);
		}

		private int RowHeight
		{
			get { return Math.Min(Style.DefaultBarHeight + Style.DefaultMargin, MyList.Height / Math.Max(1, MySizes.Count)); }
		}

		private Rectangle GetTile(int i)
		{
			return new Rectangle(MyGrid.Left + (i % MyColumns) * MyTile, MyGrid.Top + (i / MyColumns) * MyTile, MyTile - Style.DefaultMargin, MyTile - Style.DefaultMargin);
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

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics G = e.Graphics;
			for (int i = 0; i < MyColumns * MyRows && MyTop + i < MyPhotos.Count; i++)
			{
				PhotoImage PI = MyPhotos[MyTop + i];
				Rectangle R = GetTile(i);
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
			for (int i = 0; i < MyColumns * MyRows && MyTop + i < MyPhotos.Count; i++)
			{
				if (GetTile(i).Contains(e.X, e.Y))
				{
					MySelected = MyPhotos[MyTop + i];
					Invalidate();
					return;
				}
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

		private void MyUp_OnClick(object Sender)
		{
			MyTop = Math.Max(0, MyTop - MyColumns * MyRows);
			Invalidate();
		}

		private void MyDown_OnClick(object Sender)
		{
			if (MyTop + MyColumns * MyRows < MyPhotos.Count)
				MyTop += MyColumns * MyRows;
			Invalidate();
		}

		private void MyOk_OnClick(object Sender)
		{
			if (PrinterSettings.GetTotalCopies() > 0 && OnComplete != null)
				OnComplete(this);
		}
	}
}

/*
 * Builds the order as two parallel lists, with one line for each photo that has copies of a size,
 * and pages those lines beside Up and Down buttons. The static Promotion flag and GetTotal are
 * also read when the receipt is written and when the agreement shows its total. Refresh clears the
 * flag together with the typed code. Apply checks the typed code, and a mismatch shows
 * BadCodeControl as a ghost until either of its answers closes it.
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
	/// The order before it is paid: a line for each photo and size with its copies and price, the
	/// total, and where PrinterSettings.PromotionCode is set an entry for the code. A wrong code
	/// shows BadCodeControl; the right one takes PromotionPercent off the total. Ok raises
	/// OnComplete.
	/// </summary>
	public class PreviewImages : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		/// <summary>
		/// The promotion code of this order was accepted.
		/// </summary>
		public static bool Promotion = false;

		private Button MyUp = new Button();
		private Button MyDown = new Button();
		private Button MyOk = new Button();
		private Button MyApply = new Button();
		private HelpText MyCodeHelp = new HelpText();
		private TextBox MyCode = new TextBox();
		private BadCodeControl MyBadCode = new BadCodeControl();

		/// <summary>
		/// The two lists are kept in step: entry i of each makes line i, so a photo with copies in
		/// two sizes gives two lines.
		/// </summary>
		private List<PrintSize> MyLineSizes = new List<PrintSize>();
		private List<PhotoImage> MyLinePhotos = new List<PhotoImage>();
		private int MyTop = 0;
		private Rectangle MyList;

		public PreviewImages()
		{
			Text = Language.Get("PreviewImages");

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

			MyCodeHelp.Text = Language.Get("PromotionCode");
			AddRenderControl(MyCodeHelp);
			MyApply.Symbol = Symbols.Check;
			MyApply.OnClick += new SimpleEventHandler(MyApply_OnClick);
			AddRenderControl(MyApply);
			MyCode.Font = Style.GetFont(Style.DefaultBarHeight * 0.5f);
			// MyCode is a real TextBox added to Controls, not a render control, so it takes
			// keyboard input and focus.
			Controls.Add(MyCode);

			MyBadCode.OnYes += new SimpleEventHandler(MyBadCode_OnClose);
			MyBadCode.OnNo += new SimpleEventHandler(MyBadCode_OnClose);
		}

		/// <summary>
		/// The total of the order less the promotion when its code was accepted.
		/// </summary>
		public static double GetTotal()
		{
			double Total = PrinterSettings.GetTotalPrice(PrinterSettings.GetTotalCopies());
			// For example, a total of 20.00 with PromotionPercent 25 gives 20.00 * 75 / 100 =
			// 15.00.
			if (Promotion)
				Total = Total * (100 - PrinterSettings.PromotionPercent) / 100;
			return Total;
		}

		/// <summary>
		/// Reads the order again from the copies of each size and clears any promotion code.
		/// </summary>
		public override void Refresh()
		{
			MyLineSizes.Clear();
			MyLinePhotos.Clear();
			// Sizes come in settings order, and within each size the photos come in loaded order,
			// as PrintMedia.GetPhotos returns them.
			for (int s = 0; s < PrinterSettings.SizeCount; s++)
			{
				PrintSize PS = PrinterSettings.GetSize(s);
				foreach (PhotoImage PI in PrintMedia.GetPhotos(PS))
				{
					MyLineSizes.Add(PS);
					MyLinePhotos.Add(PI);
				}
			}
			MyTop = 0;
			Promotion = false;
			MyCode.Text = "";
			// The label, box and tick show only when a promotion code is configured; otherwise
			// they stay hidden.
			bool HasCode = !string.IsNullOrEmpty(PrinterSettings.PromotionCode);
			MyCode.Visible = HasCode;
			MyCodeHelp.Visible = HasCode;
			MyApply.Visible = HasCode;
			base.Refresh();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = Width - Style.ShadowWidth;
			int Bottom = Height - Style.ShadowWidth - M * 2 - B * 2;
			MyList = new Rectangle(M, M * 2 + B, W - M * 3 - B * 2, Bottom - M * 2 - B);
			MyUp.Bounds = new Rectangle(MyList.Right + M, MyList.Top, B * 2, B * 2);
			MyDown.Bounds = new Rectangle(MyList.Right + M, MyList.Bottom - B * 2, B * 2, B * 2);
			MyOk.Bounds = new Rectangle(W - M - B * 2, Height - Style.ShadowWidth - M - B * 2, B * 2, B * 2);

			// the code entry along the bottom: its label, the box and the tick
			int Y = Height - Style.ShadowWidth - M - B - B / 2;
			// Y centres the one-bar-high row on the two-bar Ok button: Ok's middle lies B above
			// its bottom edge, so the row starts B / 2 higher.
			MyCodeHelp.Bounds = new Rectangle(M, Y, W / 4, B);
			MyCode.Bounds = new Rectangle(M * 2 + W / 4, Y, W / 4, B);
			MyApply.Bounds = new Rectangle(M * 3 + W / 2, Y, B, B);
			base.OnResize(e);
		}

		private int LineHeight
		{
			get { return Style.DefaultBarHeight * 2; }
		}

		private int PageLines
		{
			// Lines are two bars high, so a list 500 high with bars of 40 holds 6 lines. There is
			// at least one line a page, so the page buttons always move.
			get { return Math.Max(1, MyList.Height / LineHeight); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics G = e.Graphics;
			// Every size's unit price is looked up with the order's total copies, the same figure
			// the receipt uses.
			int Total = PrinterSettings.GetTotalCopies();
			for (int i = 0; i < PageLines && MyTop + i < MyLineSizes.Count; i++)
			{
				PrintSize PS = MyLineSizes[MyTop + i];
				PhotoImage PI = MyLinePhotos[MyTop + i];
				int Copies = PS.GetCopies(PI);
				Rectangle R = new Rectangle(MyList.Left, MyList.Top + i * LineHeight, MyList.Width, LineHeight - Style.DefaultMargin / 2);
				Art.FillRoundRectangle(G, Style.MenuBrush, R, 0.1f);
				Art.DrawImageInMiddle(G, PI.EditThumb != null ? PI.EditThumb : PI.Thumb, new Rectangle(R.Left, R.Top, R.Height * 3 / 2, R.Height), Style.DefaultMargin / 2);
				string Name = PS.GetName();
				if (!string.IsNullOrEmpty(PS.Time))
					Name += ", " + PS.Time;
				Rectangle T = new Rectangle(R.Left + R.Height * 3 / 2 + Style.DefaultMargin, R.Top, R.Width / 2, R.Height);
				Art.DrawTextInMiddleLeft(G, PI.GetFileOnly() + "\r\n" + Name, R.Height * 0.25f, Style.TextBrush, T);
				// Shows the copies, the unit price and their product, for example 3 x $2.50 =
				// $7.50.
				Art.DrawTextInMiddle(G, Copies + " x " + PrinterSettings.CurrencySymbol + Tools.ToMoney(PS.FindPrice(Total)) + " = " + PrinterSettings.CurrencySymbol + Tools.ToMoney(PS.FindPrice(Total) * Copies), R.Height * 0.3f, Style.TextBrush, new Rectangle(T.Right, R.Top, R.Right - T.Right - Style.DefaultMargin, R.Height));
			}
			string Sum = Language.Get("Total", PrinterSettings.CurrencySymbol + Tools.ToMoney(GetTotal()));
			if (Promotion)
				Sum = Language.Get("PromotionApplied", PrinterSettings.PromotionPercent.ToString()) + "   " + Sum;
			// The sum sits between the Apply tick and Ok, with the percent in front of it once the
			// promotion is accepted.
			Art.DrawTextInMiddle(G, Sum, Style.DefaultBarHeight * 0.6f, Style.TextBrush, new Rectangle(MyApply.Bounds.Right + Style.DefaultMargin, MyOk.Bounds.Top, MyOk.Bounds.Left - MyApply.Bounds.Right - Style.DefaultMargin * 2, MyOk.Bounds.Height));
		}

		private void MyApply_OnClick(object Sender)
		{
			// Case is ignored and the typed text is trimmed, so " abc " matches "ABC".
			if (string.Compare(MyCode.Text.Trim(), PrinterSettings.PromotionCode, true) == 0)
			{
				Promotion = true;
				Invalidate();
			}
			else
			{
				((FullForm)FindForm()).ShowGhost(MyBadCode, 0);
			}
		}

		/// <summary>
		/// Both answers of BadCodeControl land here: the ghost goes, and the box is cleared and
		/// takes focus for another try.
		/// </summary>
		private void MyBadCode_OnClose(object Sender)
		{
			((FullForm)FindForm()).HideGhost();
			MyCode.Text = "";
			MyCode.Focus();
		}

		private void MyUp_OnClick(object Sender)
		{
			MyTop = Math.Max(0, MyTop - PageLines);
			Invalidate();
		}

		private void MyDown_OnClick(object Sender)
		{
			if (MyTop + PageLines < MyLineSizes.Count)
				MyTop += PageLines;
			Invalidate();
		}

		private void MyOk_OnClick(object Sender)
		{
			// Ok needs no code: the order goes on with or without a promotion.
			if (OnComplete != null)
				OnComplete(this);
		}
	}
}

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
	/// The terms of the CD burn with the count of chosen items and CDBurnPrice ("Free" when no
	/// price is set); the tick accepts them and raises OnComplete.
	/// </summary>
	public class CDBurnAgreement : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private HelpText MyTerms = new HelpText();
		private Button MyAccept = new Button();
		private string MyPrice = null;

		public CDBurnAgreement()
		{
			Text = Language.Get("BurnAgreementTitle");
			AddRenderControl(MyTerms);
			MyAccept.Symbol = Symbols.Check;
			MyAccept.Text = Language.Get("AgreementAccept");
			MyAccept.OnClick += new SimpleEventHandler(MyAccept_OnClick);
			AddRenderControl(MyAccept);
		}

		public override void Refresh()
		{
			MyTerms.Text = Language.Get("BurnAgreement", Images.CountBurn.ToString());
			if (PrinterSettings.CDBurnPrice > 0)
				MyPrice = Language.Get("Total", PrinterSettings.CurrencySymbol + Tools.ToMoney(PrinterSettings.CDBurnPrice));
			else
				MyPrice = Language.Get("Free");
			base.Refresh();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = (int)(Width * 0.7);
			int H = Math.Min(Height, B * 9 + M * 5);
			InnerBounds = new Rectangle((Width - W) / 2, (Height - H) / 2, W, H);
			MyTerms.Bounds = new Rectangle(InnerBounds.Left + M, InnerBounds.Top + M * 2 + B, W - M * 2 - Style.ShadowWidth, B * 4);
			MyAccept.Bounds = new Rectangle(InnerBounds.Left + (W - B * 6) / 2, InnerBounds.Bottom - Style.ShadowWidth - M - B * 2, B * 6, B * 2);
			base.OnResize(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle R = new Rectangle(MyTerms.Bounds.Left, MyTerms.Bounds.Bottom + Style.DefaultMargin, MyTerms.Bounds.Width, Style.DefaultBarHeight);
			Art.DrawTextInCenter(e.Graphics, MyPrice, R.Height * 0.7f, Style.TextBrush, R);
		}

		private void MyAccept_OnClick(object Sender)
		{
			if (OnComplete != null)
				OnComplete(this);
		}
	}
}

/*
 * Shows the terms from the language file, a total line under them and an accept button in a
 * centred panel. Accepting raises OnComplete with no further check. Subclasses pass their own
 * title and terms keys to the protected constructor and override GetPrice for the line under the
 * terms.
 */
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
	/// The terms of a photo order with its total; the tick accepts them and raises OnComplete.
	/// CDBurnAgreement shows its own terms and price on the same screen.
	/// </summary>
	public class PrintPhotoAgreement : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		protected HelpText MyTerms = new HelpText();
		private Button MyAccept = new Button();

		public PrintPhotoAgreement() : this("AgreementTitle", "PrintAgreement")
		{
		}

		protected PrintPhotoAgreement(string TitleKey, string TermsKey)
		{
			Text = Language.Get(TitleKey);
			MyTerms.Text = Language.Get(TermsKey);
			AddRenderControl(MyTerms);
			MyAccept.Symbol = Symbols.Check;
			MyAccept.Text = Language.Get("AgreementAccept");
			MyAccept.OnClick += new SimpleEventHandler(MyAccept_OnClick);
			AddRenderControl(MyAccept);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = (int)(Width * 0.7);
			// The panel is 70% of the width and nine bars plus margins high, cut to the form's
			// height on small screens, then centred. The terms take four bars under the title, and
			// the six-bar-wide button sits at the bottom centre.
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
			Art.DrawTextInCenter(e.Graphics, GetPrice(), R.Height * 0.7f, Style.TextBrush, R);
		}

		/// <summary>
		/// The line under the terms: the order's total.
		/// </summary>
		protected virtual string GetPrice()
		{
			// PreviewImages.GetTotal already takes off an accepted promotion, so this total
			// matches the preview.
			return Language.Get("Total", PrinterSettings.CurrencySymbol + Tools.ToMoney(PreviewImages.GetTotal()));
		}

		private void MyAccept_OnClick(object Sender)
		{
			if (OnComplete != null)
				OnComplete(this);
		}
	}
}

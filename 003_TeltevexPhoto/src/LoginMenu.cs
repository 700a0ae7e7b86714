using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;

namespace Teltevex.Photo
{
	/// <summary>
	/// A PIN pad for a direct print: the digits, X to clear and a tick that raises OnPin with the
	/// typed Pin. The owner checks it against DirectPrintPin and CalcPin, the PIN of the receipt.
	/// </summary>
	public class LoginMenu : RenderContainer
	{
		public event SimpleEventHandler OnPin;

		public string CalcPin = null;

		private Title MyStars = new Title();
		private HelpText MyHelp = new HelpText();
		private Button[] MyKeys = new Button[12];
		private string MyPin = "";

		public LoginMenu()
		{
			Text = Language.Get("DirectPinTitle");
			MyHelp.Text = Language.Get("DirectPinHelp");
			AddRenderControl(MyHelp);
			AddRenderControl(MyStars);
			string[] Keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "", "0", "" };
			for (int i = 0; i < Keys.Length; i++)
			{
				MyKeys[i] = new Button();
				MyKeys[i].Text = Keys[i];
				MyKeys[i].OnClick += new SimpleEventHandler(Key_OnClick);
				AddRenderControl(MyKeys[i]);
			}
			MyKeys[9].Symbol = Symbols.X;
			MyKeys[11].Symbol = Symbols.Check;
		}

		/// <summary>
		/// The PIN typed so far; setting it (to "" to clear) shows one star a digit.
		/// </summary>
		public string Pin
		{
			get { return MyPin; }
			set { MyPin = value; MyStars.Text = new string('*', value.Length); }
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int S = Style.DefaultBarHeight * 2;
			// as wide as the title bar needs, the pad in the middle
			int W = Math.Max(S * 3 + M * 4, Width * 3 / 10 + M * 2) + Style.ShadowWidth;
			int H = Style.DefaultBarHeight * 3 + S * 4 + M * 8 + Style.ShadowWidth;
			InnerBounds = new Rectangle((Width - W) / 2, (Height - H) / 2, W, H);
			int X = InnerBounds.Left + (W - Style.ShadowWidth - S * 3 - M * 2) / 2;
			int Y = InnerBounds.Top + M * 2 + Style.DefaultBarHeight;
			MyHelp.Bounds = new Rectangle(X, Y, S * 3 + M * 2, Style.DefaultBarHeight);
			MyStars.Bounds = new Rectangle(X, Y + Style.DefaultBarHeight + M, S * 3 + M * 2, Style.DefaultBarHeight);
			for (int i = 0; i < MyKeys.Length; i++)
			{
				MyKeys[i].Bounds = new Rectangle(X + (i % 3) * (S + M), Y + (Style.DefaultBarHeight + M) * 2 + (i / 3) * (S + M), S, S);
			}
			base.OnResize(e);
		}

		private void Key_OnClick(object Sender)
		{
			Button B = (Button)Sender;
			if (B.Symbol == Symbols.X)
			{
				Pin = "";
			}
			else if (B.Symbol == Symbols.Check)
			{
				if (OnPin != null)
					OnPin(this);
			}
			else
			{
				Pin = Pin + B.Text;
			}
		}
	}
}

using System;
using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The admin pin pad: the digits, X to close and a tick to enter the typed Pin. It is made the
	/// size of the pad; on a larger control the pad stands in the middle.
	/// </summary>
	public class PinPad : RenderContainer
	{
		public event SimpleEventHandler OnEnter;
		public event SimpleEventHandler OnCancel;

		private Title MyStars = new Title();
		private Button[] MyKeys = new Button[12];
		private string MyPin = "";

		public PinPad()
		{
			Text = Language.Get("PinTitle");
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
			Size = PadSize;
		}

		// the title, the stars and four rows of keys
		private static Size PadSize
		{
			get
			{
				int M = Style.DefaultMargin;
				int S = Style.DefaultBarHeight * 2;
				return new Size(S * 3 + M * 4 + Style.ShadowWidth, Style.DefaultBarHeight * 2 + S * 4 + M * 7 + Style.ShadowWidth);
			}
		}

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
			int W = Math.Max(PadSize.Width, Width * 3 / 10 + M * 2 + Style.ShadowWidth);
			int H = PadSize.Height;
			InnerBounds = new Rectangle((Width - W) / 2, (Height - H) / 2, W, H);
			int X = InnerBounds.Left + (W - Style.ShadowWidth - S * 3 - M * 2) / 2;
			int Y = InnerBounds.Top + M * 2 + Style.DefaultBarHeight;
			MyStars.Bounds = new Rectangle(X, Y, S * 3 + M * 2, Style.DefaultBarHeight);
			for (int i = 0; i < MyKeys.Length; i++)
				MyKeys[i].Bounds = new Rectangle(X + (i % 3) * (S + M), Y + Style.DefaultBarHeight + M + (i / 3) * (S + M), S, S);
			base.OnResize(e);
		}

		private void Key_OnClick(object Sender)
		{
			Button B = (Button)Sender;
			if (B.Symbol == Symbols.X)
			{
				if (OnCancel != null)
					OnCancel(this);
			}
			else if (B.Symbol == Symbols.Check)
			{
				if (OnEnter != null)
					OnEnter(this);
			}
			else
				Pin = Pin + B.Text;
		}
	}
}

using System.Drawing;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The admin pin pad: the digits, X to close and a tick to enter the typed Pin.
	/// </summary>
	internal class PinPad : RenderContainer
	{
		public event SimpleEventHandler OnEnter;
		public event SimpleEventHandler OnCancel;

		private Title MyStars = new Title();
		private string MyPin = "";

		public PinPad()
		{
			Text = Language.Get("PinTitle");
			int M = Style.DefaultMargin;
			int S = Style.DefaultBarHeight * 2;
			Size = new Size(S * 3 + M * 4 + Style.ShadowWidth, Style.DefaultBarHeight * 2 + S * 4 + M * 7 + Style.ShadowWidth);
			MyStars.Bounds = new Rectangle(M, M * 2 + Style.DefaultBarHeight, S * 3 + M * 2, Style.DefaultBarHeight);
			AddRenderControl(MyStars);
			string[] Keys = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "", "0", "" };
			for (int i = 0; i < Keys.Length; i++)
			{
				Button B = new Button();
				B.Text = Keys[i];
				if (i == 9)
					B.Symbol = Symbols.X;
				if (i == 11)
					B.Symbol = Symbols.Check;
				B.Bounds = new Rectangle(M + (i % 3) * (S + M), M * 3 + Style.DefaultBarHeight * 2 + (i / 3) * (S + M), S, S);
				B.OnClick += new SimpleEventHandler(Key_OnClick);
				AddRenderControl(B);
			}
		}

		public string Pin
		{
			get { return MyPin; }
			set { MyPin = value; MyStars.Text = new string('*', value.Length); }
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

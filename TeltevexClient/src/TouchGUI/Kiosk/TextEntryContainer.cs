using System;
using System.Drawing;
using System.Windows.Forms;
using Teltevex.Client.GUI;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// A question (Text) with its Help, a text box and a tick; the tick or Enter raises OnComplete,
	/// unless the value is Required and empty.
	/// </summary>
	public class TextEntryContainer : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		public bool Required = false;

		private HelpText MyHelp = new HelpText();
		private TextBox MyBox = new TextBox();
		private Button MyOk = new Button();

		public TextEntryContainer()
		{
			AddRenderControl(MyHelp);
			MyBox.Font = Style.GetFont(Style.DefaultBarHeight * 0.6f);
			MyBox.KeyDown += new KeyEventHandler(MyBox_KeyDown);
			Controls.Add(MyBox);
			MyOk.Symbol = Symbols.Check;
			MyOk.OnClick += new SimpleEventHandler(MyOk_OnClick);
			AddRenderControl(MyOk);
		}

		public string Help
		{
			get { return MyHelp.Text; }
			set { MyHelp.Text = value; }
		}

		public string Value
		{
			get { return MyBox.Text; }
			set { MyBox.Text = value; }
		}

		private void MyBox_KeyDown(object Sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.SuppressKeyPress = true;
				Complete();
			}
		}

		private void MyOk_OnClick(object Sender)
		{
			Complete();
		}

		private void Complete()
		{
			if (Required && MyBox.Text.Trim().Length == 0)
			{
				MyBox.Focus();
				return;
			}
			if (OnComplete != null)
				OnComplete(this);
		}

		// the text box takes the keys that come to the screen
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			MyBox.Focus();
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int W = Width - Style.ShadowWidth - M * 2;
			int Bar = Style.DefaultBarHeight;
			MyHelp.Bounds = new Rectangle(M, M * 2 + Bar, W, Bar * 2);
			MyBox.Bounds = new Rectangle(M, M * 3 + Bar * 3, W - M - Bar * 2, Bar * 2);
			MyOk.Bounds = new Rectangle(M + W - Bar * 2, M * 3 + Bar * 3, Bar * 2, Bar * 2);
			base.OnResize(e);
		}
	}
}

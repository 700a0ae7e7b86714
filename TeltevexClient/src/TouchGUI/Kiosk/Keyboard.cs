using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The touch keyboard; its keys type into the focused text box through Key.OnSendKey. Shift
	/// makes the next letter a capital; SingleLine leaves out Enter.
	/// </summary>
	public class Keyboard : RenderContainer
	{
		// each row's keys, with "|" between the text shown and the SendKeys text where they differ (Shift sends none)
		private static string[][] Rows = {
			new string[] { "1", "2", "3", "4", "5", "6", "7", "8", "9", "0", "\u2190|{BACKSPACE}" },
			new string[] { "q", "w", "e", "r", "t", "y", "u", "i", "o", "p", "'" },
			new string[] { "a", "s", "d", "f", "g", "h", "j", "k", "l", "-", "Enter|{ENTER}" },
			new string[] { "Shift|", "z", "x", "c", "v", "b", "n", "m", ",", ".", "@" },
			new string[] { " " } };

		private List<Key> MyKeys = new List<Key>();
		private Key MyEnter;
		private bool MyShift = false;

		public Keyboard()
		{
			SetStyle(ControlStyles.Selectable, false);
			foreach (string[] Row in Rows)
			{
				foreach (string Text in Row)
				{
					string[] Parts = Text.Split('|');
					Key K = new Key(Parts[0], Parts[Parts.Length - 1]);
					if (Parts[0] == "Shift")
						K.OnClick += new SimpleEventHandler(Shift_OnClick);
					else if (Text.Length == 1 && char.IsLetter(Text[0]))
						K.OnClick += new SimpleEventHandler(Letter_OnClick);
					else if (Parts.Length > 1 && Parts[1] == "{ENTER}")
						MyEnter = K;
					MyKeys.Add(K);
					AddRenderControl(K);
				}
			}
		}

		public bool SingleLine
		{
			get { return !MyEnter.Visible; }
			set { MyEnter.Visible = !value; }
		}

		private void Shift_OnClick(object Sender)
		{
			SetShift(!MyShift);
		}

		private void Letter_OnClick(object Sender)
		{
			if (MyShift)
				SetShift(false);
		}

		private void SetShift(bool Shift)
		{
			MyShift = Shift;
			foreach (Key K in MyKeys)
			{
				if (K.Text.Length == 1 && char.IsLetter(K.Text[0]))
				{
					K.Text = Shift ? K.Text.ToUpper() : K.Text.ToLower();
					K.Send = K.Text;
				}
			}
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int KeyWidth = (Width - Style.ShadowWidth - M) / 11 - M;
			int KeyHeight = (Height - Style.ShadowWidth - M) / Rows.Length - M;
			int i = 0;
			for (int r = 0; r < Rows.Length; r++)
			{
				// the space bar takes the middle of its row
				int Span = Rows[r].Length == 1 ? 7 : 1;
				int Left = M + (11 - Span * Rows[r].Length) / 2 * (KeyWidth + M);
				for (int c = 0; c < Rows[r].Length; c++)
				{
					MyKeys[i].Bounds = new Rectangle(Left + c * Span * (KeyWidth + M), M + r * (KeyHeight + M), Span * (KeyWidth + M) - M, KeyHeight);
					i++;
				}
			}
			base.OnResize(e);
		}
	}
}

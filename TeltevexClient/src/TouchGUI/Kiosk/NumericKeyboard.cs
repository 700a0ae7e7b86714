/*
 * A touch number pad with twelve keys. They are laid out row by row in a three-column grid, in the
 * order of MyKeys.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.TouchGUI
{
	/// <summary>
	/// The touch number pad; its keys type into the focused text box through Key.OnSendKey.
	/// </summary>
	public class NumericKeyboard : RenderContainer
	{
		private Key[] MyKeys = {
			new Key("1", "1"), new Key("2", "2"), new Key("3", "3"),
			new Key("4", "4"), new Key("5", "5"), new Key("6", "6"),
			new Key("7", "7"), new Key("8", "8"), new Key("9", "9"),
			new Key("\u2190", "{BACKSPACE}"), new Key("0", "0"), new Key("+", "{+}") };

		public NumericKeyboard()
		{
			// The pad is not selectable, so touching it leaves the focus in the text box its keys
			// type into.
			SetStyle(ControlStyles.Selectable, false);
			foreach (Key K in MyKeys)
				AddRenderControl(K);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			// Four rows share the height left after the shadow and one margin. For example, Height
			// 200 with margin 12 and shadow 6 gives 182 / 4 - 12 = 33 high keys, 66 wide.
			int KeyHeight = (Height - Style.ShadowWidth - M) / 4 - M;
			int KeyWidth = KeyHeight * 2;
			int Left = (Width - (KeyWidth + M) * 3) / 2;
			for (int i = 0; i < MyKeys.Length; i++)
				MyKeys[i].Bounds = new Rectangle(Left + (i % 3) * (KeyWidth + M), M + (i / 3) * (KeyHeight + M), KeyWidth, KeyHeight);
			base.OnResize(e);
		}
	}
}

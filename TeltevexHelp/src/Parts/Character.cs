/*
 * Shows one character entity: the glyph for the numeric "code" attribute, then its "&name; or
 * &#code;" forms as text. The part has a fixed height of 22 on screen and in print, and it is
 * always its own hit target.
 */
using System.Xml;
using System.Drawing;
using Teltevex.Client;
using System.Windows.Forms;

namespace Teltevex.Help.Parts
{
	internal class Character : IPart
	{
		private char MyChar;
		private string MyText = null;
		private string MyCode = null;
		private int BorderWidth = 10;

		public Character(XmlNode NewPart) {
			
			//Get attributes
			MyText = NewPart.Attributes["name"].Value;
			MyCode = NewPart.Attributes["code"].Value;

			MyChar = (char)Tools.ToInt(MyCode);
		}

		#region IDisposablePart Members

		public void Dispose() {
			
		}

		#endregion

		#region IPart Members

		public IPart GetOver(Graphics Canvas, int Y, int Pos) {
			return this;
		}

		#endregion

		#region IPart Members

		public int GetHeight(Graphics Canvas, int Pos, int Width) {
			return 22;
		}

		public int GetPrintHeight(Graphics Canvas, int Pos, int Width) {
			return 22;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print) {
			// The glyph sits 3 pixels higher than the text line, and the text starts 25 pixels to
			// the right of the glyph.
			Canvas.DrawString(MyChar.ToString(), StandardFonts.CharFont, SystemBrushes.WindowText, BorderWidth, Pos-3);
			Canvas.DrawString("&" + MyText + "; or &#" + MyCode + ";", StandardFonts.TextFont, SystemBrushes.WindowText, BorderWidth + 25, Pos);
		}

		#endregion
	}
}

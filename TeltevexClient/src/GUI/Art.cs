/*
 * Shared dialog colours and fonts, text measuring rounded up to whole pixels, colour parsing with
 * a fallback, and a check box drawn by the system's control painter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// Shared colours, fonts and drawing helpers; other areas add theirs in Art.*.cs.
	/// </summary>
	public static partial class Art
	{
		public static Color Form = SystemColors.Control;
		public static Font StandardFont = new Font("Arial", 9f);
		public static Font TitleFont = new Font("Arial", 10f, FontStyle.Bold);
		/// <summary>
		/// Trailing spaces count toward the measured width and nothing is clipped, so a measured
		/// size holds all of the string.
		/// </summary>
		public static StringFormat SFormat = new StringFormat(StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoClip);

		public static Size MeasureDisplayStringSize(Graphics g, string s, Font font)
		{
			return Size.Ceiling(g.MeasureString(s, font, new PointF(0, 0), SFormat));
		}

		public static Size MeasureDisplayStringSize(Graphics g, string s, Font font, int width)
		{
			return Size.Ceiling(g.MeasureString(s, font, width, SFormat));
		}

		// "#RRGGBB" or a colour name; else the fallback
		public static Color ToColor(string Code, Color Fallback)
		{
			// Any code the translator can't read makes it throw, and the catch returns the
			// fallback instead, so a bad saved colour doesn't reach the caller as an exception.
			try
			{
				return ColorTranslator.FromHtml(Code);
			}
			catch
			{
				return Fallback;
			}
		}

		public static void DrawCheck(Graphics g, bool Checked, Rectangle R, bool Flat)
		{
			ControlPaint.DrawCheckBox(g, R, (Checked ? ButtonState.Checked : ButtonState.Normal) | (Flat ? ButtonState.Flat : ButtonState.Normal));
		}
	}
}

/*
 * Describes one menu command: an icon looked up by the "name" attribute, a bold title with an
 * optional bracketed shortcut, and a body paragraph from the node's trimmed inner text. Height is
 * a margin, plus the title line (at least 22 pixels), plus the body text height. It is cached per
 * width for screen and print. Render draws the icon at the left edge, the title in the space right
 * of a 24-pixel icon column, and the body full width below.
 */
using Teltevex.Client;
using Teltevex.Client.GUI;
using System.Xml;
using System.Diagnostics;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Teltevex.Help.Parts;

// Icon Shortcut
// Title
// Text
internal class MenuIcon : IPart
{
	// Data Members //
	string MyText = null;
	string MyTitle = null;
	string MyShortcut = null;

	// Render Data Members //
	int LastWidth = 0;
	int LastHeight = 0;
	int LastPrintWidth = 0;
	int LastPrintHeight = 0;
	int BorderWidth = 10;

	/// <summary>
	/// This icon is kept when the "name" attribute is missing or doesn't match a Tico value.
	/// </summary>
	Tico MyIcon = Tico.ArrowUp;

	// Constructors //
	public MenuIcon(XmlNode NewPart)
	{
		MyText = NewPart.InnerText.Trim();
		if(NewPart.Attributes["title"] != null) { MyTitle = NewPart.Attributes["title"].Value; }
		// A shortcut of Ctrl+P is stored as "[Ctrl+P]".
		if(NewPart.Attributes["shortcut"] != null) { MyShortcut = "[" + NewPart.Attributes["shortcut"].Value + "]"; }
		// Parsing ignores case. A missing attribute or an unknown name throws, and the exception
		// is only written to debug output.
		try
		{
			MyIcon = (Tico)Enum.Parse(typeof(Tico), NewPart.Attributes["name"].Value, true);
		}
		catch (Exception e)
		{
			Debug.WriteLine(e);
		}
	}

	// Handlers //
	public void Dispose()
	{
	}

	public IPart GetOver(Graphics Canvas, int Y, int Pos)
	{
		return this;
	}

	public int GetHeight(Graphics Canvas, int Pos, int Width)
	{
		if(Width != LastWidth)
		{
			LastWidth = Width;
			LastHeight = BorderWidth;
			// The title is measured with the shortcut appended, in the width minus both margins, 4
			// pixels of padding and the 24-pixel icon column. At width 300 that is 252.
			Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle + " " + MyShortcut, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4 - 24);
			// The 22-pixel minimum keeps a short title row at least that tall.
			LastHeight += Math.Max(MySize.Height, 22);
			MySize = Art.MeasureDisplayStringSize(Canvas, MyText, StandardFonts.TextFont, Width - BorderWidth - BorderWidth - 4);
			LastHeight += MySize.Height;
		}

		return LastHeight;
	}

	public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
	{
		if(Width != LastPrintWidth)
		{
			LastPrintWidth = Width;
			LastPrintHeight = BorderWidth;
			Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle + " " + MyShortcut, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4 - 24);
			LastPrintHeight += Math.Max(MySize.Height, 22);
			MySize = Art.MeasureDisplayStringSize(Canvas, MyText, StandardFonts.TextFont, Width - BorderWidth - BorderWidth - 4);
			LastPrintHeight += MySize.Height;
		}

		return LastPrintHeight;
	}

	public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
	{
		Canvas.DrawImageUnscaled(Icons.Get(MyIcon), BorderWidth, Pos);

		Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle + " " + MyShortcut, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4 - 24);
		// When a shortcut exists, the whole "title [shortcut]" is drawn gray first. The title
		// alone is then drawn in the text color with the same rectangle and format, so it covers
		// the start of the combined string.
		if(!string.IsNullOrEmpty(MyShortcut)) { Canvas.DrawString(MyTitle + " " + MyShortcut, StandardFonts.BoldFont, SystemBrushes.ControlDarkDark, new RectangleF(BorderWidth + 2 + 24, Pos + 3, Width - BorderWidth - BorderWidth - 4 - 24, MySize.Height + 20), Art.SFormat); }
		Canvas.DrawString(MyTitle, StandardFonts.BoldFont, SystemBrushes.WindowText, new RectangleF(BorderWidth + 2 + 24, Pos + 3, Width - BorderWidth - BorderWidth - 4 - 24, MySize.Height + 20), Art.SFormat);
		// Render doesn't advance by the BorderWidth that GetHeight counts first, so that margin
		// ends up below the body text.
		Pos += Math.Max(MySize.Height, 22);

		MySize = Art.MeasureDisplayStringSize(Canvas, MyText, StandardFonts.TextFont, Width - BorderWidth - BorderWidth - 4);
		Canvas.DrawString(MyText, StandardFonts.TextFont, SystemBrushes.WindowText, new RectangleF(BorderWidth + 2, Pos, Width - BorderWidth - BorderWidth - 4, MySize.Height + 20), Art.SFormat);
		Pos += MySize.Height;
	}
}

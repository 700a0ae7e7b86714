/*
 * Draws one row of a two-column comparison table. The XML node's text is the feature name, and its
 * "a" and "b" attributes set one check mark for each column. Row height comes from wrapping the
 * title in the left half of the inner width. It is cached per width, with separate values for
 * screen and print. Render draws the row box, the title, the two checks and the column dividers
 * from that cached height.
 */
using Teltevex.Client;
using Teltevex.Client.GUI;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

namespace Teltevex.Help.Parts;

// Data
internal class CompareItem: IPart
{
	// Render Data Members //
	int LastWidth = 0;
	int LastHeight = 0;
	int LastPrintWidth = 0;
	int LastPrintHeight = 0;

	// Own Data Members //
	string MyTitle = null;
	bool MyA = false;
	bool MyB = false;

	int BorderWidth = 10;

	System.Collections.ArrayList Parts = new System.Collections.ArrayList();

	// Constructors //
	public CompareItem(XmlNode NewPart)
	{
		MyTitle = NewPart.InnerText;
		// Both attributes must exist, or reading .Value throws. Only the exact lowercase text
		// "true" turns a check on.
		MyA = NewPart.Attributes["a"].Value == "true";
		MyB = NewPart.Attributes["b"].Value == "true";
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
		// The row is measured again only when the width changes. An empty or missing title leaves
		// the height at 0.
		if(Width != LastWidth)
		{
			LastWidth = Width;
			LastHeight = 0;
			if(!string.IsNullOrEmpty(MyTitle))
			{
				// Example: at width 500 the inner width is 480, so the title wraps in 240 - 4 =
				// 236 pixels; the row is the text height plus 4.
				int MyWidth = (int)((Width - BorderWidth - BorderWidth) * 0.5);
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, MyWidth - 4);
				LastHeight = MySize.Height + 4;
			}
		}
		return LastHeight;
	}

	public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
	{
		if(Width != LastPrintWidth)
		{
			LastPrintWidth = Width;
			LastPrintHeight = 0;
			if(!string.IsNullOrEmpty(MyTitle))
			{
				int MyWidth = (int)((Width - BorderWidth - BorderWidth) * 0.5);
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, MyWidth - 4);
				// The print height pads by 2 rather than 4.
				LastPrintHeight = MySize.Height + 2;
			}
		}
		return LastPrintHeight;
	}

	public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
	{
		// The box uses LastHeight, so GetHeight must already have run at this width.
		Canvas.FillRectangle(SystemBrushes.ControlLight, BorderWidth, Pos, Width - BorderWidth - BorderWidth, LastHeight);
		Canvas.DrawRectangle(SystemPens.ControlDark, BorderWidth, Pos, Width - BorderWidth - BorderWidth, LastHeight);
		// At width 500 the feature column spans 0–240, column A 240–360 and column B 360–480. The
		// 12-pixel checks sit at x = 10+240+60-6 = 304 and x = 10+360+60-6 = 424.
		int MyFeatureWidth = (int)((Width - BorderWidth - BorderWidth) * 0.5);
		int MyColumnBLeft = (int)((Width - BorderWidth - BorderWidth) * 0.75);
		Canvas.DrawString(MyTitle, StandardFonts.TextFont, SystemBrushes.WindowText, new Rectangle(BorderWidth + 2, Pos + 2, MyFeatureWidth - 4, LastHeight - 2), Art.SFormat);
		Art.DrawCheck(Canvas, MyA, new Rectangle(BorderWidth + MyFeatureWidth + (MyFeatureWidth / 4) - 6, Pos + 3, 12, 12), false);
		Art.DrawCheck(Canvas, MyB, new Rectangle(BorderWidth + MyColumnBLeft + (MyFeatureWidth / 4) - 6, Pos + 3, 12, 12), false);
		Canvas.DrawLine(SystemPens.ControlDark, BorderWidth + MyFeatureWidth, Pos, BorderWidth + MyFeatureWidth, Pos + LastHeight);
		Canvas.DrawLine(SystemPens.ControlDark, BorderWidth + MyColumnBLeft, Pos, BorderWidth + MyColumnBLeft, Pos + LastHeight);
	}
}

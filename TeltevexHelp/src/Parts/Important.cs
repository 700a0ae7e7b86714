/*
 * Draws a red "Important" box with an optional rich text block from the node's children and a
 * shared picture on the right. Height is the larger of the text height plus 26 (room for the
 * heading) and the picture height plus 10, plus 5. It is cached per width for screen and print.
 * Render draws the box 5 pixels shorter than that height, leaving a gap below it.
 */
using Teltevex.Client;
using System;
using System.Xml;
using System.Windows.Forms;
using System.Drawing;

namespace Teltevex.Help.Parts;

internal class Important: IPart
{

	// Shared Data Members //
	private static Bitmap Woman = null;

	// Own Data Members //
	ComplexText MyText = null;

	int BorderWidth = 10;

	// Render Data Members //
	int LastWidth = 0;
	int LastHeight = 0;
	int LastPrintWidth = 0;
	int LastPrintHeight = 0;
	Brush BackBrush = new SolidBrush(Color.FromArgb(255, 170, 170));
	Pen BorderPen = new Pen(Color.FromArgb(255, 0, 0), 2);

	// Constructors //
	public Important(HelpViewer NewViewer, XmlNode NewPart)
	{
		if(Woman == null)
		{
			// The picture is loaded once, as an embedded resource located through the Tip type,
			// and shared by all instances.
			Woman = new Bitmap(typeof(Tip), "SmallWoman.png");
		}
		if(NewPart.HasChildNodes) { MyText = new ComplexText(NewViewer, NewPart); }
	}
	// Handlers //
	public void Dispose()
	{
		BackBrush.Dispose();
		BorderPen.Dispose();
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
			int MyH = 0;
			// The text wraps in the width minus the picture and 15 pixels, so it doesn't run under
			// the picture.
			if(MyText != null) { MyH = MyText.GetHeight(Canvas, Pos, Width - 15 - Woman.Width); }
			MyH += 26;
			// Example: with text 40 high and a 48-pixel picture, max(66, 58) + 5 gives 71; the box
			// is drawn 66 high.
			LastHeight = Math.Max(MyH, Woman.Height + 10) + 5;
		}
		return LastHeight;
	}

	public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
	{
		if(Width != LastPrintWidth)
		{
			LastPrintWidth = Width;
			int MyH = 0;
			if(MyText != null) { MyH = MyText.GetHeight(Canvas, Pos, Width - 15 - Woman.Width); }
			MyH += 26;
			LastPrintHeight = Math.Max(MyH, Woman.Height + 10) + 5;
		}
		return LastPrintHeight;
	}

	public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
	{
		int MyH = LastHeight;
		if(Print) { MyH = LastPrintHeight; }
		Canvas.FillRectangle(BackBrush, BorderWidth, Pos, Width - BorderWidth - BorderWidth, MyH - 5);
		Canvas.DrawRectangle(BorderPen, BorderWidth, Pos, Width - BorderWidth - BorderWidth, MyH - 5);
		Canvas.DrawImage(Woman, Width - Woman.Width - BorderWidth - 5, Pos + 5, Woman.Width, Woman.Height);
		// The shift sets the heading and text 5 pixels inside the box edge. The text starts 24
		// below the top, under the heading.
		Canvas.TranslateTransform(5, 0);
		Canvas.DrawString("Important", StandardFonts.HeaderFont, SystemBrushes.WindowText, BorderWidth, Pos + 5, Teltevex.Client.GUI.Art.SFormat);
		if(MyText != null) { MyText.Render(Canvas, ClipRectangle, Pos + 24, Width - 15 - Woman.Width, Print); }
		Canvas.ResetTransform();
	}
}

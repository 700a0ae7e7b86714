/*
 * Draws a block of preformatted code text as a shaded box in a help page, in the code font. It
 * uses highlight colours when the part is the viewer's selected part on screen. The text is the
 * node's inner XML with any CDATA wrapper removed. Screen and print heights are cached separately
 * by width, so layout at an unchanged width does no measuring.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;

namespace Teltevex.Help.Parts
{
	internal class Code : IPart, IDisposable
	{
		private HelpViewer MyViewer;
		private string MyText = null;

		private int LastWidth = 0;
		private int LastHeight = 0;
		private int LastPrintWidth = 0;
		private int LastPrintHeight = 0;

		private int BorderWidth = 10;

		public Code(HelpViewer NewViewer, XmlNode NewPart)
		{
			MyViewer = NewViewer;

			// inner xml
			MyText = NewPart.InnerXml.Trim();

			// edit text if CDATA
			if (MyText.ToLower().StartsWith("<![cdata[") && MyText.EndsWith("]]>"))
				MyText = MyText.Substring(9, MyText.Length  - 12).Trim();
		}

		public void Dispose()
		{
		}

		public IPart GetOver(Graphics Canvas, int Y, int Pos) 
		{
			return this;
		}

		public int GetHeight(Graphics Canvas, int Pos, int Width)
		{
			// Text is measured 28 pixels narrower than Width, which is a 10-pixel border each side
			// plus 4 pixels of padding each side. Width 500 measures at 472, and a 40-pixel-tall
			// text returns 52.
			if (Width != LastWidth)
			{
				LastWidth = Width;
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyText, StandardFonts.CodeFont, Width - BorderWidth - BorderWidth - 8);
				LastHeight = MySize.Height + 12;
			}
			return LastHeight;
		}

		/// <summary>
		/// Keeps its own cache, so laying out for print at another width does not discard the
		/// screen result.
		/// </summary>
		public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
		{
			if (Width != LastPrintWidth)
			{
				LastPrintWidth = Width;
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyText, StandardFonts.CodeFont, Width - BorderWidth - BorderWidth - 8);
				LastPrintHeight = MySize.Height + 12;
			}
			return LastPrintHeight;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
		{
			// Measured on every render. The box is drawn 4 pixels taller than the text, which
			// leaves 8 of the 12 pixels reserved by the height methods as a gap below.
			Size MySize = Art.MeasureDisplayStringSize(Canvas, MyText, StandardFonts.CodeFont, Width - BorderWidth - BorderWidth - 8);

			// highlight
			if (Print == false && MyViewer.Selected == this)
			{
				Canvas.FillRectangle(SystemBrushes.Highlight, BorderWidth, Pos, Width - BorderWidth - BorderWidth, MySize.Height + 4);
				Canvas.DrawRectangle(SystemPens.ControlDarkDark, BorderWidth, Pos, Width - BorderWidth - BorderWidth, MySize.Height + 4);

				// offset
				Canvas.DrawString(MyText,
					StandardFonts.CodeFont,
					SystemBrushes.HighlightText,
					new RectangleF(BorderWidth + 4, Pos + 2, Width - BorderWidth - BorderWidth - 8, MySize.Height + 20),
					Art.SFormat);
			}
			else
			{
				Canvas.FillRectangle(SystemBrushes.ControlLight, BorderWidth, Pos, Width - BorderWidth - BorderWidth, MySize.Height + 4);
				Canvas.DrawRectangle(SystemPens.ControlDark, BorderWidth, Pos, Width - BorderWidth - BorderWidth, MySize.Height + 4);

				// offset
				Canvas.DrawString(MyText,
					StandardFonts.CodeFont,
					SystemBrushes.WindowText,
					new RectangleF(BorderWidth + 4, Pos + 2, Width - BorderWidth - BorderWidth - 8, MySize.Height + 20),
					Art.SFormat);
			}
		}

		public override string ToString()
		{
			return MyText;
		}
	}
}

/*
 * Holds a named section of a help page as an ordered list of parts built from the section node's
 * children. It stacks them vertically: an optional bold title, each part in turn, then 6 pixels of
 * spacing. Heights are cached per width for screen and print separately, and each part receives
 * its absolute Y so nested parts can record positions. Render skips parts outside the clip
 * rectangle but still moves past them, and Dispose disposes every part.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;

using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;

namespace Teltevex.Help.Parts
{
	internal class Style : IPart, IDisposable
	{
		private HelpViewer MyViewer;

		/// <summary>
		/// Parts in document order; every entry is an IPart and is cast back when read.
		/// </summary>
		private ArrayList Parts = new ArrayList();

		private int LastWidth = 0;
		private int LastHeight = 0;
		private int LastPrintWidth = 0;
		private int LastPrintHeight = 0;

		private int BorderWidth = 10;

		private string MyTitle = null;

		public Style(HelpViewer NewViewer, XmlNode NewSection)
		{
			MyViewer = NewViewer;

			// title
			if (NewSection.Attributes["name"] != null)
				MyTitle = NewSection.Attributes["name"].Value;

			// parts
			for (XmlNode MyNode = NewSection.FirstChild; MyNode != null; MyNode = MyNode.NextSibling)
			{
				// node based
				switch (MyNode.Name)
				{
					case "#text": Parts.Add(new Text(MyViewer, MyNode)); break;
					case "code": Parts.Add(new Code(MyViewer, MyNode)); break;
					case "description": Parts.Add(new ComplexText(MyViewer, MyNode)); break;
					case "image": Parts.Add(new Picture(MyViewer, MyNode)); break;
					case "break": break;
					// Unrecognised elements are written to the console and left out; break nodes
					// are dropped without output.
					default: Console.WriteLine(MyNode.Name); break;
				}
			}
		}

		/// <summary>
		/// Hit testing stops at the section and does not ask its parts.
		/// </summary>
		public IPart GetOver(Graphics Canvas, int Y, int Pos)
		{
			return this;
		}
        public int GetHeight(Graphics Canvas, int Pos, int Width)
		{
			// if its changed
			if (Width != LastWidth)
			{
				// record
				LastWidth = Width;

				// calculate
				LastHeight = 0;

				// title
				if (!string.IsNullOrEmpty(MyTitle))
				{
					Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth);
					LastHeight += MySize.Height + 2;
				}

				// parts
				IPart Part = null;
				for (int i = 0; i < Parts.Count; i++)
				{
					// part
					Part = (IPart)Parts[i];
					// Each part gets the running absolute Y. With Pos 100 and a 16-pixel title,
					// the first part is measured at 118.
					LastHeight += Part.GetHeight(Canvas, Pos + LastHeight, Width);
				}

				// plus
				LastHeight += 6;
			}

			// return
			return LastHeight;
		}

		public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
		{
			// if changed
			if (Width != LastPrintWidth)
			{
				// record
				LastPrintWidth = Width;

				// calculate
				LastPrintHeight = 0;

				// title
				if (!string.IsNullOrEmpty(MyTitle))
				{
					Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth);
					LastPrintHeight += MySize.Height + 2;
				}

				// parts
				IPart Part = null;
				for (int i = 0; i < Parts.Count; i++)
				{
					// part
					Part = (IPart)Parts[i];
					// Same stacking as GetHeight, using each part's print height, so a link part
					// adds nothing here.
					LastPrintHeight += Part.GetPrintHeight(Canvas, Pos + LastPrintHeight, Width);
				}

				// plus
				LastPrintHeight += 6;
			}

			// return
			return LastPrintHeight;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
		{
			// title
			if (!string.IsNullOrEmpty(MyTitle))
			{
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth);
				Canvas.DrawString(MyTitle,
					StandardFonts.BoldFont,
					SystemBrushes.WindowText,
					new RectangleF(BorderWidth, Pos, Width - BorderWidth - BorderWidth, MySize.Height + 20),
					Art.SFormat);
				// Pos moves by the title height + 2, as in the height passes. The trailing 6
				// pixels they add is left blank.
				Pos += MySize.Height + 2;
			}

			// parts
			IPart Part = null;
			int MyHeight = 0;
			for (int i = 0; i < Parts.Count; i++)
			{
				// part
				Part = (IPart)Parts[i];

				// check if fits on screen
				MyHeight = Part.GetHeight(Canvas, Pos, Width);
				// A part is drawn only when its span from Pos to Pos + MyHeight overlaps the clip
				// rectangle vertically. Pos moves past skipped parts too, so later parts keep
				// their places.
				if (Pos < ClipRectangle.Bottom && Pos + MyHeight > ClipRectangle.Top)
				{
					Part.Render(Canvas, ClipRectangle, Pos, Width, Print);
				}
				Pos += MyHeight;
			}
		}

		public void Dispose()
		{
			// dispose all
			IPart MyPart = null;
			for (int i = 0; i < Parts.Count; i++)
			{
				// part
				MyPart = (IPart)Parts[i];
				// Each part releases its own resources, such as a Link's button or a Picture's
				// bitmap.
				MyPart.Dispose();
			}
		}
	}
}

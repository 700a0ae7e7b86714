/*
 * One section of a help page, built as an ordered list of parts from an XML node's children.
 * Heights are summed top to bottom, with each part given its own top. Hit tests and screen drawing
 * walk the same order, reusing the width from the last GetHeight. Printing goes part by part
 * across sheets, keeping its place in PartNumber.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Xml;
using Teltevex.Help.Parts;

namespace Teltevex.Help
{
	/// <summary>
	/// A section of a page: one part for each child element, drawn one under another.
	/// </summary>
	internal class Section : IDisposable
	{
		private ArrayList Parts = new ArrayList();
		/// <summary>
		/// The gap is added once after the last part, both on screen and in print.
		/// </summary>
		private int Gap = 5;
		/// <summary>
		/// This is the width from the last GetHeight, used by GetOver. It is zero until GetHeight
		/// has run.
		/// </summary>
		private int LastWidth = 0;

		public Section(HelpViewer Viewer, XmlNode NewSection)
		{
			for (XmlNode Node = NewSection.FirstChild; Node != null; Node = Node.NextSibling)
			{
				// Elements with any other name make no part and are skipped.
				switch (Node.Name)
				{
					case "#text": Parts.Add(new Text(Viewer, Node)); break;
					case "code": Parts.Add(new Code(Viewer, Node)); break;
					case "description": Parts.Add(new ComplexText(Viewer, Node)); break;
					case "image": Parts.Add(new Picture(Viewer, Node)); break;
					case "link": Parts.Add(new Link(Viewer, Node)); break;
					case "page": Parts.Add(new Page(Viewer, Node)); break;
					case "installer": Parts.Add(new Installer(Viewer, Node)); break;
					case "tip": Parts.Add(new Tip(Viewer, Node)); break;
					case "important": Parts.Add(new Important(Viewer, Node)); break;
					case "method": Parts.Add(new Method(Viewer, Node)); break;
					case "event": Parts.Add(new Event(Viewer, Node)); break;
					case "grid": Parts.Add(new Grid(Viewer, Node)); break;
					case "compare": Parts.Add(new Compare(Node)); break;
					case "colour": Parts.Add(new Colour(Node)); break;
					case "character": Parts.Add(new Character(Node)); break;
					case "menuicon": Parts.Add(new MenuIcon(Node)); break;
					case "style": Parts.Add(new Style(Viewer, Node)); break;
				}
			}
		}

		public int GetHeight(Graphics Canvas, int Pos, int Width)
		{
			int Height = 0;
			LastWidth = Width;
			for (int i = 0; i < Parts.Count; i++)
				Height += ((IPart)Parts[i]).GetHeight(Canvas, Pos + Height, Width);
			// For example, parts of 40 and 60 give 105.
			return Height + Gap;
		}

		public IPart GetOver(Graphics Canvas, int Y, int Pos)
		{
			IPart Part;
			int Height;
			for (int i = 0; i < Parts.Count; i++)
			{
				Part = (IPart)Parts[i];
				Height = Part.GetHeight(Canvas, Pos, LastWidth);
				// The first part whose bottom is below Y gets the hit test. Y past the last part,
				// or in the gap, gives null.
				if (Y < Pos + Height)
					return Part.GetOver(Canvas, Y, Pos);
				Pos += Height;
			}
			return null;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
		{
			IPart Part;
			int Height;
			for (int i = 0; i < Parts.Count; i++)
			{
				Part = (IPart)Parts[i];
				Height = Part.GetHeight(Canvas, Pos, Width);
				// Only parts that overlap the clip rectangle are drawn, but every part is measured
				// to find the next part's top.
				if (Pos < ClipRectangle.Bottom && Pos + Height > ClipRectangle.Top)
					Part.Render(Canvas, ClipRectangle, Pos, Width, Print);
				Pos += Height;
			}
		}

		// prints the parts from PartNumber on; false when the page is full (PartNumber is then the next to print)
		public bool RenderPrint(Graphics Canvas, Rectangle PageBounds, ref int Y, int Width, ref int PartNumber, int Bottom)
		{
			IPart Part;
			int Height;
			for (; PartNumber < Parts.Count; PartNumber++)
			{
				Part = (IPart)Parts[PartNumber];
				// Print heights are used here, not screen heights.
				Height = Part.GetPrintHeight(Canvas, Y, Width);
				// a part taller than a sheet is printed at the top of one
				if (Y + Height > Bottom && Y > 100)
					return false;
				Part.Render(Canvas, PageBounds, Y, Width, true);
				Y += Height;
			}
			// The gap is only added once all the parts are printed.
			Y += Gap;
			return true;
		}

		public void Dispose()
		{
			for (int i = 0; i < Parts.Count; i++)
				((IPart)Parts[i]).Dispose();
		}
	}
}

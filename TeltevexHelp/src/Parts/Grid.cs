/*
 * Lays out the items built from "griditem" child nodes in three equal columns; any other child
 * node is ignored. Each row is as tall as its tallest item. The grid's height is cached per width,
 * separately for screen and print. Render walks the items in the same order, shifting the canvas
 * to each column and skipping items outside the clip rectangle.
 */
using Teltevex.Client;
using System.Xml;
using System.Collections;
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Teltevex.Help.Parts;

// GridItem-*
internal class Grid: IPart
{
	// Own Data Members
	ArrayList Items = new ArrayList();

	int LastWidth = 0;
	int LastHeight = 0;
	int LastPrintWidth = 0;
	int LastPrintHeight = 0;
	int BorderWidth = 10;

	// Constructors
	public Grid(HelpViewer MyViewer, XmlNode NewPart)
	{
		for(XmlNode CurPart = NewPart.FirstChild; CurPart != null; CurPart = CurPart.NextSibling)
		{
			switch(CurPart.Name)
			{
				case "griditem":
					Items.Add(new GridItem(MyViewer, CurPart));
					break;
			}
		}
	}

	// Events & Handlers
	public void Dispose()
	{
		for(int i = 0; i < Items.Count; i++) { ((IPart)Items[i]).Dispose(); }
	}

	public IPart GetOver(Graphics Canvas, int Y, int Pos)
	{
		return this;
	}

	public int GetHeight(Graphics Canvas, int Pos, int Width)
	{
		if(Width != LastWidth)
		{
			IPart CurPart = null;
			int CurHeight = 0;
			int X = 0;
			LastHeight = 0;
			// Example: at width 500, (480 + 5) / 3 gives 161, and each item is laid out 156 wide
			// with a 5-pixel gap. The +5 makes up for the gap that the last column does not need.
			int ColumnWidth = (int)((Width - BorderWidth - BorderWidth + 5) / 3f);
			for(int i = 0; i < Items.Count; i++)
			{
				CurPart = (IPart)Items[i];
				CurHeight = Math.Max(CurHeight, CurPart.GetHeight(Canvas, Pos, ColumnWidth - 5));
				X++;
				if(X == 3)
				{
					LastHeight += CurHeight;
					CurHeight = 0;
					X = 0;
				}
			}
			// This adds a final row that has fewer than three items.
			if(CurHeight != 0) { LastHeight += CurHeight; }
			// Ten pixels of padding go below the last row, so an empty grid is 10 high.
			LastHeight += 10;
		}
		return LastHeight;
	}

	public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
	{
		if(Width != LastPrintWidth)
		{
			IPart CurPart = null;
			int CurHeight = 0;
			int X = 0;
			LastPrintHeight = 0;
			int ColumnWidth = (int)((Width - BorderWidth - BorderWidth + 5) / 3f);
			for(int i = 0; i < Items.Count; i++)
			{
				CurPart = (IPart)Items[i];
				CurHeight = Math.Max(CurHeight, CurPart.GetHeight(Canvas, Pos, ColumnWidth - 5));
				X++;
				if(X == 3)
				{
					LastPrintHeight += CurHeight;
					CurHeight = 0;
					X = 0;
				}
			}
			if(CurHeight != 0) { LastPrintHeight += CurHeight; }
			LastPrintHeight += 10;
		}
		return LastPrintHeight;
	}

	// Functions
	public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
	{
		IPart CurPart = null;
		int CurHeight = 0;
		int X = 0;
		int ColumnWidth = (int)((Width - BorderWidth - BorderWidth + 5) / 3f);
		for(int i = 0; i < Items.Count; i++)
		{
			CurPart = (IPart)Items[i];
			CurHeight = Math.Max(CurHeight, CurPart.GetHeight(Canvas, Pos, ColumnWidth - 5));
			// The clip test uses the tallest height seen so far in the current row.
			if(Pos < ClipRectangle.Bottom && Pos + CurHeight > ClipRectangle.Top)
			{
				// Only x is shifted; the item receives Pos itself for its vertical position.
				Canvas.TranslateTransform(BorderWidth + (ColumnWidth * X), 0);
				CurPart.Render(Canvas, ClipRectangle, Pos, ColumnWidth - 5, Print);
				Canvas.ResetTransform();
			}
			X++;
			if(X == 3)
			{
				Pos += CurHeight;
				CurHeight = 0;
				X = 0;
			}
		}
	}
}

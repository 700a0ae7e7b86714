/*
 * Draws one block of trimmed, wrapped body text, inset by the 10-pixel border on each side plus 2
 * pixels of padding, and highlights it when the viewer's Selected is this part. Heights are cached
 * per width, separately for screen and print, and ToString returns the text.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client.GUI;
using Teltevex.Client;

namespace Teltevex.Help.Parts
{
	/// <summary>
	/// Summary description for Text.
	/// </summary>
	internal class Text : IPart, IDisposable
	{
		HelpViewer MyViewer;
		protected string MyText=null;

		int LastWidth=0;
		int LastHeight=0;

		int LastPrintWidth=0;
		int LastPrintHeight=0;

		int BorderWidth=10;

		public Text(HelpViewer NewViewer,XmlNode NewPart)
		{
			MyViewer=NewViewer;

			// Uses the node's Value, so the node must be a text node; an element's Value is null
			// and Trim would throw.
			MyText=NewPart.Value.Trim();
		}

		#region IPart Members

		public void Dispose()
		{
		}

		public IPart GetOver(Graphics Canvas,int Y,int Pos)
		{
			return this;
		}

		public int GetHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastWidth)
			{
				LastWidth=Width;

				// Text wraps to Width less both borders and 4 more; at Width 424 it wraps at 400
				// pixels, and 8 pixels of spacing are added below.
				Size TextSize=Art.MeasureDisplayStringSize(Canvas,MyText,StandardFonts.TextFont,Width-BorderWidth-BorderWidth-4);

				LastHeight=TextSize.Height+8;
			}

			return LastHeight;
		}

		public int GetPrintHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastPrintWidth)
			{
				LastPrintWidth=Width;

				Size TextSize=Art.MeasureDisplayStringSize(Canvas,MyText,StandardFonts.TextFont,Width-BorderWidth-BorderWidth-4);

				LastPrintHeight=TextSize.Height+8;
			}

			return LastPrintHeight;
		}
		
		public void Render(Graphics Canvas,Rectangle ClipRectangle,int Pos,int Width,bool Print)
		{
			Size TextSize=Art.MeasureDisplayStringSize(Canvas,MyText,StandardFonts.TextFont,Width-BorderWidth-BorderWidth-4);


			// The highlight is shown only on screen, never in print.
			if ((!Print)&&(MyViewer.Selected==this))
			{
				Canvas.FillRectangle(SystemBrushes.Highlight,new Rectangle(BorderWidth,Pos,Width-BorderWidth-BorderWidth,TextSize.Height));
				// The layout rectangle is 20 pixels taller than the measured text height.
				Canvas.DrawString(MyText,StandardFonts.TextFont,SystemBrushes.HighlightText,new RectangleF(BorderWidth+2,Pos,Width-BorderWidth-BorderWidth-4,TextSize.Height+20),Art.SFormat);
			}
			else
				Canvas.DrawString(MyText,StandardFonts.TextFont,SystemBrushes.WindowText,new RectangleF(BorderWidth+2,Pos,Width-BorderWidth-BorderWidth-4,TextSize.Height+20),Art.SFormat);

		}

		public override string ToString()
		{
			return MyText;
		}
		#endregion
	}
}

/*
 * Shows one named colour as a fixed-height row: the name in bold, the code string beside it, and a
 * 100 by 16 swatch filled with a brush built from that code.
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
	/// Summary description for Colour.
	/// </summary>
	internal class Colour : IPart, IDisposable
	{
		/// <summary>
		/// Both strings come from required attributes; a missing "name" or "code" makes the
		/// attribute indexer return null and the constructor throws.
		/// </summary>
		protected string MyText=null;
		protected string MyCode=null;
		protected SolidBrush MyColor=null;

		int BorderWidth=10;

		public Colour(XmlNode NewPart)
		{
			MyText=NewPart.Attributes["name"].Value;
			MyCode=NewPart.Attributes["code"].Value;

			// The brush is owned by this part and is released in Dispose.
			MyColor=new SolidBrush(Art.ToColor(MyCode,Color.Black));
		}

		#region IPart Members

		public void Dispose()
		{
			MyColor.Dispose();
		}

		public IPart GetOver(Graphics Canvas,int Y,int Pos)
		{
			return this;
		}

		public int GetHeight(Graphics Canvas,int Pos,int Width)
		{
			return 20;
		}

		public int GetPrintHeight(Graphics Canvas,int Pos,int Width)
		{
			return 20;
		}
		
		public void Render(Graphics Canvas,Rectangle ClipRectangle,int Pos,int Width,bool Print)
		{
			// Columns sit at x=10 for the name, x=150 for the code and x=230 for the swatch,
			// whatever the width.
			Canvas.DrawString(MyText,StandardFonts.BoldFont,SystemBrushes.WindowText,BorderWidth,Pos);
			Canvas.DrawString(MyCode,StandardFonts.TextFont,SystemBrushes.WindowText,BorderWidth+140,Pos);
			Canvas.FillRectangle(MyColor,BorderWidth+220,Pos,100,16);
		}

		#endregion
	}
}

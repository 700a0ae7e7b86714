/*
 * Lays out a two-column comparison table: an 18-pixel header row holding "Feature" and two titles
 * from the titlea and titleb attributes, then one row for each compareitem child. Heights are sums
 * of the children's heights, cached per width and kept separately for screen and print, so the
 * children are measured again only when the width changes. Render draws the header, then walks the
 * children in order, drawing only those whose span meets the clip rectangle.
 */
using System;
using System.Collections;  
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client.GUI;
using Teltevex.Help;

namespace Teltevex.Help.Parts
{
	/// <summary>
	/// Summary description for Compare.
	/// </summary>
	internal class Compare : IPart, IDisposable
	{
		/// <summary>
		/// Holds CompareItem parts in document order; child elements with other names are skipped.
		/// </summary>
		ArrayList Parts=new ArrayList();

		protected string MyTitleA=null;
		protected string MyTitleB=null;

		int BorderWidth=10;

		/// <summary>
		/// A cached height is reused while the width matches; both start at zero, so a width of
		/// zero returns 0 without measuring.
		/// </summary>
		int LastWidth=0;
		int LastHeight=0;

		int LastPrintWidth=0;
		int LastPrintHeight=0;

		public Compare(XmlNode NewPart)
		{
			MyTitleA=NewPart.Attributes["titlea"].Value;
			MyTitleB=NewPart.Attributes["titleb"].Value;
			
			for (XmlNode MyNode=NewPart.FirstChild;MyNode!=null;MyNode=MyNode.NextSibling)
			{
				switch (MyNode.Name)
				{
					case "compareitem":
					{
						Parts.Add(new Teltevex.Help.Parts.CompareItem(MyNode));
						break;
					}
				}
			}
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
				// Height starts at 18 for the header, adds each child, then 3 more; two 20-pixel
				// rows give 18+20+20+3 = 61.
				LastHeight=18;

				IPart MyPart=null;
				for (int i=0;i<Parts.Count;i++)
				{
					MyPart=(IPart)Parts[i];

					// Passing Pos+LastHeight measures each child at the Y where it will actually
					// sit.
					LastHeight=LastHeight+MyPart.GetHeight(Canvas,Pos+LastHeight,Width);
				}
				LastHeight=LastHeight+3;
			}

			return LastHeight;
		}

		public int GetPrintHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastPrintWidth)
			{
				LastPrintWidth=Width;
				LastPrintHeight=18;

				IPart MyPart=null;
				for (int i=0;i<Parts.Count;i++)
				{
					MyPart=(IPart)Parts[i];

					LastPrintHeight=LastPrintHeight+MyPart.GetPrintHeight(Canvas,Pos+LastPrintHeight,Width);
				}
				LastPrintHeight=LastPrintHeight+3;
			}

			return LastPrintHeight;
		}
		
		public void Render(Graphics Canvas,Rectangle ClipRectangle,int Pos,int Width,bool Print)
		{
			Canvas.FillRectangle(SystemBrushes.ControlLight,BorderWidth,Pos,Width-BorderWidth-BorderWidth,18);
			Canvas.DrawRectangle(SystemPens.ControlDark,BorderWidth,Pos,Width-BorderWidth-BorderWidth,18);

			// Inner width W is Width minus both borders; "Feature" takes the first half and each
			// title column a quarter. With Width 420, W is 400, column A starts at 200 and column
			// B at 300.
			int FeatureWidth=(int)((Width-BorderWidth-BorderWidth)*0.50f);
			int ColumnBLeft=(int)((Width-BorderWidth-BorderWidth)*0.75f);

			Canvas.DrawString("Feature",StandardFonts.BoldFont,SystemBrushes.WindowText,BorderWidth+2,Pos);

			Size TitleSize=Art.MeasureDisplayStringSize(Canvas,MyTitleA,StandardFonts.BoldFont);
			// Each title is centred in its quarter-width column: x = border + column start + (W/4
			// - title width)/2.
			Canvas.DrawString(MyTitleA,StandardFonts.BoldFont,SystemBrushes.WindowText,BorderWidth+FeatureWidth+((FeatureWidth/2)-TitleSize.Width)/2,Pos);

			TitleSize=Art.MeasureDisplayStringSize(Canvas,MyTitleB,StandardFonts.BoldFont);
			Canvas.DrawString(MyTitleB,StandardFonts.BoldFont,SystemBrushes.WindowText,BorderWidth+ColumnBLeft+((FeatureWidth/2)-TitleSize.Width)/2,Pos);

			Canvas.DrawLine(SystemPens.ControlDark,BorderWidth+FeatureWidth,Pos,BorderWidth+FeatureWidth,Pos+18);
			Canvas.DrawLine(SystemPens.ControlDark,BorderWidth+ColumnBLeft,Pos,BorderWidth+ColumnBLeft,Pos+18);


			Pos=Pos+18;
			IPart MyPart=null;
			int ItemHeight=0;
			for (int i=0;i<Parts.Count;i++)
			{
				MyPart=(IPart)Parts[i];

				// Every child's height is queried even when it is not drawn, so Pos stays correct
				// for the rows below.
				ItemHeight=MyPart.GetHeight(Canvas,Pos,Width);

				// Only rows that overlap the clip rectangle vertically are rendered.
				if ((Pos<ClipRectangle.Bottom)&&(Pos+ItemHeight>ClipRectangle.Top))
				{
					MyPart.Render(Canvas,ClipRectangle,Pos,Width,Print);
				}

				Pos=Pos+ItemHeight;
			}

			Pos=Pos+3;
		}

		#endregion
	}
}

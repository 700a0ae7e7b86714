/*
 * Stacks child parts built from an XML element's children under an optional bold title. Only the
 * listed child element names become parts, and any others are ignored. Heights are cached per
 * width, with separate caches for screen and print. Render and GetOver walk the same vertical
 * stack: Render draws only the children that overlap the clip area, and GetOver returns the child
 * that contains a Y coordinate.
 */
using System.Xml;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Help.Parts {
	internal class ComplexText: IPart 
	{
		/// <summary>
		/// These fields are width-keyed caches. The measurement is redone only when a new width
		/// arrives, not when Pos changes.
		/// </summary>
		private int LastWidth = 0;
		private int LastHeight = 0;
		private int LastPrintWidth = 0;
		private int LastPrintHeight = 0;
		private int BorderWidth = 10;

		private ArrayList Parts = new ArrayList();
		private string MyTitle = null;

		public ComplexText(HelpViewer MyViewer, XmlNode NewPart) {
			if(NewPart.Attributes["title"] != null) {
				MyTitle = NewPart.Attributes["title"].Value;
			}

			//Get any descriptions, and parameters:
			for(XmlNode Node = NewPart.FirstChild; Node != null; Node = Node.NextSibling) {
				switch(Node.Name) {
				// "#text" is the name XmlNode gives to text content between elements.
				case "#text":
					Parts.Add(new Text(MyViewer, Node));
					break;
				case "code":
					Parts.Add(new Code(MyViewer, Node));
					break;
				case "link":
					Parts.Add(new Link(MyViewer, Node));
					break;
				case "image":
					Parts.Add(new Picture(MyViewer, Node));
					break;
				case "page":
					Parts.Add(new Page(MyViewer, Node));
					break;
				case "installer":
					Parts.Add(new Installer(MyViewer, Node));
					break;
				case "tip":
					Parts.Add(new Tip(MyViewer, Node));
					break;
				case "important":
					Parts.Add(new Important(MyViewer, Node));
					break;
				}
			}

		}

		#region IDisposablePart Members

		public void Dispose() {
			for(int i=0;i<Parts.Count;i++) {
				((IPart)Parts[i]).Dispose();
			}
		}

		#endregion

		#region IPart Members

		public IPart GetOver(Graphics Canvas, int Y, int Pos) {
			if(!string.IsNullOrEmpty(MyTitle)) {
				// The title is wrapped to the width minus the 10-pixel border on each side, and it
				// is followed by a 2-pixel gap.
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, LastWidth - BorderWidth - BorderWidth);
				Pos += MySize.Height + 2;
				if(Pos > Y) {
					return this;
				}
			}
			IPart Part = null;
			for(int i=0;i<Parts.Count;i++) {
				Part =(IPart)Parts[i]; 
				// Heights are added until the running Pos passes Y, and that child is returned. If
				// Y lies below every child, the whole part is returned.
				Pos += Part.GetHeight(Canvas,Pos+LastHeight,LastWidth); 
				if(Pos > Y) {
					return Part;
				} 
			}
			
			return this;
		}

		#endregion

		#region IPart Members

		public int GetHeight(Graphics Canvas, int Pos, int Width) {
			// For example, a title 16 pixels high and children 40 and 30 pixels high give
			// 16+2+40+30+3 = 91.
			if(Width != LastWidth) {
				LastWidth = Width;
				LastHeight = 0;

				if(!string.IsNullOrEmpty(MyTitle)) {
					Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth);
					LastHeight += MySize.Height + 2;
				}
				IPart Part = null;		
				for(int i=0;i<Parts.Count;i++) {
					Part =(IPart)Parts[i]; 
					LastHeight += Part.GetHeight(Canvas,Pos+LastHeight,Width); 
				}	
				// This adds 3 pixels of trailing space that Render leaves blank.
				LastHeight += 3;	 
			}
			return LastHeight;
		}
		public int GetPrintHeight(Graphics Canvas, int Pos, int Width) {
			if(Width != LastPrintWidth) {
				LastPrintWidth = Width;
				LastPrintHeight = 0;

				if(!string.IsNullOrEmpty(MyTitle)) {
					Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth);
					LastPrintHeight += MySize.Height + 2;
				}
				IPart Part = null;
				for(int i=0;i<Parts.Count;i++) {
					Part =(IPart)Parts[i];
					LastPrintHeight += Part.GetPrintHeight(Canvas,Pos+LastPrintHeight,Width);
				}		
				LastPrintHeight += 3;	
			}
			return LastPrintHeight;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print) {
			
			if(!string.IsNullOrEmpty(MyTitle)) {
				Size MySize = Art.MeasureDisplayStringSize(Canvas, MyTitle, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth);
				// The drawing rectangle is 20 pixels taller than the measured title, but the
				// layout only advances by the title height plus 2.
				Canvas.DrawString(MyTitle, StandardFonts.BoldFont, SystemBrushes.WindowText, new RectangleF(BorderWidth, Pos, Width - BorderWidth - BorderWidth, MySize.Height + 20), Art.SFormat);
				Pos += MySize.Height + 2;
			}

			IPart Part = null;
			int H = 0;
			for(int i=0;i<Parts.Count;i++) {
				Part =(IPart)Parts[i]; 
				H = Print ? Part.GetPrintHeight(Canvas,Pos,Width) : Part.GetHeight(Canvas,Pos,Width); 
				// The part is drawn only if it overlaps the clip area. For example, with the clip
				// at 100 to 300, a part at 80 that is 30 high is drawn, but a part starting at 300
				// is not.
				if(Pos < ClipRectangle.Bottom && Pos + H > ClipRectangle.Top) {
					Part.Render(Canvas,ClipRectangle,Pos,Width,Print); 
				}
				// Pos advances even for skipped parts, so the parts below still land in the right
				// place.
				Pos += H;
 
			}
		}

		#endregion
	}
}

/*
 * Renders a method signature in the form "[type] name([ptype] pname , ...)", followed by an
 * optional description. On screen, each type name is a real PageLink control hosted on the viewer.
 * GetHeight lays out the signature with MultiDraw to move those controls into place, and Render
 * then leaves their space empty. In print, Render draws the type names as blue text instead.
 * GetHeight also records TextPos, where the description starts, and GetOver uses it, so GetOver
 * depends on GetHeight having run.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace Teltevex.Help.Parts {

	class Method: IPart {

		/// <summary>
		/// The viewer hosts the link controls and loads the pages they point to.
		/// </summary>
		private HelpViewer MyViewer;
		private ComplexText MyDescription;	//optional

		private string MyName = null;
		private string MyType = null;
		private string MyTypeUrl = null;

		private int LastWidth = 0;
		private int LastHeight = 0;
		private int LastPrintWidth= 0;
		private int LastPrintHeight = 0;
		private int TextPos = 0;

		/// <summary>
		/// Type Name LinkButton
		/// </summary>
		private PageLink LinkButton = null;

		/// <summary>
		/// Array of string[2] - [Name]/[Type]
		/// </summary>
		private ArrayList Parameters = new ArrayList();
		
		/// <summary>
		/// Array of PageLinks
		/// </summary>
		private ArrayList LinkButtons = new ArrayList();

		private ArrayList Parts = new ArrayList();

		public Method(HelpViewer NewViewer, XmlNode NewPart) {

			MyViewer = NewViewer;

			//Get attributes
			MyName = NewPart.Attributes["name"].Value;
			MyType = NewPart.Attributes["type"].Value;

			// The return-type link is always created and added to the viewer. It responds to
			// clicks only when a "typeurl" attribute is present.
			LinkButton = new PageLink(MyType);
			if(NewPart.Attributes["typeurl"] != null) {
				MyTypeUrl = NewPart.Attributes["typeurl"].Value;
				LinkButton.Click += new EventHandler(LinkButton_Click);
			}
			NewViewer.Controls.Add(LinkButton);

			//Get any descriptions, and parameters:
			for(XmlNode Node = NewPart.FirstChild;Node!=null;Node=Node.NextSibling) {
				if(Node.Name == "description") {
					MyDescription = new ComplexText(NewViewer, Node);
				} 
				
				if(Node.Name == "parameter") {
					// Each parameter adds one entry to Parameters and one to LinkButtons, so index
					// i refers to the same parameter in both lists. The "name" and "type"
					// attributes are required.
					Parameters.Add(new string[] { Node.Attributes["name"].Value, Node.Attributes["type"].Value });
					PageLink ParamLink = new PageLink(Node.Attributes["type"].Value);
					if(Node.Attributes["typeurl"] != null) {
						// The target url is stored in the control's Name so that the shared
						// LB_Click handler can read it back from the sender.
						ParamLink.Name = Node.Attributes["typeurl"].Value;
						ParamLink.Click += new EventHandler(LB_Click);
					}
					NewViewer.Controls.Add(ParamLink);
					LinkButtons.Add(ParamLink);
				}
			}
		}

		private void LB_Click(object Sender, EventArgs e) {
			MyViewer.LoadRelative(((PageLink)Sender).Name);
		}

		private void LinkButton_Click(object sender, EventArgs e) {
			MyViewer.LoadRelative(MyTypeUrl);
		}

		#region IPart Members

		public IPart GetOver(Graphics Canvas, int Y, int Pos) {
			// Without a description, the whole part is one hit target.
			if(MyDescription == null) {	//The method is actually quite short.
				return this;
			} else {
				// A Y coordinate above TextPos falls on the signature line.
				if(Y < TextPos) {
					return this;
				} else {
					return MyDescription.GetOver(Canvas, Y, TextPos);
				}
			}
		}

		#endregion
		#region IDisposablePart Members

		public void Dispose() {
			
		}

		#endregion

		#region IPart Members

		/// <summary>
		/// Measures the height of this part and positions its link buttons
		/// </summary>
		/// <param name="Canvas">A graphics handle for the current window</param>
		/// <param name="Pos">The position for this part</param>
		/// <param name="Width">The width of this part</param>
		public int GetHeight(Graphics Canvas, int Pos, int Width) {
			// The layout, including the link control positions, is recomputed only when the width
			// differs from the last call.
			if(Width != LastWidth) {
				LastWidth = Width;

				MultiDraw Pointer = new MultiDraw(Pos, Width);

				Pointer.SkipString(Canvas, "[", StandardFonts.TextFont);
				if(LinkButton != null) {
					// The point returned by SkipSize, shifted 2 pixels right and down, becomes the
					// control's location.
					Point P = Pointer.SkipSize(LinkButton.GetSize(Canvas));
					P.Offset(2,2);
					LinkButton.Location = P;
				}
				Pointer.SkipString(Canvas, "]", StandardFonts.TextFont);
				
				Pointer.SkipString(Canvas, MyName + "(", StandardFonts.BoldFont);
			
				for(int i=0;i<Parameters.Count;i++) {
					if(i>0) {
						Pointer.SkipString(Canvas, " , ", StandardFonts.BoldFont);
					}

					string[] Param = (string[])Parameters[i];
					Pointer.SkipString(Canvas, "[", StandardFonts.TextFont);
					
					if(LinkButtons[i] != null) {
						// Parameter links are shifted 3 pixels right, where the return-type link
						// is shifted 2.
						Point P = Pointer.SkipSize(((PageLink)LinkButtons[i]).GetSize(Canvas));
						P.Offset(3,2);
						((PageLink)LinkButtons[i]).Location = P;
					}

					Pointer.SkipString(Canvas, "]", StandardFonts.TextFont);
					Pointer.SkipString(Canvas, Param[0], StandardFonts.BoldFont);
				}	
				Pointer.SkipString(Canvas, ")", StandardFonts.BoldFont);
				Pointer.NewLine();

				// For example, starting at Pos 100 with the pointer at 118 after NewLine gives a
				// signature height of 18.
				LastHeight = Pointer.Pos - Pos;
				// This is the absolute position where the description begins, and GetOver reads
				// it.
				TextPos = Pointer.Pos;

				if(MyDescription != null) {
					LastHeight += MyDescription.GetHeight(Canvas, Pointer.Pos, Width);
				}
			}

			return LastHeight;
		}

		public int GetPrintHeight(Graphics Canvas, int Pos, int Width) {
			if(Width != LastPrintWidth) {
				LastPrintWidth = Width;

				MultiDraw Pointer = new MultiDraw(Pos, Width);

				Pointer.SkipString(Canvas, "[", StandardFonts.TextFont);
				// Print layout measures the type names as bold text instead of using the link
				// controls' sizes.
				Pointer.SkipString(Canvas, MyType, StandardFonts.BoldFont);
				Pointer.SkipString(Canvas, "]", StandardFonts.TextFont);
				Pointer.SkipString(Canvas, MyName + "(", StandardFonts.BoldFont);

				for(int i=0;i<Parameters.Count;i++) {
					if(i>0) {
						Pointer.SkipString(Canvas, " , ", StandardFonts.BoldFont);
					}

					string[] Param = (string[])Parameters[i];
					Pointer.SkipString(Canvas, "[", StandardFonts.TextFont);
					Pointer.SkipString(Canvas, Param[1], StandardFonts.BoldFont);
					Pointer.SkipString(Canvas, "]", StandardFonts.TextFont);
					Pointer.SkipString(Canvas, Param[0], StandardFonts.BoldFont);
				}	
				Pointer.SkipString(Canvas, ")", StandardFonts.BoldFont);
				Pointer.NewLine();

				LastPrintHeight = Pointer.Pos - Pos;
				if(MyDescription != null) {
					LastPrintHeight += MyDescription.GetPrintHeight(Canvas, Pointer.Pos, Width);
				}
			}

			return LastPrintHeight;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print) {

			//Create a multidraw
			MultiDraw Pointer = new MultiDraw(Pos, Width);

			Pointer.DrawString(Canvas, "[", SystemBrushes.WindowText, StandardFonts.TextFont);
			if(!Print && LinkButton != null) {
				// On screen, the link control covers this gap, so only its space is skipped.
				Pointer.SkipSize(LinkButton.Size);
			} else {
				Pointer.DrawString(Canvas, MyType, Brushes.Blue, StandardFonts.BoldFont);
			}
			Pointer.DrawString(Canvas, "]", SystemBrushes.WindowText, StandardFonts.TextFont);
			Pointer.DrawString(Canvas, MyName + "(", SystemBrushes.WindowText, StandardFonts.BoldFont);
			
			for(int i=0;i<Parameters.Count;i++) {
				if(i>0) {
					Pointer.DrawString(Canvas, " , ", SystemBrushes.WindowText, StandardFonts.BoldFont);
				}

				string[] Param = (string[])Parameters[i];
				Pointer.DrawString(Canvas, "[", SystemBrushes.WindowText, StandardFonts.TextFont);
				
				if(!Print && LinkButtons[i] != null) {
					Pointer.SkipSize(((PageLink)LinkButtons[i]).Size);
				} else {
					// In print, or when there is no link, the parameter type is drawn as blue bold
					// text.
					Pointer.DrawString(Canvas, Param[1], Brushes.Blue, StandardFonts.BoldFont);
				}

				Pointer.DrawString(Canvas, "]", SystemBrushes.WindowText, StandardFonts.TextFont);
				Pointer.DrawString(Canvas, Param[0], SystemBrushes.WindowText, StandardFonts.BoldFont);
			}	
			Pointer.DrawString(Canvas, ")", SystemBrushes.WindowText, StandardFonts.BoldFont);

			Pointer.NewLine();
			// The description is rendered starting on the line below the signature.
			Pos = Pointer.Pos;

			if(MyDescription != null) {
				MyDescription.Render(Canvas, ClipRectangle, Pos, Width, Print);
			}
		}

		#endregion
	}
}

/*
 * Renders one event signature as [type]name([ptype]pname , ...), followed by an optional
 * description. A type with a typeurl attribute becomes a PageLink control added to the viewer, and
 * clicking it passes the url to LoadRelative. GetHeight measures the signature with MultiDraw and
 * also moves those controls to where their type text would stand; Render skips the same sizes so
 * the controls fill the gaps. In print no controls are used and every type is drawn as blue bold
 * text, so the print height is measured that way too.
 */
using System;
using System.Collections;  
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client;

namespace Teltevex.Help.Parts
{
	/// <summary>
	/// Summary description for Event controls all the parts of an event
	/// </summary>
	internal class Event : IPart, IDisposable
	{
		HelpViewer MyViewer;
		protected string MyName=null;
		protected string MyType=null;
		protected string MyTypeUrl=null;

		/// <summary>
		/// Parameters holds {name, type} pairs; LinkButtons runs beside it index for index, with
		/// null where a parameter has no typeurl.
		/// </summary>
		ArrayList Parameters=new ArrayList();
		ArrayList LinkButtons=new ArrayList();

		PageLink LinkButton=null;

		ArrayList Parts=new ArrayList();
		ComplexText MyDescription;

		int LastWidth=0;
		int LastHeight=0;

		int LastPrintWidth=0;
		int LastPrintHeight=0;

		/// <summary>
		/// Y where the description starts, set by GetHeight and used by GetOver for hit-testing.
		/// </summary>
		int TextPos=0;


		public Event(HelpViewer NewViewer,XmlNode NewPart)
		{
			MyViewer=NewViewer;

			MyName=NewPart.Attributes["name"].Value;
			MyType=NewPart.Attributes["type"].Value;
			// typeurl is optional; without it the type is drawn as plain text on screen as well.
			if (NewPart.Attributes["typeurl"]!=null)
			{
				MyTypeUrl=NewPart.Attributes["typeurl"].Value;

				LinkButton=new PageLink(MyType);
				LinkButton.Click+=new EventHandler(LinkButton_Click);
				NewViewer.Controls.Add(LinkButton);
			}

			for (XmlNode MyNode=NewPart.FirstChild;MyNode!=null;MyNode=MyNode.NextSibling)
			{
				if (MyNode.Name=="description")
				{
					MyDescription=new ComplexText(NewViewer,MyNode);
				}
				
				if (MyNode.Name=="parameter")
				{
					// Each parameter needs both "name" and "type" attributes, or this line throws.
					string []Param=new string[2]{MyNode.Attributes["name"].Value,MyNode.Attributes["type"].Value};
					Parameters.Add(Param);

					PageLink MyLinkButton=null;
					if (MyNode.Attributes["typeurl"]!=null)
					{
						MyLinkButton=new PageLink(MyNode.Attributes["type"].Value);
						// The url is kept in the control's Name so the one shared handler LB_Click
						// can read it back from the sender.
						MyLinkButton.Name=MyNode.Attributes["typeurl"].Value;
						MyLinkButton.Click+=new EventHandler(LB_Click);
						NewViewer.Controls.Add(MyLinkButton);
					}
					// A null is added for parameters without a link so LinkButtons stays aligned
					// with Parameters.
					LinkButtons.Add(MyLinkButton);
				}
			}

		
		}

		private void LB_Click(object Sender,EventArgs e)
		{
			MyViewer.LoadRelative(((PageLink)Sender).Name);
		}

		private void LinkButton_Click(object sender, System.EventArgs e)
		{
			MyViewer.LoadRelative(MyTypeUrl);
		}




		#region IPart Members

		/// <summary>
		/// Points on the signature line return the event itself; points at or below TextPos are
		/// passed to the description.
		/// </summary>
		public IPart GetOver(Graphics Canvas,int Y,int Pos)
		{
			if (MyDescription==null)
				return this;

			if (Y<TextPos)
				return this;

			return MyDescription.GetOver(Canvas,Y,TextPos);
		}




		public void Dispose()
		{
		}

		public int GetHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastWidth)
			{
				LastWidth=Width;

				// SkipString and SkipSize advance the MultiDraw cursor without drawing, so the
				// same sequence as Render yields the same height and positions.
				MultiDraw MyDraw=new MultiDraw(Pos,Width);

				MyDraw.SkipString(Canvas,"[",StandardFonts.TextFont);
				if (LinkButton!=null)
				{
					// The point returned for the skipped box, nudged by (2,2), becomes the
					// control's location; controls are placed here and nowhere else.
					Point Loc=MyDraw.SkipSize(LinkButton.GetSize(Canvas));
					Loc.Offset(2,2);
					LinkButton.Location=Loc;
				}
				else
					MyDraw.SkipString(Canvas,MyType,StandardFonts.BoldFont);
				MyDraw.SkipString(Canvas,"]",StandardFonts.TextFont);

				MyDraw.SkipString(Canvas,MyName+"(",StandardFonts.BoldFont);
				for (int i=0;i<Parameters.Count;i++)
				{
					if (i>0)
						MyDraw.SkipString(Canvas," , ",StandardFonts.BoldFont);

					string[] Param=(string[])Parameters[i];

					MyDraw.SkipString(Canvas,"[",StandardFonts.TextFont);
					// The bounds check guards the lookup in LinkButtons before the index is used.
					if ((i<LinkButtons.Count)&&(LinkButtons[i]!=null))
					{
						Point Loc=MyDraw.SkipSize(((PageLink)LinkButtons[i]).GetSize(Canvas));
						Loc.Offset(3,2);
						((PageLink)LinkButtons[i]).Location=Loc;
					}
					else
						MyDraw.SkipString(Canvas,Param[1],StandardFonts.BoldFont);
					MyDraw.SkipString(Canvas,"]",StandardFonts.TextFont);
					MyDraw.SkipString(Canvas,Param[0],StandardFonts.BoldFont);
				}
				MyDraw.SkipString(Canvas,")",StandardFonts.BoldFont);
				// Ending the line moves the cursor below the signature; the height so far is the
				// distance travelled from Pos.
				MyDraw.NewLine();
				LastHeight=MyDraw.Pos-Pos;
				TextPos=MyDraw.Pos;

				if (MyDescription!=null)
					LastHeight=LastHeight+MyDescription.GetHeight(Canvas,MyDraw.Pos,Width);
			}

			return LastHeight;
		}

		/// <summary>
		/// Same sequence as GetHeight but always measuring type names as text, matching Render with
		/// Print set.
		/// </summary>
		public int GetPrintHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastPrintWidth)
			{
				LastPrintWidth=Width;

				MultiDraw MyDraw=new MultiDraw(Pos,Width);

				MyDraw.SkipString(Canvas,"[",StandardFonts.TextFont);
				MyDraw.SkipString(Canvas,MyType,StandardFonts.BoldFont);
				MyDraw.SkipString(Canvas,"]",StandardFonts.TextFont);

				MyDraw.SkipString(Canvas,MyName+"(",StandardFonts.BoldFont);
				for (int i=0;i<Parameters.Count;i++)
				{
					if (i>0)
						MyDraw.SkipString(Canvas," , ",StandardFonts.BoldFont);

					string[] Param=(string[])Parameters[i];


					MyDraw.SkipString(Canvas,"[",StandardFonts.TextFont);
					MyDraw.SkipString(Canvas,Param[1],StandardFonts.BoldFont);
					MyDraw.SkipString(Canvas,"]",StandardFonts.TextFont);
					MyDraw.SkipString(Canvas,Param[0],StandardFonts.BoldFont);
				}
				MyDraw.SkipString(Canvas,")",StandardFonts.BoldFont);
				MyDraw.NewLine();
				LastPrintHeight=MyDraw.Pos-Pos;

				if (MyDescription!=null)
					LastPrintHeight=LastPrintHeight+MyDescription.GetPrintHeight(Canvas,MyDraw.Pos,Width);
			}

			return LastPrintHeight;
		}
		
		public void Render(Graphics Canvas,Rectangle ClipRectangle,int Pos,int Width,bool Print)
		{
			MultiDraw MyDraw=new MultiDraw(Pos,Width);

			MyDraw.DrawString(Canvas,"[",SystemBrushes.WindowText,StandardFonts.TextFont);
			// On screen, a link control covers the type, so only its size is skipped; when
			// printing, or with no link, the type is drawn in blue.
			if ((!Print)&&(LinkButton!=null))
				MyDraw.SkipSize(LinkButton.Size);
			else
				MyDraw.DrawString(Canvas,MyType,Brushes.Blue,StandardFonts.BoldFont);
			MyDraw.DrawString(Canvas,"]",SystemBrushes.WindowText,StandardFonts.TextFont);

			MyDraw.DrawString(Canvas,MyName+"(",SystemBrushes.WindowText,StandardFonts.BoldFont);
			for (int i=0;i<Parameters.Count;i++)
			{
				if (i>0)
					MyDraw.DrawString(Canvas," , ",SystemBrushes.WindowText,StandardFonts.BoldFont);

				string[] Param=(string[])Parameters[i];


				MyDraw.DrawString(Canvas,"[",SystemBrushes.WindowText,StandardFonts.TextFont);
				if ((!Print)&&(i<LinkButtons.Count)&&(LinkButtons[i]!=null))
					MyDraw.SkipSize(((PageLink)LinkButtons[i]).Size);
				else
					MyDraw.DrawString(Canvas,Param[1],Brushes.Blue,StandardFonts.BoldFont);
				MyDraw.DrawString(Canvas,"]",SystemBrushes.WindowText,StandardFonts.TextFont);
				MyDraw.DrawString(Canvas,Param[0],SystemBrushes.WindowText,StandardFonts.BoldFont);
			}
			MyDraw.DrawString(Canvas,")",SystemBrushes.WindowText,StandardFonts.BoldFont);

			MyDraw.NewLine();
			// Pos moves below the signature so the description starts on the next line.
			Pos=MyDraw.Pos;

			if (MyDescription!=null)
				MyDescription.Render(Canvas,ClipRectangle,Pos,Width,Print);
		}



		#endregion
	}
}

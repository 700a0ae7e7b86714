/*
 * Shows a link to another help page as a PageLink control in the viewer, labelled with the
 * element's trimmed inner text; a click passes the url attribute to LoadRelative. It paints
 * nothing itself and takes no height when printed.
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
	/// Summary description for Page.
	/// </summary>
	internal class Page : IPart, IDisposable
	{
		PageLink LinkButton;
		HelpViewer MyViewer;
		protected string MyText=null;
		protected string MyUrl=null;

		int LastWidth=0;
		int LastHeight=0;

		int BorderWidth=10;

		public Page(HelpViewer NewViewer,XmlNode NewPart)
		{
			MyViewer=NewViewer;

			MyUrl=NewPart.Attributes["url"].Value;
			MyText=NewPart.InnerText.Trim();

			LinkButton=new PageLink(MyText);
			LinkButton.Click+=new EventHandler(LinkButton_Click);
			NewViewer.Controls.Add(LinkButton);
		}

		private void LinkButton_Click(object sender, System.EventArgs e)
		{
			MyViewer.LoadRelative(MyUrl);
		}

		#region IPart Members

		public IPart GetOver(Graphics Canvas,int Y,int Pos)
		{
			return this;
		}

		public void Dispose()
		{
			// The link control is owned by this part and disposed with it.
			LinkButton.Dispose();
		}

		/// <summary>
		/// On a width change the control moves to (10, Pos) and the row height becomes the
		/// control's measured height plus 5; otherwise the cached height is returned.
		/// </summary>
		public int GetHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastWidth)
			{
				Size MySize=LinkButton.GetSize(Canvas);
				LinkButton.Location=new Point(BorderWidth,Pos);
				
				LastWidth=Width;
				LastHeight=MySize.Height+5;
			}

			return LastHeight;
		}

		public int GetPrintHeight(Graphics Canvas,int Pos,int Width)
		{
			return 0;
		}
		
		public void Render(Graphics Canvas,Rectangle ClipRectangle,int Pos,int Width,bool Print)
		{
		}

		#endregion
	}
}

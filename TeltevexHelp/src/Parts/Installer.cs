/*
 * Puts an InstallButton, labelled with the name attribute, into the viewer and reserves a 24-pixel
 * row for it on screen; it paints nothing itself and takes no height when printed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Help;

namespace Teltevex.Help.Parts
{
	/// <summary>
	/// Summary description for Installer.
	/// </summary>
	internal class Installer : IPart, IDisposable
	{

		InstallButton LinkButton;
		HelpViewer MyViewer;
		protected string MyName=null;
		int BorderWidth=10;

		int LastWidth=0;


		public Installer(HelpViewer NewViewer,XmlNode NewPart)
		{
			// A missing attribute or a failed construction is written to the console and leaves
			// LinkButton null, which GetHeight and Dispose check.
			try
			{
			MyViewer=NewViewer;

			MyName=NewPart.Attributes["name"].Value;

			LinkButton=new InstallButton(MyName);
			NewViewer.Controls.Add(LinkButton);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		#region IPart Members

		public IPart GetOver(Graphics Canvas,int Y,int Pos)
		{
			return this;
		}

		public void Dispose()
		{
			if (LinkButton!=null)
				LinkButton.Dispose();
		}

		public int GetHeight(Graphics Canvas,int Pos,int Width)
		{
			// The button moves to (10, Pos) only when the width changes.
			if (LastWidth!=Width && LinkButton!=null)
			{
				LinkButton.Location=new Point(BorderWidth,Pos);
				LastWidth=Width;
			}

			return 24;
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

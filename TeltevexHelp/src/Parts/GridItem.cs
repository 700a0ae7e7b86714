using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client.GUI;
using Teltevex.Client;

namespace Teltevex.Help.Parts
{
	/// <summary>
	/// Summary description for GridItem.
	/// </summary>
	internal class GridItem : IPart, IDisposable
	{
		protected string MyText=null;
		protected string MyTitle=null;
		Bitmap MyImage=null;

		int LastWidth=0;
		int LastHeight=0;

		int LastPrintWidth=0;
		int LastPrintHeight=0;





		public GridItem(HelpViewer MyViewer,XmlNode NewPart)
		{
			MyText=NewPart.InnerText.Trim();
			
			if (NewPart.Attributes["title"]!=null)
				MyTitle=NewPart.Attributes["title"].Value;

			try 
			{
				MyImage=new Bitmap((MyViewer.BaseUrl + @"\Images\" + NewPart.Attributes["image"].Value).Replace('\\', '/'));
			}
			catch
			{
				MyImage=null;
			}


		}

		#region IPart Members

		public void Dispose()
		{
			if (MyImage!=null)
				MyImage.Dispose();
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

				int ImageWidth=0;
				int ImageHeight=0;
				if (MyImage!=null)
				{
					float Zoom=1.0f;
					int MaxWidth=(int)(Width*0.35f);

					if (MyImage.Width>MaxWidth)
						Zoom=(float)MaxWidth/MyImage.Width;

					ImageWidth=(int)(MyImage.Width*Zoom)+10;
					ImageHeight=(int)(MyImage.Height*Zoom)+10;
				}

				SizeF TitleSize=Canvas.MeasureString(MyTitle,Art.TitleFont,Width-ImageWidth,Art.SFormat);
				SizeF TextSize=Canvas.MeasureString(MyText,Art.StandardFont,Width-ImageWidth,Art.SFormat);
				LastHeight=Math.Max((int)(TitleSize.Height+TextSize.Height+20f),ImageHeight);
			}

			return LastHeight;
		}

		public int GetPrintHeight(Graphics Canvas,int Pos,int Width)
		{
			if (Width!=LastPrintWidth)
			{
				LastPrintWidth=Width;

				int ImageWidth=0;
				int ImageHeight=0;
				if (MyImage!=null)
				{
					float Zoom=1.0f;
					int MaxWidth=(int)(Width*0.35f);

					if (MyImage.Width>MaxWidth)
						Zoom=(float)MaxWidth/MyImage.Width;

					ImageWidth=(int)(MyImage.Width*Zoom)+10;
					ImageHeight=(int)(MyImage.Height*Zoom)+10;
				}

				SizeF TitleSize=Canvas.MeasureString(MyTitle,Art.TitleFont,Width-ImageWidth,Art.SFormat);
				SizeF TextSize=Canvas.MeasureString(MyText,Art.StandardFont,Width-ImageWidth,Art.SFormat);
				LastPrintHeight=Math.Max((int)(TitleSize.Height+TextSize.Height+15f),ImageHeight);
			}

			return LastPrintHeight;
		}
		
		public void Render(Graphics Canvas,Rectangle ClipRectangle,int Pos,int Width,bool Print)
		{
			//setup some values we will need later
			int ImageWidth=0;
			SizeF TitleSize=new SizeF(100,100);
			
			//if we have an image then display it.
			if (MyImage!=null)
			{
				// we need to scale the image to fit in a reasonable area
				float Zoom=1.0f;
				int MaxWidth=(int)(Width*0.35f);
				if (MyImage.Width>MaxWidth)
					Zoom=(float)MaxWidth/MyImage.Width;

				// then draw it :)
				Canvas.DrawImage(MyImage,0,Pos,(int)(MyImage.Width*Zoom),(int)(MyImage.Height*Zoom));

				// finaly we need to lock out the area under the image.
				ImageWidth=(int)(MyImage.Width*Zoom)+10;
			}

			// get the height of the title, so we know where to draw the text
			TitleSize=Canvas.MeasureString(MyTitle,Art.TitleFont,Width-ImageWidth,Art.SFormat);

			// draw the title
			Canvas.DrawString(MyTitle,Art.TitleFont,SystemBrushes.WindowText,new Rectangle(ImageWidth,Pos,Width-ImageWidth,500),Art.SFormat);

			// and draw the text underneath it
			Canvas.DrawString(MyText,Art.StandardFont,SystemBrushes.WindowText,new Rectangle(ImageWidth,Pos+(int)TitleSize.Height+5,Width-ImageWidth,500),Art.SFormat);
		}

		#endregion
	}
}

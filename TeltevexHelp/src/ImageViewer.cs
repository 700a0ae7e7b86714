using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Help
{
	/// <summary>
	/// Summary description for ImageViewer.
	/// </summary>
	internal class ImageViewer : Form
	{
		Bitmap MyImage;
		public ImageViewer(Bitmap NewImage)
		{
			MyImage=NewImage;

			// the window is pretty abusive, but we are sort of evil to the GUI, we dont even bother with windows messages much.
			this.FormBorderStyle=FormBorderStyle.None;
			this.WindowState=FormWindowState.Maximized;
			this.Cursor=Cursors.Hand;

			this.ShowInTaskbar=false;

			this.BackColor=Color.White;

			this.Text="Teltevex Help Image";
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Close();

			base.OnMouseDown (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			float Zoom=1.0f;

			if (MyImage.Width>this.Width)
				Zoom=(float)this.Width/MyImage.Width;
			
			if (MyImage.Height*Zoom>this.Height)
				Zoom=(float)this.Height/MyImage.Height;

			e.Graphics.DrawImage(MyImage,(this.Width-MyImage.Width*Zoom)/2,(this.Height-MyImage.Height*Zoom)/2,MyImage.Width*Zoom,MyImage.Height*Zoom);
			
			base.OnPaint (e);
		}
	}
}

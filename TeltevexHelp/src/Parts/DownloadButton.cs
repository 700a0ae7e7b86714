/*
 * A fixed-size control that shows its name in bold blue with a download image right after it, and
 * a tooltip reading "Download " plus the name. The image is loaded once from an embedded resource
 * and shared by every instance. Dispose releases only the per-instance tooltip and brush.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Teltevex.Help.Parts;

internal class DownloadButton : Control
{
	private static Bitmap MyDownloadImage = null;

	private ToolTip TT;

	private Brush Blue = new SolidBrush(Color.FromArgb(2, 92, 122));

	public DownloadButton(string NewName)
	{
		this.Name = NewName;
		if(MyDownloadImage == null) { MyDownloadImage = new Bitmap(typeof(DownloadButton), "DownloadButtonImage.png"); }
		this.Size = new Size(500, 20);

		this.Cursor = Cursors.Hand;
		TT = new ToolTip();
		TT.SetToolTip(this, "Download " + this.Name);
	}

	protected override void Dispose(bool disposing)
	{
		if(disposing)
		{
			TT.Dispose();
			Blue.Dispose();
		}
		base.Dispose(disposing);
	}

	protected override void OnPaint(PaintEventArgs e)
	{
		// The measured width of the name places the image right after the text.
		Size MySize = e.Graphics.MeasureString(Name, StandardFonts.BoldFont).ToSize();
		e.Graphics.DrawString(Name, StandardFonts.BoldFont, Blue, 0, 0, Teltevex.Client.GUI.Art.SFormat);
		e.Graphics.DrawImage(MyDownloadImage, MySize.Width, 0, MyDownloadImage.Width, MyDownloadImage.Height);
	}
}

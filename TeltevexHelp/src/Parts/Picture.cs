/*
 * Lays out and draws an image from the viewer's Images folder, with an optional caption above it.
 * Optional rich text flows beside a right-aligned image or below it. The constructor reads the
 * attributes and loads the bitmap; a missing or unreadable file becomes an error line drawn in red
 * instead. The height passes choose the scale and store it in Zoom or PrintZoom, and Render reuses
 * it, so a height pass for the same target must run before rendering. A shared zoom marker is
 * drawn over centred images shown reduced.
 */
using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Windows.Forms;

using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;

namespace Teltevex.Help.Parts
{
	internal class Picture : IPart, IDisposable
	{
		private Bitmap MyImage = null;
		private string MyName = null;
		private string MyError = null;
		private string MyAlign = "center";
		private int LastWidth = 0;
		private int LastHeight = 0;
		private int LastPrintWidth = 0;
		private int LastPrintHeight = 0;
		private int BorderWidth = 10;
		private int ZoomPercent = 100;
		/// <summary>
		/// Screen Y where the text begins, set by GetHeight and used by GetOver for hit testing.
		/// </summary>
		private int TextPos = 0;
		private float Zoom = 1;
		private float PrintZoom = 1;
		/// <summary>
		/// Fraction of the page width an image may take: half by default, the whole width when fill
		/// is true.
		/// </summary>
		private float Max = 0.5f;
		private bool MyBorder = false;
		private bool MyFill = false;
		private ComplexText MyText = null;

        /// <summary>
        /// Loaded by the first Picture built and shared by all later ones; Dispose does not release
        /// it.
        /// </summary>
        static private Bitmap MyZoomImage = null;

        public Picture(HelpViewer NewViewer, XmlNode NewPart)
		{
			// load zoom if needed
			if (MyZoomImage == null)
				MyZoomImage = new Bitmap(typeof(Picture), "Zoom.png");

			// name
			if (NewPart.Attributes["name"] != null)
				MyName = NewPart.Attributes["name"].Value;

			// align
			if (NewPart.Attributes["align"] != null)
				MyAlign = NewPart.Attributes["align"].Value;

			// border
			if (NewPart.Attributes["border"] != null)
				MyBorder = string.Compare(NewPart.Attributes["border"].Value, "true", true) == 0;

			// fill
			if (NewPart.Attributes["fill"] != null)
			{
				// fill="false" leaves Max at 0.5.
				MyFill = string.Compare(NewPart.Attributes["fill"].Value, "true", true) == 0;
				if (MyFill)
					Max = 1;
			}

			// zoom
			if (NewPart.Attributes["zoom"] != null)
				ZoomPercent = Convert.ToInt32(NewPart.Attributes["zoom"].Value);

			// url
			try
			{
				// Existence is checked on the backslash path and the bitmap is loaded from the
				// same path with forward slashes. A load failure lands in the catch with the
				// exception message appended.
				if (File.Exists(NewViewer.BaseUrl + @"\Images\" + NewPart.Attributes["url"].Value))
					MyImage = new Bitmap((NewViewer.BaseUrl + @"\Images\" + NewPart.Attributes["url"].Value).Replace('\\', '/'));
				else
					MyError = "The image could not be found.";
			}
			catch (Exception e)
			{
				MyImage = null;
				MyError = "The image could not be displayed. " + e.Message;
			}

			// child
			if (NewPart.HasChildNodes)
			{
				// The text part is built from the whole image node, so the node's children become
				// the body text.
				MyText = new ComplexText(NewViewer, NewPart);
			}
		}

		public Bitmap Image
		{
			get { return MyImage; }
		}

		public void Dispose()
		{
			if (MyImage != null)
				MyImage.Dispose();
		}

		public IPart GetOver(Graphics Canvas, int Y, int Pos)
		{
			if (MyText == null)
				return this;
			else if (Y < TextPos)
				return this;

			// Points above TextPos hit the picture; from TextPos down, the text resolves which
			// part lies under the point.
			return MyText.GetOver(Canvas, Y, TextPos);
		}

		public int GetHeight(Graphics Canvas, int Pos, int Width)
		{
			// if changed
			if (Width != LastWidth)
			{
				// record
				LastWidth = Width;

				// calculate
				LastHeight = 0;

				// name
				if (!string.IsNullOrEmpty(MyName))
				{
					// name size
					Size MyNameSize = Art.MeasureDisplayStringSize(Canvas, MyName, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4);
					LastHeight += MyNameSize.Height + 2;
				}
				// MyP is the absolute Y just under the caption, where text beside the image
				// starts.
				int MyP = Pos + LastHeight;

				// image
				if (MyImage == null)
				{
					// With no image the height is 10 pixels of spacing plus the error text,
					// measured 24 pixels narrower to leave room for the icon. The body text then
					// follows at full width.
					LastHeight += 10;

					// alert size
					Size MyErrorSize = Art.MeasureDisplayStringSize(Canvas, MyError, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4 - 24);
					LastHeight += MyErrorSize.Height + 2;

					Pos += LastHeight;

					// text
					if (MyText != null)
					{
						TextPos = Pos;
						LastHeight += MyText.GetHeight(Canvas, Pos, Width);
					}
				}
				else
				{
					Zoom = ZoomPercent / 100f;

					// check fits on page
					if (MyImage.Width * Zoom > Width * Max - BorderWidth - BorderWidth)
						Zoom = ((Width * Max - BorderWidth - BorderWidth) / MyImage.Width); // lose the zoom level

					int MyImageHeight = 10 + (int)(MyImage.Height * Zoom);
					// Room left beside the image; in the example 600 - 10 - 280 = 310.
					int MyWidth = Width - 10 - (int)(MyImage.Width * Zoom);
					// Text sits beside the image only when align is exactly "right" and more than
					// 100 pixels remain. Any other align value, or a narrow page, puts the text
					// below the image at full width.
					if (MyWidth > 100 && MyAlign == "right")
					{
						// text
						if (MyText != null)
						{
							TextPos = MyP;
							// The row is as tall as the taller of two heights: the image plus 10,
							// and the text wrapped to the remaining width.
							LastHeight += Math.Max(MyImageHeight, MyText.GetHeight(Canvas, MyP, MyWidth));
						}
						else
						{
							LastHeight += MyImageHeight;
						}
					}
					else
					{
						// middle
						MyWidth = Width;
						LastHeight += MyImageHeight;
						MyP = Pos + LastHeight; // just in case...

						// text
						if (MyText != null)
						{
							TextPos = MyP;
							LastHeight += MyText.GetHeight(Canvas, MyP, MyWidth);
						}
					}
				}
			}

			// return
			return LastHeight;
		}

		/// <summary>
		/// Mirrors GetHeight with its own cache and PrintZoom. It leaves TextPos alone, so hit
		/// testing keeps the screen layout.
		/// </summary>
		public int GetPrintHeight(Graphics Canvas, int Pos, int Width)
		{
			// if changed
			if (Width != LastPrintWidth)
			{
				// record
				LastPrintWidth = Width;

				// calculate
				LastPrintHeight = 0;

				// name
				if (!string.IsNullOrEmpty(MyName))
				{
					// name size
					Size MyNameSize = Art.MeasureDisplayStringSize(Canvas, MyName, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4);
					LastPrintHeight += MyNameSize.Height + 2;
				}
				int MyP = Pos + LastPrintHeight;

				// image
				if (MyImage == null)
				{
					LastPrintHeight += 10;

					// alert size
					Size MyErrorSize = Art.MeasureDisplayStringSize(Canvas, MyError, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4 - 24);
					LastPrintHeight += MyErrorSize.Height + 2;

					Pos += LastPrintHeight;

					// text
					if (MyText != null)
						LastPrintHeight += MyText.GetPrintHeight(Canvas, Pos, Width);
				}
				else
				{
					PrintZoom = ZoomPercent / 100f;

					// check fits on page
					if (MyImage.Width * PrintZoom > Width * Max - BorderWidth - BorderWidth)
						PrintZoom = ((Width * Max - BorderWidth - BorderWidth) / MyImage.Width); // lose the zoom level

					int MyImageHeight = 10 + (int)(MyImage.Height * PrintZoom);
					int MyWidth = Width - 10 - (int)(MyImage.Width * PrintZoom);
					if (MyWidth > 100 && MyAlign == "right")
					{
						// text
						if (MyText != null)
							LastPrintHeight += Math.Max(MyImageHeight, MyText.GetPrintHeight(Canvas, MyP, MyWidth));
						else
							LastPrintHeight += MyImageHeight;
					}
					else
					{
						// middle
						MyWidth = Width;
						LastPrintHeight += MyImageHeight;
						MyP = Pos + LastPrintHeight; // just in case...

						// text
						if (MyText != null)
							LastPrintHeight += MyText.GetPrintHeight(Canvas, MyP, MyWidth);
					}
				}
			}

			// return
			return LastPrintHeight;
		}

		public void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print)
		{
			// the zoom its height pass found: the sheet's or the screen's
			float Zoom = Print ? PrintZoom : this.Zoom;

			// name
			if (!string.IsNullOrEmpty(MyName))
			{
				Size MyNameSize = Art.MeasureDisplayStringSize(Canvas, MyName, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4);
				Canvas.DrawString(MyName,
					StandardFonts.BoldFont,
					SystemBrushes.WindowText,
					new RectangleF(BorderWidth + 2 + (Width - BorderWidth - BorderWidth - 4 - MyNameSize.Width) / 2, Pos, Width - BorderWidth - BorderWidth - 4, MyNameSize.Height + 20),
					Art.SFormat);
				// The caption is centred inside the borders and moves Pos down by the same height
				// + 2 that the height passes counted.
				Pos += MyNameSize.Height + 2;
			}

			// image
			if (MyImage == null)
			{
				// Matches the height pass: the icon at the left border, the message 24 pixels to
				// its right, then 10 + message height + 2 before the body text.
				Canvas.DrawImage(Icons.Get(Tico.Element), BorderWidth, Pos);

				// alert size
				Size MyErrorSize = Art.MeasureDisplayStringSize(Canvas, MyError, StandardFonts.BoldFont, Width - BorderWidth - BorderWidth - 4 - 24);
				Canvas.DrawString(MyError,
					StandardFonts.BoldFont,
					Brushes.Red,
					new RectangleF(BorderWidth + 2 + 24, Pos + 4 - 1, Width - BorderWidth - BorderWidth - 4 - 24, MyErrorSize.Height + 20),
					Art.SFormat);

				Pos += 10 + MyErrorSize.Height + 2;
			}
			else
			{
				if (MyAlign == "right")
				{
					// A right-aligned image sits flush against the right border, starting at Width
					// - 10 - scaled width.
					Canvas.DrawImage(MyImage, Width - BorderWidth - MyImage.Width * Zoom, Pos, MyImage.Width * Zoom, MyImage.Height * Zoom);

					if (MyBorder)
						Canvas.DrawRectangle(SystemPens.ControlDark, Width - BorderWidth - MyImage.Width * Zoom - 1, Pos - 1, MyImage.Width * Zoom + 2, MyImage.Height * Zoom + 2);
				}
				else
				{
					// The left edge is the border plus half the spare width; in the earlier
					// example 10 + (600 - 20 - 280) / 2 = 160.
					RectangleF MyR = new RectangleF(BorderWidth + (Width - BorderWidth - BorderWidth - MyImage.Width * Zoom) / 2, Pos, MyImage.Width * Zoom, MyImage.Height * Zoom);

					Canvas.DrawImage(MyImage, MyR);

					if (MyBorder)
						Canvas.DrawRectangle(SystemPens.ControlDark, MyR.Left - 1, MyR.Top - 1, MyR.Width + 2, MyR.Height + 2);

					// zoomable?
					if (CanZoom)
						Canvas.DrawImage(MyZoomImage, MyR.Right - 10 - MyZoomImage.Width, MyR.Bottom - 10 - MyZoomImage.Height, MyZoomImage.Width, MyZoomImage.Height);
				}

				// vars
				int MyImageHeight = 10 + (int)(MyImage.Height * Zoom);
				int MyWidth = Width - 10 - (int)(MyImage.Width * Zoom);

				// stops width if image is beside the text
				if (MyWidth > 100 && MyAlign == "right")
				{
				}
				else
				{
					MyWidth = Width;
					Pos += MyImageHeight;
				}

				// set new widths
				Width = MyWidth;
			}

			// text
			if (MyText != null)
				MyText.Render(Canvas, ClipRectangle, Pos, Width, Print);
		}

		public bool CanZoom
		{
			// True only for an image that is not right-aligned and whose screen scale came out
			// below 1, so it is drawn smaller than its pixel size.
			get { return MyAlign != "right" && Zoom < 1; }
		}
	}
}

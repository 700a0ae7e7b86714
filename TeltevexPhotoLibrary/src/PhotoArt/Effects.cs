/*
 * Builds new bitmaps from a source photo: crops and resizes, colour filters, painted and mosaic
 * renderings, a framed copy, a text overlay and red-eye correction. The filters that walk raw
 * pixels (PopSection, Contrast, Sepia, GreyScale, Bright, Texture and the last pass of Cartoon)
 * lock both bitmaps as 24bpp RGB and throw ArgumentException for any other input format. The
 * painted effects draw ellipses and polygons through Graphics, using colours sampled with
 * GetPixel. Cartoon chains Correlation.Blur, Bright and Contrast, while PopArt and AddFrame call
 * Shrink first. Apart from Shrink, which may hand back its input, every method returns a new
 * bitmap and disposes only intermediates it created, never the caller's input.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library.PhotoArt
{
	public class Effects
	{
		/// <summary>
		/// One generator shared by Paint, Pastel, Mosaic and Texture, so their output differs from
		/// call to call. It is seeded with the current second (0–59), so only 60 starting sequences
		/// are possible.
		/// </summary>
		private static Random MyRandom = new Random(System.DateTime.Now.Second);

		/// <summary>
		/// Loaded once from manifest resources found through the namespace of Effects, when the
		/// class is first used; a missing resource makes the type initializer fail. No method in
		/// this class reads these bitmaps.
		/// </summary>
		public static Bitmap DuckBW = new Bitmap(typeof(Effects), "DuckBW.png");
		public static Bitmap DuckSepia = new Bitmap(typeof(Effects), "DuckSepia.png");
		public static Bitmap DuckPaint = new Bitmap(typeof(Effects), "DuckPaint.png");
		public static Bitmap DuckCartoon = new Bitmap(typeof(Effects), "DuckCartoon.png");
		public static Bitmap DuckMosaic = new Bitmap(typeof(Effects), "DuckMosaic.png");
		public static Bitmap DuckCanvas = new Bitmap(typeof(Effects), "DuckCanvas.png");
		public static Bitmap DuckPop = new Bitmap(typeof(Effects), "DuckPop.png");
		public static Bitmap DuckPastel = new Bitmap(typeof(Effects), "DuckPastel.png");

		/// <summary>
		/// Removes the strip between row Y and the nearer horizontal edge. For a 400-row image, Y =
		/// 100 keeps rows 100–399 in a 300-row bitmap, and Y = 300 keeps rows 0–299. The source is
		/// drawn at full size, so only rows that fall inside the new bitmap survive.
		/// </summary>
		public static Bitmap CutHorizontal(Bitmap Img, int Y)
		{
			// At exactly half the height Cut is false, so the bottom part is dropped.
			bool Cut = Y < Img.Height / 2;

			Bitmap I = null;
			if (Cut)
				I = new Bitmap(Img.Width, Img.Height - Y, PixelFormat.Format24bppRgb);
			else
				I = new Bitmap(Img.Width, Y, PixelFormat.Format24bppRgb);

			Graphics G = Graphics.FromImage(I);

			// Drawing at a negative Y pushes the rows above Y off the top of the new bitmap.
			if (Cut)
				G.DrawImage(Img, 0, -Y, Img.Width, Img.Height);
			else
				G.DrawImage(Img, 0, 0, Img.Width, Img.Height);

			G.Dispose();

			Native.FlushMemory();

			return I;
		}

		/// <summary>
		/// Column counterpart of CutHorizontal. An X below half the width drops the columns left of
		/// X; otherwise the columns from X rightward are dropped. For a 600-wide image, X = 150
		/// gives a 450-wide result holding columns 150–599.
		/// </summary>
		public static Bitmap CutVertical(Bitmap Img, int X)
		{
			bool Cut = X < Img.Width / 2;

			Bitmap I = null;
			if (Cut)
				I = new Bitmap(Img.Width - X, Img.Height, PixelFormat.Format24bppRgb);
			else
				I = new Bitmap(X, Img.Height, PixelFormat.Format24bppRgb);

			Graphics G = Graphics.FromImage(I);

			if (Cut)
				G.DrawImage(Img, -X, 0, Img.Width, Img.Height);
			else
				G.DrawImage(Img, 0, 0, Img.Width, Img.Height);

			G.Dispose();

			Native.FlushMemory();

			return I;
		}

		/// <summary>
		/// Crops the centre of the image to the template's aspect ratio, turned to match the
		/// photo's orientation. Example: a 3000×2000 photo (R1 = 1.5) with Ratio 0.8 flips the
		/// ratio to 1.25. Since 1.5 &gt; 1.25, the width becomes 2000 × 1.25 = 2500, and the
		/// 2500×2000 result loses 250 columns on each side.
		/// </summary>
		public static Bitmap CutToTemplate(Bitmap Img, Template Temp)
		{
			Rectangle R = new Rectangle(0, 0, Img.Width, Img.Height);
			float R1 = (float)Img.Width / (float)Img.Height;
			double R2 = Temp.Ratio;

			// Flips the template ratio when one is landscape and the other portrait. A square
			// photo (R1 = 1) or a square template never flips.
			if (R1 > 1 && R2 < 1 || R1 < 1 && R2 > 1)
				R2 = 1d / R2;

			// A wider photo keeps its full height and narrows; otherwise it keeps its full width
			// and its height shrinks to Width / R2.
			if (R1 > R2)
			{
				int W = (int)(Img.Height * R2);

				R = new Rectangle(R.Left + (R.Width - W) / 2,
					R.Top, W, R.Height);
			}
			else
			{
				int H = (int)(Img.Width / R2);

				R = new Rectangle(R.Left,
					R.Top + (R.Height - H) / 2, R.Width, H);
			}

			Bitmap I = null;
			
			// Only the size of R is used. The centring comes from drawing the source at a negative
			// offset of half the excess, not from R's position.
			I = new Bitmap(R.Width, R.Height, PixelFormat.Format24bppRgb);

			Graphics G = Graphics.FromImage(I);

			G.DrawImage(Img, (R.Width - Img.Width) / 2,
				(R.Height - Img.Height) / 2,
				Img.Width, Img.Height);
			
			G.Dispose();

			Native.FlushMemory();

			return I;
		}

		/// <summary>
		/// Uses the limit returned by PrinterSettings.GetMaxResolution.
		/// </summary>
		public static Bitmap Shrink(Bitmap Img)
		{
			return Shrink(Img, PrinterSettings.GetMaxResolution());
		}

		/// <summary>
		/// Scales down so neither side exceeds Max, keeping the aspect ratio. Images already within
		/// Max come back as the same instance, and callers test this by reference to know whether
		/// they own the result. With Max 2000, 4000×3000 gets ratio 0.5 and becomes 2000×1500. For
		/// 3000×5000 the width gives 0.667, but the height would still be 3333, so the ratio
		/// becomes 0.4 and the result is 1200×2000.
		/// </summary>
		public static Bitmap Shrink(Bitmap Img, int Max)
		{
			float Ratio = 1;
			if (Img.Width > Max)
				Ratio = (float)Max / (float)Img.Width;
			// The height test uses the ratio from the width test, so the stricter of the two
			// limits wins.
			if (Img.Height * Ratio > Max)
				Ratio = (float)Max / (float)Img.Height;

			if (Ratio < 1)
			{
				// Sizes are truncated, so a side can be a pixel short of the exact scaled value.
				Bitmap I = new Bitmap((int)(Img.Width*Ratio), (int)(Img.Height*Ratio), 
						System.Drawing.Imaging.PixelFormat.Format24bppRgb);

				Graphics G = Graphics.FromImage(I);

				G.DrawImage(Img, 0, 0, I.Width, I.Height);

				G.Dispose();

				Native.FlushMemory();

				return I;
			}
			else
				return Img;
		}
		
		/// <summary>
		/// Makes a 2×2 poster grid of four recoloured copies, so the result is twice the source in
		/// each direction. Sources larger than 2000 on a side are first shrunk to fit 2000, which
		/// keeps the output within 4000.
		/// </summary>
		public static Bitmap PopArt(Bitmap Img)
		{
			if (Img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			bool Shrunk = false;
			if (Img.Width > 2000 || Img.Height > 2000)
			{
				Bitmap T = Shrink(Img, 2000);
				// Shrink may return Img itself, so only a new copy made here is disposed at the
				// end.
				Shrunk = (T != Img);
				Img = T;
			}

			Bitmap I = new Bitmap(Img.Width * 2, Img.Height * 2, PixelFormat.Format24bppRgb);
			Graphics G = Graphics.FromImage(I);

			// Quadrant order: top-left uses variant 0, top-right 2, bottom-left 3 and bottom-right
			// 1.
			using (Bitmap S = PopSection(Img, 0)) G.DrawImage(S, 0, 0, Img.Width, Img.Height);
			using (Bitmap S = PopSection(Img, 2)) G.DrawImage(S, Img.Width, 0, Img.Width, Img.Height);
			using (Bitmap S = PopSection(Img, 3)) G.DrawImage(S, 0, Img.Height, Img.Width, Img.Height);
			using (Bitmap S = PopSection(Img, 1)) G.DrawImage(S, Img.Width, Img.Height, Img.Width, Img.Height);
			G.Dispose();

			if (Shrunk)
				Img.Dispose();

			Native.FlushMemory();

			return I;
		}

		/// <summary>
		/// Posterises each channel to six levels, then swaps or inverts channels according to Pop
		/// (0–3). Any other Pop writes nothing into the pixel.
		/// </summary>
		public static unsafe Bitmap PopSection(Bitmap img, int Pop)
		{
			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;
			int dstOffset = dstData.Stride - width;

			// Format24bppRgb stores each pixel as blue, green, red, so index 2 is red and index 0
			// is blue; both pointers advance three bytes per pixel.
			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();

			int R = 0, G, B;
			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					R = src[2];
					// Rounds to the nearest multiple of 51, giving one of 0, 51, 102, 153, 204 or
					// 255. For example, 130 / 51 ≈ 2.55 rounds to 3 and becomes 153.
					R = 51 * (int)Math.Round((float)R / 51);

					if (R < 0)
						R = 0;
					if (R > 255)
						R = 255;

					G = src[1];
					G = 51 * (int)Math.Round((float)G / 51);

					if (G < 0)
						G = 0;
					if (G > 255)
						G = 255;

					B = src[0];
					B = 51 * (int)Math.Round((float)B / 51);

					if (B < 0)
						B = 0;
					if (B > 255)
						B = 255;
					
					switch (Pop)
					{
						// Variant 0 rotates channels: red takes the old green, green takes the old
						// blue, and blue takes the old red.
						case 0:
							dst[2] = (byte)G;
							dst[1] = (byte)B;
							dst[0] = (byte)R;
							break;
						// Variant 1 rotates the other way: red takes blue, green takes red, and
						// blue takes green.
						case 1:
							dst[2] = (byte)B;
							dst[1] = (byte)R;
							dst[0] = (byte)G;
							break;
						// Variants 2 and 3 are the complements (255 minus the value) of variants 0
						// and 1.
						case 2:
							dst[2] = (byte)(255 - G);
							dst[1] = (byte)(255 - B);
							dst[0] = (byte)(255 - R);
							break;
						case 3:
							dst[2] = (byte)(255 - B);
							dst[1] = (byte)(255 - R);
							dst[0] = (byte)(255 - G);
							break;
					}
				}
				// Skips the row padding. The destination skips the same amount because both
				// bitmaps share width and pixel format.
				src += offset;
				dst += offset;
			}
			
			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);

			return res;
		}
		
		/// <summary>
		/// Draws the image inset on a larger canvas and lets FrameSettings.RenderFrame paint the
		/// border around it. The image is shrunk first when either side is over the printer limit.
		/// </summary>
		public static Bitmap AddFrame(Bitmap Img, Frame F)
		{
			bool Shrunk = false;
			int MaxResolution = PrinterSettings.GetMaxResolution();
			if (Img.Width > MaxResolution || Img.Height > MaxResolution)
			{
				Bitmap T = Shrink(Img);
				Shrunk = (T != Img);
				Img = T;
			}

			// The border width is F.Width percent of the image width and is applied on all four
			// sides. Example: a 2000×1500 image with F.Width 5 gives W = 100 and a 2200×1700
			// canvas.
			int W = (int)Math.Round(Img.Width * (F.Width / 100f));


			Bitmap I = new Bitmap(Img.Width + W + W, Img.Height + W + W,
				PixelFormat.Format24bppRgb);
			Graphics G = Graphics.FromImage(I);

			G.DrawImage(Img, W, W, Img.Width, Img.Height);

			// The first rectangle is the whole canvas and the second is the area holding the
			// photo.
			FrameSettings.RenderFrame(G, new Rectangle(0, 0, I.Width, I.Height),
				new Rectangle(W, W, Img.Width, Img.Height), F);

			G.Dispose();

			if (Shrunk)
				Img.Dispose();

			Native.FlushMemory();

			return I;
		}
				
		/// <summary>
		/// Paints the image as overlapping round dabs on a grid with about 300 cells across width
		/// plus height, drawn in random order. Example: 3000×2000 gives PixelSize ≈ 16.67, Size 12
		/// and Size2 10. The grid is 180×120, or 21600 sample points, and each point yields between
		/// one and six ellipses.
		/// </summary>
		public static Bitmap Paint(Bitmap Img)
		{
			Bitmap I = new Bitmap(Img.Width, Img.Height, PixelFormat.Format24bppRgb);
			Graphics G = Graphics.FromImage(I);

			float PixelSize = (Img.Width + Img.Height) / 300f;
			int Size = (int)(PixelSize * 0.75);
			int Size2 = (int)(PixelSize * 0.6);

			// Ceiling keeps the last partial cell. Its sample point still lies inside the image
			// because it starts at (H − 1) × PixelSize.
			int H = (int)Math.Ceiling((float)Img.Width / PixelSize);
			int V = (int)Math.Ceiling((float)Img.Height / PixelSize);

			int[,] XY = new int[2, H * V];

			int P = 0;
			for (int i = 0; i < H; i++)
				for (int j = 0; j < V; j++)
				{
					XY[0, P] = (int)(i * PixelSize);
					XY[1, P] = (int)(j * PixelSize);
					P++;
				}

			/// Randomize the XY points
			int P2 = 0, TX, TY;
			// Each slot is swapped with a randomly chosen slot, possibly itself, so the draw order
			// is random, and with it which dab ends on top.
			for (int i = 0; i < XY.GetLength(1); i++)
			{
				P2 = MyRandom.Next(XY.GetLength(1));

				TX = XY[0, P2];
				TY = XY[1, P2];

				XY[0, P2] = XY[0, i];
				XY[1, P2] = XY[1, i];

				XY[0, i] = TX;
				XY[1, i] = TY;
			}

			int XX, YY, X = 0, Y = 0;
			Color Pixel;
			// For each point: with chance 1 in 3, a faint halo (alpha 50) enlarged by random
			// margins is drawn beneath; a solid dot of diameter 2 × Size is always drawn; with
			// chance 1 in 2, three more dots are jittered up to Size either way; and with chance 1
			// in 3, a small dot in a colour from Art.Adjust is added.
			for (int i = 0; i < XY.GetLength(1); i++)
			{
				XX = MyRandom.Next(Size);
				YY = MyRandom.Next(Size);

				Pixel = Img.GetPixel(XY[0, i], XY[1, i]);

				if (MyRandom.Next(3) == 0)
				using (SolidBrush Br = new SolidBrush(Color.FromArgb(50, Pixel))) G.FillEllipse(Br, 
					XY[0, i] - Size - XX, XY[1, i] - Size - YY, 
					Size + Size + XX + XX, Size + Size + YY + YY);

				using (SolidBrush Br = new SolidBrush(Pixel)) G.FillEllipse(Br, 
					XY[0, i] - Size, XY[1, i] - Size, 
					Size + Size, Size + Size);

				if (MyRandom.Next(2) == 0)
					for (int j = 0; j < 3; j++)
					{
						XX = 0 - Size + MyRandom.Next(Size + Size);
						YY = 0 - Size + MyRandom.Next(Size + Size);

						using (SolidBrush Br = new SolidBrush(Pixel)) G.FillEllipse(Br, 
							XY[0, i] - Size + XX, XY[1, i] - Size + YY, 
							Size + Size, Size + Size);
					}
				
				if (MyRandom.Next(3) == 0)
					using (SolidBrush Br = new SolidBrush(Art.Adjust(Pixel, MyRandom.Next(20)))) G.FillEllipse(Br, 
						XY[0, i] - Size2, XY[1, i] - Size2, 
						Size, Size);
			}

			G.Dispose();

			Native.FlushMemory();

			return I;
		}

		/// <summary>
		/// Pastel rendering in two passes over a grid of cells (Width + Height) / 80 pixels wide,
		/// sampling the centre of each cell. The first pass lays soft round dabs in a lightened
		/// colour; the second adds many thin flat strokes near the original colour. Example:
		/// 3000×2000 gives pixelSize 62 and a 48×32 cell grid.
		/// </summary>
		public static Bitmap Pastel(Bitmap Img)
		{
			// The two-argument Bitmap constructor makes a 32bpp ARGB bitmap. This result therefore
			// fails the 24bpp check in the pixel filters unless it is converted first.
			Bitmap I = new Bitmap(Img.Width, Img.Height);
			Graphics G = Graphics.FromImage(I);
			G.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

			// This is integer division, so a width plus height under 80 gives 0, and the loop
			// bounds below then divide by zero and throw.
			int pixelSize = (Img.Width + Img.Height) / 80;

			int x, y, xx, yy;
			Color c;
			int R, Gr, B;
			SolidBrush br;

			// Only whole cells are visited. A strip narrower than one cell at the right and bottom
			// gets only the dabs that spill over from neighbouring cells.
			for (int i = 0; i < Img.Width / pixelSize; i++)
				for (int j = 0; j < Img.Height / pixelSize; j++)
				{
					x = pixelSize / 2 + i * pixelSize;
					y = pixelSize / 2 + j * pixelSize;

					c = Img.GetPixel(x, y);
					// Each channel rises by 0–79, so this pass only lightens; the upper clamp caps
					// the result at 255.
					R = c.R + MyRandom.Next(80);
					Gr = c.G + MyRandom.Next(80);
					B = c.B + MyRandom.Next(80);

					if (R < 0)
						R = 0;

					if (Gr < 0)
						Gr = 0;

					if (B < 0)
						B = 0;

					if (R > 255)
						R = 255;

					if (Gr > 255)
						Gr = 255;

					if (B > 255)
						B = 255;

					br = new SolidBrush(Color.FromArgb(R, Gr, B));

					// Draws five dabs of diameter pixelSize, with centres scattered up to one cell
					// either way from the sample point.
					for (int k = 0; k < 5; k++)
					{
						xx = x - pixelSize + MyRandom.Next(pixelSize * 2);
						yy = y - pixelSize + MyRandom.Next(pixelSize * 2);

						G.FillEllipse(br, xx - pixelSize / 2, yy - pixelSize / 2, 
							pixelSize, pixelSize);
					}
					br.Dispose();
				}

			for (int i = 0; i < Img.Width / pixelSize; i++)
				for (int j = 0; j < Img.Height / pixelSize; j++)
				{
					x = pixelSize / 2 + i * pixelSize;
					y = pixelSize / 2 + j * pixelSize;

					c = Img.GetPixel(x, y);
					// The second pass varies each channel by −20 to +19 around the sampled colour.
					R = c.R - 20 + MyRandom.Next(40);
					Gr = c.G - 20 + MyRandom.Next(40);
					B = c.B - 20 + MyRandom.Next(40);

					if (R < 0)
						R = 0;

					if (Gr < 0)
						Gr = 0;

					if (B < 0)
						B = 0;

					if (R > 255)
						R = 255;

					if (Gr > 255)
						Gr = 255;

					if (B > 255)
						B = 255;

					br = new SolidBrush(Color.FromArgb(R, Gr, B));

					// Draws twenty ellipses, each half a cell wide and a quarter cell tall, over
					// the first pass.
					for (int k = 0; k < 20; k++)
					{
						xx = x - pixelSize + MyRandom.Next(pixelSize * 2);
						yy = y - pixelSize + MyRandom.Next(pixelSize * 2);

						G.FillEllipse(br, xx - pixelSize / 4, yy - pixelSize / 8, 
							pixelSize / 2, pixelSize / 4);
					}
					br.Dispose();
				}

			G.Dispose();

			Native.FlushMemory();

			return I;
		}

		/// <summary>
		/// Scales each channel's distance from 128 by (100 − Value) / 100, so a positive Value
		/// flattens and a negative Value strengthens. With Value −25 the factor is 1.25: 200
		/// becomes 128 + 90 = 218 and 60 becomes 128 − 85 = 43. A Value of 100 makes every channel
		/// 128.
		/// </summary>
		public static unsafe Bitmap Contrast(Bitmap img, int Value)
		{
			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;

			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();
			int V;

			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					// red
					V = src[2];
					V = 128 + (int)Math.Round((V - 128) * ((100 - Value) / 100d));
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[2] = (byte)V;
					// green
					V = src[1];
					V = 128 + (int)Math.Round((V - 128) * ((100 - Value) / 100d));
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[1] = (byte)V;
					// blue
					V = src[0];
					V = 128 + (int)Math.Round((V - 128) * ((100 - Value) / 100d));
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[0] = (byte)V;
				}
				src += offset;
				dst += offset;
			}

			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);

			Native.FlushMemory();

			return res;
		}

		/// <summary>
		/// Recolours reddish pixels inside a circle of radius (Width + Height) / 180 around (X, Y)
		/// towards an iris colour. Brown is the default, Blue replaces it, and Green replaces
		/// either when set. Example: 3000×2000 gives Range 27.
		/// </summary>
		public static Bitmap RedEye(Bitmap Img, int X, int Y, bool Brown, bool Blue, bool Green)
		{
			Bitmap I = new Bitmap(Img.Width, Img.Height, PixelFormat.Format24bppRgb);

			Color C2 = Color.FromArgb(82, 55, 42);	// Brown
			if (Blue)
				C2 = Color.FromArgb(47, 53, 89);
			if (Green)
				C2 = Color.FromArgb(56, 101, 55);

			Graphics G = Graphics.FromImage(I);
			// Works on a copy, so Img is unchanged; all reads and writes go to I.
			G.DrawImage(Img, 0, 0, Img.Width, Img.Height);

			int Closeness = 0;

			Color Pixel, PixelX;

			int Range = 0;
			Range = (Img.Width + Img.Height) / 180;

			Console.WriteLine("{0}", Range);
			
			float PR;
			// The scan covers X ± Range by Y ± Range, so the point must lie at least Range from
			// every edge, because GetPixel throws for coordinates outside the bitmap.
			for (int i = X - Range; i < X + Range; i++)
				for (int j = Y - Range; j < Y + Range; j++)
				{
					// The distance is truncated to whole pixels. PR runs from 0 at the centre
					// towards 1 at the rim.
					Closeness = (int)Math.Sqrt((X - i) * (X - i) + (Y - j) * (Y - j));
					
					if (Closeness < Range)
					{
						PixelX = I.GetPixel(i, j);

						PR = (float)Closeness / (float)Range;

						// Red must exceed both green and blue by 25 at the centre, rising to
						// almost 125 near the rim, so near the edge only strongly red pixels are
						// touched.
						if (PixelX.R > PixelX.G + 25 + PR * 100 && PixelX.R > PixelX.B + 25 + PR * 100)
						{
							// Red is dimmed to 70% at the centre, and less towards the rim, before
							// the mix with C2, whose weight 0.5 + PR × 0.5 changes with distance.
							PixelX = Color.FromArgb((int)(PixelX.R * (0.7 + PR * 0.3)), PixelX.G, PixelX.B);

							Pixel = Art.MixColors(C2, PixelX, 0.5f + PR * 0.5f);
							
							I.SetPixel(i, j, Pixel);
						}
					}
				}

			G.Dispose();

			Native.FlushMemory();

			return I;
		}
		
		/// <summary>
		/// Draws T centred on TextPoint over a copy of img. The font comes from the printer
		/// settings list, its size from the image height and its colour from MyFontColor.
		/// </summary>
		public static Bitmap AddText(Bitmap img, string T, Point TextPoint, 
			int CurrentFont, FontSizes MyFontSize, FontColours MyFontColor)
		{
			string[] Fonts = PrinterSettings.GetTextFontsList();
			// Arial is used when CurrentFont is past the end of the list or the list is empty.
			string CurrentFontName = "Arial";
			if (CurrentFont < Fonts.Length && Fonts.Length > 0)
				CurrentFontName = Fonts[CurrentFont];

			// Calculate font size
			float FontSize = 0;

			int V = img.Height;
			// Every size is halved: a 2000-pixel-high image at Medium gets 2000 × 1/5 × 1/2 = 200,
			// which the Font constructor below treats as points.
			float R = 1f / 2f;

			switch (MyFontSize)
			{
				case FontSizes.XXSmall:
					FontSize = V * 1f/20f * R;
					break;
				case FontSizes.XSmall:
					FontSize = V * 1f/10f * R;
					break;
				case FontSizes.Small:
					FontSize = V * 3f/20f * R;
					break;
				case FontSizes.Medium:
					FontSize = V * 1f/5f * R;
					break;
				case FontSizes.Large:
					FontSize = V * 5f/20f * R;
					break;
				case FontSizes.XLarge:
					FontSize = V * 3f/10f * R;
					break;
				case FontSizes.XXLarge:
					FontSize = V * 7f/20f * R;
					break;
			}

			Font MyFont = new Font(CurrentFontName, FontSize);
			// Colours not listed below, including Black, keep this black brush.
			Brush MyBrush = Brushes.Black;
			
			switch (MyFontColor)
			{
				case FontColours.Blue:
					MyBrush = Brushes.Blue;
					break;
				case FontColours.Green:
					MyBrush = Brushes.Green;
					break;
				case FontColours.Red:
					MyBrush = Brushes.Red;
					break;
				case FontColours.Brown:
					MyBrush = Brushes.Brown;
					break;
				case FontColours.Orange:
					MyBrush = Brushes.Orange;
					break;
				case FontColours.Yellow:
					MyBrush = Brushes.Yellow;
					break;
				case FontColours.Purple:
					MyBrush = Brushes.Purple;
					break;
				case FontColours.Grey:
					MyBrush = Brushes.Gray;
					break;
				case FontColours.White:
					MyBrush = Brushes.White;
					break;
			}

			Bitmap I = new Bitmap(img.Width, img.Height, PixelFormat.Format24bppRgb);
			Graphics G = Graphics.FromImage(I);
			G.DrawImage(img, 0, 0, img.Width, img.Height);

			G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			// The wrap width is twice the distance from TextPoint.X to the nearer side, but never
			// less than a quarter of the image width. Example: width 2000 and X = 300 give
			// min(3400, 600) = 600, then max(600, 500) = 600.
			int SWidth = Math.Max(Math.Min((img.Width - TextPoint.X) * 2, TextPoint.X * 2), img.Width / 4);
			
			// The measured box is centred on TextPoint, so text near an edge can extend past the
			// image.
			Size S = Art.MeasureDisplayStringSize(G, T, MyFont, SWidth);

			G.DrawString(T, MyFont, MyBrush, 
				 new RectangleF(TextPoint.X - S.Width / 2, 
				TextPoint.Y - S.Height / 2, 
				S.Width, S.Height), Art.SCFormat);

			G.Dispose();

			return I;
		}

		public static unsafe Bitmap Cartoon(Bitmap img)
		{
			// Blurring twice, brightening by 20 and applying Contrast with -25 (which raises
			// contrast) come before the posterisation below. The pixel-format check below depends
			// on those steps returning 24bpp images.
			// Each step's bitmap is disposed once the next is made from it; the caller's bitmap is
			// kept.
			Bitmap Step = img;
			for (int i = 0; i < 2; i++)
			{
				img = Correlation.Blur(img);
				if (i > 0) Step.Dispose();
				Step = img;
			}

			img = Bright(img, 20);
			Step.Dispose();
			Step = img;
			img = Contrast(img, -25);
			Step.Dispose();

			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;
			int dstOffset = dstData.Stride - width;

			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* origSrc = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();

			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					// Pixels whose channel sum is 50 or less are not written to res.
					if (src[2] + src[1] + src[0] > 50)
					{
						// Each channel snaps to 15, 95, 175 or 255 (15 plus a multiple of 80).
						// Math.Round sends halves to the even number: 100 / 80 = 1.25 gives 95,
						// 200 / 80 = 2.5 gives 175, and 255 / 80 ≈ 3.19 gives 255.
						dst[2] = (byte)(15 + 80 * Math.Round((float)src[2] / 80));
						dst[1] = (byte)(15 + 80 * Math.Round((float)src[1] / 80));
						dst[0] = (byte)(15 + 80 * Math.Round((float)src[0] / 80));
					}
				}
				src += offset;
				dst += offset;
			}

			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);
			// At this point img is the Contrast result created inside this method, never the
			// caller's bitmap.
			img.Dispose();

			Native.FlushMemory();

			return res;
		}

		/// <summary>
		/// Builds a tile mosaic on a grid whose spacing is 1.75% of the width, with each corner
		/// jittered by up to a quarter of the spacing. Each four-corner cell is filled with the
		/// colour at its unjittered top-left point, shaded along its edges and outlined in
		/// off-white grout. Example: width 2000 gives Size 35 and 58 grid columns.
		/// </summary>
		public static Bitmap Mosaic(Bitmap img)
		{
			Bitmap I = new Bitmap(img.Width, img.Height, PixelFormat.Format24bppRgb);

			Graphics G = Graphics.FromImage(I);
			// White shows through wherever the jittered tiles leave gaps.
			G.Clear(Color.White);
			G.SmoothingMode = SmoothingMode.HighQuality;

			float Size = (float)img.Width * 0.0175f;
			// The extra row and column of corners let the last tiles reach the right and bottom
			// edges.
			Point[,] P = new Point[1 + (int)(img.Width / Size), 1 + (int)(img.Height / Size)];

			int OffsetX, OffsetY;
			for (int i = 0; i < P.GetLength(0); i++)
				for (int j = 0; j < P.GetLength(1); j++)
				{
					OffsetX = (int)(-(Size * 0.25) + MyRandom.NextDouble() * (Size * 0.5));
					OffsetY = (int)(-(Size * 0.25) + MyRandom.NextDouble() * (Size * 0.5));

					P[i, j] = new Point((int)(i * Size) + OffsetX, (int)(j * Size) + OffsetY);
					// Draws small black dots at every corner; the tiles drawn later mostly cover
					// them.
					G.FillEllipse(Brushes.Black, P[i, j].X, P[i, j].Y, 
						2, 2);
				}

			Color c;

			Point[] p = new Point[4];
			Pen pn = new Pen(Color.FromArgb(255, 255, 230), Size * 0.075f);
			Pen pn2 = new Pen(Color.FromArgb(100, Color.Black), Size * 0.085f);
			Pen pn3 = new Pen(Color.FromArgb(100, Color.White), Size * 0.085f);

			for (int i = 0; i < P.GetLength(0) - 1; i++)
				for (int j = 0; j < P.GetLength(1) - 1; j++)
				{
					p[0] = P[i, j];
					p[1] = P[i + 1, j];
					p[2] = P[i + 1, j + 1];
					p[3] = P[i, j + 1];

					// The sample point i × Size stays inside the image because i never exceeds the
					// column count minus two.
					c = img.GetPixel((int)(i * Size), (int)(j * Size));
					using (SolidBrush Br = new SolidBrush(c)) G.FillPolygon(Br, p);

					// Semi-transparent dark lines run along the bottom and right edges and light
					// lines along the top and left, each inset by a pixel, giving each tile a
					// bevel.
					G.DrawLine(pn2, P[i, j + 1].X + 1, P[i, j + 1].Y - 1, 
						P[i + 1, j + 1].X - 1, P[i + 1, j + 1].Y - 1);
					G.DrawLine(pn2, P[i + 1, j].X - 1, P[i + 1, j].Y + 1, 
						P[i + 1, j + 1].X - 1, P[i + 1, j + 1].Y - 1);
					G.DrawLine(pn3, P[i + 1, j].X - 1, P[i + 1, j].Y + 1, 
						P[i, j].X + 1, P[i, j].Y + 1);
					G.DrawLine(pn3, P[i, j + 1].X + 1, P[i, j + 1].Y - 1, 
						P[i, j].X + 1, P[i, j].Y + 1);

					// The outline is drawn last, so the grout covers the tile edges and the ends
					// of the bevel lines.
					G.DrawPolygon(pn, p);
				}	

			pn.Dispose();
			pn2.Dispose();
			pn3.Dispose();
			G.Dispose();
			
			return I;
		}

		/// <summary>
		/// Converts to luma with the weights 0.299, 0.587 and 0.114, then tints by adding 49 to red
		/// and subtracting 14 from green and 56 from blue, clamped to 0–255. Example: luma 100
		/// gives (149, 86, 44).
		/// </summary>
		public static unsafe Bitmap Sepia(Bitmap img)
		{
			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;

			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();

			byte b;

			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					b = (byte)((0.299) * src[2] + (0.587) * src[1] + (0.114) * src[0]);

					// The comparison with 255 − 49 comes first because b + 49 could otherwise
					// exceed a byte.
					dst[2] = (byte)(b > 255 - 49 ? 255 : b + 49);
					dst[1] = (byte)(b < 14 ? 0 : b - 14);
					dst[0] = (byte)(b < 56 ? 0 : b - 56);
				}
				src += offset;
				dst += offset;
			}

			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);

			Native.FlushMemory();

			return res;
		}

		/// <summary>
		/// Takes a plain average of the three channels with no luma weighting: (200, 100, 50) gives
		/// 116.
		/// </summary>
		public static unsafe Bitmap GreyScale(Bitmap img)
		{
			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;
			int dstOffset = dstData.Stride - width;

			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();

			byte average;
			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					average = (byte)((src[2] + src[1] + src[0]) / 3);

					dst[2] = average;
					dst[1] = average;
					dst[0] = average;
				}
				src += offset;
				dst += offset;
			}

			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);

			Native.FlushMemory();

			return res;
		}

		/// <summary>
		/// Adds Value to every channel and clamps to 0–255, so a negative Value darkens. Cartoon
		/// calls this with 20.
		/// </summary>
		public static unsafe Bitmap Bright(Bitmap img, int Value)
		{
			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;

			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();

			int V;
			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					// red
					V = src[2];
					V += Value;
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[2] = (byte)V;
					// green
					V = src[1];
					V += Value;
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[1] = (byte)V;
					// blue
					V = src[0];
					V += Value;
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[0] = (byte)V;
				}
				src += offset;
				dst += offset;
			}

			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);

			return res;
		}

		/// <summary>
		/// Adds the same offset, a diagonal wave plus random noise, to all three channels of each
		/// pixel, with clamping to 0–255.
		/// </summary>
		public static unsafe Bitmap Texture(Bitmap img)
		{
			// check pixel format
			if (img.PixelFormat != PixelFormat.Format24bppRgb)
				throw new ArgumentException();

			// get source image size
			int width = img.Width;
			int height = img.Height;

			// lock source bitmap data
			BitmapData srcData = img.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);

			// create destination bitmap
			Bitmap res = new Bitmap(width, height, PixelFormat.Format24bppRgb);

			// lock destination bitmap data
			BitmapData dstData = res.LockBits(
				new Rectangle(0, 0, width, height),
				ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);

			// skip value
			int offset = srcData.Stride - width * 3;
			int dstOffset = dstData.Stride - width;

			byte* src = (byte*)srcData.Scan0.ToPointer();
			byte* dst = (byte*)dstData.Scan0.ToPointer();

			int V = 0, Strength;

			// process image
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++, src += 3, dst += 3)
				{
					// (x + y) / 4 and (x − y) / 4 are integer divisions, so the wave changes in
					// steps every four pixels along the diagonals. The sum of sines times 10 lies
					// within −20 to 20. Example: x = 6, y = 2 gives sin 2 + sin 1 ≈ 1.75, so 17.
					Strength = (int)(10 * (Math.Sin((x + y) / 4) + Math.Sin((x - y) / 4)));
					// Noise of −15 to +14 is added, so in that example Strength ends between 2 and
					// 31.
					Strength = Strength - 15 + MyRandom.Next(30);

					V = src[2];
					V += Strength;
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[2] = (byte)V;

					V = src[1];
					V += Strength;
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[1] = (byte)V;

					V = src[0];
					V += Strength;
					if (V < 0)
						V = 0;
					if (V > 255)
						V = 255;
					dst[0] = (byte)V;
				}
				src += offset;
				dst += offset;
			}

			// unlock destination bitmap 
			res.UnlockBits(dstData);

			// unlock source bitmap
			img.UnlockBits(srcData);

			Native.FlushMemory();

			return res;
		}

	}
}

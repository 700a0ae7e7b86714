/*
 * Applies square correlation kernels to images, giving sharpen and blur filters that each return a
 * new 24bpp bitmap of the same size. Apply reads the source through LockBits in 24bpp. For each
 * output pixel it sums the weighted neighbours per channel and divides by the sum of only those
 * weights whose neighbour lies inside the image. That divisor means edge pixels are averaged over
 * fewer samples, and the source bitmap is only read.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace Teltevex.Photo.Library.PhotoArt
{	
	public class Correlation    
	{
		public static Bitmap Sharpen(Bitmap img)
		{
			// The weights sum to 1, so flat areas keep their value while differences from the four
			// neighbours are amplified.
			return Apply(img, new int[,]
			{
				{  0, -1,  0 },
				{ -1,  5, -1 },
				{  0, -1,  0 }
			});
		}

		public static Bitmap Blur(Bitmap img)
		{
			// The weights sum to 25, with the centre counting 9, edge neighbours 3 and corners 1.
			return Apply(img, new int[,]
			{
				{ 1,  3, 1 },
				{ 3,  9, 3 },
				{ 1,  3, 1 }
			});
		}

		private static unsafe Bitmap Apply(Bitmap img, int[,] kernel)
		{
		  int kernelSize = kernel.GetLength(0);
		 
		  // The kernel must be square with an odd size from 3 to 25, so that it has a single
		  // centre cell.
		  if (kernelSize != kernel.GetLength(1) || kernelSize < 3 || kernelSize > 25 
		      || kernelSize % 2 == 0)
		      throw new ArgumentException();
		 
		  int filterOffset = kernelSize;
		  int width = img.Width;
		  int height = img.Height;
		  PixelFormat fmt = PixelFormat.Format24bppRgb;
		  BitmapData imgData = img.LockBits(new Rectangle(0, 0, width, height), 
		                       ImageLockMode.ReadOnly, fmt);
		  Bitmap res = new Bitmap(width, height, fmt);
		  BitmapData resData = res.LockBits(new Rectangle(0, 0, width, height), 
		                       ImageLockMode.ReadWrite, fmt);
		  
		  int srcStride = imgData.Stride;
		  // Counts the padding bytes at the end of each row; for example, width 5 gives 15 pixel
		  // bytes, and a stride of 16 leaves 1. The result bitmap has the same width and format,
		  // so the same padding applies when advancing resPtr.
		  int strideDiff = srcStride - (fmt == PixelFormat.Format8bppIndexed ? width : width*3);
		  
		  
		  unsafe
		  {
		    // working pointers
		    byte* srcPtr = (byte*)imgData.Scan0.ToPointer();
		    byte* resPtr = (byte*)resData.Scan0.ToPointer();

		    // kernel center
		    int center = filterOffset >> 1;

		    {
		      
		      // offsets and correllation component
		      int offsetY, offsetX, posY, posX;
		      // correlationComp collects the in-bounds weights. At a blur corner it is 9+3+3+1=16,
		      // while at a sharpen corner it is 5-1-1=3.
		      int correlationComp, correlationB, correlationG, correlationR;

		      for(int y = 0; y < height; ++y )
		      {
		        for(int x = 0; x < width; ++x, srcPtr+=3, resPtr+=3 )
		        {
		          correlationR = correlationG = correlationB = correlationComp = 0;

		          // for each kernel row
		          for(int i = 0; i < kernelSize; ++i)
		          {
		            // get row offset
		            offsetY = i - center;

		            posY = y + offsetY;
		            
		            // posY grows with i, so rows above the image are skipped and the first row
		            // below it ends the loop.
		            if( posY < 0 ) // skip negative Y
		              continue;

		            if( posY >= height ) // we wont find anymore correlations
		              break;

		            // for each kernel column
		            for(int j = 0; j < kernelSize; ++j)
		            {
		              // get column offset
		              offsetX = j - center;

		              posX = x + offsetX;

		              if( posX < 0 ) // skip negative X
		                continue;
		              
		              if( posX >= width ) // we will not find anymore correlations
		                break;
		               
		              int correlation = kernel[i, j];

		              // cache to prevent recalculation
		              byte* p = &srcPtr[offsetY*srcStride + (offsetX*3)];

		              correlationComp += correlation;
		              // 24bpp pixels are stored blue, green, red, so index 2 is red.
		              correlationR += correlation * p[2];
		              correlationG += correlation * p[1];
		              correlationB += correlation * p[0];
		            }
		          }

		          // normalize offsets, if not zero
		          if (correlationComp != 0)
		          {
		            // Integer division truncates the normalised sum.
		            correlationR /= correlationComp;
		            correlationG /= correlationComp;
		            correlationB /= correlationComp;
		          }

		          // clamp to prevent wrap-around
		          resPtr[2] = correlationR > 255 ? (byte)255 : correlationR < 0 ? (byte)0 : (byte)correlationR;
		          resPtr[1] = correlationG > 255 ? (byte)255 : correlationG < 0 ? (byte)0 : (byte)correlationG;
		          resPtr[0] = correlationB > 255 ? (byte)255 : correlationB < 0 ? (byte)0 : (byte)correlationB;
		              
		        }
		        // Skips row padding so that both pointers start the next row at column 0.
		        srcPtr += strideDiff;
		        resPtr += strideDiff;
		      }
		    }
		  }
		 
		  res.UnlockBits(resData);
		  img.UnlockBits(imgData);
		 
		  return res;
		}


	}
}

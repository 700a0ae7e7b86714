using System.Collections;
using System.Drawing;
using System.IO;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// Images loaded once from file and shared; a file that can't be read gives null.
	/// </summary>
	public static class ImageCache
	{
		static Hashtable MyImages = new Hashtable();

		public static Bitmap GetImage(string Path)
		{
			return GetImage(Path, 0);
		}

		// Size above 0 gives a copy scaled to fit a Size by Size square
		public static Bitmap GetImage(string Path, int Size)
		{
			if (string.IsNullOrEmpty(Path))
				return null;
			string Key = Path + "|" + Size;
			lock (MyImages)
			{
				if (MyImages.ContainsKey(Key))
					return (Bitmap)MyImages[Key];
				Bitmap B = null;
				try
				{
					// read through File so the path gets the runtime's path mapping and the file is not kept open
					using (MemoryStream S = new MemoryStream(File.ReadAllBytes(Path)))
					using (Bitmap Loaded = new Bitmap(S))
					{
						float Scale = 1f;
						if (Size > 0 && (Loaded.Width > Size || Loaded.Height > Size))
							Scale = (float)Size / System.Math.Max(Loaded.Width, Loaded.Height);
						B = new Bitmap(Loaded, System.Math.Max(1, (int)(Loaded.Width * Scale)), System.Math.Max(1, (int)(Loaded.Height * Scale)));
					}
				}
				catch
				{
				}
				MyImages[Key] = B;
				return B;
			}
		}

		// forgets every size of the file, so the next GetImage reads it again
		public static void Remove(string Path)
		{
			lock (MyImages)
			{
				ArrayList Keys = new ArrayList(MyImages.Keys);
				foreach (string Key in Keys)
					if (Key.StartsWith(Path + "|"))
						MyImages.Remove(Key);
			}
		}
	}
}

using System.Drawing;

namespace mjd_2.GUI
{
	/// <summary>
	/// Shared icon images; each is a blank placeholder.
	/// </summary>
	public static class PlusIcons
	{
		public static Bitmap Document = Blank(321, 450);

		static Bitmap Blank(int Width, int Height)
		{
			Bitmap B = new Bitmap(Width, Height);
			using (Graphics G = Graphics.FromImage(B))
				G.Clear(Color.White);
			return B;
		}
	}
}

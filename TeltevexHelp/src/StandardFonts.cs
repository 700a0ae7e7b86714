/*
 * Holds shared Font objects used by the help parts, created once when the class is first used.
 * GetCodeFont rebuilds CodeFont in Georgia and, if that constructor throws, in Times New Roman,
 * storing the font it makes and returning it.
 */
using System.Drawing;
using System.Drawing.Text;


namespace Teltevex.Help
{
	/// <summary>
	/// Summary description for StandardFonts.
	/// </summary>
	internal class StandardFonts
	{
		private static Font GetCodeFont()
		{
			try
			{
				return CodeFont=new Font("Georgia",10f);
			}
			catch
			{
				return CodeFont=new Font("Times New Roman",10f);
			}
		}

		public static Font CharFont=new Font("Arial Unicode MS",12f);

		public static Font BigFont=new Font("Arial Black",18f);
		public static Font VersionFont=new Font("Arial Black",10f);

		/// <summary>
		/// HeaderFont and SectionFont are the same face and size, as are BoldFont and LinkFont.
		/// </summary>
		public static Font HeaderFont=new Font("Arial",12f,FontStyle.Bold);
		public static Font SectionFont=new Font("Arial",12f,FontStyle.Bold);

		public static Font CodeFont=new Font("Georgia",10f);
		public static Font TextFont=new Font("Arial",10f);
		public static Font BoldFont=new Font("Arial",10f,FontStyle.Bold);
		public static Font LinkFont=new Font("Arial",10f,FontStyle.Bold);
	}
}

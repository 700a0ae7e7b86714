using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace Teltevex.Client
{
	public static partial class Tools
	{
		// numbers in files are read and written in one culture, so files round-trip anywhere
		static CultureInfo FileCulture = CultureInfo.InvariantCulture;

		// unparseable text becomes 0
		public static double ToDouble(string Value)
		{
			double Result;
			double.TryParse(Value, NumberStyles.Float, FileCulture, out Result);
			return Result;
		}

		public static string DoubleToString(double Value)
		{
			return Value.ToString("R", FileCulture);
		}

		// two decimals, as prices are shown and saved
		public static string ToMoney(double Value)
		{
			return Value.ToString("0.00", FileCulture);
		}

		// text made safe for an XML attribute or element
		public static string XmlEncode(string Value)
		{
			if (Value == null)
				return "";
			return Value.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("'", "&apos;");
		}

		// writes a whole text file, making its folder first; either separator is taken
		public static void Save(string Path, string Text)
		{
			Path = Path.Replace('\\', System.IO.Path.DirectorySeparatorChar);
			string Dir = System.IO.Path.GetDirectoryName(Path);
			if (!string.IsNullOrEmpty(Dir))
				Directory.CreateDirectory(Dir);
			File.WriteAllText(Path, Text);
		}

		// the FTP details file (*.wftp) holds its XML as Base64 of the UTF-8 text
		public static string UnMix(string Value)
		{
			return Encoding.UTF8.GetString(Convert.FromBase64String(Value));
		}
	}
}

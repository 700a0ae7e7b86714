using System.Collections;
using System.Xml;

namespace Teltevex.Client
{
	/// <summary>
	/// The screens' strings, read from the Language.xml embedded in this assembly.
	/// </summary>
	public static class Language
	{
		private static Hashtable MyStrings;

		public static void Load()
		{
			Hashtable Strings = new Hashtable();
			XmlDocument Doc = new XmlDocument();
			using (System.IO.Stream S = typeof(Language).Assembly.GetManifestResourceStream("Teltevex.Client.Language.xml"))
				Doc.Load(S);
			foreach (XmlNode Node in Doc.DocumentElement.SelectNodes("s"))
				Strings[Node.Attributes["key"].Value] = Node.InnerText;
			MyStrings = Strings;
		}

		/// <summary>
		/// The string for Key, or the key itself where the file has none.
		/// </summary>
		public static string Get(string Key)
		{
			if (MyStrings == null)
				Load();
			string Value = MyStrings[Key] as string;
			return Value == null ? Key : Value;
		}

		public static string Get(string Key, string Arg)
		{
			return string.Format(Get(Key), Arg);
		}
	}
}

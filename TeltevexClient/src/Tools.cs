using System;
using System.IO;
using System.Reflection;

namespace Teltevex.Client
{
	/// <summary>
	/// Shared helpers; other areas add their members in Tools.*.cs.
	/// </summary>
	public static partial class Tools
	{
		// the running program's version
		public static Version Version
		{
			get { return (Assembly.GetEntryAssembly() ?? typeof(Tools).Assembly).GetName().Version; }
		}

		// reads a whole text file
		public static string Load(string Path)
		{
			return File.ReadAllText(Path);
		}

		// unparseable text becomes 0
		public static int ToInt(string Value)
		{
			int Result;
			int.TryParse(Value, out Result);
			return Result;
		}
	}
}

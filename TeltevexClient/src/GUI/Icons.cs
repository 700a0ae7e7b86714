/*
 * Hands out one blank bitmap per Tico, made on the first Get and kept in a Hashtable so every
 * caller shares it; LoadIcons only makes them early, and Dispose frees the kept ones.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Teltevex.Client.GUI
{
	/// <summary>
	/// The framework's icons: a blank placeholder image for each Tico.
	/// </summary>
	public static partial class Icons
	{
		static Hashtable MyIcons = new Hashtable();
		static Bitmap MyLogo = null;

		public static void LoadIcons(Tico[] Types)
		{
			for (int i = 0; i < Types.Length; i++)
				Get(Types[i]);
		}

		public static Bitmap Get(Tico Type)
		{
			if (!MyIcons.ContainsKey(Type))
				MyIcons[Type] = new Bitmap(16, 16);
			return (Bitmap)MyIcons[Type];
		}

		public static Bitmap TeltevexLogo
		{
			get
			{
				if (MyLogo == null)
					MyLogo = new Bitmap(160, 30);
				return MyLogo;
			}
		}

		/// <summary>
		/// After this, Get makes fresh bitmaps again.
		/// </summary>
		public static void Dispose()
		{
			foreach (Bitmap B in MyIcons.Values)
				B.Dispose();
			MyIcons.Clear();
		}
	}
}

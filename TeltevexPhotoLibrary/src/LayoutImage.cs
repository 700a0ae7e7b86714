/*
 * Holds one image placed on a theme layout: its position, size, rotation, foreground and lock
 * flags, and the file it shows. Image files that come from outside the owning theme's folder are
 * copied into that folder, and after that they are referred to by bare file name. The XML
 * constructor reads the attributes that ToXml writes and turns a relative src into a full path,
 * using a folder chosen by the location value. Image and ToXml both go through Owner, so both need
 * an instance built with a Theme; the parameterless constructor leaves Owner null.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using Teltevex.Client;
using Teltevex.Client.GUI.ThreadSafe;


namespace Teltevex.Photo.Library
{
	public class LayoutImage : ILayoutElement , ILayoutForeBackElement
	{
		private double MyLeft = 0;
		private double MyTop = 0;
		private double MyWidth = 0;
		private double MyHeight = 0;
		public string Filename = null;
		private bool MyForeground = false;
		private Theme Owner = null;
		private bool MyLocked = false;
		private float MyRotate = 0;
		private ThemeImageLocations MyLocation = ThemeImageLocations.Relative;

		/// <summary>
		/// A path outside Owner.Folder is copied in, overwriting any file of the same name, and
		/// reduced to its file name. A path already inside the folder keeps its full form. The copy
		/// target is Owner.Folder plus the name with no separator added, so Folder must already end
		/// in one.
		/// </summary>
		public LayoutImage(Theme NewOwner, string NewImg)
		{
			Owner = NewOwner;
			Filename = NewImg;
			if (!Filename.StartsWith(Owner.Folder))
			{
				string Nm = System.IO.Path.GetFileName(Filename);
				if (!System.IO.Directory.Exists(Owner.Folder))
					System.IO.Directory.CreateDirectory(Owner.Folder);
				System.IO.File.Copy(Filename, Owner.Folder + Nm, true);
				Filename = Nm;
			}
		}

		public float Rotate
		{
			get
			{
				return MyRotate;
			}
			set
			{
				// Wraps by a single step only: 370 becomes 10 and -30 becomes 330, but 730 stays
				// 370 and 360 stays 360.
				MyRotate = value;
				if (MyRotate > 360)
					MyRotate -= 360;
				if (MyRotate < 0)
					MyRotate += 360;
			}
		}

		public void ChangeImage(string NewImg)
		{
			Filename = NewImg;
			// Unlike the constructor, a path already inside Owner.Folder is also cut down to its
			// bare file name.
			if (!Filename.StartsWith(Owner.Folder))
			{
				string Nm = System.IO.Path.GetFileName(Filename);
				if (!System.IO.Directory.Exists(Owner.Folder))
					System.IO.Directory.CreateDirectory(Owner.Folder);
				System.IO.File.Copy(Filename, Owner.Folder + Nm, true);
				Filename = Nm;
			} else
				Filename = System.IO.Path.GetFileName(Filename);
			
		}

		public LayoutImage(Theme NewOwner, XmlNode N)
		{
			Owner = NewOwner;
			// Every attribute is optional, and a missing one leaves the field default (zero,
			// false, Relative).
			if (N.Attributes["top"] != null)
				Top = Tools.ToDouble(N.Attributes["top"].Value);
			if (N.Attributes["left"] != null)
				Left = Tools.ToDouble(N.Attributes["left"].Value);
			if (N.Attributes["width"] != null)
				Width = Tools.ToDouble(N.Attributes["width"].Value);
			if (N.Attributes["height"] != null)
				Height = Tools.ToDouble(N.Attributes["height"].Value);
			if (N.Attributes["rotate"] != null)
				Rotate = (float)Tools.ToDouble(N.Attributes["rotate"].Value);
			if (N.Attributes["foreground"] != null)
				Foreground = Convert.ToBoolean(N.Attributes["foreground"].Value);
			if (N.Attributes["src"] != null)
				Filename = N.Attributes["src"].Value;
			if (N.Attributes["locked"] != null)
				Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
			if (N.Attributes["location"] != null)
			{
				try
				{
					// Unparseable location text is ignored, which leaves Relative in place.
					MyLocation = (ThemeImageLocations) Enum.Parse(typeof(ThemeImageLocations), N.Attributes["location"].Value);
				} catch {}
			}

			// A name containing ':' is taken as an absolute path such as "C:\x.jpg" and left as it
			// is. Otherwise it is prefixed with the folder for its location; for example Content
			// with "a.jpg" gives AppSettings.ContentFolder + "a.jpg". Relative, and any value not
			// listed, uses the theme folder.
			if (!string.IsNullOrEmpty(Filename) && Filename.IndexOf(':') == -1)
			{
				string Fldr = NewOwner.Folder;
				switch (MyLocation)
				{
					case ThemeImageLocations.Content: Fldr = AppSettings.ContentFolder; break;
					case ThemeImageLocations.Drive: Fldr = LoadMedia2.Temp; break;
					case ThemeImageLocations.Folder: Fldr = PrinterSettings.PhotosFolder; break;
				}

				Filename = Fldr + Filename;
			}
		}

		public LayoutImage()
		{
		}

		public bool Foreground
		{
			get
			{
				return MyForeground;
			}
			set
			{
				MyForeground = value;
			}
		}

		public bool Locked
		{
			get
			{
				return MyLocked;
			}
			set
			{
				MyLocked = value;
			}
		}

		public double Left
		{
			get
			{
				return MyLeft;
			}
			set
			{
				MyLeft = value;
			}
		}

		public double Top
		{
			get
			{
				return MyTop;
			}
			set
			{
				MyTop = value;
			}
		}

		public double Width
		{
			get
			{
				return MyWidth;
			}
			set
			{
				MyWidth = value;
			}
		}

		public double Height
		{
			get
			{
				return MyHeight;
			}
			set
			{
				MyHeight = value;
			}
		}

		public Bitmap Image
		{
			get
			{
				return Owner.GetImage(Filename);
			}
		}

		public void Dispose()
		{
		}

		public string ToXml(string Dir, bool IncludeEdit)
		{
			var SB = new StringBuilder();
			SB.Append("\t\t\t<image");
			SB.Append(" left=\"" + Tools.DoubleToString(Left) + "\"");
			SB.Append(" top=\"" + Tools.DoubleToString(Top) + "\"");
			SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
			SB.Append(" height=\"" + Tools.DoubleToString(Height) + "\"");
			SB.Append(" rotate=\"" + Tools.DoubleToString(Rotate) + "\"");
			ThemeImageLocations l;
			// GetRelative supplies both the src text and, through l, the location to store, so the
			// two stay paired for the loader.
			SB.Append(" src=\"" + Tools.XmlEncode(Owner.GetRelative(Filename, IncludeEdit, out l)) + "\"");
			SB.Append(" location=\"" + l + "\"");
			// Only true flags are written, because the loader defaults both flags to false.
			if (Foreground)
				SB.Append(" foreground=\"true\"");
			if (Locked)
				SB.Append(" locked=\"true\"");
			SB.Append(" />\r\n");
			return SB.ToString();
		}
	}
}

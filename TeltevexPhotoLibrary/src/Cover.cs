using System;
using System.IO;
using System.Drawing;
using System.Xml;
using System.Text;
using Teltevex.Client;
using Teltevex.Client.User;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// Cover of the album.
	/// </summary>
	public class Cover
	{
		/// <summary>
		/// Create new cover with a name.
		/// </summary>
		/// <param name="NewName">New covers name.</param>
		public Cover(string NewName)
		{
			Name = NewName ;
		}

		/// <summary>
		/// Create new cover from xml node.
		/// </summary>
		/// <param name="N">Xml node to create from.</param>
		public Cover(System.Xml.XmlNode N)
		{
			// The name attribute is required. The others are optional and keep their defaults:
			// empty group, no image, price 1.
			Name = N.Attributes["name"].Value;

			if (N.Attributes["group"] != null)
			{
				Group = N.Attributes["group"].Value;
			}

			if (N.Attributes["image"] != null)
			{
				// The image is stored relative to the album folder and joined by plain
				// concatenation. Assigning through the property loads the bitmap at once.
				Filename = AlbumSettings.Folder + N.Attributes["image"].Value;
			}

			if (N.Attributes["price"] != null)
			{
				Price = Tools.ToDouble(N.Attributes["price"].Value);
			}			
		}

		/// <summary>
		/// Create new cover with unknown name.
		/// This is for preview.
		/// </summary>
		public Cover()
		{
			Name = "Unknown";
		}


		/// <summary>
		/// Dispose unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			if (Image != null)
			{
				Image.Dispose();
				Image = null;
			}
		}

		/// <summary>
		/// Name of this cover.
		/// </summary>
		public string Name = "";

		/// <summary>
		/// In which group this belongs to.
		/// </summary>
		public string Group = "";

		/// <summary>
		/// Filename of this. Note: this is only for image. This is not the same as xml representation containing the image filename.
		/// </summary>
		private string MyFilename = null;

		/// <summary>
		/// Get or set filename of image.
		/// </summary>
		public string Filename
		{
			get
			{
				return MyFilename;
			}

			set
			{
				// The old bitmap is released first, so a missing or unreadable file leaves Image
				// null while Filename keeps the new value.
				if (Image != null)
				{
					Image.Dispose();
					Image = null;
				}

				MyFilename = value;

				System.Diagnostics.Debug.WriteLine(MyFilename);

				if (!String.IsNullOrEmpty(MyFilename)
					&& System.IO.File.Exists(MyFilename))
				{
					Bitmap Img = null;
					try
					{
						Img = new Bitmap(MyFilename);


						// Files outside the album folder are copied into it under their bare file
						// name, overwriting any file of that name. From here on, Filename points
						// at the copy.
						if (!MyFilename.StartsWith(AlbumSettings.Folder))
						{
							string TempFilename = System.IO.Path.GetFileName(MyFilename);
							Img.Save(AlbumSettings.Folder + TempFilename);
							MyFilename = AlbumSettings.Folder + TempFilename;

						}

						// The pixels are copied into a fresh bitmap so the loaded one can be
						// disposed and the file is not held open.
						Image = new Bitmap(Img.Width, Img.Height);

						Graphics G = Graphics.FromImage(Image);
						G.DrawImage(Img, 0, 0, Img.Width, Img.Height);
						G.Dispose();
						Img.Dispose();
					}
					catch (Exception e)
					{
						if (Img != null)
							Img.Dispose();
						// Load errors are reported, not thrown; Image stays null.
						Teltevex.Client.User.Errors.AddError("Load Cover Image", e.Message, true);
					}

				}
			}
		}


		/// <summary>
		/// Price of a cover. Default 1.
		/// </summary>
		public double Price = 1 ;

		/// <summary>
		/// Image of this cover.
		/// </summary>
		public Bitmap Image = null;


		/// <summary>
		/// Make xml representation of this.
		/// </summary>
		/// <returns>Xml format of this.</returns>
		public string ToXml()
		{
			StringBuilder Result = new StringBuilder();


			Result.Append("<cover");

			if (!String.IsNullOrEmpty(Name))
			{
				Result.Append(" name=\"" + Tools.XmlEncode(Name) + "\"");
			}

			if (!String.IsNullOrEmpty(Group))
			{
				Result.Append(" group=\"" + Tools.XmlEncode(Group) + "\"");
			}
			
			// The image attribute is written only when a bitmap is loaded, and only as a file name
			// relative to the album folder. Price is always written.
			if (Image != null)
			{
				Result.Append(" image=\"" + Tools.XmlEncode(System.IO.Path.GetFileName(Filename)) + "\"");
			}

			Result.Append(" price=\"" + Tools.DoubleToString(Price) + "\"");

			Result.Append(" />");

			return Result.ToString();
		}
	}
}

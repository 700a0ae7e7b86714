/*
 * Models a photo album product with a name, cover groups, page count, size, price, fold style and
 * optional image, built from a name or from an XML node and written back out by ToXml. Setting
 * Filename loads the image, copies it into AlbumSettings.Folder when it lies elsewhere, and keeps
 * an in-memory copy in Image, which Dispose releases. The two theme queries scan every theme in
 * AlbumSettings and keep those whose layout check accepts this album.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Drawing;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
    public class Album
    {
        public string Name = null;
        public string CoverGroups = null;
        /// <summary>
        /// Defaults kept when the XML node lacks pages, width or height; ToXml writes each of these
        /// only when positive.
        /// </summary>
        public int Pages = 10;
        public double Width = 21;
        public double Height = 29.7;
        public double Price = 0;
        public Bitmap Image = null;
        public AlbumFolds Fold = AlbumFolds.None;
        /// <summary>
        /// Backing field for Filename; after a load from outside AlbumSettings.Folder it points to
        /// the copy inside that folder.
        /// </summary>
        private string MyFilename = null;

        public Album(string NewName)
        {
            Name = NewName;
        }

        /// <summary>
        /// The name attribute must be present; every other attribute is optional and leaves its
        /// field default when absent.
        /// </summary>
        public Album(XmlNode N)
        {
            Name = N.Attributes["name"].Value;
            if (N.Attributes["covergroups"] != null) CoverGroups = N.Attributes["covergroups"].Value;
            if (N.Attributes["width"] != null) Width = Tools.ToDouble(N.Attributes["width"].Value);
            if (N.Attributes["height"] != null) Height = Tools.ToDouble(N.Attributes["height"].Value);
            if (N.Attributes["pages"] != null) Pages = Tools.ToInt(N.Attributes["pages"].Value);
            if (N.Attributes["fold"] != null)
            {
                // Parsing ignores case, and an unknown fold value is swallowed so Fold stays None.
                try
                {
                    Fold = (AlbumFolds)Enum.Parse(typeof(AlbumFolds), N.Attributes["fold"].Value, true);
                }
                catch
                {
                }
            }
            if (N.Attributes["price"] != null)
            {
                try
                {
                    Price = Tools.ToDouble(N.Attributes["price"].Value);
                }
                catch
                {
                }
            }
            // Only a bare file name is stored in XML, so the folder is prefixed here; assigning
            // Filename triggers the image load.
            if (N.Attributes["image"] != null) Filename = AlbumSettings.Folder + N.Attributes["image"].Value;
        }

        public Album()
        {
            Name = "Unknown";
        }

        public void Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
        }

        public string Filename
        {
            get
            {
                return MyFilename;
            }
            set
            {
                // The old bitmap is released first, so if the file is missing or fails to load,
                // Image stays null and ToXml writes no image attribute.
                if (Image != null)
                {
                    Image.Dispose();
                    Image = null;
                }
                MyFilename = value;
                if (!string.IsNullOrEmpty(MyFilename) && File.Exists(MyFilename))
                {
                    Bitmap NewImage = null;
                    try
                    {
                        NewImage = new Bitmap(MyFilename);
                        // A file outside the folder is saved there under the same name,
                        // overwriting any file of that name, and MyFilename is redirected to the
                        // copy.
                        if (!MyFilename.StartsWith(AlbumSettings.Folder))
                        {
                            string Filename = System.IO.Path.GetFileName(MyFilename);
                            NewImage.Save(AlbumSettings.Folder + Filename);
                            MyFilename = AlbumSettings.Folder + Filename;
                        }
                        // Drawing into a fresh bitmap lets NewImage be disposed, so Image holds no
                        // lock on the source file.
                        Image = new Bitmap(NewImage.Width, NewImage.Height);
                        Graphics G = Graphics.FromImage(Image);
                        G.DrawImage(NewImage, 0, 0, NewImage.Width, NewImage.Height);
                        G.Dispose();
                        NewImage.Dispose();
                    }
                    catch (Exception ex)
                    {
                        if (NewImage != null)
                            NewImage.Dispose();
                        // Load failures are reported rather than thrown; MyFilename keeps the
                        // assigned path even though Image is null.
                        Client.User.Errors.AddError("Load Album Image", ex.Message, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns, in AlbumSettings order, the themes whose HasLayout accepts this album, or an
        /// empty array when none do.
        /// </summary>
        public Theme[] GetAvailableBlankThemes()
        {
            System.Collections.ArrayList Results = new System.Collections.ArrayList();
            for (int i = 0; i < AlbumSettings.ThemeCount; i++)
            {
                Theme T = AlbumSettings.GetTheme(i);
                if (T.HasLayout(this))
                {
                    Results.Add(T);
                }
            }
            Theme[] ResultsArray = new Theme[Results.Count];
            for (int i = 0; i < ResultsArray.Length; i++) ResultsArray[i] = (Theme)Results[i];
            return ResultsArray;
        }
        /// <summary>
        /// Same scan as GetAvailableBlankThemes, but filtered by HasFullLayout.
        /// </summary>
        public Theme[] GetAvailableFullThemes()
        {
            System.Collections.ArrayList Results = new System.Collections.ArrayList();
            for (int i = 0; i < AlbumSettings.ThemeCount; i++)
            {
                Theme T = AlbumSettings.GetTheme(i);
                if (T.HasFullLayout(this))
                {
                    Results.Add(T);
                }
            }
            Theme[] ResultsArray = new Theme[Results.Count];
            for (int i = 0; i < ResultsArray.Length; i++) ResultsArray[i] = (Theme)Results[i];
            return ResultsArray;
        }

        public string ToXml()
        {
            StringBuilder SB = new StringBuilder();
            SB.Append("<album");
            if (!string.IsNullOrEmpty(Name)) SB.Append(" name=\"" + Tools.XmlEncode(Name) + "\"");
            if (!string.IsNullOrEmpty(CoverGroups)) SB.Append(" covergroups=\"" + Tools.XmlEncode(CoverGroups) + "\"");
            if (Fold != AlbumFolds.None) SB.Append(" fold=\"" + Fold.ToString() + "\"");
            if (Width > 0) SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
            if (Height > 0) SB.Append(" height=\"" + Tools.DoubleToString(Height) + "\"");
            if (Pages > 0) SB.Append(" pages=\"" + Pages.ToString() + "\"");
            if (Price > 0) SB.Append(" price=\"" + Tools.ToMoney((float)Price) + "\"");
            // Writing only the file name relies on the image living in AlbumSettings.Folder, which
            // the Filename setter arranges when it copies the file.
            if (Image != null) SB.Append(" image=\"" + Tools.XmlEncode(System.IO.Path.GetFileName(this.Filename)) + "\"");
            SB.Append(" />");

            return SB.ToString();
        }
    }
}

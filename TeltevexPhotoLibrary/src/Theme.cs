/*
 * Loads, holds and saves a photo album theme: a name, an optional background image and a list of
 * Layout objects, read from an XML file or parsed document and written back through ToXml and
 * Save. Every file path is built by concatenating onto Folder, which the second constructor and
 * Rename derive from the sanitized name. Layout images come through GetImage, which copies each
 * file into a detached bitmap and caches it by its source string until Clear or Dispose empties
 * the cache. Layout lookups compare an album's pages, width, height and fold against each layout
 * in list order.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Xml;
using System.Drawing;


using Teltevex.Client;

namespace Teltevex.Photo.Library
{
    public class Theme
    {

        public string Name = null;
        /// <summary>
        /// Directory holding the theme file and its images, ending in a separator. GetImage,
        /// GetRelative, Save and the Filename setter all prepend it to build paths.
        /// </summary>
        public string Folder = null;
        private string MyFilename = null;
        /// <summary>
        /// File name used by Save: the loaded file's own name in the first constructor, and
        /// Theme.xml otherwise.
        /// </summary>
        private string ThemeFilename = null;
        /// <summary>
        /// Background image, replaced every time Filename is set and written to XML only by its
        /// file name.
        /// </summary>
        public Bitmap Image = null;

        /// <summary>
        /// Layout objects in file order. The lookups return the first match, so order decides which
        /// of two equal-size layouts wins.
        /// </summary>
        private ArrayList MyLayouts = new ArrayList();
        /// <summary>
        /// Maps the exact source string to a loaded Bitmap, or to null when loading failed. A
        /// failed source is therefore not retried until Clear or Dispose empties the table.
        /// </summary>
        private Hashtable MyImages = new Hashtable();

        /// <summary>
        /// Written to XML only when false, so a file without the attribute reads back as true.
        /// </summary>
        public bool AllowBackColor = true;

        /// <summary>
        /// Reads a theme file from disk. The root must carry a name attribute, because its Value is
        /// read without a null check and a missing attribute throws.
        /// </summary>
        public Theme(string NewFilename)
        {
            ThemeFilename = Path.GetFileName(NewFilename);
            XmlDocument doc = new XmlDocument();
            doc.Load(NewFilename);
            // The trailing separator is required because every path in this class is built by
            // plain concatenation onto Folder. Folder must be set before Filename is assigned,
            // since the setter compares against it.
            Folder = Path.GetDirectoryName(NewFilename) + Path.DirectorySeparatorChar;

            XmlNode xml = doc.DocumentElement;
            Name = xml.Attributes["name"].Value;

            if (xml.Attributes["image"] != null)
            {
                // Assigning Filename runs the setter, which loads Image from this path.
                Filename = Folder + xml.Attributes["image"].Value;
                if (File.Exists(Filename))
                {
                    try
                    {
                        Bitmap temp = new Bitmap(Filename);
                        Bitmap MyImage = new Bitmap(temp.Width, temp.Height);
                        Graphics gra = Graphics.FromImage(MyImage);
                        gra.DrawImage(temp, 0, 0, temp.Width, temp.Height);
                        gra.Dispose();
                        temp.Dispose();
                        MyImage.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Client.User.Errors.AddError("Load Theme Image", ex.Message, true);
                    }
                }
            }

            if (xml.Attributes["allowbackcolor"] != null)
            {
                // The comparison ignores case, so "True" or "TRUE" give true and any other text
                // gives false.
                AllowBackColor = xml.Attributes["allowbackcolor"].Value.ToLower() == "true";
            }

            // Each child node of the root becomes one Layout. A node that fails to parse is logged
            // and skipped, and the remaining nodes still load.
            xml = doc.DocumentElement.FirstChild;
            while (xml != null)
            {
                try
                {
                    MyLayouts.Add(new Layout(this, xml));
                }
                catch (Exception ex)
                {
                    Client.User.Errors.AddError("Load Theme Layout", ex.Message, true);
                }
                xml = xml.NextSibling;
            }


        } // EO constructor

        /// <summary>
        /// Builds a theme under a new name from an already parsed document. Folder comes from the
        /// new name and OldFolder from the name stored in the document, so the image is looked for
        /// in the new folder first and then in the old theme's folder. The allowbackcolor attribute
        /// is not read here, so AllowBackColor keeps its default of true.
        /// </summary>
        public Theme(XmlDocument Doc, string NewName)
        {
            XmlNode xml = Doc.DocumentElement;
            Name = NewName;
            string OldName = xml.Attributes["name"].Value;

            Folder = AlbumSettings.Folder + @"Themes\" + GetName(Name) + @"\";
            string OldFolder = AlbumSettings.Folder + @"Themes\" + GetName(OldName) + @"\";
            ThemeFilename = "Theme.xml";

            if (xml.Attributes["image"] != null)
            {
                Filename = xml.Attributes["image"].Value;
                if (File.Exists(Folder + Filename))
                {
                    try
                    {
                        Bitmap temp = new Bitmap((Folder + Filename).Replace('\\', '/'));
                        Image = new Bitmap(temp.Width, temp.Height);
                        Graphics gra = Graphics.FromImage(Image);
                        gra.DrawImage(temp, 0, 0, temp.Width, temp.Height);
                        gra.Dispose();
                        temp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Client.User.Errors.AddError("Load Theme Image", ex.Message, true);
                    }
                }
                else if (File.Exists(OldFolder + Filename))
                {
                    try
                    {
                        Bitmap temp = new Bitmap((OldFolder + Filename).Replace('\\', '/'));
                        Image = new Bitmap(temp.Width, temp.Height);
                        Graphics gra = Graphics.FromImage(Image);
                        gra.DrawImage(temp, 0, 0, temp.Width, temp.Height);
                        gra.Dispose();
                        temp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        Client.User.Errors.AddError("Load Theme Image", ex.Message, true);
                    }
                }
            }

            xml = Doc.DocumentElement.FirstChild;
            while (xml != null)
            {
                try
                {
                    MyLayouts.Add(new Layout(this, xml));
                }
                catch (Exception ex)
                {
                    Client.User.Errors.AddError("Load Theme Layout", ex.Message, true);
                }
                xml = xml.NextSibling;
            }


        } // EO constructor

        /// <summary>
        /// Placeholder theme with no layouts and no image. Save would write it into a
        /// Themes\Unknown folder.
        /// </summary>
        public Theme()
        {
            Name = "Unknown";
            Folder = AlbumSettings.Folder + @"Themes\Unknown\";
            ThemeFilename = "Theme.xml";
        }

        /// <summary>
        /// True when an included layout matches the album's pages, width, height and fold and has
        /// at least one page. HasFullLayout adds the HasFull condition, and GetLayout(Album) drops
        /// the Include check and returns the layout itself.
        /// </summary>
        public bool HasLayout(Album NewAlbum)
        {
            for (int i = 0; i < MyLayouts.Count; i++)
            {
                Layout temp = (Layout)MyLayouts[i];
                if (temp.Include)
                {
                    if ((temp.Pages == NewAlbum.Pages) && (temp.Width == NewAlbum.Width) && (temp.Height == NewAlbum.Height) && (temp.Fold == NewAlbum.Fold))
                    {
                        if (temp.PageCount > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        } // EO HasLayout

        public void ClearLayout(Layout L)
        {
            MyLayouts.Remove(L);
        } // EO ClearLayout

        public bool HasFullLayout(Album NewAlbum)
        {
            for (int i = 0; i < MyLayouts.Count; i++)
            {
                Layout temp = (Layout)MyLayouts[i];
                if (temp.Include)
                {
                    if (temp.HasFull && (temp.Pages == NewAlbum.Pages) && (temp.Width == NewAlbum.Width) && (temp.Height == NewAlbum.Height) && (temp.Fold == NewAlbum.Fold))
                    {
                        if (temp.PageCount > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        } // EO HasFullLayout

        /// <summary>
        /// Returns the first matching layout with PageCount above zero whether or not it is
        /// included, or null when none matches.
        /// </summary>
        public Layout GetLayout(Album NewAlbum)
        {
            for (int i = 0; i < MyLayouts.Count; i++)
            {
                Layout temp = (Layout)MyLayouts[i];
                if ((temp.Pages == NewAlbum.Pages) && (temp.Width == NewAlbum.Width) && (temp.Height == NewAlbum.Height) && (temp.Fold == NewAlbum.Fold))
                {
                    if (temp.PageCount > 0)
                    {
                        return temp;
                    }
                }
            }
            return null;
        } // EO GetLayout

        /// <summary>
        /// Setting the value first disposes and clears the previous Image. A missing or unreadable
        /// file therefore leaves Image null while MyFilename still holds the new value.
        /// </summary>
        public string Filename
        {
            get
            {
                return MyFilename;
            }
            set
            {
                if (Image != null)
                {
                    Image.Dispose();
                    Image = null;
                }
                MyFilename = value;
                if (!string.IsNullOrEmpty(MyFilename) && File.Exists(MyFilename))
                {
                    Bitmap temp = null;
                    try
                    {
                        temp = new Bitmap(MyFilename);

                        // An image from outside the theme folder is copied into it, and MyFilename
                        // is rewritten to point at the copy once it is written.
                        if (!MyFilename.StartsWith(Folder))
                        {
                            string Local = Path.GetFileName(MyFilename);
                            temp.Save(Folder + Local);
                            MyFilename = Folder + Local;
                        }


                        // Drawing into a fresh bitmap and then disposing temp releases the source
                        // file, because a Bitmap opened from a path keeps that file locked until
                        // it is disposed.
                        Image = new Bitmap(temp.Width, temp.Height);
                        Graphics gra = Graphics.FromImage(Image);
                        gra.DrawImage(temp, 0, 0, temp.Width, temp.Height);
                        gra.Dispose();
                        temp.Dispose();
                    }
                    catch (Exception ex)
                    {
                        // temp is disposed here because an exception after it was opened would
                        // otherwise skip the dispose above and leave the file locked.
                        if (temp != null)
                            temp.Dispose();
                        Client.User.Errors.AddError("Load Theme Image", ex.Message, true);
                    }
                }
            }
        } //EO Filename

        public void AddLayout(Layout NewLayout)
        {
            MyLayouts.Add(NewLayout);
        } // EO AddLayout

        /// <summary>
        /// Moves the theme's folder to the one derived from the new name. Any folder already at the
        /// destination is deleted first, so Directory.Move does not fail on an existing target.
        /// When both names sanitize to the same folder, only Name changes.
        /// </summary>
        public void Rename(string NewName)
        {
            // A name with no allowed character would make the folder the Themes directory itself.
            if (GetName(NewName) == null)
                return;
            Name = NewName;
            string OldFolder = Folder;
            Folder = AlbumSettings.Folder + @"Themes\" + GetName(Name) + @"\";
            try
            {
                if (Directory.Exists(OldFolder) && OldFolder != Folder)
                {
                    if (Directory.Exists(Folder))
                    {
                        Directory.Delete(Folder, true);
                    }
                    Directory.Move(OldFolder, Folder);
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("The theme folder could not be changed.\r\n" + ex.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        } // EO Rename

        /// <summary>
        /// Creates the folder when a new or renamed theme has none yet, then writes ToXml to Folder
        /// plus ThemeFilename.
        /// </summary>
        public void Save()
        {
            if (!Directory.Exists(Folder))
            {
                Directory.CreateDirectory(Folder);
            }
            Tools.Save(Folder + ThemeFilename, ToXml());
        } // EO Save

        /// <summary>
        /// Keeps letters, digits, space and the characters _ + - ' = ! and drops everything else,
        /// so "Beach: Summer?" becomes "Beach Summer". MyResult starts as null and only becomes a
        /// string once a character is appended, so an input with no allowed character, including an
        /// empty one, returns null.
        /// </summary>
        private string GetName(string Value)
        {
            string MyResult = null;
            for (int i = 0; i < Value.Length; i++)
            {
                char c = Value[i];
                if (Char.IsLetterOrDigit(c) || c == ' ' || c == '_' || c == '+' || c == '-' || c == '\'' || c == '=' || c == '!')
                {
                    MyResult += c;
                }
            }
            return MyResult;
        } // EO GetName

        /// <summary>
        /// Disposes every cached bitmap and empties the cache, so later GetImage calls reload from
        /// disk. With ToOriginal each layout's ClearItems also runs, while the background Image and
        /// the layout list stay as they are.
        /// </summary>
        public void Clear(bool ToOriginal)
        {
            IDictionaryEnumerator Entry = MyImages.GetEnumerator();
            while (Entry.MoveNext())
            {
                if (Entry.Value != null)
                {
                    ((Bitmap)Entry.Value).Dispose();
                }
            }
            MyImages.Clear();
            if (ToOriginal)
            {
                for (int i = 0; i < MyLayouts.Count; i++)
                {
                    ((Layout)MyLayouts[i]).ClearItems();
                }
            }
        } // EO Clear

        /// <summary>
        /// Releases the background image, every layout and every cached bitmap. Afterwards
        /// LayoutCount is zero and every layout lookup finds nothing.
        /// </summary>
        public void Dispose()
        {
            if (Image != null)
            {
                Image.Dispose();
                Image = null;
            }
            for (int i = 0; i < MyLayouts.Count; i++)
            {
                ((Layout)MyLayouts[i]).Dispose();
            }
            MyLayouts.Clear();
            IDictionaryEnumerator Entry = MyImages.GetEnumerator();
            while (Entry.MoveNext())
            {
                if (Entry.Value != null)
                {
                    ((Bitmap)Entry.Value).Dispose();
                }
            }
            MyImages.Clear();
        } // EO Dispose

        /// <summary>
        /// Turns an image path into the short form stored in layouts, together with the base it is
        /// relative to. Without IncludeEdit, a rooted path keeps only its file name and Location
        /// stays Relative. With IncludeEdit, the path is made absolute against Folder and the first
        /// matching prefix, tried in the order Temp, PhotosFolder, Letter, ContentFolder, is cut
        /// off. For example, ContentFolder + "Frames\a.png" gives "Frames\a.png" with Location
        /// Content, and GetImage(Src, Location) rebuilds the full path from that pair. When no
        /// prefix matches, the absolute path is returned with Location Relative.
        /// </summary>
        public string GetRelative(string Src, bool IncludeEdit, out ThemeImageLocations Location)
        {
            Location = ThemeImageLocations.Relative;
            if (!IncludeEdit)
            {
                // A rooted path is absolute; only its file name is kept.
                if (Path.IsPathRooted(Src))
                {
                    return Path.GetFileName(Src);
                }
                else
                {
                    return Src;
                }
            }
            else
            {
                string Result = Src;
                if (!Path.IsPathRooted(Src))
                {
                    Result = Folder + Src;
                }
                if (Result.StartsWith(LoadMedia2.Temp))
                {
                    Result = Result.Substring(LoadMedia2.Temp.Length);
                    Location = ThemeImageLocations.Drive;
                }
                else if (Result.StartsWith(PrinterSettings.PhotosFolder))
                {
                    Result = Result.Substring(PrinterSettings.PhotosFolder.Length);
                    Location = ThemeImageLocations.Folder;
                }
                else if (Result.StartsWith(LoadMedia2.Letter))
                {
                    Result = Result.Substring(LoadMedia2.Letter.Length);
                    Location = ThemeImageLocations.Drive;
                }
                else if (Result.StartsWith(AppSettings.ContentFolder))
                {
                    Result = Result.Substring(AppSettings.ContentFolder.Length);
                    Location = ThemeImageLocations.Content;
                }
                return Result;
            }
        } // EO GetRelative

        /// <summary>
        /// Returns the cached entry for Src whenever the key exists, even a cached null, so a
        /// source that failed once stays null. Otherwise it loads the file, copies it into a new
        /// bitmap so the file is released, and caches it under the original Src string. A relative
        /// and an absolute spelling of the same file are therefore cached separately.
        /// </summary>
        public Bitmap GetImage(string Src)
        {
            if (MyImages.ContainsKey(Src))
            {
                return (Bitmap)MyImages[Src];
            }
            else
            {
                try
                {
                    string Entire = Src;
                    // Sources that are not rooted are taken as relative to the theme folder.
                    if (!Path.IsPathRooted(Entire))
                    {
                        Entire = Folder + Src;
                    }
                    Bitmap temp = new Bitmap(Entire.Replace('\\', '/'));
                    Bitmap MyImage = new Bitmap(temp.Width, temp.Height);
                    Graphics gra = Graphics.FromImage(MyImage);
                    gra.DrawImage(temp, 0, 0, temp.Width, temp.Height);
                    gra.Dispose();
                    temp.Dispose();
                    MyImages.Add(Src, MyImage);
                    return MyImage;
                }
                catch
                {
                    MyImages.Add(Src, null);
                    return null;
                }
            }
        } //EO GetImage

        /// <summary>
        /// Loads Src relative to the base folder chosen by Location, with Relative falling back to
        /// Folder. The cache is shared with the other overload and keyed by Src alone, so the same
        /// Src requested under two locations returns whichever copy was loaded first.
        /// </summary>
        public Bitmap GetImage(string Src, ThemeImageLocations Location)
        {
            if (MyImages.ContainsKey(Src))
            {
                return (Bitmap)MyImages[Src];
            }
            else
            {
                try
                {
                    string Entire = Folder;
                    switch (Location)
                    {
                        case ThemeImageLocations.Content:
                            Entire = AppSettings.ContentFolder;
                            break;
                        case ThemeImageLocations.Drive:
                            Entire = LoadMedia2.Temp;
                            break;
                        case ThemeImageLocations.Folder:
                            Entire = PrinterSettings.PhotosFolder;
                            break;
                    }

                    Entire += Src;
                    // A missing file is cached as null without throwing, just as a load failure is
                    // in the catch below.
                    if (!File.Exists(Entire))
                    {
                        MyImages.Add(Src, null);
                        return null;
                    }
                    else
                    {
                        Bitmap temp = new Bitmap(Entire.Replace('\\', '/'));
                        Bitmap MyImage = new Bitmap(temp.Width, temp.Height);
                        Graphics gra = Graphics.FromImage(MyImage);
                        gra.DrawImage(temp, 0, 0, temp.Width, temp.Height);
                        gra.Dispose();
                        temp.Dispose();
                        MyImages.Add(Src, MyImage);
                        return MyImage;
                    }
                }
                catch
                {
                    MyImages.Add(Src, null);
                    return null;
                }
            }
        } //EO GetImage

        /// <summary>
        /// The image attribute holds only the file name, which the first constructor resolves
        /// against Folder again when the theme is loaded. Layouts are appended in list order, so a
        /// reload keeps the same lookup priority.
        /// </summary>
        public string ToXml()
        {
            StringBuilder MyResult = new StringBuilder();
            MyResult.Append("<theme");
            if (!string.IsNullOrEmpty(Name))
            {
                MyResult.Append(" name=\"" + Tools.XmlEncode(Name) + "\"");
            }
            if (Image != null)
            {
                MyResult.Append(" image=\"" + Tools.XmlEncode(Path.GetFileName(Filename)) + "\"");
            }
            if (!AllowBackColor)
            {
                MyResult.Append(" allowbackcolor=\"false\"");
            }
            MyResult.Append(" >\r\n");
            for (int i = 0; i < MyLayouts.Count; i++)
            {
                MyResult.Append(((Layout)MyLayouts[i]).ToXml(null, null, false));
            }
            MyResult.Append("</theme>");
            return MyResult.ToString();
        } //ToXml

        public int LayoutCount
        {
            get
            {
                return MyLayouts.Count;
            }
        } // EO LayoutCount

        /// <summary>
        /// An index at or above the count, or -1, returns a new empty Layout rather than null. Any
        /// other negative value reaches the ArrayList indexer, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public Layout GetLayout(int Index)
        {
            if (Index >= MyLayouts.Count || Index == -1)
            {
                return new Layout();
            }
            else
            {
                return (Layout)MyLayouts[Index];
            }
        }

    } // EO Theme class
} // EO namespace

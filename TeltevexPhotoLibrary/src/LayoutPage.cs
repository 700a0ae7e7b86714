/*
 * Holds one album page: seven typed lists of layout elements (photos, images, rectangles, texts,
 * indexes, calendars, logos) plus left and right background colors and images. Each background
 * value has a default copy, loaded from the page XML, and a current copy that editing changes. The
 * XML constructor reads the page attributes, then walks the child nodes and builds one element per
 * recognised tag. ToXml writes the page back, using current values when IncludeEdit is true and
 * defaults otherwise. Background image strings are stored as rooted paths or relative names, and
 * GetLocation resolves relative names against a folder picked by a location kind.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Collections;
using System.IO;
using Teltevex.Client.GUI;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
    public class LayoutPage
    {
        /// <summary>
        /// Elements are stored untyped; each Get, Dispose and ToXml loop casts to the list's own
        /// element type, so each list must hold only that type.
        /// </summary>
        ArrayList MyPhotos = new ArrayList();
        ArrayList MyRectangles = new ArrayList();
        ArrayList MyTexts = new ArrayList();
        ArrayList MyImages = new ArrayList();
        ArrayList MyIndexs = new ArrayList();
        ArrayList MyCalendars = new ArrayList();
        ArrayList MyLogos = new ArrayList();
        /// <summary>
        /// Theme handed to every element built from XML; ToXml also uses it to turn current
        /// background images into relative names.
        /// </summary>
        Theme Owner = null;
        public Layout OwnerLayout = null;
        /// <summary>
        /// Picks the attribute set in ToXml: separate left and right background attributes when
        /// true, one shared set, taken from the left side, when false.
        /// </summary>
        public bool Double = false;
        /// <summary>
        /// Kept as given by the caller; nothing in this class reads it.
        /// </summary>
        public int PageNumber = 0;

        public LayoutPage() { }
        /// <summary>
        /// Builds an empty page with white backgrounds and no images; the theme is taken from the
        /// layout, so NewOwnerLayout must not be null.
        /// </summary>
        public LayoutPage(Layout NewOwnerLayout, int NewPageNumber)
        {
            PageNumber = NewPageNumber;
            OwnerLayout = NewOwnerLayout;
            Owner = NewOwnerLayout.Theme;
        }

        /// <summary>
        /// Set only by the XML constructor, when a child photo carries a non-empty Preset; Clear
        /// and Delete leave it unchanged.
        /// </summary>
        bool MyHasFull = false;

        /// <summary>
        /// Attribute blocks run in a set order so the shared form is applied first and the
        /// side-specific form overrides it. For example, backcolor="red" with leftbackcolor="blue"
        /// gives a blue left side and a red right side.
        /// </summary>
        public LayoutPage(Theme NewOwner, Layout NewOwnerLayout, System.Xml.XmlNode N, int NewPageNumber, string RelativeFolder)
        {
            this.PageNumber = NewPageNumber;
            this.Owner = NewOwner;
            this.OwnerLayout = NewOwnerLayout;


            // Convert.ToBoolean accepts only "true" or "false" (any case); any other text throws
            // out of the constructor.
            if (N.Attributes["double"] != null)
            {
                this.Double = Convert.ToBoolean(N.Attributes["double"].Value);
            }
            if (N.Attributes["backcolor"] != null)
            {
                DefaultLeftBackColor = Art.ToColor(N.Attributes["backcolor"].Value, Color.White);
                LeftBackColor = DefaultLeftBackColor;
                DefaultRightBackColor = Art.ToColor(N.Attributes["backcolor"].Value, Color.White);
                RightBackColor = DefaultRightBackColor;
            }
            if (N.Attributes["leftbackcolor"] != null)
            {
                DefaultLeftBackColor = Art.ToColor(N.Attributes["leftbackcolor"].Value, Color.White);
                LeftBackColor = DefaultLeftBackColor;
            }
            if (N.Attributes["rightbackcolor"] != null)
            {
                DefaultRightBackColor = Art.ToColor(N.Attributes["rightbackcolor"].Value, Color.White);
                RightBackColor = DefaultRightBackColor;
            }
            if (N.Attributes["backimage"] != null)
            {
                MyDefaultLeftBackImage = N.Attributes["backimage"].Value;
                MyLeftBackImage = MyDefaultLeftBackImage;
                MyDefaultRightBackImage = N.Attributes["backimage"].Value;
                MyRightBackImage = MyDefaultRightBackImage;
            }
            if (N.Attributes["leftbackimage"] != null)
            {
                MyDefaultLeftBackImage = N.Attributes["leftbackimage"].Value;
                MyLeftBackImage = MyDefaultLeftBackImage;
            }
            if (N.Attributes["rightbackimage"] != null)
            {
                MyDefaultRightBackImage = N.Attributes["rightbackimage"].Value;
                MyRightBackImage = MyDefaultRightBackImage;
            }

            // A value that is not a ThemeImageLocations name makes Enum.Parse throw; the empty
            // catch keeps both sides at their previous location, which starts as Relative.
            if (N.Attributes["backimagelocation"] != null)
            {
                try
                {
                    MyLeftBackImageLocation = (ThemeImageLocations)Enum.Parse(typeof(ThemeImageLocations), N.Attributes["backimagelocation"].Value);
                    MyRightBackImageLocation = (ThemeImageLocations)Enum.Parse(typeof(ThemeImageLocations), N.Attributes["backimagelocation"].Value);
                    MyDefaultLeftBackImageLocation = MyLeftBackImageLocation;
                    MyDefaultRightBackImageLocation = MyRightBackImageLocation;
                }
                catch
                {
                }
            }
            if (N.Attributes["leftbackimagelocation"] != null)
            {
                try
                {
                    MyLeftBackImageLocation = (ThemeImageLocations)Enum.Parse(typeof(ThemeImageLocations), N.Attributes["leftbackimagelocation"].Value);
                    MyDefaultLeftBackImageLocation = MyLeftBackImageLocation;
                }
                catch
                {
                }
            }
            if (N.Attributes["rightbackimagelocation"] != null)
            {
                try
                {
                    MyRightBackImageLocation = (ThemeImageLocations)Enum.Parse(typeof(ThemeImageLocations), N.Attributes["rightbackimagelocation"].Value);
                    MyDefaultRightBackImageLocation = MyRightBackImageLocation;
                }
                catch
                {
                }
            }
            
            // From here N walks the child elements; the page's own attributes have all been read
            // by this point.
            N = N.FirstChild;

            LayoutPhoto lp = null;
            while (!(N == null))
            {
                // Tag names are matched in lower case, so "Photo" and "PHOTO" both count; tags not
                // listed below are skipped without error.
                switch (N.Name.ToLower())
                {
                    case "photo":
                        lp = new LayoutPhoto(Owner, N, RelativeFolder);
                        // A photo with a preset marks the whole page through HasFull and echoes
                        // the preset to the console.
                        if (!string.IsNullOrEmpty(lp.Preset))
                        {
                            Console.WriteLine(lp.Preset);
                            MyHasFull = true;
                        }
                        MyPhotos.Add(lp);
                        break;
                    case "image":
                        MyImages.Add(new LayoutImage(this.Owner, N));
                        break;
                    case "rectangle":
                        MyRectangles.Add(new LayoutRectangle(this.Owner, N));
                        break;
                    case "logo":
                        MyLogos.Add(new LayoutLogo(this.Owner, N));
                        break;
                    case "text":
                        MyTexts.Add(new LayoutText(this.Owner, N));
                        break;
                    case "index":
                        MyIndexs.Add(new LayoutIndex(this.Owner, N));
                        break;
                    case "calendar":
                        MyCalendars.Add(new LayoutCalendar(this.Owner, N));
                        break;
                }
                N = N.NextSibling;
            }

        }

        /// <summary>
        /// Removes the elements flagged Temp, looking only at photos and texts, and puts both
        /// background colors back to their defaults. Background images stay as they are.
        /// </summary>
        public void ClearTemp()
        {
            int i;
            LayoutPhoto LP;
            // Walks from the end so RemoveAt does not shift an unvisited element into the index
            // just checked.
            for (i = MyPhotos.Count - 1; i >= 0; i--)
            {
                LP = (LayoutPhoto)MyPhotos[i];
                if (LP.Temp)
                {
                    MyPhotos.RemoveAt(i);
                }
            }
            for (i = MyTexts.Count - 1; i >= 0; i--)
            {
                LayoutText LT = (LayoutText)MyTexts[i];
                if (LT.Temp)
                {
                    MyTexts.RemoveAt(i);
                }
            }
            LeftBackColor = DefaultLeftBackColor;
            RightBackColor = DefaultRightBackColor;
        }

        /// <summary>
        /// No duplicate check: adding the same element twice lists it twice, and ToXml then writes
        /// it twice.
        /// </summary>
        public void AddPhoto(LayoutPhoto NewPhoto)
        {
            this.MyPhotos.Add(NewPhoto);
        }

        public void AddRectangle(LayoutRectangle NewRectangle)
        {
            this.MyRectangles.Add(NewRectangle);
        }

        public void AddLogo(LayoutLogo NewLogo)
        {
            this.MyLogos.Add(NewLogo);
        }

        public bool HasFull
        {
            get { return MyHasFull; }
        }
        public void AddText(LayoutText NewText)
        {
            this.MyTexts.Add(NewText);
        }

        public void AddIndex(LayoutIndex NewIndex)
        {
            this.MyIndexs.Add(NewIndex);
        }

        public void AddCalendar(LayoutCalendar NewCalendar)
        {
            this.MyCalendars.Add(NewCalendar);
        }

        public void AddImage(LayoutImage NewImage)
        {
            this.MyImages.Add(NewImage);
        }

        /// <summary>
        /// Chooses the list by the element's runtime type; ArrayList.Remove drops only the first
        /// match and does nothing if the element is not listed. An element of any other type is
        /// ignored.
        /// </summary>
        public void Delete(ILayoutElement E)
        {
            if (E is LayoutPhoto)
            {
                this.MyPhotos.Remove(E);
                ((LayoutPhoto)E).Dispose();
            }
            else if (E is LayoutImage)
            {
                this.MyImages.Remove(E);
            }
            else if (E is LayoutRectangle)
            {
                this.MyRectangles.Remove(E);
            }
            else if (E is LayoutLogo)
            {
                this.MyLogos.Remove(E);
            }
            else if (E is LayoutIndex)
            {
                this.MyIndexs.Remove(E);
            }
            else if (E is LayoutCalendar)
            {
                this.MyCalendars.Remove(E);
            }
            else if (E is LayoutText)
            {
                this.MyTexts.Remove(E);
            }
        }

        public void Clear()
        {
            Clear(true);
        }
        /// <summary>
        /// Empties every element list without disposing the elements. With ClearBackground the four
        /// image names are reset through their setters. Colors and image locations are not reset.
        /// </summary>
        public void Clear(bool ClearBackground)
        {
            this.MyPhotos.Clear();
            this.MyImages.Clear();
            this.MyPhotos.Clear();
            this.MyRectangles.Clear();
            this.MyLogos.Clear();
            this.MyIndexs.Clear();
            this.MyCalendars.Clear();
            this.MyTexts.Clear();
            if (ClearBackground)
            {
                this.LeftBackImage = null;
                // Goes through the DefaultLeftBackImage setter's null branch, so no file is
                // copied.
                this.DefaultLeftBackImage = null;
                this.RightBackImage = null;
                this.DefaultRightBackImage = null;
            }
        }

        public AlbumFolds Fold
        {
            get { return OwnerLayout.Fold; }
        }

        /// <summary>
        /// Disposes every element in every list and then empties the lists. Background settings are
        /// left untouched.
        /// </summary>
        public void Dispose()
        {
            int i;
            for (i = 0; i < MyPhotos.Count; i++)
            {
                ((LayoutPhoto)MyPhotos[i]).Dispose();
            }
            MyPhotos.Clear();
            for (i = 0; i < MyRectangles.Count; i++)
            {
                ((LayoutRectangle)MyRectangles[i]).Dispose();
            }
            MyRectangles.Clear();
            for (i = 0; i < MyLogos.Count; i++)
            {
                ((LayoutLogo)MyLogos[i]).Dispose();
            }
            MyLogos.Clear();
            for (i = 0; i < MyImages.Count; i++)
            {
                ((LayoutImage)MyImages[i]).Dispose();
            }
            MyImages.Clear();
            for (i = 0; i < MyTexts.Count; i++)
            {
                ((LayoutText)MyTexts[i]).Dispose();
            }
            MyTexts.Clear();
            for (i = 0; i < MyIndexs.Count; i++)
            {
                ((LayoutIndex)MyIndexs[i]).Dispose();
            }
            MyIndexs.Clear();
            for (i = 0; i < MyCalendars.Count; i++)
            {
                ((LayoutCalendar)MyCalendars[i]).Dispose();
            }
            MyCalendars.Clear();
        }

        /// <summary>
        /// Returns one indented &lt;page&gt; element: the background attributes, then each
        /// element's own ToXml. Colors equal to White are omitted because a page read without them
        /// starts white. Child order is by kind (photos, images, rectangles, texts, indexes,
        /// calendars, logos), so elements of different kinds may come back in a different order
        /// than they were read. Order within one kind is kept.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {
            StringBuilder SB = new StringBuilder();

            SB.Append("\t\t<page");
            if (this.Double)
            {
                SB.Append(" double=\"true\"");
            }
            // Filled by each GetRelative call and written out right after it; the right side
            // reuses it after the left.
            ThemeImageLocations BackImageLocation;
            if (this.Double)
            {
                if (IncludeEdit)
                {
                    // The editable branch writes current values; each image is first resolved to a
                    // full path by its getter, then turned into a relative name and location by
                    // the theme.
                    if (LeftBackColor != Color.White)
                    {
                        SB.Append(" leftbackcolor=\"" + Art.FromColor(LeftBackColor) + "\"");
                    }
                    if (RightBackColor != Color.White)
                    {
                        SB.Append(" rightbackcolor=\"" + Art.FromColor(RightBackColor) + "\"");
                    }
                    // The test uses the stored name, while the value written comes from the
                    // resolved path given by the getter.
                    if (!string.IsNullOrEmpty(MyLeftBackImage))
                    {
                        SB.Append(" leftbackimage=\"" + Tools.XmlEncode(Owner.GetRelative(this.LeftBackImage, IncludeEdit, out BackImageLocation)) + "\"");
                        SB.Append(" leftbackimagelocation=\"" + BackImageLocation +"\"");
                    }
                    if (!string.IsNullOrEmpty(MyRightBackImage))
                    {
                        SB.Append(" rightbackimage=\"" + Tools.XmlEncode(Owner.GetRelative(this.RightBackImage, IncludeEdit, out BackImageLocation)) + "\"");
                        SB.Append(" rightbackimagelocation=\"" + BackImageLocation + "\"");
                    }
                }
                else
                {
                    // The non-edit branch writes the stored default names as they are, with no
                    // location attributes.
                    if (this.DefaultLeftBackColor != Color.White)
                    {
                        SB.Append(" leftbackcolor=\"" + Art.FromColor(DefaultLeftBackColor) + "\"");
                    }
                    if (this.DefaultRightBackColor != Color.White)
                    {
                        SB.Append(" rightbackcolor=\"" + Art.FromColor(DefaultRightBackColor) + "\"");
                    }
                    if (!string.IsNullOrEmpty(MyDefaultLeftBackImage))
                    {
                        SB.Append(" leftbackimage=\"" + Tools.XmlEncode(MyDefaultLeftBackImage) + "\"");
                    }
                    if (!string.IsNullOrEmpty(MyDefaultRightBackImage))
                    {
                        SB.Append(" rightbackimage=\"" + Tools.XmlEncode(MyDefaultRightBackImage) + "\"");
                    }
                }
            }
            else
            {
                // A single page keeps its state on the left side; the right-side values are not
                // written.
                if (IncludeEdit)
                {
                    if (LeftBackColor != Color.White)
                    {
                        SB.Append(" backcolor=\"" + Art.FromColor(LeftBackColor) + "\"");
                    }
                    if (!string.IsNullOrEmpty(MyLeftBackImage))
                    {
                        SB.Append(" backimage=\"" + Tools.XmlEncode(Owner.GetRelative(this.LeftBackImage, IncludeEdit, out BackImageLocation)) + "\"");
                        SB.Append(" backimagelocation=\"" + BackImageLocation + "\"");
                    }
                }
                else
                {
                    if (this.DefaultLeftBackColor != Color.White)
                    {
                        SB.Append(" backcolor=\"" + Art.FromColor(DefaultLeftBackColor) + "\"");
                    }
                    if (!string.IsNullOrEmpty(MyDefaultLeftBackImage))
                    {
                        SB.Append(" backimage=\"" + Tools.XmlEncode(MyDefaultLeftBackImage) + "\"");
                    }
                }
            }
            SB.Append(" >\r\n");
            int i;
            for (i = 0; i < MyPhotos.Count; i++)
            {
                SB.Append(((LayoutPhoto)MyPhotos[i]).ToXml(Dir, IncludeEdit));
            }
            for (i = 0; i < MyImages.Count; i++)
            {
                SB.Append(((LayoutImage)MyImages[i]).ToXml(Dir, IncludeEdit));
            }
            for (i = 0; i < MyRectangles.Count; i++)
            {
                SB.Append(((LayoutRectangle)MyRectangles[i]).ToXml(Dir, IncludeEdit));
            }
            for (i = 0; i < MyTexts.Count; i++)
            {
                SB.Append(((LayoutText)MyTexts[i]).ToXml(Dir, IncludeEdit));
            }
            for (i = 0; i < MyIndexs.Count; i++)
            {
                SB.Append(((LayoutIndex)MyIndexs[i]).ToXml(Dir, IncludeEdit));
            }
            for (i = 0; i < MyCalendars.Count; i++)
            {
                SB.Append(((LayoutCalendar)MyCalendars[i]).ToXml(Dir, IncludeEdit));
            }
            for (i = 0; i < MyLogos.Count; i++)
            {
                SB.Append(((LayoutLogo)MyLogos[i]).ToXml(Dir, IncludeEdit));
            }
            
            SB.Append("\t\t</page>\r\n");
            return SB.ToString();
        }

        public int PhotoCount
        {
            get { return MyPhotos.Count; }
        }
        /// <summary>
        /// An index from 0 to Count-1 returns the stored photo. -1 or an index past the end returns
        /// a new empty LayoutPhoto that is not on the page, so changes to it are not kept. Indexes
        /// below -1 reach the ArrayList indexer, which throws ArgumentOutOfRangeException. The
        /// other Get methods below work the same way.
        /// </summary>
        public LayoutPhoto GetPhoto(int Index)
        {
            if (Index < MyPhotos.Count && Index != -1)
            {
                return (LayoutPhoto)MyPhotos[Index];
            }
            else
            {
                return new LayoutPhoto();
            }
        }

        public int ImageCount
        {
            get { return MyImages.Count; }
        }
        public LayoutImage GetImage(int Index)
        {
            if (Index < MyImages.Count && Index != -1)
            {
                return (LayoutImage)MyImages[Index];
            }
            else
            {
                return new LayoutImage();
            }
        }

        public int RectangleCount
        {
            get { return MyRectangles.Count; }
        }
        public LayoutRectangle GetRectangle(int Index)
        {
            if (Index < MyRectangles.Count && Index != -1)
            {
                return (LayoutRectangle)MyRectangles[Index];
            }
            else
            {
                return new LayoutRectangle();
            }
        }

        public int LogoCount
        {
            get { return MyLogos.Count; }
        }
        public LayoutLogo GetLogo(int Index)
        {
            if (Index < MyLogos.Count && Index != -1)
            {
                return (LayoutLogo)MyLogos[Index];
            }
            else
            {
                return new LayoutLogo();
            }
        }

        public int TextCount
        {
            get { return MyTexts.Count; }
        }
        public LayoutText GetText(int Index)
        {
            if (Index < MyTexts.Count && Index != -1)
            {
                return (LayoutText)MyTexts[Index];
            }
            else
            {
                return new LayoutText();
            }
        }

        public int IndexCount
        {
            get { return MyIndexs.Count; }
        }
        public LayoutIndex GetIndex(int Index)
        {
            if (Index < MyIndexs.Count && Index != -1)
            {
                return (LayoutIndex)MyIndexs[Index];
            }
            else
            {
                return new LayoutIndex();
            }
        }

        public int CalendarCount
        {
            get { return MyCalendars.Count; }
        }
        public LayoutCalendar GetCalendar(int Index)
        {
            if (Index < MyCalendars.Count && Index != -1)
            {
                return (LayoutCalendar)MyCalendars[Index];
            }
            else
            {
                return new LayoutCalendar();
            }
        }

        /// <summary>
        /// Default colors come from the page XML; the current colors start equal to them, are
        /// edited, and go back to them in ClearTemp.
        /// </summary>
        public Color DefaultLeftBackColor = Color.White;
        public Color LeftBackColor = Color.White;
        public Color DefaultRightBackColor = Color.White;
        public Color RightBackColor = Color.White;
        /// <summary>
        /// Stored image strings are rooted paths or names relative to the folder picked by the
        /// matching location field; the public getters resolve them.
        /// </summary>
        string MyDefaultLeftBackImage = null;
        string MyLeftBackImage = null;
        string MyDefaultRightBackImage = null;
        string MyRightBackImage = null;
        
        /// <summary>
        /// The getter resolves the stored name through GetLocation. In the setter, a path under the
        /// theme folder is stored as the part after the folder prefix: with folder "C:\T\",
        /// "C:\T\bg\a.jpg" is stored as "bg\a.jpg". Any other path is copied into the theme folder,
        /// overwriting a file of the same name, and only "a.jpg" is kept. The setter leaves the
        /// location field unchanged.
        /// </summary>
        public string DefaultLeftBackImage
        {
            get
            {
                return GetLocation(this.MyDefaultLeftBackImage, this.MyDefaultLeftBackImageLocation);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    MyDefaultLeftBackImage = null;
                }
                else
                {
                    // Plain prefix test on the string, so a path that spells the folder
                    // differently takes the copy branch.
                    if (value.StartsWith(this.OwnerLayout.Theme.Folder))
                    {
                        MyDefaultLeftBackImage = value.Substring(this.OwnerLayout.Theme.Folder.Length);
                    }
                    else
                    {
                        // The file name is stored only once the copy is made; a failed copy is
                        // reported and keeps the earlier name.
                        try
                        {
                            string newsrc = this.OwnerLayout.Theme.Folder + Path.GetFileName(value);
                            // The theme folder is created on first use so File.Copy has a target
                            // directory.
                            if (!Directory.Exists(OwnerLayout.Theme.Folder))
                            {
                                Directory.CreateDirectory(OwnerLayout.Theme.Folder);
                            }
                            File.Copy(value, newsrc, true);
                            MyDefaultLeftBackImage = Path.GetFileName(value);
                        }
                        catch (Exception ex)
                        {
                            Client.User.Errors.AddError("Copy Theme Image", ex.Message, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same rules as DefaultLeftBackImage, applied to the right-side default name and its
        /// location.
        /// </summary>
        public string DefaultRightBackImage
        {
            get
            {
                return GetLocation(this.MyDefaultRightBackImage, this.MyDefaultRightBackImageLocation);
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    MyDefaultRightBackImage = null;
                }
                else
                {
                    if (value.StartsWith(this.OwnerLayout.Theme.Folder))
                    {
                        MyDefaultRightBackImage = value.Substring(this.OwnerLayout.Theme.Folder.Length);
                    }
                    else
                    {
                        try
                        {
                            string newsrc = this.OwnerLayout.Theme.Folder + Path.GetFileName(value);
                            if (!Directory.Exists(OwnerLayout.Theme.Folder))
                            {
                                Directory.CreateDirectory(OwnerLayout.Theme.Folder);
                            }
                            File.Copy(value, newsrc, true);
                            MyDefaultRightBackImage = Path.GetFileName(value);
                        }
                        catch (Exception ex)
                        {
                            Client.User.Errors.AddError("Copy Theme Image", ex.Message, true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empty and rooted values come back unchanged. A relative name gets a folder prefix by
        /// plain concatenation, so the prefix must end in a separator. Content, Drive and Folder
        /// each pick their own setting; Relative and any other value keep the theme folder. For
        /// example, Relative with "a.jpg" and theme folder "C:\T\" gives "C:\T\a.jpg".
        /// </summary>
        string GetLocation(string Src, ThemeImageLocations Location)
        {
            if (string.IsNullOrEmpty(Src) || Path.IsPathRooted(Src))
            {
                return Src;
            }
            else
            {
                string Folder = this.OwnerLayout.Theme.Folder;
                switch (Location)
                {
                    case ThemeImageLocations.Content:

                        Folder = AppSettings.ContentFolder;
                        break;
                    case ThemeImageLocations.Drive:
                        Folder = Teltevex.Photo.Library.LoadMedia2.Letter;
                        break;
                    case ThemeImageLocations.Folder:
                        Folder = Teltevex.Photo.Library.PrinterSettings.PhotosFolder;
                        break;
                }
                return Folder + Src;
            }
        }

        /// <summary>
        /// Unlike the default setters, this setter stores the value as given, with no copying and
        /// no prefix stripping; a rooted path set here comes back unchanged from the getter.
        /// </summary>
        public string LeftBackImage
        {
            get
            {
                return GetLocation(this.MyLeftBackImage, this.MyLeftBackImageLocation);
            }
            set
            {
                MyLeftBackImage = value;
            }
        }

        public string RightBackImage
        {
            get
            {
                return GetLocation(this.MyRightBackImage, this.MyRightBackImageLocation);
            }
            set
            {
                MyRightBackImage = value;
            }
        }

        /// <summary>
        /// Relative matches no case in GetLocation, so relative names resolve against the theme
        /// folder until a location is read or set.
        /// </summary>
        ThemeImageLocations MyDefaultLeftBackImageLocation = ThemeImageLocations.Relative;
        ThemeImageLocations MyDefaultRightBackImageLocation = ThemeImageLocations.Relative;
        ThemeImageLocations MyLeftBackImageLocation = ThemeImageLocations.Relative;
        ThemeImageLocations MyRightBackImageLocation = ThemeImageLocations.Relative;

        /// <summary>
        /// Changing a location changes only how the stored name resolves; no file is moved.
        /// </summary>
        public ThemeImageLocations LeftBackImageLocation
        {
            get { return MyLeftBackImageLocation; }
            set { MyLeftBackImageLocation = value; }
        }
        public ThemeImageLocations RightBackImageLocation
        {
            get { return MyRightBackImageLocation; }
            set { MyRightBackImageLocation = value; }
        }
        public ThemeImageLocations DefaultLeftBackImageLocation
        {
            get { return MyDefaultLeftBackImageLocation; }
            set { MyDefaultLeftBackImageLocation = value; }
        }
        public ThemeImageLocations DefaultRightBackImageLocation
        {
            get { return MyDefaultRightBackImageLocation; }
            set { MyDefaultRightBackImageLocation = value; }
        }
    }
}

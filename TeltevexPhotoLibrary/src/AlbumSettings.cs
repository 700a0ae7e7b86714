/*
 * Keeps shared static lists of albums, events, covers and themes, fills them from XML files under
 * one folder, and writes them back. Load records the folder and disposes and empties the album,
 * theme, event and cover lists. It then reads Albums.xml, Events.xml, Covers.xml and each theme
 * file one level below Themes. A missing or unreadable file is passed to Errors.AddError and
 * loading moves on. Callers read items by index or name, and Save writes the three list files back
 * to the folder Load recorded, while each theme saves itself.
 */
namespace Teltevex.Photo.Library
{
    using Teltevex.Client;
    using Teltevex.Client.User;
    using System.Collections;
    using System;
    using System.Xml;
    using System.IO;
    using System.Text;

    public class AlbumSettings
    {
        /// <summary>
        /// Uses the Albums subfolder of AppSettings.ContentFolder; the path is built by plain
        /// concatenation, so ContentFolder must end in a separator.
        /// </summary>
        public static void Load()
        {
            Load(AppSettings.ContentFolder + "Albums\\");
        }

        /// <summary>
        /// NewAlbumsFolder must end with a backslash, since file names are appended to it directly.
        /// Folder is set before anything is read, so a later Save writes to this folder even if
        /// loading failed.
        /// </summary>
        public static void Load(string NewAlbumsFolder)
        {
            Folder = NewAlbumsFolder;

            // Disposes every existing item before clearing, so a reload starts from empty lists
            // instead of appending to the previous ones; MyFrames is left as it is.
            for (int Counter = 0; Counter < MyAlbums.Count; Counter++)
            {
                ((Album)MyAlbums[Counter]).Dispose();
            }
            MyAlbums.Clear();

            for (int Counter = 0; Counter < MyThemes.Count; Counter++)
            {
                ((Theme)MyThemes[Counter]).Dispose();
            }
            MyThemes.Clear();

            for (int Counter = 0; Counter < MyEvents.Count; Counter++)
            {
                ((Event)MyEvents[Counter]).Dispose();
            }
            MyEvents.Clear();

            for (int Counter = 0; Counter < MyCovers.Count; Counter++)
            {
                ((Cover)MyCovers[Counter]).Dispose();
            }
            MyCovers.Clear();

            #region Load Albums

            string lFileName = NewAlbumsFolder + "Albums.xml";
            // A missing file is reported rather than thrown, and the album list stays empty.
            if (File.Exists(lFileName))
            {
                // If parsing or an Album constructor throws partway, the albums built before the
                // failure stay in the list and the rest are skipped.
                try
                {
                    XmlDocument lAlbumsDocument = new XmlDocument();
                    lAlbumsDocument.Load(lFileName);

                    // GetElementsByTagName matches album elements at any depth, not only direct
                    // children of the root.
                    XmlNodeList lAlbums = lAlbumsDocument.GetElementsByTagName("album");

                    for (int Counter = 0; Counter < lAlbums.Count; Counter++)
                    {
                        MyAlbums.Add(new Album(lAlbums[Counter]));
                    }
                }
                catch (Exception e)
                {
                    Errors.AddError("Load Album Settings", e.Message, true);
                }
            }
            else
            {
                Errors.AddError("Load Album Settings", lFileName + " could not be found.", true);
            }

            #endregion

            #region Load Events

            // Events and covers follow the same pattern, each in its own try block, so a failure
            // in one file does not stop the later ones.
            lFileName = NewAlbumsFolder + "Events.xml";
            if (File.Exists(lFileName))
            {
                try
                {
                    XmlDocument lAlbumsDocument = new XmlDocument();
                    lAlbumsDocument.Load(lFileName);

                    XmlNodeList lEvents = lAlbumsDocument.GetElementsByTagName("event");

                    for (int Counter = 0; Counter < lEvents.Count; Counter++)
                    {
                        MyEvents.Add(new Event(lEvents[Counter]));
                    }
                }
                catch (Exception e)
                {
                    Errors.AddError("Load Event Settings", e.Message, true);
                }
            }
            else
            {
                Errors.AddError("Load Event Settings", lFileName + " could not be found.", true);
            }

            #endregion

            #region Load Covers

            lFileName = NewAlbumsFolder + "Covers.xml";
            if (File.Exists(lFileName))
            {
                try
                {
                    XmlDocument lCoversDocument = new XmlDocument();
                    lCoversDocument.Load(lFileName);

                    XmlNodeList lCovers = lCoversDocument.GetElementsByTagName("cover");

                    for (int Counter = 0; Counter < lCovers.Count; Counter++)
                    {
                        MyCovers.Add(new Cover(lCovers[Counter]));
                    }
                }
                catch (Exception e)
                {
                    Errors.AddError("Load Cover Settings", e.Message, true);
                }
            }
            else
            {
                Errors.AddError("Load Cover Settings", lFileName + " could not be found.", true);
            }

            #endregion

            #region Load Themes

            // Themes are read only from category subfolders: Themes\Cat\A.xml is loaded, but
            // neither Themes\A.xml nor Themes\Cat\Sub\A.xml is.
            string lThemeFolder = NewAlbumsFolder + "Themes\\";
            if (Directory.Exists(lThemeFolder))
            {
                string[] lCategories = Directory.GetDirectories(lThemeFolder);

                for (int Counter = 0; Counter < lCategories.Length; Counter++)
                {
                    string[] lThemes = Directory.GetFiles(lCategories[Counter], "*.xml");

                    for (int ThemeCounter = 0; ThemeCounter < lThemes.Length; ThemeCounter++)
                    {
                        lFileName = lThemes[ThemeCounter];

                        if (File.Exists(lFileName))
                        {
                            // Each theme file is constructed in its own try block, so one bad file
                            // is reported by name and the remaining files still load.
                            try
                            {
                                MyThemes.Add(new Theme(lFileName));
                            }
                            catch (Exception e)
                            {
                                Errors.AddError("Load Theme Settings", "Unable to load '" + lFileName + "'.\r\n" + e.Message, true);
                            }
                        }
                    }
                }
            }
            else
            {
                Errors.AddError("Load Theme Settings", lThemeFolder + " could not be found.", true);
            }

            #endregion
        }

        #region Add Methods

        /// <summary>
        /// The Add methods only change the in-memory lists; nothing is written until Save.
        /// </summary>
        public static void AddAlbum(Album NewAlbum)
        {
            MyAlbums.Add(NewAlbum);
        }

        public static void AddTheme(Theme NewTheme)
        {
            MyThemes.Add(NewTheme);
        }

        public static void AddEvent(Event NewEvent)
        {
            MyEvents.Add(NewEvent);
        }

        public static void AddCover(Cover NewCover)
        {
            MyCovers.Add(NewCover);
        }

        #endregion

        #region Remove Methods

        /// <summary>
        /// ArrayList.Remove drops the first entry equal to the argument and does nothing when it is
        /// absent.
        /// </summary>
        public static void RemoveAlbum(Album NewAlbum)
        {
            MyAlbums.Remove(NewAlbum);
        }

        /// <summary>
        /// Besides dropping the theme from the list, deletes its Folder with all contents. Any
        /// error from the deletion is swallowed, so the theme leaves the list even if its files
        /// remain.
        /// </summary>
        public static void RemoveTheme(Theme NewTheme)
        {
            MyThemes.Remove(NewTheme);
            try
            {
                if (Directory.Exists(NewTheme.Folder))
                    Directory.Delete(NewTheme.Folder, true);
            }
            catch
            {
            }
        }

        public static void RemoveEvent(Event NewEvent)
        {
            MyEvents.Remove(NewEvent);
        }

        public static void RemoveCover(Cover NewCover)
        {
            MyCovers.Remove(NewCover);
        }

        public static void RemoveFrame(Frame NewFrame)
        {
            MyFrames.Remove(NewFrame);
        }

        #endregion

        public static int AlbumCount
        {
            get
            {
                return MyAlbums.Count;
            }
        }

        /// <summary>
        /// With three albums loaded, an index such as 3 or -1 yields a new Album that is not in the
        /// list, so changes made to it are not written by Save.
        /// </summary>
        public static Album GetAlbum(int Index)
        {
            if (Index > MyAlbums.Count - 1 || Index < 0)
            {
                return new Album();
            }
            else
            {
                return (Album)MyAlbums[Index];
            }
        }

        /// <summary>
        /// Make all the layouts revert back to default
        /// </summary>
        public static void ClearLayouts(bool ToOriginal)
        {
            // Passes ToOriginal through to each theme's Clear; the album, event and cover lists
            // are untouched.
            for (int Counter = 0; Counter < MyThemes.Count; Counter++)
            {
                ((Theme)MyThemes[Counter]).Clear(ToOriginal);
            }
        }

        public static int EventCount
        {
            get
            {
                return MyEvents.Count;
            }
        }

        public static Event GetEvent(int Index)
        {
            // With two events loaded, index 2 returns a fresh Event that is not in the list.
            if (Index > MyEvents.Count - 1 || Index == -1)
            {
                return new Event();
            }
            else
            {
                return (Event)MyEvents[Index];
            }
        }

        /// <summary>
        /// Get an event by it's month and day
        /// </summary>
        public static Event GetEvent(int Month, int Day)
        {
            // Returns the first event whose Month and Day both match. Unlike the index lookup, no
            // match gives null, so callers must check for it.
            for (int Counter = 0; Counter < MyEvents.Count; Counter++)
            {
                Event lEvent = (Event)MyEvents[Counter];

                if (lEvent.Day == Day && lEvent.Month == Month)
                {
                    return lEvent;
                }
            }
            return null;
        }

        public static int CoverCount
        {
            get
            {
                return MyCovers.Count;
            }
        }

        public static Cover GetCover(int Index)
        {
            if (Index > MyCovers.Count - 1 || Index == -1)
            {
                return new Cover();
            }
            else
            {
                return (Cover)MyCovers[Index];
            }
        }

        public static Cover GetCover(string Name)
        {
            // Names are compared exactly with ==. With duplicate names the first listed wins, and
            // no match gives a new Cover that is not in the list.
            for (int Counter = 0; Counter < MyCovers.Count; Counter++)
            {
                if (((Cover)MyCovers[Counter]).Name == Name)
                {
                    return (Cover)MyCovers[Counter];
                }
            }

            return new Cover();
        }

        public static int ThemeCount
        {
            get
            {
                return MyThemes.Count;
            }
        }

        public static Theme GetTheme(int Index)
        {
            if (Index > MyThemes.Count - 1 || Index == -1)
            {
                return new Theme();
            }
            else
            {
                return (Theme)MyThemes[Index];
            }
        }

        public static Theme GetTheme(string NewName)
        {
            // Same lookup as GetCover by name: the first exact match is returned, otherwise a
            // fresh Theme.
            for (int ThemeIndex = 0; ThemeIndex < MyThemes.Count; ThemeIndex++)
            {
                if (((Theme)MyThemes[ThemeIndex]).Name == NewName)
                {
                    return (Theme)MyThemes[ThemeIndex];
                }
            }
            return new Theme();
        }

        /// <summary>
        /// Writes to Folder as set by the last Load, so Load must run first. Each item's ToXml goes
        /// on its own tab-indented line inside an albums, events or covers root element, and
        /// Tools.Save receives the whole text at once.
        /// </summary>
        public static void Save()
        {
            StringBuilder lSourceWriter;

            lSourceWriter = new StringBuilder();
            lSourceWriter.Append("<albums>\r\n");

            // The loop stays within AlbumCount, so GetAlbum always returns listed objects and they
            // are written in list order.
            for (int AlbumIndex = 0; AlbumIndex < AlbumCount; AlbumIndex++)
            {
                lSourceWriter.Append("\t" + GetAlbum(AlbumIndex).ToXml() + "\r\n");
            }

            lSourceWriter.Append("</albums>\r\n");

            string lFileName = Folder + "Albums.xml";
            Tools.Save(lFileName, lSourceWriter.ToString());

            lSourceWriter = new StringBuilder();
            lSourceWriter.Append("<events>\r\n");

            for (int EventIndex = 0; EventIndex < EventCount; EventIndex++)
            {
                lSourceWriter.Append("\t" + GetEvent(EventIndex).ToXml() + "\r\n");
            }

            lSourceWriter.Append("</events>\r\n");

            lFileName = Folder + "Events.xml";
            Tools.Save(lFileName, lSourceWriter.ToString());

            lSourceWriter = new StringBuilder();
            lSourceWriter.Append("<covers>\r\n");

            for (int CoverIndex = 0; CoverIndex < CoverCount; CoverIndex++)
            {
                lSourceWriter.Append("\t" + GetCover(CoverIndex).ToXml() + "\r\n");
            }

            lSourceWriter.Append("</covers>\r\n");

            lFileName = Folder + "Covers.xml";
            Tools.Save(lFileName, lSourceWriter.ToString());

            // Themes are not gathered into one file; each theme is written by its own Save.
            for (int ThemeIndex = 0; ThemeIndex < ThemeCount; ThemeIndex++)
            {
                GetTheme(ThemeIndex).Save();
            }
        }

        /// <summary>
        /// Static lists shared across the program. ArrayList is untyped, so the getters cast
        /// entries back, and the typed Add methods keep the right types in each list.
        /// </summary>
        static ArrayList MyAlbums = new ArrayList();
        static ArrayList MyThemes = new ArrayList();
        static ArrayList MyEvents = new ArrayList();
        static ArrayList MyFrames = new ArrayList();
        static ArrayList MyCovers = new ArrayList();

        /// <summary>
        /// Public and writable from anywhere; Save uses whatever value it holds when called.
        /// </summary>
        public static string Folder = null;
    }
}

/*
 * Keeps one shared, process-wide set of print-ordering settings as static fields and properties,
 * and stores them in PrinterSettings.xml in the content folder. Load resets every persisted
 * setting to its default, reads the root element's attributes, and rebuilds the list of PrintSize
 * entries from size and directprinter elements. Save writes back only the attributes that differ
 * from those defaults, then each size's own XML. The size list is kept in name order by SortSizes
 * and is queried for copy totals, prices, collect-later options and the largest resolution.
 * Turning Bluetooth or removable-media permissions on or off raises static events, and the folder
 * properties store paths relative to the content folder but hand out absolute ones.
 */
using System;
using System.Xml;
using System.Collections;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using Teltevex.Client;
using Teltevex.Photo.Library.Bluetooth;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// Every member is static, so all callers share one copy. Setup should be assigned before Load,
    /// because Load reads it to choose Type and may change it, but never resets it.
    /// </summary>
    public class PrinterSettings
    {
        /// <summary>
        /// Backing delegates for the two events below. They stay null while nothing is subscribed,
        /// which is why the raising setters test for null first.
        /// </summary>
        private static SimpleEventHandler OnBluetooth;
        private static SimpleEventHandler OnMedia;
        /// <summary>
        /// Custom accessors that add and remove handlers without a lock.
        /// </summary>
        public static event SimpleEventHandler OnBluetoothChange
        {
            add
            {
                // The loop reads the current delegate, builds the combined one, and publishes it
                // with CompareExchange only if the field still holds what was read. If another
                // thread changed the field in between, CompareExchange returns that newer value,
                // so Old differs from Test and the merge is retried on the new value.
                SimpleEventHandler Old, Test;
                Old = OnBluetooth;
                do
                {
                    Test = Old;
                    SimpleEventHandler NewValue = (SimpleEventHandler)Delegate.Combine(Test, value);
                    Old = System.Threading.Interlocked.CompareExchange<SimpleEventHandler>(ref OnBluetooth, NewValue, Test);
                }
                while (Old != Test);
            }
            remove
            {
                SimpleEventHandler Old, Test;
                Old = OnBluetooth;
                do
                {
                    Test = Old;
                    // Delegate.Remove returns its first argument unchanged when the handler is not
                    // in the list, so removing an unknown handler stores the same delegate back
                    // and the loop ends after one pass.
                    SimpleEventHandler NewValue = (SimpleEventHandler)Delegate.Remove(Test, value);
                    Old = System.Threading.Interlocked.CompareExchange<SimpleEventHandler>(ref OnBluetooth, NewValue, Test);
                }
                while (Old != Test);
            }
        }
        /// <summary>
        /// Raised by the AllowUSB, AllowCards and AllowCD setters, using the same compare-and-swap
        /// pattern as OnBluetoothChange.
        /// </summary>
        public static event SimpleEventHandler OnMediaChange
        {
            add
            {
                SimpleEventHandler Old, Test;
                Old = OnMedia;
                do
                {
                    Test = Old;
                    SimpleEventHandler NewValue = (SimpleEventHandler)Delegate.Combine(Test, value);
                    Old = System.Threading.Interlocked.CompareExchange<SimpleEventHandler>(ref OnMedia, NewValue, Test);
                }
                while (Old != Test);
            }
            remove
            {
                SimpleEventHandler Old, Test;
                Old = OnMedia;
                do
                {
                    Test = Old;
                    SimpleEventHandler NewValue = (SimpleEventHandler)Delegate.Remove(Test, value);
                    Old = System.Threading.Interlocked.CompareExchange<SimpleEventHandler>(ref OnMedia, NewValue, Test);
                }
                while (Old != Test);
            }
        }
        /// <summary>
        /// Written on every Save and restored to "$" at the start of each Load.
        /// </summary>
        public static string CurrencySymbol = "$";
        /// <summary>
        /// Holds PrintSize objects. AddSize and Load re-sort the list by name, so indexes used with
        /// GetSize and RemoveSize refer to sorted positions.
        /// </summary>
        private static ArrayList MySizes = new ArrayList();
        /// <summary>
        /// Load clamps a stored value to 0..100. Save writes it only when it is not 3.
        /// </summary>
        public static int Undo = 3;
        /// <summary>
        /// Passed to the JPEG encoder as its quality value. Load clamps it to 1..100, and PNG
        /// output ignores it.
        /// </summary>
        public static int SaveQuality = 100;
        /// <summary>
        /// Load clamps a stored value to 0..10000. Save omits it at the default of 100.
        /// </summary>
        public static int MaxPrints = 100;
        /// <summary>
        /// Load clamps a stored value to 1..3. Value 2 switches off every size element and turns on
        /// direct printers, while 1 and 3 switch direct printers off. Load first sets it to 0, or
        /// to 3 when Setup is not Photo.
        /// </summary>
        public static int Type = 1;
        private static string MyBrowseSize = "Small";
        private static string MySaveFormat = "png";
        /// <summary>
        /// Stored relative to AppSettings.ContentFolder when it lies inside it. The PhotosFolder
        /// getter rebuilds the absolute path.
        /// </summary>
        private static string MyPhotosFolder = null;
        /// <summary>
        /// Same relative form as MyPhotosFolder. It excludes the trailing "Photo Orders" folder,
        /// which the Folder getter appends.
        /// </summary>
        private static string MyFolder = null;
        private static string MyReceiptPrinter = "None";
        private static string MyNewOrderPrinter = "None";
        private static string MyDirectPrintPin = "";
        private static string MyCDBurnDrive = "Auto";
        /// <summary>
        /// Comma-separated font names. Save compares MyTextFonts against this string to decide
        /// whether to write textfonts.
        /// </summary>
        private static string MyDefaultTextFonts = "Arial,Arial Black,Comic Sans MS,Impact,Times New Roman";
        private static string MyTextFonts = MyDefaultTextFonts;
        /// <summary>
        /// Holds only Arial until Load replaces it with the split font list.
        /// </summary>
        private static string[] MyTextFontList = new string[] { "Arial" };

        /// <summary>
        /// Builds the temp path for an edited copy. For example, "C:\Pics\beach.jpg" with
        /// SaveFormat "png" gives ContentFolder + "Temp Images\beach (Edit).png".
        /// </summary>
        public static string GetEditFile(string Filename)
        {
            string TempFolder = AppSettings.ContentFolder+"Temp Images\\";
            string Raw = Path.GetFileName(Filename);
            string Ext = Path.GetExtension(Filename);
            // Path.GetExtension includes the dot, so subtracting its length removes ".jpg" from
            // "beach.jpg". A name with no extension has an empty Ext and is kept whole.
            string NewFile = Raw.Substring(0, Raw.Length - Ext.Length) + " (Edit)." + SaveFormat;
            return TempFolder + NewFile;
        }

        public static bool AllowPrintPhotos = false;
        /// <summary>
        /// Plain pass-through to MyFTP, which is declared further down. Save writes it only when it
        /// is non-empty.
        /// </summary>
        public static string FTP
        {
            get
            {
                return MyFTP;
            }
            set
            {
                MyFTP = value;
            }
        }
        public static bool AllowFTP = false;
        public static bool AllowSaveAlbumPDF = false;
        public static bool ShowFileNames = true;
        public static bool AllowCDBurn = false;
        public static bool AllowCopies = true;
        public static bool ShowFolders = false;
        public static bool UsePhotosFolder = false;
        public static bool AllowEdit = true;
        public static bool AllowEditTrim = true;
        public static bool AllowEditRotateFlip = true;
        public static bool AllowEditColor = true;
        public static bool AllowEditFrames = true;
        public static bool AllowEditText = true;
        public static bool AllowEditEffects = true;
        public static bool AllowEditRedEye = true;
        public static bool RequestUserDetails = true;
        public static bool RequestAgreement = true;
        /// <summary>
        /// The four prices below default to 0. Save writes each one only when it is above 0.
        /// </summary>
        public static double SaveAlbumPDFPrice = 0;
        public static double CDBurnPrice = 0;
        public static double DirectJobPrice = 0;
        public static double SaveJobPrice = 0;
        /// <summary>
        /// Save writes the code only when it is non-empty. Load restores it to null before reading.
        /// </summary>
        public static string PromotionCode
        {
            get
            {
                return MyPromotionCode;
            }
            set
            {
                MyPromotionCode = value;
            }
        }
        /// <summary>
        /// Defaults to 10, and Save omits the attribute at that value.
        /// </summary>
        public static int PromotionPercent
        {
            get
            {
                return MyPromotionPercent;
            }
            set
            {
                MyPromotionPercent = value;
            }
        }
        private static bool MyAllowBluetooth = false;
        private static bool MyAllowCD = true;
        private static bool MyAllowUSB = true;
        private static bool MyAllowCards = true;
        private static bool MySaveCopies = false;

        /// <summary>
        /// Reads and writes Radio.Name directly. Nothing is kept in this class, and Save does not
        /// persist it.
        /// </summary>
        public static string BluetoothName
        {
            get
            {
                return Radio.Name;
            }
            set
            {
                Radio.Name = value;
            }
        }


        /// <summary>
        /// True when at least one size has the given type, whether or not it has copies.
        /// </summary>
        public static bool HasType(IPrintSizeType NewType)
        {
            for (int i = 0; i < MySizes.Count; i++)
            {
                if (((PrintSize)MySizes[i]).Type == NewType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Unlike HasType, this also requires the size to report HasCopies. GetTotalPrice uses it
        /// to decide whether the one-off job charges apply.
        /// </summary>
        public static bool HasSelectedType(IPrintSizeType NewType)
        {
            for (int i = 0; i < MySizes.Count; i++)
            {
                if (((PrintSize)MySizes[i]).Type == NewType && ((PrintSize)MySizes[i]).HasCopies)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Not touched by the reset at the top of Load. Load only moves Album to PhotoAlbum when
        /// allowprintphotos is set.
        /// </summary>
        private static PrintSetups MySetup = PrintSetups.Photo;
        public static PrintSetups Setup
        {
            get
            {
                return MySetup;
            }
            set
            {
                MySetup = value;
            }
        }
        public static bool AllowBluetooth
        {
            get
            {
                return MyAllowBluetooth;
            }
            // The event fires only on an actual change and receives the new value. Assigning the
            // current value again is silent.
            set
            {
                if (MyAllowBluetooth != value)
                {
                    MyAllowBluetooth = value;
                    if (OnBluetooth != null)
                    {
                        OnBluetooth(value);
                    }
                }
            }
        }
        public static bool SaveCopies
        {
            get
            {
                return MySaveCopies;
            }
            // No event is attached here, unlike the media and Bluetooth flags.
            set
            {
                if (MySaveCopies != value)
                {
                    MySaveCopies = value;
                }
            }
        }
        public static bool AllowUSB
        {
            get
            {
                return MyAllowUSB;
            }
            // AllowUSB, AllowCards and AllowCD all raise the same OnMedia event with only the new
            // boolean. A handler cannot tell from the argument which of the three changed, so it
            // has to re-read all of them.
            set
            {
                if (MyAllowUSB != value)
                {
                    MyAllowUSB = value;
                    if (OnMedia != null)
                    {
                        OnMedia(value);
                    }
                }
            }
        }
        public static bool AllowCards
        {
            get
            {
                return MyAllowCards;
            }
            set
            {
                if (MyAllowCards != value)
                {
                    MyAllowCards = value;
                    if (OnMedia != null)
                    {
                        OnMedia(value);
                    }
                }
            }
        }
        public static bool AllowCD
        {
            get
            {
                return MyAllowCD;
            }
            set
            {
                if (MyAllowCD != value)
                {
                    MyAllowCD = value;
                    if (OnMedia != null)
                    {
                        OnMedia(value);
                    }
                }
            }
        }
        /// <summary>
        /// Save compares PDFBleed against 0.3F, and Load resets it with 0.3F.
        /// </summary>
        private static double MyPDFBleed = 0.3;
        public static double PDFBleed
        {
            get
            {
                return MyPDFBleed;
            }
            set
            {
                MyPDFBleed = value;
            }
        }
        /// <summary>
        /// "None" marks no printer. Save skips the attribute for that value in any letter case, and
        /// for null or empty values.
        /// </summary>
        public static string NewOrderPrinter
        {
            get
            {
                return MyNewOrderPrinter;
            }
            set
            {
                MyNewOrderPrinter = value;
            }
        }

        public static string ReceiptPrinter
        {
            get
            {
                return MyReceiptPrinter;
            }
            set
            {
                MyReceiptPrinter = value;
            }
        }

        /// <summary>
        /// Defaults to an empty string. Save omits it when null or empty.
        /// </summary>
        public static string DirectPrintPin
        {
            get
            {
                return MyDirectPrintPin;
            }
            set
            {
                MyDirectPrintPin = value;
            }
        }

        /// <summary>
        /// Returns the shared array itself, so a caller that changes an element changes the list
        /// for everyone. The array is rebuilt only by Load, so setting TextFonts later does not
        /// change what this returns.
        /// </summary>
        public static string[] GetTextFontsList()
        {
            return MyTextFontList;
        }

        public static string TextFonts
        {
            get
            {
                return MyTextFonts;
            }
            // A blank or whitespace-only value is first stored and then replaced by re-entering
            // this setter with the default list. That second call ends because the default is not
            // blank.
            set
            {
                MyTextFonts = value;
                if (value.Trim() == "")
                {
                    TextFonts = MyDefaultTextFonts;
                }
            }
        }

        // whether the path ends in Name and a separator of either kind ("" for any folder)
        private static bool EndsIn(string Value, string Name)
        {
            // Passing "" tests only for a trailing backslash or slash. For example,
            // EndsIn("C:\Orders/", "") and EndsIn("C:\Photo Orders\", "Photo Orders") are both
            // true.
            return Value.EndsWith(Name + "\\") || Value.EndsWith(Name + "/");
        }

        /// <summary>
        /// Rebuilds the absolute order folder. The stored relative MyFolder is resolved against the
        /// content folder, then a separator and a "Photo Orders" folder are appended if they are
        /// missing.
        /// </summary>
        public static string Folder
        {
            get
            {
                string Folder = AppSettings.ContentFolder;
                // This Uri is built outside the try, so a content folder that is not an absolute
                // path throws UriFormatException from this getter.
                Uri ContentFolder = new Uri(Folder);
                try
                {
                    // Combining with a relative MyFolder nests it under the content folder, while
                    // an absolute MyFolder replaces the base completely. If the combine throws,
                    // Folder keeps the content folder.
                    Uri NewFolder = new Uri(ContentFolder, MyFolder);
                    Folder = NewFolder.LocalPath;
                }
                catch { }
                if (!EndsIn(Folder, ""))
                {
                    Folder += "\\";
                }
                if (!EndsIn(Folder, "Photo Orders"))
                {
                    Folder += "Photo Orders\\";
                }
                return Folder;
            }
            // Normalises a path into MyFolder. For example, with content folder "C:\Content\", the
            // value "C:\Content\Orders\Photo Orders" gets a trailing "\", loses "Photo Orders\"
            // and then loses the content prefix, which stores "Orders\".
            set
            {
                string Folder = AppSettings.ContentFolder;
                if (!EndsIn(Folder, ""))
                {
                    Folder += "\\";
                }
                if (!EndsIn(value, ""))
                {
                    value += "\\";
                }
                // Strips the fixed 13-character tail "Photo Orders\". A tail ending in "/" has the
                // same length, so the cut is still correct.
                if (EndsIn(value, "Photo Orders"))
                {
                    value = value.Substring(0, value.Length - "Photo Orders\\".Length);
                }
                // Only paths inside the content folder become relative. Any other path is stored
                // as given, and the getter's Uri combine then leaves it absolute.
                if (value.StartsWith(Folder))
                {
                    value = value.Substring(Folder.Length);
                }
                MyFolder = value;
            }

        }
        /// <summary>
        /// The setter accepts any string. Load falls back to "png" for anything other than "png" or
        /// "jpg", and SaveBitmap treats every value other than "png" as JPEG.
        /// </summary>
        public static string SaveFormat
        {
            get
            {
                return MySaveFormat;
            }
            set
            {
                MySaveFormat = value;
            }
        }
        /// <summary>
        /// Selects the browse grid used by GetBrowseHeight and GetBrowseWidth. Unrecognised values
        /// fall back to the Small grid of 8 by 5.
        /// </summary>
        public static string BrowseSize
        {
            get
            {
                return MyBrowseSize;
            }
            set
            {
                MyBrowseSize = value;
            }
        }
        /// <summary>
        /// "Auto" is the default, and Save omits it at that value.
        /// </summary>
        public static string CDBurnDrive
        {
            get
            {
                return MyCDBurnDrive;
            }
            set
            {
                MyCDBurnDrive = value;
            }
        }
        private static string MyMediaDiagram = null;
        /// <summary>
        /// After Load this holds an absolute path to an existing file, or null. Save turns it back
        /// into a path relative to the content folder.
        /// </summary>
        public static string MediaDiagram
        {
            get
            {
                return MyMediaDiagram;
            }
            set
            {
                MyMediaDiagram = value;
            }
        }
        private static string MyPromotionCode = null;
        private static string MyFTP = null;
        private static int MyPromotionPercent = 10;

        /// <summary>
        /// Resolves MyPhotosFolder against the content folder, the same way the Folder getter does,
        /// but appends no "Photo Orders" folder.
        /// </summary>
        public static string PhotosFolder
        {
            get
            {
                string Folder = AppSettings.ContentFolder;
                Uri ContentFolder = new Uri(Folder);
                // The default is written into the field on the first read. From then on
                // MyPhotosFolder is non-empty, so a later Save writes photosfolder even if nobody
                // set it.
                if(MyPhotosFolder == null)
                {
                    MyPhotosFolder = "My Photos\\";
                }
                // A failed combine leaves Folder as the content folder itself.
                try
                {
                    Uri NewFolder = new Uri(ContentFolder, MyPhotosFolder);
                    Folder = NewFolder.LocalPath;
                }
                catch
                {

                }
                if (!EndsIn(Folder, ""))
                {
                    Folder += "\\";
                }
                return Folder;
            }
            // Adds a trailing separator and strips the content-folder prefix. For example,
            // "C:\Content\Pics" with content folder "C:\Content\" stores "Pics\". Unlike the
            // Folder setter, it does not add a separator to the content folder before comparing.
            set
            {
                string Folder = AppSettings.ContentFolder;
                if (!EndsIn(value, ""))
                {
                    value += "\\";
                }
                if (value.StartsWith(Folder))
                {
                    value = value.Substring(Folder.Length);
                }
                MyPhotosFolder = value;
            }

        }
        /// <summary>
        /// Counts every size entry, including those switched Off.
        /// </summary>
        public static int SizeCount
        {
            get
            {
                return MySizes.Count;
            }
        }

        /// <summary>
        /// Returns the Index-th size, counting only those that pass the collect-later filter, or
        /// null when fewer than Index + 1 sizes match. Valid indexes are 0 to GetTotalOptions() -
        /// 1.
        /// </summary>
        public static PrintSize GetOption(int Index)
        {
            int N = 0;
            PrintSize PS;
            for (int i = 0; i < MySizes.Count; i++)
            {
                PS = (PrintSize)MySizes[i];
                // A size counts only if it saves to a folder or PDF for later collection, has
                // copies, and offers more than one option. A size with a single option has no
                // choice to show.
                if ((PS.Type == IPrintSizeType.SaveToFolderAndCollectLater || PS.Type == IPrintSizeType.SaveAsPdfAndCollectLater) && PS.HasCopies && PS.Options.Length > 1)
                {
                    if (N == Index)
                    {
                        return (PrintSize)MySizes[i];
                    }
                    N++;
                }
            }
            return null;
        }

        /// <summary>
        /// Applies the same filter as GetOption, so the two stay in step. If one filter changes,
        /// the other must change too.
        /// </summary>
        public static int GetTotalOptions()
        {
            int Total = 0;
            PrintSize PS;
            for (int i = 0; i < MySizes.Count; i++)
            {
                PS = (PrintSize)MySizes[i];
                if ((PS.Type == IPrintSizeType.SaveToFolderAndCollectLater || PS.Type == IPrintSizeType.SaveAsPdfAndCollectLater) && PS.HasCopies && PS.Options.Length > 1)
                {
                    Total++;
                }
            }
            return Total;
        }

        /// <summary>
        /// Sums TotalCopies over every size, including sizes whose Type is Off.
        /// </summary>
        public static int GetTotalCopies()
        {
            int Total = 0;
            for (int i = 0; i < MySizes.Count; i++)
            {
                Total += ((PrintSize)MySizes[i]).TotalCopies();
            }
            return Total;
        }

        /// <summary>
        /// Adds SaveJobPrice once if any collect-later type has copies, and DirectJobPrice once if
        /// a direct-print size has copies. Then, for each size, it adds the unit price looked up
        /// with the caller's TotalCopies, multiplied by that size's own copy count.
        /// </summary>
        public static double GetTotalPrice(int TotalCopies)
        {
            double Total = 0F;
            if (HasSelectedType(IPrintSizeType.SaveAsPdfAndCollectLater) || HasSelectedType(IPrintSizeType.SaveToFolderAndCollectLater))
            {
                Total += SaveJobPrice;
            }
            if (HasSelectedType(IPrintSizeType.SendDirectlyToPrinter))
            {
                Total += DirectJobPrice;
            }
            // For example, with SaveJobPrice 1 and one collect-later size holding 10 copies whose
            // FindPrice(TotalCopies) gives 0.10, the total is 1 + 0.10 * 10 = 2.0.
            for (int i = 0; i < MySizes.Count; i++)
            {
                Total += ((PrintSize)MySizes[i]).FindPrice(TotalCopies) * ((PrintSize)MySizes[i]).TotalCopies();
            }
            return Total;
        }

        /// <summary>
        /// An empty size list reports 6000. Otherwise the result is the largest MaxResolution among
        /// the sizes, or 0 if none is above 0.
        /// </summary>
        public static int GetMaxResolution()
        {
            int Total = 0;
            if (MySizes.Count == 0)
            {
                Total = 6000;
            }
            else
            {
                for (int i = 0; i < MySizes.Count; i++)
                {
                    if (((PrintSize)MySizes[i]).MaxResolution > Total)
                    {
                        Total = ((PrintSize)MySizes[i]).MaxResolution;
                    }
                }
            }
            return Total;
        }

        /// <summary>
        /// GetISize and GetSize behave identically. An index past the end, or -1, gets a new
        /// "Unknown" 4x6 placeholder that is not added to the list. Other negative indexes reach
        /// the ArrayList indexer, which throws ArgumentOutOfRangeException.
        /// </summary>
        public static PrintSize GetISize(int Index)
        {
            if (Index >= MySizes.Count || Index == -1)
            {
                return new PrintSize("Unknown", 4, 6, "24 Hour", 0, 0, 0, 0, 0, 0, "", null);
            }
            else
            {
                return (PrintSize)MySizes[Index];
            }
        }
        public static PrintSize GetSize(int Index)
        {
            if (Index >= MySizes.Count || Index == -1)
            {
                return new PrintSize("Unknown", 4, 6, "24 Hour", 0, 0, 0, 0, 0, 0, "", null);
            }
            else
            {
                return (PrintSize)MySizes[Index];
            }
        }

        /// <summary>
        /// Removes the content-folder prefix when it is present. For example,
        /// "C:\Content\Art\media.png" with content folder "C:\Content\" gives "Art\media.png", and
        /// other paths are returned unchanged.
        /// </summary>
        public static string GetRelative(string Filename)
        {
            string ContentFolder = AppSettings.ContentFolder;

            if (Filename.StartsWith(ContentFolder))
            {
                return Filename.Substring(ContentFolder.Length);
            }
            else
            {
                return Filename;
            }
        }

        /// <summary>
        /// Builds the whole file as text. Each attribute is written only when its value differs
        /// from the default that Load restores, so an omitted attribute reads back as the same
        /// value.
        /// </summary>
        public static void Save()
        {
            System.Text.StringBuilder Sb = new System.Text.StringBuilder("<printer currencysymbol=\"" + Tools.XmlEncode(CurrencySymbol) + "\"");
            // The raw relative MyFolder is written, not the absolute Folder property. That keeps
            // the file usable if the content folder moves.
            if (!string.IsNullOrEmpty(MyFolder))
            {
                Sb.Append(" folder=\"" + Tools.XmlEncode(MyFolder) + "\"");
            }
            if (!string.IsNullOrEmpty(MyPhotosFolder))
            {
                Sb.Append(" photosfolder=\"" + Tools.XmlEncode(MyPhotosFolder) + "\"");
            }
            // Type is written only for setups other than Photo. Load otherwise starts from 0 for
            // Photo and 3 for other setups.
            if (Setup != PrintSetups.Photo)
            {
                Sb.Append(" type=\"" + Type + "\"");
            }
            if (!string.IsNullOrEmpty(DirectPrintPin))
            {
                Sb.Append(" directprintpin=\"" + Tools.XmlEncode(DirectPrintPin) + "\"");
            }
            // This is a value comparison of the two strings, so an unchanged default list is left
            // out.
            if (MyTextFonts != MyDefaultTextFonts)
            {
                Sb.Append(" textfonts=\"" + Tools.XmlEncode(TextFonts) + "\"");
            }
            if (!string.IsNullOrEmpty(ReceiptPrinter) && !(ReceiptPrinter.ToLower()=="none"))
            {
                Sb.Append(" receiptprinter=\"" + Tools.XmlEncode(ReceiptPrinter) + "\"");
            }
            if (!string.IsNullOrEmpty(NewOrderPrinter) && !(NewOrderPrinter.ToLower() == "none"))
            {
                Sb.Append(" neworderprinter=\"" + Tools.XmlEncode(NewOrderPrinter) + "\"");
            }
            // Flags that default to true are written only as "false", and flags that default to
            // false are written only as "true". This matches how Load flips each flag in one
            // direction only.
            if (!AllowCopies)
            {
                Sb.Append(" copies=\"false\"");
            }
            if (!AllowEdit)
            {
                Sb.Append(" edit=\"false\"");
            }
            if (!AllowEditTrim)
            {
                Sb.Append(" edittrim=\"false\"");
            }
            if (!AllowEditRotateFlip)
            {
                Sb.Append(" editrotateflip=\"false\"");
            }
            if (!AllowEditColor)
            {
                Sb.Append(" editcolor=\"false\"");
            }
            if (!AllowEditText)
            {
                Sb.Append(" edittext=\"false\"");
            }
            if (!AllowEditEffects)
            {
                Sb.Append(" editeffects=\"false\"");
            }
            if (!AllowEditRedEye)
            {
                Sb.Append(" editredeye=\"false\"");
            }
            if (!AllowEditFrames)
            {
                Sb.Append(" editframes=\"false\"");
            }
            if (!RequestUserDetails)
            {
                Sb.Append(" requestuserdetails=\"false\"");
            }
            if (!RequestAgreement)
            {
                Sb.Append(" requestagreement=\"false\"");
            }
            if (AllowSaveAlbumPDF)
            {
                Sb.Append(" allowsavealbumpdf=\"true\"");
            }
            if (UsePhotosFolder)
            {
                Sb.Append(" usephotosfolder=\"true\"");
            }
            if (ShowFolders)
            {
                Sb.Append(" showfolders=\"true\"");
            }

            if (AllowCDBurn)
            {
                Sb.Append(" cdburn=\"true\"");
            }
            if (!ShowFileNames)
            {
                Sb.Append(" showfilenames=\"false\"");
            }
            if (AllowBluetooth)
            {
                Sb.Append(" bluetooth=\"true\"");
            }
            if (SaveCopies)
            {
                Sb.Append(" savecopies=\"true\"");
            }
            if (AllowFTP)
            {
                Sb.Append(" allowftp=\"true\"");
            }
            if (AllowPrintPhotos)
            {
                Sb.Append(" allowprintphotos=\"true\"");
            }
            if (CDBurnPrice > 0)
            {
                Sb.Append(" cdburnprice=\"" + Tools.ToMoney(CDBurnPrice) + "\"");
            }
            if (DirectJobPrice > 0)
            {
                Sb.Append(" directjobprice=\"" + Tools.ToMoney(DirectJobPrice) + "\"");
            }
            if (SaveJobPrice > 0)
            {
                Sb.Append(" savejobprice=\"" + Tools.ToMoney(SaveJobPrice) + "\"");
            }
            if (SaveAlbumPDFPrice > 0)
            {
                Sb.Append(" savealbumpdfprice=\"" + Tools.ToMoney(SaveAlbumPDFPrice) + "\"");
            }
            if (Undo != 3)
            {
                Sb.Append(" undo=\"" + Undo + "\"");
            }
            if (MaxPrints != 100)
            {
                Sb.Append(" maxprints=\"" + MaxPrints + "\"");
            }
            if (SaveQuality != 100)
            {
                Sb.Append(" savequality=\"" + SaveQuality + "\"");
            }
            if (SaveFormat != "png")
            {
                Sb.Append(" saveformat=\"" + SaveFormat + "\"");
            }
            if (BrowseSize != "Small")
            {
                Sb.Append(" browsesize=\"" + BrowseSize + "\"");
            }
            if (CDBurnDrive != "Auto")
            {
                Sb.Append(" cdburndrive=\"" + Tools.XmlEncode(CDBurnDrive) + "\"");
            }
            if (PDFBleed != 0.3F)
            {
                Sb.Append(" pdfbleed=\"" + Tools.ToMoney(PDFBleed) + "\"");
            }
            // Stored relative to the content folder. Load resolves it against the settings file's
            // own location, which is in that same folder, so it points back at the same file.
            if (!string.IsNullOrEmpty(MyMediaDiagram))
            {
                Sb.Append(" mediadiagram=\"" + Tools.XmlEncode(GetRelative(MyMediaDiagram)) + "\"");
            }
            if (!string.IsNullOrEmpty(PromotionCode))
            {
                Sb.Append(" promotioncode=\"" + Tools.XmlEncode(PromotionCode) + "\"");
            }
            if (PromotionPercent!= 10)
            {
                Sb.Append(" promotionpercent=\"" + PromotionPercent + "\"");
            }
            if (!string.IsNullOrEmpty(FTP))
            {
                Sb.Append(" ftp=\"" + Tools.XmlEncode(FTP) + "\"");
            }
            // The sizes section follows the attributes. Each PrintSize writes its own element, and
            // Load reads both size and directprinter elements back.
            Sb.Append(">\r\n");

            Sb.Append("\t<sizes>\r\n");
            // Every index from 0 to SizeCount - 1 is in range, so GetSize returns the real entries
            // here and never the placeholder.
            for (int i = 0; i < SizeCount; i++)
            {
                Sb.Append("\t\t" + (GetSize(i).ToXml()) + "\r\n");
            }

            Sb.Append("\t</sizes>\r\n");
            Sb.Append("</printer>\r\n");
            string FName = AppSettings.ContentFolder + "PrinterSettings.xml";
            try
            {
                Tools.Save(FName, Sb.ToString());
            }
            catch (Exception E)
            {
                MessageBox.Show("Unable to Save Settings.\r\n\r\n" + E.Message, "Unable to Save Settings", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public static void ClearSizes()
        {
            MySizes.Clear();
        }

        /// <summary>
        /// Removing an entry keeps the remaining items in order, so no re-sort is needed.
        /// </summary>
        public static void RemoveSize(int Index)
        {
            MySizes.RemoveAt(Index);
        }
        /// <summary>
        /// Each addition re-sorts the whole list, so the new size's index is only known after this
        /// returns.
        /// </summary>
        public static void AddSize(PrintSize NewPS)
        {
            MySizes.Add(NewPS);
            SortSizes();
        }

        /// <summary>
        /// Bubble sort by display name, repeated until a full pass makes no swap. An empty or
        /// one-item list does nothing.
        /// </summary>
        private static void SortSizes()
        {
            PrintSize A;
            PrintSize B;
            bool Changed;
            do
            {
                Changed = false;
                string AName;
                string BName;
                for (int i = 0; i < MySizes.Count - 1; i++)
                {
                    A = (PrintSize)MySizes[i];
                    B = (PrintSize)MySizes[i + 1];
                    AName = A.GetName();
                    BName = B.GetName();
                    // A name that starts with a single digit followed by a non-digit gets a
                    // leading "0", which puts single-digit sizes before two-digit ones. For
                    // example, "4x6" compares as "04x6" and sorts before "11x14", whereas unpadded
                    // '4' would sort after '1'.
                    if (AName.Length > 1 && Char.IsDigit(AName[0]) && !Char.IsDigit(AName[1]))
                    {
                        AName = "0" + AName;
                    }
                    if (BName.Length > 1 && Char.IsDigit(BName[0]) && !Char.IsDigit(BName[1]))
                    {
                        BName = "0" + BName;
                    }
                    // The comparison ignores letter case, so names differing only in case can stay
                    // in either order.
                    if (string.Compare(AName, BName, true) > 0)
                    {
                        MySizes[i + 1] = A;
                        MySizes[i] = B;
                        Changed = true;
                    }
                }

            }
            while (Changed);
        }
        /// <summary>
        /// Clears the copy counts on every size but keeps the size list itself.
        /// </summary>
        public static void IClearCopies()
        {

            for (int i = 0; i < MySizes.Count; i++)
            {
                PrintSize PS = (PrintSize)MySizes[i];
                PS.ClearAllCopies();
            }


        }
        /// <summary>
        /// Order matters. Defaults are restored first, through the public setters in some places,
        /// so the AllowBluetooth reset raises OnBluetoothChange if it was on. Then the file is
        /// migrated if needed, read and applied, and finally the sizes are sorted.
        /// </summary>
        public static void Load()
        {
            CurrencySymbol = "$";
            MyFolder = null;
            MyPhotosFolder = null;
            // The Type field initializer is 1, but Load restarts from 0 for Photo setups and from
            // 3 otherwise. A type attribute, when present, overrides this.
            Type = 0;

            if (Setup != PrintSetups.Photo)
            {
                Type = 3;
            }
            PDFBleed = 0.3F;
            Undo = 3;

            MaxPrints = 100;
            SaveQuality = 100;
            SaveFormat = "png";
            BrowseSize = "Small";
            CDBurnDrive = "Auto";
            CDBurnPrice = 0;
            DirectJobPrice = 0;
            SaveJobPrice = 0;
            AllowCDBurn = false;
            ShowFileNames = true;
            AllowBluetooth = false;
            SaveCopies = false;
            AllowCopies = true;
            AllowEdit = true;
            UsePhotosFolder = false;
            ShowFolders = false;
            RequestUserDetails = true;
            RequestAgreement = true;
            MyDirectPrintPin = "";
            MyTextFonts = MyDefaultTextFonts;
            MyReceiptPrinter = "None";
            MyNewOrderPrinter = "None";
            AllowEditTrim = true;
            AllowEditRotateFlip = true;
            AllowEditColor = true;
            AllowEditFrames = true;
            AllowEditText = true;
            AllowEditEffects = true;
            AllowEditRedEye = true;
            AllowSaveAlbumPDF = false;
            SaveAlbumPDFPrice = 0;
            MyMediaDiagram = null;
            MyPromotionCode = null;
            MyPromotionPercent = 10;
            AllowFTP = false;
            AllowPrintPhotos = false;
            FTP = null;

            // The size list is emptied before any file is read, so a failed or missing file never
            // leaves stale entries behind.
            MySizes.Clear();
            // A settings file left next to the executable is copied over the content-folder file,
            // replacing it, and then deleted. This means it is migrated only once.
            string OldFName = Path.GetDirectoryName(Application.ExecutablePath) + "\\PrinterSettings.xml";
            string FName = AppSettings.ContentFolder + "PrinterSettings.xml";

            //Handle older version
            if (File.Exists(OldFName))
            {
                File.Copy(OldFName, FName, true);
                File.Delete(OldFName);
            }

            if (File.Exists(FName))
            {
                XmlDocument Xml = new XmlDocument();
                // With no resolver, the document loader does not fetch external DTDs or entities
                // that the file refers to.
                Xml.XmlResolver = null;
                try
                {
                    Xml.Load(FName);

                    // Each boolean attribute is compared in lower case, so "True", "YES" and
                    // similar forms are accepted.
                    if (Xml.DocumentElement.Attributes["allowprintphotos"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["allowprintphotos"].Value.ToLower();
                        if (Value == "true" || Value == "yes")
                        {
                            AllowPrintPhotos = true;
                            // Enabling photo printing changes an Album setup into PhotoAlbum
                            // directly on the field. Because the reset above does not restore
                            // MySetup, this change persists across later Loads.
                            if (MySetup == PrintSetups.Album)
                            {
                                MySetup = PrintSetups.PhotoAlbum;
                            }
                        }
                    }
                    if (Xml.DocumentElement.Attributes["mediadiagram"] != null)
                    {
                        MyMediaDiagram = Xml.DocumentElement.Attributes["mediadiagram"].Value;
                        // The stored value is resolved relative to the settings file's URI. For
                        // example, "Art\media.png" becomes ContentFolder + "Art\media.png". A path
                        // that does not exist clears the setting.
                        MyMediaDiagram = (new Uri(new Uri(FName), MyMediaDiagram)).LocalPath;
                        if (!File.Exists(MyMediaDiagram))
                        {
                            MyMediaDiagram = null;
                        }
                    }

                    if (Xml.DocumentElement.Attributes["currencysymbol"] != null)
                    {
                        CurrencySymbol = Xml.DocumentElement.Attributes["currencysymbol"].Value;
                    }

                    if (Xml.DocumentElement.Attributes["folder"] != null)
                    {
                        // Goes through the Folder setter, so an absolute path stored by hand is
                        // also reduced to the relative form.
                        Folder = Xml.DocumentElement.Attributes["folder"].Value;
                    }

                    if (Xml.DocumentElement.Attributes["photosfolder"] != null)
                    {
                        // Assigned directly, without the PhotosFolder setter's separator and
                        // prefix handling.
                        MyPhotosFolder = Xml.DocumentElement.Attributes["photosfolder"].Value;
                    }

                    if (Xml.DocumentElement.Attributes["directprintpin"] != null)
                    {
                        DirectPrintPin = Xml.DocumentElement.Attributes["directprintpin"].Value;
                    }
                    if (Xml.DocumentElement.Attributes["promotioncode"] != null)
                    {
                        MyPromotionCode = Xml.DocumentElement.Attributes["promotioncode"].Value;
                    }
                    if (Xml.DocumentElement.Attributes["promotionpercent"] != null)
                    {
                        // How Tools.ToInt handles text that is not a number decides the percent
                        // here, because no range check follows.
                        MyPromotionPercent = Tools.ToInt(Xml.DocumentElement.Attributes["promotionpercent"].Value);
                    }
                    if (Xml.DocumentElement.Attributes["textfonts"] != null)
                    {
                        // Goes through the setter, so a blank attribute becomes the default font
                        // list before it is split.
                        TextFonts = Xml.DocumentElement.Attributes["textfonts"].Value;
                        MyTextFontList = TextFonts.Split(',');
                        if (MyTextFontList.Length == 0)
                        {
                            MyTextFontList = MyDefaultTextFonts.Split(',');
                        }
                    }
                    else
                    {
                        // With no textfonts attribute, the list becomes the five default fonts
                        // rather than the initial Arial-only array.
                        MyTextFontList = MyDefaultTextFonts.Split(',');
                    }
                    if (Xml.DocumentElement.Attributes["receiptprinter"] != null)
                    {
                        ReceiptPrinter = Xml.DocumentElement.Attributes["receiptprinter"].Value;
                    }
                    if (Xml.DocumentElement.Attributes["neworderprinter"] != null)
                    {
                        NewOrderPrinter = Xml.DocumentElement.Attributes["neworderprinter"].Value;
                    }
                    if (Xml.DocumentElement.Attributes["type"] != null)
                    {
                        // For example, a stored 7 becomes 3 and a stored 0 becomes 1.
                        Type = Tools.ToInt(Xml.DocumentElement.Attributes["type"].Value);
                        if (Type < 1) Type = 1;
                        if (Type > 3) Type = 3;
                    }
                    if (Xml.DocumentElement.Attributes["undo"] != null)
                    {
                        Undo = Tools.ToInt(Xml.DocumentElement.Attributes["undo"].Value);
                        if (Undo < 0) Undo = 0;
                        if (Undo > 100) Undo = 100;
                    }
                    if (Xml.DocumentElement.Attributes["maxprints"] != null)
                    {
                        MaxPrints = Tools.ToInt(Xml.DocumentElement.Attributes["maxprints"].Value);
                        if (MaxPrints < 0) MaxPrints = 0;
                        if (MaxPrints > 10000) MaxPrints = 10000;
                    }

                    if (Xml.DocumentElement.Attributes["savequality"] != null)
                    {
                        SaveQuality = Tools.ToInt(Xml.DocumentElement.Attributes["savequality"].Value);
                        if (SaveQuality < 1) SaveQuality = 1;
                        if (SaveQuality > 100) SaveQuality = 100;
                    }

                    if (Xml.DocumentElement.Attributes["saveformat"] != null)
                    {
                        SaveFormat = Xml.DocumentElement.Attributes["saveformat"].Value;
                        // The check is case-sensitive, so "PNG" or "JPG" also falls back to "png".
                        if (SaveFormat != "png" && SaveFormat != "jpg")
                        {
                            SaveFormat = "png";
                        }
                    }
                    if (Xml.DocumentElement.Attributes["browsesize"] != null)
                    {
                        BrowseSize = Xml.DocumentElement.Attributes["browsesize"].Value;
                        // The check is case-sensitive. Anything other than exactly "Medium" or
                        // "Large" becomes "Small".
                        if (BrowseSize != "Medium" && BrowseSize != "Large")
                        {
                            BrowseSize = "Small";
                        }
                    }
                    if (Xml.DocumentElement.Attributes["cdburndrive"] != null)
                    {
                        CDBurnDrive= Xml.DocumentElement.Attributes["cdburndrive"].Value;
                    }
                    if (Xml.DocumentElement.Attributes["ftp"] != null)
                    {
                        FTP = Xml.DocumentElement.Attributes["ftp"].Value;
                    }
                    if (Xml.DocumentElement.Attributes["allowsavealbumpdf"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["allowsavealbumpdf"].Value.ToLower();
                        if (Value == "true" || Value == "yes")
                        {
                            AllowSaveAlbumPDF = true;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["allowftp"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["allowftp"].Value.ToLower();
                        if (Value == "true" || Value == "yes")
                        {
                            AllowFTP = true;
                        }
                    }
                    // These flags default to true, so only "false" or "no" changes them. Any other
                    // value keeps them on.
                    if (Xml.DocumentElement.Attributes["requestuserdetails"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["requestuserdetails"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            RequestUserDetails = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["requestagreement"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["requestagreement"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            RequestAgreement = false;
                        }
                    }

                    // CD burning and Bluetooth are read only when the OS version is 5.1 or later.
                    // On older versions they keep the false set by the reset.
                    if (Environment.OSVersion.Version >= new Version(5, 1))
                    {
                        if (Xml.DocumentElement.Attributes["cdburn"] != null)
                        {
                            string Value = Xml.DocumentElement.Attributes["cdburn"].Value.ToLower();
                            if (Value == "true" || Value == "yes")
                            {
                                AllowCDBurn = true;
                            }
                        }
                    }
                    if (Xml.DocumentElement.Attributes["showfilenames"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["showfilenames"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            ShowFileNames = false;
                        }
                    }
                    if (Environment.OSVersion.Version >= new Version(5, 1))
                    {
                        if (Xml.DocumentElement.Attributes["bluetooth"] != null)
                        {
                            string Value = Xml.DocumentElement.Attributes["bluetooth"].Value.ToLower();
                            if (Value == "true" || Value == "yes")
                            {
                                // Goes through the setter, so turning Bluetooth on here raises
                                // OnBluetoothChange.
                                AllowBluetooth = true;
                            }
                        }
                    }
                    if (Xml.DocumentElement.Attributes["savecopies"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["savecopies"].Value.ToLower();
                        if (Value == "true" || Value == "yes")
                        {
                            SaveCopies = true;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["usephotosfolder"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["usephotosfolder"].Value.ToLower();
                        if (Value == "true" || Value == "yes")
                        {
                            UsePhotosFolder = true;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["showfolders"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["showfolders"].Value.ToLower();
                        if (Value == "true" || Value == "yes")
                        {
                            ShowFolders = true;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["copies"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["copies"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowCopies = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["edit"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["edit"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEdit = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["edittrim"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["edittrim"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditTrim = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["editrotateflip"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["editrotateflip"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditRotateFlip = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["editcolor"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["editcolor"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditColor = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["edittext"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["edittext"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditText = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["editeffects"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["editeffects"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditEffects = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["editredeye"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["editredeye"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditRedEye = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["editframes"] != null)
                    {
                        string Value = Xml.DocumentElement.Attributes["editframes"].Value.ToLower();
                        if (Value == "false" || Value == "no")
                        {
                            AllowEditFrames = false;
                        }
                    }
                    if (Xml.DocumentElement.Attributes["savealbumpdfprice"] != null)
                    {
                        SaveAlbumPDFPrice = Tools.ToDouble(Xml.DocumentElement.Attributes["savealbumpdfprice"].Value);
                    }
                    if (Xml.DocumentElement.Attributes["cdburnprice"] != null)
                    {
                        CDBurnPrice = Tools.ToDouble(Xml.DocumentElement.Attributes["cdburnprice"].Value);
                    }
                    if (Xml.DocumentElement.Attributes["directjobprice"] != null)
                    {
                        DirectJobPrice = Tools.ToDouble(Xml.DocumentElement.Attributes["directjobprice"].Value);
                    }
                    if (Xml.DocumentElement.Attributes["savejobprice"] != null)
                    {
                        SaveJobPrice = Tools.ToDouble(Xml.DocumentElement.Attributes["savejobprice"].Value);
                    }
                    if (Xml.DocumentElement.Attributes["pdfbleed"] != null)
                    {
                        PDFBleed = Tools.ToDouble(Xml.DocumentElement.Attributes["pdfbleed"].Value);
                    }

                    // Every size element becomes a PrintSize. Type 2 switches these off, leaving
                    // direct printers as the only active entries.
                    XmlNodeList NL = Xml.GetElementsByTagName("size");
                    PrintSize PS;
                    for (int i = 0; i < NL.Count; i++)
                    {
                        PS = new PrintSize(NL[i]);
                        if(Type == 2)
                        {
                            PS.Type = IPrintSizeType.Off;
                        }
                        MySizes.Add(PS);
                    }
                    // directprinter entries are forced to SendDirectlyToPrinter under Type 2 and
                    // switched off under Types 1 and 3. Under Type 0, which a Photo setup gets
                    // when the file has no type attribute, they also become direct printers.
                    NL = Xml.GetElementsByTagName("directprinter");
                    for (int i = 0; i < NL.Count; i++)
                    {
                        PS = new PrintSize(NL[i]);
                        if (Type == 1 || Type == 3)
                        {
                            PS.Type = IPrintSizeType.Off;
                        }
                        else
                        {
                            PS.Type = IPrintSizeType.SendDirectlyToPrinter;
                        }
                        MySizes.Add(PS);
                    }

                }

                catch (Exception e)
                {
                    // Any failure while parsing is logged and swallowed. Settings and sizes read
                    // before the failure stay in effect, and the rest keep their reset defaults.
                    Client.User.Errors.AddError("Load Printer Settings", e.Message, true);
                }

            }
            else  //Set your default settings here
            {
                // Used only when no settings file exists. These entries are sorted below, and the
                // file is not written until Save is called.
                MySizes.Add(new PrintSize(null, 4, 6, "1 Hour", 800, 600, 0.14, "matt,gloss", null));
                MySizes.Add(new PrintSize(null, 4, 6, "24 Hours", 800, 600, 0.1, "matt,gloss", null));
                MySizes.Add(new PrintSize(null, 5, 7, "1 Hour", 1024, 763, 0.22, "matt,gloss", null));
                MySizes.Add(new PrintSize(null, 5, 7, "24 Hours", 1024, 763, 0.16, "matt,gloss", null));
                MySizes.Add(new PrintSize(null, 8, 10, "1 Hour", 1280, 960, 0.32, "matt,gloss", null));
                MySizes.Add(new PrintSize(null, 8, 10, "24 Hours", 1280, 960, 0.24, "matt,gloss", null));
                MySizes.Add(new PrintSize(null, 11, 14, "24 Hours", 1408, 1056, 0.4, null, null));
                MySizes.Add(new PrintSize(null, 16, 20, "24 Hours", 1631, 1234, 1D, null, null));
                MySizes.Add(new PrintSize("Coffee Mug", 0, 0, "1 Hour", 800, 600, 5.6, "Black,White", null));
                MySizes.Add(new PrintSize("Coffee Mug", 0, 0, "24 Hours", 800, 600, 4D, "Black,White", null));
                MySizes.Add(new PrintSize("T-Shirt", 0, 0, "1 Hour", 1280, 960, 28D, "Small Black,Small White,Small Red,Small Blue,Small Yellow,Small Green,Medium Black,Medium White,Medium Red,Medium Blue,Medium Yellow,Medium Green,Large Black,Large White,Large Red,Large Blue,Large Yellow,Large Green", null));
                MySizes.Add(new PrintSize("T-Shirt", 0, 0, "24 Hours", 1280, 960, 20D, "Small Black,Small White,Small Red,Small Blue,Small Yellow,Small Green,Medium Black,Medium White,Medium Red,Medium Blue,Medium Yellow,Medium Green,Large Black,Large White,Large Red,Large Blue,Large Yellow,Large Green", null));
            }
            // Runs on every path, including after a parse error, so the sizes are in name order
            // whenever Load returns.
            SortSizes();
        }
        /// <summary>
        /// Rows in the browse grid. Together with GetBrowseWidth this gives 8 by 5 for Small, 6 by
        /// 4 for Medium and 5 by 3 for Large.
        /// </summary>
        public static int GetBrowseHeight()
        {
            switch (BrowseSize)
            {
                case "Medium":
                    return 4;
                case "Large":
                    return 3;
                default:
                    return 5;
            }
        }
        public static int GetBrowseWidth()
        {
            switch (BrowseSize)
            {
                case "Medium":
                    return 6;
                case "Large":
                    return 5;
                default:
                    return 8;
            }
        }

        /// <summary>
        /// For example, Small gives 5 * 8 = 40 thumbnails per page, Medium 24 and Large 15.
        /// </summary>
        public static int GetBrowseCount()
        {
            return GetBrowseHeight() * GetBrowseWidth();
        }

        /// <summary>
        /// Replaces the file's extension with SaveFormat. For example, "C:\out\a.bmp" saved as jpg
        /// is written to "C:/out/a.jpg".
        /// </summary>
        public static void SaveBitmap(Bitmap B, string Filename)
        {
            // Everything from the last dot is cut off. A name with no dot keeps its full text and
            // just gets the new extension.
            int i = Filename.LastIndexOf('.');
            if (i > -1)
            {
                Filename = Filename.Substring(0, i);
            }
            Filename = Filename.Replace('\\', '/');
            if (SaveFormat == "png")
            {
                B.Save(Filename + "." + SaveFormat, ImageFormat.Png);
            }
            else //"jpg"
            {
                // Every format other than png is written as JPEG, using SaveQuality as the encoder
                // quality. GetEncoderInfo returns null if no JPEG encoder is installed.
                EncoderParameter Qual = new EncoderParameter(Encoder.Quality, (long)SaveQuality);
                ImageCodecInfo CI = GetEncoderInfo("image/jpeg");
                EncoderParameters EncoderParams = new EncoderParameters(1);
                EncoderParams.Param[0] = Qual;
                B.Save(Filename + "." + SaveFormat, CI, EncoderParams);
            }
        }
        /// <summary>
        /// Searches the installed GDI+ encoders for an exact MIME type match and returns the first
        /// one found, or null if there is none.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(String mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

    }
}

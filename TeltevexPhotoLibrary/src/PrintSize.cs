/*
 * Holds one orderable product: its dimensions, pixel minimums, four price tiers, options and how
 * it is output, plus how many copies of each photo the current order holds. A product is built
 * either from explicit values or from an XML element's attributes, and ToXml writes the same
 * attribute names back so the XML constructor can read them again. Copy counts live only in the
 * Copies table: SetCopies writes it, GetCopies and TotalCopies read it, and FindPrice turns a copy
 * count into a unit price.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Text;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// One product a customer can order (a print size, a mug, ...), its prices by copy count and
    /// the copies of each image in the current order. Read from a &lt;size&gt; or
    /// &lt;directprinter&gt; element and written back as &lt;size&gt; by ToXml.
    /// </summary>
    public class PrintSize
    {
        public string Name = null;
        public double Width = 0;
        public double Height = 0;
        public string Time = null;
        public int MinPixelWidth = 0;
        public int MinPixelHeight = 0;
        public double Price = 0;
        public double TenPrice = 0;
        public double FiftyPrice = 0;
        public double HundredPrice = 0;
        /// <summary>
        /// Both constructors leave this empty array when no options are given, so ToXml can test
        /// Options.Length without a null check.
        /// </summary>
        public string[] Options = new string[0];
        public string Passport = null;
        public int PassportGap = 0;
        /// <summary>
        /// The XML constructor keeps 2000 when maxresolution is absent, and the value constructors
        /// never change it.
        /// </summary>
        public int MaxResolution = 2000;
        public bool AllowLetterBox = false;
        public bool AllowDocuments = false;
        public Color LetterBoxColor = Color.White;
        /// <summary>
        /// ToXml writes this by enum name, which the XML constructor reads back with Enum.Parse.
        /// Parsing is case-sensitive and throws for any name that is not a member.
        /// </summary>
        public IPrintSizeType Type = IPrintSizeType.SaveToFolderAndCollectLater;
        public string PrinterName = null;
        public string PaperSource = null;
        public bool AllowVariableLength = false;
        /// <summary>
        /// Copies of each image in the current order: PhotoImage to int.
        /// </summary>
        public Hashtable Copies = new Hashtable();

        /// <summary>
        /// PassportGap, the letterbox settings, Type, PrinterName, PaperSource and
        /// AllowVariableLength are not set here and keep their field defaults.
        /// </summary>
        public PrintSize(string NewName, double NewWidth, double NewHeight, string NewTime, int NewMinPixelWidth, int NewMinPixelHeight,
            double NewPrice, double NewTenPrice, double NewFiftyPrice, double NewHundredPrice, string NewOptions, string NewPassport)
        {
            Name = NewName;
            Width = NewWidth;
            Height = NewHeight;
            Time = NewTime;
            MinPixelWidth = NewMinPixelWidth;
            MinPixelHeight = NewMinPixelHeight;
            Price = NewPrice;
            TenPrice = NewTenPrice;
            FiftyPrice = NewFiftyPrice;
            HundredPrice = NewHundredPrice;
            if (!string.IsNullOrEmpty(NewOptions))
            {
                // Split keeps empty and space-padded entries: "matt,,gloss" gives three options
                // with an empty middle one. An option name cannot contain a comma, because it
                // would read back as two options.
                Options = NewOptions.Split(',');
            }
            Passport = NewPassport;
        }

        /// <summary>
        /// One price for every copy count.
        /// </summary>
        public PrintSize(string NewName, double NewWidth, double NewHeight, string NewTime, int NewMinPixelWidth, int NewMinPixelHeight,
            double NewPrice, string NewOptions, string NewPassport)
            : this(NewName, NewWidth, NewHeight, NewTime, NewMinPixelWidth, NewMinPixelHeight, NewPrice, NewPrice, NewPrice, NewPrice, NewOptions, NewPassport)
        {
        }

        public PrintSize(XmlNode N)
        {
            Name = Attr(N, "name");
            Width = Tools.ToDouble(Attr(N, "width"));
            Height = Tools.ToDouble(Attr(N, "height"));
            Time = Attr(N, "time");
            MinPixelWidth = Tools.ToInt(Attr(N, "minpixelwidth"));
            MinPixelHeight = Tools.ToInt(Attr(N, "minpixelheight"));
            Price = Tools.ToDouble(Attr(N, "price"));
            // A missing tier takes the one below it.
            TenPrice = N.Attributes["tenprice"] == null ? Price : Tools.ToDouble(Attr(N, "tenprice"));
            // Example: price 0.20, tenprice 0.15 and no fiftyprice or hundredprice gives 0.15 for
            // both of the upper tiers.
            FiftyPrice = N.Attributes["fiftyprice"] == null ? TenPrice : Tools.ToDouble(Attr(N, "fiftyprice"));
            HundredPrice = N.Attributes["hundredprice"] == null ? FiftyPrice : Tools.ToDouble(Attr(N, "hundredprice"));
            if (!string.IsNullOrEmpty(Attr(N, "options")))
            {
                Options = Attr(N, "options").Split(',');
            }
            Passport = Attr(N, "passport");
            PassportGap = Tools.ToInt(Attr(N, "passportgap"));
            if (N.Attributes["maxresolution"] != null)
            {
                MaxResolution = Tools.ToInt(Attr(N, "maxresolution"));
            }
            // Only lowercase "true" turns this on. "True" or "yes" leaves it off.
            AllowLetterBox = Attr(N, "letterbox") == "true";
            AllowDocuments = Attr(N, "documents") == "true";
            if (N.Attributes["letterboxcolor"] != null)
            {
                LetterBoxColor = Art.ToColor(Attr(N, "letterboxcolor"), Color.White);
            }
            if (N.Attributes["type"] != null)
            {
                Type = (IPrintSizeType)Enum.Parse(typeof(IPrintSizeType), Attr(N, "type"));
            }
            PrinterName = Attr(N, "printer");
            PaperSource = Attr(N, "papersource");
            AllowVariableLength = Attr(N, "variablelength") == "true";
        }

        private static string Attr(XmlNode N, string AttrName)
        {
            // Gives null rather than an empty string for an absent attribute, so callers can tell
            // absent from empty.
            return N.Attributes[AttrName] == null ? null : N.Attributes[AttrName].Value;
        }

        /// <summary>
        /// The name, or "W x H" in inches for a plain print size.
        /// </summary>
        public string GetName()
        {
            if (!string.IsNullOrEmpty(Name))
            {
                return Name;
            }
            // PrinterSettings sorts its sizes by this string, so a size without a name sorts by
            // its dimensions.
            return Tools.DoubleToString(Width) + " x " + Tools.DoubleToString(Height);
        }

        public int GetCopies(PhotoImage Image)
        {
            // The Hashtable indexer returns null for a missing key, so an image that is not in the
            // order reads as 0. Keys match by PhotoImage equality.
            return Copies[Image] == null ? 0 : (int)Copies[Image];
        }

        /// <summary>
        /// Zero copies drops the image from the order.
        /// </summary>
        public void SetCopies(PhotoImage Image, int Count)
        {
            if (Count > 0)
            {
                // Stored as a boxed int, which GetCopies and TotalCopies unbox as int.
                Copies[Image] = Count;
            }
            else
            {
                Copies.Remove(Image);
            }
        }

        public bool HasCopies
        {
            // Recomputed by summing every time it is read. Nothing is cached.
            get { return TotalCopies() > 0; }
        }

        public int TotalCopies()
        {
            int Total = 0;
            // Every value is an int put there by SetCopies, so the cast in the foreach holds.
            foreach (int C in Copies.Values)
            {
                Total += C;
            }
            return Total;
        }

        public void ClearAllCopies()
        {
            Copies.Clear();
        }

        /// <summary>
        /// Unit price for an order of Total copies: 100 or more, 50 or more, 10 or more, else Price.
        /// </summary>
        public double FindPrice(int Total)
        {
            // Checked from the highest threshold down, so 120 copies get HundredPrice rather than
            // TenPrice, and 49 copies get TenPrice.
            if (Total >= 100)
            {
                return HundredPrice;
            }
            if (Total >= 50)
            {
                return FiftyPrice;
            }
            if (Total >= 10)
            {
                return TenPrice;
            }
            return Price;
        }

        public double MaxPrice()
        {
            // Tiers are not required to fall as the count rises, so both Max and Min compare all
            // four prices.
            return Math.Max(Math.Max(Price, TenPrice), Math.Max(FiftyPrice, HundredPrice));
        }

        public double MinPrice()
        {
            return Math.Min(Math.Min(Price, TenPrice), Math.Min(FiftyPrice, HundredPrice));
        }

        public string ToXml()
        {
            // Built by hand. Text attributes pass through Tools.XmlEncode, while numbers and the
            // enum name are written raw.
            StringBuilder SB = new StringBuilder("<size");
            if (!string.IsNullOrEmpty(Name))
            {
                SB.Append(" name=\"" + Tools.XmlEncode(Name) + "\"");
            }
            // Always written, even as 0 for products without dimensions, such as a mug.
            SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\" height=\"" + Tools.DoubleToString(Height) + "\"");
            if (!string.IsNullOrEmpty(Time))
            {
                SB.Append(" time=\"" + Tools.XmlEncode(Time) + "\"");
            }
            SB.Append(" minpixelwidth=\"" + MinPixelWidth + "\" minpixelheight=\"" + MinPixelHeight + "\"");
            // All four tiers are written explicitly, so the missing-tier fallback in the XML
            // constructor does not apply on reload.
            SB.Append(" price=\"" + Tools.DoubleToString(Price) + "\" tenprice=\"" + Tools.DoubleToString(TenPrice) + "\"");
            SB.Append(" fiftyprice=\"" + Tools.DoubleToString(FiftyPrice) + "\" hundredprice=\"" + Tools.DoubleToString(HundredPrice) + "\"");
            if (Options.Length > 0)
            {
                SB.Append(" options=\"" + Tools.XmlEncode(String.Join(",", Options)) + "\"");
            }
            if (!string.IsNullOrEmpty(Passport))
            {
                SB.Append(" passport=\"" + Tools.XmlEncode(Passport) + "\"");
            }
            SB.Append(" passportgap=\"" + PassportGap + "\" maxresolution=\"" + MaxResolution + "\"");
            // The colour is always written, so a reload always goes through Art.ToColor.
            SB.Append(" letterbox=\"" + (AllowLetterBox ? "true" : "false") + "\" letterboxcolor=\"" + Art.FromColor(LetterBoxColor) + "\"");
            SB.Append(" documents=\"" + (AllowDocuments ? "true" : "false") + "\" type=\"" + Type + "\"");
            if (!string.IsNullOrEmpty(PrinterName))
            {
                SB.Append(" printer=\"" + Tools.XmlEncode(PrinterName) + "\"");
            }
            if (!string.IsNullOrEmpty(PaperSource))
            {
                SB.Append(" papersource=\"" + Tools.XmlEncode(PaperSource) + "\"");
            }
            // Copies are not written, so reloading the saved element starts with an empty order.
            SB.Append(" variablelength=\"" + (AllowVariableLength ? "true" : "false") + "\" />");
            return SB.ToString();
        }
    }
}

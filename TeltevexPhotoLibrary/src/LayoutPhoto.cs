using System;
using System.IO;
using System.Text;
using System.Xml;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// A photo box on a page, stored as a &lt;photo&gt; element. A theme may give it a preset
    /// picture; the customer puts an Image in it. Values read from the theme are kept so
    /// ToOriginal can undo edits.
    /// </summary>
    public class LayoutPhoto : ILayoutElement
    {
        double MyLeft, MyTop, MyWidth, MyHeight, MyOriginalLeft, MyOriginalTop, MyOriginalWidth, MyOriginalHeight;
        float MyRotate = 0, MyOriginalRotate = 0;
        PhotoStyles MyOriginalStyle = PhotoStyles.Fit;
        Theme Owner = null;
        ThemeImageLocations MyPresetLocation = ThemeImageLocations.Relative;
        public PhotoStyles Style = PhotoStyles.Fit;
        /// <summary>
        /// Full path of the theme's sample picture, or null.
        /// </summary>
        public string Preset = null;
        public PhotoImage Image = null;
        /// <summary>
        /// The edited copy of Image's file (effects, frame), or null to use the original.
        /// </summary>
        public string EditFilename = null;
        public bool Visible = true;
        /// <summary>
        /// Photos with Temp set are removed by LayoutPage.ClearTemp.
        /// </summary>
        public bool Temp = false;
        bool MyLocked = false;

        public LayoutPhoto()
        {
        }

        public LayoutPhoto(Theme NewOwner)
        {
            Owner = NewOwner;
        }

        /// <summary>
        /// A relative preset is resolved like LayoutImage's src. The src of a saved album's photo
        /// is taken relative to RelativeFolder, the folder the album was unpacked into.
        /// </summary>
        public LayoutPhoto(Theme NewOwner, XmlNode N, string RelativeFolder)
        {
            Owner = NewOwner;
            if (N.Attributes["left"] != null)
                Left = Tools.ToDouble(N.Attributes["left"].Value);
            if (N.Attributes["top"] != null)
                Top = Tools.ToDouble(N.Attributes["top"].Value);
            if (N.Attributes["width"] != null)
                Width = Tools.ToDouble(N.Attributes["width"].Value);
            if (N.Attributes["height"] != null)
                Height = Tools.ToDouble(N.Attributes["height"].Value);
            if (N.Attributes["rotate"] != null)
                Rotate = (float)Tools.ToDouble(N.Attributes["rotate"].Value);
            if (N.Attributes["style"] != null)
                Style = (PhotoStyles)Enum.Parse(typeof(PhotoStyles), N.Attributes["style"].Value, true);
            if (N.Attributes["locked"] != null)
                Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
            if (N.Attributes["presetlocation"] != null)
                MyPresetLocation = (ThemeImageLocations)Enum.Parse(typeof(ThemeImageLocations), N.Attributes["presetlocation"].Value);
            if (N.Attributes["preset"] != null)
            {
                Preset = N.Attributes["preset"].Value;
                if (!Path.IsPathRooted(Preset))
                {
                    string Fldr = NewOwner.Folder;
                    switch (MyPresetLocation)
                    {
                        case ThemeImageLocations.Content: Fldr = AppSettings.ContentFolder; break;
                        case ThemeImageLocations.Drive: Fldr = LoadMedia2.Temp; break;
                        case ThemeImageLocations.Folder: Fldr = PrinterSettings.PhotosFolder; break;
                    }
                    Preset = Fldr + Preset;
                }
            }
            if (N.Attributes["src"] != null && RelativeFolder != null)
            {
                Image = new PhotoImage(RelativeFolder + N.Attributes["src"].Value, null, 0, 0, DateTime.Now, PhotoImageTypes.Photo);
            }
            MyOriginalLeft = Left;
            MyOriginalTop = Top;
            MyOriginalWidth = Width;
            MyOriginalHeight = Height;
            MyOriginalRotate = Rotate;
            MyOriginalStyle = Style;
        }

        /// <summary>
        /// Wraps one turn in each direction: 370 becomes 10 and -30 becomes 330.
        /// </summary>
        public float Rotate
        {
            get { return MyRotate; }
            set
            {
                MyRotate = value;
                if (MyRotate > 360)
                    MyRotate -= 360;
                if (MyRotate < 0)
                    MyRotate += 360;
            }
        }

        public bool Locked
        {
            get { return MyLocked; }
            set { MyLocked = value; }
        }

        public double Left
        {
            get { return MyLeft; }
            set { MyLeft = value; }
        }
        public double Top
        {
            get { return MyTop; }
            set { MyTop = value; }
        }
        public double Width
        {
            get { return MyWidth; }
            set { MyWidth = value; }
        }
        public double Height
        {
            get { return MyHeight; }
            set { MyHeight = value; }
        }

        /// <summary>
        /// Back to the theme's geometry and style, visible and without an edited copy.
        /// </summary>
        public void ToOriginal()
        {
            MyLeft = MyOriginalLeft;
            MyTop = MyOriginalTop;
            MyWidth = MyOriginalWidth;
            MyHeight = MyOriginalHeight;
            MyRotate = MyOriginalRotate;
            Style = MyOriginalStyle;
            EditFilename = null;
            Visible = true;
        }

        public void Dispose()
        {
            Image = null;
            EditFilename = null;
        }

        /// <summary>
        /// With IncludeEdit (an album being saved into Dir), a hidden photo writes nothing, and
        /// the photo's file (the edited copy if there is one) is copied into Dir and named in src.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {
            if (IncludeEdit && !Visible)
            {
                return "";
            }
            StringBuilder SB = new StringBuilder();
            SB.Append("\t\t\t<photo");
            SB.Append(" left=\"" + Tools.DoubleToString(Left) + "\"");
            SB.Append(" top=\"" + Tools.DoubleToString(Top) + "\"");
            SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
            SB.Append(" height=\"" + Tools.DoubleToString(Height) + "\"");
            SB.Append(" rotate=\"" + Tools.DoubleToString(Rotate) + "\"");
            if (Style != PhotoStyles.Fit)
                SB.Append(" style=\"" + Style + "\"");
            if (Locked)
                SB.Append(" locked=\"true\"");
            if (!string.IsNullOrEmpty(Preset))
            {
                ThemeImageLocations l;
                SB.Append(" preset=\"" + Tools.XmlEncode(Owner.GetRelative(Preset, IncludeEdit, out l)) + "\"");
                SB.Append(" presetlocation=\"" + l + "\"");
            }
            if (IncludeEdit && Image != null)
            {
                string Source = EditFilename == null ? Image.Filename : EditFilename;
                string Name = Path.GetFileName(Source);
                File.Copy(Source, Dir + Name, true);
                SB.Append(" src=\"" + Tools.XmlEncode(Name) + "\"");
            }
            SB.Append(" />\r\n");
            return SB.ToString();
        }
    }
}

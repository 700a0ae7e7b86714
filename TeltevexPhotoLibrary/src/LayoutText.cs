/*
 * Models a text box on a layout page: position, size, rotation, text and fill colors, font, and
 * several flags. The XML constructor reads attributes and takes a snapshot of the geometry, colors
 * and font as "original" values, which ToOriginal restores. PresetText holds the text from the XML
 * and Text holds the edited text. ToXml writes the edited text when IncludeEdit is set and some is
 * present, and the preset text otherwise. Temp marks boxes that LayoutPage.ClearTemp removes.
 */
using System;
using System.Text;
using System.Drawing;
using Teltevex.Client.GUI;
using Teltevex.Client;

namespace Teltevex.Photo.Library
{
    public class LayoutText : ILayoutElement, ILayoutColorElement, ILayoutFontElement, ILayoutForeBackElement
    {
        /// <summary>
        /// The Original fields are the snapshot taken while reading XML; ToOriginal copies them
        /// back over the current values.
        /// </summary>
        double MyLeft, MyTop, MyWidth, MyHeight, MyOriginalLeft, MyOriginalTop, MyOriginalWidth, MyOriginalHeight;
        /// <summary>
        /// BackgroundColor is read and written as the XML "color" attribute and FillColor as
        /// "backcolor"; Transparent fill is the unset state.
        /// </summary>
        Color MyBackgroundColor = Color.Black, MyOriginalBackgroundColor = Color.Black;
        Color MyFillColor = Color.Transparent, MyOriginalFillColor = Color.Transparent;
        bool MyForeground = false;
        public bool Title = false;
        public string Text = null;
        public string PresetText = null;
        string MyFontName = "Century Gothic", MyOriginalFontName = "Century Gothic";
        /// <summary>
        /// When read from XML it is always one of xsmall, small, medium, large or xlarge; the
        /// public field itself accepts any string.
        /// </summary>
        public string FontSize = "medium", OriginalFontSize = "medium";
        Theme Owner = null;
        bool MyLocked = false;
        bool MyVisible = true;
        bool MyTemp = false;
        float MyRotate = 0, MyOriginalRotate = 0;

        public LayoutText(Theme NewOwner)
        {
            this.Owner = NewOwner;
        }
        /// <summary>
        /// The geometry is snapshotted right after it is read. Colors and font are snapshotted only
        /// at the end, after every attribute is parsed. Title, Foreground and Locked are read but
        /// never snapshotted.
        /// </summary>
        public LayoutText(Theme NewOwner, System.Xml.XmlNode N)
        {
            this.Owner = NewOwner;
            if (N.Attributes["top"] != null)
            {
                Top = Tools.ToDouble(N.Attributes["top"].Value);
            }
            if (N.Attributes["left"] != null)
            {
                Left = Tools.ToDouble(N.Attributes["left"].Value);
            }
            if (N.Attributes["width"] != null)
            {
                Width = Tools.ToDouble(N.Attributes["width"].Value);
            }
            if (N.Attributes["height"] != null)
            {
                Height = Tools.ToDouble(N.Attributes["height"].Value);
            }
            if (N.Attributes["rotate"] != null)
            {
                // Passes through the Rotate setter, so the snapshot below already holds the
                // normalized angle.
                Rotate = (float)Tools.ToDouble(N.Attributes["rotate"].Value);
            }

            MyOriginalLeft = Left;
            MyOriginalTop = Top;
            MyOriginalWidth = Width;
            MyOriginalHeight = Height;
            MyOriginalRotate = Rotate;

            if (N.Attributes["foreground"] != null)
            {
                Foreground = Convert.ToBoolean(N.Attributes["foreground"].Value);
            }
            if (N.Attributes["title"] != null)
            {
                this.Title = Convert.ToBoolean(N.Attributes["title"].Value);
            }
            if (N.Attributes["color"] != null)
            {
                this.BackgroundColor = Art.ToColor(N.Attributes["color"].Value, Color.Black);
            }
            if (N.Attributes["backcolor"] != null)
            {
                this.FillColor = Art.ToColor(N.Attributes["backcolor"].Value, Color.Transparent);
            }
            if (N.Attributes["font"] != null)
            {
                this.FontName = N.Attributes["font"].Value;
            }
            if (N.Attributes["fontsize"] != null)
            {
                // Lower-cased first, then any unknown size falls back to medium: "LARGE" becomes
                // "large", "huge" becomes "medium".
                this.FontSize = N.Attributes["fontsize"].Value.ToLower();
                if ((this.FontSize != "small") && (this.FontSize != "large") && (this.FontSize != "xsmall") && (this.FontSize != "xlarge"))
                {
                    this.FontSize = "medium";
                }
            }

            // The node's inner text is trimmed; whitespace-only text becomes null, so the box has
            // no preset. Text starts out equal to the preset.
            this.PresetText = N.InnerText;
            if (this.PresetText != null)
            {
                this.PresetText = this.PresetText.Trim();
                if (this.PresetText.Length == 0)
                {
                    this.PresetText = null;
                }
                this.Text = PresetText;
            }

            if (N.Attributes["locked"] != null)
            {
                this.Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
            }


            MyOriginalBackgroundColor = MyBackgroundColor;
            MyOriginalFillColor = MyFillColor;
            MyOriginalFontName = MyFontName;
            this.OriginalFontSize = FontSize;
        }

        public LayoutText()
        {
        }

        public bool Visible
        {
            get { return MyVisible; }
            set { MyVisible = value; }
        }

        public bool Temp
        {
            get { return MyTemp; }
            set { MyTemp = value; }
        }

        /// <summary>
        /// Applies at most one 360-degree correction in each direction: 370 becomes 10 and -30
        /// becomes 330. Inputs from -360 to 720 end in 0..360, and 360 itself is kept. 800 stays
        /// out of range at 440.
        /// </summary>
        public float Rotate
        {
            get { return MyRotate; }
            set
            {
                MyRotate = value;
                if (MyRotate > 360)
                {
                    MyRotate -= 360;
                }
                if (MyRotate < 0)
                {
                    MyRotate += 360;
                }
            }
        }

        /// <summary>
        /// Restores geometry, rotation, colors and font, and makes the box visible again. Text,
        /// Title, Foreground, Locked and Temp keep their current values.
        /// </summary>
        public void ToOriginal()
        {
            MyLeft = MyOriginalLeft;
            MyTop = MyOriginalTop;
            MyWidth = MyOriginalWidth;
            MyHeight = MyOriginalHeight;
            MyRotate = MyOriginalRotate;

            MyBackgroundColor = MyOriginalBackgroundColor;
            MyFillColor = MyOriginalFillColor;
            MyFontName = MyOriginalFontName;
            FontSize = OriginalFontSize;
            Visible = true;
        }

        public bool Foreground
        {
            get { return MyForeground; }
            set { MyForeground = value; }
        }
        public string FontName
        {
            get { return MyFontName; }
            set { MyFontName = value; }
        }
        public Color BackgroundColor
        {
            get { return MyBackgroundColor; }
            set { MyBackgroundColor = value; }
        }
        public Color FillColor
        {
            get { return MyFillColor; }
            set { MyFillColor = value; }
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

        public void Dispose()
        {
        }

        /// <summary>
        /// When IncludeEdit is set, a hidden box returns an empty string and is dropped. Without
        /// it, every box is written. Visibility is never written as an attribute.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {
            StringBuilder SB = new StringBuilder();

            if (!IncludeEdit || Visible)
            {

                SB.Append("\t\t\t<text");
                SB.Append(" left=\"" + Tools.DoubleToString(Left) + "\"");
                SB.Append(" top=\"" + Tools.DoubleToString(Top) + "\"");
                SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
                SB.Append(" height=\"" + Tools.DoubleToString(Height) + "\"");
                SB.Append(" rotate=\"" + Tools.DoubleToString(Rotate) + "\"");
                SB.Append(" color=\"" + Art.FromColor(BackgroundColor) + "\"");
                if (FillColor != Color.Transparent)
                {
                    SB.Append(" backcolor=\"" + Art.FromColor(FillColor) + "\"");
                }
                SB.Append(" font=\"" + Tools.XmlEncode(FontName) + "\"");
                SB.Append(" fontsize=\"" + this.FontSize + "\"");
                if (this.Title)
                {
                    SB.Append(" title=\"true\"");
                }
                if (Foreground)
                {
                    SB.Append(" foreground=\"true\"");
                }
                if (this.Locked)
                {
                    SB.Append(" locked=\"true\"");
                }

                // Edited text wins only when editing is included and non-empty. Otherwise the
                // preset is written, and a box with no preset becomes a self-closing tag.
                if ((IncludeEdit) && (!string.IsNullOrEmpty(this.Text)))
                {
                    SB.Append(" >" + Tools.XmlEncode(this.Text) + "</text>\r\n");
                }
                else
                {
                    if (string.IsNullOrEmpty(this.PresetText))
                    {
                        SB.Append(" />\r\n");
                    }
                    else
                    {
                        SB.Append(" >" + Tools.XmlEncode(this.PresetText) + "</text>\r\n");
                    }
                }
            }
            return SB.ToString();
        }

    }
}

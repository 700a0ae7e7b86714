/*
 * Holds an index box's geometry, rotation, colour, font name and lock flag, and moves them to and
 * from an index element. The XML constructor goes through the property setters, so rotation is
 * wrapped as it loads. ToXml writes every value back except an unset lock flag. The other
 * constructors keep the field defaults.
 */
using System;
using System.Drawing;
using System.Text;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// An index box on a page (a contact sheet of the album's photos), stored as an &lt;index&gt;
    /// element with position, size, rotation, text colour and font.
    /// </summary>
    public class LayoutIndex : ILayoutElement, ILayoutColorElement, ILayoutFontElement
    {
        private double MyLeft = 0;
        private double MyTop = 0;
        private double MyWidth = 0;
        private double MyHeight = 0;
        /// <summary>
        /// These defaults are what a box gets when its element leaves out an attribute.
        /// </summary>
        private Color MyBackgroundColor = Color.Black;
        private string MyFontName = "Century Gothic";
        private bool MyLocked = false;
        private float MyRotate = 0;

        public LayoutIndex()
        {
        }

        public LayoutIndex(Theme NewOwner)
        {
        }

        /// <summary>
        /// A missing attribute leaves the matching default in place. Rotate goes through its
        /// setter, so a stored 370 loads as 10.
        /// </summary>
        public LayoutIndex(Theme NewOwner, XmlNode N)
        {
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
            // Black is passed as the fallback colour for this attribute.
            if (N.Attributes["color"] != null)
                BackgroundColor = Art.ToColor(N.Attributes["color"].Value, Color.Black);
            if (N.Attributes["font"] != null)
                FontName = N.Attributes["font"].Value;
            if (N.Attributes["locked"] != null)
                Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
        }

        /// <summary>
        /// Wraps one turn in each direction: 370 becomes 10 and -30 becomes 330.
        /// </summary>
        public float Rotate
        {
            get { return MyRotate; }
            set
            {
                // The value is wrapped only once: 730 becomes 370, not 10. Exactly 360 stays 360,
                // because the test is strictly greater than.
                MyRotate = value;
                if (MyRotate > 360)
                    MyRotate -= 360;
                if (MyRotate < 0)
                    MyRotate += 360;
            }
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

        public void Dispose()
        {
        }

        /// <summary>
        /// Writes geometry, rotation, colour and font on every call and adds locked only when it is
        /// true. The element is indented by three tabs and ends with a CR LF line break.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {
            StringBuilder SB = new StringBuilder();
            SB.Append("\t\t\t<index");
            SB.Append(" left=\"" + Tools.DoubleToString(Left) + "\"");
            SB.Append(" top=\"" + Tools.DoubleToString(Top) + "\"");
            SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
            SB.Append(" height=\"" + Tools.DoubleToString(Height) + "\"");
            // The float rotation is widened to double for the same formatter the other numbers
            // use.
            SB.Append(" rotate=\"" + Tools.DoubleToString(Rotate) + "\"");
            SB.Append(" color=\"" + Art.FromColor(BackgroundColor) + "\"");
            // The font name is XML-encoded because it is free text; the numbers and colour are
            // written as they are.
            SB.Append(" font=\"" + Tools.XmlEncode(FontName) + "\"");
            if (Locked)
                SB.Append(" locked=\"true\"");
            SB.Append(" />\r\n");
            return SB.ToString();
        }
    }
}

/*
 * Describes a colored, rotatable rectangle on a layout, with position and size held as doubles.
 * The XmlNode constructor reads these from optional attributes. ToXml writes them back as a
 * tab-indented rectangle element ending in CRLF, so the two form a round trip. The Rotate setter
 * folds angles into range, and the Owner theme is stored but not read by this class.
 */
namespace Teltevex.Photo.Library
{
    using System;
    using System.Drawing;
    using System.Text;
    using System.Xml;
    using Teltevex.Client;
    using Teltevex.Client.GUI;

    public class LayoutRectangle : ILayoutElement, ILayoutColorElement, ILayoutForeBackElement
    {
        private double MyLeft;
        private double MyTop;
        private double MyWidth;
        private double MyHeight;
        private Color MyBackgroundColor = Color.Black;
        private bool MyForeground = false;
        private Theme Owner = null;
        private bool MyLocked = false;
        private float MyRotate = 0f;
        public LayoutRectangle(Theme NewOwner)
        {
            this.Owner = NewOwner;
        }

        /// <summary>
        /// Every attribute is optional; missing ones keep the field defaults of zero position and
        /// size, no rotation, black, background and unlocked. Convert.ToBoolean accepts only true
        /// or false in any letter case and throws FormatException on other text. Rotate is set
        /// through its property, so the loaded angle is normalized.
        /// </summary>
        public LayoutRectangle(Theme NewOwner, XmlNode N)
        {
            this.Owner = NewOwner;
            if (N.Attributes["top"] != null)
            {
                this.Top = Tools.ToDouble(N.Attributes["top"].Value);
            }
            if (N.Attributes["left"] != null)
            {
                this.Left = Tools.ToDouble(N.Attributes["left"].Value);
            }
            if (N.Attributes["width"] != null)
            {
                this.Width = Tools.ToDouble(N.Attributes["width"].Value);
            }
            if (N.Attributes["height"] != null)
            {
                this.Height = Tools.ToDouble(N.Attributes["height"].Value);
            }
            if (N.Attributes["rotate"] != null)
            {
                this.Rotate = (float)Tools.ToDouble(N.Attributes["rotate"].Value);
            }
            if (N.Attributes["foreground"] != null)
            {
                this.Foreground = Convert.ToBoolean(N.Attributes["foreground"].Value);
            }
            if (N.Attributes["color"] != null)
            {
                // Black is passed to Art.ToColor as the fallback color.
                this.BackgroundColor = Art.ToColor(N.Attributes["color"].Value, Color.Black);
            }
            if (N.Attributes["locked"] != null)
            {
                this.Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
            }
        }

        public LayoutRectangle()
        {
        }
        /// <summary>
        /// Applies a single correction in each direction, so 370 becomes 10 and -30 becomes 330,
        /// while exactly 360 is kept as 360.
        /// </summary>
        public float Rotate { get { return this.MyRotate; } set { this.MyRotate = value; if (this.MyRotate > 360) { this.MyRotate -= 360; } if (this.MyRotate < 0f) { this.MyRotate += 360f; } } }
        public bool Foreground { get { return this.MyForeground; } set { this.MyForeground = value; } }
        public Color BackgroundColor { get { return this.MyBackgroundColor; } set { this.MyBackgroundColor = value; } }
        public bool Locked { get { return this.MyLocked; } set { this.MyLocked = value; } }
        public double Left { get { return this.MyLeft; } set { this.MyLeft = value; } }
        public double Top { get { return this.MyTop; } set { this.MyTop = value; } }
        public double Width { get { return this.MyWidth; } set { this.MyWidth = value; } }
        public double Height { get { return this.MyHeight; } set { this.MyHeight = value; } }

        public void Dispose()
        {
        }

        /// <summary>
        /// Position, size, rotation and color are always written. Foreground and locked appear only
        /// when true, so a reader must treat their absence as false, which the XmlNode constructor
        /// does by keeping its defaults.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {
            StringBuilder b = new StringBuilder();
            b.Append("\t\t\t<rectangle");
            b.Append(" left=\"" + Tools.DoubleToString(this.Left) + "\"");
            b.Append(" top=\"" + Tools.DoubleToString(this.Top) + "\"");
            b.Append(" width=\"" + Tools.DoubleToString(this.Width) + "\"");
            b.Append(" height=\"" + Tools.DoubleToString(this.Height) + "\"");
            b.Append(" rotate=\"" + Tools.DoubleToString(this.Rotate) + "\"");
            b.Append(" color=\"" + Art.FromColor(this.BackgroundColor) + "\"");
            if (this.Foreground)
            {
                b.Append(" foreground=\"true\"");
            }
            if (this.Locked)
            {
                b.Append(" locked=\"true\"");
            }
            b.Append(" />\r\n");
            return b.ToString();
        }
    }
}

/*
 * Represents a logo placed on a theme page as a rectangle with a rotation, a foreground flag and a
 * lock flag, and converts it to and from XML. The XML constructor reads each attribute only when
 * present, so missing ones keep their defaults. ToXml writes the same attribute names back and
 * leaves out the two flags when they are false, so reading its output restores the same values.
 */
using System;
using System.Text;
using System.Drawing.Drawing2D;
using Teltevex.Client.GUI;
using Teltevex.Client;
using System.Xml;
using System.Windows.Forms;

namespace Teltevex.Photo.Library
{
    public class LayoutLogo : ILayoutElement, ILayoutForeBackElement
    {
        private double MyLeft;
        private double MyTop;
        private double MyWidth;
        private double MyHeight;
        private bool MyForeground = false;
        /// <summary>
        /// Theme this logo belongs to; the parameterless constructor leaves it null.
        /// </summary>
        private Theme Owner = null;
        private bool MyLocked = false;
        private float MyRotate = 0;

        public LayoutLogo(Theme NewOwner)
        {
            Owner = NewOwner;
        }

        public LayoutLogo(Theme NewOwner, XmlNode N)
        {
            Owner = NewOwner;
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
                // Assigned through the Rotate setter rather than the field, so the stored angle is
                // normalized.
                Rotate = (float)Tools.ToDouble(N.Attributes["rotate"].Value);
            }
            if (N.Attributes["foreground"] != null)
            {
                Foreground = Convert.ToBoolean(N.Attributes["foreground"].Value);
            }
            if (N.Attributes["locked"] != null)
            {
                Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
            }
        }

        public LayoutLogo()
        {
        }

        public float Rotate
        {
            get
            {
                return MyRotate;
            }
            // Wraps by a single 360 step: 370 becomes 10 and -30 becomes 330, while exactly 360 is
            // kept as it is.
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

        public bool Foreground
        {
            get
            {
                return MyForeground;
            }
            set
            {
                MyForeground = value;
            }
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
            get
            {
                return MyLeft;
            }
            set
            {
                MyLeft = value;
            }
        }

        public double Top
        {
            get
            {
                return MyTop;
            }
            set
            {
                MyTop = value;
            }
        }

        public double Width
        {
            get
            {
                return MyWidth;
            }
            set
            {
                MyWidth = value;
            }
        }

        public double Height
        {
            get
            {
                return MyHeight;
            }
            set
            {
                MyHeight = value;
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Builds one self-closing logo element, indented with three tabs and ending in CRLF, using
        /// the attribute names that the XML constructor reads.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {
            StringBuilder S = new StringBuilder();

            S.Append("\t\t\t<logo");
            S.Append(" left=\"" + Tools.DoubleToString(Left) + "\"");
            S.Append(" top=\"" + Tools.DoubleToString(Top) + "\"");
            S.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
            S.Append(" height=\"" + Tools.DoubleToString(Height) + "\"");
            // The float angle is widened to double so it goes through the same number formatting
            // as position and size.
            S.Append(" rotate=\"" + Tools.DoubleToString(Rotate) + "\"");
            // Flags are written only when true; a reader that finds no attribute keeps false,
            // which matches the field defaults.
            if (Foreground)
            {
                S.Append(" foreground=\"true\"");
            }
            if (Locked)
            {
                S.Append(" locked=\"true\"");
            }
            
            S.Append(" />\r\n");



            return S.ToString();
        }

    }
}

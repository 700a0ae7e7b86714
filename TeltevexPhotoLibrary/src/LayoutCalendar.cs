/*
 * Holds one calendar element on a themed layout: its position, size, rotation, month, colour, font
 * and lock flag. It is read from an XML node's attributes and written back as a single calendar
 * tag, and any attribute missing from the node leaves that field at its default.
 */
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library
{
    public class LayoutCalendar : ILayoutElement, ILayoutColorElement, ILayoutFontElement
    {
        private double MyLeft = 0;
        private double MyTop = 0;
        private double MyWidth = 0;
        private double MyHeight = 0;
        private Color MyBackgroundColor = Color.Black;
        private string MyFontName = "Century Gothic";
        /// <summary>
        /// Held between 1 and 12 when read from XML, but the public field itself accepts any value.
        /// </summary>
        public int Month = 1;

        /// <summary>
        /// Set by the two theme constructors and left null by the parameterless one.
        /// </summary>
        private Theme Owner = null;
        private bool MyLocked = false;
        private float MyRotate = 0;
        public LayoutCalendar(Theme NewOwner)
        {
            Owner = NewOwner;
        }

        public LayoutCalendar(Theme NewOwner, System.Xml.XmlNode N)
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
                // Goes through the Rotate setter, so the angle is folded into range as it is
                // loaded.
                Rotate = (float)Tools.ToDouble(N.Attributes["rotate"].Value);
            }
            
            if (N.Attributes["month"] != null)
            {
                Month = Tools.ToInt(N.Attributes["month"].Value);
                // Out-of-range months are clamped rather than rejected: 0 becomes 1 and 14 becomes
                // 12.
                if (Month < 1)
                {
                    Month = 1;
                }
                if (Month > 12)
                {
                    Month = 12;
                }
            }
            if (N.Attributes["color"] != null)
            {
                // Black is passed to Art.ToColor as the fallback colour.
                BackgroundColor = Art.ToColor(N.Attributes["color"].Value, Color.Black);
            }

            if (N.Attributes["font"] != null)
            {
                FontName = N.Attributes["font"].Value;
            }
            if (N.Attributes["locked"] != null)
            {
                Locked = Convert.ToBoolean(N.Attributes["locked"].Value);
            }
        }

        public float Rotate
        {
            get
            {
                return MyRotate;
            }
            // Adds or removes 360 once: 370 becomes 10, -30 becomes 330, and exactly 360 stays
            // 360.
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
        public string FontName
        {
            get
            {
                return MyFontName;
            }
            set
            {
                MyFontName = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return MyBackgroundColor;
            }
            set
            {
                MyBackgroundColor = value;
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

        /// <summary>
        /// Leaves Owner null and every field at its default.
        /// </summary>
        public LayoutCalendar()
            : base()
        {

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
        /// Builds one self-closing calendar tag, indented three tabs and ending in CRLF; Dir and
        /// IncludeEdit do not change the output. Doubles pass through Tools.DoubleToString, and
        /// only the font name passes through Tools.XmlEncode.
        /// </summary>
        public string ToXml(string Dir, bool IncludeEdit)
        {

            System.Text.StringBuilder S = new System.Text.StringBuilder();
            S.Append("\t\t\t<calendar");
            S.Append(" left=\"" + Tools.DoubleToString(this.Left) + "\"");
            S.Append(" top=\"" + Tools.DoubleToString(this.Top) + "\"");
            S.Append(" width=\"" + Tools.DoubleToString(this.Width) + "\"");
            S.Append(" height=\"" + Tools.DoubleToString(this.Height) + "\"");
            S.Append(" rotate=\"" + Tools.DoubleToString(Rotate) + "\"");
            S.Append(" month=\"" + Month + "\"");
            S.Append(" color=\"" + Art.FromColor(BackgroundColor) + "\"");
            S.Append(" font=\"" + Tools.XmlEncode(FontName) + "\"");
            // Written only when true; the XML constructor reads a missing locked attribute as
            // unlocked.
            if (Locked)
            {
                S.Append(" locked=\"true\"");
            }
            S.Append(" />\r\n");
            return S.ToString();
        }
    }
}

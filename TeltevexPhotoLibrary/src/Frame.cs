/*
 * Reads a frame style from a frame element's attributes and writes it back as XML. Each attribute
 * is optional and keeps the field's default when it is missing. ToXml writes only what differs
 * from the defaults, apart from width and colour, which it always writes. Dispose drops the
 * frame's image from the shared ImageCache.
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
    /// A frame style drawn by FrameSettings.RenderFrame, read from and written to a &lt;frame&gt;
    /// element. Width is the band width in percent of the photo width.
    /// </summary>
    public class Frame
    {
        public double Width = 5;
        public Color BackgroundColor = Color.White;
        public string ImageUrl = null;
        public ImagePositions ImagePosition = ImagePositions.Tile;
        public Bezels Bezel = Bezels.None;
        public bool Shadow = false;
        public bool Join = false;

        public Frame(XmlNode N)
        {
            if (N.Attributes["width"] != null)
            {
                Width = Tools.ToDouble(N.Attributes["width"].Value);
            }
            if (N.Attributes["color"] != null)
            {
                BackgroundColor = Art.ToColor(N.Attributes["color"].Value, Color.White);
            }
            if (N.Attributes["image"] != null)
            {
                ImageUrl = N.Attributes["image"].Value;
            }
            if (N.Attributes["imageposition"] != null)
            {
                // Enum.Parse is called without ignoreCase here, so the name must match the case
                // exactly; an unknown name throws.
                ImagePosition = (ImagePositions)Enum.Parse(typeof(ImagePositions), N.Attributes["imageposition"].Value);
            }
            if (N.Attributes["bezel"] != null)
            {
                Bezel = (Bezels)Enum.Parse(typeof(Bezels), N.Attributes["bezel"].Value);
            }
            if (N.Attributes["shadow"] != null)
            {
                // Convert.ToBoolean accepts "true" or "false" in any case and throws a
                // FormatException on anything else.
                Shadow = Convert.ToBoolean(N.Attributes["shadow"].Value);
            }
            if (N.Attributes["join"] != null)
            {
                Join = Convert.ToBoolean(N.Attributes["join"].Value);
            }
        }

        public string ToXml()
        {
            StringBuilder SB = new StringBuilder("<frame");
            SB.Append(" width=\"" + Tools.DoubleToString(Width) + "\"");
            SB.Append(" color=\"" + Art.FromColor(BackgroundColor) + "\"");
            if (!string.IsNullOrEmpty(ImageUrl))
            {
                // imageposition is written only when there is an image, so a frame without one
                // reads back as Tile.
                SB.Append(" image=\"" + Tools.XmlEncode(ImageUrl) + "\" imageposition=\"" + ImagePosition + "\"");
            }
            if (Bezel != Bezels.None)
            {
                SB.Append(" bezel=\"" + Bezel + "\"");
            }
            if (Shadow)
            {
                SB.Append(" shadow=\"true\"");
            }
            if (Join)
            {
                SB.Append(" join=\"true\"");
            }
            SB.Append(" />");
            return SB.ToString();
        }

        /// <summary>
        /// Drops the frame's image from the image cache.
        /// </summary>
        public void Dispose()
        {
            // With no image, nothing was cached under its path, so nothing is removed.
            if (!string.IsNullOrEmpty(ImageUrl))
            {
                ImageCache.Remove(ImageUrl);
            }
        }
    }
}

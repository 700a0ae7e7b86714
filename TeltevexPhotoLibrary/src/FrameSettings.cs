/*
 * Keeps a process-wide, ordered list of picture frame styles, loads it from and saves it to a
 * Frames.xml file in a content folder, and paints any style around a rectangular opening. Load
 * fills the shared static list from the XML's frame elements and remembers the folder; Save writes
 * the list back to that same folder, so Load must run first. Callers read entries through
 * FrameCount and GetFrame, while AddFrame, RemoveFrame and MoveFirst change the list. RenderFrame
 * does not touch the list: it takes a Frame and draws background, image, bezel, shadow and corner
 * lines, each layer over the last.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using Teltevex.Photo.Library;
using System.Drawing;
using System.Drawing.Drawing2D;

using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// All members are static, so the list and the folder are shared by every caller in the
    /// process, and no member takes a lock around them.
    /// </summary>
    public class FrameSettings
    {
        /// <summary>
        /// Frame objects in display order, held untyped, so each read casts back to Frame. Index 0
        /// is the front that MoveFirst targets, and Save writes entries in this order.
        /// </summary>
        static System.Collections.ArrayList MyFrames = new System.Collections.ArrayList();
        /// <summary>
        /// Folder last passed to Load, used as a plain prefix by Save. It stays null until the
        /// first Load; C# concatenates a null string as empty text, so a Save before any Load would
        /// write a relative Frames.xml.
        /// </summary>
        public static string Folder = null;

        public static void Load()
        {
            Load(Teltevex.Client.AppSettings.ContentFolder);
        }

        /// <summary>
        /// Replaces the list with the frames read from NewFolder + "Frames.xml". Folder is assigned
        /// before the file is checked, so a later Save targets the new folder even when loading
        /// fails and the list is left empty.
        /// </summary>
        public static void Load(string NewFolder)
        {
            Folder = NewFolder;
            int i = 0;
            // Every frame currently in the list is disposed before the list is cleared, so a Frame
            // obtained earlier from GetFrame is released by a reload. Frames taken out earlier
            // with RemoveFrame are no longer in the list and are not disposed here.
            for (i = 0; i < MyFrames.Count; i++)
            {
                ((Frame)MyFrames[i]).Dispose();
            }
            MyFrames.Clear();
            // Plain concatenation with no separator added, so NewFolder must already end with one:
            // a folder "content\" gives "content\Frames.xml", while "content" would give
            // "contentFrames.xml".
            string FilePath = NewFolder + "Frames.xml";
            if (File.Exists(FilePath))
            {
                try
                {
                    XmlDocument Doc = new XmlDocument();
                    Doc.Load(FilePath);
                    // GetElementsByTagName matches frame elements at any depth, in document order,
                    // so the root element's name is never checked; each match becomes exactly one
                    // list entry.
                    XmlNodeList Nodes = Doc.GetElementsByTagName("frame");
                    for (i = 0; i < Nodes.Count; i++)
                    {
                        // If Doc.Load throws, the list stays empty; if a Frame constructor throws
                        // partway, the frames added before it remain and the rest are skipped.
                        MyFrames.Add(new Frame(Nodes[i]));
                    }
                }
                catch (Exception ex)
                {
                    // A failure to read or parse the file is recorded in the client's error list
                    // with the exception message instead of propagating to the caller.
                    Teltevex.Client.User.Errors.AddError("Load Frame Settings", ex.Message, true);
                }
            }
            else
            {
                // A missing file is reported the same way and leaves the list empty, because it
                // was already cleared above.
                Teltevex.Client.User.Errors.AddError("Load Frame Settings", FilePath + " could not be found.", true);
            }
        }

        /// <summary>
        /// Appends at the end without a duplicate check, so the same Frame can be added twice and
        /// then shows up twice in FrameCount, GetFrame and Save. The change stays in memory until
        /// Save is called.
        /// </summary>
        public static void AddFrame(Frame NewFrame)
        {
            MyFrames.Add(NewFrame);
        }

        /// <summary>
        /// ArrayList.Remove drops only the first occurrence and does nothing when the frame is
        /// absent. The removed frame is not disposed and the change is not saved here.
        /// </summary>
        public static void RemoveFrame(Frame NewFrame)
        {
            MyFrames.Remove(NewFrame);
        }

        /// <summary>
        /// Counts every entry, duplicates included; Save iterates up to this value.
        /// </summary>
        public static int FrameCount
        {
            get { return MyFrames.Count; }
        }

        /// <summary>
        /// Returns null instead of throwing for -1 and for any index at or past FrameCount. Any
        /// other negative value reaches the ArrayList indexer, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static Frame GetFrame(int Index)
        {
            if (Index >= MyFrames.Count || Index == -1)
            {
                return null;
            }
            else
            {
                return (Frame)MyFrames[Index];
            }
        }

        /// <summary>
        /// Rewrites Frames.xml in Folder from the current list. Each frame supplies its own markup
        /// through ToXml, which is inserted as text, without escaping or validation, inside a
        /// frames root element. Exceptions from ToXml or Tools.Save are not caught here.
        /// </summary>
        public static void Save()
        {
            StringBuilder data = new StringBuilder();
            // The root tags and frame lines are plain text, so the file is well-formed XML only if
            // every ToXml returns a well-formed element.
            data.Append("<frames>\r\n");
            for (int i = 0; i < FrameCount; i++)
            {
                // GetFrame(i) cannot return null here because i stays below FrameCount. Each frame
                // becomes one tab-indented line ending in CRLF; two frames give the opening root
                // tag, two indented lines, then the closing tag.
                data.Append("\t" + GetFrame(i).ToXml() + "\r\n");
            }
            data.Append("</frames>\r\n");
            // Uses the folder remembered by the last Load rather than the content folder setting,
            // so a save after Load(otherFolder) writes back to otherFolder.
            string Path = Teltevex.Photo.Library.FrameSettings.Folder + "Frames.xml";
            Teltevex.Client.Tools.Save(Path, data.ToString());
        }

        /// <summary>
        /// Moves F to the front of the list and saves, unless F already sits among the first six
        /// entries, in which case nothing changes and nothing is written.
        /// </summary>
        public static void MoveFirst(Frame F)
        {
            for (int i = 0; i < MyFrames.Count; i++)
            {
                // == on ArrayList elements compares object references, so a different Frame with
                // the same settings does not match.
                if (MyFrames[i] == F)
                {
                    // Positions 0 to 5 count as already at the front. Example: with ten frames and
                    // F at index 8, F is removed here and reinserted at 0, and the frames that
                    // were at 0 to 7 shift to 1 to 8.
                    if (i < 6) return;
                    MyFrames.RemoveAt(i);
                    break;
                }
            }
            // Reached both after a removal and when F was not found at all; in the second case F
            // is newly added at the front and FrameCount grows by one.
            MyFrames.Insert(0, F);
            // Save failures are swallowed, so afterwards the in-memory order can differ from the
            // file with no error reported.
            try
            {
                Save();
            }
            catch { }
        }

        /// <summary>
        /// Four shared translucent face colours for the slope bezels: black and white at alpha 60
        /// for the strongly shaded faces and alpha 20 for the softer ones. They are created once
        /// and reused on every RenderFrame call, so they must not be disposed.
        /// </summary>
        static Brush LowBrush = new SolidBrush(Color.FromArgb(60, Color.Black));
        static Brush MidLowBrush = new SolidBrush(Color.FromArgb(20, Color.Black));
        static Brush MidHighBrush = new SolidBrush(Color.FromArgb(20, Color.White));
        static Brush HighBrush = new SolidBrush(Color.FromArgb(60, Color.White));
        /// <summary>
        /// Three-pixel, alpha-80 black pen for the corner lines drawn when Join is set; shared
        /// across calls like the brushes above.
        /// </summary>
        static Pen DarkJoin = new Pen(Color.FromArgb(80, Color.Black), 3);
        /// <summary>
        /// Paints frame F into the ring between OuterBounds and InnerBounds on Canvas. F.Width is
        /// read as a percentage of OuterBounds.Width and rounded to w pixels, which only sets the
        /// bezel depth. The canvas's SmoothingMode and CompositingQuality are changed and not
        /// restored, so the caller's later drawing on the same Graphics keeps those settings.
        /// </summary>
        public static void RenderFrame(Graphics Canvas,Rectangle OuterBounds,Rectangle InnerBounds,Frame F)
        {
            //draw base, inner recta
            int w=(int)Math.Round(OuterBounds.Width*(F.Width/100f));
            // Two rectangles in one path form a ring: GraphicsPath defaults to the Alternate fill
            // mode, so the area inside InnerBounds is crossed twice and left unfilled. This holds
            // while InnerBounds lies inside OuterBounds, and the same ring is reused as fill shape
            // and clip for the image.
            GraphicsPath pat = new GraphicsPath();
            pat.AddRectangle(OuterBounds);
            pat.AddRectangle(InnerBounds);

            // The background is filled before anti-aliasing is switched on, so its edges use
            // whatever smoothing mode the canvas had on entry.
            using (SolidBrush Back = new SolidBrush(F.BackgroundColor)) Canvas.FillPath(Back,pat);
            Canvas.SmoothingMode = SmoothingMode.AntiAlias;
            // High-quality compositing governs how the translucent bezel, shadow and join layers
            // blend with the background and image beneath them.
            Canvas.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            //draw image
            if (!String.IsNullOrEmpty(F.ImageUrl))
            {
                try
                {
                    Bitmap img = null;
                    // Outer widths up to 200 pixels use the two-argument ImageCache overload with
                    // 150; wider frames use the single-argument call.
                    if (OuterBounds.Width > 200)
                    {
                        img = ImageCache.GetImage(F.ImageUrl);
                    }
                    else
                    {
                        img = ImageCache.GetImage(F.ImageUrl, 150);
                    }
                    // A null result from the cache skips the image layer, and any exception in
                    // this block is swallowed, so a missing or unreadable image leaves just the
                    // background showing.
                    if (img != null)
                    {
                        // Canvas.Clip returns a copy of the current clip, saved here so the
                        // ExactFit and Fill cases can restore it after clipping to the ring.
                        Region Clip = Canvas.Clip;
                        // ImagePosition values other than the three handled here draw no image.
                        switch (F.ImagePosition)
                        {
                            // Fills the ring with the image repeated. A TextureBrush anchors its
                            // tiles at the canvas origin, not at OuterBounds, so the pattern does
                            // not follow the frame's position; no clip is needed because FillPath
                            // already limits painting to the ring.
                            case ImagePositions.Tile:
                                TextureBrush ti = new TextureBrush(img);
                                Canvas.FillPath(ti, pat);
                                ti.Dispose();
                                break;
                            // Stretches the whole image to OuterBounds without keeping its aspect
                            // ratio; the ring clip keeps it out of the opening.
                            case ImagePositions.ExactFit:
                                Canvas.SetClip(pat);
                                Canvas.DrawImage(img, OuterBounds);
                                Canvas.Clip = Clip;
                                break;
                            // Scales uniformly so the image covers OuterBounds completely, centres
                            // it, and lets the ring clip cut off what overflows.
                            case ImagePositions.Fill:
                                Canvas.SetClip(pat);
                                // Tries the width ratio first and switches to the height ratio
                                // when that leaves a vertical gap. Example: outer 400x300 and an
                                // 800x400 image give 0.5, the height 200 is below 300, so scale
                                // becomes 0.75 and the image is drawn at 600x300.
                                float scale = (float)OuterBounds.Width / (float)img.Width;
                                if (img.Height * scale < OuterBounds.Height)
                                {
                                    scale = (float)OuterBounds.Height / (float)img.Height;
                                }
                                // The centring offsets may be negative: in the example above x
                                // starts at Left + (400 - 600) / 2, that is Left - 100, and the
                                // clip hides 100 pixels on each side.
                                Canvas.DrawImage(img,OuterBounds.Left+(OuterBounds.Width-scale*img.Width)/2,OuterBounds.Top + (OuterBounds.Height - scale * img.Height) / 2,scale*img.Width,scale*img.Height);
                                Canvas.Clip = Clip;
                                break;
                        }
                    }
                }
                catch { }
            }

            // Bezel depth is a sixth of w and the narrow depth half of that, both truncated by
            // integer division. Example: outer width 600 and F.Width 12 give w = 72, bezel 12,
            // narrowbezel 6. When w is below 6, both are 0 and the faces collapse to lines.
            int bezel = w / 6;
            int narrowbezel = bezel/2;
            // Each bezel face is a trapezoid built from two lines: GraphicsPath connects the end
            // of the first line to the start of the second, and FillPath closes the figure.
            // Neighbouring faces share the corner diagonals, giving mitred corners; a Bezels value
            // with no case here leaves the ring without faces.
            switch (F.Bezel)
            {
                // In-slope faces grow outward from InnerBounds by bezel pixels: the top face gets
                // the strong black, the left the faint black, the bottom the strong white and the
                // right the faint white, so the shading is dark above and left of the opening and
                // light below and right of it.
                case Bezels.InSlope:
                    //lower half
                    pat = new GraphicsPath();
                    // Top face corners are (Left,Top), (Right,Top), (Right+bezel,Top-bezel),
                    // (Left-bezel,Top-bezel). With the opening spanning x 100 to 300 and bezel 12,
                    // the face's far edge runs from x 88 to x 312.
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right+bezel, InnerBounds.Top-bezel, InnerBounds.Left-bezel, InnerBounds.Top-bezel);
                    Canvas.FillPath(LowBrush,pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(MidLowBrush, pat); 

                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right+bezel, InnerBounds.Bottom+bezel, InnerBounds.Left-bezel, InnerBounds.Bottom+bezel);
                    Canvas.FillPath(HighBrush,pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Right + bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(MidHighBrush, pat); 
                    break;
                // Out-slope faces grow inward from OuterBounds by bezel pixels with the shading
                // reversed: top and left use the white brushes, bottom and right the black ones.
                case Bezels.OutSlope:
                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Top + bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(MidHighBrush, pat); 

                    //lower half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Bottom - bezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Right - bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(MidLowBrush, pat); 
                    break;
                // Draws the in-slope faces around the opening and the out-slope faces along the
                // outer edge, with the same shapes and brushes as the two cases above.
                case Bezels.InOutSlope:
                    //lower half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Top - bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(MidLowBrush, pat);

                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Bottom + bezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Right + bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(MidHighBrush, pat);  

                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Top + bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(MidHighBrush, pat);

                    //lower half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Bottom - bezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Right - bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(MidLowBrush, pat);  
                    break;
                // Same faces and brushes as InSlope at half depth, narrowbezel.
                case Bezels.NarrowInSlope:
                    //lower half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(MidLowBrush, pat);

                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(MidHighBrush, pat);  
                    break;
                // Same faces and brushes as OutSlope at narrowbezel depth.
                case Bezels.NarrowOutSlope:
                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(MidHighBrush, pat);

                    //lower half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(MidLowBrush, pat);
                    break;
                // Same faces and brushes as InOutSlope at narrowbezel depth.
                case Bezels.NarrowInOutSlope:
                    //lower half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(MidLowBrush, pat);

                    //upper half
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(MidHighBrush, pat);

                    //outer upper half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(HighBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(MidHighBrush, pat);

                    //outer lower half
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel);
                    Canvas.FillPath(LowBrush, pat);
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(MidLowBrush, pat);
                    break;

                // Round bezels reuse the slope trapezoids but fill each one with a gradient from
                // transparent to a tint instead of a flat colour. The angle sets the gradient
                // direction clockwise from the x axis: 90 runs downward, 0 rightward, 270 upward
                // and 180 leftward, with the first colour at the start of that direction.
                case Bezels.InRound:
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Top - bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    // The brush rectangle covers the top face's band from Top-bezel-1 to Top, so
                    // the 90 degree gradient is transparent at the far edge and reaches alpha-90
                    // black at the opening's top edge. The extra pixel also keeps the rectangle's
                    // height above zero when bezel is 0, since LinearGradientBrush rejects an
                    // empty rectangle.
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - bezel, InnerBounds.Top - bezel - 1, InnerBounds.Width + bezel + bezel, bezel + 1), Color.Transparent, Color.FromArgb(90, 0, 0, 0), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    // Left face: 0 degrees runs from transparent at Left-bezel-1 to alpha-30 black
                    // at the opening's left edge.
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - bezel - 1, InnerBounds.Top - bezel, bezel + 1, InnerBounds.Height + bezel + bezel), Color.Transparent, Color.FromArgb(30, 0, 0, 0), 0f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Bottom + bezel);
                    // Bottom face: the band starts at Bottom, and 270 degrees puts transparent at
                    // its lower edge and alpha-90 white at the opening.
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - bezel, InnerBounds.Bottom, InnerBounds.Width + bezel + bezel, bezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Right + bezel, InnerBounds.Top - bezel);
                    // Right face: 180 degrees runs from transparent at Right+bezel+1 back to
                    // alpha-30 white at the opening's right edge.
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Right, InnerBounds.Top - bezel, bezel + 1, InnerBounds.Height + bezel + bezel), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);
                    break;
                // Outer round faces put the tint at the frame's outside edge and fade to
                // transparent toward the opening: white on top and left, black on bottom and
                // right.
                case Bezels.OutRound:
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Top + bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    // The top band runs from Top-1 to Top+bezel; 270 degrees places transparent at
                    // its lower edge and alpha-90 white along OuterBounds.Top.
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Top - 1, OuterBounds.Width, bezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left - 1, OuterBounds.Top, bezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Bottom - bezel);
                    // The bottom band starts at Bottom-bezel-1, and 90 degrees ends in alpha-90
                    // black along OuterBounds.Bottom.
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Bottom - bezel - 1, OuterBounds.Width, bezel + 1), Color.Transparent, Color.FromArgb(90, Color.Black), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Right - bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Right - bezel - 1, OuterBounds.Top, bezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.Black), 0f), pat);
                    break;
                // Combines the InRound faces around the opening with the OutRound faces along the
                // outer edge, using the same brush rectangles and angles.
                case Bezels.InOutRound:
                    //inner lines
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Top - bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - bezel, InnerBounds.Top - bezel - 1, InnerBounds.Width + bezel + bezel, bezel + 1), Color.Transparent, Color.FromArgb(90, 0, 0, 0), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - bezel - 1, InnerBounds.Top - bezel, bezel + 1, InnerBounds.Height + bezel + bezel), Color.Transparent, Color.FromArgb(30, 0, 0, 0), 0f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Left - bezel, InnerBounds.Bottom + bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - bezel, InnerBounds.Bottom, InnerBounds.Width + bezel + bezel, bezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + bezel, InnerBounds.Bottom + bezel, InnerBounds.Right + bezel, InnerBounds.Top - bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Right, InnerBounds.Top - bezel, bezel + 1, InnerBounds.Height + bezel + bezel), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);

                    //outer lines
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Top + bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Top - 1, OuterBounds.Width, bezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left - 1, OuterBounds.Top, bezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Left + bezel, OuterBounds.Bottom - bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Bottom - bezel - 1, OuterBounds.Width, bezel + 1), Color.Transparent, Color.FromArgb(90, Color.Black), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - bezel, OuterBounds.Bottom - bezel, OuterBounds.Right - bezel, OuterBounds.Top + bezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Right - bezel - 1, OuterBounds.Top, bezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.Black), 0f), pat);
                    break;
                // InRound at narrowbezel depth, with the brush rectangles narrowed to match.
                case Bezels.NarrowInRound:
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel - 1, InnerBounds.Width + narrowbezel + narrowbezel, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, 0, 0, 0), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - narrowbezel - 1, InnerBounds.Top - narrowbezel, narrowbezel + 1, InnerBounds.Height + narrowbezel + narrowbezel), Color.Transparent, Color.FromArgb(30, 0, 0, 0), 0f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - narrowbezel, InnerBounds.Bottom, InnerBounds.Width + narrowbezel + narrowbezel, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Right, InnerBounds.Top - narrowbezel, narrowbezel + 1, InnerBounds.Height + narrowbezel + narrowbezel), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);
                    break;
                // OutRound at narrowbezel depth, with the brush rectangles narrowed to match.
                case Bezels.NarrowOutRound:
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Top - 1, OuterBounds.Width, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left - 1, OuterBounds.Top, narrowbezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Bottom - narrowbezel - 1, OuterBounds.Width, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, Color.Black), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Right - narrowbezel - 1, OuterBounds.Top, narrowbezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.Black), 0f), pat);
                    break;
                // InOutRound at narrowbezel depth, with the brush rectangles narrowed to match.
                case Bezels.NarrowInOutRound:
                    //inner lines
                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Right, InnerBounds.Top);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel - 1, InnerBounds.Width + narrowbezel + narrowbezel, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, 0, 0, 0), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Top, InnerBounds.Left, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - narrowbezel - 1, InnerBounds.Top - narrowbezel, narrowbezel + 1, InnerBounds.Height + narrowbezel + narrowbezel), Color.Transparent, Color.FromArgb(30, 0, 0, 0), 0f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Left, InnerBounds.Bottom, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Left - narrowbezel, InnerBounds.Bottom + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Left - narrowbezel, InnerBounds.Bottom, InnerBounds.Width + narrowbezel + narrowbezel, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(InnerBounds.Right, InnerBounds.Top, InnerBounds.Right, InnerBounds.Bottom);
                    pat.AddLine(InnerBounds.Right + narrowbezel, InnerBounds.Bottom + narrowbezel, InnerBounds.Right + narrowbezel, InnerBounds.Top - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(InnerBounds.Right, InnerBounds.Top - narrowbezel, narrowbezel + 1, InnerBounds.Height + narrowbezel + narrowbezel), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);

                    //outer lines
                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Right, OuterBounds.Top);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Top - 1, OuterBounds.Width, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, Color.White), 270f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Top, OuterBounds.Left, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left - 1, OuterBounds.Top, narrowbezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.White), 180f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Left, OuterBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Left + narrowbezel, OuterBounds.Bottom - narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Left, OuterBounds.Bottom - narrowbezel - 1, OuterBounds.Width, narrowbezel + 1), Color.Transparent, Color.FromArgb(90, Color.Black), 90f), pat);

                    pat = new GraphicsPath();
                    pat.AddLine(OuterBounds.Right, OuterBounds.Top, OuterBounds.Right, OuterBounds.Bottom);
                    pat.AddLine(OuterBounds.Right - narrowbezel, OuterBounds.Bottom - narrowbezel, OuterBounds.Right - narrowbezel, OuterBounds.Top + narrowbezel);
                    Canvas.FillPath(new LinearGradientBrush(new Rectangle(OuterBounds.Right - narrowbezel - 1, OuterBounds.Top, narrowbezel + 1, OuterBounds.Height), Color.Transparent, Color.FromArgb(30, Color.Black), 0f), pat);
                    break;
            }

            // The shadow is painted inside InnerBounds, over the opening's edge rather than the
            // ring, with the client's shared shadow brush and the same Alternate-fill ring as the
            // background.
            if (F.Shadow)
            {
                pat = new GraphicsPath();
                pat.AddRectangle(InnerBounds);
                // The inner rectangle is shifted by narrowbezel and shrunk by 1.5 times
                // narrowbezel, so the band is narrowbezel thick at top and left and about half
                // that at bottom and right. Example: narrowbezel 6 gives 6 pixels at top and left
                // and 3 at bottom and right; with narrowbezel 0 the rectangles coincide and
                // nothing is shaded.
                pat.AddRectangle(new Rectangle(InnerBounds.Left + narrowbezel, InnerBounds.Top + narrowbezel, InnerBounds.Width - (int)(narrowbezel * 1.5), InnerBounds.Height - (int)(narrowbezel * 1.5)));
                Canvas.FillPath(Teltevex.Client.GUI.Art.ShadowBrush, pat);
            }
            // Join lines are drawn last, over every other layer.
            if (F.Join)
            {
                // Each line runs from an inner corner to the matching outer corner, along the seam
                // where two bezel faces meet; the four calls cover top-left, top-right,
                // bottom-right and bottom-left.
                Canvas.DrawLine(DarkJoin, InnerBounds.Left, InnerBounds.Top, OuterBounds.Left, OuterBounds.Top);
                Canvas.DrawLine(DarkJoin, InnerBounds.Right, InnerBounds.Top, OuterBounds.Right, OuterBounds.Top);
                Canvas.DrawLine(DarkJoin, InnerBounds.Right, InnerBounds.Bottom, OuterBounds.Right, OuterBounds.Bottom);
                Canvas.DrawLine(DarkJoin, InnerBounds.Left, InnerBounds.Bottom, OuterBounds.Left, OuterBounds.Bottom);
            }
        }
    }
}

/*
 * Provides the on-screen editor for an album layout: it draws the current page or spread, turns
 * taps into edit actions on its texts and photos, and saves the album as a zip file. Element
 * positions are stored in page units, 0–100 across one page and 0–200 across a double spread.
 * GetPageBounds maps those units to pixels, and rendering, hit-testing and menu placement all rely
 * on it. Taps open a photo or text menu shown as a ghost on the parent FullForm, or a move menu
 * drawn inside the control. Menu choices either change the element directly or are passed on
 * through the public events.
 */
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Teltevex.Client.GUI.ThreadSafe;
using System.Windows.Forms;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// Signature of the photo events; the argument is the LayoutPhoto the photo edit menu was
    /// opened on.
    /// </summary>
    public delegate void LayoutPhotoEditHandler(LayoutPhoto EditPhoto);
    /// <summary>
    /// Signature of the text events; the argument is the LayoutText the text edit menu was opened
    /// on.
    /// </summary>
    public delegate void LayoutTextEditHandler(LayoutText EditText);

    /// <summary>
    /// Render control for one layout page. Layout must be set before any method that maps element
    /// positions, because GetPageBounds reads MyLayout without a null check. CurrentPage is loaded
    /// on first use and replaced whenever Page is set.
    /// </summary>
    public class LayoutEditor : RenderControl
    {

        /// <summary>
        /// These events do not edit anything here. They pass the element under the open menu to the
        /// host, which shows its own editor for that element.
        /// </summary>
        public event LayoutPhotoEditHandler OnLayoutPhotoEdit;
        public event LayoutPhotoEditHandler OnLayoutPhotoBorder;
        public event LayoutPhotoEditHandler OnLayoutPhotoFrame;
        public event LayoutPhotoEditHandler OnLayoutPhotoOpacity;
        public event LayoutPhotoEditHandler OnLayoutPhotoReplace;
        public event SimpleEventHandler OnNewPhoto;
        public event LayoutTextEditHandler OnLayoutTextEdit;
        public event LayoutTextEditHandler OnLayoutTextColor;
        public event LayoutTextEditHandler OnLayoutTextFont;
        public event LayoutTextEditHandler OnLayoutTextFontSize;
        public event LayoutTextEditHandler OnLayoutTextBackColor;
        public event LayoutTextEditHandler OnLayoutTextBackOpacity;
        public event SimpleEventHandler OnPageTurn;


        /// <summary>
        /// Layout being edited. Render and Pages test it for null; GetPageBounds and the add
        /// methods expect it to be set.
        /// </summary>
        private Layout MyLayout = null;
        /// <summary>
        /// Page number, starting at 1. The Page setter wraps it into 1..Pages, and GetPageBounds
        /// replaces it with CurrentPage.PageNumber when it loads a page.
        /// </summary>
        private int MyPage = 1;
        /// <summary>
        /// Page or spread shown at present. GetPageBounds fills it lazily from MyPage if it is
        /// null.
        /// </summary>
        public LayoutPage CurrentPage;

        /// <summary>
        /// Image that a tap on an empty photo slot, or the Replace menu item, puts into that slot.
        /// </summary>
        private PhotoImage MyCurrentImage = null;

        /// <summary>
        /// The photo and text menus are not added as child render controls. They appear only
        /// through ShowGhost on the parent form.
        /// </summary>
        private LayoutPhotoEditControl MyPhotoEditMenu = new LayoutPhotoEditControl();
        private LayoutEditTextControl MyTextEditMenu = new LayoutEditTextControl();


        /// <summary>
        /// Move, rotate and zoom pad that acts on whatever ILayoutElement is assigned to its
        /// Element property.
        /// </summary>
        private LayoutMoveMenu MyMoveMenu = new LayoutMoveMenu();

        /// <summary>
        /// When false, OnMouseDown ignores taps on elements. The value is also passed to PrintAlbum
        /// when rendering background texts and photos.
        /// </summary>
        private bool MyEdit = false;
        private bool MyFull = false;
        /// <summary>
        /// True shows a whole double spread fitted to the control. False fits a single page and
        /// shows only the half that RightPage selects.
        /// </summary>
        private bool MyTwoPages = true;
        /// <summary>
        /// Set through the out parameter of Layout.GetPage; it picks which half of a double spread
        /// is centred when TwoPages is false.
        /// </summary>
        private bool RightPage = false;
        private bool MyPreview = false;

        /// <summary>
        /// Wires every menu item to its handler once. The edit and preview flags are fixed for the
        /// lifetime of the control.
        /// </summary>
        public LayoutEditor(bool NewEdit, bool NewPreview)
            : base()
        {
            MyEdit = NewEdit;
            MyPreview = NewPreview;
            MyPhotoEditMenu.OnClear += new SimpleEventHandler(MyPhotoEditMenu_OnClear);
            MyPhotoEditMenu.OnEdit += new SimpleEventHandler(MyPhotoEditMenu_OnEdit);
            MyPhotoEditMenu.OnReplace += new SimpleEventHandler(MyPhotoEditMenu_OnReplace);
            MyPhotoEditMenu.OnMove += new SimpleEventHandler(MyPhotoEditMenu_OnMove);
            MyPhotoEditMenu.OnDelete += new SimpleEventHandler(MyPhotoEditMenu_OnDelete);
            MyPhotoEditMenu.OnBorder += new SimpleEventHandler(MyPhotoEditMenu_OnBorder);
            MyPhotoEditMenu.OnFrame += new SimpleEventHandler(MyPhotoEditMenu_OnFrame);
            MyPhotoEditMenu.OnOpacity += new SimpleEventHandler(MyPhotoEditMenu_OnOpacity);

            // Only the move menu becomes a child render control. Its square size of 6.5 bar
            // heights is reused whenever it is moved over an element.
            AddRenderControl(MyMoveMenu);
            MyMoveMenu.Visible = false;
            MyMoveMenu.Bounds = new Rectangle(0, 0, (int)(Style.DefaultBarHeight * 6.5f), (int)(Style.DefaultBarHeight * 6.5f));
            MyMoveMenu.OnMove += new VIntInt(MyMoveMenu_OnMove);
            MyMoveMenu.OnRotateCW += new SimpleEventHandler(MyMoveMenu_OnRotateCW);
            MyMoveMenu.OnRotateACW += new SimpleEventHandler(MyMoveMenu_OnRotateACW);
            MyMoveMenu.OnZoomIn += new SimpleEventHandler(MyMoveMenu_OnZoomIn);
            MyMoveMenu.OnZoomOut += new SimpleEventHandler(MyMoveMenu_OnZoomOut);

            MyTextEditMenu.OnDelete += new SimpleEventHandler(MyTextEditMenu_OnDelete);
            MyTextEditMenu.OnEdit += new SimpleEventHandler(MyTextEditMenu_OnEdit);
            MyTextEditMenu.OnClear += new SimpleEventHandler(MyTextEditMenu_OnClear);
            MyTextEditMenu.OnColor += new SimpleEventHandler(MyTextEditMenu_OnColor);
            MyTextEditMenu.OnFont += new SimpleEventHandler(MyTextEditMenu_OnFont);
            MyTextEditMenu.OnFontSize += new SimpleEventHandler(MyTextEditMenu_OnFontSize);
            MyTextEditMenu.OnMove += new SimpleEventHandler(MyTextEditMenu_OnMove);
            MyTextEditMenu.OnBackColor += new SimpleEventHandler(MyTextEditMenu_OnBackColor);
            MyTextEditMenu.OnBackOpacity += new SimpleEventHandler(MyTextEditMenu_OnBackOpacity);

        }

        /// <summary>
        /// The ghost is hidden before the event is raised, so the host's frame picker does not
        /// appear under the photo menu.
        /// </summary>
        private void MyPhotoEditMenu_OnFrame(object Sender)
        {
            HideGhost();
            if (OnLayoutPhotoFrame != null) OnLayoutPhotoFrame(MyPhotoEditMenu.MenuImage);
        }

        /// <summary>
        /// Updates a stored counter and does not change any name. A stored value that converts to 0
        /// is first set to 1 and then incremented, so it is written back as "2". Otherwise it goes
        /// up by one, for example "5" becomes "6".
        /// </summary>
        private void SetNextAlbumName()
        {
            string Number = Reg.Read("AlbumCounter");
            int i = Tools.ToInt(Number);

            if (i == 0) i = 1;
            i++;
            Reg.Write("AlbumCounter", i.ToString());
        }

        /// <summary>
        /// Writes the layout XML into a fresh temporary folder and zips that folder into
        /// Name.album. Returns false when no destination can be found or the save fails.
        /// </summary>
        public bool Save(string Name, string CoverName, bool ToHardDrive)
        {
            // Any exception from the file, drive, XML or zip steps is recorded through
            // Errors.AddError and turned into a false result.
            try
            {
                //replace any non-alphanumeric/space/hyphen characters in the filename with empty strings
                if (Name != null)
                {
                    // Keeps only letters, digits, hyphens and spaces, then trims. For example "My
                    // Album!/2" becomes "My Album2", and "!!!" becomes empty, which then falls
                    // back to "MyAlbum".
                    string t = "";

                    for (int x = 0; x < Name.Length; x++)
                    {
                        if (Char.IsLetterOrDigit(Name[x]) || Name[x] == '-' || Name[x] == ' ')
                        {
                            t += Name[x];
                        }
                    }
                    Name = t.Trim();
                }

                if (string.IsNullOrEmpty(Name))
                {
                    Name = "MyAlbum";
                }

                string basePath = null;
                // saving to the local content folder
                if (ToHardDrive)
                {
                    basePath = AppSettings.ContentFolder + "Saved Albums";
                    if (!Directory.Exists(basePath))
                    {
                        Directory.CreateDirectory(basePath);
                    }
                }
                else // storing on usb key/sd/etc. 
                {
                    // When the album goes to a removable drive, the last inserted drive in the
                    // list that reports free space is used. If no drive has space, basePath stays
                    // null and the method returns false.
                    string[] Drives = DriveMonitor.GetInsertedDrives();
                    if (Drives == null || Drives.Length == 0)
                    {
                        return false;
                    }

                    for (int x = 0; x < Drives.Length; x++)
                    {
                        DriveInfo di = new DriveInfo(Drives[x]);
                        if (di.AvailableFreeSpace > 0)
                            basePath = Drives[x];
                    }
                }

                if (basePath == null)
                {
                    return false;
                }

                string tempPath = Path.GetTempPath();

                // A fixed Album folder under the system temp path is wiped and recreated, so the
                // zip holds only the files written by this save.
                string tmp = tempPath + @"Album\";
                if (Directory.Exists(tmp))
                {
                    Directory.Delete(tmp, true);
                }
                Directory.CreateDirectory(tmp);

                // ToXml is given the temp folder, presumably so that it can place files the XML
                // refers to next to Album.xml before everything is zipped.
                string PageXml = MyLayout.ToXml(tmp, CoverName, true);
                Tools.Save(tmp + "Album.xml", PageXml);

                // The counter is only bumped when the save creates a new file; saving again to an
                // existing name overwrites that file and leaves the counter unchanged.
                if (!File.Exists(basePath + "\\" + Name + ".album"))
                {
                    SetNextAlbumName();
                }

                FastZip fastZip = new FastZip();
                // Zips the whole temp folder recursively with no file filter into Name.album at
                // the destination.
                fastZip.CreateZip(basePath + "\\" + Name + ".album", tmp, true, null);
            }
            catch (Exception ex)
            {
                Errors.AddError("Save Album", ex.Message, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows a menu as a ghost on the hosting form. The offset is minus half of 12% of the
        /// client height plus the margin; with a client height of 1000 and a margin of 10 that is
        /// -(120 + 10) / 2 = -65. The parent form is cast to FullForm, so the control must live
        /// inside one.
        /// </summary>
        private void ShowGhost(Control NewControl)
        {
            FullForm f = (FullForm)Parent.FindForm();

            f.ShowGhost(NewControl, -(int)((f.ClientSize.Height * 0.12 + Style.DefaultMargin) / 2));
        }

        private void HideGhost()
        {
            FullForm f = (FullForm)Parent.FindForm();
            f.HideGhost();
        }

        /// <summary>
        /// With All set, the style goes to the whole layout through AutoStyle; otherwise it goes
        /// only to the photo the edit menu was opened on.
        /// </summary>
        public void AddPhotoStyle(PhotoStyles NewStyle, bool All)
        {
            if (All)
            {
                MyLayout.AutoStyle(NewStyle);
            }
            else
            {
                MyPhotoEditMenu.MenuImage.Style = NewStyle;
            }
            Invalidate();
        }




        /// <summary>
        /// Bakes a frame into a copy of the menu photo. The source is the edit file if there is
        /// one, otherwise the original. It is first scaled to fit the printer's maximum resolution,
        /// then framed, then saved to the edit file. Errors are logged and the control is repainted
        /// in every case.
        /// </summary>
        public void AddFrame(Frame F)
        {
            try
            {


                Bitmap b = null;
                LayoutPhoto p = MyPhotoEditMenu.MenuImage;
                if (p.EditFilename == null)
                {
                    b = new Bitmap(p.Image.Filename);
                }
                else
                {
                    b = new Bitmap(p.EditFilename);
                }
                // The ratio is fitted to the width first and then to the height. With a limit of
                // 3000 and a 4000×8000 image, the width gives 0.75, but 8000 × 0.75 = 6000 is
                // still too tall, so the ratio becomes 0.375 and the result is 1500×3000.
                float Ratio = 1.0f;
                int Res = PrinterSettings.GetMaxResolution();
                if (b.Width > Res)
                {
                    Ratio = (float)Res / (float)b.Width;
                }

                if (b.Height * Ratio > Res)
                {
                    Ratio = (float)Res / (float)b.Height;
                }


                // Redrawing into a new 24bpp bitmap both scales the image and releases the source
                // file, so the source bitmap can be disposed before the edit file is written.
                Bitmap r = new Bitmap((int)(b.Width * Ratio), (int)(b.Height * Ratio), PixelFormat.Format24bppRgb);
                Graphics gr = Graphics.FromImage(r);

                // A bitmap scaled to zero pixels in either dimension is left blank rather than
                // drawn into.
                if (r.Width > 0 && r.Height > 0)
                {
                    gr.DrawImage(b, 0, 0, r.Width, r.Height);
                }

                gr.Dispose();
                b.Dispose();


                r = Teltevex.Photo.Library.PhotoArt.Effects.AddFrame(r, F);

                // The first edit of a photo gets a new edit file name from PrinterSettings, and
                // that name is remembered on the photo. Later edits overwrite the same file.
                string EditFile = p.EditFilename;
                if (EditFile == null)
                {
                    EditFile = PrinterSettings.GetEditFile(p.Image.Filename);
                    p.EditFilename = EditFile;
                }
                PrinterSettings.SaveBitmap(r, EditFile);
                // Drops any cached copy of the edit file so the next render reloads the framed
                // image.
                ImageCache.Remove(EditFile);

            }
            catch (System.Exception ex)
            {
                Errors.AddError("Edit Image", ex.ToString(), false);
            }
            Invalidate();
        }


        private void MyPhotoEditMenu_OnOpacity(object Sender)
        {
            if (OnLayoutPhotoOpacity != null) OnLayoutPhotoOpacity(MyPhotoEditMenu.MenuImage);
        }

        private void MyPhotoEditMenu_OnBorder(object Sender)
        {
            if (OnLayoutPhotoBorder != null) OnLayoutPhotoBorder(MyPhotoEditMenu.MenuImage);
        }

        private void MyTextEditMenu_OnBackOpacity(object Sender)
        {
            if (OnLayoutTextBackOpacity != null) OnLayoutTextBackOpacity(MyTextEditMenu.MenuText);
        }


        private void MyTextEditMenu_OnBackColor(object Sender)
        {
            HideGhost();
            Invalidate();
            if (OnLayoutTextBackColor != null) OnLayoutTextBackColor(MyTextEditMenu.MenuText);
        }

        /// <summary>
        /// Centres the move pad over the text's on-screen rectangle and keeps the pad inside the
        /// control. Right and bottom are clamped before left and top, so a pad larger than the
        /// control ends up at 0.
        /// </summary>
        private void MyTextEditMenu_OnMove(object Sender)
        {
            HideGhost();
            LayoutText t = MyTextEditMenu.MenuText;
            Rectangle b;
            int w;
            int h;
            GetPageBounds(out b, out w, out h);
            // Converts page units to pixels. With a page rectangle 800 px wide, w = 200 and t.Left
            // = 75, the left edge is b.Left + 300.
            Rectangle r = new Rectangle(
                b.Left + (int)(b.Width * ((float)t.Left / w)),
                b.Top + (int)(b.Height * ((float)t.Top / h)),
                (int)(b.Width * ((float)t.Width / w)),
                (int)(b.Height * ((float)t.Height / h)));

            int Left = r.Left + r.Width / 2 - MyMoveMenu.Width / 2;
            int Top = r.Top + r.Height / 2 - MyMoveMenu.Height / 2;
            if (Left + MyMoveMenu.Bounds.Width > Width)
                Left = Width - MyMoveMenu.Bounds.Width;
            if (Left < 0)
                Left = 0;
            if (Top + MyMoveMenu.Bounds.Height > Height)
                Top = Height - MyMoveMenu.Bounds.Height;
            if (Top < 0)
                Top = 0;

            MyMoveMenu.Bounds = new Rectangle(Left, Top, MyMoveMenu.Bounds.Width, MyMoveMenu.Bounds.Height);

            MyMoveMenu.Element = t;
            MyMoveMenu.Visible = true;
        }

        private void MyTextEditMenu_OnFontSize(object Sender)
        {
            HideGhost();
            Invalidate();
            if (OnLayoutTextFontSize != null) OnLayoutTextFontSize(MyTextEditMenu.MenuText);
        }

        private void MyTextEditMenu_OnFont(object Sender)
        {
            HideGhost();
            Invalidate();
            if (OnLayoutTextFont != null) OnLayoutTextFont(MyTextEditMenu.MenuText);
        }

        private void MyTextEditMenu_OnColor(object Sender)
        {
            HideGhost();
            Invalidate();
            if (OnLayoutTextColor != null) OnLayoutTextColor(MyTextEditMenu.MenuText);
        }

        /// <summary>
        /// Restores the text's preset text and leaves it visible.
        /// </summary>
        private void MyTextEditMenu_OnClear(object Sender)
        {
            LayoutText t = MyTextEditMenu.MenuText;
            t.Text = t.PresetText;
            HideGhost();
        }

        private void MyTextEditMenu_OnEdit(object Sender)
        {
            HideGhost();
            Invalidate();
            if (OnLayoutTextEdit != null) OnLayoutTextEdit(MyTextEditMenu.MenuText);
        }

        /// <summary>
        /// Hides the text and clears its content without removing it from the page.
        /// </summary>
        private void MyTextEditMenu_OnDelete(object Sender)
        {
            LayoutText t = MyTextEditMenu.MenuText;
            t.Visible = false;
            t.Text = null;
            HideGhost();
        }

        /// <summary>
        /// Unlike the text delete, this also raises OnNewPhoto so the host can react to the slot
        /// being emptied.
        /// </summary>
        private void MyPhotoEditMenu_OnDelete(object Sender)
        {
            HideGhost();
            LayoutPhoto t = MyPhotoEditMenu.MenuImage;
            t.Visible = false;
            t.Image = null;
            if (OnNewPhoto != null) OnNewPhoto(this);
        }

        /// <summary>
        /// Shrinks the element by 4 units around its centre, 2 on each side. This stops once either
        /// side is 8 or less.
        /// </summary>
        private void MyMoveMenu_OnZoomOut(object Sender)
        {
            ILayoutElement E = MyMoveMenu.Element;
            if (E.Width > 8 && E.Height > 8)
            {
                E.Left += 2;
                E.Top += 2;
                E.Width -= 4;
                E.Height -= 4;
                Invalidate();
            }
        }

        /// <summary>
        /// Grows the element by 4 units around its centre. This stops once either side reaches 200,
        /// the width of a double spread.
        /// </summary>
        private void MyMoveMenu_OnZoomIn(object Sender)
        {
            ILayoutElement E = MyMoveMenu.Element;
            if (E.Width < 200 && E.Height < 200)
            {
                E.Left -= 2;
                E.Top -= 2;
                E.Width += 4;
                E.Height += 4;
                Invalidate();
            }
        }

        /// <summary>
        /// Rotate is changed in steps of 4 and is not limited to any range.
        /// </summary>
        private void MyMoveMenu_OnRotateACW(object Sender)
        {
            ILayoutElement E = MyMoveMenu.Element;
            E.Rotate -= 4.0f;
            Invalidate();

        }

        private void MyMoveMenu_OnRotateCW(object Sender)
        {
            ILayoutElement E = MyMoveMenu.Element;
            E.Rotate += 4.0f;
            Invalidate();
        }

        /// <summary>
        /// Moves the element by the pad's step. Left and Top are kept at -100 or more, and at 100
        /// or less, or 200 along the fold axis of a double page. An element can therefore reach
        /// just past the visible page but cannot be lost.
        /// </summary>
        private void MyMoveMenu_OnMove(int Value1, int Value2)
        {
            ILayoutElement E = MyMoveMenu.Element;
            E.Left += Value1;
            E.Top += Value2;
            if (E.Left < -100)
                E.Left = -100;

            if (E.Top < -100)
                E.Top = -100;
            if (CurrentPage.Fold == AlbumFolds.Horizontal && CurrentPage.Double)
            {
                if (E.Left > 200)
                    E.Left = 200;
            }
            else
            {
                if (E.Left > 100)
                    E.Left = 100;

            }

            if (CurrentPage.Fold == AlbumFolds.Vertical && CurrentPage.Double)
            {
                if (E.Top > 200)
                    E.Top = 200;
            }
            else
            {
                if (E.Top > 100)
                    E.Top = 100;
            }
            Invalidate();
        }

        /// <summary>
        /// Places the move pad over the photo in the same way as the text Move handler, then points
        /// the pad at the photo.
        /// </summary>
        private void MyPhotoEditMenu_OnMove(object Sender)
        {
            HideGhost();
            LayoutPhoto p = MyPhotoEditMenu.MenuImage;

            Rectangle b;
            int w;
            int h;
            GetPageBounds(out b, out w, out h);

            Rectangle r = new Rectangle(
                b.Left + (int)(b.Width * ((float)p.Left / w)),
                b.Top + (int)(b.Height * ((float)p.Top / h)),
                (int)(b.Width * ((float)p.Width / w)),
                (int)(b.Height * ((float)p.Height / h)));

            int Left = r.Left + r.Width / 2 - MyMoveMenu.Width / 2;
            int Top = r.Top + r.Height / 2 - MyMoveMenu.Height / 2;
            if (Left + MyMoveMenu.Bounds.Width > Width)
                Left = Width - MyMoveMenu.Bounds.Width;
            if (Left < 0)
                Left = 0;
            if (Top + MyMoveMenu.Bounds.Height > Height)
                Top = Height - MyMoveMenu.Bounds.Height;
            if (Top < 0)
                Top = 0;

            MyMoveMenu.Bounds = new Rectangle(Left, Top, MyMoveMenu.Bounds.Width, MyMoveMenu.Bounds.Height);
            MyMoveMenu.Element = p;
            MyMoveMenu.Visible = true;
        }

        /// <summary>
        /// Adds a 50×50 placeholder photo, marked Temp, and opens the move pad on it straight away.
        /// </summary>
        public void AddPhoto()
        {
            HideGhost();
            LayoutPhoto p = new LayoutPhoto();
            p.Temp = true;

            // The starting offsets centre the photo in the visible area. On a spread shown whole,
            // 75 + 25 = 100 is the middle of 0–200. On a single page, 25 + 25 = 50. When only the
            // right half is shown, 125 + 25 = 150.
            if (TwoPages)
            {
                if (CurrentPage.Double)
                {
                    p.Left = 75;
                }
                else
                {
                    p.Left = 25;
                }
            }
            else
            {
                if (RightPage)
                {
                    p.Left = 125;
                }
                else
                {
                    p.Left = 25;
                }
            }
            p.Top = 25;
            // A vertical fold doubles the spread downwards, so there the offset goes to Top.
            if (MyLayout.Fold == AlbumFolds.Vertical)
            {
                // For example, a right-half offset of 125 becomes Top 125 and Left 25.
                p.Top += p.Left - 25;
                p.Left = 25;
            }

            p.Width = 50;
            p.Height = 50;


            CurrentPage.AddPhoto(p);

            Rectangle b;
            int w;
            int h;
            GetPageBounds(out b, out w, out h);

            Rectangle r = new Rectangle(
                b.Left + (int)(b.Width * ((float)p.Left / w)),
                b.Top + (int)(b.Height * ((float)p.Top / h)),
                (int)(b.Width * ((float)p.Width / w)),
                (int)(b.Height * ((float)p.Height / h)));

            // Here the pad is placed one bar height below centre and is not clamped to the
            // control, unlike the Move menu handlers.
            int Left = r.Left + (r.Width - MyMoveMenu.Width) / 2;
            int Top = r.Top + (r.Height - MyMoveMenu.Height) / 2 + Style.DefaultBarHeight;

            MyMoveMenu.Bounds = new Rectangle(Left, Top, MyMoveMenu.Bounds.Width, MyMoveMenu.Bounds.Height);
            MyMoveMenu.Element = p;
            MyMoveMenu.Visible = true;

            Invalidate();

        }

        /// <summary>
        /// Returns the pixel rectangle of the visible page area and the unit range of the element
        /// coordinates, 100 or 200 per axis. Every conversion between page units and pixels in this
        /// class goes through these three values.
        /// </summary>
        public void GetPageBounds(out Rectangle ABounds, out int MaxWidth, out int MaxHeight)
        {
            float ScreenRatio = (float)Width / (float)Height;
            double PageWidth = MyLayout.Width;
            double PageHeight = MyLayout.Height;
            MaxWidth = 100;
            MaxHeight = 100;

            // The page is loaded lazily, so the first call after Layout is set picks up the page
            // for MyPage and RightPage.
            if (CurrentPage == null)
            {
                CurrentPage = MyLayout.GetPage(MyPage, out RightPage);
                MyPage = CurrentPage.PageNumber;
            }


            // In two-page mode the spread's aspect ratio is doubled before fitting, so the whole
            // spread fits inside the control.
            if (TwoPages)
            {
                if (CurrentPage.Double)
                {
                    switch (MyLayout.Fold)
                    {
                        case AlbumFolds.Vertical:
                            PageHeight *= 2;
                            MaxHeight = 200;
                            break;
                        case AlbumFolds.Horizontal:
                            PageWidth *= 2;
                            MaxWidth = 200;
                            break;

                    }
                }

                float PageRatio = (float)(PageWidth / PageHeight);
                // Fits by height when the control is relatively wider than the page, otherwise by
                // width. For a 1000×800 control and a square page, 1.25 > 1, so the page becomes
                // 800×800 and is centred at X = 100.
                if (ScreenRatio > PageRatio)
                {
                    PageHeight = Height;
                    PageWidth = (int)(Height * PageRatio);
                }
                else
                {
                    PageWidth = Width;
                    PageHeight = (int)(Width / PageRatio);
                }

                ABounds = new Rectangle((int)((Width - PageWidth) / 2), (int)((Height - PageHeight) / 2),
                   (int)PageWidth, (int)PageHeight);
            }
            else
            {
                // In single-page mode one page is fitted first and the spread is doubled
                // afterwards, so it overflows the control. Render clips it to the control.
                float PageRatio = (float)(PageWidth / PageHeight);
                if (ScreenRatio > PageRatio)
                {
                    PageHeight = Height;
                    PageWidth = (int)(Height * PageRatio);
                }
                else
                {
                    PageWidth = Width;
                    PageHeight = (int)(Width / PageRatio);
                }

                if (CurrentPage.Double)
                {
                    switch (MyLayout.Fold)
                    {
                        case AlbumFolds.Vertical:
                            PageHeight *= 2;
                            MaxHeight = 200;
                            break;
                        case AlbumFolds.Horizontal:
                            PageWidth *= 2;
                            MaxWidth = 200;
                            break;

                    }
                }

                ABounds = new Rectangle((int)((Width - PageWidth) / 2), (int)((Height - PageHeight) / 2),
                   (int)PageWidth, (int)PageHeight);
                // Shifts the oversize spread by a quarter of its length so the selected half is
                // centred. For a 1600-wide spread at X = -300, the left half moves to X = 100 and
                // the right half to X = -700; either way that half spans 100 to 900.
                if (MaxHeight == 200)
                {
                    if (RightPage)
                    {
                        ABounds.Y -= (int)Math.Round(PageHeight / 4d);
                    }
                    else
                    {
                        ABounds.Y += (int)Math.Round(PageHeight / 4d);
                    }
                }
                if (MaxWidth == 200)
                {
                    if (RightPage)
                    {
                        ABounds.X -= (int)Math.Round(PageWidth / 4d);
                    }
                    else
                    {
                        ABounds.X += (int)Math.Round(PageWidth / 4d);
                    }
                }
            }

        }

        /// <summary>
        /// Adds an 80×20 foreground placeholder text, marked Temp, and opens the move pad on it.
        /// The starting offsets centre it in the visible area just as AddPhoto does: 60 + 40 = 100
        /// on a whole spread.
        /// </summary>
        public void AddText()
        {
            HideGhost();
            LayoutText t = new LayoutText();
            t.Temp = true;
            t.Foreground = true;
            if (TwoPages)
            {
                if (CurrentPage.Double)
                {
                    t.Left = 60;
                }
                else
                {
                    t.Left = 10;
                }
            }
            else
            {
                if (RightPage)
                {
                    t.Left = 110;
                }
                else
                {
                    t.Left = 10;
                }
            }

            t.Top = 40;
            // As for photos, a vertical fold takes the offset on Top.
            if (MyLayout.Fold == AlbumFolds.Vertical)
            {
                t.Top += t.Left - 10;
                t.Left = 10;
            }
            t.Width = 80;
            t.Height = 20;

            CurrentPage.AddText(t);

            Rectangle b;
            int w;
            int h;
            GetPageBounds(out b, out w, out h);

            Rectangle r = new Rectangle(
                b.Left + (int)(b.Width * ((float)t.Left / w)),
                b.Top + (int)(b.Height * ((float)t.Top / h)),
                (int)(b.Width * ((float)t.Width / w)),
                (int)(b.Height * ((float)t.Height / h)));

            int Left = r.Left + (r.Width - MyMoveMenu.Width) / 2;
            int Top = r.Top + (r.Height - MyMoveMenu.Height) / 2 + Style.DefaultBarHeight;

            MyMoveMenu.Bounds = new Rectangle(Left, Top, MyMoveMenu.Bounds.Width, MyMoveMenu.Bounds.Height);
            MyMoveMenu.Element = t;
            MyMoveMenu.Visible = true;

            Invalidate();

        }

        /// <summary>
        /// Setting a colour also clears the background image on the same side. When applied to
        /// every page, the right side changes only on double pages. When applied to the current
        /// page, the right side is set whether or not the page is double.
        /// </summary>
        public void ChangeBackColor(Color NewColor, bool ApplyToAll, bool ApplyToLeft, bool ApplyToRight)
        {
            if (ApplyToAll)
            {
                for (int x = 1; x <= MyLayout.Pages; x++)
                {
                    if (ApplyToLeft)
                    {

                        MyLayout.GetPage(x).LeftBackColor = NewColor;
                        MyLayout.GetPage(x).LeftBackImage = null;
                    }
                    if (ApplyToRight)
                    {
                        if (MyLayout.GetPage(x).Double)
                        {
                            MyLayout.GetPage(x).RightBackColor = NewColor;
                            MyLayout.GetPage(x).RightBackImage = null;
                        }
                    }

                }
            }
            else
            {
                if (ApplyToLeft)
                {
                    CurrentPage.LeftBackColor = NewColor;
                    CurrentPage.LeftBackImage = null;
                }
                if (ApplyToRight)
                {
                    CurrentPage.RightBackColor = NewColor;
                    CurrentPage.RightBackImage = null;
                }
            }
        }

        /// <summary>
        /// Mirrors ChangeBackColor, but here the image is set and the colour is left untouched.
        /// </summary>
        public void ChangeBackImage(string NewImage, bool ApplyToAll, bool ApplyToLeft, bool ApplyToRight)
        {
            if (ApplyToAll)
            {
                for (int x = 1; x <= MyLayout.Pages; x++)
                {
                    if (ApplyToLeft)
                    {
                        MyLayout.GetPage(x).LeftBackImage = NewImage;
                    }
                    if (ApplyToRight)
                    {
                        if (MyLayout.GetPage(x).Double)
                        {
                            MyLayout.GetPage(x).RightBackImage = NewImage;
                        }
                    }
                }
            }
            else
            {
                if (ApplyToLeft)
                {
                    CurrentPage.LeftBackImage = NewImage;
                }
                if (ApplyToRight)
                {
                    CurrentPage.RightBackImage = NewImage;
                }
            }
        }

        public bool Full
        {
            get
            {
                return MyFull;
            }
            set
            {
                MyFull = value;
            }
        }

        /// <summary>
        /// Changing the mode repaints at once, but Page is not reassigned, so CurrentPage and
        /// RightPage stay as they are.
        /// </summary>
        public bool TwoPages
        {
            get
            {
                return MyTwoPages;
            }
            set
            {
                MyTwoPages = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Puts CurrentImage into the photo. DoEvents processes pending messages, including the
        /// repaint that shows it. The UI thread is then blocked for 500 ms before the menu
        /// closes and the replace handler runs.
        /// </summary>
        private void MyPhotoEditMenu_OnReplace(object Sender)
        {
            MyPhotoEditMenu.MenuImage.Image = CurrentImage;
            Invalidate();
            if (OnNewPhoto != null) OnNewPhoto(this);
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(500);
            HideGhost();

            if (OnLayoutPhotoReplace != null) OnLayoutPhotoReplace(MyPhotoEditMenu.MenuImage);
        }

        private void MyPhotoEditMenu_OnEdit(object Sender)
        {
            HideGhost();
            Invalidate();
            if (OnLayoutPhotoEdit != null) OnLayoutPhotoEdit(MyPhotoEditMenu.MenuImage);
        }

        private void MyPhotoEditMenu_OnClear(object Sender)
        {
            MyPhotoEditMenu.MenuImage.Image = null;
            HideGhost();
            
            if (OnNewPhoto != null) OnNewPhoto(this);
        }

        /// <summary>
        /// Choosing a new image closes any open menu, so the move pad never stays open over the old
        /// selection.
        /// </summary>
        public PhotoImage CurrentImage
        {
            get
            {
                return MyCurrentImage;
            }
            set
            {
                HideGhost();
                if (MyMoveMenu.Visible)
                {
                    MyMoveMenu.Visible = false;
                    Invalidate();
                }
                MyCurrentImage = value;
            }
        }

        public void ClearMenus()
        {
            HideGhost();
            MyMoveMenu.Visible = false;
        }

        /// <summary>
        /// Out-of-range values wrap around: past the last page goes to 1, and below 1 goes to the
        /// last page. In two-page mode the stored number is then replaced by the page number of the
        /// loaded spread.
        /// </summary>
        public int Page
        {
            get
            {
                return MyPage;
            }
            set
            {
                HideGhost();
                if (MyMoveMenu.Visible)
                {
                    MyMoveMenu.Visible = false;
                    Invalidate();
                }
                MyPage = value;

                if (MyLayout != null)
                    if (MyPage > MyLayout.Pages)
                        MyPage = 1;

                if (MyLayout != null)
                    if (MyPage < 1)
                        MyPage = MyLayout.Pages;

                if (MyLayout != null)
                {
                    CurrentPage = MyLayout.GetPage(Page, out RightPage);

                    if (TwoPages)
                    {
                        MyPage = CurrentPage.PageNumber;
                    }


                }

                Invalidate();
                if (OnPageTurn != null) OnPageTurn(this);

            }
        }

        /// <summary>
        /// The setter only stores the layout. CurrentPage and MyPage keep their old values until
        /// Page is set.
        /// </summary>
        public Layout Layout
        {
            get
            {
                return MyLayout;
            }
            set
            {
                if (MyLayout != value)
                {
                    MyLayout = value;
                }
            }
        }

        public int Pages
        {
            get
            {
                if (MyLayout == null)
                {
                    return 0;
                }
                else
                {
                    return MyLayout.Pages;
                }
            }
        }

        /// <summary>
        /// Paints in layers, each layer drawn in page order. First come the shadow and backgrounds,
        /// then background rectangles, images, logos and visible texts, then all visible photos,
        /// indexes and calendars. Foreground rectangles, images, logos and texts follow, and fold
        /// shading goes on top. Drawing is clipped to the part of the page rectangle inside the
        /// control.
        /// </summary>
        public override void Render(Graphics Canvas)
        {
            if (MyLayout != null)
            {
                Rectangle b;
                int w;
                int h;
                GetPageBounds(out b, out w, out h);

                // The existing clip is kept so it can be restored at the end. The page clip is
                // needed because single-page mode makes a double spread wider or taller than the
                // control.
                System.Drawing.Region r = Canvas.Clip;
                Rectangle r2 = new Rectangle(0, 0, Width, Height);
                r2.Intersect(b);
                System.Drawing.Region Clip = new System.Drawing.Region(r2);
                Canvas.Clip = Clip;

                Canvas.FillRectangle(Art.ShadowBrush, b.Left + Style.ShadowWidth, b.Top + Style.ShadowWidth, b.Width, b.Height);
                if (CurrentPage.Double)
                {
                    switch (MyLayout.Fold)
                    {
                        case AlbumFolds.Vertical:

                            // The second half gets the remainder, so an odd size is fully covered:
                            // a height of 601 splits into 300 and 301.
                            PrintAlbum.RenderBackground(Canvas, new Rectangle(b.Left, b.Top, b.Width, b.Height / 2), CurrentPage.LeftBackColor, CurrentPage.LeftBackImage);
                            PrintAlbum.RenderBackground(Canvas, new Rectangle(b.Left, b.Top + b.Height / 2, b.Width, b.Height - b.Height / 2), CurrentPage.RightBackColor, CurrentPage.RightBackImage);
                            break;
                        case AlbumFolds.Horizontal:
                            PrintAlbum.RenderBackground(Canvas, new Rectangle(b.Left, b.Top, b.Width / 2, b.Height), CurrentPage.LeftBackColor, CurrentPage.LeftBackImage);
                            PrintAlbum.RenderBackground(Canvas, new Rectangle(b.Left + b.Width / 2, b.Top, b.Width - b.Width / 2, b.Height), CurrentPage.RightBackColor, CurrentPage.RightBackImage);
                            break;

                    }
                }
                else
                {
                    PrintAlbum.RenderBackground(Canvas, b, CurrentPage.LeftBackColor, CurrentPage.LeftBackImage);
                }

                LayoutRectangle Rec = null;
                for (int x = 0; x < CurrentPage.RectangleCount; x++)
                {
                    Rec = CurrentPage.GetRectangle(x);
                    if (!Rec.Foreground)
                    {
                        PrintAlbum.RenderRectangle(Canvas, b, w, h, Rec);
                    }
                }

                LayoutImage Im = null;
                for (int x = 0; x < CurrentPage.ImageCount; x++)
                {
                    Im = CurrentPage.GetImage(x);
                    if (!Im.Foreground)
                    {
                        PrintAlbum.RenderImage(Canvas, b, w, h, Im);
                    }
                }

                LayoutLogo Lg = null;
                for (int x = 0; x < CurrentPage.LogoCount; x++)
                {
                    Lg = CurrentPage.GetLogo(x);
                    if (!Lg.Foreground)
                    {
                        PrintAlbum.RenderLogo(Canvas, b, w, h, Lg);
                    }
                }
                LayoutText T = null;
                for (int x = 0; x < CurrentPage.TextCount; x++)
                {
                    T = CurrentPage.GetText(x);
                    if (T.Visible)
                    {
                        if (!T.Foreground)
                        {
                            // Background texts get the control's edit flag, while foreground texts
                            // below always get true.
                            PrintAlbum.RenderText(Canvas, b, w, h, MyLayout, T, MyEdit, Full, false);
                        }
                    }
                }

                LayoutPhoto Ph = null;
                for (int x = 0; x < CurrentPage.PhotoCount; x++)
                {
                    Ph = CurrentPage.GetPhoto(x);
                    if (Ph.Visible)
                    {
                        // Photos have no foreground pass and sit between the two text layers.
                        PrintAlbum.RenderPhoto(Canvas, b, w, h, MyLayout, Ph, MyEdit,MyPreview, Full);
                    }
                }
                LayoutIndex Ix = null;
                for (int x = 0; x < CurrentPage.IndexCount; x++)
                {
                    Ix = CurrentPage.GetIndex(x);
                    PrintAlbum.RenderIndex(Canvas, b, w, h, MyLayout, Ix);
                }

                LayoutCalendar Cl = null;
                for (int x = 0; x < CurrentPage.CalendarCount; x++)
                {
                    Cl = CurrentPage.GetCalendar(x);
                    PrintAlbum.RenderCalendar(Canvas, b, w, h, MyLayout, Cl);
                }

                //Foreground items
                for (int x = 0; x < CurrentPage.RectangleCount; x++)
                {
                    Rec = CurrentPage.GetRectangle(x);
                    if (Rec.Foreground)
                    {
                        PrintAlbum.RenderRectangle(Canvas, b, w, h, Rec);
                    }
                }


                for (int x = 0; x < CurrentPage.ImageCount; x++)
                {
                    Im = CurrentPage.GetImage(x);
                    if (Im.Foreground)
                    {
                        PrintAlbum.RenderImage(Canvas, b, w, h, Im);
                    }
                }

                for (int x = 0; x < CurrentPage.LogoCount; x++)
                {
                    Lg = CurrentPage.GetLogo(x);
                    if (Lg.Foreground)
                    {
                        PrintAlbum.RenderLogo(Canvas, b, w, h, Lg);
                    }
                }

                for (int x = 0; x < CurrentPage.TextCount; x++)
                {
                    T = CurrentPage.GetText(x);
                    if (T.Visible)
                    {
                        if (T.Foreground)
                        {
                            PrintAlbum.RenderText(Canvas, b, w, h, MyLayout, T, true, Full, false);
                        }
                    }
                }

                if (CurrentPage.Double)
                {
                    switch (MyLayout.Fold)
                    {
                        case AlbumFolds.Vertical:
                            // The fold is shaded by two bands, 10% of the spread each, fading away
                            // from the middle, plus a dark grey line on the fold itself. Each
                            // band's gradient rectangle is one pixel larger on the side nearest
                            // the fold.
                            RectangleF r1 = new RectangleF(b.Left, b.Top + b.Height * 0.4f,
                                b.Width, b.Height * 0.1f);
                            Brush B = new LinearGradientBrush(new RectangleF(r1.Left, r1.Top - 1f,
                                r1.Width, r1.Height + 1f), Color.FromArgb(50, Color.Black), Color.Transparent, 270);
                            Canvas.FillRectangle(B, r1);
                            B.Dispose();

                            RectangleF r5 = new RectangleF(b.Left, b.Top + b.Height * 0.5f,
                                 b.Width, b.Height * 0.1f);
                            Brush B2 = new LinearGradientBrush(r5,
                                 Color.FromArgb(50, Color.Black), Color.Transparent, 90);
                            Canvas.FillRectangle(B2, r5);
                            B2.Dispose();

                            Canvas.DrawLine(Pens.DarkGray, b.Left, b.Top + b.Height / 2f, b.Right, b.Top + b.Height / 2f);

                            break;
                        case AlbumFolds.Horizontal:
                            RectangleF r3 = new RectangleF(b.Left + b.Width * 0.4f, b.Top,
                                b.Width * 0.1f, b.Height);
                            Brush B3 = new LinearGradientBrush(new RectangleF(r3.Left - 1f, r3.Top,
                                r3.Width + 1f, r3.Height), Color.FromArgb(50, Color.Black), Color.Transparent, 180);
                            Canvas.FillRectangle(B3, r3);
                            B3.Dispose();


                            RectangleF r4 = new RectangleF(b.Left + b.Width * 0.5f, b.Top,
                               b.Width * 0.1f, b.Height);
                            Brush B4 = new LinearGradientBrush(r4,
                                 Color.FromArgb(50, Color.Black), Color.Transparent, 0f);
                            Canvas.FillRectangle(B4, r4);
                            B4.Dispose();

                            Canvas.DrawLine(Pens.DarkGray, b.Left + b.Width / 2f, b.Top, b.Left + b.Width / 2f, b.Bottom);



                            break;

                    }
                }

                // Restores the caller's clip and disposes of both regions.
                Canvas.Clip = r;
                Clip.Dispose();
                r.Dispose();
            }
        }

        /// <summary>
        /// Outside edit mode all taps go to the base control. An open move pad takes taps inside
        /// itself, and a tap anywhere else closes it. Otherwise texts are hit-tested first and
        /// photos second, each from the last item to the first, so the topmost element is found
        /// first.
        /// </summary>
        public override void OnMouseDown(int X, int Y)
        {
            if (!MyEdit)
            {
                base.OnMouseDown(X, Y);
                return;
            }

            if (MyMoveMenu.Visible)
            {
                if (MyMoveMenu.Contains(X, Y))
                {
                    base.OnMouseDown(X, Y);
                }
                else
                {
                    MyMoveMenu.Visible = false;
                    Invalidate();
                }
            }
            else
            {
                if (MyLayout != null)
                {
                    Rectangle b;
                    int w;
                    int h;
                    GetPageBounds(out b, out w, out h);


                    bool pMenu = false;
                    LayoutText pT = null;
                    Rectangle pR;
                    for (int x = CurrentPage.TextCount - 1; x >= 0; x--)
                    {
                        pT = CurrentPage.GetText(x);
                        if (pT.Visible)
                        {
                            pR = new Rectangle(
                                b.Left + (int)(b.Width * ((float)pT.Left / w)),
                                b.Top + (int)(b.Height * ((float)pT.Top / h)),
                                (int)(b.Width * ((float)pT.Width / w)),
                                (int)(b.Height * ((float)pT.Height / h)));
                            if (pR.Contains(X, Y))
                            {
                                pMenu = true;
                                // A text with neither preset nor current content goes straight to
                                // the host's text editor. A text with content opens the text edit
                                // menu instead.
                                if (string.IsNullOrEmpty(pT.PresetText) && String.IsNullOrEmpty(pT.Text))
                                {
                                    if (OnLayoutTextEdit != null)
                                    {
                                        OnLayoutTextEdit(pT);
                                        break;
                                    }
                                }
                                else
                                {
                                    MyTextEditMenu.MenuText = pT;
                                    ShowGhost(MyTextEditMenu);
                                }
                                Invalidate();
                                break;
                            }
                        }
                    }

                    if (!pMenu)
                    {
                        LayoutPhoto pP = null;
                        for (int x = CurrentPage.PhotoCount - 1; x >= 0; x--)
                        {
                            pP = CurrentPage.GetPhoto(x);
                            if (pP.Visible)
                            {
                                Rectangle r = new Rectangle(
                                    b.Left + (int)(b.Width * ((float)pP.Left / w)),
                                    b.Top + (int)(b.Height * ((float)pP.Top / h)),
                                    (int)(b.Width * ((float)pP.Width / w)),
                                    (int)(b.Height * ((float)pP.Height / h)));
                                if (r.Contains(X, Y))
                                {
                                    // An empty slot receives CurrentImage directly. In Full mode
                                    // this happens only if the slot also has no preset. Otherwise
                                    // the photo edit menu opens over the photo.
                                    if ((!Full && pP.Image == null) ||
                                        (Full && string.IsNullOrEmpty(pP.Preset) && pP.Image == null))
                                    {
                                        pP.Image = CurrentImage;
                                        Invalidate();
                                    }
                                    else
                                    {


                                        MyPhotoEditMenu.MenuImage = pP;


                                        // Centres the photo menu on the photo and keeps it inside
                                        // the control; right and bottom are clamped first, so left
                                        // and top win when the menu is too large.
                                        int Left = r.Left + (r.Width - MyPhotoEditMenu.Width) / 2;
                                        int Top = r.Top + (r.Height - MyPhotoEditMenu.Height) / 2;
                                        if (Left + MyPhotoEditMenu.Width > Width)
                                        {
                                            Left = Width - MyPhotoEditMenu.Width;
                                        }
                                        if (Top + MyPhotoEditMenu.Height > Height)
                                        {
                                            Top = Height - MyPhotoEditMenu.Height;
                                        }
                                        if (Left < 0)
                                            Left = 0;
                                        if (Top < 0)
                                            Top = 0;

                                        MyPhotoEditMenu.Bounds = new Rectangle(Left, Top, MyPhotoEditMenu.Bounds.Width, MyPhotoEditMenu.Bounds.Height);

                                        MyPhotoEditMenu.Full = Full;
                                        ShowGhost(MyPhotoEditMenu);
                                    }
                                    // Raised whether the slot was filled or the menu was opened,
                                    // and the loop then stops at this first hit.
                                    if (OnNewPhoto != null) OnNewPhoto(this);
                                    break;

                                }
                            }
                        }

                    }
                }
            }
        }
    }
}

/*
 * Shows one help page at a time. Load fetches an XML document, builds a Section for each section
 * element and repaints, while a list of URLs with a position index backs GoBack and GoForward.
 * OnPaint, GetOver and GetHeight lay the page out the same way: a 100 pixel header, then the
 * sections stacked top to bottom, with each section asked for its height at the current width.
 * Mouse handling keeps the part under the pointer in Over, which sets the cursor, the context menu
 * and the selection, and a vertical drag raises Moved. Print shares counters with
 * Document_PrintPage so a section can continue onto the next sheet.
 */
using System;
using System.IO;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;
using Teltevex.Client.GUI.Menus;
using Teltevex.Help.Parts;

namespace Teltevex.Help
{
    internal class HelpViewer : Control
    {
        /// <summary>
        /// Raised with the URL after every Load, including loads made by GoBack and GoForward.
        /// </summary>
        public event SimpleEventHandler Change=null;
        /// <summary>
        /// Raised at the end of Clear, so also at the start of every Load.
        /// </summary>
        public event SimpleEventHandler Cleared=null;
        /// <summary>
        /// Raised while dragging, with the vertical distance in pixels from the point where the
        /// button went down.
        /// </summary>
        public event SimpleEventHandler Moved=null;

        private Brush TitleBack=new SolidBrush(Color.FromArgb(192,0,0));

        private string MyName=null;
        private string MyTitle=null;
        private string MyUrl=null;

        /// <summary>
        /// Section objects in document order; Clear disposes them, so only this control should
        /// release them.
        /// </summary>
        private ArrayList Sections=new ArrayList();
        /// <summary>
        /// Cache for GetHeight: LastHeight is only recalculated when the requested width differs
        /// from LastWidth.
        /// </summary>
        private int LastWidth=0;
        private int LastHeight=0;

        private string MyBaseUrl=null;

        private ArrayList History=new ArrayList();
        /// <summary>
        /// Index of the current page in History; -1 means nothing has been loaded yet.
        /// </summary>
        private int HistoryPosition=-1;

        /// <summary>
        /// Part under the pointer as found by the last mouse move; clicks and the copy menu items
        /// act on it.
        /// </summary>
        private IPart Over=null;
        private IPart MySelected=null;
        /// <summary>
        /// Set only when the button goes down, so drag offsets are measured from the press point
        /// and not from the previous move.
        /// </summary>
        private int LastY=0;
        private bool Grabbed=false;
        /// <summary>
        /// Becomes true only once a drag has gone more than 10 pixels from the press point.
        /// </summary>
        private bool Moving=false;
        /// <summary>
        /// Toggled on each move while the button is held, so only every other move event is used
        /// for dragging.
        /// </summary>
        private bool Skip = false;        

        /// <summary>
        /// OnPaint and GetHeight lay out the sections only when this is not null.
        /// </summary>
        private System.Drawing.Bitmap Logo;

        private System.Xml.XmlDocument Doc;

        #region Constructor and Properties
        public HelpViewer(string NewBaseUrl)
        {
            MyBaseUrl=NewBaseUrl;

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true); // reduces flicker
            this.SetStyle(ControlStyles.UserPaint, true); // reduces flicker
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true); // reduces flicker

            this.SetStyle(ControlStyles.Selectable, true);

            BackColor=SystemColors.Window;

            // Reads the image from the assembly's embedded resources, scoped to the namespace of
            // HelpViewer.
            Logo = new Bitmap(typeof(HelpViewer), "HelpImage.png");

            ContextMenu=new ContextMenu();
            ContextMenu.MenuItems.Add(new MenuItemPlus("Copy Code",Tico.Copy,new EventHandler(OnMenuPress)));
            ContextMenu.MenuItems.Add(new MenuItemPlus("Copy Text",Tico.Copy,new EventHandler(OnMenuPress)));
            // Both items stay hidden until OnMouseMove finds text or code under the pointer.
            ContextMenu.MenuItems[0].Visible=false;
            ContextMenu.MenuItems[1].Visible=false;
        }
        public string BaseUrl
        {
            get
            {
                return MyBaseUrl;
            }
        }
        public IPart Selected
        {
            get
            {
                return MySelected;
            }
            set
            {
                MySelected=value;
            }
        }
        #endregion
        #region Menu actions
        private void OnMenuPress(object Sender,EventArgs e)
        {
            // Items are matched by their text, so these labels must stay the same as the ones
            // given in the constructor; both copy the string form of the part that was under the
            // pointer.
            switch (((MenuItem)Sender).Text)
            {
                case "Copy Text":
                {
                    Clipboard.SetDataObject(Over.ToString(),true);
                    break;
                }
                case "Copy Code":
                {
                    Clipboard.SetDataObject(Over.ToString(),true);
                    break;
                }
            }
        }
        #endregion
        #region Selection
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Text and code parts become the selection, a zoomable picture opens a modal viewer,
            // and a click anywhere else clears the selection.
            if (Over is Text || Over is Code)
            {
                if (MySelected!=Over)
                {
                    MySelected=Over;
                }
                Invalidate();
            }
            else
            {
                if (Over is Picture && ((Picture)Over).CanZoom)
                {
                    ImageViewer IV=new ImageViewer(((Picture)Over).Image);
                    IV.ShowDialog();
                    IV.Close();
                    IV.Dispose();
                }
                else
                {
                    if (MySelected!=null)
                    {
                        MySelected=null;
                    }
                    Invalidate();
                }
            }
            // Takes keyboard focus, which the Selectable style allows.
            Focus();

            // Only the left button starts a possible drag; Moving stays false until OnMouseMove
            // sees the 10 pixel threshold passed.
            if (e.Button==MouseButtons.Left)
            {
                Grabbed=true;
                Moving=false;
                LastY=e.Y;
            }
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Grabbed=false;
            // Ends a drag and puts back the arrow cursor; a click without a drag leaves the cursor
            // alone.
            if (Moving)
            {
                Moving=false;
                Cursor=Cursors.Arrow;
            }
            base.OnMouseUp(e);
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            int Offset;
            if (Grabbed)
            {
                if (Skip==false)
                {
                    Skip=!Skip;
                    // Example: pressed at Y=200 and now at Y=215, the offset is 15, which passes
                    // the 10 pixel threshold, so Moving is set and Moved(15) is raised.
                    Offset=(e.Y-LastY);
                    if (Moving==false)
                    {
                        if (Math.Abs(Offset)>10)
                        {
                            Moving=true;
                        }
                    }
                    if (Moving)
                    {
                        Cursor=Cursors.SizeNS;
                        // Offsets of 2 pixels or less are not reported.
                        if (Math.Abs(Offset)>2)
                        {
                            if (Moved!=null)
                            {
                                Moved(Offset);
                            }
                        }
                        // While dragging, the hover update below is skipped on handled events;
                        // skipped events fall through to it.
                        return;
                    }
                }
                else
                {
                    Skip=!Skip;
                }
            }
            IPart New=GetOver(e.Y);
            // The cursor and menu are only updated when the pointer reaches a different part.
            if (New!=Over)
            {
                Over=New;
                ContextMenu.MenuItems[0].Visible=false;
                ContextMenu.MenuItems[1].Visible=false;
                if (Over is Text)
                {
                    Cursor=Cursors.IBeam;
                    ContextMenu.MenuItems[1].Visible=true;
                }
                else
                {
                    if (Over is Code)
                    {
                        Cursor=Cursors.IBeam;
                        ContextMenu.MenuItems[0].Visible=true;
                    }
                    else
                    {
                        if (Over is Picture && ((Picture)Over).CanZoom)
                        {
                            Cursor=Cursors.Hand;
                        }
                        else
                        {
                            Cursor=Cursors.Arrow;
                        }
                    }
                }
            }
        }
        public IPart GetOver(int Y)
        {
            // The first 100 pixels are the header and hold no part.
            if (Y<100)
            {
                return null;
            }
            int MyY=100;
            int SectionHeight=0;
            Section S;
            // A temporary Graphics is needed only to measure section heights; it is disposed on
            // both return paths.
            Graphics Canvas=CreateGraphics();
            for (int Loop=0;Loop<Sections.Count;Loop++)
            {
                S=(Section)Sections[Loop];
                // Example: if the first section is 300 pixels high, Y=350 falls in it (100 to 399)
                // and the section itself finds the part; Y=450 moves on to the section starting at
                // 400.
                SectionHeight=S.GetHeight(Canvas,MyY,Width);
                if (Y>=MyY && Y<MyY+SectionHeight)
                {
                    IPart Found=S.GetOver(Canvas,Y,MyY);
                    Canvas.Dispose();
                    return Found;
                }
                MyY+=SectionHeight;
            }
            Canvas.Dispose();
            return null;
        }
        #endregion

        public string Name
        {
            get
            {
                return MyName;
            }
        }
        public string Title
        {
            get
            {
                return MyTitle;
            }
        }
        #region Printing
        public void Print()
        {
            PrintDocument PD=new PrintDocument();
            PrintDialog PDialog=new PrintDialog();
            PDialog.Document=PD;
            PD.PrintPage+=new PrintPageEventHandler(Document_PrintPage);
            if (DialogResult.OK==PDialog.ShowDialog())
            {
                // Handles pending window messages before the blocking print call.
                Application.DoEvents();
                // Resets the section and page counters so every print starts at the first section
                // on page 1.
                PrintSection=0;
                PageNumber=1;
                PD.DocumentName="Teltevex Help : "+MyTitle;
                // the following call is blocking, so no more code is run until the document is printed
                PD.Print();
            }
            PDialog.Dispose();
            PD.Dispose();
        }
        /// <summary>
        /// These counters carry over between calls to Document_PrintPage, which the print system
        /// makes once per sheet.
        /// </summary>
        int PrintSection = 0;
        int PartNumber = 0;
        int PageNumber = 1;
        private void Document_PrintPage(object sender, PrintPageEventArgs e)
        {
            Rectangle PBounds = e.PageBounds;
            // Mono's printing places text in points and shapes in page units: draw both in points, scaled to hundredths of an inch;
            // the scale stands outside a container, so a part that resets its own transform keeps it;
            // both are undone at the end, since the next sheet is drawn on the same Graphics
            e.Graphics.ScaleTransform(0.72f, 0.72f);
            System.Drawing.Drawing2D.GraphicsContainer Parts = e.Graphics.BeginContainer();
            // Example: a page 850 hundredths of an inch wide is drawn as 850 points, and scaling
            // by 0.72 gives 612 points, which is 8.5 inches.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            Brush GradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(new Rectangle(PBounds.Left, PBounds.Top + 60, PBounds.Width, 12), SystemColors.ControlDark, Color.Transparent, 90);
            e.Graphics.FillRectangle(TitleBack, new Rectangle(PBounds.Left, PBounds.Top, PBounds.Width, 60));

            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
            e.Graphics.DrawImage(Teltevex.Client.GUI.Icons.TeltevexLogo, 8, 15, Teltevex.Client.GUI.Icons.TeltevexLogo.Width, Teltevex.Client.GUI.Icons.TeltevexLogo.Height);
            e.Graphics.DrawImage(Logo, PBounds.Right - 55, PBounds.Top + 6, 48, 48);
            e.Graphics.DrawLine(SystemPens.ControlDarkDark, PBounds.Left, PBounds.Top + 60, PBounds.Width, 60);

            e.Graphics.DrawImageUnscaled(Icons.Get(Tico.HelpPage), PBounds.Left + 10, PBounds.Top + 67);
            e.Graphics.DrawString(Title, StandardFonts.HeaderFont, SystemBrushes.WindowText, PBounds.Left + 30, PBounds.Top + 70);

            // Sections start 100 units down, as on screen, below the title band and the page
            // title.
            int Y = 100;
            while (PrintSection < Sections.Count)
            {
                Section S = (Section)Sections[PrintSection];
                // RenderPrint moves Y on by reference and stops at 30 units above the bottom,
                // leaving room for the page number; true means the section has finished, and
                // PartNumber goes back to 0 for the next section.
                if (S.RenderPrint(e.Graphics, e.PageBounds, ref Y, PBounds.Width,ref PartNumber,PBounds.Bottom-30))
                {
                    PartNumber = 0;
                }
                else
                {
                    // PrintSection is not advanced, so the next sheet carries on with the same
                    // section, using the PartNumber it left behind.
                    e.HasMorePages = true;
                    break;
                }
                PrintSection++;
            }

            e.Graphics.DrawString("Page " + PageNumber, StandardFonts.HeaderFont, SystemBrushes.ControlDark, PBounds.Left + 10, PBounds.Bottom - 30);
            PageNumber++;
            GradBrush.Dispose();
            e.Graphics.EndContainer(Parts);
            // EndContainer restores the page unit and ResetTransform removes the 0.72 scale.
            e.Graphics.ResetTransform();
        }
        #endregion
        public void LoadRelative(string Url)
        {
            // Resolves the link against the directory of the current page, joined with a
            // backslash, and records it as a new history entry.
            Load(Path.GetDirectoryName(MyUrl)+"\\"+Url,true);
        }
        public void Load(string Url,bool New)
        {
            // MyUrl is set first so that LoadRelative and Print use the new page even if parsing
            // fails.
            MyUrl=Url;
            Clear();
            Doc=new System.Xml.XmlDocument();
            // With no resolver the parser fetches no external DTDs or entities.
            Doc.XmlResolver=null;
            try
            {
                Doc.LoadXml(Tools.Load(Url));
                // Both attributes are optional; a missing one stays null, since Clear has just
                // reset it.
                if (Doc.DocumentElement.Attributes["name"] != null)
                {
                    MyName = Doc.DocumentElement.Attributes["name"].Value;
                }
                if (Doc.DocumentElement.Attributes["title"] != null)
                {
                    MyTitle = Doc.DocumentElement.Attributes["title"].Value;
                }

                // Finds section elements at any depth, in document order.
                XmlNodeList SectionNodes = Doc.GetElementsByTagName("section");
                Section S;
                for (int Loop = 0; Loop < SectionNodes.Count; Loop++)
                {
                    S = new Section(this,SectionNodes[Loop]);
                    Sections.Add(S);
                }
            }
            catch (Exception E)
            {
                Console.WriteLine(E);
            }
            // Runs the resize handling so the new content is taken into account before the
            // repaint.
            OnResize(null);
            Invalidate();
            if (New)
            {
                // Example: with History [a,b,c] at position 0, loading d sets position 1, removes
                // c and b, then adds d, giving [a,d]; forward entries are always dropped.
                HistoryPosition++;
                if (History.Count> HistoryPosition)
                {
                    for (int Loop = History.Count - 1; Loop >= HistoryPosition; Loop--)
                    {
                        History.RemoveAt(Loop);
                    }
                }
                History.Add(Url);
            }
            if (Change != null)
            {
                Change(Url);
            }
            Teltevex.Client.GUI.Native.FlushMemory();
        }
        public void GoBack()
        {
            // Loads with New false so moving through the history does not change the list itself.
            if (HistoryPosition>0)
            {
                HistoryPosition--;
                Load((string)History[HistoryPosition],false);
            }
        }
        public void GoForward()
        {
            if (HistoryPosition<History.Count-1)
            {
                HistoryPosition++;
                Load((string)History[HistoryPosition],false);
            }
        }
        #region Paint
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(BackColor);
            // Without the logo only the background is cleared and nothing else is drawn.
            if (Logo != null)
            {
                e.Graphics.FillRectangle(TitleBack, new Rectangle(0, 0, Width, 60));
                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                e.Graphics.DrawImage(Teltevex.Client.GUI.Icons.TeltevexLogo, 8, 15, Teltevex.Client.GUI.Icons.TeltevexLogo.Width, Teltevex.Client.GUI.Icons.TeltevexLogo.Height);
                int logowidth = 175;
                // Example: at Width 200, 200-55=145 is less than 185, so the page logo is drawn at
                // x=185; at Width 400 it sits at the right edge, x=345.
                if (Width - 55 < (logowidth + 10))
                {
                    e.Graphics.DrawImage(Logo, logowidth + 10, 6, 48, 48);
                }
                else
                {
                    e.Graphics.DrawImage(Logo,ClientSize.Width - 55, 6, 48, 48);
                }
                e.Graphics.DrawLine(SystemPens.ControlDarkDark, 0, 60, Width, 60);
                e.Graphics.DrawImageUnscaled(Icons.Get(Tico.HelpPage), 10, 67);
                e.Graphics.DrawString(Title, StandardFonts.HeaderFont, SystemBrushes.WindowText, 30, 70);
                
                // The same layout as GetOver and GetHeight (start at 100, add each section's
                // height), so clicks match what is drawn.
                int MyY=100;
                Section S;
                for (int Loop = 0; Loop < Sections.Count; Loop++)
                {
                    S = (Section)Sections[Loop];
                    S.Render(e.Graphics, e.ClipRectangle, MyY, Width, false);
                    MyY += S.GetHeight(e.Graphics, MyY, Width);
                }
            }
        }
        #endregion
        public void Clear()
        {
            Section Item;
            for (int Loop=0;Loop<Sections.Count;Loop++)
            {
                Item = (Section)Sections[Loop];
                // Each section is disposed before the list is emptied, since the list owns them.
                Item.Dispose();
            }
            // Removes every child control of the viewer.
            Controls.Clear();
            Sections.Clear();
            MyName=null;
            MyTitle=null;
            // Setting LastWidth to 0 forces GetHeight to measure the new content again.
            LastWidth=0;
            if (Cleared!=null)
            {
                Cleared(this);
            }
        }
        public int GetHeight(int NewWidth)
        {
            // Example: three sections of 80 pixels each give 100+240=340, which is raised to the
            // 500 minimum.
            if (NewWidth!=LastWidth)
            {
                LastWidth=NewWidth;
                LastHeight=100;

                if (Logo == null)
                {
                    LastHeight = 500;
                }
                else
                {
                    Section S;
                    Graphics Canvas=CreateGraphics();
                    for (int Loop=0;Loop<Sections.Count;Loop++)
                    {
                        S=(Section)Sections[Loop];
                        LastHeight+=S.GetHeight(Canvas,LastHeight,NewWidth);
                    }
                    Canvas.Dispose();
                    if (LastHeight<500)
                    {
                        LastHeight=500;
                    }
                }
            }
            return LastHeight;
        }
    }
}

/*
 * A menu panel for editing a text item on a layout, holding nine labeled buttons and a strip at
 * the top that previews the current text's font and size. Each button click is re-raised as its
 * own public event with the panel as sender, so the owner decides what Edit, Color, Font, Move and
 * the rest actually do. The constructor fixes the panel size and places all buttons once. OnPaint
 * draws the preview only when MenuText has been set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltevex.Photo.Library
{
    internal class LayoutEditTextControl : Client.TouchGUI.RenderContainer
    {
        /// <summary>
        /// Backs MenuText; while it is null, no preview is drawn.
        /// </summary>
        LayoutText MyText;

        public event Client.SimpleEventHandler OnEdit;
        public event Client.SimpleEventHandler OnColor;
        public event Client.SimpleEventHandler OnFont;
        public event Client.SimpleEventHandler OnFontSize;
        public event Client.SimpleEventHandler OnDelete;
        public event Client.SimpleEventHandler OnMove;
        public event Client.SimpleEventHandler OnClear;
        public event Client.SimpleEventHandler OnBackColor;
        public event Client.SimpleEventHandler OnBackOpacity;

        Client.TouchGUI.Button Edit = new Client.TouchGUI.Button();
        Client.TouchGUI.Button Color = new Client.TouchGUI.Button();
        Client.TouchGUI.Button FontSize = new Client.TouchGUI.Button();
        Client.TouchGUI.Button Delete = new Client.TouchGUI.Button();
        Client.TouchGUI.Button Clear = new Client.TouchGUI.Button();
        Client.TouchGUI.Button BackOpacity = new Client.TouchGUI.Button();
        /// <summary>
        /// The new modifier hides any inherited member of the same name. Inside this class, Move,
        /// BackColor and Font therefore mean these buttons, which is why OnPaint spells out
        /// System.Drawing.Font for the typeface.
        /// </summary>
        new Client.TouchGUI.Button Move = new Client.TouchGUI.Button();
        new Client.TouchGUI.Button BackColor = new Client.TouchGUI.Button();
        new Client.TouchGUI.Button Font = new Client.TouchGUI.Button();
        bool MyFull = false;

        public LayoutEditTextControl()
        {
            AddRenderControl(Edit);
            AddRenderControl(Color);
            AddRenderControl(Font);
            AddRenderControl(Delete);
            AddRenderControl(FontSize);
            AddRenderControl(Move);
            AddRenderControl(Clear);
            AddRenderControl(BackColor);
            AddRenderControl(BackOpacity);

            Edit.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            Edit.Text = Client.Language.Get("LayoutEdit");
            Edit.Symbol = Client.GUI.Symbols.None;
            Edit.OnClick += new Client.SimpleEventHandler(Edit_OnClick);

            Color.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            Color.Text = Client.Language.Get("LayoutColor");
            Color.Symbol = Client.GUI.Symbols.None;
            Color.OnClick += new Client.SimpleEventHandler(Color_OnClick);

            Font.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            Font.Text = Client.Language.Get("LayoutFont");
            Font.Symbol = Client.GUI.Symbols.None;
            Font.OnClick += new Client.SimpleEventHandler(Font_OnClick);

            FontSize.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            FontSize.Text = Client.Language.Get("LayoutFontSize");
            FontSize.Symbol = Client.GUI.Symbols.None;
            FontSize.OnClick += new Client.SimpleEventHandler(FontSize_OnClick);

            Delete.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            Delete.Text = Client.Language.Get("LayoutDelete");
            Delete.Symbol = Client.GUI.Symbols.None;
            Delete.OnClick += new Client.SimpleEventHandler(Delete_OnClick);

            Move.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            Move.Text = Client.Language.Get("LayoutMove");
            Move.Symbol = Client.GUI.Symbols.None;
            Move.OnClick += new Client.SimpleEventHandler(Move_OnClick);

            Clear.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            Clear.Text = Client.Language.Get("LayoutClear");
            Clear.Symbol = Client.GUI.Symbols.None;
            Clear.OnClick += new Client.SimpleEventHandler(Clear_OnClick);

            BackColor.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            BackColor.Text = Client.Language.Get("LayoutTextBackColor");
            BackColor.Symbol = Client.GUI.Symbols.None;
            BackColor.OnClick += new Client.SimpleEventHandler(BackColor_OnClick);

            BackOpacity.ButtonAlignment = Client.TouchGUI.ButtonAlignments.Left;
            BackOpacity.Text = Client.Language.Get("LayoutTextBackOpacity");
            BackOpacity.Symbol = Client.GUI.Symbols.None;
            BackOpacity.OnClick += new Client.SimpleEventHandler(BackOpacity_OnClick);

            // The layout below reads Width, so the size must be set first: 400 wide and 25 margins
            // tall.
            Size = new System.Drawing.Size(400, Client.TouchGUI.Style.DefaultMargin * 25);
            // Example with a margin of 8: HalfWidth is 196, Left is 4 and Right is 200. This gives
            // two columns, 4 to 200 and 200 to 396, with half a margin of border on each outer
            // side.
            int HalfWidth = Width / 2 - Client.TouchGUI.Style.DefaultMargin / 2;
            int ButtonHeight = (int)(Client.TouchGUI.Style.DefaultBarHeight * 1.25);
            int Left = Client.TouchGUI.Style.DefaultMargin / 2;
            int Right = Width - HalfWidth - Client.TouchGUI.Style.DefaultMargin / 2;

            // Edit spans both columns, and its top at 1.7 bar heights clears the preview strip,
            // which ends at about 1.45 bar heights plus half a margin. Rows below it start every
            // 1.25 bar heights, equal to ButtonHeight, so they touch without gaps: Color and Font,
            // FontSize and Move, BackColor and BackOpacity, Clear and Delete.
            Edit.Bounds = new Rectangle(Left, (int)(Client.TouchGUI.Style.DefaultBarHeight * 1.7f), Width - Client.TouchGUI.Style.DefaultMargin, ButtonHeight);
            Color.Bounds = new Rectangle(Left, (int)(Client.TouchGUI.Style.DefaultBarHeight * 2.95f), HalfWidth, ButtonHeight);
            FontSize.Bounds = new Rectangle(Left, (int)(Client.TouchGUI.Style.DefaultBarHeight * 4.2f), HalfWidth, ButtonHeight);
            Font.Bounds = new Rectangle(Right, (int)(Client.TouchGUI.Style.DefaultBarHeight * 2.95f), HalfWidth, ButtonHeight);
            Move.Bounds = new Rectangle(Right, (int)(Client.TouchGUI.Style.DefaultBarHeight * 4.2f), HalfWidth, ButtonHeight);
            BackColor.Bounds = new Rectangle(Left, (int)(Client.TouchGUI.Style.DefaultBarHeight * 5.45f), HalfWidth, ButtonHeight);
            BackOpacity.Bounds = new Rectangle(Right, (int)(Client.TouchGUI.Style.DefaultBarHeight * 5.45f), HalfWidth, ButtonHeight);
            Clear.Bounds = new Rectangle(Left, (int)(Client.TouchGUI.Style.DefaultBarHeight * 6.7f), HalfWidth, ButtonHeight);
            Delete.Bounds = new Rectangle(Right, (int)(Client.TouchGUI.Style.DefaultBarHeight * 6.7f), HalfWidth, ButtonHeight);
        }

        /// <summary>
        /// Every click handler follows this pattern: it forwards to its public event only when
        /// something is subscribed, and passes the panel rather than the clicked button as sender.
        /// </summary>
        void BackOpacity_OnClick(object Sender)
        {
            if (OnBackOpacity != null) OnBackOpacity(this);
        }

        void BackColor_OnClick(object Sender)
        {
            if (OnBackColor != null) OnBackColor(this);
        }

        void Clear_OnClick(object Sender)
        {
            if (OnClear != null) OnClear(this);
        }

        void Move_OnClick(object Sender)
        {
            if (OnMove != null) OnMove(this);
        }

        public bool Full
        {
            get { return MyFull; }
            set { MyFull = value; }
        }

        void FontSize_OnClick(object Sender)
        {
            if (OnFontSize != null) OnFontSize(this);
        }

        void Delete_OnClick(object Sender)
        {
            if (OnDelete != null) OnDelete(this);
        }

        void Edit_OnClick(object Sender)
        {
            if (OnEdit != null) OnEdit(this);
        }

        void Color_OnClick(object Sender)
        {
            if (OnColor != null) OnColor(this);
        }

        void Font_OnClick(object Sender)
        {
            if (OnFont != null) OnFont(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Preview strip along the top: half a margin in from the corner, the full width less
            // one margin and one shadow width, and 1.45 bar heights tall.
            Rectangle Area = new Rectangle(
                Client.TouchGUI.Style.DefaultMargin / 2,
                Client.TouchGUI.Style.DefaultMargin / 2,
                Width - Client.TouchGUI.Style.DefaultMargin - Client.TouchGUI.Style.ShadowWidth,
                (int)(Client.TouchGUI.Style.DefaultBarHeight * 1.45));
            if (MenuText != null)
            {
                Client.GUI.Art.FillRoundRectangle(e.Graphics, Brushes.White, Area, .2f);
                Brush TextBrush = new SolidBrush(MenuText.BackgroundColor);
                // The font height is one bar height scaled by PrintAlbum.FontFactor of the text's
                // size setting, so the sample reflects the chosen size. The font and brush are
                // created on every paint and disposed at the end.
                float FontHeight = Client.TouchGUI.Style.DefaultBarHeight;
                FontHeight *= PrintAlbum.FontFactor(MenuText.FontSize);
                System.Drawing.Font TextFont = new System.Drawing.Font(MenuText.FontName, FontHeight, FontStyle.Bold, GraphicsUnit.Pixel);
                string Sample = Client.Language.Get("AlbumText");
                // Measuring with a 500-pixel layout width gives the size used to center the sample
                // inside the strip.
                SizeF TextSize = e.Graphics.MeasureString(Sample, TextFont, 500, Client.GUI.Art.SFormat);
                // Drawn first with the shadow brush, offset by half the shadow width, and then
                // again with the text brush on top, which produces a drop shadow.
                e.Graphics.DrawString(Sample, TextFont, Client.GUI.Art.ShadowBrush,
                    Area.Left + Client.TouchGUI.Style.ShadowWidth / 2 + (Area.Width - TextSize.Width) / 2f,
                    Area.Top + Client.TouchGUI.Style.ShadowWidth / 2 + (Area.Height - TextSize.Height) / 2f,
                    Client.GUI.Art.SFormat);
                e.Graphics.DrawString(Sample, TextFont, TextBrush,
                    Area.Left + (Area.Width - TextSize.Width) / 2f,
                    Area.Top + (Area.Height - TextSize.Height) / 2f,
                    Client.GUI.Art.SFormat);
                TextBrush.Dispose();
                TextFont.Dispose();
            }
        }

        /// <summary>
        /// The setter only stores the reference; the preview shows a new value on the next paint.
        /// </summary>
        public LayoutText MenuText
        {
            get { return MyText; }
            set { MyText = value; }
        }
    }
}

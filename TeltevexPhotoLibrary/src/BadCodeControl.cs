/*
 * Shows a 400 by 300 panel with the localized BadPromotionCode text and a check button and a cross
 * button. Clicks on these buttons become OnYes and OnNo events raised with this control as sender.
 * The constructor configures the buttons, fixes the size, then lays out the children from that
 * size.
 */
namespace Teltevex.Photo.Library
{
    using Teltevex.Client;
    using Teltevex.Client.GUI;
    using Teltevex.Client.TouchGUI;
    using Button = Teltevex.Client.TouchGUI.Button;

    using System.Windows.Forms;
    using System.Drawing;

    public class BadCodeControl : RenderContainer
    {
        Title MyText = new Title();
        Button MyYes = new Button();
        Button MyNo = new Button();

        public event SimpleEventHandler OnYes;
        public event SimpleEventHandler OnNo;

        public BadCodeControl()
            : base()
        {
            AddRenderControl(MyText);
            MyText.Text = Language.Get("BadPromotionCode");

            MyYes.ButtonAlignment = ButtonAlignments.BottomLeft;
            MyYes.Offset = 4;
            MyYes.Symbol = Symbols.Check;
            MyYes.OnClick += new SimpleEventHandler(MyYes_OnClick);

            MyNo.ButtonAlignment = ButtonAlignments.BottomLeft;
            MyNo.Offset = 4;
            MyNo.Symbol = Symbols.X;
            MyNo.OnClick += new SimpleEventHandler(MyNo_OnClick);

            // The size is set before the bounds because every rectangle below is computed from
            // Width and Height.
            this.Size = new Size(400, 300);

            MyText.Bounds = new Rectangle(Style.DefaultMargin, Style.DefaultMargin,
                this.Width - Style.DefaultMargin * 2, this.Height - Style.DefaultMargin * 3 - Style.DefaultBarHeight * 2);

            // Both buttons are squares of twice the bar height, placed symmetrically about the
            // centre: with a bar height of 20, Yes spans x 140 to 180 and No spans 220 to 260.
            MyYes.Bounds = new Rectangle(this.Width / 2 - Style.DefaultBarHeight * 3,
                this.Size.Height - Style.DefaultMargin - Style.DefaultBarHeight * 2,
                Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);

            MyNo.Bounds = new Rectangle(this.Width / 2 + Style.DefaultBarHeight,
                this.Size.Height - Style.DefaultMargin - Style.DefaultBarHeight * 2,
                Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);

            AddRenderControl(MyYes);
            AddRenderControl(MyNo);
        }

        void MyNo_OnClick(object Sender)
        {
            // Raises OnNo only when something is subscribed, so an unhandled click does nothing.
            if (OnNo != null)
                OnNo(this);
        }

        void MyYes_OnClick(object Sender)
        {
            if (OnYes != null)
                OnYes(this);
        }
    }
}

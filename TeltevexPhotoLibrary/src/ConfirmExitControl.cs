/*
 * Shows a fixed-size confirmation panel with the localized ConfirmExit text above two square
 * buttons, a check and an X. Their clicks are passed on as the OnYes and OnNo events, raised by
 * this control itself.
 */
using System.Windows.Forms;
using System.Drawing;

using Teltevex.Client;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;
using Teltevex.Client.GUI;

namespace Teltevex.Photo.Library
{
    public class ConfirmExitControl : RenderContainer
    {

        public event SimpleEventHandler OnYes;
        public event SimpleEventHandler OnNo;

        private Title MyText = new Title();
        private Button MyYes = new Button();
        private Button MyNo = new Button();

        public ConfirmExitControl()
        {
            AddRenderControl(MyText);
            MyText.Text = Language.Get("ConfirmExit");

            MyYes.ButtonAlignment = ButtonAlignments.OneButtonRight;
            MyYes.Offset = 4;
            MyYes.Symbol = Symbols.Check;
            MyYes.OnClick += new SimpleEventHandler(MyYes_OnClick);

            MyNo.ButtonAlignment = ButtonAlignments.OneButtonRight;
            MyNo.Offset = 4;
            MyNo.Symbol = Symbols.X;
            MyNo.OnClick += new SimpleEventHandler(MyNo_OnClick);
            
            // With B as DefaultBarHeight and M as DefaultMargin, both buttons are 2B square and
            // sit M above the bottom edge. Yes spans x 200-3B to 200-B and No spans 200+B to
            // 200+3B, leaving a 2B gap centred on the 400-wide panel. The bounds are computed from
            // Width and Height, so Size must be set before them.
            Size = new Size(400, 300);
            MyText.Bounds = new Rectangle(Style.DefaultMargin, Style.DefaultMargin, Width - Style.DefaultMargin * 2, Height - (Style.DefaultMargin * 3) - (Style.DefaultBarHeight * 2));
            MyYes.Bounds = new Rectangle(Width / 2 - Style.DefaultBarHeight * 3, Size.Height - Style.DefaultMargin - Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);
            MyNo.Bounds = new Rectangle(Width / 2 + Style.DefaultBarHeight, Size.Height - Style.DefaultMargin - Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2, Style.DefaultBarHeight * 2);

            AddRenderControl(MyYes);
            AddRenderControl(MyNo);
        }

        /// <summary>
        /// Both handlers pass this control, not the clicked button, as the sender. With no
        /// subscriber a click does nothing.
        /// </summary>
        private void MyNo_OnClick(object Sender)
        {
            if (OnNo != null)
            {
                OnNo(this);
            }
        }

        private void MyYes_OnClick(object Sender)
        {
            if (OnYes != null)
            {
                OnYes(this);
            }
        }

    }
}

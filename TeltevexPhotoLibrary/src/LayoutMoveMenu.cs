/*
 * Shows a pad of eight repeating buttons and turns each press into an event. Every MoveButton
 * carries a Kind from 0 to 7. A single click handler maps Kind to OnMove with a step of 2, or to a
 * rotate or zoom event. OnResize places the buttons by Kind in a 3 x 3 grid. Each button draws its
 * own sign from the same Kind.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.TouchGUI;
using Button = Teltevex.Client.TouchGUI.Button;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// The pad that moves, rotates and zooms a page element: arrows in a cross, rotate
    /// anticlockwise and clockwise in the top corners, zoom out and in in the bottom corners. Each
    /// button repeats while held. OnMove gives the step in page units (x, y).
    /// </summary>
    public class LayoutMoveMenu : RenderControl
    {
        public event VIntInt OnMove;
        public event SimpleEventHandler OnRotateCW;
        public event SimpleEventHandler OnRotateACW;
        public event SimpleEventHandler OnZoomIn;
        public event SimpleEventHandler OnZoomOut;

        /// <summary>
        /// The element the pad works on.
        /// </summary>
        public ILayoutElement Element = null;

        /// <summary>
        /// The array index is the button's Kind, so this order must match the switch in
        /// Button_OnClick and the Cols and Rows tables.
        /// </summary>
        private MoveButton[] MyButtons = new MoveButton[8];

        public LayoutMoveMenu()
        {
            for (int i = 0; i < MyButtons.Length; i++)
            {
                MyButtons[i] = new MoveButton(i);
                MyButtons[i].Repeat = true;
                MyButtons[i].OnClick += new SimpleEventHandler(Button_OnClick);
                AddRenderControl(MyButtons[i]);
            }
        }

        private void Button_OnClick(object Sender)
        {
            switch (((MoveButton)Sender).Kind)
            {
                // Screen y grows downward, so up is a step of -2 and down is +2.
                case 0: if (OnMove != null) OnMove(0, -2); break;
                case 1: if (OnMove != null) OnMove(-2, 0); break;
                case 2: if (OnMove != null) OnMove(2, 0); break;
                case 3: if (OnMove != null) OnMove(0, 2); break;
                case 4: if (OnRotateACW != null) OnRotateACW(this); break;
                case 5: if (OnRotateCW != null) OnRotateCW(this); break;
                case 6: if (OnZoomOut != null) OnZoomOut(this); break;
                case 7: if (OnZoomIn != null) OnZoomIn(this); break;
            }
        }

        public override void OnResize()
        {
            // A 3 x 3 grid with the middle cell left empty.
            int Cell = Width / 3;
            // Cells are sized from Width alone, and Height is not read. For example, with Width
            // 150 and a margin of 10: Cell is 50 and Gap is 5, so each button is 40 x 40 and the
            // up arrow sits at (55, 5).
            int Gap = Style.DefaultMargin / 2;
            // By Kind: up (1,0), left (0,1), right (2,1), down (1,2), anticlockwise (0,0),
            // clockwise (2,0), zoom out (0,2), zoom in (2,2).
            int[] Cols = { 1, 0, 2, 1, 0, 2, 0, 2 };
            int[] Rows = { 0, 1, 1, 2, 0, 0, 2, 2 };
            for (int i = 0; i < MyButtons.Length; i++)
                MyButtons[i].Bounds = new Rectangle(Cols[i] * Cell + Gap, Rows[i] * Cell + Gap, Cell - Gap * 2, Cell - Gap * 2);
            base.OnResize();
        }

        public override void Render(Graphics Canvas)
        {
            Rectangle R = new Rectangle(0, 0, Width, Height);
            // The background is filled before base.Render, so the buttons paint over it.
            Art.FillRoundRectangle(Canvas, Art.ShadowBrush, R, .15f);
            base.Render(Canvas);
        }

        /// <summary>
        /// A pad button that draws its own sign: arrows up, left, right, down, rotate anticlockwise
        /// and clockwise, minus and plus.
        /// </summary>
        private class MoveButton : Button
        {
            public int Kind;

            public MoveButton(int NewKind)
            {
                Kind = NewKind;
            }

            public override void Render(Graphics Canvas)
            {
                base.Render(Canvas);
                float W = Width, H = Height;
                // The sign takes up 60 percent of the button's shorter side, and the pen is a
                // sixth of that wide.
                float S = System.Math.Min(W, H) * .6f;
                PointF C = new PointF(W / 2, H / 2);
                using (Pen P = new Pen(Style.SymbolBrush, S / 6))
                {
                    P.StartCap = LineCap.Round;
                    P.EndCap = LineCap.Round;
                    if (Kind < 4)
                    {
                        // The up arrow, turned to face its way.
                        float[] Turn = { 0, 270, 90, 180 };
                        // Saving and restoring the graphics state keeps the translate and rotate
                        // from affecting the drawing that follows.
                        GraphicsState G = Canvas.Save();
                        Canvas.TranslateTransform(C.X, C.Y);
                        Canvas.RotateTransform(Turn[Kind]);
                        // The tip sits S/2 above the centre and the base S/3 below it.
                        Canvas.FillPolygon(Style.SymbolBrush, new PointF[] { new PointF(0, -S / 2), new PointF(S / 2, S / 3), new PointF(-S / 2, S / 3) });
                        Canvas.Restore(G);
                    }
                    else if (Kind < 6)
                    {
                        // Angles run clockwise from the x axis. Anticlockwise starts at 200
                        // degrees and sweeps -220; clockwise starts at -20 degrees and sweeps 220.
                        Canvas.DrawArc(P, C.X - S / 2, C.Y - S / 2, S, S, Kind == 4 ? 200 : -20, Kind == 4 ? -220 : 220);
                        float X = Kind == 4 ? C.X + S / 2 * (float)System.Math.Cos(200 * System.Math.PI / 180) : C.X + S / 2 * (float)System.Math.Cos(-20 * System.Math.PI / 180);
                        // One Y serves both directions, because sin(200°) and sin(-20°) are both
                        // about -0.342. That puts the head above the centre at the upper-left or
                        // upper-right end of the arc.
                        float Y = C.Y + S / 2 * (float)System.Math.Sin(200 * System.Math.PI / 180);
                        // The head is a triangle pointing down, 2S/5 wide and S/4 tall.
                        Canvas.FillPolygon(Style.SymbolBrush, new PointF[] { new PointF(X - S / 5, Y), new PointF(X + S / 5, Y), new PointF(X, Y + S / 4) });
                    }
                    else
                    {
                        // Both zoom buttons draw the minus bar; zoom in adds the upright bar to
                        // make a plus.
                        Canvas.DrawLine(P, C.X - S / 2, C.Y, C.X + S / 2, C.Y);
                        if (Kind == 7)
                            Canvas.DrawLine(P, C.X, C.Y - S / 2, C.X, C.Y + S / 2);
                    }
                }
            }
        }
    }
}

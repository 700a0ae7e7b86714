/*
 * Lays out words and fixed-size items from left to right within a width, wrapping onto new lines
 * and, in DrawString, drawing the text as it goes. A cursor made of MyX (the horizontal position)
 * and MyPos (the top of the current line) moves on with each item, and LineHeight holds the
 * tallest item on the current line, so that a wrap moves down by that amount. DrawString and
 * SkipString do the same wrapping arithmetic, one drawing and one only measuring, so with the same
 * start, width, text and font both leave the cursor in the same place, which Pos then reads.
 */
using System;
using System.Drawing;
using Teltevex.Client;
using Teltevex.Client.GUI;

namespace Teltevex.Help
{
    class MultiDraw
    {
        /// <summary>
        /// Top of the current line; it only grows, by LineHeight at each wrap.
        /// </summary>
        private int MyPos=0;
        /// <summary>
        /// Starts at 10, the same as BorderWidth, which is what the "at line start" tests compare
        /// against.
        /// </summary>
        private int MyX=10;
        private int MyWidth=0;
        /// <summary>
        /// Tallest item placed on the current line so far; it sets how far the next wrap moves
        /// down.
        /// </summary>
        private int LineHeight=0;
        /// <summary>
        /// Margin on both sides: items must end at or before MyWidth-BorderWidth.
        /// </summary>
        private int BorderWidth = 10;

        public MultiDraw(int NewPos,int NewWidth)
        {
            MyPos=NewPos;
            MyWidth=NewWidth;
        }
        /// <summary>
        /// Reserves a 20 pixel wide slot, wrapping first if it would pass the right margin, and
        /// returns its top-left corner.
        /// </summary>
        public Point SkipButton()
        {
            if (MyX+20>MyWidth - BorderWidth)
            {
                MyPos+=LineHeight;
                MyX=BorderWidth;
            }
            // Sets the line height to 22 outright rather than taking the larger of the two.
            LineHeight=22;
            Point Result=new Point(MyX,MyPos);
            MyX+=20;
            return Result;
        }
        /// <summary>
        /// Example: with width 300 and MyX 250, an item 60 wide would end at 310, past 290, so the
        /// cursor wraps to x=10 before the item is placed.
        /// </summary>
        public Point SkipSize(Size S)
        {
            if (MyX+S.Width> MyWidth - BorderWidth)
            {
                MyPos+=LineHeight;
                MyX=BorderWidth;
            }
            if (LineHeight<S.Height)
            {
                LineHeight=S.Height;
            }
            Point Result=new Point(MyX,MyPos);
            MyX+=S.Width;
            return Result;
        }
        public void DrawString(Graphics Canvas,String Text,Brush B,Font F)
        {
            // Splits on single spaces only.
            string[] Words=Text.Split(new char[] { ' ' });

            int SpaceWidth = Art.MeasureDisplayStringSize(Canvas, " ", F).Width;

            bool InsideLines = false;
            for (int Loop = 0; Loop < Words.Length; Loop++)
            {
                InsideLines = false;
                Size S = Art.MeasureDisplayStringSize(Canvas, Words[Loop], F);
                // The word and one space must both fit, because a space is drawn in front of any
                // word that is not at the start of a line.
                if (MyX + S.Width + SpaceWidth > MyWidth - BorderWidth)
                {
                    // When the line already has content the word is moved to a new line first.
                    if (MyX > BorderWidth)
                    {
                        NewLine();
                        LineHeight = S.Height;

                        // Still too wide on an empty line: the word is broken up and drawn one
                        // character at a time.
                        if (MyX + S.Width + SpaceWidth > MyWidth - BorderWidth)
                        {
                            InsideLines = true;
                            // Each character is measured and wraps on its own when it would pass
                            // the right margin.
                            for (int Loop2 = 0; Loop2 < Words[Loop].Length; Loop2++)
                            {
                                Size S2 = Art.MeasureDisplayStringSize(Canvas, Words[Loop][Loop2].ToString(), F);
                                if (MyX + S2.Width > MyWidth - BorderWidth)
                                {
                                    NewLine();
                                    LineHeight = S2.Height;
                                }
                                if (S2.Height > LineHeight)
                                {
                                    LineHeight = S2.Height;
                                }
                                Canvas.DrawString(Words[Loop][Loop2].ToString(), F, B, MyX, MyPos);
                                MyX += S2.Width;
                            }
                            // A space is added after a broken word, so the next word starts one
                            // space further on.
                            MyX += SpaceWidth;
                        }
                    }
                    else
                    {
                        // Already at the start of a line and still too wide: the word is broken
                        // into characters at once.
                        InsideLines = true;
                        for (int Loop2 = 0; Loop2 < Words[Loop].Length; Loop2++)
                        {
                            Size S2 = Art.MeasureDisplayStringSize(Canvas, Words[Loop][Loop2].ToString(), F);
                            if (MyX + S2.Width > MyWidth - BorderWidth)
                            {
                                NewLine();
                                LineHeight = S2.Height;
                            }
                            if (S2.Height > LineHeight)
                            {
                                LineHeight = S2.Height;
                            }
                            Canvas.DrawString(Words[Loop][Loop2].ToString(), F, B, MyX, MyPos);
                            MyX += S2.Width;
                        }
                        MyX += SpaceWidth;
                    }
                }
                if (InsideLines == false)
            {
                    if (S.Height > LineHeight)
                    {
                        LineHeight = S.Height;
                    }
                    // Example: with MyX 50 and a space 4 wide, the word is drawn at x=54 and MyX
                    // becomes 54 plus the word width; at the line start it is drawn at x=10 with
                    // no space.
                    if (MyX > BorderWidth)
                    {
                        Canvas.DrawString(Words[Loop], F, B, SpaceWidth + MyX, MyPos);
                        MyX += SpaceWidth;
                    }
                    else
                    {
                        Canvas.DrawString(Words[Loop], F, B, MyX, MyPos);
                    }
                    MyX += S.Width;
                }
            }
        }
        /// <summary>
        /// Same steps as DrawString, but it only moves the cursor, so any change to one must be
        /// made to the other or measured and drawn layouts will differ.
        /// </summary>
        public void SkipString(Graphics Canvas,String Text,Font F)
        {
            string[] Words=Text.Split(new char[] { ' ' });
            int SpaceWidth = Art.MeasureDisplayStringSize(Canvas, " ", F).Width;

            bool InsideLines = false;
            for (int Loop = 0; Loop < Words.Length; Loop++)
            {
                InsideLines = false;
                Size S = Art.MeasureDisplayStringSize(Canvas, Words[Loop], F);
                if (MyX + S.Width + SpaceWidth > MyWidth - BorderWidth)
                {
                    if (MyX > BorderWidth)
                    {
                        NewLine();
                        LineHeight = S.Height;

                        if (MyX + S.Width + SpaceWidth > MyWidth - BorderWidth)
                        {
                            InsideLines = true;
                            for (int Loop2 = 0; Loop2 < Words[Loop].Length; Loop2++)
                            {
                                Size S2 = Art.MeasureDisplayStringSize(Canvas, Words[Loop][Loop2].ToString(), F);
                                if (MyX + S2.Width > MyWidth - BorderWidth)
                                {
                                    NewLine();
                                    LineHeight = S2.Height;
                                }
                                if (S2.Height > LineHeight)
                                {
                                    LineHeight = S2.Height;
                                }
                                MyX += S2.Width;
                            }
                            MyX += SpaceWidth;
                        }
                    }
                    else
                    {
                        InsideLines = true;
                        for (int Loop2 = 0; Loop2 < Words[Loop].Length; Loop2++)
                        {
                            Size S2 = Art.MeasureDisplayStringSize(Canvas, Words[Loop][Loop2].ToString(), F);
                            if (MyX + S2.Width > MyWidth - BorderWidth)
                            {
                                NewLine();
                                LineHeight = S2.Height;
                            }
                            if (S2.Height > LineHeight)
                            {
                                LineHeight = S2.Height;
                            }
                            MyX += S2.Width;
                        }
                        MyX += SpaceWidth;
                    }
                }
                if (InsideLines==false)
            {
                    if (S.Height > LineHeight)
                    {
                        LineHeight = S.Height;
                    }
                    
                    if (MyX > BorderWidth)
                    {
                        MyX += SpaceWidth;
                    }
                    MyX += S.Width;
                }
            }
        }
        /// <summary>
        /// Moves down by the height of the current line and back to the left margin; LineHeight is
        /// left for the caller to reset.
        /// </summary>
        public void NewLine()
        {
            MyPos+=LineHeight;
            MyX=BorderWidth;
        }
        public int Pos
        {
            get
            {
                return MyPos;
            }
        }
    }
}

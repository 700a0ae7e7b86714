/*
 * Contract for page parts: measure height at a width for screen or print, draw, and hit-test a
 * point.
 */
using System.Drawing;
using System;

namespace Teltevex.Help.Parts {
	
	interface IPart: IDisposable 
	{
		int GetHeight(Graphics Canvas, int Pos, int Width);
		int GetPrintHeight(Graphics Canvas, int Pos, int Width);
		void Render(Graphics Canvas, Rectangle ClipRectangle, int Pos, int Width, bool Print);
		IPart GetOver(Graphics Canvas, int Y, int Pos);
	}
}

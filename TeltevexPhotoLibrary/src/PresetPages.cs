/*
 * Fills a LayoutPage with fixed arrangements of photo, text, title, index, logo and calendar
 * frames, chosen by an exact preset name. Create picks its set of names from Page.Double, while
 * CreateCalendar has its own two names. Each matched case clears the page and then adds frames one
 * at a time. Every frame goes through a private helper that builds it from the Theme of
 * Page.OwnerLayout, sets its bounds from hard-coded integers and hands it to the matching Add
 * method on the page. The class holds no state, so calls are independent, but the clear must come
 * before the adds for a preset to replace the content.
 */
using System;
using System.Windows.Forms;

namespace Teltevex.Photo.Library
{
    /// <summary>
    /// Fills a LayoutPage with named, ready-made frame arrangements. Presets treat a single page as
    /// 0 to 100 on each axis. A double spread spans 0 to 200 across, and its right half repeats a
    /// left-half layout shifted by 100.
    /// </summary>
    public class PresetPages
    {
        /// <summary>
        /// Replaces the page content with a photo and a calendar for Month, which is passed on
        /// unchanged. A Name that matches no case leaves the page as it was, not even cleared.
        /// </summary>
        public static void CreateCalendar(LayoutPage Page, int Month, string Name)
        {
            // C# compares switch strings exactly and case-sensitively, so "split", or a name with
            // a trailing space, matches neither case and the page is not touched.
            switch (Name)
            {
                case "Split":
                    // This calls Clear with no argument, while every case in Create passes false.
                    // Keep each call as it is when moving frames between the two methods, because
                    // what that argument changes is decided by LayoutPage.
                    Page.Clear();
                    // Photo and calendar are each 90 by 44 with 5 side margins. The photo runs 3
                    // to 47 and the calendar 53 to 97, leaving a 6 gap between them.
                    PresetPages.AddPhoto(Page, 5, 3, 90, 44);
                    // The two frames sit symmetrically about the page's middle: 3 above the photo,
                    // 3 below the calendar (53 + 44 = 97), and the 6 gap centred on 50.
                    PresetPages.AddCalendar(Page, 5, 53, 90, 44, Month);
                    break;
                // Unlike Create, this case does not read Page.Double. Its calendar starts at 105,
                // beyond 100, so it fits only the 0 to 200 spread width.
                case "Double":
                    Page.Clear();
                    // AddPhoto returns the frame so its Style can be set after it is added. The
                    // photo fills the left half, 0 to 100, and the calendar starts at 105 in the
                    // right half, 5 past the photo's right edge.
                    PresetPages.AddPhoto(Page, 0, 0, 100, 100).Style = PhotoStyles.Fill;
                    // The calendar spans 105 to 195 across and 5 to 95 down, which leaves a 5
                    // margin on every side of the right half (195 + 5 = 200).
                    PresetPages.AddCalendar(Page, 105, 5, 90, 90, Month);
                    break;
            }
        }

        /// <summary>
        /// Page.Double chooses which set of names applies, so a single-page name on a double
        /// spread, or the reverse, matches nothing. Every case clears first, so a preset replaces
        /// the content rather than adding to it.
        /// </summary>
        public static void Create(LayoutPage Page, string Name)
        {
            // The branch is chosen once per call. Apart from Blank, no name appears in both
            // switches, so one string can never give both a single-page and a double-spread
            // layout.
            if (Page.Double)
            {
                switch (Name)
                {
                    // Blank on a spread clears both halves and adds nothing, just like the
                    // single-page Blank.
                    case "Blank":
                        Page.Clear(false);
                        break;
                    // Double-spread names give the left half, then the right half, after the
                    // comma. Right-half frames use left-half coordinates plus 100 on X, for
                    // example 10 becomes 110.
                    case "1 100%, 1 100% Photos":
                        // The two full-size frames share the edge at 100 with no gap: the left
                        // runs 0 to 100 and the right 100 to 200.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 0, 0, 100, 100);
                        PresetPages.AddPhoto(Page, 100, 0, 100, 100);
                        break;
                    // Percentage presets centre a square with a margin of (100 - size) / 2. That
                    // gives 10 for 80, 20 for 60 and 30 for 40.
                    case "1 80%, 1 80% Photos":
                        Page.Clear(false);
                        // 110 is the left margin of 10 shifted into the right half. Since 110 + 80
                        // = 190, the same 10 margin is left before 200.
                        PresetPages.AddPhoto(Page, 10, 10, 80, 80);
                        PresetPages.AddPhoto(Page, 110, 10, 80, 80);
                        break;
                    // The 60 square runs 20 to 80 on the left and 120 to 180 on the right.
                    case "1 60%, 1 60% Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 20, 20, 60, 60);
                        PresetPages.AddPhoto(Page, 120, 20, 60, 60);
                        break;
                    // At 40 the square leaves a 30 margin, so the right frame runs 130 to 170,
                    // centred on 150, the middle of the right half.
                    case "1 40%, 1 40% Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 30, 30, 40, 40);
                        PresetPages.AddPhoto(Page, 130, 30, 40, 40);
                        break;
                    // The 2x2 grid uses a 10 margin, 35 cells and a 10 gap: 10 + 35 + 10 + 35 + 10
                    // = 100.
                    case "2x2, 2x2 Photos":
                        // Within each half the second column and row start at 55, which is 10 + 35
                        // + 10. The right half repeats the columns at 110 and 155.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 10, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 55, 35, 35);
                        break;
                    // The 3x3 grid uses a 6 margin, 26 cells and a 5 gap: 6 + 3*26 + 2*5 + 6 =
                    // 100, giving columns at 6, 37 and 68.
                    case "3x3, 3x3 Photos":
                        // Rows use the same 6, 37 and 68 offsets as the columns, so every cell is
                        // square. The nine cells of each half are added row by row.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 6, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 6, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 106, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 137, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 168, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 106, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 137, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 168, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 106, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 137, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 168, 68, 26, 26);
                        break;
                    // The 4x4 grid uses 20 cells with a 4 margin and gap, giving columns at 4, 28,
                    // 52 and 76 and ending at 96.
                    case "4x4, 4x4 Photos":
                        // Cells are added row by row, the 16 of the left half before the 16 of the
                        // right, whose columns sit at 104, 128, 152 and 176.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 4, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 76, 20, 20);
                        break;
                    // The single large frame matches the outer bounds of the grid beside it, so
                    // both halves line up. It is 80 for 2x2 (10 to 90), 88 for 3x3 (6 to 94) and
                    // 92 for 4x4 (4 to 96).
                    case "1, 2x2 Photos":
                        // The big frame here is 10 to 90 on both axes, the same square as the 1
                        // 80% preset, and the 2x2 grid fills the right half.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 10, 80, 80);
                        PresetPages.AddPhoto(Page, 110, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 55, 35, 35);
                        break;
                    // The 88 square starts at 6, like the grid's first column, and ends at 94,
                    // where the third column (68 + 26) ends.
                    case "1, 3x3 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 6, 88, 88);
                        PresetPages.AddPhoto(Page, 106, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 137, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 168, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 106, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 137, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 168, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 106, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 137, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 168, 68, 26, 26);
                        break;
                    // The 92 square, 4 to 96, fills the left half, while the right half holds all
                    // 16 cells of the 4x4 grid.
                    case "1, 4x4 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 4, 4, 92, 92);
                        PresetPages.AddPhoto(Page, 104, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 128, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 152, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 176, 76, 20, 20);
                        break;
                    // This mirrors "1, 2x2 Photos": the grid moves to the left half, and the 80
                    // square moves to the right half at 110, ending at 190.
                    case "2x2, 1 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 10, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 10, 80, 80);
                        break;
                    // This mirrors "1, 3x3 Photos": the 88 square sits at 106 and ends at 194,
                    // matching the 6 margin on the outer edge of the spread.
                    case "3x3, 1 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 6, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 6, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 106, 6, 88, 88);
                        break;
                    // The 92 square in the right half starts at 104 and ends at 196, matching the
                    // 4 to 96 reach of the 4x4 grid on the left.
                    case "4x4, 1 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 4, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 104, 4, 92, 92);
                        break;
                    // Index (10 to 70) and logo (75 to 90) are stacked with a 5 gap and fill the
                    // same 10 to 90 height as the 2x2 grid opposite.
                    case "Index, 2x2 Photos":
                        Page.Clear(false);
                        // The index spans the 10 to 90 width of the grid opposite, so its edges
                        // line up with the grid's outer columns across the spread.
                        PresetPages.AddIndex(Page, 10, 10, 80, 60);
                        // The logo starts at 75, 5 below the index's bottom edge at 70. It ends at
                        // 90, level with the grid's lower row (55 + 35).
                        PresetPages.AddLogo(Page, 10, 75, 80, 15);
                        PresetPages.AddPhoto(Page, 110, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 55, 35, 35);
                        break;
                    // Text variants raise and shorten the photo area to make room for a text strip
                    // at the foot of each half. Here the 2x2 rows start at 5 and 45 and end at 80,
                    // and the text runs 85 to 95.
                    case "2x2, 2x2 Photos, Text":
                        // Compared with "2x2, 2x2 Photos", only Top changes: the rows move up from
                        // 10 and 55 to 5 and 45, so the gap between rows shrinks from 10 to 5.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 10, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 45, 35, 35);
                        // Each text frame is 80 wide, covering the 10 to 90 reach of its grid, and
                        // starts 5 below the last row, which ends at 80.
                        PresetPages.AddText(Page, 10, 85, 80, 10);
                        PresetPages.AddText(Page, 110, 85, 80, 10);
                        break;
                    // With text, 3x3 cells are 24 high with a 3 gap, so rows sit at 4, 31 and 58
                    // and end at 82. The text runs 86 to 96 across the grid's full 88 width.
                    case "3x3, 3x3 Photos, Text":
                        // Columns keep their 6, 37 and 68 positions and 26 width. Only the height
                        // shrinks to 24, which frees the space at the foot for text.
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 6, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 6, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 106, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 137, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 168, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 106, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 137, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 168, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 106, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 137, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 168, 58, 26, 24);
                        // The text starts 4 below the grid's bottom at 82 and, being 10 high, ends
                        // at 96. That leaves the same 4 below it that the first row leaves above
                        // it.
                        PresetPages.AddText(Page, 6, 86, 88, 10);
                        PresetPages.AddText(Page, 106, 86, 88, 10);
                        break;
                    // The 80 by 75 photo covers the same 5 to 80 block as the 2x2 grid with text.
                    case "1, 2x2 Photos, Text":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 5, 80, 75);
                        PresetPages.AddPhoto(Page, 110, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 155, 45, 35, 35);
                        PresetPages.AddText(Page, 10, 85, 80, 10);
                        PresetPages.AddText(Page, 110, 85, 80, 10);
                        break;
                    // This uses the 3x3 text geometry with a single photo on the left and the nine
                    // cells on the right, each half keeping its own text strip.
                    case "1, 3x3 Photos, Text":
                        Page.Clear(false);
                        // The 88 by 78 photo covers the same 4 to 82 block as the 3x3 grid with
                        // text.
                        PresetPages.AddPhoto(Page, 6, 4, 88, 78);
                        PresetPages.AddPhoto(Page, 106, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 137, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 168, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 106, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 137, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 168, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 106, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 137, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 168, 58, 26, 24);
                        PresetPages.AddText(Page, 6, 86, 88, 10);
                        PresetPages.AddText(Page, 106, 86, 88, 10);
                        break;
                    // This mirrors "1, 2x2 Photos, Text": the grid sits on the left and the 80 by
                    // 75 photo on the right at 110, with text under both halves.
                    case "2x2, 1 Photos, Text":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 10, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 110, 5, 80, 75);
                        PresetPages.AddText(Page, 10, 85, 80, 10);
                        PresetPages.AddText(Page, 110, 85, 80, 10);
                        break;
                    // The 88 by 78 photo at 106 ends at 194 across and 82 down, matching the outer
                    // bounds of the grid opposite. Both halves keep their text strip.
                    case "3x3, 1 Photos, Text":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 6, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 6, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 106, 4, 88, 78);
                        PresetPages.AddText(Page, 6, 86, 88, 10);
                        PresetPages.AddText(Page, 106, 86, 88, 10);
                        break;
                }
            }
            else
            {
                // Single-page presets use the same geometry as the left half of the matching
                // double-spread presets.
                switch (Name)
                {
                    // Blank clears the page and adds nothing. It is the only name that both
                    // switches accept.
                    case "Blank":
                        Page.Clear(false);
                        break;
                    case "1 100% Photo":
                        Page.Clear(false);
                        // The frame covers the whole page with no margin, 0 to 100 on both axes.
                        PresetPages.AddPhoto(Page, 0, 0, 100, 100);
                        break;
                    case "1 80% Photo":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 10, 80, 80);
                        break;
                    case "1 60% Photo":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 20, 20, 60, 60);
                        break;
                    case "1 40% Photo":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 30, 30, 40, 40);
                        break;
                    // No single-page name combines a grid with a separate large photo, an index or
                    // a logo; those mixes exist only as double-spread presets.
                    case "2x2 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 10, 35, 35);
                        PresetPages.AddPhoto(Page, 10, 55, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 55, 35, 35);
                        break;
                    case "3x3 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 6, 26, 26);
                        PresetPages.AddPhoto(Page, 6, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 37, 26, 26);
                        PresetPages.AddPhoto(Page, 6, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 37, 68, 26, 26);
                        PresetPages.AddPhoto(Page, 68, 68, 26, 26);
                        break;
                    case "4x4 Photos":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 4, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 4, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 28, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 52, 20, 20);
                        PresetPages.AddPhoto(Page, 4, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 28, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 52, 76, 20, 20);
                        PresetPages.AddPhoto(Page, 76, 76, 20, 20);
                        break;
                    // Photo and title share the square of the matching percentage preset, so photo
                    // height plus title height equals the size. For 100 that is 80 + 20; for 80 it
                    // is 62 + 18, with the title running from 72 to 90.
                    case "1 100% Photo & Title":
                        Page.Clear(false);
                        // The title sits flush under the photo, starting at 80 where the photo
                        // ends, and uses the page's full width.
                        PresetPages.AddPhoto(Page, 0, 0, 100, 80);
                        PresetPages.AddTitle(Page, 0, 80, 100, 20);
                        break;
                    case "1 80% Photo & Title":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 10, 80, 62);
                        PresetPages.AddTitle(Page, 10, 72, 80, 18);
                        break;
                    // For 60 the photo is 44 high and the title 16 (44 + 16 = 60), so the title
                    // runs 64 to 80, where the 60 square ends.
                    case "1 60% Photo & Title":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 20, 20, 60, 44);
                        PresetPages.AddTitle(Page, 20, 64, 60, 16);
                        break;
                    // For 40 the photo is 26 high and the title 14, so the title runs 56 to 70,
                    // again ending where the 40 square does.
                    case "1 40% Photo & Title":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 30, 30, 40, 26);
                        PresetPages.AddTitle(Page, 30, 56, 40, 14);
                        break;
                    // Same geometry as the left half of "2x2, 2x2 Photos, Text".
                    case "2x2 Photos, Text":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 10, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 5, 35, 35);
                        PresetPages.AddPhoto(Page, 10, 45, 35, 35);
                        PresetPages.AddPhoto(Page, 55, 45, 35, 35);
                        PresetPages.AddText(Page, 10, 85, 80, 10);
                        break;
                    // Same geometry as the left half of "3x3, 3x3 Photos, Text": the text frame at
                    // 86 spans the grid's 88 width.
                    case "3x3 Photos, Text":
                        Page.Clear(false);
                        PresetPages.AddPhoto(Page, 6, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 4, 26, 24);
                        PresetPages.AddPhoto(Page, 6, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 31, 26, 24);
                        PresetPages.AddPhoto(Page, 6, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 37, 58, 26, 24);
                        PresetPages.AddPhoto(Page, 68, 58, 26, 24);
                        PresetPages.AddText(Page, 6, 86, 88, 10);
                        break;
                }
            }
        }

        /// <summary>
        /// Page.OwnerLayout must be set, because its Theme is read before the frame is added. The
        /// frame is returned so callers can adjust it afterwards, as the calendar preset does with
        /// Style.
        /// </summary>
        private static LayoutPhoto AddPhoto(LayoutPage Page, int NewLeft, int NewTop, int NewWidth, int NewHeight)
        {
            // If OwnerLayout is null, this line throws a NullReferenceException. By then Create
            // has already cleared the page, so the page keeps only the frames added before the
            // failure.
            LayoutPhoto NewPhoto = new LayoutPhoto(Page.OwnerLayout.Theme);
            NewPhoto.Left = NewLeft;
            NewPhoto.Top = NewTop;
            NewPhoto.Width = NewWidth;
            NewPhoto.Height = NewHeight;
            // All four bounds are set before the frame is handed to the page, so the page receives
            // it already placed.
            Page.AddPhoto(NewPhoto);
            // The method returns the same instance it passed to Page.AddPhoto. A change made
            // through it, such as the Style set in CreateCalendar, is therefore made on that
            // instance.
            return NewPhoto;
        }
        /// <summary>
        /// Builds an index frame the same way AddPhoto builds a photo frame, but returns nothing.
        /// Only the "Index, 2x2 Photos" preset calls it.
        /// </summary>
        private static void AddIndex(LayoutPage Page, int NewLeft, int NewTop, int NewWidth, int NewHeight)
        {
            LayoutIndex NewIndex = new LayoutIndex(Page.OwnerLayout.Theme);
            NewIndex.Left = NewLeft;
            NewIndex.Top = NewTop;
            NewIndex.Width = NewWidth;
            NewIndex.Height = NewHeight;
            Page.AddIndex(NewIndex);
        }
        /// <summary>
        /// Follows the same pattern for the logo frame. It too is called only by "Index, 2x2
        /// Photos", which places the logo below the index.
        /// </summary>
        private static void AddLogo(LayoutPage Page, int NewLeft, int NewTop, int NewWidth, int NewHeight)
        {
            LayoutLogo NewLogo = new LayoutLogo(Page.OwnerLayout.Theme);
            NewLogo.Left = NewLeft;
            NewLogo.Top = NewTop;
            NewLogo.Width = NewWidth;
            NewLogo.Height = NewHeight;
            Page.AddLogo(NewLogo);
        }
        /// <summary>
        /// Month is stored as given; no range is checked here.
        /// </summary>
        private static void AddCalendar(LayoutPage Page, int NewLeft, int NewTop, int NewWidth, int NewHeight, int Month)
        {
            LayoutCalendar NewCalendar = new LayoutCalendar(Page.OwnerLayout.Theme);
            NewCalendar.Left = NewLeft;
            NewCalendar.Top = NewTop;
            NewCalendar.Width = NewWidth;
            NewCalendar.Height = NewHeight;
            // Month is set before the calendar is added, so the page receives the frame with its
            // month already chosen.
            NewCalendar.Month = Month;
            Page.AddCalendar(NewCalendar);
        }
        /// <summary>
        /// A title differs from AddText only in Title being true. Both go through Page.AddText, so
        /// titles are held as text frames.
        /// </summary>
        private static void AddTitle(LayoutPage Page, int NewLeft, int NewTop, int NewWidth, int NewHeight)
        {
            // Called only by the four "& Title" single-page presets. No double-spread preset adds
            // a title.
            LayoutText NewText = new LayoutText(Page.OwnerLayout.Theme);
            NewText.Left = NewLeft;
            NewText.Top = NewTop;
            NewText.Width = NewWidth;
            NewText.Height = NewHeight;
            NewText.Title = true;
            Page.AddText(NewText);
        }
        /// <summary>
        /// Used by every preset whose name ends in "Text". Each one adds one strip per page or per
        /// half, and every strip is 10 high.
        /// </summary>
        private static void AddText(LayoutPage Page, int NewLeft, int NewTop, int NewWidth, int NewHeight)
        {
            LayoutText NewText = new LayoutText(Page.OwnerLayout.Theme);
            NewText.Left = NewLeft;
            NewText.Top = NewTop;
            NewText.Width = NewWidth;
            NewText.Height = NewHeight;
            // Title is set to false explicitly, so a text frame's kind does not rest on the
            // default value of that property.
            NewText.Title = false;
            Page.AddText(NewText);
        }
    }
}

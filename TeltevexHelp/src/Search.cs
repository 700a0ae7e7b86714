/*
 * A search box control. The text box and the Search button (or Enter) call StartSearch, which on
 * the first search reads a word index from an XML file, then lists below the box the pages that
 * contain every typed word, ranked by their total word count. The index fills Pages, which maps
 * page ids to URLs, and SearchWords, which maps each word to two parallel arrays of page ids and
 * per-page counts. OnPaint draws the results, the selected row or an error message; the control
 * grows 20 pixels per result, a click selects a row and a double click raises SelectPage with that
 * page's URL.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;
using System.Collections;

namespace Teltevex.Help
{
    class Search : Control
    {
        public event SimpleEventHandler SelectPage = null;
        private TextPlus TB = new TextPlus();
        private Button SearchButton = new Button();
        /// <summary>
        /// The index file is read once, on the first search that has words in it.
        /// </summary>
        private bool Loaded = false;
        private string MyUrl = null;
        /// <summary>
        /// When set, OnPaint shows this message instead of the result list.
        /// </summary>
        private string MyError = null;
        private XmlDocument Doc = null;
        Hashtable Pages = new Hashtable();
        Hashtable SearchWords = new Hashtable();
        /// <summary>
        /// Each entry is an int pair: page id and total count of the searched words on that page.
        /// </summary>
        ArrayList Result = new ArrayList();
        /// <summary>
        /// Index into Result of the highlighted row; -1 means none.
        /// </summary>
        private int Selected = -1;

        public Search(string NewUrl)
        {
            MyUrl = NewUrl;
            // 60 pixels tall holds only the text box and button; StartSearch makes it taller for
            // results.
            Size = new System.Drawing.Size(255, 60);
            TB.Bounds = new Rectangle(10,10,175,24);
            TB.KeyPress += new KeyPressEventHandler(TB_KeyPress);

            SearchButton.Text = "Search";
            SearchButton.Bounds = new Rectangle(195, 9, 50, 24);
            SearchButton.Click += new EventHandler(SearchButton_Click);

            Controls.Add(TB);
            Controls.Add(SearchButton);
        }

        void TB_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter arrives as a carriage return.
            if (e.KeyChar == '\r')
            {
                StartSearch(TB.Text);
            }
        }
        void SearchButton_Click(object sender, EventArgs e)
        {
            StartSearch(TB.Text);
        }
        private void StartSearch(string Words)
        {
            // Old results and the selection are cleared and the height reset even when the new
            // query is empty.
            Result.Clear();
            Selected = -1;
            Height = 60;
            // Hashtable keys compare exactly, so only index words stored in lower case can ever
            // match.
            Words = Words.Trim().ToLower();
            if (string.IsNullOrEmpty(Words) == false)
	        {
                if (Loaded == false)
                {
                    Load();
                }
                // Punctuation and whitespace split the query, and empty pieces are dropped.
                string[] List = Words.Split(new char[] { ' ', '\t', '\"', ',', '.', ';',':' }, StringSplitOptions.RemoveEmptyEntries);
                ArrayList WordList = new ArrayList();
                MyError = null;
                Hashtable Overall = new Hashtable();
                int[] PageInfo;
                int[][] Found;
                for (int Loop = 0; Loop < List.Length; Loop++)
                {
                    // A word missing from the index stops the search with an error message and no
                    // results.
                    if (SearchWords.ContainsKey(List[Loop]))
                    {
                        Found = (int[][])SearchWords[List[Loop]];
                        WordList.Add(Found);
                        // The first word seeds Overall with each of its pages as [number of words
                        // matched, summed count].
                        if (Loop == 0)
                        {
                            for (int Loop2 = 0; Loop2 < Found[0].Length; Loop2++)
                            {
                                Overall.Add(Found[0][Loop2], new int[2] { 1, Found[1][Loop2] });
                            }
                        }
                        else
                        {
                            // Later words only update pages that are already present, so only
                            // pages containing the first word are tracked.
                            for (int Loop2 = 0; Loop2 < Found[0].Length; Loop2++)
                            {
                                if (Overall.ContainsKey(Found[0][Loop2]))
                                {
                                    PageInfo = (int[])Overall[Found[0][Loop2]];
                                    PageInfo[0]++;
                                    PageInfo[1] += Found[1][Loop2];
                                    Overall[Found[0][Loop2]] = PageInfo;
                                }
                            }
                        }
                    }
                    else
                    {
                        MyError = "'" + List[Loop] + "' could not be found.";
                        Invalidate();
                        return;
                    }
                }
                IDictionaryEnumerator Enumerator = Overall.GetEnumerator();
                Result.Clear();
                while (Enumerator.MoveNext())
                {
                    PageInfo = (int[])Enumerator.Value;
                    // Keeps pages matched by every word. Example: for "a b", with a on pages 1 and
                    // 2 (counts 3 and 1) and b on pages 2 and 3 (counts 4 and 5), only page 2
                    // remains, scoring 1+4=5.
                    if (PageInfo[0] == List.Length)
                    {
                        Result.Add(new int[2] { (int)Enumerator.Key,PageInfo[1] });
                    }
                }
                if (Result.Count == 0)
                {
                    MyError = "No pages found.";
                    Invalidate();
                }
                else
                {
                    // Bubble sort by score, highest first; it repeats until a full pass makes no
                    // swap.
                    bool Repeat=false;
                    do
                    {
                        Repeat = false;
                        for (int Loop = 0; Loop < Result.Count - 1; Loop++)
                        {
                            if (((int[])Result[Loop])[1] < ((int[])Result[Loop + 1])[1])
                            {
                                object Temp = Result[Loop];
                                Result[Loop] = Result[Loop + 1];
                                Result[Loop + 1] = Temp;
                                Repeat = true;
                            }
                        }
                    } while (Repeat);
                    // Example: 3 results give 50+3*20=110 pixels, so every row is visible.
                    Height = 50+(Result.Count*20);
                    Invalidate();
                }
            }
        }

        private void Load()
        {
            Doc=new XmlDocument();
            Doc.XmlResolver=null;
            Doc.LoadXml(Tools.Load(MyUrl));

            // Page elements give a numeric id and a URL; the ids must be unique, since
            // Hashtable.Add throws on a repeated key.
            XmlNodeList XmlPages = Doc.GetElementsByTagName("page");
            for (int Loop=0;Loop<XmlPages.Count;Loop++)
            {
                Pages.Add(Convert.ToInt32(XmlPages[Loop].Attributes["id"].Value), XmlPages[Loop].Attributes["url"].Value);
            }

            XmlNodeList Searches = Doc.GetElementsByTagName("word");
            int[][] Found=null;
            for (int Loop = 0; Loop < Searches.Count; Loop++)
            {
                Found = new int[2][];
                // The pages and counts attributes are comma-separated lists read side by side, so
                // each count belongs to the page at the same position.
                string[] Values = Searches[Loop].Attributes["pages"].Value.Split(new char[] { ',' });
                string[] Counts = Searches[Loop].Attributes["counts"].Value.Split(new char[] { ',' });
                Found[0] = new int[Values.Length];
                Found[1] = new int[Values.Length];
                for (int Loop2 = 0; Loop2 < Values.Length; Loop2++)
                {
                    Found[0][Loop2] =Convert.ToInt32(Values[Loop2]);
                    Found[1][Loop2] =Convert.ToInt32(Counts[Loop2]);
                }
                // Each word value must be unique, since Hashtable.Add throws on a repeated key.
                SearchWords.Add(Searches[Loop].Attributes["value"].Value, Found);
            }
            Loaded = true;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // Passes focus on to the text box so typing goes straight into it.
            TB.Focus();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Rows are 20 pixels high from y=50; example: y=95 gives (95-50)/20=2, the third row.
            int Ofs = (e.Y - 50) / 20;
            // Checked separately because integer division truncates toward zero: y=40 would give
            // (40-50)/20=0 and select the first row.
            if (e.Y < 50)
            {
                Selected = -1;
            }
            else
            {
                if (Ofs >= Result.Count)
                {
                    Selected = -1;
                }
                else
                {
                    Selected = Ofs;
                }
            }
            Invalidate();
        }
        protected override void OnDoubleClick(EventArgs e)
        {
            if (Selected >= 0)
            {
                if (SelectPage != null)
                {
                    // Passes the URL stored for the selected page's id.
                    SelectPage(Pages[((int[])Result[Selected])[0]]);
                }
            }
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (string.IsNullOrEmpty(MyError)==false)
            {
                e.Graphics.DrawImageUnscaled(Icons.Get(Tico.Stop),10,38);
                e.Graphics.DrawString(MyError, StandardFonts.BoldFont, Brushes.Red, 30, 40);
            }
            else
            {
                string Text;
                
                for (int Loop=0;Loop<Result.Count;Loop++)
                {
                    // The URL is shown with ".xml" removed and underscores turned into spaces, so
                    // "Getting_Started.xml" reads "Getting Started".
                    Text = (string)Pages[((int[])Result[Loop])[0]];
                    Text = Text.Replace(".xml", "");
                    Text = Text.Replace("_", " ");
                    if (Selected == Loop)
                    {
                        // The highlight uses the same 20 pixel row spacing as OnMouseDown, so the
                        // clicked row is the one drawn.
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, new Rectangle(10, 50 + (Loop * 20), Width - 20, 18));
                        e.Graphics.DrawString((Loop+1) +". "+Text, StandardFonts.TextFont, SystemBrushes.HighlightText, 10, 50 + (Loop * 20));
                    }
                    else
                    {
                        e.Graphics.DrawString( (Loop + 1) + ". " + Text, StandardFonts.TextFont, SystemBrushes.WindowText, 10, 50 + (Loop * 20));
                    }
                }
            }
        }
    }
}

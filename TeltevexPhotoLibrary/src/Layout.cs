/*
 * Holds the ordered pages of an album or calendar, built either from a page count, size and fold
 * or from an XML layout node, and written back as XML by ToXml. From scratch, an unfolded layout
 * gets one page per number, while a folded one gets a single first page, a run of double pages
 * that each take two numbers, and a single last page. Some exact size, page and fold combinations
 * then get preset page designs through GetPage. ClearItems, AutoFill and AutoStyle walk the listed
 * pages' photos and texts.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections;
using System.Drawing;

namespace Teltevex.Photo.Library
{
	/// <summary>
	/// Layout: the pages of an album or calendar
	/// </summary>
	public class Layout
	{
		public int Pages = 0;
		public double Width = 0;
		public double Height = 0;
		public AlbumFolds Fold = AlbumFolds.None;
		/// <summary>
		/// Holds LayoutPage objects in page order; every loop below casts its entries to
		/// LayoutPage.
		/// </summary>
		private ArrayList MyPages = new ArrayList();
		/// <summary>
		/// Set true once a page reporting HasFull is added; nothing here sets it back to false.
		/// </summary>
		private bool MyHasFull = false;
		
		private Theme Owner = null;

		public bool Include = true;

		/// <summary>
		/// Constructor from scratch - set up defaults when starting a new album
		/// </summary>
		/// <param name="NewOwner">Owner</param>
		/// <param name="NewPages">Number of pages</param>
		/// <param name="NewWidth">Width (double) (inches)</param>
		/// <param name="NewHeight">Height (double) (inche)</param>
		/// <param name="NewFold">Album fold</param>
		public Layout(Theme NewOwner, int NewPages,
			double NewWidth, double NewHeight,
			AlbumFolds NewFold)
		{
			Owner = NewOwner;
			Pages = NewPages;
			Width = NewWidth;
			Height = NewHeight;
			Fold = NewFold;
			LayoutPage P = null;

			// Numbers start at 1; in the folded branch a double page uses its number and the next.
			int PageNumber = 1;
			if (NewFold == AlbumFolds.None)
			{
				for (int i = 0; (i<Pages); i++)
				{
					P = new LayoutPage(
						this, 
						PageNumber); 
					if (P.HasFull)
					{
						MyHasFull = true;
					}
					MyPages.Add(P);
					PageNumber++;
				}
			}
			else
			{
				P = new LayoutPage(this, PageNumber);
				MyPages.Add(P);
				PageNumber++;

				// Example: Pages 40 gives (40-2)/2 = 19 double pages numbered 2, 4 … 38, then the
				// last page 40, so 21 entries in all.
				for (int i = 0; (i<((Pages-2)/2)); i++)
				{
					P = new LayoutPage(this, PageNumber);
					P.Double = true;
					MyPages.Add(P);
					// Skip the right-hand number that the double page already covers.
					PageNumber+=2;
				}

				P = new LayoutPage(this, PageNumber);
				MyPages.Add(P);
				PageNumber++;
			}

			// Set page defaults from presets

			if ((Fold == AlbumFolds.Horizontal) && (Pages == 40)
				&& (((Width == 30) && (Height == 30))
				|| ((Width == 29.7) && (Height == 21))
				|| ((Width == 21) && (Height == 29.7))))
			{
				// Folded 40 page album layout
				PresetPages.Create(
					GetPage(1),
					"1 80% Photo & Title");
				PresetPages.Create(
					GetPage(2),
					"Index, 2x2 Photos");
				// i runs 4, 10 … 34, so the three designs cycle over the double pages 4 to 38;
				// page 2 was set just above.
				for (int i = 4; (i<39); i+=6)
				{
					PresetPages.Create(
						GetPage(i),
						"3x3, 1 Photos");
					PresetPages.Create(
						GetPage(i+2),
						"1, 3x3 Photos");
					PresetPages.Create(
						GetPage(i+4),
						"2x2, 2x2 Photos");
				}
				PresetPages.Create(
					GetPage(40),
					"1 40% Photo");
			}

			if ((Fold == AlbumFolds.None)
				&& (Width == 20) && (Height == 15) && (Pages == 40))
			{
				// Standard 40 page album layout
				PresetPages.Create(
					GetPage(1),
					"1 80% Photo & Title");
				// i runs 2 to 38, so pages 2 to 39 alternate between the two designs before page
				// 40 is set.
				for (int i = 2; (i<40); i+=2)
				{
					PresetPages.Create(
						GetPage(i),
						"2x2 Photos");
					PresetPages.Create(
						GetPage(i+1),
						"3x3 Photos");
				}
				PresetPages.Create(
					GetPage(40),
					"1 80% Photo");
			}

			if ((Fold == AlbumFolds.None)
				&& (Width == 22) && (Height == 31) && (Pages == 13))
			{
				// Calendar
				PresetPages.Create(
					GetPage(1),
					"1 100% Photo & Title");
				// Months 1 to 12 go on pages 2 to 13, after the title page.
				for (int i = 0; (i<12); i++)
				{
					PresetPages.CreateCalendar(
						GetPage(i+2),
						i+1,
						"Split");
				}
			}

			if ((Fold == AlbumFolds.Vertical)
				&& (Width == 29.7) && (Height == 21) && (Pages == 26))
			{
				// Folded calendar
				PresetPages.Create(
					GetPage(1),
					"1 100% Photo & Title");
				// Month i+1 goes on the double page starting at 2+i*2, so 2, 4 … 24; page 26 is
				// the last single page.
				for (int i = 0; (i<12); i++)
				{
					PresetPages.CreateCalendar(
						GetPage(2+i*2),
						i+1,
						"Double");
				}
				PresetPages.Create(
					GetPage(26),
					"1 40% Photo");
			}
		}
		
		/// <summary>
		/// The theme attribute is optional; without it a null name is passed to
		/// AlbumSettings.GetTheme.
		/// </summary>
		public Layout(XmlNode N,string RelativeFolder)
		{
			string ThemeName = null;
			
			if (N.Attributes["theme"]!=null)
			{
				ThemeName = N.Attributes["theme"].Value;
			}
			Theme NewTheme = AlbumSettings.GetTheme(ThemeName);
			
			Load(NewTheme,N,RelativeFolder);
		}
		
		public Layout(Theme NewOwner, XmlNode N)
		{
			Load(NewOwner, N, null);
		}
		
		/// <summary>
		/// Missing attributes keep the current field values; an unrecognised fold value is
		/// swallowed and leaves Fold as it was. Pages are appended to MyPages without clearing it
		/// first.
		/// </summary>
		public void Load(Theme NewOwner, XmlNode N,string RelativeFolder)
		{
			Owner = NewOwner;
			
			if (N.Attributes["include"]!=null)
				Include = Convert.ToBoolean(N.Attributes["include"].Value);
				
			if (N.Attributes["width"]!=null)
				Width=Teltevex.Client.Tools.ToDouble(N.Attributes["width"].Value);
			if (N.Attributes["height"]!=null)
				Height=Teltevex.Client.Tools.ToDouble(N.Attributes["height"].Value);
			if (N.Attributes["pages"]!=null)
				Pages=Teltevex.Client.Tools.ToInt(N.Attributes["pages"].Value);
			
			if (N.Attributes["fold"]!=null)
			{
				try
				{
					Fold = (AlbumFolds)Enum.Parse(
						typeof(AlbumFolds),
						N.Attributes["fold"].Value,
						true);
				}
				catch
				{}
			}
			
			
			// Only child elements named page, in any letter case, become pages; other children are
			// skipped.
			N = N.FirstChild;
			int PageNumber = 1;
			while (N!=null)

			{
				switch (N.Name.ToLower())
				{
						case "page":
						{
							LayoutPage P = new LayoutPage(Owner, this, N,PageNumber,RelativeFolder);
							if (P.HasFull)
							{
								MyHasFull = true;
							}
							
							MyPages.Add(P);
							PageNumber++;
							if (P.Double)
							{
								// Because this is a double page, this counts for 2
								PageNumber++;
							}
							break;
						}

					default:
						break;
				}
				N = N.NextSibling;
			}
		}

		public Layout()
		{
			
		}
		
		public bool HasFull
		{
			get
			{
				return MyHasFull;
			}
		}

		/// <summary>
		/// The album owner
		/// </summary>
		public Theme Theme
		{
			get
			{
				return Owner;
			}
		}

		public string ThemeName
		{
			get
			{
				// Needs an owner; the parameterless constructor leaves Owner null.
				return Owner.Name;
			}
		}

		/// <summary>
		/// Dispose of the object
		/// </summary>
		public void Dispose()
		{
			// Each page is disposed before the list is emptied.
			for (int i = 0; (i<MyPages.Count); i++)
			{
				((LayoutPage)MyPages[i]).Dispose();
			}
			MyPages.Clear();
		}

		/// <summary>
		/// Serialize as XML
		/// </summary>
		/// <returns>Serialized XML string</returns>
		public string ToXml(string Dir,string NewCover, bool IncludeEdit)
		{
			StringBuilder S = new StringBuilder();
			S.Append("	<layout");

			if (IncludeEdit)
			{
				S.Append(" theme=\""+Teltevex.Client.Tools.XmlEncode(ThemeName)+"\"");
				S.Append(" cover=\""+Teltevex.Client.Tools.XmlEncode(NewCover)+"\"");
			}
			if (!Include)
			{
				S.Append(" include=\"false\"");
			}

			if (Width>0)
			{
				S.Append(" width=\""+Teltevex.Client.Tools.DoubleToString(Width)+"\"");
			}
			if (Height>0)
			{
				S.Append(" height=\""+Teltevex.Client.Tools.DoubleToString(Height)+"\"");
			}
			if (Pages>0)
			{
				S.Append(" pages=\""+Pages+"\"");
			}
			if (Fold != AlbumFolds.None)
			{
				S.Append(" fold=\""+Fold.ToString()+"\"");
			}
			S.Append(" >\r\n");

			for (int i = 0; (i<MyPages.Count); i++)
			{
				S.Append(((LayoutPage)MyPages[i]).ToXml(Dir, IncludeEdit));
			}

			S.Append("	</layout>\r\n");
			
			
			return S.ToString();
		}

		/// <summary>
		/// The count of pages in the list
		/// </summary>
		public int PageCount
		{
			get
			{
				return MyPages.Count;
			}
		}

		/// <summary>
		/// Returns the page with the specified index
		/// </summary>
		/// <param name="Index">The index of the page to lookup</param>
		/// <returns></returns>
		public LayoutPage GetPage(int Index)
		{
			LayoutPage M = null;
			
			for (int i=0; (i<MyPages.Count); i++)
			{
				M = (LayoutPage)MyPages[i];
				// A double page answers to its own number and the next one, so a double page 4 is
				// returned for 4 and 5.
				if (
					(M.PageNumber == Index)
					||
					((M.Double) && (M.PageNumber+1 == Index)))
					{
					return M;
				}
			}

			// A page not found is made fresh and not added to MyPages; under a fold it is marked
			// double.
			M = new LayoutPage(this, Index);
			if (Fold != AlbumFolds.None)
			{
				M.Double = true;
			}
			return M;
		}

		/// <summary>
		/// Right is set true only when Index is the second number of a double page.
		/// </summary>
		public LayoutPage GetPage(int Index, out bool Right)
		{
			Right = false;
			LayoutPage M = null;
			
			for (int i=0; (i<MyPages.Count); i++)
			{
				M = (LayoutPage)MyPages[i];
				if (M.PageNumber == Index)
				{
					return M;
				}
				else
				{
					if ((M.Double) && (M.PageNumber+1 == Index))
					{
						Right = true;
						return M;
					}
				}
			}

			M = new LayoutPage(this, Index);
			if (Fold != AlbumFolds.None)
			{
				M.Double = true;
			}
			return M;
		}
		
		/// <summary>
		/// Puts every listed page back to its default backgrounds, clears its temporary state, and
		/// empties and restores its photos and texts.
		/// </summary>
		public void ClearItems()
		{
			LayoutPage L;
			for (int i = 0; (i<MyPages.Count); i++)
			{
				L = (LayoutPage)MyPages[i];

				L.LeftBackColor = L.DefaultLeftBackColor;
				L.RightBackColor = L.DefaultRightBackColor;
				L.LeftBackImage = L.DefaultLeftBackImage;
				L.RightBackImage = L.DefaultRightBackImage;
				L.LeftBackImageLocation = L.DefaultLeftBackImageLocation;
				L.RightBackImageLocation = L.DefaultRightBackImageLocation;
				
				L.ClearTemp();
				for (int j = 0; (j<L.PhotoCount); j++)
				{
					L.GetPhoto(j).Image = null;
					L.GetPhoto(j).ToOriginal();
				}
				for (int j = 0; (j<L.TextCount); j++)
				{
					L.GetText(j).Text = null;
					L.GetText(j).ToOriginal();
				}
			}
		}

		public void AutoFill()
		{
			LayoutPage L;
			float ImgIdx = 0;
			int PhotoCount = 0;
			for (int i = 0; (i<MyPages.Count); i++)
			{
				L = (LayoutPage)MyPages[i];
				PhotoCount = PhotoCount + L.PhotoCount;
			}
			// The step spreads the images over all photo slots. Example: 100 images and 40 slots
			// give 2.5, so indexes 0, 2, 5, 7 … are used. With fewer images than slots the step is
			// held at 1.
			float ImgInc = ((float)(Images.Count) / (float)PhotoCount);
			if (ImgInc<1)
			{
				ImgInc = 1;
			}
			for (int i = 0; (i<MyPages.Count); i++)
			{
				L = (LayoutPage)MyPages[i];
				for (int j = 0; (j<L.PhotoCount); j++)
				{
					// Only visible, empty slots take an image; filled slots keep theirs and do not
					// advance the index.
					if ((L.GetPhoto(j).Visible)
						&&
						(L.GetPhoto(j).Image==null))
					{
						L.GetPhoto(j).Image=Images.Get((int)ImgIdx);
						ImgIdx += ImgInc;
						// Stop once the next index would run past the last image.
						if (ImgIdx>=(Images.Count))
						{
							return;
						}
					}
				}
			}
		}

		public void AutoStyle(PhotoStyles NewStyle)
		{
			LayoutPage L;
			for (int i = 0; (i<MyPages.Count); i++)
			{
				L = (LayoutPage)MyPages[i];
				for (int j = 0; (j<L.PhotoCount); j++)
				{
					// Every photo gets the style, visible or not.
					L.GetPhoto(j).Style = NewStyle;
				}
			}
		}
	}
}

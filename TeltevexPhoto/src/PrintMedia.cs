using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.TouchGUI;
using Teltevex.Client.User;
using Teltevex.Photo.Library;
using PrinterSettings = Teltevex.Photo.Library.PrinterSettings;

namespace Teltevex.Photo
{
	/// <summary>
	/// Works through every size of the order by its type: prints the photos on the size's
	/// printer, copies them into a folder for the order, or writes them as a PDF there; then
	/// prints the receipt and the new order. Shows the progress and raises OnComplete at the end.
	/// </summary>
	public class PrintMedia : RenderContainer
	{
		public event SimpleEventHandler OnComplete;

		private HelpText MyHelp = new HelpText();
		private Progress MyProgress = new Progress();
		private DateTime MyOrderDate = DateTime.Now;
		private int MyDone;
		private int MyTotal;

		// the pages still to print, the print of the page in hand and the lines of a receipt
		private List<PhotoImage> MyPages;
		private PrintSize MyPageSize;
		private PhotoImage MyPagePhoto;
		private Bitmap MyPageBitmap;
		private string[] MyLines;

		public PrintMedia()
		{
			Text = Language.Get("PrintingTitle");
			MyHelp.Text = Language.Get("PrintingHelp");
			AddRenderControl(MyHelp);
			AddRenderControl(MyProgress);
		}

		protected override void OnResize(EventArgs e)
		{
			int M = Style.DefaultMargin;
			int B = Style.DefaultBarHeight;
			int W = (int)(Width * 0.6);
			int H = B * 4 + M * 5 + Style.ShadowWidth;
			InnerBounds = new Rectangle((Width - W) / 2, (Height - H) / 2, W, H);
			MyHelp.Bounds = new Rectangle(InnerBounds.Left + M, InnerBounds.Top + M * 2 + B, W - M * 2 - Style.ShadowWidth, B * 2);
			MyProgress.Bounds = new Rectangle(InnerBounds.Left + M, MyHelp.Bounds.Bottom + M, W - M * 2 - Style.ShadowWidth, B);
			base.OnResize(e);
		}

		/// <summary>
		/// The order is named by the time it was agreed.
		/// </summary>
		public void SetOrderDate()
		{
			MyOrderDate = DateTime.Now;
		}

		private string OrderNumber
		{
			get { return MyOrderDate.ToString("yyyyMMddHHmmss"); }
		}

		/// <summary>
		/// Options are the answers to PrinterSettings.GetOption(0...). The album parts of an order
		/// are null for a photo order and not used by it.
		/// </summary>
		public void Start(string[] Options, string UserName, string UserPhone, object AlbumFile, object AlbumPDF, object AlbumCover, object AlbumEvent, bool AlbumOrder)
		{
			MyDone = 0;
			MyTotal = 1;
			for (int s = 0; s < PrinterSettings.SizeCount; s++)
				MyTotal += GetPhotos(PrinterSettings.GetSize(s)).Count;
			Step(0);

			string Folder = PrinterSettings.Folder + Clean(OrderNumber + " " + UserName).Trim() + "\\";
			for (int s = 0; s < PrinterSettings.SizeCount; s++)
			{
				PrintSize PS = PrinterSettings.GetSize(s);
				List<PhotoImage> Photos = GetPhotos(PS);
				if (Photos.Count == 0)
					continue;
				try
				{
					switch (PS.Type)
					{
						case IPrintSizeType.SendDirectlyToPrinter:
							PrintPhotos(PS, Photos);
							break;
						case IPrintSizeType.SaveToFolderAndCollectLater:
							SavePhotos(PS, Photos, Folder + GetName(PS, Options) + "\\");
							break;
						case IPrintSizeType.SaveAsPdfAndCollectLater:
							SavePdf(PS, Photos, Folder + GetName(PS, Options) + ".pdf");
							break;
					}
				}
				catch (Exception E)
				{
					Errors.AddError("Print Media", E.Message, false);
				}
			}

			string[] Lines = GetOrder(Options, UserName, UserPhone).ToArray();
			Print(PrinterSettings.ReceiptPrinter, Lines);
			Print(PrinterSettings.NewOrderPrinter, Lines);
			Step(1);

			if (OnComplete != null)
				OnComplete(this);
		}

		/// <summary>
		/// Prints the receipt of a direct print with the PIN that lets it print, and returns the
		/// PIN, which is calculated from the order's time.
		/// </summary>
		public string PinReceipt(string[] Options, string UserName, string UserPhone, bool AlbumOrder)
		{
			string Pin = (MyOrderDate.Ticks / TimeSpan.TicksPerSecond % 9000 + 1000).ToString();
			List<string> Lines = GetOrder(Options, UserName, UserPhone);
			Lines.Add(Language.Get("ReceiptPin", Pin));
			Print(PrinterSettings.ReceiptPrinter, Lines.ToArray());
			return Pin;
		}

		private void Step(int Count)
		{
			MyDone += Count;
			MyProgress.Percent = MyDone * 100 / MyTotal;
			MyProgress.Text = MyProgress.Percent + "%";
			Update();
		}

		// the photos with copies of this size, in the order they were loaded
		internal static List<PhotoImage> GetPhotos(PrintSize PS)
		{
			List<PhotoImage> Photos = new List<PhotoImage>();
			for (int i = 0; i < Images.Count; i++)
			{
				if (PS.GetCopies(Images.Get(i)) > 0)
					Photos.Add(Images.Get(i));
			}
			return Photos;
		}

		// the option chosen for the size: its answer among the sub options, or its only option
		private static string GetOption(PrintSize PS, string[] Options)
		{
			for (int i = 0; Options != null && i < Options.Length; i++)
			{
				if (PrinterSettings.GetOption(i) == PS)
					return Options[i];
			}
			return PS.Options.Length == 1 ? PS.Options[0] : null;
		}

		// the size, time and option as a file name, e.g. "4 x 6, 1 Hour, gloss"
		private static string GetName(PrintSize PS, string[] Options)
		{
			string Name = PS.GetName();
			if (!string.IsNullOrEmpty(PS.Time))
				Name += ", " + PS.Time;
			if (!string.IsNullOrEmpty(GetOption(PS, Options)))
				Name += ", " + GetOption(PS, Options);
			return Clean(Name);
		}

		private static string Clean(string Name)
		{
			foreach (char C in Path.GetInvalidFileNameChars())
				Name = Name.Replace(C, '_');
			return Name.Replace('\\', '_');
		}

		// the edited file where there is one
		internal static string GetFile(PhotoImage PI)
		{
			string Edit = PrinterSettings.GetEditFile(PI.Filename);
			return File.Exists(Edit) ? Edit : PI.Filename;
		}

		/// <summary>
		/// The photo cut to the shape of the size, turned the way of the photo, or fitted inside
		/// it on the size's letterbox colour when AllowLetterBox. A size without a shape takes
		/// the photo as it is.
		/// </summary>
		private static Bitmap GetPrint(PhotoImage PI, PrintSize PS)
		{
			Bitmap Photo = new Bitmap(GetFile(PI).Replace('\\', '/'));
			if (PS.Width <= 0 || PS.Height <= 0)
				return Photo;
			double Ratio = PS.Width / PS.Height;
			if ((Photo.Width > Photo.Height) != (PS.Width > PS.Height))
				Ratio = 1 / Ratio;
			int W = Photo.Width;
			int H = Photo.Height;
			if ((W > H * Ratio) == PS.AllowLetterBox)
				H = (int)Math.Round(W / Ratio);
			else
				W = (int)Math.Round(H * Ratio);
			Bitmap Print = new Bitmap(W, H);
			using (Graphics G = Graphics.FromImage(Print))
			{
				G.Clear(PS.LetterBoxColor);
				G.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				G.DrawImage(Photo, new Rectangle((W - Photo.Width) / 2, (H - Photo.Height) / 2, Photo.Width, Photo.Height));
			}
			Photo.Dispose();
			return Print;
		}

		private void PrintPhotos(PrintSize PS, List<PhotoImage> Photos)
		{
			MyPages = new List<PhotoImage>();
			foreach (PhotoImage PI in Photos)
			{
				for (int c = 0; c < PS.GetCopies(PI); c++)
					MyPages.Add(PI);
			}
			MyPageSize = PS;
			PrintDocument PD = new PrintDocument();
			PD.PrintController = new StandardPrintController();
			PD.DocumentName = PS.GetName() + " " + OrderNumber;
			if (!string.IsNullOrEmpty(PS.PrinterName))
				PD.PrinterSettings.PrinterName = PS.PrinterName;
			foreach (PaperSource Source in PD.PrinterSettings.PaperSources)
			{
				if (Source.SourceName == PS.PaperSource)
					PD.DefaultPageSettings.PaperSource = Source;
			}
			if (PS.Width > 0 && PS.Height > 0)
				PD.DefaultPageSettings.PaperSize = new PaperSize(PS.GetName(), (int)(PS.Width * 100), (int)(PS.Height * 100));
			PD.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
			PD.PrintPage += new PrintPageEventHandler(PhotoPage);
			try
			{
				PD.Print();
			}
			finally
			{
				PD.Dispose();
				if (MyPageBitmap != null)
					MyPageBitmap.Dispose();
				MyPageBitmap = null;
				MyPagePhoto = null;
			}
		}

		private void PhotoPage(object Sender, PrintPageEventArgs e)
		{
			PhotoImage PI = MyPages[0];
			MyPages.RemoveAt(0);
			if (PI != MyPagePhoto)
			{
				if (MyPageBitmap != null)
					MyPageBitmap.Dispose();
				MyPageBitmap = GetPrint(PI, MyPageSize);
				MyPagePhoto = PI;
				// the print turned to the paper
				if ((MyPageBitmap.Width > MyPageBitmap.Height) != (e.PageBounds.Width > e.PageBounds.Height))
					MyPageBitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
			}
			if (MyPageSize.Width > 0 && MyPageSize.Height > 0)
				e.Graphics.DrawImage(MyPageBitmap, e.PageBounds);
			else
				Art.DrawImageInMiddle(e.Graphics, MyPageBitmap, e.PageBounds, 0);
			if (MyPages.Count == 0 || MyPages[0] != PI)
				Step(1);
			e.HasMorePages = MyPages.Count > 0;
		}

		// each photo once, or each copy when SaveCopies, numbered in the order
		private void SavePhotos(PrintSize PS, List<PhotoImage> Photos, string Folder)
		{
			Directory.CreateDirectory(Folder);
			for (int i = 0; i < Photos.Count; i++)
			{
				string Source = GetFile(Photos[i]);
				int Copies = PrinterSettings.SaveCopies ? PS.GetCopies(Photos[i]) : 1;
				for (int c = 1; c <= Copies; c++)
					File.Copy(Source, Folder + GetSavedName(i, Photos[i], c), true);
				Step(1);
			}
		}

		private static string GetSavedName(int Index, PhotoImage PI, int Copy)
		{
			return (Index + 1).ToString("000") + (PrinterSettings.SaveCopies ? "-" + Copy : "") + " " + Path.GetFileNameWithoutExtension(PI.GetFileOnly()) + Path.GetExtension(GetFile(PI));
		}

		// a page of the size for each copy
		private void SavePdf(PrintSize PS, List<PhotoImage> Photos, string FileName)
		{
			PdfDocument Doc = new PdfDocument();
			Doc.Info.Title = PS.GetName() + " " + OrderNumber;
			foreach (PhotoImage PI in Photos)
			{
				Bitmap B = GetPrint(PI, PS);
				MemoryStream Data = new MemoryStream();
				B.Save(Data, ImageFormat.Jpeg);
				Data.Position = 0;
				XImage Picture = XImage.FromStream(Data);
				bool Wide = B.Width > B.Height;
				B.Dispose();
				for (int c = 0; c < PS.GetCopies(PI); c++)
				{
					PdfPage Page = Doc.AddPage();
					if (PS.Width > 0 && PS.Height > 0)
					{
						Page.Width = XUnit.FromInch(Wide ? Math.Max(PS.Width, PS.Height) : Math.Min(PS.Width, PS.Height));
						Page.Height = XUnit.FromInch(Wide ? Math.Min(PS.Width, PS.Height) : Math.Max(PS.Width, PS.Height));
					}
					else
					{
						Page.Width = XUnit.FromPoint(Picture.PointWidth);
						Page.Height = XUnit.FromPoint(Picture.PointHeight);
					}
					using (XGraphics G = XGraphics.FromPdfPage(Page))
						G.DrawImage(Picture, 0, 0, Page.Width.Point, Page.Height.Point);
				}
				Step(1);
			}
			FileName = FileName.Replace('\\', Path.DirectorySeparatorChar);
			Directory.CreateDirectory(Path.GetDirectoryName(FileName));
			Doc.Save(FileName);
		}

		// the lines of a receipt or a new order
		private List<string> GetOrder(string[] Options, string UserName, string UserPhone)
		{
			List<string> Lines = new List<string>();
			Lines.Add(Language.Get("ReceiptTitle"));
			Lines.Add(Language.Get("ReceiptOrder", OrderNumber));
			Lines.Add(MyOrderDate.ToString("g"));
			if (!string.IsNullOrEmpty(UserName))
				Lines.Add(Language.Get("ReceiptName", UserName));
			if (!string.IsNullOrEmpty(UserPhone))
				Lines.Add(Language.Get("ReceiptPhone", UserPhone));
			int Total = PrinterSettings.GetTotalCopies();
			for (int s = 0; s < PrinterSettings.SizeCount; s++)
			{
				PrintSize PS = PrinterSettings.GetSize(s);
				if (PS.HasCopies)
					Lines.Add(GetName(PS, Options) + ": " + PS.TotalCopies() + " x " + PrinterSettings.CurrencySymbol + Tools.ToMoney(PS.FindPrice(Total)));
			}
			if (PreviewImages.Promotion)
				Lines.Add(Language.Get("PromotionApplied", PrinterSettings.PromotionPercent.ToString()));
			Lines.Add(Language.Get("Total", PrinterSettings.CurrencySymbol + Tools.ToMoney(PreviewImages.GetTotal())));
			return Lines;
		}

		// the lines on the printer, where one is set
		private void Print(string Printer, string[] Lines)
		{
			if (string.IsNullOrEmpty(Printer) || Printer.ToLower() == "none")
				return;
			MyLines = Lines;
			PrintDocument PD = new PrintDocument();
			PD.PrintController = new StandardPrintController();
			PD.DocumentName = Lines[1];
			PD.PrinterSettings.PrinterName = Printer;
			PD.DefaultPageSettings.Margins = new Margins(20, 20, 20, 20);
			PD.PrintPage += new PrintPageEventHandler(TextPage);
			try
			{
				PD.Print();
			}
			catch (Exception E)
			{
				Errors.AddError("Print Receipt", E.Message, false);
			}
			PD.Dispose();
		}

		private void TextPage(object Sender, PrintPageEventArgs e)
		{
			// Mono's printing places text in points and shapes in hundredths of an inch: draw both in points, scaled alike
			e.Graphics.PageUnit = GraphicsUnit.Point;
			e.Graphics.ScaleTransform(0.72f, 0.72f);
			using (Font F = new Font("Arial", 10))
				e.Graphics.DrawString(string.Join("\r\n", MyLines), F, Brushes.Black, e.MarginBounds);
		}
	}
}

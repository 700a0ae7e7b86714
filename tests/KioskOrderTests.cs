/*
 * Takes a kiosk order from choosing copies through preview, promotion code, sub-options, customer
 * details, agreement and PIN to the saved and printed output. The constructor clears the sizes and
 * sets up three print sizes on the PDF printer, one for each handling type, plus a large and a
 * small photo. Screens are reached through PhotoForm's own handlers or by touching their buttons
 * on the UI thread, and the results are read from the order folder and from the PDFs the printer
 * writes. PrintedAfter waits for new PDFs and orders them by job number, so files can be matched
 * to the order in which jobs were sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using PdfSharp.Pdf.IO;
using Teltevex.Client;
using Teltevex.Client.User;
using Teltevex.Photo;
using Teltevex.Photo.Library;
using Xunit;
using gui = Teltevex.Client.TouchGUI;
using static Reach;

// The kiosk's order and print (issue 8) through PhotoForm's own flow and the screens' own touches.
[Collection("ContentFolder")]
public class KioskOrderTests : KioskTest
{
	PhotoImage Big, Small;
	PrintSize Save, Pdf, Direct;

	public KioskOrderTests()
	{
		// Customer details and the agreement are off by default, so each test only meets the
		// screens it turns on.
		PrinterSettings.ClearSizes();
		PrinterSettings.RequestUserDetails = false;
		PrinterSettings.RequestAgreement = false;
		Save = Size(new PrintSize(null, 4, 6, "1 Hour", 800, 600, 0.5, "matt,gloss", null), IPrintSizeType.SaveToFolderAndCollectLater);
		Pdf = Size(new PrintSize(null, 5, 7, null, 0, 0, 1, null, null), IPrintSizeType.SaveAsPdfAndCollectLater);
		Direct = Size(new PrintSize("Instant", 6, 4, null, 0, 0, 2, null, null), IPrintSizeType.SendDirectlyToPrinter);
		// Big is 1200 × 800 and Small is 400 × 300, below the 800, 600 that the 4 x 6 size was
		// built with; Instant was built with 0, 0.
		Big = Add("big.png", 1200, 800, Color.Red);
		Small = Add("small.png", 400, 300, Color.Blue);
	}

	static PrintSize Size(PrintSize PS, IPrintSizeType Type)
	{
		// Type and printer are set before AddSize so the registered size already carries them.
		PS.Type = Type;
		PS.PrinterName = "PDF";
		PrinterSettings.AddSize(PS);
		return PS;
	}

	PhotoImage Add(string Name, int W, int H, Color C)
	{
		Images.Add(Photo(Dir + Name, W, H, C), null);
		// Returns the PhotoImage that Images made for the file, looked up by its full name.
		return Images.Get(Dir + Name);
	}

	static string[] Printed()
	{
		string Out = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "PDF");
		// No PDF folder yet means nothing has been printed.
		return Directory.Exists(Out) ? Directory.GetFiles(Out, "*.pdf") : new string[0];
	}

	// the files the PDF queue writes after Before, in job order
	static string[] PrintedAfter(string[] Before, int Count)
	{
		string[] New = null;
		// Files are ordered by the number after their last underscore, so a name ending _12.pdf
		// counts as 12 and comes before _100.pdf, which text order would not give; 30 is passed to
		// Wait along with the condition.
		Wait(() => (New = Printed().Except(Before).OrderBy(F => int.Parse(F.Substring(F.LastIndexOf('_') + 1).Replace(".pdf", ""))).ToArray()).Length >= Count, 30);
		return New;
	}

	[Fact]
	public void ChooseImagesSetsCopiesRefusesSmallPhotosAndCapsAtMaxPrints()
	{
		KioskUI.Do(() =>
		{
			Call(Form, "MyViewImages_OnPrint", Form);
			ChooseImages2 C = Get<ChooseImages2>(Form, "MyChooseImages");
			Assert.Same(C, Current);
			// OK with nothing chosen keeps the chooser on screen.
			Touch(C, "MyOk");
			Assert.Same(C, Current);

			// rows are the sizes by name: 4 x 6, 5 x 7, Instant; the big photo is chosen first
			Touch(C, (Rectangle)Call(C, "GetPlus", 0));
			Touch(C, (Rectangle)Call(C, "GetPlus", 0));
			// Two pluses and a minus on row 0 leave one copy of Big at 4 x 6.
			Touch(C, (Rectangle)Call(C, "GetMinus", 0));
			Assert.Equal(1, Save.GetCopies(Big));
			Touch(C, (Rectangle)Call(C, "GetTile", 1));
			Touch(C, (Rectangle)Call(C, "GetPlus", 0));
			// Small is then chosen, and its plus on the 4 x 6 row is refused.
			Assert.Equal(0, Save.GetCopies(Small));
			PrinterSettings.MaxPrints = 2;
			// With MaxPrints at 2 and one copy of Big already chosen, the first plus on Instant
			// brings the order to 2 and the second is refused, leaving one copy.
			Touch(C, (Rectangle)Call(C, "GetPlus", 2));
			Touch(C, (Rectangle)Call(C, "GetPlus", 2));
			Assert.Equal(1, Direct.GetCopies(Small));
			PrinterSettings.MaxPrints = 100;

			Touch(C, "MyOk");
			Assert.Same(Get<PreviewImages>(Form, "MyPreviewImages"), Current);
		});
	}

	[Fact]
	public void PreviewTotalsTheOrderAndTakesOnlyTheRightPromotionCode()
	{
		KioskUI.Do(() =>
		{
			Save.SetCopies(Big, 2);
			Direct.SetCopies(Small, 1);
			PrinterSettings.SaveJobPrice = 1;
			PrinterSettings.PromotionCode = "SAVE";
			PrinterSettings.PromotionPercent = 50;
			Call(Form, "MyChooseImages_OnComplete", Form);
			PreviewImages P = Get<PreviewImages>(Form, "MyPreviewImages");
			// Only the 4 x 6 and Instant sizes have copies, so the preview has two lines.
			Assert.Equal(2, Get<List<PrintSize>>(P, "MyLineSizes").Count);
			// The expected 4.0 equals 2 × 0.5 + 1 × 2 plus the job price of 1, using the values
			// the sizes were built with; the 50 per cent code later halves it to 2.0.
			Assert.Equal(4.0, PreviewImages.GetTotal(), 2);

			TextBox Code = Get<TextBox>(P, "MyCode");
			Code.Text = "WRONG";
			Touch(P, "MyApply");
			BadCodeControl Bad = Get<BadCodeControl>(P, "MyBadCode");
			// A wrong code puts BadCodeControl on the form itself, over the preview, and leaves
			// the total alone; Yes removes it.
			Assert.Same(Form, Bad.Parent);
			Assert.Equal(4.0, PreviewImages.GetTotal(), 2);
			Touch(Bad, Get<gui.Button>(Bad, "MyYes").Bounds);
			Assert.Null(Bad.Parent);
			// "save" is accepted for "SAVE", so codes are matched without regard to case.
			Code.Text = "save";
			Touch(P, "MyApply");
			Assert.Equal(2.0, PreviewImages.GetTotal(), 2);
		});
	}

	[Fact]
	public void SubOptionsThenNameAndPhoneBeforeTheAgreement()
	{
		KioskUI.Do(() =>
		{
			Save.SetCopies(Big, 1);
			Direct.SetCopies(Big, 1);
			PrinterSettings.RequestUserDetails = true;
			PrinterSettings.RequestAgreement = true;
			Call(Form, "MyChooseImages_OnComplete", Form);
			Touch(Get<PreviewImages>(Form, "MyPreviewImages"), "MyOk");
			gui.SelectContainer S = Get<gui.SelectContainer>(Form, "MyPrintSubOptions");
			Assert.Same(S, Current);
			// The sub-option screen is titled with the size that has sub-options, the only one of
			// the two chosen sizes built with any.
			Assert.Equal("4 x 6, 1 Hour", S.Text);
			// Choice 1 is gloss, the second entry of "matt,gloss".
			Touch(S, Get<List<gui.Button>>(S, "MyChoices")[1].Bounds);
			Assert.Equal(new[] { "gloss" }, Get<string[]>(Form, "PrintSubOptions"));

			gui.TextEntryContainer Name = Get<gui.TextEntryContainer>(Form, "MyUserName");
			Assert.Same(Name, Current);
			// An empty name is refused and the screen stays.
			Touch(Name, "MyOk");
			Assert.Same(Name, Current);
			Name.Value = "Ann";
			Touch(Name, "MyOk");
			gui.TextEntryContainer Phone = Get<gui.TextEntryContainer>(Form, "MyUserPhone");
			Assert.Same(Phone, Current);
			Phone.Value = "555";
			Touch(Phone, "MyOk");
			Assert.Same(Get<PrintPhotoAgreement>(Form, "MyPrintPhotoAgreement"), Current);
		});
	}

	[Fact]
	public void AcceptedOrderIsSavedWrittenAsPdfPrintedAndReceipted()
	{
		KioskUI.Do(() =>
		{
			Save.SetCopies(Big, 2);
			Pdf.SetCopies(Big, 2);
			Pdf.SetCopies(Small, 1);
			Direct.SetCopies(Big, 1);
			Direct.AllowLetterBox = true;
			Direct.LetterBoxColor = Color.Black;
			// the big photo's edit: a square, letterboxed on the 6 x 4
			string Edit = Photo(PrinterSettings.GetEditFile(Big.Filename).Replace('\\', '/'), 600, 600, Color.Lime);
			PrinterSettings.ReceiptPrinter = "PDF";
			PrinterSettings.NewOrderPrinter = "PDF";
			PrinterSettings.RequestAgreement = true;
			Field(Form, "PrintSubOptions").SetValue(Form, new[] { "gloss" });
			// Enters after the phone step, so the agreement comes next with the sub-option already
			// set.
			Call(Form, "MyUserPhone_OnComplete", Form);
			PrintPhotoAgreement A = Get<PrintPhotoAgreement>(Form, "MyPrintPhotoAgreement");
			Assert.Same(A, Current);
			string[] Before = Printed();
			Touch(A, "MyAccept");
			Assert.Same(Get<object>(Form, "MyAttract"), Current);

			// The order gets one folder under PrinterSettings.Folder; the file saved for 4 x 6 is
			// the edit, not the original big.png, in a folder named after the size, its text and
			// the sub-option.
			string Order = Directory.GetDirectories(PrinterSettings.Folder).Single().Replace('\\', '/') + "/";
			Assert.Equal(File.ReadAllBytes(Edit), File.ReadAllBytes(Order + "4 x 6, 1 Hour, gloss/001 big.png"));
			// Two copies of Big plus one of Small make three pages.
			Assert.Equal(3, PdfReader.Open(Order + "5 x 7.pdf", PdfDocumentOpenMode.Import).PageCount);

			// the photo on the 6 x 4 printer, then the receipt and the new order
			string[] New = PrintedAfter(Before, 3);
			Assert.Equal(3, New.Length);
			// At 10 dpi the 6 × 4 inch page renders at 60 × 40 pixels; the square edit fills the
			// 40-pixel height, centred from x 10 to x 50, so the centre (30, 20) is lime and x 3
			// lies in the black letterbox bar.
			Process.Start("pdftoppm", "-r 10 -png -singlefile \"" + New[0] + "\" \"" + Dir + "page\"").WaitForExit();
			using (Bitmap Page = new Bitmap(Dir + "page.png"))
			{
				Assert.Equal(60, Page.Width);
				Assert.Equal(40, Page.Height);
				Assert.True(Page.GetPixel(30, 20).G > 200 && Page.GetPixel(30, 20).R < 50);
				Assert.True(Page.GetPixel(3, 20).G < 50);
			}
		});
	}

	[Fact]
	public void DirectPrintPinRefusesAWrongPinAndPrintsWithTheReceiptPin()
	{
		KioskUI.Do(() =>
		{
			Direct.SetCopies(Big, 1);
			PrinterSettings.DirectPrintPin = "9999";
			// With no receipt printer only the photo prints, so a single new file is expected.
			PrinterSettings.ReceiptPrinter = "None";
			Call(Form, "MyPrintPhotoAgreement_OnComplete", Form);
			LoginMenu L = Get<LoginMenu>(Form, "MyDirectPrintLogin");
			Assert.Same(L, Current);
			gui.Button[] Keys = Get<gui.Button[]>(L, "MyKeys");
			// Key 0 is the digit 1 and key 11 submits, so the PIN "1" is tried and refused.
			Touch(L, Keys[0].Bounds);
			Touch(L, Keys[11].Bounds);
			Assert.EndsWith("Direct Pin: Unable to continue, the pin entered was not correct.", File.ReadAllLines(Dir + "Errors.log").Last());
			Assert.Equal("", L.Pin);
			Assert.Same(L, Current);

			string[] Before = Printed();
			// Digits map to keys as '1'→0 … '9'→8 and '0'→10, so a PIN of 4821 would press keys 3,
			// 7, 1 and 0.
			foreach (char C in L.CalcPin)
				Touch(L, Keys[C == '0' ? 10 : C - '1'].Bounds);
			Touch(L, Keys[11].Bounds);
			Assert.Same(Get<object>(Form, "MyAttract"), Current);
			Assert.Single(PrintedAfter(Before, 1));
		});
	}
}

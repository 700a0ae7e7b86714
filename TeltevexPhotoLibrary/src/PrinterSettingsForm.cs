/*
 * Builds a tabbed settings window for the photo library and writes the user's choices back into
 * the static PrinterSettings (and one value into AppSettings), then calls PrinterSettings.Save.
 * The constructor fills one InputControl per tab, choosing rows by PrinterSettings.Setup and the
 * OS version. Each InputResult handler reads its Hashtable by the same labels used when the rows
 * were added, so the conditions in the constructor and in the handlers must stay in step. The
 * Sizes list opens a temporary Create Size or Edit Size tab, tracked in MyTempPage, and
 * CurrentSizeEdit carries the edited index from MySizeList_OnEdit to MyEditSize_InputResult. The
 * Apply bar either commits that temporary tab alone or commits the Receipt, Media and General tabs
 * in that order and closes the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using Teltevex.Client;
using Teltevex.Client.GUI;
using Teltevex.Client.GUI.Controls;
using Teltevex.Client.TouchGUI; 
using Teltevex.Client.GUI.ThreadSafe;
using Teltevex.Client.User; 

namespace Teltevex.Photo.Library
{ 
	/// <summary>
	/// Each tab's contents are built once in the constructor, except the Create Size and Edit Size
	/// tabs, which are rebuilt every time the size list asks for them.
	/// </summary>
	public class PrinterSettingsForm : Form {
		/// <summary>
		/// One InputControl per tab, each 400 wide; the matching handler reads back exactly the
		/// rows added to it.
		/// </summary>
		InputControl MyGeneralSettings = new InputControl(400);
		InputControl MyMediaSettings = new InputControl(400);
		InputControl MyLetterboxSettings = new InputControl(400); 
		InputControl MyReceiptSettings = new InputControl(400);
		InputControl MyEditSize = new InputControl(400);
		InputControl MyCreateSize = new InputControl(400);
		/// <summary>
		/// Raises OnCreateNew and OnEdit, which open the temporary Create Size and Edit Size tabs;
		/// it is wired only when Setup is not Album.
		/// </summary>
		SizeList MySizeList = new SizeList();
		TabControl MyTabs = new TabControl();
		/// <summary>
		/// Apply bar docked under the tabs by OnResize; its OnApply event drives every commit in
		/// this form.
		/// </summary>
		InputApply IA = new InputApply(true,true);

		TabPage MyGeneralPage = new TabPage("General");
		RCTabPage MySizesPage = new RCTabPage("Sizes");
 
		/// <summary>
		/// The Create Size and Edit Size pages are set up but not added to MyTabs here; they are
		/// added only while MyTempPage points at them.
		/// </summary>
		TabPage MyCreateSizePage = new TabPage("Create Size");
		TabPage MyEditSizePage = new TabPage("Edit Size");
		TabPage MyReceiptPage = new TabPage("Receipt");
		TabPage MyMediaPage = new TabPage("Media");
        
		/// <summary>
		/// The single temporary page currently shown (MyCreateSizePage or MyEditSizePage), or null
		/// when neither is open. Every path that opens one removes the old one first, so at most
		/// one is ever in MyTabs.
		/// </summary>
		TabPage MyTempPage = null;
		
		/// <summary>
		/// Index of the size being edited, set in MySizeList_OnEdit and passed back to
		/// PrinterSettings.GetSize when the edit is applied.
		/// </summary>
		int CurrentSizeEdit = 0;
        
		public PrinterSettingsForm() {
			Controls.Add(IA);
			IA.OnApply += new SimpleEventHandler(IA_OnApply);
			
			FormBorderStyle = FormBorderStyle.Sizable;
			// Loads the icon from an embedded resource named "Printer.ico" scoped to this type's
			// namespace.
			Icon = new Icon(typeof(PrinterSettingsForm), "Printer.ico");
			MaximizeBox = false;
			MinimizeBox = false;
			ClientSize = new Size(500, 450);
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Controls.Add(MyTabs);
			Text = "Printer Settings"; 
			 
			InputValue i;
			
			// ImageList order sets the ImageIndex values used below: 0 Settings, 1 Printer, 2
			// Photo, 3 FolderCD, 4 LetterBox, 5 Bluetooth.
			MyTabs.ImageList = new ImageList();
			MyTabs.ImageList.Images.Add(Icons.Get(Tico.Settings));
			MyTabs.ImageList.Images.Add(Icons.Get(Tico.Printer));
			MyTabs.ImageList.Images.Add(Icons.Get(Tico.Photo));
			MyTabs.ImageList.Images.Add(Icons.Get(Tico.FolderCD));
			MyTabs.ImageList.Images.Add(Icons.Get(Tico.LetterBox));
			MyTabs.ImageList.Images.Add(Icons.Get(Tico.Bluetooth));

			MyTabs.Multiline = true;
			MyTabs.TabPages.Add(MyGeneralPage);
			MyGeneralPage.ImageIndex = 0;
			MyGeneralPage.BackColor = SystemColors.Window;
			MyGeneralPage.AutoScroll = true;
			MyGeneralPage.Controls.Add(MyGeneralSettings);
			
			// The Sizes tab exists only when Setup is not Album; IA_OnApply repeats the same test
			// before committing a size page.
			if (PrinterSettings.Setup != PrintSetups.Album) {
				MyTabs.TabPages.Add(MySizesPage);
				MySizesPage.ImageIndex = 2;
				MySizesPage.BackColor = SystemColors.Window;
				MySizesPage.AutoScroll = true;
				MySizesPage.Controls.Add(MySizeList);
			}
		  
			MyTabs.TabPages.Add(MyReceiptPage); 
			MyReceiptPage.ImageIndex = 1;
			MyReceiptPage.BackColor = SystemColors.Window;
			MyReceiptPage.AutoScroll = true;
			MyReceiptPage.Controls.Add(MyReceiptSettings);
			MyTabs.TabPages.Add(MyMediaPage);
			MyMediaPage.ImageIndex = 3;
			MyMediaPage.BackColor = SystemColors.Window;
			MyMediaPage.AutoScroll = true;
			MyMediaPage.Controls.Add(MyMediaSettings);
			// Edit and create pages get their controls and the size-list events are hooked only
			// outside Album, so in Album setup neither temporary page can be opened.
			if (PrinterSettings.Setup != PrintSetups.Album) {
				MyEditSizePage.ImageIndex = 2;
				MyEditSizePage.BackColor = SystemColors.Window;
				MyEditSizePage.AutoScroll = true;
				MyEditSizePage.Controls.Add(MyEditSize);
				MyCreateSizePage.ImageIndex = 2;
				MyCreateSizePage.BackColor = SystemColors.Window;
				MyCreateSizePage.AutoScroll = true;
				MyCreateSizePage.Controls.Add(MyCreateSize);
				MySizeList.OnCreateNew += new VEmpty(MySizeList_OnCreateNew);
				MySizeList.OnEdit += new VInt(MySizeList_OnEdit);
			}
			 
			MyGeneralSettings.Icon = Tico.Settings;
			MyReceiptSettings.Icon = Tico.Printer;
			MyGeneralSettings.Add(new InputValue("Help","Change your printer settings. Choose to 'Save To Folder And Collect Later' or 'Send Directly To Printer'.",InputValueTypes.Label));
			
			// Rows added only when Setup is not Photo must be read back under the same test in
			// MyGeneralSettings_InputResult. Unboxing a missing key to bool or double throws.
			if (PrinterSettings.Setup != PrintSetups.Photo) {
				i = new InputValue("Allow Print Photos",PrinterSettings.AllowPrintPhotos);
				i.Icon = Tico.Printer; 
				MyGeneralSettings.Add(i);
			}
			
			if (PrinterSettings.Setup != PrintSetups.Photo) {
				// A stored Type of 2 or 3 preselects the PDF entry; any other value preselects the
				// folder entry. The label strings must match those compared in
				// MyGeneralSettings_InputResult character for character, including the lower-case
				// "to".
				if (PrinterSettings.Type == 3 || PrinterSettings.Type == 2) {
					i = new InputValue("Album Print Type", "Save to PDF And Collect Later", new string[]{"Save To Folder And Collect Later","Save to PDF And Collect Later"});
				} else {
					i = new InputValue("Album Print Type","Save To Folder And Collect Later",new string[]{"Save To Folder And Collect Later","Save to PDF And Collect Later"});
				}
				i.Icon = Tico.Photo;
				MyGeneralSettings.Add(i); 
			}
			
			// The third argument, "Folder", is the name passed to MyGeneralSettings_OnCustomInput
			// when this row's custom input is used, which picks the folder dialog branch.
			i = new InputValue("Save To Folder",PrinterSettings.Folder,"Folder",false); 
			i.Icon = Tico.Folder;
			MyGeneralSettings.Add(i);

			// Builds the printer choices with "None" at index 0, followed by every installed
			// printer. For example, two installed printers give three entries. The array is used
			// by the Receipt tab below.
			System.Drawing.Printing.PrinterSettings.StringCollection Printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters; 
			string[] PrintersStringArray = new String[Printers.Count + 1];
            PrintersStringArray[0] = "None";
		    int PrintersCounter = 1;
            foreach(String p in Printers) {
                PrintersStringArray[PrintersCounter] = p.ToString();
			    PrintersCounter ++;
			}

			i = new InputValue("Currency Symbol",PrinterSettings.CurrencySymbol,InputValueTypes.Text);
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Copies",PrinterSettings.AllowCopies);
			i.Icon = Tico.Copy;
			MyGeneralSettings.Add(i);
			i = new InputValue("Save Copies",PrinterSettings.SaveCopies);
			i.Icon = Tico.Save;
			MyGeneralSettings.Add(i);
			i = new InputValue("Text Fonts",PrinterSettings.TextFonts,InputValueTypes.Text);
			i.Icon = Tico.Text;
			MyGeneralSettings.Add(i);
			// Undo, Max Prints and Save Quality are NumberInt rows. Their results are unboxed as
			// long in the handler before conversion to int.
			i = new InputValue("Allow Undo",0,100,PrinterSettings.Undo.ToString(),InputValueTypes.NumberInt);
			i.Icon = Tico.Undo;
			MyGeneralSettings.Add(i);
			i = new InputValue("Request User Details",PrinterSettings.RequestUserDetails);
			i.Icon = Tico.User;
			MyGeneralSettings.Add(i);
			i = new InputValue("Request Agreement",PrinterSettings.RequestAgreement);
			i.Icon = Tico.Agreement;
			MyGeneralSettings.Add(i);
			i = new InputValue("Show File Names",PrinterSettings.ShowFileNames);
			i.Icon = Tico.Non3D;
			MyGeneralSettings.Add(i);
			i = new InputValue("Max Prints",0,10000,PrinterSettings.MaxPrints.ToString(),InputValueTypes.NumberInt);
			i.Icon = Tico.Counter;
			MyGeneralSettings.Add(i);
			i = new InputValue("Browse Size",PrinterSettings.BrowseSize,new String[]{"Small","Medium","Large"});
			i.Icon = Tico.Photo; 
			MyGeneralSettings.Add(i);
			i = new InputValue("Save Format",PrinterSettings.SaveFormat,new String[]{"png","jpg"});
			i.Icon = Tico.Save; 
			MyGeneralSettings.Add(i);
			i = new InputValue("Save Quality %",1,100,PrinterSettings.SaveQuality.ToString(),InputValueTypes.NumberInt);
			i.Icon = Tico.Photo; 
			MyGeneralSettings.Add(i);
			// Stored as text, so the handler reads it back with a string cast.
			i = new InputValue("Direct Print Pin",0,4,PrinterSettings.DirectPrintPin,InputValueTypes.Text);
			i.Icon = Tico.Password; 
			MyGeneralSettings.Add(i);


			// The album-only groups below (PDF bleed, FTP, promotion, PDF copy) each repeat the
			// Setup test. The handler reads them all inside one matching block.
			if (PrinterSettings.Setup != PrintSetups.Photo) { 
				i = new InputValue("Album PDF Bleed",0,100,Tools.ToMoney(PrinterSettings.PDFBleed),InputValueTypes.NumberDouble);
				i.Icon = Tico.Number; 
				MyGeneralSettings.Add(i);
			}
			
			if (PrinterSettings.Setup != PrintSetups.Photo) { 
				MyGeneralSettings.Add(new InputValue("Help","Automatically upload orders via FTP.",InputValueTypes.Label));
				i = new InputValue("Allow FTP",PrinterSettings.AllowFTP);
				i.Icon = Tico.FTP; 
				MyGeneralSettings.Add(i);
				// "FTP" routes this row's custom input to the .wftp file dialog branch of
				// MyGeneralSettings_OnCustomInput.
				i = new InputValue("FTP Upload",PrinterSettings.FTP,"FTP",false); 
				i.Icon = Tico.FTP;
				MyGeneralSettings.Add(i);
			}
			
			if (PrinterSettings.Setup != PrintSetups.Photo) {
				MyGeneralSettings.Add(new InputValue("Help","Add a promotion. Anybody who enters the promotion code will get the percentage of their order.",InputValueTypes.Label));
				i = new InputValue("Promotion Code",PrinterSettings.PromotionCode,InputValueTypes.Text);
				i.Icon = Tico.Bookmark;
				MyGeneralSettings.Add(i);
				i = new InputValue("Promotion Percent %",0,100,PrinterSettings.PromotionPercent.ToString(),InputValueTypes.NumberInt);
				i.Icon = Tico.Number;
				MyGeneralSettings.Add(i); 
			}
			
			if (PrinterSettings.Setup != PrintSetups.Photo) {
				MyGeneralSettings.Add(new InputValue("Help","Save a PDF copy of the final photo album.",InputValueTypes.Label));
				i = new InputValue("Allow Save Album to PDF",PrinterSettings.AllowSaveAlbumPDF);
				i.Icon = Tico.Save;
				MyGeneralSettings.Add(i);
				i = new InputValue("Save Album to PDF Price",PrinterSettings.SaveAlbumPDFPrice.ToString(),InputValueTypes.NumberDouble);
				i.Icon = Tico.MONEY;
				MyGeneralSettings.Add(i);
			}
			
			MyGeneralSettings.Add(new InputValue("HelpMyPhotos","Allow various photo editing options.",InputValueTypes.Label));
			
			i = new InputValue("Allow Edit",PrinterSettings.AllowEdit);
			i.Icon = Tico.Photo;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Trim",PrinterSettings.AllowEditTrim);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Rotate/Flip",PrinterSettings.AllowEditRotateFlip);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Color",PrinterSettings.AllowEditColor);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Text",PrinterSettings.AllowEditText);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Effects",PrinterSettings.AllowEditEffects);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Red Eye",PrinterSettings.AllowEditRedEye);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);
			i = new InputValue("Allow Frames",PrinterSettings.AllowEditFrames);
			i.Icon = Tico.Pencil;
			MyGeneralSettings.Add(i);

			// Job prices appear only when Setup is not Album and are read back under the same
			// condition.
			if (PrinterSettings.Setup != PrintSetups.Album) {
				MyGeneralSettings.Add(new InputValue("HelpMyPhotos","Add an additional price per print job. The price of photos is added to this price.",InputValueTypes.Label));
				i = new InputValue("Photo Direct Job Price",PrinterSettings.DirectJobPrice,InputValueTypes.NumberDouble);
				i.Icon = Tico.MONEY; 
				MyGeneralSettings.Add(i);
				i = new InputValue("Photo Save Job Price",PrinterSettings.SaveJobPrice,InputValueTypes.NumberDouble);
				i.Icon = Tico.MONEY; 
				MyGeneralSettings.Add(i);
			}
			
			MyGeneralSettings.Add(new InputValue("HelpMyPhotos","Instead of loading images from media, preset images can be loaded from a set folder every time.",InputValueTypes.Label));
			
			i = new InputValue("Use Photos Folder",PrinterSettings.UsePhotosFolder);
			i.Icon = Tico.Photo;
			MyGeneralSettings.Add(i);	
			
			i = new InputValue("Show Folders",PrinterSettings.ShowFolders);
			i.Icon = Tico.Search;
			MyGeneralSettings.Add(i);
			
			// "PhotosFolder" selects the folder dialog branch that adds only a trailing backslash,
			// without the "Photo Orders" suffix.
			i = new InputValue("Photos Folder",PrinterSettings.PhotosFolder,"PhotosFolder",false); 
			i.Icon = Tico.Folder;
			MyGeneralSettings.Add(i); 
			
			MyGeneralSettings.ShowNoButtons("General");  
			// The General control routes custom input to MyGeneralSettings_OnCustomInput and its
			// results to MyGeneralSettings_InputResult.
			MyGeneralSettings.InputResult += new InputResultEventHandler(MyGeneralSettings_InputResult);
			MyGeneralSettings.OnCustomInput += new CustomInputEventHandler(MyGeneralSettings_OnCustomInput);
			 
			// These handlers are attached in every setup, but in Album setup the pages holding
			// these controls are never shown.
			MyEditSize.InputResult += new InputResultEventHandler(MyEditSize_InputResult);
			MyCreateSize.InputResult += new InputResultEventHandler(MyCreateSize_InputResult);
			
			MyMediaSettings.Add(new InputValue("Help","Allow photos on different types of media to be inserted in to this PC.",InputValueTypes.Label));
			
			i = new InputValue("Allow USB Drives",PrinterSettings.AllowUSB);
			i.Icon = Tico.USB; 
			MyMediaSettings.Add(i);	
			i = new InputValue("Allow Memory Cards",PrinterSettings.AllowCards);
			i.Icon = Tico.CF; 
			MyMediaSettings.Add(i);	
			i = new InputValue("Allow CD",PrinterSettings.AllowCD);
			i.Icon = Tico.FolderCD; 
			MyMediaSettings.Add(i);	
			
			// The Diagram row exists only in Photo setup. MyMediaSettings_InputResult reads
			// "Diagram" under the same test, and MyMediaSettings_OnCustomInput supplies its file
			// dialog.
			if (PrinterSettings.Setup == PrintSetups.Photo) {
				i = new InputValue("Diagram",PrinterSettings.MediaDiagram,"File",true); 
				i.Icon = Tico.Image; 
				MyMediaSettings.Add(i); 
			}
			
			MyMediaSettings.OnCustomInput += new CustomInputEventHandler(MyMediaSettings_OnCustomInput);
			
			if (PrinterSettings.Setup != PrintSetups.Album) {
				// Burning and Bluetooth rows depend on both the setup and the OS version.
				// MyMediaSettings_InputResult repeats both tests exactly, because its casts fail
				// on absent keys.
				if (Environment.OSVersion.Version >= new Version(5,1)) {
					MyMediaSettings.Add(new InputValue("Help","Add CD burning to this application. The PC must have a drive capable to burning CDs.",InputValueTypes.Label));
						
					i = new InputValue("Allow Burn",PrinterSettings.AllowCDBurn);
					i.Icon = Tico.FolderCD; 
					MyMediaSettings.Add(i);	
					
					// Counts optical drives to offer "Auto" plus one numbered entry per drive. For
					// example, two CD-ROM drives give {"Auto","1","2"}, and no drives give
					// {"Auto"} only.
					DriveInfo[] d = DriveInfo.GetDrives();
					int Drives = 0;
					for (int dd = 0; dd < d.Length; dd ++) {
						if (d[dd].DriveType == System.IO.DriveType.CDRom) {
							Drives ++;
						}
					}
					
					string[] Items = new string[Drives + 1];
					Items[0] = "Auto";
					for (int dd = 0; dd < Drives; dd ++) {
						Items[dd+1] = (dd+1).ToString();
					}
					 
					i = new InputValue("CD Burn Drive",PrinterSettings.CDBurnDrive,Items);
					i.Icon = Tico.Burn; 
					MyMediaSettings.Add(i);	   
					
					i = new InputValue("CD Price",PrinterSettings.CDBurnPrice,InputValueTypes.NumberDouble);
					i.Icon = Tico.MONEY; 
					MyMediaSettings.Add(i);
					
					MyMediaSettings.Add(new InputValue("Help","Add Bluetooth to this application. The PC must have a Bluetooth radio device using the default Windows driver. (Hint: Do not install any 3rd party bluetooth drivers.)",InputValueTypes.Label));
					
					i = new InputValue("Allow Bluetooth",PrinterSettings.AllowBluetooth);
					i.Icon = Tico.Bluetooth; 
					MyMediaSettings.Add(i);
					
					// Unlike the other rows, the Bluetooth pin lives in AppSettings, and the media
					// handler writes it back there.
					i = new InputValue("Bluetooth Pin",AppSettings.BluetoothPin,InputValueTypes.Text);
					i.Icon = Tico.Bookmark; 
					MyMediaSettings.Add(i);				
					i = new InputValue("Bluetooth Name",PrinterSettings.BluetoothName,InputValueTypes.Text);
					i.Icon = Tico.Non3D; 
					MyMediaSettings.Add(i);
				}
			}
			
			MyMediaSettings.ShowNoButtons("Media");  
			MyMediaSettings.InputResult += new InputResultEventHandler(MyMediaSettings_InputResult);
			
			MyReceiptSettings.Add(new InputValue("Help","This application can print receipts for payment and collection. The application can also send a copy of the receipt to a new order printer so the manager can know a new order has been placed. These printers need not be the photo printer.",InputValueTypes.Label));
			
			// Both receipt rows share the printer array from the constructor, so "None" is always
			// the first choice.
			i = new InputValue("Receipt Printer",PrinterSettings.ReceiptPrinter,PrintersStringArray);
			i.Icon = Tico.Printer;
			MyReceiptSettings.Add(i);	
			
			i = new InputValue("New Order Printer",PrinterSettings.NewOrderPrinter,PrintersStringArray);
			i.Icon = Tico.Printer;
			MyReceiptSettings.Add(i);	
			
			MyReceiptSettings.ShowNoButtons("Receipt");  
            MyReceiptSettings.InputResult += new InputResultEventHandler(MyReceiptSettings_InputResult);
            
			// Runs the layout once so the tabs and apply bar have bounds before the form is first
			// shown.
			OnResize(null);
		}
		
		/// <summary>
		/// Custom input for the media tab. The only custom row added to it is Diagram, so it always
		/// opens an image file dialog.
		/// </summary>
		private string MyMediaSettings_OnCustomInput(string Name, string Value) {
			OpenFileDialog d = new OpenFileDialog();
			
			// Preselects the current value only when it names an existing file.
			if (File.Exists(Value)) {
				d.FileName = Value;				
			}
				
			d.Filter = "Image Files(*.png;*.jpg; *.jpeg; *.gif; *.bmp)|*.png;*.jpg; *.jpeg; *.gif; *.bmp|All files (*.*)|*.*";
			d.RestoreDirectory = true;
			// Returning the old Value on cancel leaves the row unchanged.
			if (d.ShowDialog() == DialogResult.OK) {
				return d.FileName;
			} else {
				return Value;
			}
			
		}
		
		/// <summary>
		/// Copies both printer names as chosen, including the literal "None", and saves; unlike the
		/// size handlers, "None" is not mapped to null here.
		/// </summary>
		private void MyReceiptSettings_InputResult(object sender, Hashtable Results) {
            PrinterSettings.ReceiptPrinter = (string)Results["Receipt Printer"];
            PrinterSettings.NewOrderPrinter = (string)Results["New Order Printer"];
				
			PrinterSettings.Save();
 
		}
		
		
		/// <summary>
		/// Mirrors the constructor's conditions for the media rows, then saves once at the end.
		/// </summary>
		private void MyMediaSettings_InputResult(object sender, Hashtable Results) {
			PrinterSettings.AllowCards = (bool)Results["Allow Memory Cards"];
            PrinterSettings.AllowUSB = (bool)Results["Allow USB Drives"];
            PrinterSettings.AllowCD = (bool)Results["Allow CD"];
            
			// Setup is read here before MyGeneralSettings_InputResult can change it, because
			// IA_OnApply commits Media before General.
			if (PrinterSettings.Setup == PrintSetups.Photo) {
				PrinterSettings.MediaDiagram = (string)Results["Diagram"];
			}
			
			if (PrinterSettings.Setup != PrintSetups.Album) {
				if (Environment.OSVersion.Version >= new Version(5,1)) {
					PrinterSettings.AllowCDBurn = (bool)Results["Allow Burn"];
					PrinterSettings.CDBurnPrice = (double)Results["CD Price"];
					PrinterSettings.CDBurnDrive = (string)Results["CD Burn Drive"];
					
					PrinterSettings.AllowBluetooth = (bool)Results["Allow Bluetooth"];
					PrinterSettings.BluetoothName = (string)Results["Bluetooth Name"];
					AppSettings.BluetoothPin = (string)Results["Bluetooth Pin"];
				}
			}
			
 
			PrinterSettings.Save();
		}
		 

		/// <summary>
		/// Builds a new PrintSize from the Create Size rows, adds it and refreshes the list. Any
		/// exception, from a failed cast, conversion or Enum.Parse, is logged through
		/// Errors.AddError and the new size is not added.
		/// </summary>
		private void MyCreateSize_InputResult(object sender, Hashtable Results) {
			try { 
				// Width and height pass through Convert.ToInt32, so fractional inches are rounded
				// here, while the edit handler keeps them as doubles.
				PrintSize newsize = new PrintSize((String)Results["Name"],
					Convert.ToInt32(Results["Width (Inches)"]),
					Convert.ToInt32(Results["Height (Inches)"]),
					(String)Results["Time"],
					Convert.ToInt32(Results["Min Pixel Width"]),
					Convert.ToInt32(Results["Min Pixel Height"]),
					(Double)Results["Price"],
					(Double)Results["Price 10+"],
					(Double)Results["Price 50+"],
					(Double)Results["Price 100+"],
					(String)Results["Options"],
					(String)Results["Passport"]);
				newsize.AllowLetterBox = (Boolean)Results["Allow LetterBox"];	
				newsize.AllowDocuments = (Boolean)Results["Allow Documents"];	
				newsize.LetterBoxColor = (Color)Results["LetterBox Color"]; 
				// Removing spaces turns the displayed label back into the enum member name,
				// reversing TypeToString. For example, a label "Save To Folder" would parse as
				// SaveToFolder. A label that matches no member throws into the catch below.
				newsize.Type = (IPrintSizeType)Enum.Parse(typeof(IPrintSizeType),((String)Results["Type"]).Replace(" ",""));
				newsize.PrinterName = (String)Results["Printer"];
				// "None" is the first entry of the printer list and is stored as a null printer
				// name.
				if (newsize.PrinterName == "None") { newsize.PrinterName = null; }
				newsize.PaperSource = (String)Results["Paper Source"];
				newsize.AllowVariableLength = (Boolean)Results["Allow Variable Length"];
				// NumberInt rows come back boxed as long, so they are unboxed as long before
				// conversion to int.
				newsize.MaxResolution = Convert.ToInt32((long)Results["Max Resolution"]);
				newsize.PassportGap = Convert.ToInt32((long)Results["Passport Gap %"]);
				PrinterSettings.AddSize(newsize);
				MySizeList.Refresh();
				// The temporary page is closed only after a successful add. On an exception the
				// Create Size tab stays open so the values can be corrected and applied again.
				if (MyTempPage != null) {
					MyTabs.TabPages.Remove(MyTempPage);
					MyTempPage = null;
				}
			} catch (Exception ie) {
				Errors.AddError("Create Print Size",ie.Message,false);
			}
			
		}
		
		/// <summary>
		/// Writes the Edit Size rows onto the PrintSize returned for CurrentSizeEdit, then
		/// refreshes the list. Errors are logged, and the temporary page is closed whether or not
		/// the edit succeeded.
		/// </summary>
		private void MyEditSize_InputResult(object sender, Hashtable Results) {
			try { 
				PrintSize newsize = PrinterSettings.GetSize(CurrentSizeEdit);
				newsize.Name = (String)Results["Name"];
				newsize.Width = Convert.ToDouble(Results["Width (Inches)"]);
				newsize.Height = Convert.ToDouble(Results["Height (Inches)"]);
				newsize.MinPixelWidth = Convert.ToInt32(Results["Min Pixel Width"]);
				newsize.MinPixelHeight = Convert.ToInt32(Results["Min Pixel Height"]);
				newsize.Time = (String)Results["Time"];
				// The Options row holds a comma-joined list, built with String.Join in
				// MySizeList_OnEdit, and is split back into an array here.
				newsize.Options = ((String)Results["Options"]).Split(",".ToCharArray());
				newsize.Price = (Double)Results["Price"];
				newsize.TenPrice = (Double)Results["Price 10+"];
				newsize.FiftyPrice = (Double)Results["Price 50+"];
				newsize.HundredPrice = (Double)Results["Price 100+"];
				newsize.Passport = (String)Results["Passport"];
				newsize.MaxResolution = Convert.ToInt32((long)Results["Max Resolution"]);
				newsize.PassportGap = Convert.ToInt32((long)Results["Passport Gap %"]);
				
				// Zero tiers cascade down in order, so each empty tier inherits the one above it
				// after that tier is filled. Example: Price 0.10, 10+ 0, 50+ 0, 100+ 0.05 gives
				// 10+ 0.10, 50+ 0.10, 100+ 0.05. The create handler does not apply this cascade.
				if (newsize.TenPrice == 0) {
					newsize.TenPrice = newsize.Price;
				}
				
				if (newsize.FiftyPrice == 0) {
					newsize.FiftyPrice = newsize.TenPrice;
				}
				
				if (newsize.HundredPrice == 0) {
					newsize.HundredPrice = newsize.FiftyPrice;
				}
				
				newsize.AllowLetterBox = (Boolean)Results["Allow LetterBox"];	
				newsize.AllowDocuments = (Boolean)Results["Allow Documents"];	
				newsize.LetterBoxColor = (Color)Results["LetterBox Color"];
				newsize.Type = (IPrintSizeType)Enum.Parse(typeof(IPrintSizeType),((String)Results["Type"]).Replace(" ","")); 
				newsize.PrinterName = (String)Results["Printer"];
				if (newsize.PrinterName == "None") { newsize.PrinterName = null; }
				newsize.PaperSource = (String)Results["Paper Source"];
				newsize.AllowVariableLength = (Boolean)Results["Allow Variable Length"];
				MySizeList.Refresh();
			} catch (Exception ie) {
				Errors.AddError("Edit Print Size",ie.Message,false);
			}
			// Outside the try, so a failed edit still removes the Edit Size tab; the values
			// entered are then lost.
			if (MyTempPage != null) {
				MyTabs.TabPages.Remove(MyTempPage);
				MyTempPage = null;
			}
		}
		
		/// <summary>
		/// Turns an enum name into a display label by putting a space before every upper-case
		/// letter except the first. For example, "SaveToFolder" becomes "Save To Folder". A run of
		/// capitals is split letter by letter, so "PDF" would become "P D F".
		/// </summary>
		private string TypeToString(IPrintSizeType T) {
			string TypeEnum = T.ToString();
			// Starts as null; concatenating a char onto null gives a one-character string, so the
			// result is never null for a non-empty name.
			string Finaltype = null;
			for (int i = 0; i < TypeEnum.Length; i ++) {
				if (i > 0 && Char.IsUpper(TypeEnum[i])) {
					Finaltype += " ";
				}
				
				Finaltype += TypeEnum[i];
			}
			
			return Finaltype;
		}
		
		/// <summary>
		/// Rebuilds the Edit Size form from the size at index Value and shows it as the temporary
		/// tab.
		/// </summary>
		private void MySizeList_OnEdit(int Value) {
			// Closes any open Create or Edit tab first, keeping MyTempPage to at most one page.
			if (MyTempPage != null) {
				MyTabs.TabPages.Remove(MyTempPage);
				MyTempPage = null;
			}
			// The printer list is rebuilt on each open, so printers installed since the form
			// opened also appear.
			System.Drawing.Printing.PrinterSettings.StringCollection Printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters; 
			string[] PrintersStringArray = new String[Printers.Count + 1];
            PrintersStringArray[0] = "None";
		    int PrintersCounter = 1;
            foreach(String p in Printers) {
                PrintersStringArray[PrintersCounter] = p.ToString();
			    PrintersCounter ++;
			}
			
			// Remembered for MyEditSize_InputResult, which looks the same index up again when the
			// edit is applied.
			CurrentSizeEdit = Value;
			PrintSize PS = PrinterSettings.GetSize(Value); 
			// Clearing first stops rows from a previous edit from piling up, since the same
			// control is reused each time.
			MyEditSize.Clear();
			MyEditSize.Icon = Tico.Photo;
			MyEditSize.Add(new InputValue("Help","Edit this print size. Only the name of the size is required. This could be a t-shirt, mug mousemat etc.",InputValueTypes.Label)); 
			
			InputValue i;
			i = new InputValue("Name",PS.Name,InputValueTypes.Text);
			i.Icon = Tico.Photo;
			MyEditSize.Add(i);
			// The current type is shown through TypeToString so it reads in the same spaced form
			// the result handler reverses.
			i = new InputValue("Type",TypeToString(PS.Type),new string[]{"Save To Folder And Collect Later","Send Directly To Printer","Save As Pdf And Collect Later","Off"});
			i.Icon = Tico.Cogs;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpSource","The printer value is only valid for the direct printing type.",InputValueTypes.Label));
			i = new InputValue("Printer",PS.PrinterName,PrintersStringArray);
			i.Icon = Tico.Print;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpSource","Some printers have more than one paper source e.g. 'Tray 1', 'Tray 2'. This value must match the name of the paper source exactly.",InputValueTypes.Label));
			i = new InputValue("Paper Source",PS.PaperSource,InputValueTypes.Text);
			i.Icon = Tico.Print;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpSource","The width and height values are important to create the correct print ratio.",InputValueTypes.Label));
			i = new InputValue("Width (Inches)",0,100,PS.Width.ToString(),InputValueTypes.NumberDouble);
			i.Icon = Tico.Number;
			MyEditSize.Add(i);
			i = new InputValue("Height (Inches)",0,100,PS.Height.ToString(),InputValueTypes.NumberDouble);
			i.Icon = Tico.Number;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpSource","The time value is only valid for the save and collect printing types.",InputValueTypes.Label));
			i = new InputValue("Time",PS.Time,InputValueTypes.Text);
			i.Icon = Tico.Time;
			MyEditSize.Add(i);
			i = new InputValue("Min Pixel Width",0,10000,PS.MinPixelWidth.ToString());
			i.Icon = Tico.Number;
			MyEditSize.Add(i);
			i = new InputValue("Min Pixel Height",0,10000,PS.MinPixelHeight.ToString());
			i.Icon = Tico.Number;
			MyEditSize.Add(i);
			// The range 100 to 10000 and the NumberInt type match the long unboxing in both size
			// handlers.
			i = new InputValue("Max Resolution",100,10000,PS.MaxResolution.ToString(),InputValueTypes.NumberInt);
			i.Icon = Tico.MoneyHand;
			MyEditSize.Add(i);
			i = new InputValue("Passport",PS.Passport,new string[]{"None","2 x 2","3 x 3","4 x 4","1 x 3","3 x 1","1 x 4","4 x 1","2 x 3","3 x 2","2 x 4","4 x 2","3 x 4","4 x 3"});
			i.Icon = Tico.Passport;
			MyEditSize.Add(i);
			i = new InputValue("Passport Gap %",0,20,PS.PassportGap.ToString(),InputValueTypes.NumberInt);
			i.Icon = Tico.Number;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpSource","The variable length and options values are only valid for the direct printing type.",InputValueTypes.Label));
			i = new InputValue("Allow Variable Length",PS.AllowVariableLength);
			i.Icon = Tico.Number;
			MyEditSize.Add(i);
			// Joined with commas to fit one text row; MyEditSize_InputResult splits on the same
			// character.
			i = new InputValue("Options",String.Join(",",PS.Options),InputValueTypes.Text); 
			i.Icon = Tico.Question;
			MyEditSize.Add(i);
			
			i = new InputValue("Allow Documents",PS.AllowDocuments);	
			i.Icon = Tico.Document;
			MyEditSize.Add(i);
			i = new InputValue("Price",PS.Price.ToString(),InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpPrice","Offer discounts for multiple prints. These values are the price per print if the customer prints more than 10, 50 or 100.",InputValueTypes.Label));
			i = new InputValue("Price 10+",PS.TenPrice.ToString(),InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyEditSize.Add(i);
			i = new InputValue("Price 50+",PS.FiftyPrice.ToString(),InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyEditSize.Add(i);
			i = new InputValue("Price 100+",PS.HundredPrice.ToString(),InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyEditSize.Add(i);
			MyEditSize.Add(new InputValue("HelpLetterBox","If a photo does not fit the print size, letterbox borders can be added or the photo will be clipped to fill the print.",InputValueTypes.Label));
			i = new InputValue("Allow LetterBox",PS.AllowLetterBox);	
			i.Icon = Tico.LetterBox;
			MyEditSize.Add(i);
			i = new InputValue("LetterBox Color",PS.LetterBoxColor);
			i.Icon = Tico.Fill;
			MyEditSize.Add(i);
			// Setting MyTempPage before adding the page lets IA_OnApply tell that an edit is
			// pending and commit only MyEditSize.
			MyEditSize.ShowNoButtons("Edit");
			MyTempPage = MyEditSizePage;
			MyTabs.TabPages.Add(MyTempPage);
			MyTabs.SelectedTab = MyTempPage;
		}
		
		/// <summary>
		/// Rebuilds the Create Size form with default values and shows it as the temporary tab,
		/// replacing any open Create or Edit tab.
		/// </summary>
		private void MySizeList_OnCreateNew() {  
			if (MyTempPage != null) {
				MyTabs.TabPages.Remove(MyTempPage);
				MyTempPage = null;
			}
			System.Drawing.Printing.PrinterSettings.StringCollection Printers = System.Drawing.Printing.PrinterSettings.InstalledPrinters; 
			string[] PrintersStringArray = new String[Printers.Count + 1];
            PrintersStringArray[0] = "None";
		    int PrintersCounter = 1;
            foreach(String p in Printers) {
                PrintersStringArray[PrintersCounter] = p.ToString();
			    PrintersCounter ++;
			}
			MyCreateSize.Clear();
			MyCreateSize.Icon = Tico.Photo;
			MyCreateSize.Add(new InputValue("Help","Create a new print size. Only the name of the size is required. This could be a t-shirt, mug mousemat etc.",InputValueTypes.Label));		
			InputValue i;
			// An empty name is the default. The create handler passes whatever is entered straight
			// to the PrintSize constructor.
			i = new InputValue("Name","",InputValueTypes.Text);
			i.Icon = Tico.Photo;
			MyCreateSize.Add(i);
			i = new InputValue("Type","Save To Folder",new string[]{"Save To Folder And Collect Later","Send Directly To Printer","Save As Pdf And Collect Later","Off"});
			i.Icon = Tico.Cogs;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpSource","The printer value is only valid for the direct printing type.",InputValueTypes.Label));
			// Defaults to "None", which the create handler stores as a null printer name.
			i = new InputValue("Printer","None",PrintersStringArray);
			i.Icon = Tico.Print;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpSource","Some printers have more than one paper source e.g. 'Tray 1', 'Tray 2'. This value must match the name of the paper source exactly.",InputValueTypes.Label));
			i = new InputValue("Paper Source","",InputValueTypes.Text);
			i.Icon = Tico.Print;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpSource","The width and height values are purely descriptive.",InputValueTypes.Label));
			i = new InputValue("Width (Inches)",0,100,"4");
			i.Icon = Tico.Number;
			MyCreateSize.Add(i);
			i = new InputValue("Height (Inches)",0,100,"6");
			i.Icon = Tico.Number;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpSource","The time value is only valid for the save and collect printing types.",InputValueTypes.Label));
			i = new InputValue("Time","24 Hours",InputValueTypes.Text);
			i.Icon = Tico.Time;
			MyCreateSize.Add(i);
			i = new InputValue("Min Pixel Width",0,10000,"0");
			i.Icon = Tico.Number;
			MyCreateSize.Add(i);
			i = new InputValue("Min Pixel Height",0,10000,"0");
			i.Icon = Tico.Number;
			MyCreateSize.Add(i);
			i = new InputValue("Max Resolution",100,10000,"4000",InputValueTypes.NumberInt);
			i.Icon = Tico.MoneyHand;
			MyCreateSize.Add(i);
			i = new InputValue("Passport","None",new string[]{"None","2 x 2","3 x 3","4 x 4","1 x 3","3 x 1","1 x 4","4 x 1","2 x 3","3 x 2","2 x 4","4 x 2","3 x 4","4 x 3"});
			i.Icon = Tico.Passport;
			MyCreateSize.Add(i);
			i = new InputValue("Passport Gap %",0,20,"2",InputValueTypes.NumberInt);
			i.Icon = Tico.Number;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpSource","The variable length and options values are only valid for the direct printing type.",InputValueTypes.Label));
			i = new InputValue("Allow Variable Length",false);
			i.Icon = Tico.Number;
			MyCreateSize.Add(i);
			i = new InputValue("Options","",InputValueTypes.Text); 
			i.Icon = Tico.Question;
			MyCreateSize.Add(i);
			i = new InputValue("Allow Documents",false);	
			i.Icon = Tico.Document;
			MyCreateSize.Add(i);
			// Default tier prices fall from 0.10 to 0.06. Because no cascade runs on create, any
			// tier left at zero stays zero.
			i = new InputValue("Price",0.10,InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpPrice","Offer discounts for multiple prints. These values are the price per print if the customer prints more than 10, 50 or 100.",InputValueTypes.Label));
			i = new InputValue("Price 10+",0.09,InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyCreateSize.Add(i);
			i = new InputValue("Price 50+",0.08,InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyCreateSize.Add(i);
			i = new InputValue("Price 100+",0.06,InputValueTypes.NumberDouble);
			i.Icon = Tico.MONEY;
			MyCreateSize.Add(i);
			MyCreateSize.Add(new InputValue("HelpLetterBox","If a photo does not fit the print size, letterbox borders can be added or the photo will be clipped to fill the print.",InputValueTypes.Label));
			i = new InputValue("Allow LetterBox",false);	
			i.Icon = Tico.LetterBox;
			MyCreateSize.Add(i);
			i = new InputValue("LetterBox Color",Color.White);
			i.Icon = Tico.Fill;
			MyCreateSize.Add(i);
			MyCreateSize.ShowNoButtons("Create"); 
			// Marks Create Size as pending so the next Apply commits only this control and leaves
			// the form open.
			MyTempPage = MyCreateSizePage;
			MyTabs.TabPages.Add(MyTempPage);
			MyTabs.SelectedTab = MyTempPage;
		}
		
		/// <summary>
		/// Answers custom-input requests from the General tab by the row's custom name: "Folder",
		/// "PhotosFolder" and "FTP" each get their own dialog, and any other name gets an image
		/// file dialog. Every branch returns the old Value when the dialog is cancelled.
		/// </summary>
		private string MyGeneralSettings_OnCustomInput(string Name, string Value) {
			if (Name == "Folder") {
				FolderBrowserDialog d = new FolderBrowserDialog();
				d.Description = "Choose a folder to save the photo orders in.";
				d.RootFolder = Environment.SpecialFolder.MyComputer;
				d.ShowNewFolderButton = true;
				if (d.ShowDialog() == DialogResult.OK) { 
					string r = d.SelectedPath;
					// Normalises the chosen path to end in a backslash, then appends "Photo
					// Orders\" unless it is already there. For example, C:\Data becomes
					// C:\Data\Photo Orders\, while C:\Data\Photo Orders stays C:\Data\Photo
					// Orders\ after only the backslash is added.
					if (!r.EndsWith(@"\")) {
						r += @"\";
					}
					
					if (!r.EndsWith(@"Photo Orders\")) {
						r += @"Photo Orders\";
					}
					return r;
				} else {
					return Value;
				}
			} else if (Name == "PhotosFolder") {
				FolderBrowserDialog d = new FolderBrowserDialog();
				d.Description = "Choose a folder to always load photos from.";
				d.RootFolder = Environment.SpecialFolder.MyComputer;
				d.ShowNewFolderButton = true;
				if (d.ShowDialog() == DialogResult.OK) { 
					string r = d.SelectedPath;
					// Only a trailing backslash is added; the photos folder is used exactly as
					// chosen.
					if (!r.EndsWith(@"\")) {
						r += @"\";
					}
					return r;
				} else {
					return Value;
				}
			} else if (Name == "FTP") { 
				OpenFileDialog d = new OpenFileDialog();
				// The existing FTP file is preselected only when it is still on disk.
				if (File.Exists(Value)) {
					d.FileName = Value;				
				}
				d.Filter = "FTP File (*.wftp;)|*.wftp;|All files (*.*)|*.*";
				d.RestoreDirectory = true;
				if (d.ShowDialog() == DialogResult.OK) {
					return d.FileName;
				} else {
					return Value;
				}
			} else {
				OpenFileDialog d = new OpenFileDialog();
				if (File.Exists(Value)) {
					d.FileName = Value;				
				}
				d.Filter = "Image Files(*.png;*.jpg; *.jpeg; *.gif; *.bmp)|*.png;*.jpg; *.jpeg; *.gif; *.bmp|All files (*.*)|*.*";
				d.RestoreDirectory = true;
				if (d.ShowDialog() == DialogResult.OK) {
					return d.FileName;
				} else {
					return Value;
				}
			}
		}
		
		/// <summary>
		/// Copies every General row into PrinterSettings, reading the setup-dependent rows under
		/// the same tests as the constructor, and saves once at the end.
		/// </summary>
		private void MyGeneralSettings_InputResult(object sender, Hashtable Results) {
			if (PrinterSettings.Setup != PrintSetups.Photo) {
				// Maps the Album Print Type label to the stored Type number: the PDF label gives 3
				// and the folder label gives 1.
				if ((string)Results["Album Print Type"] == "Send Directly To Printer") {
					PrinterSettings.Type = 2;
				} else if ((string)Results["Album Print Type"] == "Save to PDF And Collect Later") {
					PrinterSettings.Type = 3;
				} else {
					PrinterSettings.Type = 1;
				}
			}
			PrinterSettings.Folder = (string)Results["Save To Folder"];
			PrinterSettings.PhotosFolder = (string)Results["Photos Folder"];
			if (PrinterSettings.Setup != PrintSetups.Photo) {
				PrinterSettings.AllowFTP = (bool)Results["Allow FTP"];
				PrinterSettings.FTP = (string)Results["FTP Upload"];
				PrinterSettings.PDFBleed = (double)Results["Album PDF Bleed"];
				PrinterSettings.PromotionPercent = Convert.ToInt32(Results["Promotion Percent %"]);
				PrinterSettings.PromotionCode = (string)Results["Promotion Code"];
				PrinterSettings.AllowSaveAlbumPDF = (bool)Results["Allow Save Album to PDF"];
				PrinterSettings.SaveAlbumPDFPrice = (double)Results["Save Album to PDF Price"];
			}
			
			if (PrinterSettings.Setup != PrintSetups.Album) {
				PrinterSettings.SaveJobPrice = (double)Results["Photo Save Job Price"];
				PrinterSettings.DirectJobPrice = (double)Results["Photo Direct Job Price"];
			}
            PrinterSettings.CurrencySymbol = (string)Results["Currency Symbol"];
            PrinterSettings.RequestUserDetails = (bool)Results["Request User Details"];
            PrinterSettings.RequestAgreement = (bool)Results["Request Agreement"];
            PrinterSettings.ShowFileNames = (bool)Results["Show File Names"];
            PrinterSettings.AllowCopies = (bool)Results["Allow Copies"];
            PrinterSettings.SaveCopies = (bool)Results["Save Copies"];
            PrinterSettings.UsePhotosFolder = (bool)Results["Use Photos Folder"];
            PrinterSettings.ShowFolders = (bool)Results["Show Folders"];
            // NumberInt values arrive boxed as long; casting straight to int would throw an
            // InvalidCastException.
            PrinterSettings.Undo = Convert.ToInt32((long)Results["Allow Undo"]);
            PrinterSettings.MaxPrints = Convert.ToInt32((long)Results["Max Prints"]);
            PrinterSettings.SaveQuality = Convert.ToInt32((long)Results["Save Quality %"]);
            PrinterSettings.SaveFormat = (string)Results["Save Format"]; 
            PrinterSettings.BrowseSize = (string)Results["Browse Size"];
            PrinterSettings.DirectPrintPin = (string)Results["Direct Print Pin"];
			
			PrinterSettings.AllowEdit = (bool)Results["Allow Edit"];
			PrinterSettings.TextFonts = (string)Results["Text Fonts"];
			PrinterSettings.AllowEditTrim = (bool)Results["Allow Trim"];
			PrinterSettings.AllowEditRotateFlip = (bool)Results["Allow Rotate/Flip"];
			PrinterSettings.AllowEditColor = (bool)Results["Allow Color"];
			PrinterSettings.AllowEditText = (bool)Results["Allow Text"];
			PrinterSettings.AllowEditEffects = (bool)Results["Allow Effects"];
			PrinterSettings.AllowEditRedEye = (bool)Results["Allow Red Eye"];
			PrinterSettings.AllowEditFrames = (bool)Results["Allow Frames"];
			
			
			// Setup is changed last because the reads above test Setup to decide which keys exist.
			// Ticking Allow Print Photos moves a non-Photo setup to PhotoAlbum, and clearing it
			// moves it to Album. The tabs already built are not rebuilt for the new setup.
			if (PrinterSettings.Setup != PrintSetups.Photo) { 
			    PrinterSettings.AllowPrintPhotos = (bool)Results["Allow Print Photos"];
			    if (PrinterSettings.AllowPrintPhotos) {
			    	PrinterSettings.Setup = PrintSetups.PhotoAlbum;
			    } else {
			    	PrinterSettings.Setup = PrintSetups.Album;
			    }
			}
			
			
			
			PrinterSettings.Save();
		}
		 
		/// <summary>
		/// Apply commits only the open Create or Edit page when one is showing, and the form stays
		/// open. Otherwise it commits the three main tabs and closes the form.
		/// </summary>
		private void IA_OnApply(object Sender) {
			if (PrinterSettings.Setup != PrintSetups.Album && MyTempPage == MyCreateSizePage) {
				MyCreateSize.OK();
			} else if (PrinterSettings.Setup != PrintSetups.Album && MyTempPage == MyEditSizePage) {
				MyEditSize.OK();
			} else {
				// General goes last because its handler may change PrinterSettings.Setup, which
				// the media handler tests to decide which keys to read.
				MyReceiptSettings.OK();
				if (MyMediaSettings != null) {
					MyMediaSettings.OK();
				}
				MyGeneralSettings.OK();
				// FindForm on a Form returns the form itself, so this closes the settings window.
				FindForm().Close();
			}
		}
		
		/// <summary>
		/// Keeps a 4-pixel margin around the tabs and a 40-pixel strip at the bottom for the apply
		/// bar. At the initial 500x450 client size the tabs get (4,4,492,406) and the bar gets
		/// (0,410,500,40).
		/// </summary>
		protected override void OnResize(EventArgs e) {
			MyTabs.Bounds = new Rectangle(4,4,ClientSize.Width-8,ClientSize.Height-44);
			IA.Bounds = new Rectangle(0,ClientSize.Height-40,ClientSize.Width,40);
		}
	}
}

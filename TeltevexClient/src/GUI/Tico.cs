namespace Teltevex.Client.GUI
{
	/// <summary>
	/// The framework's icon set; Icons makes a blank placeholder image for each value.
	/// </summary>
	public enum Tico
	{
		About, AddPicture, Admin, Agreement, ArrowLeftSmall, ArrowRightSmall, ArrowUp, Bluetooth, Bookmark, Burn,
		CF, Cogs, ContentsPage, Copy, Counter, Custom0, Delete, Document, Edit, Element, ElementSmall, FTP, Fill,
		Folder, FolderCD, Help, HelpPage, Image, Info, Language, LetterBox, Lock, MONEY, MoneyHand, Non3D, Number,
		Passport, Password, Pencil, Photo, Print, Printer, Question, Quit, Save, Search, Settings, Stop, Text, Time,
		USB, Undo, Up, Update, User, WebPage
	}
}

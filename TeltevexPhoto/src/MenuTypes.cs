namespace Teltevex.Photo
{
	/// <summary>
	/// The kiosk's screens, as PhotoForm keeps them in its history.
	/// </summary>
	public enum MenuTypes
	{
		Title, InsertMedia, Bluetooth, ViewImages, EditImage, PreviewImages, ChooseImages, ChooseBurn, PrintSubOptions, UserName, UserPhone, AddText, Agreement, PrintMedia, Burn, CDBurnAgreement, FrameChoice, PrintPin, LoadMedia
	}
}

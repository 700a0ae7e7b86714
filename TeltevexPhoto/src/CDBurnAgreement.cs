using Teltevex.Client;
using Teltevex.Photo.Library;

namespace Teltevex.Photo
{
	/// <summary>
	/// The terms of the CD burn with the count of chosen items and CDBurnPrice ("Free" when no
	/// price is set); the tick accepts them and raises OnComplete.
	/// </summary>
	public class CDBurnAgreement : PrintPhotoAgreement
	{
		public CDBurnAgreement() : base("BurnAgreementTitle", "BurnAgreement")
		{
		}

		public override void Refresh()
		{
			MyTerms.Text = Language.Get("BurnAgreement", Images.CountBurn.ToString());
			base.Refresh();
		}

		protected override string GetPrice()
		{
			if (PrinterSettings.CDBurnPrice > 0)
				return Language.Get("Total", PrinterSettings.CurrencySymbol + Tools.ToMoney(PrinterSettings.CDBurnPrice));
			return Language.Get("Free");
		}
	}
}

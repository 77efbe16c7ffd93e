// Stand-in for Google Mobile Ads (AdMob): a banner that only keeps whether it shows.
namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		public bool Shown;

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) { }

		public void LoadAd(AdRequest request)
		{
			Shown = true;
		}

		public void Show()
		{
			Shown = true;
		}

		public void Hide()
		{
			Shown = false;
		}
	}
}

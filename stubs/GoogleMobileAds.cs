// Stand-in for the ad service (Google Mobile Ads): no network; a banner only keeps whether it is
// loaded and shown.
namespace GoogleMobileAds.Api
{
	public enum AdSize { Banner }
	public enum AdPosition { Top }

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build () => new AdRequest ();
		}
	}

	public class BannerView
	{
		public bool loaded { get; private set; }
		public bool shown { get; private set; }
		public BannerView (string adUnitId, AdSize adSize, AdPosition position) { }
		public void LoadAd (AdRequest request) => loaded = true;
		public void Show () => shown = true;
		public void Hide () => shown = false;
		public override string ToString () => "banner loaded: " + loaded + ", shown: " + shown;
	}
}

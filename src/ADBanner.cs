/*
 * Keeps one top banner ad across scene loads. Update hides it in the Menu scene or when the saved
 * showAds value is nonzero, and shows it otherwise.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class ADBanner : MonoBehaviour {
	private const string banner = "ca-app-pub-0000000000000000/0000000000";
	public int showAds;
	BannerView bannerV;
	AdRequest request;
	bool canShow = true;

	void Start () {
		DontDestroyOnLoad (gameObject);
		bannerV = new BannerView (banner, AdSize.Banner, AdPosition.Top);
		request = new AdRequest.Builder().Build();
		bannerV.LoadAd (request);
		
	}

	void Update () {

		showAds = PlayerPrefs.GetInt ("showAds");

		if (SceneManager.GetActiveScene ().name == "Menu") {
			bannerV.Hide ();
			canShow = true;
		} else {

			if (showAds == 0) {
				// canShow limits Show to one call after each Hide.
				if (canShow) {
					bannerV.Show ();
					canShow = false;
				}
			} else {
				bannerV.Hide ();
				canShow = true;
			}
		}
	}
}

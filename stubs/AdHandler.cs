// Stand-in for the ad service: shows nothing. It counts the interstitials asked for, for a test to
// read; bannerIsReady stays false, as no banner ever loads.
public static class AdHandler {
	public static bool bannerIsReady = false;
	public static int interstitialsAsked = 0;

	public static void showInterstitial(bool inPreload) {
		interstitialsAsked++;
	}

	public static void showInterstitialIfReady() {
		interstitialsAsked++;
	}

	public static void hideAdvert() {
	}

	public static void destroyAdvertAndPreload() {
	}

	public static void showLargeBanner(float inOffset, bool inTop) {
	}
}

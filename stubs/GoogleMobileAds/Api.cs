// Stand-ins for the Google Mobile Ads types that src/GoogleMobileAds/Common names; nothing loads ads.
using System;

namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}

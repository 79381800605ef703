// Stand-in for the AdMob and Chartboost ad plug-ins: ad services are not rebuilt here, so each call
// only prints the network and the call.
using System;

public class AdmobAd
{
	static AdmobAd instance = new AdmobAd();

	public static AdmobAd Instance() { return instance; }
	public void LoadInterstitialAd() { Console.WriteLine( "AdMob: LoadInterstitialAd" ); }
	public void ShowInterstitialAd() { Console.WriteLine( "AdMob: ShowInterstitialAd" ); }
}

namespace Chartboost
{
	public class CBBinding
	{
		public static void cacheInterstitial( string location ) { Console.WriteLine( "Chartboost: cacheInterstitial " + location ); }
		public static void showInterstitial( string location ) { Console.WriteLine( "Chartboost: showInterstitial " + location ); }
	}
}

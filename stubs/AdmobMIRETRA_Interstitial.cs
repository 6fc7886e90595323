// Stand-in for the ad network's interstitial plug-in: it shows no ad, it only logs that one was
// asked for.
using System;

public class AdmobMIRETRA_Interstitial {
	public static void _showInterstitial () {
		Console.WriteLine("(ad stand-in: an interstitial ad was asked for; none is shown)");
	}
}

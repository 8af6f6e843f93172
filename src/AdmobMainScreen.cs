// Holds the ad flags that the game sets. The ad network that would show the banner and the
// full-screen ad from them is not part of this build.
using UnityEngine;

public class AdmobMainScreen : MonoBehaviour
{
	public static bool bannerShow;
	public static bool canShowFullscreenAd;
	public static bool isFullScreenLoaded;
}

// Stand-in for the game scenes' links out of the parent zone: the about page's button, the other
// apps' icons (an app-store link each) and the social buttons with SocialManager. Their addresses
// are plain values; Application.OpenURL only logs them.
using UnityEngine;
using AnimationOrTween;

public static partial class Scenes
{
	/// <summary>
	/// The parent panel's About button shows the about grid. The offer panel holds
	/// "Panel - otherOffers", whose icons AppIcon_m0-m3 name their app after the "m"; before the
	/// gate a tap hides that panel and brings the gate in with its "Center Pause Transition". The
	/// parent panel's Facebook and Twitter buttons call SocialManager.
	/// </summary>
	static void ParentLinks(Transform zone)
	{
		Parent_CTRL parent = zone.GetComponent<Parent_CTRL>();
		Play(Button("AboutOpen", parent.ParentPanel), parent.ParentAboutGRD.gameObject, Direction.Forward);
		
		Clip(parent.CodePanel.gameObject, "Center Pause Transition");
		GameObject offers = Make("Panel - otherOffers", zone.Find("Offer Panel"));
		for(int i = 0; i < 4; i++)
			ClickButton("AppIcon_m" + i, offers.transform, ClickType.OpenAppPurchase);
		
		SocialManager social = Make("SocialManager", zone).AddComponent<SocialManager>();
		social.facebookURL = "https://www.facebook.com/example.runner";
		social.twitterURL = "https://twitter.com/example_runner";
		ClickButton("Facebook", parent.ParentPanel, ClickType.Facebook);
		ClickButton("Twitter", parent.ParentPanel, ClickType.Twitter);
	}
}

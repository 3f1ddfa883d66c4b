// Stand-in for the game scenes' small parts: the parent zone (gate, parent panel, about page,
// offers) whose panels fade with Alpha_IN, the chief top bar's placement, the magnet board's lever
// animation and the Levels button's SelectLevel.
using UnityEngine;
using AnimationOrTween;

public static partial class Scenes
{
	/// <summary>
	/// Parent_CTRL with its panels: the gate (ParentLock digits Num0-Num9, Num-1 backspace, Submit),
	/// the parent panel with its offers, the offer panel and the about page. The main menu gets the
	/// Parents and MoreAwesome buttons. inGamePlayAnimation: 0 gate out, 1 parent panel in, 2 offer
	/// panel out, 3-7 the main menu's parts back after the More Awesome page.
	/// </summary>
	static void ParentZone(Transform gui)
	{
		Parent_CTRL parent = Make("Parent Zone", gui).AddComponent<Parent_CTRL>();
		Transform zone = parent.transform;
		parent.ParentBGpanel = Make("Parent BG", zone, false).transform;
		Sprite("BG", parent.ParentBGpanel);
		
		GameObject gate = FadePanel("Parent Gate", zone);
		parent.CodePanel = gate.transform;
		Label("Code", gate.transform);
		Label("Input", gate.transform);
		for(int i = -1; i < 10; i++)
			Button("Num" + i, gate.transform).AddComponent<ParentLock>();
		MessageButton("Submit", gate.transform, parent.gameObject, "SubmitCode");
		ClickButton("GateClose", gate.transform, ClickType.ParentZoneClose);
		
		GameObject panel = FadePanel("Parent Panel", zone);
		parent.ParentPanel = panel.transform;
		foreach(string name in new string[]{"top_Bar", "Bttn_5", "Like", "Pin", "Gift"})
			Sprite(name, panel.transform);
		ClickButton("ParentClose", panel.transform, ClickType.ParentZoneClose);
		
		GameObject offers = FadePanel("Offer Panel", zone);
		Label("OfferText", offers.transform);
		ClickButton("OfferClose", offers.transform, ClickType.OfferZoneClose);
		for(int i = 1; i <= 2; i++)
		{
			GameObject offer = ClickButton("Offer_" + i, panel.transform, ClickType.OfferZoneOpen);
			Play(offer, offers, Direction.Forward);
			Play(offer, panel, Direction.Reverse);
		}
		
		parent.ParentAboutGRD = Make("About", zone).transform;
		Make("Grid", parent.ParentAboutGRD);
		parent.AboutPrefabs = new GameObject[3];
		string[] prefabs = {"About Title", "About Text", "About Link"};
		for(int i = 0; i < 3; i++)
			(parent.AboutPrefabs[i] = Engine.Prefab(prefabs[i])).AddComponent<UILabel>();
		
		Transform menu = gui.Find("Main Menu");
		GameObject open = ClickButton("Parents", menu, ClickType.ParentZoneOpen);
		Play(open, parent.ParentBGpanel.gameObject, Direction.Forward);
		Play(open, gate, Direction.Forward);
		GameObject more = ClickButton("MoreAwesome", menu, ClickType.MoreAwesome);
		Play(more, offers, Direction.Forward);
		
		GameObject[] slots = {gate, panel, offers, menu.gameObject, gui.Find("Logo").gameObject, open, more, gui.Find("MailChimp").gameObject};
		parent.inGamePlayAnimation = new Animation[8];
		parent.inGamePlayAnimName = new string[8];
		parent.inGamePlayAnimDir = new Direction[8];
		parent.inGamePlayAnimEndCondition = new DisableCondition[8];
		for(int i = 0; i < 8; i++)
		{
			string clip = (i < 3) ? "Alpha-IN" : "Menu In";
			parent.inGamePlayAnimation[i] = Clip(slots[i], clip);
			parent.inGamePlayAnimName[i] = clip;
			bool fadeOut = (i == 0 || i == 2);
			parent.inGamePlayAnimDir[i] = fadeOut ? Direction.Reverse : Direction.Forward;
			parent.inGamePlayAnimEndCondition[i] = fadeOut ? DisableCondition.DisableAfterReverse : DisableCondition.DoNotDisable;
		}
		ParentLinks(zone);
	}
	
	/// <summary>
	/// An inactive NGUI panel that Alpha_IN fades, with its "Alpha-IN" clip.
	/// </summary>
	static GameObject FadePanel(string name, Transform parent)
	{
		GameObject panel = Make(name, parent, false);
		panel.AddComponent<UIPanel>();
		panel.AddComponent<Alpha_IN>();
		Anim(panel, "Alpha-IN");
		return panel;
	}
	
	/// <summary>
	/// The object's animation (added if missing) with the named clip.
	/// </summary>
	static Animation Clip(GameObject go, string clip)
	{
		Animation anim = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		if(anim[clip] == null) anim.AddClip(new AnimationClip{name = clip}, clip);
		return anim;
	}
	
	/// <summary>
	/// NGUI's play-animation on a button: a tap plays target's "Alpha-IN" clip.
	/// </summary>
	static void Play(GameObject button, GameObject target, Direction direction)
	{
		PlayClip(button, target, "Alpha-IN", direction);
	}
	
	/// <summary>
	/// NGUI's play-animation on a button: a tap plays target's clip (enabling it first); played in
	/// reverse, it hides the target when done.
	/// </summary>
	static void PlayClip(GameObject button, GameObject target, string clip, Direction direction)
	{
		UIPlayAnimation play = button.AddComponent<UIPlayAnimation>();
		play.target = Clip(target, clip);
		play.clipName = clip;
		play.playDirection = direction;
		play.ifDisabledOnPlay = EnableCondition.EnableThenPlay;
		play.disableWhenFinished = DisableCondition.DisableAfterReverse;
	}
	
	/// <summary>
	/// The chief top bar placed from the screen, the magnet board's lever (a sprite the scene wires
	/// to LeverAnimation.DoAnimation by name) and SelectLevel on the Levels button.
	/// </summary>
	static void SmallParts(Transform gui)
	{
		gui.Find("Edu GUI/Edu Top Bar/Cheif_TopBar").gameObject.AddComponent<Cheif_TopBar_CTRL>();
		
		GameObject lever = gui.Find("Edu GUI/LessonData/Magnet Board/mag_bottomSprite/Lever").gameObject;
		lever.AddComponent<UISprite>().spriteName = "MagnetBd_LeverUp";
		lever.AddComponent<LeverAnimation>();
		if(lever.GetComponent<BoxCollider>() == null) lever.AddComponent<BoxCollider>();
		if(lever.GetComponent<UIButton>() == null) lever.AddComponent<UIButton>();
		Message(lever, lever, "DoAnimation");
		
		gui.Find("Main Menu/Levels").gameObject.AddComponent<SelectLevel>();
	}
}

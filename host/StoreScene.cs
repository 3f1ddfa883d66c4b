// Stand-in for the game scenes' store and boost offer: the store panel with its labels, tabs,
// arrows, buy and back buttons, preview points, swipe control and need-coins popup; the boost
// offer on the menu's magnet panel with its five packs, wallet and Play; and the store's catalogue.
using UnityEngine;
using AnimationOrTween;

public static partial class Scenes
{
	const string OfferClip = "Center Offer Transition";
	
	/// <summary>
	/// The store, opened by the Store buttons of the menu and the end-game panel, and after a
	/// reload by the pause panel's shop button; the boost offer, opened by the menu's MagnetGame button.
	/// </summary>
	static void Store(GUIManager g, Transform gui)
	{
		Anim(g.mainMenuPanel, "Center Main Menu Transition");
		ClickButton("EndStore", g.endGamePanel.transform, ClickType.Store);
		ClickButton("PauseShop", g.pausePanel.transform, ClickType.PauseMenuToShop);
		
		g.storePanel = Make("Store Panel", gui, false);
		Transform store = g.storePanel.transform;
		g.storeBackToMainMenuButton = ClickButton("StoreBack", store, ClickType.MainMenuFromStore);
		g.storeBackToEndGameButton = ClickButton("StoreBackToEnd", store, ClickType.EndGameFromStore);
		g.storeTitle = Label("StoreTitle", store);
		g.storeDescription = Label("StoreDescription", store);
		g.storeCoins = Label("StoreCoins", store);
		g.storePrice = Label("StorePrice", store);
		foreach(string tab in new string[]{"Heroes", "Hats", "Tools", "Special", "Customize"})
			ClickButton(tab, store, ClickType.StoreToggle);
		ClickButton("StoreNext", store, ClickType.StoreNext);
		ClickButton("StorePrevious", store, ClickType.StorePrevious);
		g.storeBuyButton = ClickButton("Purchase", store, ClickType.StorePurchase).GetComponent<UIButton>();
		// The head (_0) and hair (_1) arrows of the customization.
		g.storeCustArrows = new UIButton[4];
		for(int i = 0; i < 2; i++)
		{
			g.storeCustArrows[2*i] = ClickButton("Next_" + i, store, ClickType.CustomNext).GetComponent<UIButton>();
			g.storeCustArrows[2*i+1] = ClickButton("Previous_" + i, store, ClickType.CustomPrevious).GetComponent<UIButton>();
		}
		// The helmet toggle flips first, then tells GUIManager, as its change event does.
		GameObject helmet = Button("HelmetToggle", store);
		g.storeHelmetTog = helmet.AddComponent<UIToggle>();
		g.storeHelmetTog.activeSprite = Sprite("Checkmark", helmet.transform);
		g.storeHelmetTog.startsActive = true;
		Label("Label", helmet.transform, "Hide Helmet");
		Message(helmet, g.gameObject, "ToggleShowHelmetPreview");
		g.storeCharacterPreviewTransform = Make("Character Preview", store).transform;
		g.storePowerUpPreviewTransform = Make("PowerUp Preview", store).transform;
		
		g.NoCoinsPanel = Make("NoCoins", gui, false);
		PlayClip(Button("NoCoinsClose", g.NoCoinsPanel.transform), g.NoCoinsPanel, OfferClip, Direction.Reverse);
		
		Make("Shop Touch", gui).AddComponent<Shop_touch_CTRL>();
		BoostOffer(g, gui);
	}
	
	/// <summary>
	/// The boost offer on the menu's magnet panel, which the menu's MagnetGame button presents: a
	/// button a pack with its price, "Put On" text and lock, the wallet, and Play (the run), which
	/// the offer presses itself after a purchase.
	/// </summary>
	static void BoostOffer(GUIManager g, Transform gui)
	{
		GameObject panel = g.magnetPanel;
		foreach(string pack in new string[]{"Doubler", "Magnet", "Shield", "Rocket", "All-in-one"})
		{
			Transform button = Make("boost - " + pack, panel.transform).transform;
			ClickButton("Background", button, ClickType.BoostBttnClicked).AddComponent<UISprite>();
			Label("Cost", button);
			Label("altTXT", button);
			Make("Unlock", button, false);
		}
		GameObject wallet = Make("Wallet", panel.transform);
		Label("Coins", wallet.transform);
		Label("Title", wallet.transform);
		PlayClip(ClickButton("Play", panel.transform, ClickType.SkipMagnetGame), panel, OfferClip, Direction.Reverse);
		
		Boost_Offer_CTRL offer = Make("Boost Offer", gui).AddComponent<Boost_Offer_CTRL>();
		offer.boostPanel = panel.transform;
		offer.WalletPanel = wallet.transform;
		
		GameObject open = ClickButton("MagnetGame", g.mainMenuPanel.transform, ClickType.PresentMagnetGame);
		PlayClip(open, panel, OfferClip, Direction.Forward);
		Message(open, offer.gameObject, "doUIupdate");
	}
	
	/// <summary>
	/// The store catalogue: three runners (one customizable), hats, heads and hair from free to
	/// more than a first run earns, and the boost packs (None is not for sale). Head 3 and 4 are
	/// the fixed outfits' linked heads.
	/// </summary>
	static void Catalogue(DataManager data)
	{
		data.characterPrefabs = new GameObject[]{Character("Pup"), Character("Fire Pup"), Character("Police Pup")};
		data.characterCosts = new int[]{0, 300, 3000};
		data.characterTitles = new string[]{"Pup", "Fire Pup", "Police Pup"};
		data.characterDescriptions = new string[]{"A puppy who loves to run.", "Ready for any fire.", "Keeps the park safe."};
		data.characterCustomizable = new bool[]{true, false, false};
		data.characterLinkedHeads = new int[]{0, 3, 4};
		data.characterHeadFilters = new string[]{"0,1,2", "3", "4"};
		data.hatPrefabs = new GameObject[]{Engine.Prefab("No Hat"), Engine.Prefab("Cap"), Engine.Prefab("Bone Hat"), Engine.Prefab("Crown")};
		data.hatCosts = new int[]{0, 100, 400, 5000};
		data.hatTitles = new string[]{"No Hat", "Cap", "Bone Hat", "Crown"};
		data.hatDescriptions = new string[]{"", "A red cap.", "A hat with a bone.", "A golden crown."};
		data.headPrefabs = new GameObject[]{Engine.Prefab("Head"), Engine.Prefab("Spotted Head"), Engine.Prefab("Fluffy Head"), Engine.Prefab("Fire Head"), Engine.Prefab("Police Head")};
		data.headCosts = new int[]{0, 0, 200, 0, 0};
		data.headHairRestrictions = new string[]{"0,1", "0,1,2", "2", "0", "0"};
		data.headHatRestrictions = new string[]{"0,1,3", "0,1", "0,2", "0", "0"};
		data.hairPrefabs = new GameObject[]{Engine.Prefab("Hair"), Engine.Prefab("Curly Hair"), Engine.Prefab("Long Hair")};
		data.hairCosts = new int[]{0, 50, 0};
		data.powerUpPrefabs = new GameObject[6];
		for(int i = 0; i < 6; i++)
			data.powerUpPrefabs[i] = Engine.Prefab(((PowerUpTypes)i).ToString());
		data.powerUpCosts = new int[]{150, 100, 300, 400, 800, -1};
		data.powerUpDescriptions = new string[]{"Double coins", "Coin magnet", "Shield", "Rocket", "All in one", "No pack"};
	}
	
	/// <summary>
	/// A runner with the bones the store puts heads, hair, hats and packs on.
	/// </summary>
	static GameObject Character(string name)
	{
		GameObject character = Runner();
		character.name = name;
		Transform bone = character.transform;
		foreach(string part in new string[]{"base", "root", "waist", "chest", "upperback"})
			bone = Make(part, bone).transform;
		Make("backconnector", bone);
		Make("head", Make("neck", bone).transform);
		return character;
	}
}

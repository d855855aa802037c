// The start's builders of the title and lobby scenes and of the prefabs they instantiate (the
// system OK and yes/no popups; the fade is made in code by MainGameManager): the objects and fields
// that TitleUIManager, LobbyUIManager and their panels look up, blank sprites for art. UI sits under
// a centre anchor in the middle of the screen. A parent is placed once its children are in it (a
// child keeps its world position when it is parented).
using UnityEngine;

public static partial class Builders
{
	const string POPUP_OK = "UI/Prefabs/CtrlPopupSystemOk";
	const string POPUP_YES_NO = "UI/Prefabs/CtrlPopupSystemYesNo";

	static partial void RegisterTitleAndLobby()
	{
		Engine.RegisterPrefab(POPUP_OK, BuildPopupSystemOk);
		Engine.RegisterPrefab(POPUP_YES_NO, BuildPopupSystemYesNo);
		Engine.RegisterScene("title", BuildTitle);
		Engine.RegisterScene("lobby", BuildLobby);
	}

	/// <summary>
	/// Builds the OK popup as a scene root (null parent) holding one button and a caption and a
	/// text label, stored straight into the CtrlPopupSystemOk fields that read them.
	/// </summary>
	static GameObject BuildPopupSystemOk()
	{
		CtrlPopupSystemOk popup = Obj<CtrlPopupSystemOk>("CtrlPopupSystemOk", null);
		popup.m_btnOk = SpriteButton("BtnOk", popup.gameObject);
		popup.m_labelCaption = Label("LabelCaption", popup.gameObject);
		popup.m_labelText = Label("LabelText", popup.gameObject);
		return popup.gameObject;
	}

	/// <summary>
	/// Same shape as the OK popup but with two buttons, yes and no, on CtrlPopupSystemYesNo.
	/// </summary>
	static GameObject BuildPopupSystemYesNo()
	{
		CtrlPopupSystemYesNo popup = Obj<CtrlPopupSystemYesNo>("CtrlPopupSystemYesNo", null);
		popup.m_btnYes = SpriteButton("BtnYes", popup.gameObject);
		popup.m_btnNo = SpriteButton("BtnNo", popup.gameObject);
		popup.m_labelCaption = Label("LabelCaption", popup.gameObject);
		popup.m_labelText = Label("LabelText", popup.gameObject);
		return popup.gameObject;
	}

	/// <summary>
	/// The title's tree puts a TitleUIManager at the root and a centre anchor carrying the two
	/// buttons; hero, boss and clear views sit directly under the root, so placing the anchor does
	/// not move them.
	/// </summary>
	static void BuildTitle()
	{
		TitleUIManager title = Obj<TitleUIManager>("Title", null);
		GameObject root = title.gameObject;
		title.m_anchorCenter = AnchorCenter(root);
		title.m_btnGameStart = SpriteButton("BtnGameStart", title.m_anchorCenter.gameObject);
		title.m_btnLogin = SpriteButton("BtnLogin", title.m_anchorCenter.gameObject);
		// Resources.Load hands back the prefab as a template object, not an instance; the same
		// path string is the one the OK builder is registered under.
		title.m_objPopupSystemOk = Resources.Load(POPUP_OK);
		title.m_objPopupSystemYesNo = Resources.Load(POPUP_YES_NO);
		// Three hero views named HeroView_0 to HeroView_2 and eight boss views BossView_0 to
		// BossView_7, each created inactive.
		title.m_objHeroViews = HiddenViews("HeroView_", 3, root);
		title.m_objBossViews = HiddenViews("BossView_", 8, root);
		// With a count of 1 HiddenViews uses the bare name "AllClearFx", and [0] takes its only
		// element.
		title.m_objAllClearFx = HiddenViews("AllClearFx", 1, root)[0];
		// Runs after every child is under the anchor, so they all move with it.
		PlaceAtScreenCentre(title.m_anchorCenter);
	}

	/// <summary>
	/// Builds the lobby: a tagged main camera, a LobbyUIManager whose widgets and panels hang off
	/// the centre anchor, and hero views as separate scene roots.
	/// </summary>
	static void BuildLobby()
	{
		GameObject camera = Obj("Main Camera", null);
		// The tag is what Camera.main looks up; BulletStayRange reaches MoveCamera through
		// Camera.main.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<MoveCamera>();

		LobbyUIManager lobby = Obj<LobbyUIManager>("Lobby", null);
		lobby.m_anchorCenter = AnchorCenter(lobby.gameObject);
		GameObject center = lobby.m_anchorCenter.gameObject;
		lobby.m_objPopupSystemOk = Resources.Load(POPUP_OK);
		lobby.m_objPopupSystemYesNo = Resources.Load(POPUP_YES_NO);
		lobby.m_labelNowGoldInfo = Label("LabelGold", center);
		lobby.m_btnInfinityGameStart = SpriteButton("BtnInfinityGameStart", center);
		// Lock and open sprites are children of the infinity button, so they follow it.
		lobby.m_sprInfinityLock = Sprite("InfinityLock", lobby.m_btnInfinityGameStart.gameObject, "");
		lobby.m_sprInfinityOpen = Sprite("InfinityOpen", lobby.m_btnInfinityGameStart.gameObject, "");
		lobby.m_btnStageSelect = SpriteButton("BtnStageSelect", center);
		lobby.m_btnChangeChar = SpriteButton("BtnChangeChar", center);
		lobby.m_btnBuyGold1 = SpriteButton("BtnBuyGold1", center);
		lobby.m_btnBuyGold2 = SpriteButton("BtnBuyGold2", center);
		lobby.m_btnActiveSound = SpriteButton("BtnActiveSound", center);
		// A one-element array holding only the "on" icon.
		lobby.m_sprSoundIcons = new UISprite[] { Sprite("SoundOn", lobby.m_btnActiveSound.gameObject, "") };
		lobby.m_btnShowScore = SpriteButton("BtnShowScore", center);
		lobby.m_btnShowAchievement = SpriteButton("BtnShowAchievement", center);
		lobby.m_btnLowQuality = SpriteButton("BtnLowQuality", center);
		lobby.m_sprLowQualityIcons = new UISprite[] { Sprite("LowQualityOn", lobby.m_btnLowQuality.gameObject, "") };

		// One view, upgrade panel and (for the two heroes that are sold) info panel per hero type.
		lobby.m_charViews = new GameObject[3];
		lobby.m_heroSelectViewAnis = new HeroSelectViewAni[3];
		lobby.m_charUpgrades = new GameObject[3];
		lobby.m_charInfos = new GameObject[3];
		// i is cast to E_HERO_TYPE, so hero type values 0, 1 and 2 map to the same array indices.
		for (int i = 0; i < 3; i++)
		{
			// Null parent: each view is a scene root, outside the anchor that PlaceAtScreenCentre
			// moves.
			GameObject view = Obj("HeroView_" + i, null);
			Animation anim = view.AddComponent<Animation>();
			// Idle loops while select plays once; once select stops, HeroSelectViewAni's Update
			// finds nothing playing and crossfades back to idle.
			anim["idle"].wrapMode = WrapMode.Loop;
			anim["select"].wrapMode = WrapMode.Once;
			lobby.m_heroSelectViewAnis[i] = view.AddComponent<HeroSelectViewAni>();
			lobby.m_charViews[i] = view;
			lobby.m_charUpgrades[i] = HeroUpgrade((E_HERO_TYPE)i, center);
			// Index 0 of m_charInfos stays null, so the panel exists only for types 1 and 2, named
			// CharInfo_1 and CharInfo_2.
			if (i > 0)
				lobby.m_charInfos[i] = CharInfo((E_HERO_TYPE)i, center);
		}
		// Both popups are built under the anchor before it is placed, so they move with it.
		lobby.m_ctrlPopupSelectStage = StageSelect(center);
		lobby.m_ctrlPopupBuyGold = BuyGold(center);
		PlaceAtScreenCentre(lobby.m_anchorCenter);
	}

	// Eight slots; each CtrlUpgradeSlot finds its widgets by these names.
	static GameObject HeroUpgrade(E_HERO_TYPE type, GameObject parent)
	{
		// The name takes the enum's int value, e.g. HeroUpgrade_2 for type 2.
		CtrlHeroUpgrade upgrade = Obj<CtrlHeroUpgrade>("HeroUpgrade_" + (int)type, parent);
		upgrade.m_heroType = type;
		upgrade.m_labelName = Label("LabelName", upgrade.gameObject);
		upgrade.m_upgradeSlots = new CtrlUpgradeSlot[8];
		for (int i = 0; i < 8; i++)
		{
			CtrlUpgradeSlot slot = Obj<CtrlUpgradeSlot>("Slot_" + i, upgrade.gameObject);
			Label("Label_name", slot.gameObject);
			Label("info", slot.gameObject);
			Label("Label_price", slot.gameObject);
			// The return values are discarded; only Label_Max gets text, starting as "MAX".
			Label("Label_Max", slot.gameObject).text = "MAX";
			Sprite("coin", slot.gameObject, "");
			SpriteButton("BtnUpgrade", slot.gameObject);
			upgrade.m_upgradeSlots[i] = slot;
		}
		return upgrade.gameObject;
	}

	static GameObject CharInfo(E_HERO_TYPE type, GameObject parent)
	{
		CtrlPopupCharInfo info = Obj<CtrlPopupCharInfo>("CharInfo_" + (int)type, parent);
		info.m_heroType = type;
		info.m_btnBuy = SpriteButton("BtnBuyChar", info.gameObject);
		info.m_labelCost = Label("LabelCost", info.gameObject);
		info.m_labelName = Label("LabelName", info.gameObject);
		info.m_labelDec = Label("LabelDec", info.gameObject);
		info.m_labelSkill1 = Label("LabelSkill1", info.gameObject);
		info.m_labelSkill2 = Label("LabelSkill2", info.gameObject);
		return info.gameObject;
	}

	// Four pages side by side, one scroll gap apart, ten stage slots each.
	static GameObject StageSelect(GameObject parent)
	{
		CtrlPopupStageSelect popup = Obj<CtrlPopupStageSelect>("PopupStageSelect", parent);
		GameObject go = popup.gameObject;
		popup.m_btnExit = SpriteButton("BtnStageExit", go);
		popup.m_btnLeft = SpriteButton("BtnLeft", go);
		popup.m_btnRight = SpriteButton("BtnRight", go);
		popup.m_labelStageInfo = Label("LabelStageInfo", go);
		popup.m_objPages = new GameObject[4];
		// Forty slots, four pages of ten, in one flat array indexed by stage.
		popup.m_ctrlStageSlots = new CtrlStageSlot[40];
		for (int nPage = 0; nPage < 4; nPage++)
		{
			GameObject page = Obj<CtrlStagePage>("Page_" + (nPage + 1), go).gameObject;
			popup.m_objPages[nPage] = page;
			// Page nPage fills slots nPage*10 to nPage*10+9, e.g. page 2 fills 20 to 29, named
			// Stage_21 to Stage_30.
			for (int i = nPage * 10; i < nPage * 10 + 10; i++)
				popup.m_ctrlStageSlots[i] = StageSlot(i, page);
			// Set after the page's slots are parented; page n sits n scroll gaps to the right,
			// reading m_fScrollGap as the component holds it at build time.
			page.transform.localPosition = new Vector3(nPage * popup.m_fScrollGap, 0, 0);
		}
		return go;
	}

	static CtrlStageSlot StageSlot(int nStage, GameObject page)
	{
		// A plain Button object carries the CtrlStageSlot; names and label are 1-based while
		// m_nStageIndex is 0-based, so index 0 shows "1".
		GameObject go = Button("Stage_" + (nStage + 1), page).gameObject;
		CtrlStageSlot slot = go.AddComponent<CtrlStageSlot>();
		slot.m_nStageIndex = nStage;
		slot.m_sprBackOpen = Sprite("BackOpen", go, "");
		slot.m_sprBackClear = Sprite("BackClear", go, "");
		slot.m_sprBackLock = Sprite("BackLock", go, "");
		slot.m_sprLockIcon = Sprite("LockIcon", go, "");
		Label("LabelStage", go).text = (nStage + 1).ToString();
		slot.m_sprStarsBack = new UISprite[3];
		slot.m_sprStars = new UISprite[3];
		// Three back-and-front star pairs: StarBack_0 with Star_0, and so on to index 2.
		for (int i = 0; i < 3; i++)
		{
			slot.m_sprStarsBack[i] = Sprite("StarBack_" + i, go, "");
			slot.m_sprStars[i] = Sprite("Star_" + i, go, "");
		}
		return slot;
	}

	// The four products; their store ids are set in the prefab, so these are placeholders.
	static GameObject BuyGold(GameObject parent)
	{
		CtrlPopupBuyGold popup = Obj<CtrlPopupBuyGold>("PopupBuyGold", parent);
		GameObject go = popup.gameObject;
		popup.m_labelTitle = Label("LabelTitle", go);
		popup.m_btnExit = SpriteButton("BtnGoldExit", go);
		popup.m_btnBuyGold1000 = SpriteButton("BtnBuyGold1000", go);
		popup.m_btnBuyGold3000 = SpriteButton("BtnBuyGold3000", go);
		popup.m_btnBuyGold5000 = SpriteButton("BtnBuyGold5000", go);
		popup.m_btnBuyGold10000 = SpriteButton("BtnBuyGold10000", go);
		popup.m_label3000 = Label("Label3000", go);
		popup.m_label5000 = Label("Label5000", go);
		popup.m_label10000 = Label("Label10000", go);
		popup.m_label30000 = Label("Label30000", go);
		// Ids follow the order of the four buy buttons above.
		popup.m_strCashItemsID = new string[] { "gold_1000", "gold_3000", "gold_5000", "gold_10000" };
		return go;
	}

	// NGUI's centre anchor: the middle of the screen, where the popups open.
	static UIAnchor AnchorCenter(GameObject parent)
	{
		return Obj<UIAnchor>("AnchorCenter", parent);
	}

	static void PlaceAtScreenCentre(UIAnchor anchor)
	{
		// Integer division: a 1281-pixel-wide screen gives x = 640. The position is local to the
		// scene root that is its parent.
		anchor.transform.localPosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
	}

	// Views that the title shows by progress, hidden until then; a blank sprite each.
	static GameObject[] HiddenViews(string name, int count, GameObject parent)
	{
		GameObject[] views = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			// An index is appended only for more than one view, e.g. "BossView_" with i = 3 gives
			// "BossView_3".
			views[i] = Sprite(count > 1 ? name + i : name, parent, "").gameObject;
			views[i].SetActive(false);
		}
		return views;
	}

	// A button with a blank sprite for its art, so that show lists it.
	static CButton SpriteButton(string name, GameObject parent)
	{
		// Button makes the CButton object; the UISprite goes on that same object.
		CButton button = Button(name, parent);
		button.gameObject.AddComponent<UISprite>();
		return button;
	}
}

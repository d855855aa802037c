// The start's builder of the endless battle scene (battle_map_01_n_i): the stage battle's scene
// (Battle.cs) without the HUD's stars, with the hero upgrade popups that a level-up opens, one per
// hero type, hidden until then; and the endless result popup (the stage's without its stars).
using UnityEngine;

public static partial class Builders
{
	static partial void RegisterEndless()
	{
		Engine.RegisterScene("battle_map_01_n_i", BuildEndless);
		Engine.RegisterPrefab("UI/Prefabs/CtrlPopupResultInfinity", () => PopupResult("CtrlPopupResultInfinity").gameObject);
	}

	static void BuildEndless()
	{
		InGameUIManager ui = BuildBattle();
		// Stars rate stage battles only: nothing sets them here.
		foreach (UISprite star in ui.m_sprStars)
			star.gameObject.SetActive(false);
		ui.m_heroUpgradePopups = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			ui.m_heroUpgradePopups[i] = HeroUpgrade((E_HERO_TYPE)i, ui.m_uiAnchorCenter.gameObject);
			ui.m_heroUpgradePopups[i].SetActive(false);
		}
	}
}

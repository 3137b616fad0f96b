/*
 * Class chooser that lists one entry per defined hero class, skipping NONE, and passes the clicked
 * class to the callback given to Show before destroying itself.
 */
using System;
using UnityEngine;

public class HeroClassChooserWindow : MonoBehaviour {

	public GameObject HeroClassEntryUI_Prefab;

	public GameObject HeroClassList_GO;

	//PRIVATE
	private Action<HeroClassesDefinitions.HeroClassDefinition> OnHeroClassChoosen;

	//PUBLIC
	public void Show(Action<HeroClassesDefinitions.HeroClassDefinition> OnHeroClassChoosen) {
		//SETUP LOCAL DATA
		this.OnHeroClassChoosen = OnHeroClassChoosen;

		foreach(HeroClassesDefinitions.HeroClassDefinition heroClass in GameInfoManager.instance.HeroClassDefinitions.HeroClassesList) {
			if (heroClass.HeroClass != LegendaryGlobals.HERO_CLASS.NONE) {
				var entry = Utils.CreateGameObject<HeroClassEntryUI>(HeroClassEntryUI_Prefab, HeroClassList_GO.transform, false);
				entry.HeroClass = heroClass;
				// Each entry reports clicks through this handler.
				entry.OnHeroClassClicked += OnHeroClassClicked;
			}
		}
	}

	private void OnHeroClassClicked(HeroClassesDefinitions.HeroClassDefinition _heroClass) {
		if(OnHeroClassChoosen != null) {
			OnHeroClassChoosen(_heroClass);
		}

		Destroy(gameObject);
	}

	public void BackButtonClicked() {
		// Back reuses the click path with null, which callers read as no selection.
		OnHeroClassClicked(null);
	}

}

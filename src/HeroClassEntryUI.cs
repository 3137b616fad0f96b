/*
 * One row in the class chooser: assigning HeroClass fills the name, description, colours and image
 * and adds a talent entry, and the button reports that class through OnHeroClassClicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeroClassEntryUI : MonoBehaviour {
	/// <summary>
	/// Public delegate field; the chooser subscribes to it with +=.
	/// </summary>
	public Action<HeroClassesDefinitions.HeroClassDefinition> OnHeroClassClicked;

	public GameObject HeroClassTalentEntryUI_Prefab;

	public Image ClassPortraitBorder_Image;
	public Image Class_Image;

	public Text ClassName_Text;
	public Text ClassDescription_Text;

	public GameObject TalentPlace_GO;

	//PRIVATE
	private HeroClassesDefinitions.HeroClassDefinition heroClass;

	public HeroClassesDefinitions.HeroClassDefinition HeroClass {
		get {
			return heroClass;
		}

		set {
			heroClass = value;
			// Setup runs on every assignment and creates a new talent entry each time.
			Setup();
		}
	}

	public void ButtonClicked() {
		if(OnHeroClassClicked != null) {
			OnHeroClassClicked(HeroClass);
		}
	}

	private void Setup() {
		ClassName_Text.text = HeroClass.HeroName.ToString().ToUpper();
		ClassDescription_Text.text = HeroClass.HeroDescription;

		ClassName_Text.color = HeroClass.HeroDataUI.ClassColor;
		Class_Image.sprite = HeroClass.HeroDataUI.ClassImage;
		ClassPortraitBorder_Image.color = HeroClass.HeroDataUI.ClassColor;

		Utils.CreateGameObject<HeroClassTalentEntryUI>(HeroClassTalentEntryUI_Prefab, TalentPlace_GO.transform, false).Setup(HeroClass);
	}
}

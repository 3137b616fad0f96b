/*
 * Prompt with up to three buttons plus close; each reports its OPTION_CHOOSEN value to the
 * callback and then destroys the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromptWindowAdvanced : MonoBehaviour {

	/// <summary>
	/// Declared order gives CLOSE the value 2 and THIRD_BUTTON the value 3, so any casts or stored
	/// integers must follow this order, not the button order.
	/// </summary>
	public enum OPTION_CHOOSEN {
		FIRST_BUTTON,
		SECOND_BUTTON,
		CLOSE,
		THIRD_BUTTON
	}

	public Text Description_Text;

	public Text ButtonFirstTitle_Text;
	public Text ButtonSecondTitle_Text;
	public Text ButtonThirdTitle_Text;

	public GameObject Button_1_GO;
	public GameObject Button_2_GO;
	public GameObject Button_3_GO;

	//PRIVATE
	private Action<OPTION_CHOOSEN> OnOptionChoosen;

	//PUBLIC
	public void Show(string _description, string _buttonFirstTitle, Action<OPTION_CHOOSEN> OnOptionChoosen, string _buttonSecondTitle = null, string _buttonThirdTitle = null) {
		//SETUP LOCAL DATA
		this.OnOptionChoosen = OnOptionChoosen;

		Description_Text.text = _description;

		ButtonFirstTitle_Text.text = _buttonFirstTitle;
		ButtonSecondTitle_Text.text = _buttonSecondTitle;
		ButtonThirdTitle_Text.text = _buttonThirdTitle;

		// A null title hides its button; an empty string still shows it with blank text.
		Button_1_GO.SetActive(_buttonFirstTitle == null ? false : true);
		Button_2_GO.SetActive(_buttonSecondTitle == null ? false : true); 
		Button_3_GO.SetActive(_buttonThirdTitle == null ? false : true);
	}

	public void FirstButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(OPTION_CHOOSEN.FIRST_BUTTON);
		}

		Destroy(gameObject);
	}

	public void SencondButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(OPTION_CHOOSEN.SECOND_BUTTON);
		}

		Destroy(gameObject);
	}

	public void ThirdButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(OPTION_CHOOSEN.THIRD_BUTTON);
		}

		Destroy(gameObject);
	}

	/// <summary>
	/// Close reports CLOSE rather than nothing, so callers can tell it apart from a button choice.
	/// </summary>
	public void CloseButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(OPTION_CHOOSEN.CLOSE);
		}

		Destroy(gameObject);
	}

}

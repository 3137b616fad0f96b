/*
 * Yes/no prompt: the description is shown, the No button appears only when a callback is given,
 * and either button reports true or false to that callback before the window destroys itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromptWindow : MonoBehaviour {

	public Text Description_Text;

	public GameObject NOButton_GO;

	//PRIVATE
	private Action<bool> OnOptionChoosen;

	//PUBLIC
	public void Show(string _description, Action<bool> OnOptionChoosen = null) {
		//SETUP LOCAL DATA
		this.OnOptionChoosen = OnOptionChoosen;

		NOButton_GO.gameObject.SetActive((OnOptionChoosen == null ? false : true));

		Description_Text.text = _description;
	}

	public void YesButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(true);
		}

		Destroy(gameObject);
	}

	public void NoButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(false);
		}

		Destroy(gameObject);
	}

}

/*
 * Text-input prompt whose confirm and close buttons both pass the current input text to the
 * callback, with true for confirm and false for close, then destroy the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PromptWindowInputField : MonoBehaviour {

	public Text ButtonTitle_Text;
	public Text Title_Text;
	public InputField Message_Input;

	//PRIVATE
	private Action<bool, string> OnOptionChoosen;

	//PUBLIC
	public void Show(string _title, string _buttonTitle, string _defaultInputValue, Action<bool, string> OnOptionChoosen) {
		//SETUP LOCAL DATA
		this.OnOptionChoosen = OnOptionChoosen;

		ButtonTitle_Text.text = _buttonTitle;
		Title_Text.text = _title;

		// An empty default leaves whatever text the input field already holds.
		if (_defaultInputValue != string.Empty) {
			Message_Input.text = _defaultInputValue;
		}
	}

	public void ButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(true, Message_Input.text);
		}

		Destroy(gameObject);
	}

	public void CloseButtonClicked() {
		if(OnOptionChoosen != null) {
			OnOptionChoosen(false, Message_Input.text);
		}

		Destroy(gameObject);
	}

}

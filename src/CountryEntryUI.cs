/*
 * One row of the country picker: assigning Country fills in its name and flag, and a click passes
 * that country to any subscriber of OnCountryClicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class CountryEntryUI : MonoBehaviour
{
    public Action<CountryScriptable> OnCountryClicked;

    public Text Country_Text;
    public Image CountryFlag_Image;

    private CountryScriptable country;

    public CountryScriptable Country
    {
        get { return country; }
        set
        {
            country = value; 
            // Setup reads the new value's fields, so the assigned country must not be null.
            Setup();
        }
    }

    public void ButtonClicked ()
    {
        if (OnCountryClicked != null)
        {
            OnCountryClicked(Country);
        }
    }

    private void Setup ()
    {
		Country_Text.text = Country.Country_Name;
		CountryFlag_Image.sprite = Country.Flag_Icon;
    }
}

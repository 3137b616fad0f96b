/*
 * Fills a list with one CountryEntryUI per country from the asset manager's country list. It
 * reports the clicked country to the caller's callback and then destroys itself.
 */
using UnityEngine;


public class CountryChooser : MonoBehaviour
{
    public GameObject CountryEntryUI_Prefab;
    public GameObject CountryList_GO;

    /// <summary>
    /// Stored by Show or ShowAvailableLanguages and invoked from CountrySelected.
    /// </summary>
    private System.Action<CountryScriptable> OnCountryChoosen;


    public void Show(System.Action<CountryScriptable> OnCountryChoosen)
	{
	    this.OnCountryChoosen = OnCountryChoosen;
	    foreach (CountryScriptable country in AssetManager.instance.CountryManager.CountryList)
	    {
            // Entries coded "UNKNOWN" are left out of the picker.
            if (country.Country_Code != "UNKNOWN")
            {
                CountryEntryUI new_entry_UI = Utils.CreateGameObject<CountryEntryUI>(CountryEntryUI_Prefab, CountryList_GO.transform);
                new_entry_UI.Country = country;
                new_entry_UI.OnCountryClicked += CountrySelected;
            }
	    }
	}

    public void ShowAvailableLanguages(System.Action<CountryScriptable> OnCountryChoosen)
    {
        this.OnCountryChoosen = OnCountryChoosen;
        foreach (CountryScriptable country in AssetManager.instance.CountryManager.CountryList)
        {
            // Only the entries coded "GB" and "CZ" are offered here.
            if ((country.Country_Code == "GB") ||
                (country.Country_Code == "CZ"))
            {
                CountryEntryUI new_entry_UI = Utils.CreateGameObject<CountryEntryUI>(CountryEntryUI_Prefab, CountryList_GO.transform);
                new_entry_UI.Country = country;
                new_entry_UI.OnCountryClicked += CountrySelected;
            }
        }
    }

    private void CountrySelected(CountryScriptable _country)
	{
	    if (OnCountryChoosen != null)
	    {
	        OnCountryChoosen(_country);
	    }

		// Runs after the callback, so the caller receives the choice before the window goes away.
		Destroy (gameObject);
	}

	public void BackButtonClicked ()
	{
		// Reports null, which callers such as EditGuildProfileWindow treat as no choice.
		CountrySelected (null);
	}
}

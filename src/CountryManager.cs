using UnityEngine;
using System.Collections.Generic;

public class CountryManager : MonoBehaviour
{
    /// <summary>
    /// Returned for codes not in the list; choosers skip its code "UNKNOWN".
    /// </summary>
    public CountryScriptable DefaultCountry;

    public List<CountryScriptable> CountryList = new List<CountryScriptable>();

    public CountryScriptable GetCountry(string countryCode)
    {
        foreach (CountryScriptable current in CountryList)
        {
            if (current.Country_Code == countryCode)
                return current;
        }
        return DefaultCountry;
    }
}

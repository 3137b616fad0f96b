/*
 * Shows a five-star rating row. A rating saved in PlayerPrefs is restored on start, each click is
 * saved, and choosing the top star tells the server the rate button was used, then opens the
 * rating page and removes the chooser.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RateMeStarsChooser : MonoBehaviour {
	int StarsRated = 0;
	public List<GameObject> StarsListGO = new List<GameObject>();

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.HasKey("RateMeStarsRated"))
		{
			StarsRated = PlayerPrefs.GetInt("RateMeStarsRated");
			RefreshStarsRated();
		}


	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// True only when the rate button has not been used and the rate-me reward has been claimed.
	/// </summary>
	public static bool ShouldShowChooser()
	{
		if(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRateButtonClicked == 0 && GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRewardClaimed == 1)
		{
			return true;
		}
		return false;

	}

	/// <summary>
	/// Ratings are zero-based: a rating of n lights stars 0 through n, so 2 lights three stars and
	/// 4 lights all five. The first loop assumes the list has five stars.
	/// </summary>
	void RefreshStarsRated()
	{
		for(int i = 0; i < 5;i++)
		{
			StarsListGO[i].SetActive(false);
		}
		for(int i = 0; i < StarsRated+1; i++)
		{
			StarsListGO[i].SetActive(true);
		}
	}

	public void StarClicked(int starNumber)
	{
		StarsRated = starNumber;
		// Index 4 is the fifth star, the only choice that reports to the server.
		if(StarsRated == 4)
		{
			GameSparksManager.instance.RateMeButtonClicked(1,OnRateMeButtonClicked);
		}
		
		PlayerPrefs.SetInt("RateMeStarsRated", StarsRated);
		PlayerPrefs.Save();


		RefreshStarsRated();
	}

	void OnRateMeButtonClicked()
	{
		GameInfoManager.instance.PlayerInfo.PlayerDataExtended.RateMeRateButtonClicked = 1;
		BrivaVia.Lantelin.RateMe.OpenRateMe();
		Destroy(gameObject);
	}



}

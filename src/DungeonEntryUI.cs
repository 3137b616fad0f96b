/*
 * One button row for a dungeon. Setting Dungeon fills in its colour, portrait, name and time left.
 * Once all data is loaded, a day-restricted dungeon restarts a RefreshLabel timer that runs every
 * second. Clicking opens the dungeon missions panel, and disabling the row stops the timer.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DungeonEntryUI : MonoBehaviour {

	public Text DungenTitle_Text;
	public Text DungeonTimeLeft_Text;
	public Image DungeonIcon_Image; 
	public Image DungeonBack_Image;

	public Button Button;

	private DungeonDefinitions.DungeonDefinition dungeon;
	public DungeonDefinitions.DungeonDefinition Dungeon
	{
		get
		{
			return dungeon;
		}
		set
		{
			dungeon = value;
			DungeonBack_Image.color = Dungeon.UIData.Color;
			DungeonIcon_Image.sprite = Dungeon.UIData.GetPortrait();
			DungenTitle_Text.text = Dungeon.DungeonName.ToUpper();
			DungeonTimeLeft_Text.text = Utils.GetTimeLeftToTimestamp(Dungeon.GetDateWhenDungeonClose());
			// A dungeon with neither month-day nor week-day restrictions shows the fixed "Ends
			// soon!" text instead of a countdown.
			if(!Dungeon.IsMonthDaysRestricted() && !Dungeon.IsWeekDaysRestricted())
				{
					DungeonTimeLeft_Text.text = "Ends soon!";
				}
			if(GameInfoManager.instance.AllDataLoaded)
			{
				if(Dungeon.IsMonthDaysRestricted() || Dungeon.IsWeekDaysRestricted())
				{
					// CancelInvoke first drops any earlier timer, so assigning Dungeon again does
					// not stack repeating calls.
					CancelInvoke();
					InvokeRepeating("RefreshLabel",0,1);
				}
			}
		}
	}
	public void ButtonClicked()
	{
		QuestsMenuManager.instance.DungeonMissionsPanel.SetupPanel(Dungeon);
		QuestsMenuManager.instance.DungeonMissionsPanel.ShowPanel(ImmortalUIManager.instance.LastPanel);
	}
	public void OnDisable()
	{
		// Enabling the row again does not restart the timer; it only resumes when Dungeon is set
		// again.
		CancelInvoke();
	}
	public void OnEnable()
	{
	
	}
	private void RefreshLabel()
	{
		DungeonTimeLeft_Text.text = Utils.GetLocalizedText("Term","Ends") + " " + Utils.GetTimeLeftToTimestamp(Dungeon.GetDateWhenDungeonClose());
	}
}

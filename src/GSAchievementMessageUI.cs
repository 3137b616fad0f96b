/*
 * Shows one achievement notification. Assigning Message sets the localized title, subtitle and
 * summary terms and adds one gem reward entry under the rewards list. Closing asks the
 * notification panel for its next message and destroys this object.
 */
using UnityEngine;

using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using UnityEngine.UI;
using I2.Loc;

public class GSAchievementMessageUI : MonoBehaviour
{
	public Localize Title_Loc;
	public Localize SubTitle_Loc;
	public Localize Summary_Loc;
	public GameObject GenericReward_Prefab;
	public GameObject RewardsList_GO;
	private AchievementEarnedMessage message;
    


    public AchievementEarnedMessage Message
    {
        get
        {
            return message;
        }

        set
        {
            message = value;
            // Each assignment runs Setup again, which sets the terms and adds another reward
            // entry.
            Setup();
        }
    }

    private void Setup()
	{
        Title_Loc.SetTerm(Message.Title);
        SubTitle_Loc.SetTerm(Message.SubTitle);
        Summary_Loc.SetTerm(Message.Summary);
        GenericRewardUI _rewardUI = Utils.CreateGameObject<GenericRewardUI>(GenericReward_Prefab, RewardsList_GO.transform, false, false);
        // Currency6Earned is parsed with int.Parse, so a null or non-numeric value throws here.
        _rewardUI.Item = new GameItems.GameItem("GEMS",int.Parse(Message.Currency6Earned));
	}
	public void CloseButton_Clicked()
	{
		ImmortalUIManager.instance.NotificationPanel.ShowNextMessage();
		Destroy(gameObject);
	}
}

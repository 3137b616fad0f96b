/*
 * Opens a reward pack. SpawnCards shows the loading screen and asks the server to open the pack.
 * On success the callback charges the pack's current price, records the opening, places one card
 * per slot and grants all items. Each card reports back when it is revealed, and once the number
 * of reveals reaches the number of cards placed, OnAllRewardsOpened fires. On failure it fires
 * right away instead, and the loading screen is hidden on both paths.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using GameSparks.Core;
using System;

public class PackOpeningEffect : MonoBehaviour {

    public LegendaryGlobals.REWARD_PACK_ID PackID;
    public GameObject CardReward_Prefab;

    public List<GameObject> CardPlaces;

    /// <summary>
    /// Raised when the last placed card is revealed, or at once when the server fails to open the
    /// pack.
    /// </summary>
    public System.Action OnAllRewardsOpened;

    private ObscuredInt RewardsTotal = 0;
    private ObscuredInt RewardsOpened = 0;

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void PlaySpinningAudio()
    {
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.PACKOPEN_SPINNING);
    }

    public void PlayExplosionAudio()
    {
        ImmortalUIManager.instance.OpenPacksPanel.CameraShakeEffect.Shake();
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.PACKOPEN_EXPLOSION);
    }

    public void SpawnCards()
    {
        ImmortalUIManager.instance.LoadingScreen.Show();
        GameSparksManager.instance.OpenCardPack(PackID, OnPackOpened);
    }

    private void OnPackOpened(GameItems itemsInfo, bool result)
    {
        if (result == true)
        {
            if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.OPEN_STARTER_PACK).IsFinished == false)
            {
                TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.OPEN_STARTER_PACK).MarkAsFinished();
            }

            // The price comes from the pack's current tier and is taken locally only after the
            // server reports success.
            GameInfoManager.instance.PlayerCurrecy.SubVC(GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(PackID).CurrencyType, GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(PackID).GetCurrentTier().Price);
            GameInfoManager.instance.PlayerInfo.PlayerDataExtended.IncreasePacksOpened(PackID, 1);

            // When there are more items than card slots, duplicates are merged first so the items
            // have a better chance of fitting.
            if (itemsInfo.Items.Count > CardPlaces.Count)
            {
                itemsInfo.MargeDuplicates();
            }

            for (int i = 0; i < itemsInfo.Items.Count; i++)
            {
                // Items past the last slot get no card but are still granted by GiveContent below.
                if (i <= CardPlaces.Count - 1)
                {
                    CardReward card = Utils.CreateGameObject<CardReward>(CardReward_Prefab, CardPlaces[i].transform, false, false);
                    // Each card's reveal feeds the counter that triggers OnAllRewardsOpened.
                    card.OnRewardOpened += OnRewardOpened;
                    card.ItemInfo = itemsInfo.Items[i];
                    Debug.Log(card.ItemInfo.ItemId);
                }
            }

            itemsInfo.GiveContent(true, false, false, false);
            // The counters reset for each pack. OnRewardOpened compares against this total, the
            // number of cards spawned.
            RewardsTotal = Mathf.Min(itemsInfo.Items.Count, CardPlaces.Count);
            RewardsOpened = 0;
        }
        else
        {
            if(OnAllRewardsOpened != null)
            {
                OnAllRewardsOpened();
            }
        }

        ImmortalUIManager.instance.LoadingScreen.Hide();
    }

    /// <summary>
    /// Each card reveal adds one. The event fires on the exact reveal that matches the total, e.g.
    /// 5 items and 3 slots give a total of 3, so it fires on the third reveal. With a total of 0 no
    /// card exists, so this path never fires.
    /// </summary>
    private void OnRewardOpened()
    {
        RewardsOpened += 1;

        if (RewardsOpened == RewardsTotal)
        {
            if (OnAllRewardsOpened != null)
            {
                OnAllRewardsOpened();
            }
        }
    }
}

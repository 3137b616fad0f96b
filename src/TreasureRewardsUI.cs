/*
 * Reveals a set of rewards one at a time. Rewards must be assigned before Run. Run clears the list
 * and starts the reveal, or with no items raises the callback and destroys itself. For each item,
 * the reveal shows a large non-interactive view with a sound and spawn effect. It adds the item to
 * the list, waits AnimDelay and removes the large view. After the last item it raises
 * OnAllRewardsAwared and makes the back shadow clickable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

//Treasure Rewards Imest!
public class TreasureRewardsUI : MonoBehaviour
{
    public GameObject RewardPrefab;
    public GameObject RewardsList_GO;
    public GameObject MainReward_GO;
    public GameObject SpawnCardParticleParent_GO;
    public Button BackShadow_Button;
    public DOTweenAnimation ShowCardAnim;
    public GameObject ShowCardImpactParticlePrefab;

    public Action OnAllRewardsAwared;

    GameItems rewards;
    public float AnimDelay = 1.0f;

    public GameItems Rewards
    {
        get
        {
            return rewards;
        }

        set
        {
            rewards = value;
        }
    }

    public void Run(bool _showBackShadow=false)
    {
        if(Rewards!=null)
        {
            if(Rewards.Items.Count>0)
            {
                Utils.DestroyAllChildren(RewardsList_GO.transform);

                StartCoroutine("ShowRewards");
            }
            else
            {
                if(OnAllRewardsAwared!=null)
                {
                    OnAllRewardsAwared();
                }

                // Destroy takes effect at the end of the frame, so the back shadow line below
                // still runs on this path.
                Destroy(gameObject);
            }
            
        }
        else
        {
            Debug.LogError("No rewards to display! Setup REWARDS first before calling Run()");
        }

        // This runs on every path, including when Rewards is null.
        BackShadow_Button.gameObject.SetActive(_showBackShadow);
    }



    void AddItemToList(GameItems.GameItem item)
    {
        
        GenericRewardUI itemUI = Utils.CreateGameObject<GenericRewardUI>(RewardPrefab, (RewardsList_GO.transform));
        itemUI.Item = item;

    }

    IEnumerator ShowRewards()
    {
        foreach (var reward in Rewards.Items)
        {
            Debug.Log("rarka2: " + reward.Rarity);
            GenericRewardUI itemUI = Utils.CreateGameObject<GenericRewardUI>(RewardPrefab, (MainReward_GO.transform));
            itemUI.Item = reward;
            itemUI.SetAsInteractable(false);
            AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.CARD_REWARD_SPAWNED);
            ShowCardAnim.DORestartAllById("spawnEffect");
            AddItemToList(reward);
            // Four rewards with AnimDelay 1 take about four seconds before the callback fires.
            yield return new WaitForSeconds(AnimDelay);
            Destroy(itemUI.gameObject);
        }

        if(OnAllRewardsAwared!=null)
        {
            OnAllRewardsAwared();
        }

        // The back shadow becomes clickable only once every reward has been shown.
        BackShadow_Button.interactable = true;
    }

    public void SpawnCardImpactParticle()
    {
        Utils.CreateGameObject(ShowCardImpactParticlePrefab, SpawnCardParticleParent_GO.transform, false, true, true);
    }

    public void CloseButton_Clicked()
    {
        
        Destroy(gameObject);
    }


}

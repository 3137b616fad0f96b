/*
 * The store menu panel, which lists the player's decks and the reward pack buttons. Pack buttons
 * are destroyed and rebuilt each time the panel is shown and each time GameSparks data changes.
 * While the starter-pack tutorial part is still available, only the three starter packs appear,
 * highlighted. After that, every pack definition marked available appears. When a fade-out starts,
 * every tween in ShowAnim is restarted.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class StorePanel : MenuPanel {

    public DecksListUI DeckList;

    public GameObject PackList_GO;

    public GameObject RewardPackButtonPrefab;

    public GameObject SectionHitParticle;

    public List<DOTweenAnimation> ShowAnim;

    public void PlaySectionShowAudio()
    {
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SECTION_SHOW);
    }

    public void PlaySectionOverAudio()
    {
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.SECTION_OVER);
    }

    /// <summary>
    /// Rebuilds the pack buttons from the new data before the base panel reacts.
    /// </summary>
    public override void GamesparksDataChanged()
    {
        ShowPacks();
        base.GamesparksDataChanged();
    }

    /// <summary>
    /// Restarts every listed tween after the base fade-out handling.
    /// </summary>
    public override void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
        base.OnFadeOutStarted(panelWeFadeFrom);

        foreach(DOTweenAnimation anim in ShowAnim)
        {
            anim.DORestart();
        }
    }

    /// <summary>
    /// Decks and packs are rebuilt before the base panel shows, so the panel never appears with
    /// stale content.
    /// </summary>
    public override void ShowPanel(MenuPanel lastPanel)
    {
        DeckList.LoadDecks(GameInfoManager.instance.PlayerInfo.PlayerDataExtended, false, 0);
        ShowPacks();
        base.ShowPanel(lastPanel);
    }

    /// <summary>
    /// Opens the rate-me window.
    /// </summary>
    public void SomethingClicked()
    {
        AssetManager.instance.SpawnRateMeWindow();
    }


    public void SomethingClicked2()
    {
    }


    public void SomethingClicked3()
    {
    }

    /// <summary>
    /// Clears the existing buttons first, so repeated calls never stack duplicates.
    /// </summary>
    private void ShowPacks()
    {
        Utils.DestroyAllChildren(PackList_GO.transform);

        // Once the starter-pack tutorial part is no longer available, the normal catalog appears,
        // filtered by each pack's IsPackAvailable.
        if (TutorialManager.instance.GetTutorialPart(LegendaryGlobals.TUTORIAL_PART_ID.OPEN_STARTER_PACK).IsAvailable == false)
        {
            foreach (RewardPackDefinitions.RewardPackDefinition reward in GameInfoManager.instance.RewardPackDefinitions.RewardPacks)
            {
                if (reward.IsPackAvailable == true)
                {
                    RewardPackButtonUI spawnedPack = Utils.CreateGameObject<RewardPackButtonUI>(RewardPackButtonPrefab, PackList_GO.transform, false, false);
                    spawnedPack.RewardPack = reward;
                }
            }
        }
        else
        {
            // Tutorial case: three starter packs in the fixed order red, green, blue, each
            // highlighted.
            RewardPackButtonUI spawnedPack = Utils.CreateGameObject<RewardPackButtonUI>(RewardPackButtonPrefab, PackList_GO.transform, false, false);
            spawnedPack.RewardPack = GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(LegendaryGlobals.REWARD_PACK_ID.STARTER_PACK_RED);
            spawnedPack.ShowHighlight(true, true);

            spawnedPack = Utils.CreateGameObject<RewardPackButtonUI>(RewardPackButtonPrefab, PackList_GO.transform, false, false);
            spawnedPack.RewardPack = GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(LegendaryGlobals.REWARD_PACK_ID.STARTER_PACK_GREEN);
            spawnedPack.ShowHighlight(true, true);

            spawnedPack = Utils.CreateGameObject<RewardPackButtonUI>(RewardPackButtonPrefab, PackList_GO.transform, false, false);
            spawnedPack.RewardPack = GameInfoManager.instance.RewardPackDefinitions.GetRewardDefinition(LegendaryGlobals.REWARD_PACK_ID.STARTER_PACK_BLUE);
            spawnedPack.ShowHighlight(true, true);
        }
    }
}

/*
 * Shows one featured reward. A card reward is shown at zero XP, with both banners and two particle
 * systems tinted by the card's affinity. Any other item hides the banners and leaves particle
 * colours as they were.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardTeaser : MonoBehaviour {

    public Image BannerLeft_Image;
    public Image BannerRight_Image;
    public ParticleSystem Particle_1;
    public ParticleSystem Particle_2;
    public GameObject FeaturedRewardPlace;
    public GameObject GenericRewardPrefab;
    public void Setup(GameItems.GameItem _reward)
    {
        GenericRewardUI newReward = Utils.CreateGameObject<GenericRewardUI>(GenericRewardPrefab, FeaturedRewardPlace.transform, false, false);
        newReward.Item = _reward;
        if(_reward.ItemDefinition.ItemType == LegendaryGlobals.ITEM_TYPE.CARD)
        {
            newReward.Card.PlayerCard.Exp = 0;
            BannerLeft_Image.gameObject.SetActive(true);
            BannerRight_Image.gameObject.SetActive(true);
            LegendaryGlobals.AFFINITY aff = newReward.Card.PlayerCard.CardDefinition.Affinity;
            BannerLeft_Image.color = Utils.GetColorByToken(aff, true);

            BannerRight_Image.color = Utils.GetColorByToken(aff, true); 
            var mainModule = Particle_1.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(Utils.GetColorByToken(aff, true));
            mainModule = Particle_2.main;
            mainModule.startColor = new ParticleSystem.MinMaxGradient(Utils.GetColorByToken(aff, true));

        }
        else
        {
            BannerLeft_Image.gameObject.SetActive(false);
            BannerRight_Image.gameObject.SetActive(false);
        }
    }

}

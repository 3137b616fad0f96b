using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line describing a hero class talent: extra damage against one enemy type.
/// </summary>
public class HeroClassTalentEntryUI : MonoBehaviour
{
    public Text Description_Text;
    public Image Class_Image;

    /// <summary>
    /// Without an argument the entry shows the player's own class talent.
    /// </summary>
    public void Setup(HeroClassesDefinitions.HeroClassDefinition heroClass = null)
    {
        if (heroClass == null)
        {
            heroClass = GameInfoManager.instance.HeroClassDefinitions.GetHeroClassDefinition(GameInfoManager.instance.PlayerInfo.PlayerDataExtended.HeroClass);
        }

        Class_Image.sprite = AssetManager.instance.ImageManager.GetHeroClassIcon(heroClass.HeroClass);
        Description_Text.text = heroClass.HeroName + ": +" + (int)heroClass.TalentEffectAmount + "% damage to "
            + Utils.GetLocalizedText("HeroType", heroClass.TalentEnemyTypeAffected.ToString());
    }
}

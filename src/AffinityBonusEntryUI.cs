/*
 * Builds one text line from a card's definition: it walks every AFFINITY value and adds the
 * localized name of each one the definition is vulnerable to or resistant to, then tints the image
 * with the card's own affinity colour and starts the line with that affinity's name.
 */
using LegendaryGlobals;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line naming the affinities a card is weak to and the ones it resists.
/// </summary>
public class AffinityBonusEntryUI : MonoBehaviour
{
    public Text Description_Text;
    public Image Affinity_Image;

    public void Setup(PlayerCards.PlayerCard cardInfo)
    {
        CardsDefinitions.CardDefinition definition = cardInfo.CardDefinition;
        string weakTo = string.Empty;
        string resists = string.Empty;

        // Each name is added with a leading space, so when none are found the line reads "Name:
        // weak to, resists".
        foreach (AFFINITY affinity in Utils.GetEnumValues<AFFINITY>())
        {
            if (definition.IsVulnerable(affinity))
                weakTo += " " + Utils.GetLocalizedText("Affinity", affinity.ToString());
            if (definition.IsResistant(affinity))
                resists += " " + Utils.GetLocalizedText("Affinity", affinity.ToString());
        }

        Affinity_Image.color = Utils.GetColorByToken(definition.Affinity);
        Description_Text.text = Utils.GetLocalizedText("Affinity", definition.Affinity.ToString()) + ": weak to" + weakTo + ", resists" + resists;
    }
}

/*
 * Shows a rarity and an amount on text fields. Setting Rarity redraws, but setting Amount does
 * not. The amount label appears only above one, so Amount 3 shows "3x".
 */
#region

using UnityEngine;
using UnityEngine.UI;

#endregion

public class CardChanceUI : MonoBehaviour
{
    public Text MaxRarity_Text;
    public Image Portrait;
    public Text Amount_Text;
    public int Amount;

    private int rarity;

    public int Rarity
    {
        get
        {
            return rarity;
        }
        set
        {
            rarity = value;
            RefreshAppearience();
        }
    }

    public void RefreshAppearience()
    {
        MaxRarity_Text.text = Rarity.ToString();
        Amount_Text.text = Amount.ToString() + "x";
        Amount_Text.gameObject.SetActive(Amount > 1);
    }
}

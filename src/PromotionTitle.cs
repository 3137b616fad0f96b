/*
 * Header row for one guild promotion group; setting TitleName stores it and shows it in the label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromotionTitle : MonoBehaviour
{
    public Text TitleName_Text;
    private string titleName;

    public string TitleName
    {
        get { return titleName; }
        set
        {
            titleName = value;
            TitleName_Text.text = TitleName;
        }
    }
}

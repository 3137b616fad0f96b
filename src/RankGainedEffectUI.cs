/*
 * Shows a rank-up popup: Setup writes the rank number, replays the show animation and plays the
 * rank-up sound, and the close button destroys the popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RankGainedEffectUI : MonoBehaviour {
    public Text Rank_Text;
    public DOTweenAnimation ShowRankAnim;
    public void Setup(int _rank)
    {
        UnityEngine.Debug.Log("Ok setupuju RAnk gained!");
        Rank_Text.text = _rank.ToString();
        ShowRankAnim.DORestart();
        AudioManager.instance.PlaySound(AudioManager.AUDIO_ID.RANK_UP);
    }

    public void CloseButton_Clicked()
    {
        Destroy(gameObject);
    }
}

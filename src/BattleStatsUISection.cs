/*
 * Shows the remaining battle time and the wave progress by listening to BattleManager's time and
 * wave events while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class BattleStatsUISection : MonoBehaviour
{
    public DOTweenAnimation timeUpTween;
    public Text Wave_Text;
    public Text Time_Text;

    public void OnEnable()
    {
        BattleManager.instance.OnBattleTimeChanged += OnBattleTimeChanged;
        BattleManager.instance.OnWaveChanged += OnWaveChanged;
    }

    public void OnDisable()
    {
        if(BattleManager.instance!=null)
        {
            BattleManager.instance.OnBattleTimeChanged -= OnBattleTimeChanged;
            BattleManager.instance.OnWaveChanged -= OnWaveChanged;
        }     
    }


    void OnBattleTimeChanged(ObscuredInt _time)
    {
        // At five seconds or less, the TimeUp tween restarts on every tick, but only in GUILD and
        // WORLD events. The text updates in every case, so a time of 5 shows as 5s.
        if(_time<=5)
        {
            if(BattleManager.instance.EventType == LegendaryGlobals.EVENT_GROUP_TYPE.GUILD || BattleManager.instance.EventType == LegendaryGlobals.EVENT_GROUP_TYPE.WORLD)
                timeUpTween.DORestartById("TimeUp");
        }
               
        Time_Text.text = _time.ToString()+"s";
    }

    void OnWaveChanged(ObscuredInt _wave)
    {
        // Wave 2 of 5 reads 2/5.
        Wave_Text.text = _wave.ToString()+"/"+BattleManager.instance.WavesTotal;
    }
}

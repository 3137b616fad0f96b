using UnityEngine;

/// <summary>
/// Opens a pack: a PackOpeningEffect asks the server for the contents and spawns the cards, and
/// Continue shows once every card is revealed.
/// </summary>
public class OpenPacksPanel : MenuPanel
{
    public CameraShakeEffect CameraShakeEffect;
    public GameObject PackOpeningEffect_Prefab;
    public GameObject PackOpeningEffectPlace_GO;
    public GameObject Continue_GO;

    PackOpeningEffect OpeningEffect;

    public void Setup(LegendaryGlobals.REWARD_PACK_ID packId)
    {
        Utils.DestroyAllChildren(PackOpeningEffectPlace_GO.transform);
        Continue_GO.SetActive(false);
        OpeningEffect = Utils.CreateGameObject<PackOpeningEffect>(PackOpeningEffect_Prefab, PackOpeningEffectPlace_GO.transform);
        OpeningEffect.PackID = packId;
        OpeningEffect.OnAllRewardsOpened += OnAllRewardsOpened;
    }

    /// <summary>
    /// Runs the steps the effect's opening animation calls (spin, explosion, card spawn) once the
    /// panel is on screen; once per Setup, so one pack is never charged twice.
    /// </summary>
    public override void OnFadeOutFinished()
    {
        base.OnFadeOutFinished();
        if (OpeningEffect == null)
            return;
        OpeningEffect.PlaySpinningAudio();
        OpeningEffect.PlayExplosionAudio();
        OpeningEffect.SpawnCards();
        OpeningEffect = null;
    }

    void OnAllRewardsOpened()
    {
        Continue_GO.SetActive(true);
    }

    public void ContinueButton_Clicked()
    {
        BackButton_Clicked();
    }
}

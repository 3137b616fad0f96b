/*
 * Runs black-overlay transitions between menu panels with DOTween color tweens.
 * FadeScreenTransition fades to opaque, hides the old panel and activates the new one. It then
 * either fades back out at once or waits for the new panel's manual loading to call FinishFadeOut.
 * The two flags coordinate that hand-off, so whichever comes last, the end of the fade-in or the
 * call to FinishFadeOut, starts the fade-out. FadeIn is a separate one-way fade to black with an
 * optional loading particle.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class ScreenFader : MonoBehaviour
{
    /// <summary>
    /// Seconds per tween; a full transition uses two tweens, so 0.3 s plus any manual loading time.
    /// </summary>
    private const float FADE_DURATION = 0.15f;
    public Image FadeBlanket;
    [HideInInspector]
    public GameObject StartScreen;
    [HideInInspector]
    public GameObject EndScreen;
    public Action OnFadeInDone;
    public Action<MenuPanel> OnFadeOutDone;
    /// <summary>
    /// Set by FinishFadeOut, so the fade-in callback can tell that a manual-loading panel has
    /// already finished.
    /// </summary>
    private bool IsManualLoadingDone = false;
    private bool IsFadeInProgress = false;

    public GameObject LoadingParticle_GO;

    public void FadeScreenTransition(MenuPanel startScreen, MenuPanel endScreen)
    {
        IsManualLoadingDone = false;
        IsFadeInProgress = true;
        FadeBlanket.enabled = true;

        if (startScreen != null)
        {
            startScreen.OnFadeInStarted();
        }

        FadeBlanket.DOColor(new Color(0, 0, 0, 1), FADE_DURATION).OnComplete(() =>
            {
                IsFadeInProgress = false;

                if (startScreen != null)
                {
                    // deactivates old screen on full color
                    startScreen.HidePanel();    
                }
                if (endScreen != null)
                {
                    endScreen.Canvas_GO.SetActive(true);

                    endScreen.OnFadeOutStarted(startScreen);

                    // A manual-loading panel that called FinishFadeOut during the fade-in had its
                    // call return early, so the fade-out is resumed here; otherwise the panel's
                    // own later call will start it.
                    if (!endScreen.ManualLoading)
                    {
                        FinishFadeOut(endScreen);
                    }
                    else if (IsManualLoadingDone)
                    {
                        FinishFadeOut(endScreen);
                    }
                }
            });

        // The active panel is switched as soon as the transition starts, before the tween
        // completes.
        ImmortalUIManager.instance.LastPanel = ImmortalUIManager.instance.ActivePanel; 
        ImmortalUIManager.instance.ActivePanel = endScreen;
    }

    public void FinishFadeOut(MenuPanel endScreen)
    {
        IsManualLoadingDone = true; 

        // it is possible that we skip fadein, because we got data back too early
        if (IsFadeInProgress)
            return;

        FadeBlanket.DOColor(new Color(0, 0, 0, 0), FADE_DURATION).OnComplete(() =>
            {
                // Hides the particle that FadeIn may have shown.
                LoadingParticle_GO.SetActive(false);
                FadeBlanket.enabled = false;
                endScreen.OnFadeOutFinished();

                if (OnFadeOutDone != null)
                    OnFadeOutDone(endScreen);
            });
    }

    public void FadeIn(bool showLoadingPaticle = false)
    {
        LoadingParticle_GO.SetActive(showLoadingPaticle);
        FadeBlanket.enabled = true;
        FadeBlanket.DOColor(new Color(0, 0, 0, 1), FADE_DURATION).OnComplete(() => 
        {
            if (OnFadeInDone != null)
                OnFadeInDone();
        });
    }
}

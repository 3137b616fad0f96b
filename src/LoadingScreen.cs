/*
 * Blocking overlay used around server calls, plus a separate startup overlay with a progress bar.
 * Show increments a counter, opens the overlay and restarts a delayed fade animation. Hide resets
 * the counter to zero and closes the overlay at once, so a single Hide closes it however many Show
 * calls came before.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class LoadingScreen : MonoBehaviour
{
    //Classes
    private int LoadingStep;

    /// <summary>
    /// The bar that we pimp
    /// </summary>
    public EnergyBar ProgressBar;

    int CallCount;
    public GameObject Loading_GO;
    public GameObject InitLoading_GO;
    public DOTweenAnimation FadeDelayedAnim;

    //Constants
    public const int AMOUNT_TO_PUSH_LOADING_BAR = 8;

    //Methods
    public void Start()
    {

    }

    private void OnEnable()
    {
    }

    public void Show()
    {
        CallCount++;
        Loading_GO.SetActive(true);
        FadeDelayedAnim.DORestart();
    }

    public void Hide()
    {
        CallCount--;
        CallCount = 0;

        Loading_GO.SetActive(false);
    }

    public void PushLoadingBar()
    {
        // Each push adds 8 to the bar's current value; for example, three pushes from 0 reach 24.
        ProgressBar.SetValueCurrent(ProgressBar.valueCurrent + AMOUNT_TO_PUSH_LOADING_BAR);
    }

    public void ShowInitLoading()
    {
        InitLoading_GO.SetActive(true);
    }

    public void HideInitLoading()
    {
        InitLoading_GO.SetActive(false);
    }
}

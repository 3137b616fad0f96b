using UnityEngine;

/// <summary>
/// Base of the menu screens. ImmortalUIManager's ScreenFader switches from the active panel to a
/// shown one: the old panel's Canvas_GO is hidden at full black, the new one's shown. Each panel
/// keeps the panel it was opened from, and Back shows that one again.
/// </summary>
public class MenuPanel : MonoBehaviour
{
    public GameObject Canvas_GO;

    /// <summary>
    /// When set, the fade-out waits for LoadingDone after the fade-in.
    /// </summary>
    [HideInInspector]
    public bool ManualLoading = false;

    MenuPanel PanelToGoBackTo;

    /// <summary>
    /// Panels start hidden; the active one (already being shown) stays.
    /// </summary>
    public void Start()
    {
        if (ImmortalUIManager.instance.ActivePanel != this)
        {
            Canvas_GO.SetActive(false);
        }
    }

    /// <summary>
    /// lastPanel is where Back returns to. Showing a panel from itself keeps its old Back target.
    /// </summary>
    public virtual void ShowPanel(MenuPanel lastPanel = null)
    {
        if (lastPanel != this)
        {
            PanelToGoBackTo = lastPanel;
        }
        ImmortalUIManager.instance.ScreenFader.FadeScreenTransition(ImmortalUIManager.instance.ActivePanel, this);
    }

    /// <summary>
    /// Shows the panel with the active panel as its Back target.
    /// </summary>
    public void ShowPanel()
    {
        ShowPanel(ImmortalUIManager.instance.ActivePanel);
    }

    public virtual void HidePanel()
    {
        Canvas_GO.SetActive(false);
    }

    /// <summary>
    /// The previous panel is shown again with its own Back target, so a chain of panels unwinds.
    /// </summary>
    public virtual void BackButton_Clicked()
    {
        if (PanelToGoBackTo != null)
        {
            PanelToGoBackTo.ShowPanel(PanelToGoBackTo.PanelToGoBackTo);
        }
    }

    /// <summary>
    /// Ends a ManualLoading wait of the shown panel: the screen fades out to it.
    /// </summary>
    public void LoadingDone()
    {
        if (ManualLoading && ImmortalUIManager.instance.ActivePanel == this)
        {
            ImmortalUIManager.instance.ScreenFader.FinishFadeOut(this);
        }
    }

    public virtual void OnFadeInStarted()
    {
    }

    public virtual void OnFadeOutStarted(MenuPanel panelWeFadeFrom)
    {
    }

    public virtual void OnFadeOutFinished()
    {
    }

    public virtual void OnDisable()
    {
    }

    /// <summary>
    /// Called on the shown panel after all data was reloaded from GameSparks.
    /// </summary>
    public virtual void GamesparksDataChanged()
    {
    }
}

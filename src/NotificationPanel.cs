using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Messages;

/// <summary>
/// Toast line over every screen: a new message replaces the shown one and hides after its seconds.
/// It may carry one button. Earned achievements queue up and pop up one at a time.
/// </summary>
public class NotificationPanel : MonoBehaviour
{
    public Text Message_Text;
    public Button Action_Button;
    public Text ActionButton_Text;
    public GameObject AchievementMessage_Prefab;

    Action OnActionClicked;
    Queue<AchievementEarnedMessage> AchievementMessages = new Queue<AchievementEarnedMessage>();
    bool IsAchievementMessageShown = false;

    public void Show(string text, int seconds)
    {
        Show(text, Color.white, seconds);
    }

    public void Show(string text, Color color, int seconds)
    {
        ShowMessage(text, color, null, null, seconds);
    }

    /// <summary>
    /// The button shows buttonText and calls callback when clicked.
    /// </summary>
    public void Show(string text, string buttonText, Action callback, int seconds)
    {
        ShowMessage(text, Color.white, buttonText, callback, seconds);
    }

    void ShowMessage(string text, Color color, string buttonText, Action callback, int seconds)
    {
        Message_Text.text = text;
        Message_Text.color = color;
        Message_Text.gameObject.SetActive(true);

        OnActionClicked = callback;
        Action_Button.gameObject.SetActive(callback != null);
        ActionButton_Text.text = buttonText ?? string.Empty;

        CancelInvoke("Hide");
        Invoke("Hide", seconds);
    }

    public void Hide()
    {
        CancelInvoke("Hide");
        OnActionClicked = null;
        Message_Text.gameObject.SetActive(false);
        Action_Button.gameObject.SetActive(false);
    }

    public void ActionButton_Clicked()
    {
        Action callback = OnActionClicked;
        Hide();
        if (callback != null)
        {
            callback();
        }
    }

    public void AddMessage(AchievementEarnedMessage message)
    {
        AchievementMessages.Enqueue(message);
        if (!IsAchievementMessageShown)
        {
            ShowNextMessage();
        }
    }

    /// <summary>
    /// Pops up the next queued achievement; the popup calls this again when it is closed.
    /// </summary>
    public void ShowNextMessage()
    {
        IsAchievementMessageShown = AchievementMessages.Count > 0;
        if (IsAchievementMessageShown)
        {
            GSAchievementMessageUI messageUI = Utils.CreateGameObject<GSAchievementMessageUI>(AchievementMessage_Prefab, ImmortalUIManager.instance.FrontContentParent.transform);
            messageUI.Message = AchievementMessages.Dequeue();
        }
    }
}

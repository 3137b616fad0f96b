/*
 * Asks GameSparks for game definitions by sending a custom log event, then passes whatever
 * response arrives to GetGameDefinitionsCallback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using GameSparks.Api.Requests;
using GameSparks.Api.Messages;
using GameSparks.Core;

public partial class GameSparksManager : MonoBehaviour
{
    #region getGameDefinitions
    public void GetGameDefinitions()
    {
        new LogEventRequest().SetEventKey("event_GetGameDefinitions")
                             .Send((response) =>
        {
            // The response, error or not, is passed on unchecked.
            GetGameDefinitionsCallback(response);
        });
    }
    #endregion
}

/*
 * Opens the rate-me window and removes this inbox row.
 */
using DG.Tweening;
using UnityEngine;

public class InboxRateMeEntryUI : MonoBehaviour
{

    public void OpenClicked()
    {
        AssetManager.instance.SpawnRateMeWindow();
        Destroy(gameObject);
    }
}

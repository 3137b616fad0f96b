using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the objects in ObjectsToSwapblink one at a time, switching every SwapInterval seconds.
/// While disabled, only the first object is shown.
/// </summary>
public class SwapblinkObjects : MonoBehaviour
{
    public List<GameObject> ObjectsToSwapblink = new List<GameObject>();

    public float SwapInterval = 2f;

    private int ShownIndex;
    private float Elapsed;

    void Update()
    {
        Elapsed += Time.deltaTime;
        if (Elapsed >= SwapInterval)
        {
            Elapsed = 0f;
            ShownIndex++;
        }
        Show();
    }

    void OnDisable()
    {
        Elapsed = 0f;
        ShownIndex = 0;
        Show();
    }

    // Applied every frame, so objects added to the list are shown or hidden at once.
    private void Show()
    {
        if (ObjectsToSwapblink.Count == 0)
            return;

        ShownIndex %= ObjectsToSwapblink.Count;
        for (int i = 0; i < ObjectsToSwapblink.Count; i++)
        {
            ObjectsToSwapblink[i].SetActive(i == ShownIndex);
        }
    }
}

/*
 * Shows page-indicator dots for a SwipePanel and highlights the dot at the panel's active index.
 * Start reveals one dot per page, colors each one inactive and then marks the current one. While
 * the component is enabled, each active-index change from the panel recolors the dots so the new
 * index is highlighted.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SwipeCircles : MonoBehaviour 
{
    public SwipePanel ParentSwipePanel;
    public Color ActiveColor;
    public Color InactiveColor;
    public List<Image> DotImages = new List<Image>();

    public void OnEnable()
    {
        ParentSwipePanel.OnActiveIndexChanged += OnActiveIndexChanged;
    }

    public void OnDisable()
    {
        ParentSwipePanel.OnActiveIndexChanged -= OnActiveIndexChanged;
    }

    public void Start()
    {
        for (int i = 0; i < ParentSwipePanel.MaxIndexCount; i++)
        {
            // Pages beyond the number of dot images get no dot; for example, 5 pages with 3 images
            // activates only dots 0 to 2.
            if (DotImages.Count-1 >= i)
            {
                DotImages[i].gameObject.SetActive(true);
                DotImages[i].color = InactiveColor;
            }
        }
        DotImages[ParentSwipePanel.ActiveIndex].color = ActiveColor;
    }

    private void OnActiveIndexChanged(int index)
    {
        // Every page's dot is reset to inactive before the new index is lit, so the previously
        // active dot is cleared whatever direction the swipe took.
        for (int i = 0; i < ParentSwipePanel.MaxIndexCount; i++)
        {
            DotImages[i].color = InactiveColor;
        }
        DotImages[index].color = ActiveColor;
    }

    private void OnSwipeFinished(SwipePanel.SWIPE_DIRECTION direction)
    {
        if (direction == SwipePanel.SWIPE_DIRECTION.LEFT)
        {
            DotImages[ParentSwipePanel.ActiveIndex - 1].color = InactiveColor;
            DotImages[ParentSwipePanel.ActiveIndex].color = ActiveColor;
        }
        else if (direction == SwipePanel.SWIPE_DIRECTION.RIGHT)
        {
            DotImages[ParentSwipePanel.ActiveIndex + 1].color = InactiveColor;
            DotImages[ParentSwipePanel.ActiveIndex].color = ActiveColor;
        }
    }

}

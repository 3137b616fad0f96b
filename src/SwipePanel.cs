using System;
using UnityEngine;

/// <summary>
/// Horizontally swiped pager. A swipe to the left shows the next page, to the right the previous one.
/// </summary>
public class SwipePanel : MonoBehaviour
{
    public enum SWIPE_DIRECTION
    {
        LEFT,
        RIGHT,
    }

    /// <summary>
    /// Number of pages.
    /// </summary>
    public int MaxIndexCount;

    public event Action<SWIPE_DIRECTION> OnSwipeFinished;
    public event Action<int> OnActiveIndexChanged;

    int activeIndex;
    public int ActiveIndex
    {
        get
        {
            return activeIndex;
        }
        set
        {
            activeIndex = value;
            if (OnActiveIndexChanged != null)
                OnActiveIndexChanged(activeIndex);
        }
    }

    /// <summary>
    /// A player's swipe. A swipe past the first or last page does nothing.
    /// </summary>
    public void Swipe(SWIPE_DIRECTION direction)
    {
        int newIndex = direction == SWIPE_DIRECTION.LEFT ? activeIndex + 1 : activeIndex - 1;
        if (newIndex < 0 || newIndex >= MaxIndexCount)
            return;

        ActiveIndex = newIndex;
        if (OnSwipeFinished != null)
            OnSwipeFinished(direction);
    }
}
